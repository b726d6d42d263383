/*
 * Describes catalogs of standard designs, each as an ordered list of column items plus one SQL
 * query, built by static factory methods that callers reach by method name through GetSet, with
 * GetSetItems and SetList supplying those names. A factory creates an instance, sets its caption,
 * its private query text holding a {filter} placeholder, its Items and the field names checked by
 * default, and for some catalogs its image presets. GetSQL returns the query with a caller's
 * filter inserted, GetSQLFilter can produce key conditions from the Items marked PrimaryKey, and
 * DefaultChecked answers per field. Row pictures are fetched by separate queries from
 * ImagePreset.GetImageSQL, and the apply-menu handlers copy selected values into a DataRow through
 * each item's FieldName to DestField mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AisCatalogCore
{
    /// <summary>
    /// In this class only the static factories below give an instance its query, caption and
    /// default selection. The constructors prepare an empty Items list, the two-entry apply menu
    /// and, in one form, a single image preset. The nested types describe menu entries, image
    /// lookups and the names used to pick a factory.
    /// </summary>
    public class ais7ExTypproCatalogSet
    {
        /// <summary>
        /// Pairs a factory method name (getMName) that GetSet can resolve by reflection with the
        /// caption shown for that catalog; GetSetItems builds these.
        /// </summary>
        public class CatalogSetItem
        {
            public string getMName;
            public string catalogName;
        }

        public class FilterInfo
        {
            public string ColumnName { get; set; }
            public object Info { get; set; }
        }

        public FilterInfo[] FormFilter { get; set; }
        /// <summary>
        /// Field names shown as checked when a catalog opens. Each factory sets it, and
        /// DefaultChecked compares case-insensitively, which is why the factories mix upper and
        /// lower case freely. It stays null on an instance made by a constructor alone, and
        /// DefaultChecked treats null as nothing checked.
        /// </summary>
        protected string[] defaultChecked;

        /// <summary>
        /// Caption and factory name pair listed by SetList; the setters are internal, so only code
        /// in this assembly can fill them.
        /// </summary>
        public class CatalogSet {
            public string name { get; internal set; }
            public string action { get; internal set; }
        }

        /// <summary>
        /// Tells how to load a row's picture: which table holds it, which key column identifies the
        /// row, and a caption for the preset. GetImageSQL turns it into a query for one key.
        /// </summary>
        public class ImagePreset
        {
            public string KeyColumn { get; set; }
            public string SourceTable { get; set; }
            public string PresetName { get; set; }
            /// <summary>
            /// These defaults run before any object initializer, so an initializer that omits
            /// KeyColumn or PresetName keeps "ID" or "none"; SourceTable has no default and stays
            /// null until set.
            /// </summary>
            public ImagePreset()
            {
                KeyColumn = "ID";
                PresetName = "none";
            }
            /// <summary>
            /// Builds the query by plain formatting, so SourceTable and KeyColumn must already be
            /// usable identifiers, and the selected column is always pict. Example: SourceTable
            /// "S_PIPE", KeyColumn "id", keyId 42 gives "select pict from S_PIPE where id = 42".
            /// Because keyId is an int the key part is always a number; a null SourceTable formats
            /// as an empty table name.
            /// </summary>
            public string GetImageSQL(int keyId)
            {
                return string.Format("select pict from {0} where {1} = {2}",SourceTable,KeyColumn,keyId);
            }
        }

        /// <summary>
        /// One entry of the apply menu: itemId numbers the entry (the constructors use 0 and 1),
        /// text is the label, and action holds a handler name; the constructors' values "menu0exec"
        /// and "menu1exec" equal the names of the two handler methods of this class.
        /// </summary>
        public class menuItem {
            public int itemId { get; set; }
            public string text { get; set; }
            public string action { get; set; }
        }
        /// <summary>
        /// Image presets for the catalog. They are null after the parameterless constructor until a
        /// factory assigns them, which GetGbBeam and GetGbPs do.
        /// </summary>
        public ImagePreset[] ImagePresets;
        /// <summary>
        /// True only when ApplyMenu holds at least one entry. Both constructors assign two entries,
        /// so it turns false only if ApplyMenu is later replaced with null or an empty array.
        /// </summary>
        public bool ShowApplyMenu { get { return ApplyMenu != null && ApplyMenu.Length > 0; } }
        public menuItem[] ApplyMenu { get; set; }


        /// <summary>
        /// Resolves a catalog by the name of its factory method, such as "GetTruba" or the getMName
        /// and action values produced by GetSetItems and SetList. Returns null when no public
        /// method has that name.
        /// </summary>
        public static ais7ExTypproCatalogSet GetSet(string setName) {
            // Type.GetMethod(string) matches public static and instance methods by exact,
            // case-sensitive name and throws on a null name. Invoke with no target and no
            // arguments works only for a static method without parameters, so setName must name
            // one of the factories; a name such as menu1exec is found but cannot be invoked this
            // way.
            var mi = typeof(ais7ExTypproCatalogSet).GetMethod(setName);
            if (mi != null)
                return (ais7ExTypproCatalogSet)mi.Invoke(null, null);
            else
                return null;
        }

        /// <summary>
        /// Chooses the catalogs that fit a base table name. The six items are built fresh on each
        /// call, and the returned array holds the subset whose getMName values can be passed to
        /// GetSet.
        /// </summary>
        public static CatalogSetItem[] GetSetItems(string baseTableName) {
            CatalogSetItem gbps = new CatalogSetItem { getMName = "GetGbPs", catalogName = "Каталог железобетонных ПС" };
            CatalogSetItem opch = new CatalogSetItem { getMName = "GetOpCh", catalogName = "Каталог опорных частей" };
            CatalogSetItem stgbps = new CatalogSetItem { getMName = "GetStGbPs", catalogName = "Каталог сталежелезобетонных ПС" };
            CatalogSetItem metps = new CatalogSetItem { getMName = "GetMetPs", catalogName = "Каталог металлических ПС" };
            CatalogSetItem opora = new CatalogSetItem { getMName = "GetOpora", catalogName = "Каталог опор" };
            CatalogSetItem truba = new CatalogSetItem { getMName = "GetTruba", catalogName = "Каталог труб" };
            // The argument is lowercased first, so "I_PS" and "i_ps" match alike. A null name
            // makes every ?.ToLower() yield null, which matches no case, so it falls through to
            // the default list. Example: "i_sxod_opora" returns only the opora item; an unknown
            // name returns five items, every one except truba.
            if (baseTableName?.ToLower() == "i_ych_tr")
                return new CatalogSetItem[] { truba };
            else if (baseTableName?.ToLower() == "i_ps")
                return new CatalogSetItem[] { gbps, metps, stgbps };
            else if (baseTableName?.ToLower() == "i_op_ch")
                return new CatalogSetItem[] { opch };
            else if (baseTableName?.ToLower() == "i_opora" || baseTableName?.ToLower() == "i_sxod_opora")
                return new CatalogSetItem[] { opora };
            else
                return new CatalogSetItem[] { gbps, metps, stgbps, opch, opora };
        }

        /// <summary>
        /// Builds key conditions joined by " and " for the Items marked PrimaryKey that also name a
        /// SourceTable, in Items order. strings[j] is chosen by the position j among those
        /// qualifying items, not among all Items, so strings must hold at least as many values as
        /// there are qualifying items or an IndexOutOfRangeException follows; extra values are
        /// ignored.
        /// </summary>
        public string GetSQLFilter(string[] strings) {
            // Values are pasted in without quoting, so they must already be SQL literals. Example:
            // qualifying items with SourceTable s_gb_beam_set and SourceColumn id, id_ps, id_beam
            // and strings {"5","7","9"} give "s_gb_beam_set.id=5 and s_gb_beam_set.id_ps=7 and
            // s_gb_beam_set.id_beam=9". With no qualifying items the result is an empty string.
            // The result never starts with where or and.
            return string.Join(" and ",
                Items.
                Where(i => i.PrimaryKey && !string.IsNullOrEmpty(i.SourceTable)).
                Select((i, j) => $"{i.SourceTable}.{i.SourceColumn}={strings[j]}").ToArray()
                );
        }
        /// <summary>
        /// Builds a new array on each read; its single entry's action names the GetGbPs factory, so
        /// the value can go straight to GetSet.
        /// </summary>
        public static CatalogSet[] SetList
        {
            get => new CatalogSet[] {
                new CatalogSet {name="Железобетонные ПС",action="GetGbPs" },
            };
        }

        /// <summary>
        /// Caption assigned by every factory.
        /// </summary>
        public string CatalogName { get; protected set; }
        /// <summary>
        /// Identifier of the catalog; among the factories here only GetGbPs sets it, so the others
        /// leave it null.
        /// </summary>
        public string CatalogId { get; protected set; }

        /// <summary>
        /// Column descriptions in the order the factory added them. The order matters: GetSQLFilter
        /// maps its value array by position among the PrimaryKey items, and menu1exec walks the
        /// list front to back, so a later item writing the same destination column overwrites an
        /// earlier one.
        /// </summary>
        public List<ais7ExTypproCatalogItem> Items { get; protected set; }
        /// <summary>
        /// Query text holding a {filter} placeholder in any letter case. Only the factories assign
        /// it, so calling GetSQL on an instance made by a constructor alone throws
        /// NullReferenceException.
        /// </summary>
        private string sql { get; set; }

        /// <summary>
        /// Uppercases the whole stored query before replacing, which is why factories may store
        /// {filter} in any case and why their ToUpper and ToLower calls do not change the result.
        /// The filter is inserted after uppercasing, so its own case is kept; an empty or null
        /// filter just removes the placeholder. The text goes in verbatim where the placeholder
        /// sits, so it must carry its own keyword: "and ..." for GetMetPs and GetStGbPs, whose
        /// queries already have a where clause, "where ..." for the others.
        /// </summary>
        public string GetSQL(string filter = "") => sql.ToUpper().Replace("{FILTER}", string.IsNullOrEmpty(filter) ? "" : filter);

        /// <summary>
        /// Case-insensitive membership test of fieldName in defaultChecked; false when the factory
        /// set none.
        /// </summary>
        public bool DefaultChecked(string fieldName) {
            // A lowercased copy of the whole list is built on every call. Example: GetTruba stores
            // "N_FPS", so DefaultChecked("n_fps") returns true and DefaultChecked("c_fps") returns
            // false. A null fieldName throws NullReferenceException once defaultChecked is set.
            return defaultChecked != null && defaultChecked.ToList().ConvertAll(new Converter<string, string>(item => item.ToLower())).IndexOf(fieldName.ToLower()) >= 0;
        }

        /// <summary>
        /// Parameterless form, used by GetGbBeam and GetGbPs, which then assign their own
        /// ImagePresets; here ImagePresets stays null.
        /// </summary>
        public ais7ExTypproCatalogSet()
        {
            Items = new List<ais7ExTypproCatalogItem>();
            // Both constructors build the same two-entry menu, so ShowApplyMenu is true for every
            // fresh instance.
            ApplyMenu = new menuItem[]
                    {
                        new menuItem { itemId=0,text="Только название проекта",action="menu0exec" },
                        new menuItem { itemId=1,text="Расширенный набор параметров",action="menu1exec" },
                    };
        }

        /// <summary>
        /// Form for catalogs whose picture sits in the catalog's own table: it creates one image
        /// preset on imageSourceTable keyed by column id.
        /// </summary>
        public ais7ExTypproCatalogSet(string imageSourceTable)
        {
            Items = new List<ais7ExTypproCatalogItem>();
            // The initializer overrides KeyColumn with lower-case "id" but leaves PresetName at
            // the "none" default from the ImagePreset constructor. Example: GetOpCh passes
            // "S_OP_CH", so GetImageSQL(7) on this preset gives "select pict from S_OP_CH where id
            // = 7".
            ImagePresets = new ImagePreset[] { new ImagePreset { KeyColumn = "id", SourceTable = imageSourceTable } };
            ApplyMenu = new menuItem[]
                    {
                        new menuItem { itemId=0,text="Только название проекта",action="menu0exec" },
                        new menuItem { itemId=1,text="Расширенный набор параметров",action="menu1exec" },
                    };
        }

        /// <summary>
        /// Handler for the first apply-menu entry; it leaves curRow unchanged and returns true.
        /// </summary>
        public bool menu0exec(int itemId, Dictionary<string, object> sleectedItems, System.Data.DataRow curRow)
        {
            return true;
        }
        /// <summary>
        /// Handler for the second apply-menu entry: copies each mapped selected value into curRow
        /// and returns true. Items without a DestField, or whose DestField is not a column of
        /// curRow's table, are skipped, so a catalog may map to more columns than a given target
        /// table has.
        /// </summary>
        public bool menu1exec(int itemId, Dictionary<string, object> sleectedItems, System.Data.DataRow curRow)
        {
            // DataColumnCollection's name indexer returns null for an absent column, which the
            // existence test relies on. The value is read with the dictionary indexer keyed by
            // FieldName, so sleectedItems must contain the FieldName of every item that passes the
            // test, or a KeyNotFoundException stops the loop with earlier columns already written.
            foreach (var item in Items)
                if (item.DestField != null && item.DestField != "" && curRow.Table.Columns[item.DestField] != null)
                    curRow[item.DestField] = sleectedItems[item.FieldName];
            return true;
        }

        /// <summary>
        /// Catalog over S_PIPE, left-joined to the s_matizd, s_typpro, s_fps and s_sorg lookups,
        /// with no ordering in its query; its picture is read from S_PIPE by id.
        /// </summary>
        public static ais7ExTypproCatalogSet GetTruba()
        {
            var cs = new ais7ExTypproCatalogSet("S_PIPE");
            cs.CatalogName = "Расширенный каталог труб";

            //sql запрос не определяет полностью структуру класса Item
            cs.sql = $@"select ID, S_PIPE.C_TYPPRO, s_pipe.C_FPS, N_FPS, cast(s_pipe.C_MATIZD as smallint), N_MATIZD, N, WIDTH, HEIGHT, s_pipe.PRIM,
                    I_TYPPRO, N_TYPPRO, G_TYPPRO, S_TYPPRO.PRIM AS TYPPRO_PRIM, SNAM, CAST(NULL AS BYTEA) AS PICT, CAST(0 AS BOOLEAN) AS PICT_LOADED
                    from S_PIPE
                    left outer join s_matizd on S_PIPE.c_matizd = s_matizd.c_matizd  
                    left outer join s_typpro on S_PIPE.c_typpro = s_typpro.c_typpro 
                    left outer join s_fps on S_PIPE.c_fps = s_fps.c_fps
                    left outer join s_sorg on s_sorg.kor = s_typpro.a_typpro {{filter}} ".ToLower();

            // The stored query was lowercased as a whole, placeholder included; GetSQL uppercases
            // it again, so the case chosen here has no effect. The query has no where clause, so a
            // filter passed to GetSQL must start with where.
            cs.Items.Add(new ais7ExTypproCatalogItem("C_MATIZD", "C_MATTR", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("C_FPS", "C_FPS", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("N_FPS", "N_FPS", "Тип сечения", "Общие сведения",100));
            cs.Items.Add(new ais7ExTypproCatalogItem("N_MATIZD", null, "Материал", "Общие сведения", 120));
            // Marked PrimaryKey, as c_typpro is in every factory; GetSQLFilter also needs a
            // non-empty SourceTable before it uses such an item.
            cs.Items.Add(new ais7ExTypproCatalogItem("C_TYPPRO", "C_TYPPRO", null, "Общие сведения", -1) { PrimaryKey = true });
            cs.Items.Add(new ais7ExTypproCatalogItem("N", "K_OTVTR", "Количество отверстий", "Общие сведения",40));
            cs.Items.Add(new ais7ExTypproCatalogItem("WIDTH", "B_OTVTR", "Ширина отверстия", "Общие сведения", 50));
            cs.Items.Add(new ais7ExTypproCatalogItem("HEIGHT", "H_OTVTR", "Высота отверстия", "Общие сведения", 50));
            cs.Items.Add(new ais7ExTypproCatalogItem("I_TYPPRO", null, "Серия, инв.№", "Типовой проект", 150));
            cs.Items.Add(new ais7ExTypproCatalogItem("N_TYPPRO", null, "Название", "Типовой проект", 110));
            cs.Items.Add(new ais7ExTypproCatalogItem("snam", null, "Автор", "Типовой проект", 100));
            cs.Items.Add(new ais7ExTypproCatalogItem("G_TYPPRO", null, "Год", "Типовой проект", 60));
            cs.Items.Add(new ais7ExTypproCatalogItem("typpro_prim", null, "Примечание", "Типовой проект", 200));
            // Upper-case names here match items that other catalogs spell in lower case because
            // DefaultChecked ignores case; each name equals the first constructor argument of an
            // item above.
            cs.defaultChecked = new string[] { "N_FPS","N_MATIZD","I_TYPPRO","N","WIDTH","HEIGHT" };
            return cs;
        }

        /// <summary>
        /// Catalog over S_STGB_PS whose where clause keeps rows with c_matizd = 130. Its query
        /// equals the one in GetStGbPs apart from that value, and its items differ from GetStGbPs
        /// only by letter case and by lacking the volume item.
        /// </summary>
        public static ais7ExTypproCatalogSet GetMetPs()
        {
            var cs = new ais7ExTypproCatalogSet("S_STGB_PS");
            cs.CatalogName = "Расширенный каталог металлических пролетных строений";

            //sql запрос не определяет полностью структуру класса Item
            cs.sql = $@"SELECT ID, S_STGB_PS.C_MATIZD, S_STGB_PS.C_TYPPRO, L_SXEMAPS, GAB, S_STGB_PS.C_RNNM, S_STGB_PS.C_SISTPS, S_STGB_PS.C_TYPPS,  S_STGB_PS.C_TYPEZD, S_STGB_PS.C_POKPS, S_STGB_PS.C_TYPPRCH, S_STGB_PS.C_SOEDMM, L_PS, B_PS, K_GBAL, H_GB1, WEIGHT, VOLUME, S_STGB_PS.PRIM, N_MATIZD, I_TYPPRO, N_RNNM, N_SISTPS, N_TYPPS, N_TYPEZD, N_POKPS, N_TYPPRCH, N_SOEDMM, N_TYPPRO, G_TYPPRO, S_TYPPRO.PRIM AS TYPPRO_PRIM, SNAM, CAST(NULL AS BYTEA) AS PICT, CAST(0 AS BOOLEAN) AS PICT_LOADED  FROM S_STGB_PS left outer join s_matizd on s_stgb_ps.c_matizd = s_matizd.c_matizd  left outer join s_typpro on s_stgb_ps.c_typpro = s_typpro.c_typpro left outer join s_rnnm on s_stgb_ps.c_rnnm = s_rnnm.c_rnnm left outer join s_sistps on s_stgb_ps.c_sistps = s_sistps.c_sistps left outer join s_typps on s_stgb_ps.c_typps = s_typps.c_typps left outer join s_typezd on s_stgb_ps.c_typezd = s_typezd.c_typezd left outer join s_pokps on s_stgb_ps.c_pokps = s_pokps.c_pokps left outer join s_typprch on s_stgb_ps.c_typprch = s_typprch.c_typprch left outer join s_soedmm on s_stgb_ps.c_soedmm = s_soedmm.c_soedmm "+
                "left outer join s_sorg on s_sorg.kor = s_typpro.a_typpro where S_STGB_PS.c_matizd=130 {filter} ".ToUpper();

            // Only the tail of the query, from the s_sorg join on, is uppercased at build time,
            // since ToUpper binds to the second literal alone; GetSQL uppercases all of it anyway.
            // The {filter} placeholder follows the where clause, so a filter must start with and.
            cs.Items.Add(new ais7ExTypproCatalogItem("c_matizd", "c_matizd", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_rnnm", "c_rnnm", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_sistps", "c_sistps", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typps", "c_typps", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typezd", "c_typezd", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_pokps", "c_pokps", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typprch", "c_typprch", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_soedmm", "c_soedmm", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typpro", "c_typpro", null, "Типовой проект", -1) { PrimaryKey = true });
            cs.Items.Add(new ais7ExTypproCatalogItem("i_typpro", null, "Серия, инв.№", "Типовой проект", 90));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typpro", null, "Название", "Типовой проект", 110));
            cs.Items.Add(new ais7ExTypproCatalogItem("snam", null, "Автор", "Типовой проект", 100));
            cs.Items.Add(new ais7ExTypproCatalogItem("g_typpro", null, "Год", "Типовой проект", 60));
            cs.Items.Add(new ais7ExTypproCatalogItem("typpro_prim", null, "Примечание", "Типовой проект", 200));
            // Seven-argument items pass a table and a column besides the field name; for the
            // lookup name items the column given is the code column of S_STGB_PS, such as c_rnnm
            // for n_rnnm, rather than the name column itself.
            cs.Items.Add(new ais7ExTypproCatalogItem("id", null, null, "Общие сведения", -1, "S_STGB_PS", "ID"));
            cs.Items.Add(new ais7ExTypproCatalogItem("l_sxemaps", "l_sxemaps", "Продольная схема", "Общие сведения", 150, "s_stgb_ps", "l_sxemaps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("gab", null, "Габарит", "Общие сведения", 100, "s_stgb_ps", "gab"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_rnnm", null, "Расчетная нагрузка", "Общие сведения", 150, "s_stgb_ps", "c_rnnm"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_sistps", null, "Статическая система", "Общие сведения",150, "s_stgb_ps", "c_sistps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typps", null, "Несущая конструкция", "Общие сведения",150, "s_stgb_ps", "c_typps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typezd", null, "Уровень езды", "Общие сведения",150, "s_stgb_ps", "c_typezd"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_pokps", null, "Поперечное объединение", "Общие сведения",150, "s_stgb_ps", "c_pokps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typprch", null, "Тип проезжей части", "Общие сведения", 150, "s_stgb_ps", "c_typprch"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_soedmm", null, "Тип продольного объединения блоков ПС", "Общие сведения", 150, "s_stgb_ps", "c_soedmm"));
            cs.Items.Add(new ais7ExTypproCatalogItem("l_ps", "l_ps", "Полная длина, м", "Общие сведения", 50, "s_stgb_ps", "l_ps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("b_ps", "b_ps", "Ширина ПС, м", "Общие сведения", 50, "s_stgb_ps", "b_ps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("k_gbal", "k_gbal", "Число балок", "Общие сведения",50, "s_stgb_ps", "k_gbal"));
            cs.Items.Add(new ais7ExTypproCatalogItem("h_gb1", "h_gb1", "Высота в пролете, м", "Общие сведения",50, "s_stgb_ps", "h_gb1"));
            cs.Items.Add(new ais7ExTypproCatalogItem("weight", null, "Вес металла, т", "Общие сведения", 50, "s_stgb_ps", "weight"));
            cs.Items.Add(new ais7ExTypproCatalogItem("prim", "prim", "Примечания", "Общие сведения", -1, "s_stgb_ps", "prim"));
            // The same default selection as GetStGbPs, each name being an item above.
            cs.defaultChecked = new string[] { "i_typpro", "l_sxemaps", "l_ps", "b_ps", "gab", "n_rnnm" };
            return cs;
        }

        /// <summary>
        /// Catalog over S_OP_CH left-joined to s_typpro, s_typopch, s_constopch and s_sorg, ordered
        /// by id; its picture is read from S_OP_CH by id.
        /// </summary>
        public static ais7ExTypproCatalogSet GetOpCh()
        {
            var cs = new ais7ExTypproCatalogSet("S_OP_CH");
            cs.CatalogName = "Расширенный каталог опорных частей";

            //sql запрос не определяет полностью структуру класса Item
            cs.sql = $@"SELECT S_OP_CH.ID, S_OP_CH.C_TYPPRO, S_OP_CH.C_TYPOPCH, S_OP_CH.C_CONSTOPCH, S_OP_CH.MARKA, S_OP_CH.TOP_Y, S_OP_CH.TOP_X, S_OP_CH.BOTTOM_Y, S_OP_CH.BOTTOM_X, S_OP_CH.H, S_OP_CH.WEIGHT, S_OP_CH.P, S_OP_CH.DY, S_OP_CH.PRIM, N_TYPOPCH, N_CONSTOPCH, I_TYPPRO, N_TYPPRO, G_TYPPRO, S_TYPPRO.PRIM AS TYPPRO_PRIM, SNAM, CAST(NULL AS BYTEA) AS PICT, CAST(0 AS BOOLEAN) AS PICT_LOADED  FROM S_OP_CH left outer join s_typpro on s_typpro.c_typpro = s_op_ch.c_typpro left outer join s_typopch on  s_typopch.c_typopch = s_op_ch.c_typopch left outer join s_constopch on s_constopch.c_constopch = s_op_ch.c_constopch left outer join s_sorg on s_sorg.kor = s_typpro.a_typpro {{filter}} "+
                    "order by id".ToUpper();

            // Only "order by id" is uppercased at build time; the select part keeps its {filter}
            // placeholder in lower case until GetSQL uppercases everything. The placeholder sits
            // before order by and no where clause precedes it, so a filter must begin with where.
            cs.Items.Add(new ais7ExTypproCatalogItem("id", null, null, "Общие сведения",-1, "s_op_ch", "id"));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typopch", "c_typopch", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_constopch", "c_constopch", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typpro", "c_typpro", null, "Типовой проект", -1) { PrimaryKey = true });
            cs.Items.Add(new ais7ExTypproCatalogItem("i_typpro", null, "Серия, инв.№", "Типовой проект", 90));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typpro", null, "Название", "Типовой проект", 110));
            cs.Items.Add(new ais7ExTypproCatalogItem("snam", null, "Автор", "Типовой проект", 100));
            cs.Items.Add(new ais7ExTypproCatalogItem("g_typpro", null, "Год", "Типовой проект", 60));
            cs.Items.Add(new ais7ExTypproCatalogItem("typpro_prim", null, "Примечание", "Типовой проект", 200));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typopch", null, "Тип опорной части", "Общие сведения", 150, "s_op_ch", "c_typopch"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_constopch", null, "Конструкция опорной части", "Общие сведения", 150, "s_op_ch", "c_constopch"));
            cs.Items.Add(new ais7ExTypproCatalogItem("marka", "marka", "Маркировка", "Общие сведения", 80, "s_op_ch", "marka"));
            cs.Items.Add(new ais7ExTypproCatalogItem("top_y", null, "Размеры поверху (вдоль), мм", "Общие сведения", 50, "s_op_ch", "top_y"));
            cs.Items.Add(new ais7ExTypproCatalogItem("top_x", null, "Размеры поверху (поперек), мм", "Общие сведения", 50, "s_op_ch", "top_x"));
            cs.Items.Add(new ais7ExTypproCatalogItem("bottom_y", null, "Размеры понизу (вдоль), мм", "Общие сведения", 50, "s_op_ch", "bottom_y"));
            cs.Items.Add(new ais7ExTypproCatalogItem("bottom_x", null, "Размеры понизу (поперек), мм", "Общие сведения", 50, "s_op_ch", "bottom_x"));
            cs.Items.Add(new ais7ExTypproCatalogItem("h", null, "Высота, мм", "Общие сведения", 50, "s_op_ch", "h"));
            cs.Items.Add(new ais7ExTypproCatalogItem("weight", null, "Вес, кг", "Общие сведения", 50, "s_op_ch", "weight"));
            cs.Items.Add(new ais7ExTypproCatalogItem("p", null, "Несущая способность, тс", "Общие сведения", 50, "s_op_ch", "p"));
            cs.Items.Add(new ais7ExTypproCatalogItem("dy", null, "Продольное перемещение, ±мм", "Общие сведения", 50, "s_op_ch", "dy"));
            cs.Items.Add(new ais7ExTypproCatalogItem("prim", null, "Примечание", "Общие сведения", 200, "s_op_ch", "prim"));
            // Ten defaults, each the name of an item above.
            cs.defaultChecked = new string[] { "marka", "i_typpro", "n_typopch", "n_constopch", "snam", "g_typpro", "bottom_y", "bottom_x", "h", "prim" };
            return cs;
        }

        /// <summary>
        /// Catalog over S_STGB_PS whose where clause keeps rows with c_matizd = 180; otherwise it
        /// is built like GetMetPs and adds the volume item.
        /// </summary>
        public static ais7ExTypproCatalogSet GetStGbPs()
        {
            var cs = new ais7ExTypproCatalogSet("S_STGB_PS");
            cs.CatalogName = "Расширенный каталог сталежелезобетонных пролетных строений";

            //sql запрос не определяет полностью структуру класса Item
            cs.sql = $@"SELECT ID, S_STGB_PS.C_MATIZD, S_STGB_PS.C_TYPPRO, L_SXEMAPS, GAB, S_STGB_PS.C_RNNM, S_STGB_PS.C_SISTPS, S_STGB_PS.C_TYPPS,  
                    S_STGB_PS.C_TYPEZD, S_STGB_PS.C_POKPS, 
                    S_STGB_PS.C_TYPPRCH, S_STGB_PS.C_SOEDMM, L_PS, B_PS, K_GBAL, H_GB1, WEIGHT, VOLUME, S_STGB_PS.PRIM, 
                    N_MATIZD, I_TYPPRO, N_RNNM, N_SISTPS, N_TYPPS, N_TYPEZD, N_POKPS, N_TYPPRCH, N_SOEDMM, 
                    N_TYPPRO, G_TYPPRO, S_TYPPRO.PRIM AS TYPPRO_PRIM, SNAM, CAST(NULL AS BYTEA) AS PICT, CAST(0 AS BOOLEAN) AS PICT_LOADED 
                    FROM S_STGB_PS 
                    left outer join s_matizd on s_stgb_ps.c_matizd = s_matizd.c_matizd  
                    left outer join s_typpro on s_stgb_ps.c_typpro = s_typpro.c_typpro 
                    left outer join s_rnnm on s_stgb_ps.c_rnnm = s_rnnm.c_rnnm 
                    left outer join s_sistps on s_stgb_ps.c_sistps = s_sistps.c_sistps 
                    left outer join s_typps on s_stgb_ps.c_typps = s_typps.c_typps 
                    left outer join s_typezd on s_stgb_ps.c_typezd = s_typezd.c_typezd 
                    left outer join s_pokps on s_stgb_ps.c_pokps = s_pokps.c_pokps 
                    left outer join s_typprch on s_stgb_ps.c_typprch = s_typprch.c_typprch 
                    left outer join s_soedmm on s_stgb_ps.c_soedmm = s_soedmm.c_soedmm 
                    left outer join s_sorg on s_sorg.kor = s_typpro.a_typpro where S_STGB_PS.c_matizd=180 {{filter}} ".ToUpper();
            
            // The whole query is uppercased here, so the escaped {{filter}}, which interpolation
            // turns into {filter}, is stored as {FILTER} already. The placeholder follows the
            // where clause, so a filter must begin with and.
            cs.Items.Add(new ais7ExTypproCatalogItem("c_matizd", "c_matizd", null, "Общие сведения",  -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_rnnm", "c_rnnm", null, "Общие сведения",  -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_sistps", "c_sistps", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typps", "c_typps", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typezd", "c_typezd", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_pokps", "c_pokps", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typprch", "c_typprch", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_soedmm", "c_soedmm", null, "Общие сведения", -1));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typpro", "c_typpro", null, "Типовой проект", -1) { PrimaryKey = true });
            cs.Items.Add(new ais7ExTypproCatalogItem("i_typpro", null, "Серия, инв.№", "Типовой проект", 90));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typpro", null, "Название", "Типовой проект", 110));
            cs.Items.Add(new ais7ExTypproCatalogItem("snam", null, "Автор", "Типовой проект", 100));
            cs.Items.Add(new ais7ExTypproCatalogItem("g_typpro", null, "Год", "Типовой проект", 60));
            cs.Items.Add(new ais7ExTypproCatalogItem("typpro_prim", null, "Примечание", "Типовой проект", 200));
            cs.Items.Add(new ais7ExTypproCatalogItem("id", null, null, "Общие сведения", -1, "s_stgb_ps", "id"));
            cs.Items.Add(new ais7ExTypproCatalogItem("l_sxemaps", "l_sxemaps", "Продольная схема", "Общие сведения", 150, "s_stgb_ps", "l_sxemaps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("gab", null, "Габарит", "Общие сведения", 100, "s_stgb_ps", "gab"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_rnnm", null, "Расчетная нагрузка", "Общие сведения", 150, "s_stgb_ps", "c_rnnm"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_sistps", null, "Статическая система", "Общие сведения", 150, "s_stgb_ps", "c_sistps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typps", null, "Несущая конструкция", "Общие сведения", 150, "s_stgb_ps", "c_typps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typezd", null, "Уровень езды", "Общие сведения", 150, "s_stgb_ps", "c_typezd"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_pokps", null, "Поперечное объединение", "Общие сведения", 150, "s_stgb_ps", "c_pokps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typprch", null, "Тип проезжей части", "Общие сведения", 150, "s_stgb_ps", "c_typprch"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_soedmm", null, "Тип продольного объединения блоков ПС", "Общие сведения", 150, "s_stgb_ps", "c_soedmm"));
            cs.Items.Add(new ais7ExTypproCatalogItem("l_ps", "l_ps", "Полная длина, м", "Общие сведения", 50, "s_stgb_ps", "l_ps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("b_ps", "b_ps", "Ширина ПС, м", "Общие сведения", 50, "s_stgb_ps", "b_ps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("k_gbal", "k_gbal", "Число балок", "Общие сведения", 50, "s_stgb_ps", "k_gbal"));
            cs.Items.Add(new ais7ExTypproCatalogItem("h_gb1", "h_gb1", "Высота в пролете, м", "Общие сведения", 50, "s_stgb_ps", "h_gb1"));
            cs.Items.Add(new ais7ExTypproCatalogItem("weight", null, "Вес металла, т", "Общие сведения", 50, "s_stgb_ps", "weight"));
            // Present only in this catalog; GetMetPs has no volume item although its query also
            // selects VOLUME.
            cs.Items.Add(new ais7ExTypproCatalogItem("volume", null, "Объем жб, куб.м", "Общие сведения", 50, "s_stgb_ps", "volume"));
            cs.Items.Add(new ais7ExTypproCatalogItem("prim", "prim", "Примечания", "Общие сведения", -1, "s_stgb_ps", "prim"));
            // Six defaults, each the name of an item above.
            cs.defaultChecked = new string[] { "i_typpro", "l_sxemaps", "l_ps", "b_ps", "gab", "n_rnnm" };
            return cs;
        }

        /// <summary>
        /// Catalog over S_GB_BEAM and its lookups, ordered by ID_BEAM. It appears in neither
        /// GetSetItems nor SetList, but GetSet("GetGbBeam") still resolves it.
        /// </summary>
        public static ais7ExTypproCatalogSet GetGbBeam()
        {
            var cs = new ais7ExTypproCatalogSet();
            cs.CatalogName = "Расширенный каталог железобетонных балок";
            // Uses the parameterless constructor, then one preset keyed by ID_BEAM on S_GB_BEAM;
            // PresetName stays "none".
            cs.ImagePresets = new ImagePreset[] { new ImagePreset {KeyColumn="ID_BEAM",SourceTable="S_GB_BEAM" } };

            //sql запрос не определяет полностью структуру класса Item
            cs.sql = $@"select S_GB_BEAM.ID_BEAM, 
                  S_TYPPRO.C_TYPPRO, S_TYPPRO.I_TYPPRO, S_TYPPRO.N_TYPPRO, S_TYPPRO.G_TYPPRO, S_TYPPRO.PRIM AS TP_PRIM, S_SORG.SNAM, 
				  S_MATIZD.C_MATIZD, S_MATIZD.N_MATIZD, 
				  S_TYPPS.C_TYPPS, S_TYPPS.N_TYPPS, 
				  S_RNNM.C_RNNM, S_RNNM.N_RNNM, 
				  S_POKPS.C_POKPS, S_POKPS.N_POKPS, 
                  S_GB_BEAM.C_TYPPRCH,  N_TYPPRCH, 
				  S_GB_BEAM.C_SOEDMM, N_SOEDMM,  

                  S_GB_BEAM.L_FULL, 
				  S_GB_BEAM.L_CLC, 
				  S_GB_BEAM.H, 
				  S_GB_BEAM.B, 
				  S_GB_BEAM.B_REB, 
                  S_GB_BEAM.H_PLIT, 
				  S_GB_BEAM.N_D, 
				  S_GB_BEAM.H_D, 
				  S_GB_BEAM.B_D, 
				  S_GB_BEAM.WEIGHT, 

				  S_GB_BEAM.M_lim,
				  S_GB_BEAM.betta,
				  S_GB_BEAM.c,
				  S_GB_BEAM.c0,
				  S_GB_BEAM.cc0,
				  S_GB_BEAM.Q_lim,
				  S_GB_BEAM.PRIM, 
				  S_GB_BEAM.reinforcement_1,
				  S_GB_BEAM.reinforcement_2,
					C_CLASS, PLATE_TOP_REINFORCE, PLATE_BOTTOM_REINFORCE, PLATE_Y1_L, PLATE_Y1_M11, PLATE_Y1_M22, PLATE_Y1_Q22, PLATE_Y2_M11, PLATE_Y2_M22, PLATE_Y2_Q22,

                  --S_GB_BEAM.POWER_M, S_GB_BEAM.POWER_Q, 
				  CAST(NULL AS bytea) AS PICT, false AS PICT_LOADED
                from S_GB_BEAM
					 left outer join S_TYPPRO on S_TYPPRO.C_TYPPRO = S_GB_BEAM.C_TYPPRO 
                     left outer join S_TYPPRCH on S_TYPPRCH.C_TYPPRCH = S_GB_BEAM.C_TYPPRCH 
                     left outer join S_SOEDMM on S_SOEDMM.C_SOEDMM = S_GB_BEAM.C_SOEDMM 
                     left outer join S_MATIZD on S_MATIZD.C_MATIZD = S_GB_BEAM.C_MATIZD 
                     left outer join S_TYPPS on S_TYPPS.C_TYPPS = S_GB_BEAM.C_TYPPS 
                     left outer join S_RNNM on S_RNNM.C_RNNM = S_GB_BEAM.C_RNNM 
                     left outer join S_POKPS on S_POKPS.C_POKPS = S_GB_BEAM.C_POKPS 
                     left outer join S_SORG on S_SORG.KOR = S_TYPPRO.A_TYPPRO {{filter}} 
                order by S_GB_BEAM.ID_BEAM".ToUpper();
            // The query keeps a -- line inside its text, which the database sees as an SQL line
            // comment because the verbatim string keeps the line breaks; PICT_LOADED is the
            // literal false here rather than a cast. No where clause precedes the placeholder, so
            // a filter must begin with where.
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typpro", "C_TYPPRO", null, "Типовой проект", 200) { PrimaryKey = true });
            cs.Items.Add(new ais7ExTypproCatalogItem("c_matizd", "C_MPSBM", null, "Балка", 100) );
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typps", "C_TYPPS", null, "Балка", 100) );
            cs.Items.Add(new ais7ExTypproCatalogItem("c_rnnm", "C_RNNM", null, "Балка", 100) );
            cs.Items.Add(new ais7ExTypproCatalogItem("c_pokps", "C_POKPS", null, "Балка", 100) );
            // Table S_GB_BEAM and column ID_BEAM, the same key that this catalog's image preset
            // uses.
            cs.Items.Add(new ais7ExTypproCatalogItem("id_beam", null, null, "Балка", 100, "S_GB_BEAM", "ID_BEAM"));
            cs.Items.Add(new ais7ExTypproCatalogItem("i_typpro", null, "Серия, инв.№", "Типовой проект", 200) );
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typpro", null, "Название", "Типовой проект", 250));
            cs.Items.Add(new ais7ExTypproCatalogItem("snam", null, "Организация", "Типовой проект", 150));
            cs.Items.Add(new ais7ExTypproCatalogItem("g_typpro", null, "Год", "Типовой проект", 60));
            cs.Items.Add(new ais7ExTypproCatalogItem("tp_prim", null, "Примечание", "Типовой проект", 250));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_matizd", null, "Материал", "Балка", 100, "S_GB_BEAM", "C_MATIZD"));
			cs.Items.Add(new ais7ExTypproCatalogItem("c_class", null, "Класс бетона", "Балка", 60, "S_GB_BEAM", "C_CLASS"));
			cs.Items.Add(new ais7ExTypproCatalogItem("n_typps", null, "Основная несущая конструкция", "Балка", 100, "S_GB_BEAM", "C_TYPPS"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_rnnm", null, "Расчетная нагрузка", "Балка", 100, "S_GB_BEAM", "C_RNNM"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_pokps", null, "Способ поперечного объединения", "Балка", 100, "S_GB_BEAM", "C_POKPS"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typprch", null, "Тип проезжей части", "Балка", 60, "S_GB_BEAM", "C_TYPPRCH"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_soedmm", null, "Способ продольного объединения блоков ПС", "Балка", 60, "S_GB_BEAM", "C_SOEDMM"));
            cs.Items.Add(new ais7ExTypproCatalogItem("l_full", null, "Длина ПС (полная), м", "Балка", 60, "S_GB_BEAM", "L_FULL"));
            cs.Items.Add(new ais7ExTypproCatalogItem("l_clc", null, "Длина ПС (расчетная), м", "Балка", 60, "S_GB_BEAM", "L_CLC"));
            cs.Items.Add(new ais7ExTypproCatalogItem("h", null, "Высота в пролете, м", "Балка", 60, "S_GB_BEAM", "H"));
            cs.Items.Add(new ais7ExTypproCatalogItem("b", null, "Ширина балки, м", "Балка", 60, "S_GB_BEAM", "B"));
	        cs.Items.Add(new ais7ExTypproCatalogItem("b_reb", null, "Толщина ребра, м", "Балка", 60, "S_GB_BEAM", "B_REB"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_d", null, "Кол-во диафрагм, шт.", "Балка", 60, "S_GB_BEAM", "N_D"));
            cs.Items.Add(new ais7ExTypproCatalogItem("h_d", null, "Высота диафрагм, м", "Балка", 60, "S_GB_BEAM", "H_D"));
            cs.Items.Add(new ais7ExTypproCatalogItem("b_d", null, "Толщина диафрагм, м", "Балка", 60, "S_GB_BEAM", "B_D"));
            cs.Items.Add(new ais7ExTypproCatalogItem("weight", null, "Вес, т", "Балка", 60, "S_GB_BEAM", "WEIGHT"));
         	// Calls such as "M_lim".ToUpper() just yield the upper-case column name, matching the
         	// neighbouring items.
         	cs.Items.Add(new ais7ExTypproCatalogItem("m_lim", null, "Несущая способность (Mпред.), тс*м", "Балка", 60, "S_GB_BEAM", "M_lim".ToUpper()));
	        cs.Items.Add(new ais7ExTypproCatalogItem("betta", null, "Угол наклона трещины к горизонту, град", "Балка", 60, "S_GB_BEAM", "betta".ToUpper()));
	        cs.Items.Add(new ais7ExTypproCatalogItem("c", null, "Длина проекции наклонной трещины, м", "Балка", 60, "S_GB_BEAM", "c".ToUpper()));
	        cs.Items.Add(new ais7ExTypproCatalogItem("c0", null, "Смещение начала трещины относительно оси опирания, м", "Балка", 60, "S_GB_BEAM", "c0".ToUpper()));
	        cs.Items.Add(new ais7ExTypproCatalogItem("cc0", null, "Проекция расстояния от оси опирания до верха трещины, м", "Балка", 60, "S_GB_BEAM", "cc0".ToUpper()));
	        cs.Items.Add(new ais7ExTypproCatalogItem("q_lim", null, "Несущая способность (Qпред.), тс", "Балка", 60, "S_GB_BEAM", "Q_lim".ToUpper()));
	        cs.Items.Add(new ais7ExTypproCatalogItem("reinforcement_1", null, "Продольное рабочее армирование в середине пролета", "Балка", 60, "S_GB_BEAM", "reinforcement_1".ToUpper()));
	        cs.Items.Add(new ais7ExTypproCatalogItem("reinforcement_2", null, "Поперечное армирование", "Балка", 60, "S_GB_BEAM", "reinforcement_2".ToUpper()));
	        cs.Items.Add(new ais7ExTypproCatalogItem("prim", null, "Примечания", "Балка", 250, "S_GB_BEAM", "PRIM"));
			cs.Items.Add(new ais7ExTypproCatalogItem("h_plit", "H_PLIT", "Толщина плиты, м", "Плита", 60, "S_GB_BEAM", "H_PLIT"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_top_reinforce", null, "Класс верхней арматуры",  "Плита", 100, "S_GB_BEAM", "PLATE_TOP_REINFORCE"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_bottom_reinforce", null, "Класс нижней арматуры",  "Плита", 100, "S_GB_BEAM", "PLATE_BOTTOM_REINFORCE"));
			// The group string holds one backslash, written \\ in source, between two heading
			// names; GetGbPs uses the same three plate group strings.
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y1_l", null, "Длина (м)", "Плита\\Приопорный участок", 60, "S_GB_BEAM", "PLATE_Y1_L")); 
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y1_m11", null, "Mпред.оп(1-1) в середине пролета плиты (тс*м)", "Плита\\Приопорный участок", 60, "S_GB_BEAM", "PLATE_Y1_M11"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y1_m22", null, "Mпред.оп(2-2) сечение у ребра (тс*м)", "Плита\\Приопорный участок", 60, "S_GB_BEAM", "PLATE_Y1_M22"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y1_q22", null, "Qпред.оп(2-2) сечение у ребра (тс)", "Плита\\Приопорный участок", 60, "S_GB_BEAM", "PLATE_Y1_Q22"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y2_m11", null, "Mпред.ср(1-1) в середине пролета плиты (тс*м)", "Плита\\Средний участок", 60, "S_GB_BEAM", "PLATE_Y2_M11"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y2_m22", null, "Mпред.ср(2-2) сечение у ребра (тс*м)", "Плита\\Средний участок", 60, "S_GB_BEAM", "PLATE_Y2_M22"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y2_q22", null, "Qпред.ср(2-2) сечение у ребра (тс)", "Плита\\Средний участок", 60, "S_GB_BEAM", "PLATE_Y2_Q22"));
            // Eight defaults, each the name of an item above.
            cs.defaultChecked = new string[] { "i_typpro","n_matizd","n_typps","n_rnnm","l_full","h","m_lim","q_lim" };
            return cs;
        }

        /// <summary>
        /// Catalog that pairs s_gbps rows with beam rows through s_gb_beam_set, so each result row
        /// is one s_gb_beam_set row: an s_gbps row with no set row is dropped by the inner join,
        /// and one with several set rows appears once per set row, while a missing beam only leaves
        /// the beam columns null. Rows are ordered by s_gbps.id, set id and id_beam.
        /// </summary>
        public static ais7ExTypproCatalogSet GetGbPs()
        {
            // CatalogId equals the factory name, the same string that SetList and GetSetItems use
            // for this catalog.
            var cs = new ais7ExTypproCatalogSet() { CatalogId = "GetGbPs" };
            cs.CatalogName = "Расширенный каталог железобетонных пролетных строений";
            // Two presets, one reading pictures from S_GBPS by ID and one from S_GB_BEAM by
            // ID_BEAM; the query selects both s_gbps.id and s_gb_beam.id_beam, which supplies a
            // key for each.
            cs.ImagePresets = new ImagePreset[] { new ImagePreset { KeyColumn = "ID", SourceTable = "S_GBPS",PresetName="Поперечное сечение" },
                new ImagePreset {KeyColumn="ID_BEAM",SourceTable="S_GB_BEAM",PresetName="Несущий элемент" } };

            //sql запрос не определяет полностью структуру класса Item
            //добавляем сущность S_GB_BEAM_SET для определения параметров фильтрации
            cs.sql = $@"select s_gbps.id, s_gbps.gabarit, s_gbps.sxema, s_gbps.b as b_ps, s_gbps.n, 
                  s_gb_beam_set.id as set_id, s_gb_beam.id_beam, 
                  s_typpro.c_typpro, s_typpro.i_typpro, s_typpro.n_typpro, s_typpro.g_typpro, s_typpro.prim as tp_prim, s_sorg.snam, 
				  s_matizd.c_matizd, s_matizd.n_matizd, 
				  s_typps.c_typps, s_typps.n_typps, 
				  s_rnnm.c_rnnm, s_rnnm.n_rnnm, 
				  s_pokps.c_pokps, s_pokps.n_pokps, 
                  s_gb_beam.c_typprch,  n_typprch, 
				  s_gb_beam.c_soedmm, n_soedmm,  

                  s_gb_beam.l_full, 
				  s_gb_beam.l_clc, 
				  s_gb_beam.h, 
				  s_gb_beam.b, 
				  s_gb_beam.b_reb, 
                  s_gb_beam.h_plit, 
				  s_gb_beam.n_d, 
				  s_gb_beam.h_d, 
				  s_gb_beam.b_d, 
				  s_gb_beam.weight, 

				  s_gb_beam.m_lim,
				  s_gb_beam.betta,
				  s_gb_beam.c,
				  s_gb_beam.c0,
				  s_gb_beam.cc0,
				  s_gb_beam.q_lim,
				  s_gbps.prim as prim_ps, 
				  s_gb_beam.prim, 
				  s_gb_beam.reinforcement_1,
				  s_gb_beam.reinforcement_2,
                    C_CLASS, PLATE_TOP_REINFORCE, PLATE_BOTTOM_REINFORCE, PLATE_Y1_L, PLATE_Y1_M11, PLATE_Y1_M22, PLATE_Y1_Q22, PLATE_Y2_M11, PLATE_Y2_M22, PLATE_Y2_Q22,
                  
                  s_gb_beam_set.id as key1, s_gb_beam_set.id_ps as key2, s_gb_beam_set.id_beam as key3, -- keys

                  --s_gb_beam.power_m, s_gb_beam.power_q, 
				  cast(null as bytea) as pict, cast(0 as BOOLEAN) as pict_loaded
                from s_gbps  
					 inner join s_gb_beam_set on s_gb_beam_set.id_ps = s_gbps.id
                     left outer join s_gb_beam on s_gb_beam.id_beam=s_gb_beam_set.id_beam 
					 left outer join s_typpro on s_typpro.c_typpro = s_gb_beam.c_typpro 
                     left outer join s_typprch on s_typprch.c_typprch = s_gb_beam.c_typprch
                     left outer join s_soedmm on s_soedmm.c_soedmm = s_gb_beam.c_soedmm 
                     left outer join s_matizd on s_matizd.c_matizd = s_gb_beam.c_matizd 
                     left outer join s_typps on s_typps.c_typps = s_gb_beam.c_typps 
                     left outer join s_rnnm on s_rnnm.c_rnnm = s_gb_beam.c_rnnm 
                     left outer join s_pokps on s_pokps.c_pokps = s_gb_beam.c_pokps 
                     left outer join s_sorg on s_sorg.kor = s_typpro.a_typpro {{filter}} 
                order by s_gbps.id, s_gb_beam_set.id, s_gb_beam.id_beam".ToUpper();
            // The key1, key2 and key3 aliases select s_gb_beam_set.id, id_ps and id_beam, and the
            // three PrimaryKey items at the end of Items name those same columns on table
            // s_gb_beam_set, so GetSQLFilter conditions fit this query, where the inner join
            // brings s_gb_beam_set into scope. No where clause precedes the placeholder, so a
            // filter must begin with where.
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typprch", "c_typprch", null, "Типовой проект", 60));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_soedmm", "c_soedmm", null, "Типовой проект", 60));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typpro", "c_typpro", null, "Типовой проект", 200) { PrimaryKey = true });
            cs.Items.Add(new ais7ExTypproCatalogItem("c_matizd", "c_mpsbm", null, "Балка", 100));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typps", "c_typps", null, "Балка", 100));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_rnnm", "c_rnnm", null, "Балка", 100));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_pokps", "c_pokps", null, "Балка", 100));
            cs.Items.Add(new ais7ExTypproCatalogItem("id_beam", null, null, "Балка", 100, "s_gb_beam", "id_beam"));
            // i_typpro, g_typpro, l_full and n get a SourceTable, SourceColumn, KeyName and
            // FilterType Select through initializers; for i_typpro the key column is the code
            // c_typpro. None of these four is PrimaryKey, so GetSQLFilter skips them.
            cs.Items.Add(new ais7ExTypproCatalogItem("i_typpro", null, "Серия, инв.№", "Типовой проект", 200) 
            { SourceColumn="c_typpro", SourceTable="s_typpro", KeyName="c_typpro", FilterType=CatalogFilterType.Select});
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typpro", null, "Название", "Типовой проект", 250));
            cs.Items.Add(new ais7ExTypproCatalogItem("snam", null, "Организация", "Типовой проект", 150));
            cs.Items.Add(new ais7ExTypproCatalogItem("g_typpro", null, "Год", "Типовой проект", 60)
            { SourceColumn = "g_typpro", SourceTable = "s_typpro", KeyName = "g_typpro", FilterType = CatalogFilterType.Select });
            cs.Items.Add(new ais7ExTypproCatalogItem("tp_prim", null, "Примечание", "Типовой проект", 250));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_matizd", null, "Материал", "Балка", 100, "s_gb_beam", "c_matizd"));
			cs.Items.Add(new ais7ExTypproCatalogItem("c_class", null, "Класс бетона", "Балка", 60, "S_GB_BEAM", "C_CLASS"));
			cs.Items.Add(new ais7ExTypproCatalogItem("n_typps", null, "Основная несущая конструкция", "Балка", 100, "s_gb_beam", "c_typps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_rnnm", null, "Расчетная нагрузка", "Балка", 100, "s_gb_beam", "c_rnnm"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_pokps", null, "Способ поперечного объединения", "Балка", 100, "s_gb_beam", "c_pokps"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typprch", null, "Тип проезжей части", "Балка", 60, "s_gb_beam", "c_typprch"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_soedmm", null, "Способ продольного объединения блоков ПС", "Балка", 60, "s_gb_beam", "c_soedmm"));
            // The table and column arrive both as constructor arguments and through the
            // initializer, with equal values; the initializer runs after the constructor, so its
            // values are the ones kept.
            cs.Items.Add(new ais7ExTypproCatalogItem("l_full", "l_ps", "Длина ПС (полная), м", "Балка", 60, "s_gb_beam", "l_full")
            { SourceColumn = "l_full", SourceTable = "s_gb_beam", KeyName = "l_full", FilterType = CatalogFilterType.Select });
            cs.Items.Add(new ais7ExTypproCatalogItem("l_clc", "l_rps", "Длина ПС (расчетная), м", "Балка", 60, "s_gb_beam", "l_clc"));
            cs.Items.Add(new ais7ExTypproCatalogItem("h", "h_gb1", "Высота в пролете, м", "Балка", 60, "s_gb_beam", "h"));
            cs.Items.Add(new ais7ExTypproCatalogItem("b", null, "Ширина балки, м", "Балка", 60, "s_gb_beam", "b"));
            cs.Items.Add(new ais7ExTypproCatalogItem("b_reb", "b_reb", "Толщина ребра, м", "Балка", 60, "s_gb_beam", "b_reb"));
            cs.Items.Add(new ais7ExTypproCatalogItem("h_plit", "h_plit", "Толщина плиты, м", "Балка", 60, "s_gb_beam", "h_plit"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_d", "k_pop", "Кол-во диафрагм, шт.", "Балка", 60, "s_gb_beam", "n_d"));
            cs.Items.Add(new ais7ExTypproCatalogItem("h_d", "h_pop", "Высота диафрагм, м", "Балка", 60, "s_gb_beam", "h_d"));
            cs.Items.Add(new ais7ExTypproCatalogItem("b_d", "b_pop", "Толщина диафрагм, м", "Балка", 60, "s_gb_beam", "b_d"));
            cs.Items.Add(new ais7ExTypproCatalogItem("weight", null, "Вес, т", "Балка", 60, "s_gb_beam", "weight"));
            cs.Items.Add(new ais7ExTypproCatalogItem("m_lim", null, "Несущая способность (Mпред.), тс*м", "Балка", 60, "s_gb_beam", "m_lim"));
            cs.Items.Add(new ais7ExTypproCatalogItem("betta", null, "Угол наклона трещины к горизонту, град", "Балка", 60, "s_gb_beam", "betta"));
            cs.Items.Add(new ais7ExTypproCatalogItem("c", null, "Длина проекции наклонной трещины, м", "Балка", 60, "s_gb_beam", "c"));
            cs.Items.Add(new ais7ExTypproCatalogItem("c0", null, "Смещение начала трещины относительно оси опирания, м", "Балка", 60, "s_gb_beam", "c0"));
            cs.Items.Add(new ais7ExTypproCatalogItem("cc0", null, "Проекция расстояния от оси опирания до верха трещины, м", "Балка", 60, "s_gb_beam", "cc0"));
            cs.Items.Add(new ais7ExTypproCatalogItem("q_lim", null, "Несущая способность (Qпред.), тс", "Балка", 60, "s_gb_beam", "q_lim"));
            cs.Items.Add(new ais7ExTypproCatalogItem("reinforcement_1", null, "Продольное рабочее армирование в середине пролета", "Балка", 60, "s_gb_beam", "reinforcement_1"));
            cs.Items.Add(new ais7ExTypproCatalogItem("reinforcement_2", null, "Поперечное армирование", "Балка", 60, "s_gb_beam", "reinforcement_2"));
            cs.Items.Add(new ais7ExTypproCatalogItem("prim", null, "Примечания", "Балка", 250, "s_gb_beam", "prim"));
			cs.Items.Add(new ais7ExTypproCatalogItem("h_plit", "H_PLIT", "Толщина плиты, м", "Плита", 60, "S_GB_BEAM", "H_PLIT"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_top_reinforce", null, "Класс верхней арматуры",  "Плита", 100, "S_GB_BEAM", "PLATE_TOP_REINFORCE"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_bottom_reinforce", null, "Класс нижней арматуры",  "Плита", 100, "S_GB_BEAM", "PLATE_BOTTOM_REINFORCE"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y1_l", null, "Длина (м)", "Плита\\Приопорный участок", 60, "S_GB_BEAM", "PLATE_Y1_L")); 
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y1_m11", null, "Mпред.оп(1-1) в середине пролета плиты (тс*м)", "Плита\\Приопорный участок", 60, "S_GB_BEAM", "PLATE_Y1_M11"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y1_m22", null, "Mпред.оп(2-2) сечение у ребра (тс*м)", "Плита\\Приопорный участок", 60, "S_GB_BEAM", "PLATE_Y1_M22"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y1_q22", null, "Qпред.оп(2-2) сечение у ребра (тс)", "Плита\\Приопорный участок", 60, "S_GB_BEAM", "PLATE_Y1_Q22"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y2_m11", null, "Mпред.ср(1-1) в середине пролета плиты (тс*м)", "Плита\\Средний участок", 60, "S_GB_BEAM", "PLATE_Y2_M11"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y2_m22", null, "Mпред.ср(2-2) сечение у ребра (тс*м)", "Плита\\Средний участок", 60, "S_GB_BEAM", "PLATE_Y2_M22"));
			cs.Items.Add(new ais7ExTypproCatalogItem("plate_y2_q22", null, "Qпред.ср(2-2) сечение у ребра (тс)", "Плита\\Средний участок", 60, "S_GB_BEAM", "PLATE_Y2_Q22"));
            // These items describe s_gbps columns; b_ps and prim_ps are the query's aliases for
            // s_gbps.b and s_gbps.prim, so the item names follow the aliases rather than the
            // table's column names.
            cs.Items.Add(new ais7ExTypproCatalogItem("gabarit", null, "Габарит ПЧ", "Пролетное строение", 180) );
            cs.Items.Add(new ais7ExTypproCatalogItem("sxema", "psxema_ps", "Поперечная схема ПС", "Пролетное строение", 150) );
            cs.Items.Add(new ais7ExTypproCatalogItem("b_ps", "b_ps", "Полная ширина ПС, м", "Пролетное строение", 60));
            cs.Items.Add(new ais7ExTypproCatalogItem("n", "k_gbal", "Число ГБ ПС", "Пролетное строение", 60)
            { SourceColumn = "n", SourceTable = "s_gbps", KeyName = "n", FilterType = CatalogFilterType.Select });
            cs.Items.Add(new ais7ExTypproCatalogItem("prim_ps", null, "Примечания", "Пролетное строение", 250));

            //for filtering
            cs.Items.Add(new ais7ExTypproCatalogItem("key1") { SourceColumn = "id", SourceTable = "s_gb_beam_set", PrimaryKey = true });
            cs.Items.Add(new ais7ExTypproCatalogItem("key2") { SourceColumn = "id_ps", SourceTable = "s_gb_beam_set", PrimaryKey = true });
            cs.Items.Add(new ais7ExTypproCatalogItem("key3") { SourceColumn = "id_beam", SourceTable = "s_gb_beam_set", PrimaryKey = true });

            // Nine defaults, each the name of an item above.
            cs.defaultChecked = new string[] { "i_typpro", "g_typpro", "n_matizd", "n_typps", "n_rnnm", "l_full" , "h", "gabarit", "n" };
            return cs;

        }

        /// <summary>
        /// Catalog over S_OPORA under the alias I_OPORA_34, ordered by id. S_MATIZD is joined three
        /// times under separate aliases so that the three material codes C_MATOP, C_MATOB and
        /// C_MATRIG each get their own name column, renamed N_MATOP, N_MATOB and N_MATRIG.
        /// </summary>
        public static ais7ExTypproCatalogSet GetOpora()
        {
            var cs = new ais7ExTypproCatalogSet("S_OPORA");
            cs.CatalogName = "Расширенный каталог опор";

            //sql запрос не определяет полностью структуру класса Item
            cs.sql = $@"select I_OPORA_34.ID,  I_OPORA_C_TYPPRO_S_TYPPRO.C_TYPPRO, I_OPORA_C_TYPPRO_S_TYPPRO.N_TYPPRO, I_OPORA_C_TYPPRO_S_TYPPRO.G_TYPPRO, I_OPORA_C_TYPPRO_S_TYPPRO.PRIM AS TP_PRIM, I_OPORA_C_TYPPRO_S_TYPPRO.I_TYPPRO, S_SORG.SNAM, I_OPORA_C_TYPOP_S_TYPOP.N_TYPOP, I_OPORA_34.C_TYPOP, I_OPORA_C_CONSTOP_S_CONSTOP.N_CONSTOP, I_OPORA_34.C_CONSTOP, I_OPORA_C_MATOP_S_MATIZD.N_MATIZD AS N_MATOP, C_MATOP, I_OPORA_C_MATOB_S_MATIZD.N_MATIZD as N_MATOB, C_MATOB, I_OPORA_C_TYPOGOP_S_TYPOGOP.N_TYPOGOP, I_OPORA_34.C_TYPOGOP, I_OPORA_C_MATRIG_S_MATIZD.N_MATIZD as N_MATRIG, C_MATRIG, I_OPORA_34.RIGEL_Y, I_OPORA_34.RIGEL_X, I_OPORA_34.L_OP, I_OPORA_34.B_OP, I_OPORA_34.N_ST, I_OPORA_34.N_RST, I_OPORA_C_STOEK_S_STOEK.N_STOEK, I_OPORA_34.C_STOEK,  I_OPORA_34.L_STOEK, I_OPORA_34.B_STOEK, I_OPORA_34.PRIM, CAST(NULL AS BYTEA) AS PICT, CAST(0 AS BOOLEAN) AS PICT_LOADED from S_OPORA I_OPORA_34 left outer join S_TYPOP I_OPORA_C_TYPOP_S_TYPOP on (I_OPORA_C_TYPOP_S_TYPOP.C_TYPOP = I_OPORA_34.C_TYPOP) left outer join S_TYPPRO I_OPORA_C_TYPPRO_S_TYPPRO on (I_OPORA_C_TYPPRO_S_TYPPRO.C_TYPPRO = I_OPORA_34.C_TYPPRO) left outer join S_CONSTOP I_OPORA_C_CONSTOP_S_CONSTOP on (I_OPORA_C_CONSTOP_S_CONSTOP.C_CONSTOP = I_OPORA_34.C_CONSTOP) left outer join S_MATIZD I_OPORA_C_MATOP_S_MATIZD on (I_OPORA_C_MATOP_S_MATIZD.C_MATIZD = I_OPORA_34.C_MATOP) left outer join S_MATIZD I_OPORA_C_MATOB_S_MATIZD on (I_OPORA_C_MATOB_S_MATIZD.C_MATIZD = I_OPORA_34.C_MATOB) left outer join S_STOEK I_OPORA_C_STOEK_S_STOEK on (I_OPORA_C_STOEK_S_STOEK.C_STOEK = I_OPORA_34.C_STOEK) left outer join S_TYPOGOP I_OPORA_C_TYPOGOP_S_TYPOGOP on (I_OPORA_C_TYPOGOP_S_TYPOGOP.C_TYPOGOP = I_OPORA_34.C_TYPOGOP) left outer join S_MATIZD I_OPORA_C_MATRIG_S_MATIZD on (I_OPORA_C_MATRIG_S_MATIZD.C_MATIZD = I_OPORA_34.C_MATRIG)      left outer join S_SORG on S_SORG.KOR = I_OPORA_C_TYPPRO_S_TYPPRO.A_TYPPRO {{filter}} order by id ";

            // The query is stored without any case change; GetSQL's uppercasing turns {filter}
            // into {FILTER}. No where clause precedes the placeholder, so a filter must begin with
            // where and name the main table by its alias I_OPORA_34, since SQL does not let an
            // aliased table be addressed by its own name.
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typpro", "c_typpro", null, "Типовой проект", 60) { PrimaryKey = true });
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typop", "c_typop", null, "Типовой проект", 60));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_constop", "c_constop", null, "Типовой проект", 60));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_matop", "c_matop", null, "Типовой проект", 200));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_matob", "c_matob", null, "Опора", 100));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_typogop", "c_typogop", null, "Опора", 100));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_matrig", "c_matrig", null, "Опора", 100));
            cs.Items.Add(new ais7ExTypproCatalogItem("c_stoek", "c_stoek", null, "Опора", 100));
            cs.Items.Add(new ais7ExTypproCatalogItem("id", null, null, "Опора", 100, "s_opora", "id"));
            cs.Items.Add(new ais7ExTypproCatalogItem("i_typpro", null, "Серия, инв.№", "Типовой проект", 200));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typpro", null, "Название", "Типовой проект", 250));
            cs.Items.Add(new ais7ExTypproCatalogItem("snam", null, "Организация", "Типовой проект", 150));
            cs.Items.Add(new ais7ExTypproCatalogItem("g_typpro", null, "Год", "Типовой проект", 60));
            cs.Items.Add(new ais7ExTypproCatalogItem("tp_prim", null, "Примечание", "Типовой проект", 250));
            // As in the other catalogs, each lookup name item passes the matching code column,
            // such as c_typop for n_typop, as its column argument.
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typop", null, "Тип опоры", "Опора", 100, "s_opora", "c_typop"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_constop", null, "Конструкция тела опоры", "Опора", 100, "s_opora", "c_constop"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_matop", null, "Материал тела опоры", "Опора", 100, "s_opora", "c_matop"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_matob", null, "Тип облицовки", "Опора", 100, "s_opora", "c_matob"));
            cs.Items.Add(new ais7ExTypproCatalogItem("l_op", "l_op", "Размер массивной части опоры понизу вдоль моста, м", "Массивная часть", 60, "s_opora", "l_op"));
            cs.Items.Add(new ais7ExTypproCatalogItem("b_op", "b_op", "Размер массивной части опоры понизу поперек моста, м", "Массивная часть", 60, "s_opora", "b_op"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_st", "n_st", "Число стоечных элементов", "Облегченная часть", 60, "s_opora", "n_st"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_rst", "n_rst", "Число рядов стоечных элементов вдоль моста", "Облегченная часть", 60, "s_opora", "n_rst"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_stoek", null, "Тип сечения стоечного элемента", "Облегченная часть", 60, "s_opora", "c_stoek"));
            cs.Items.Add(new ais7ExTypproCatalogItem("l_stoek", "l_stoek", "Размер стоечного элемента вдоль моста, м", "Облегченная часть", 60, "s_opora", "l_stoek"));
            cs.Items.Add(new ais7ExTypproCatalogItem("b_stoek", "b_stoek", "Размер стоечного элемента поперек моста, м", "Облегченная часть", 60, "s_opora", "b_stoek"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_typogop", null, "Тип оголовка опоры", "Оголовок опоры", 60, "s_opora", "c_typogop"));
            cs.Items.Add(new ais7ExTypproCatalogItem("n_matrig", null, "Материал оголовка опоры", "Оголовок опоры", 60, "s_opora", "c_matrig"));
            cs.Items.Add(new ais7ExTypproCatalogItem("rigel_y", "rigel_y", "Размер насадки вдоль моста, м", "Оголовок опоры", 60, "s_opora", "rigel_y"));
            cs.Items.Add(new ais7ExTypproCatalogItem("rigel_x", "rigel_x", "Размер насадки поперек моста, м", "Оголовок опоры", 60, "s_opora", "rigel_x"));
            // Six defaults, each the name of an item above.
            cs.defaultChecked = new string[] { "i_typpro","n_typop","n_constop","n_matop","rigel_y","rigel_x" };
            return cs;
        }

    }

}
