/*
 * Holds the creation side of a request. dbCache memoizes reference-table values per table and
 * column, so rendering many New items does not query the same id twice. New carries the fields of
 * a structure to be created, filled from JSON or from a semicolon-separated CSV row by Parse. It
 * resolves their reference names through dbCache, renders an HTML row, reports which columns its
 * construction group requires, and can list existing structures near the same road position.
 * NewPhoto carries images attached to a new structure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using AisIssoCore;
using AisDatabaseCore;
using AisModuleCore;
using System.Data;
using System.Reflection;
using AisSysUtils;
using System.ServiceModel;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Ais7IssoManagement.Requests
{
    public partial class ais7IssoModifyRequest
    {
        /// <summary>
        /// A static cache shared by every request in the process; entries are added but never
        /// removed.
        /// </summary>
        internal static class dbCache
        {
            /// <summary>
            /// Filled lazily on first use and then kept for good.
            /// </summary>
            static IaisDatabase dbContext = null;
            private static IaisDatabase getDbContext
            {
                get
                {
                    return dbContext ?? (dbContext = aisAppCoordinator.Instance.GetModule<IaisDatabase>());
                }
            }

            /// <summary>
            /// Guards cache so that concurrent readers do not corrupt the dictionary or its lists.
            /// </summary>
            static object lockObj = new object();

            /// <summary>
            /// Keyed by (table name, column index); each value is a list of (id, value) pairs that
            /// is searched linearly.
            /// </summary>
            static Dictionary<Tuple<String, int>, List<Tuple<int, object>>> cache = new Dictionary<Tuple<string, int>, List<Tuple<int, object>>>();

            /// <summary>
            /// Получение наименование идетификатора по таблице и ID ячейки
            /// </summary>
            /// <param name="tName">Наименование таблицы</param>
            /// <param name="id">Значение ID то, которое ищем</param>
            /// <returns>Значение из справочника</returns>
            internal static T getRefTableValue<T>(String tName, int id, int cId = 1)
            {
                // The lock also covers the database call, so concurrent misses run one after
                // another.
                lock (lockObj)
                {
                    var key = new Tuple<string, int>(tName, cId);
                    var z = cache.ContainsKey(key) ? cache[key] : null;
                    if (z == null)
                    {
                        z = new List<Tuple<int, object>>();
                        cache.Add(key, z);
                    }
                    // A missing entry, or one stored with a null value, leads to a query whose
                    // result is appended to the list.
                    var item = z.FirstOrDefault(i => i.Item1 == id)?.Item2;
                    if (item == null)
                    {
                        item = getDbContext.GetReferenceTableValue(tName, id, cId);
                        z.Add(new Tuple<int, object>(id, item));
                    }

                    // DBNull, null or an empty string give default(T), which is null for string
                    // and 0 for Int16. Anything else goes through Convert.ChangeType, so a stored
                    // "120" read for CGrConstr becomes (Int16)120.
                    return (item != DBNull.Value && item != null && !String.IsNullOrEmpty(item.ToString())) ? (T)Convert.ChangeType(item, typeof(T)) : default(T);
                }
            }

            /// <summary>
            /// String shortcut used by all the ...N name properties.
            /// </summary>
            internal static string getRefTableValue(String tName, int id, int cId = 1)
            {
                return getRefTableValue<string>(tName, id, cId);
            }
        }

        /// <summary>
        /// Облегченный вариант создания сооружения (для добавления через метод UploadIssoCreateRequest)
        /// </summary>
        public class New : Item
        {
            /// <summary>
            /// OrderID values set the column order of RequiredColumns: Upr 10, NewCTypIsso 20, Kra
            /// 30, CDor 40 and so on.
            /// </summary>
            [OrderID(10)]
            public int Upr { get; set; }
            /// <summary>
            /// Column index 2 of S_SORG; the index passed differs per table (S_DOR uses 3), so keep
            /// each as it stands.
            /// </summary>
            public string UprN { get { return dbCache.getRefTableValue("S_SORG", Upr, 2); } }

            [OrderID(30)]
            public int Kra { get; set; }
            public string KraN { get { return dbCache.getRefTableValue("S_RA", Kra, 1); } }

            [OrderID(20)]
            public Int16 NewCTypIsso { get; set; }
            public string NewCTypIssoN { get { return dbCache.getRefTableValue("S_TYPISSO", NewCTypIsso, 1); } }
            /// <summary>
            /// Column 3 of the S_TYPISSO row for NewCTypIsso. ValueRequired and ToNewByGroup depend
            /// on it; an empty value gives 0, which matches none of the group lists.
            /// </summary>
            public Int16 CGrConstr { get { return dbCache.getRefTableValue<Int16>("S_TYPISSO", NewCTypIsso, 3); } }

            [OrderID(40)]
            public int CDor { get; set; }
            public string CDorN { get { return dbCache.getRefTableValue("S_DOR", CDor, 3); } }

            [OrderID(50)]
            public int WIsso { get; set; }

            [OrderID(60)]
            public string DopInfo { get; set; }

            [OrderID(70)]
            public Int16 CTypprep { get; set; }
            public string CTypprepN { get { return dbCache.getRefTableValue("S_TYPPREP", CTypprep, 1); } }

            [OrderID(80)]
            public string NamePrep { get; set; }

            public double P1Latitude { get; set; }
            public double P1Longitude { get; set; }

            public NewPhoto[] Photos { get; set; }

            /// <summary>
            /// Строка заявки для отображения
            /// </summary>
            public override string ToString()
            {
                // The position is rendered by ais7IssoLocation.ToString from the stored WIsso.
                return string.Format("Тип: {0}, дорога: {1}, км: {2:f3}", NewCTypIssoN, CDorN, new ais7IssoLocation(this.WIsso).ToString());
            }

            #region Новые столбцы Перспективные сооружения
            /// <summary>
            /// Setting this makes God required in ValueRequired.
            /// </summary>
            [Description("Перспективный?")]
            [OrderID(90)]
            public bool Perspective { get; set; }

            [Description("Год ввода в эксплуатацию")]
            [OrderID(100)]
            public int God { get; set; }

            [Description("Длина ИССО, м")]
            [OrderID(110)]
            public Double Length { get; set; }

            [Description("Ширина ИССО, м")]
            [OrderID(115)]
            public double Width { get; set; }

            [Description("Кол-во отверстий")]
            [OrderID(120)]
            public int KOtvtr { get; set; }

            [Description("Размер отверстия по ширине, м")]
            [OrderID(130)]
            public double BOtvtr { get; set; }

            [Description("Размер отверстия по высоте, м")]
            [OrderID(140)]
            public double HOtvtr { get; set; }

            /// <summary> Тип пересечения </summary>
            [Description("Тип пересечения")]
            [OrderID(150)]
            public Int32 CTypcross { get; set; }
            public string CTypcrossN { get { return dbCache.getRefTableValue("S_TYPCROSS", CTypcross, 1); } }
            #endregion

            /// <summary>
            /// Eight header cells in the same order as the cells of HtmlRow.
            /// </summary>
            public static string HtmlHeader
            {
                get
                {
                    return "<tr>" +
                        "<td style=\"border: solid 1px black;padding:0cm 5.4pt 0cm 5.4pt\">Управление</td>" +
                        "</td><td style=\"border: solid 1px black;border-left:none;padding:0cm 5.4pt 0cm 5.4pt\">Тип ИССО</td>" +
                        "</td><td style=\"border: solid 1px black;border-left:none;padding:0cm 5.4pt 0cm 5.4pt\">Регион расположения</td>" +
                        "</td><td style=\"border: solid 1px black;border-left:none;padding:0cm 5.4pt 0cm 5.4pt\">Дорога расположения</td>" +
                        "</td><td style=\"border: solid 1px black;border-left:none;padding:0cm 5.4pt 0cm 5.4pt\">Расположение</td>" +
                        "</td><td style=\"border: solid 1px black;border-left:none;padding:0cm 5.4pt 0cm 5.4pt\">Доп. идентификатор</td>" +
                        "</td><td style=\"border: solid 1px black;border-left:none;padding:0cm 5.4pt 0cm 5.4pt\">Тип основного препятствия</td>" +
                        "</td><td style=\"border: solid 1px black;border-left:none;padding:0cm 5.4pt 0cm 5.4pt\">Название основного препятствия</td>" +
                        "</tr>";
                }
            }

            /// <summary>
            /// DopInfo and NamePrep are free text and pass through WebUtility.HtmlEncode; reference
            /// names are inserted as the cache returns them.
            /// </summary>
            [JsonIgnore]
            public override string HtmlRow
            {
                get
                {
                    return "<tr>" +
                                "<td style=\"border: solid 1px black;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + UprN + "</td>" +
                                "<td style=\"border: solid 1px black;border-left:none;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + NewCTypIssoN + "</td>" +
                                "</td><td style=\"border: solid 1px black;border-left:none;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + KraN + "</td>" +
                                "</td><td style=\"border: solid 1px black;border-left:none;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + CDorN + "</td>" +
                                "</td><td style=\"border: solid 1px black;border-left:none;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + new ais7IssoLocation(WIsso).ToString() + "</td>" +
                                "</td><td style=\"border: solid 1px black;border-left:none;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + System.Net.WebUtility.HtmlEncode(DopInfo) + "</td>" +
                                "</td><td style=\"border: solid 1px black;border-left:none;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + CTypprepN + "</td>" +
                                "</td><td style=\"border: solid 1px black;border-left:none;border-top:none;padding:0cm 5.4pt 0cm 5.4pt\">" + System.Net.WebUtility.HtmlEncode(NamePrep) + "</td>" +
                            "</tr>";
                }
            }

            #region Информация о существующих копиях в БД для контроля
            /// <summary> Контроль наличия копии сооружения в БД </summary>
            public bool HasCopyInDb { get { return CopyInDatabase != null && CopyInDatabase.Length > 0; } }

            /// <summary> Информация о существующих копиях в БД </summary>
            [XmlIgnore]
            [JsonIgnore]
            public Dictionary<string, string>[] CopyInDatabase { get; protected set; } = new Dictionary<string, string>[]{ };

            /// <summary> Атомарное обновление информации о наличии копий в ТБД </summary>
            internal void updateHasCopyInDatabase(IaisDatabase dbObject, int cDatabase)
            {
                // Searches ±100 metres around WIsso on the same road and database. AddMeters
                // shifts the position and Value gives the stored number used in the between
                // clause. Rows from i_ych_tr and i_ps are aggregated (max KOtvtr, min BOtvtr,
                // HOtvtr and Width) so each structure yields one row. Aliases match New's property
                // names so results can be shown column by column; CDor is always ''.
                ais7IssoLocation wMin = new ais7IssoLocation(WIsso);
                var delta = 100;
                var sql = String.Format(@"select i_isso.c_isso,
                            s_upr.snam as Upr,
                            v_isso_c_typisso_s_typisso.n_typisso as NewCTypIsso,
                            i_isso.kra as Kra,
                            s_region.n_obl as Nra,
                            '' as CDor,
                            getwisso(v_isso_1.w_isso) as WIsso,
                            v_isso_1.name_isso as DopInfo,
                            v_isso_1.n_typprep as CTypprep,
                            v_isso_1.nameprep as NamePrep,
                            case when v_isso_1.c_issostate = 10 then 'Да' else 'Нет' end as Perspective,
                            v_isso_1.god as God,
                            v_isso_1.len as Length,
                            max(i_ych_tr_14.k_otvtr) as KOtvtr,
                            min(i_ych_tr_14.b_otvtr) as BOtvtr,
                            min(i_ych_tr_14.h_otvtr) as HOtvtr,
                            min(i_ps_29.b_ps) as Width,
                            v_isso_c_typcross_s_typcross.n_typcross as CTypcross
                            from
                            (select c_isso, w_isso, kra, upr from i_isso where c_database = {0} and c_dor = {1} and w_isso between {2} and {3} ) as i_isso
                            LEFT   JOIN LATERAL fn_isso('c_isso = ' || cast(i_isso.c_isso as varchar)) v_isso_1 on true
                            left outer join s_sorg s_upr on s_upr.kor = i_isso.upr
                            LEFT JOIN s_ra ON s_ra.kra = i_isso.kra
                            LEFT JOIN s_region ON s_ra.c_obl = s_region.c_obl
                            left outer join i_ych_tr i_ych_tr_14 on (i_ych_tr_14.c_isso = v_isso_1.c_isso)
                            left outer join i_ps i_ps_29 on (i_ps_29.c_isso=v_isso_1.c_isso) 
                            left outer join s_typisso v_isso_c_typisso_s_typisso on(v_isso_c_typisso_s_typisso.c_typisso = v_isso_1.c_typisso)
                            --left outer join s_dor v_isso_c_dor_s_dor on(v_isso_c_dor_s_dor.c_dor = v_isso_1.c_dor)
                            left outer join s_issostate v_isso_c_issostate_s_issostate on(v_isso_c_issostate_s_issostate.c_issostate = v_isso_1.c_issostate)
                            left outer join s_typcross v_isso_c_typcross_s_typcross on(v_isso_c_typcross_s_typcross.c_typcross = v_isso_1.c_typcross)
                            group by i_isso.c_isso, i_isso.w_isso, i_isso.kra, s_region.n_obl, v_isso_c_typisso_s_typisso.n_typisso, v_isso_1.w_isso, v_isso_1.name_isso,
                                v_isso_1.n_typprep, v_isso_1.nameprep, v_isso_1.c_issostate, v_isso_1.god, v_isso_1.len,
                                v_isso_c_typcross_s_typcross.n_typcross, s_upr.snam 
                            order by i_isso.w_isso", cDatabase, this.CDor, wMin.AddMeters(-delta).Value.ToString(), wMin.AddMeters(delta).Value.ToString());
                if (!String.IsNullOrEmpty(sql))
                {

                    var res = new List<Dictionary<string, string>>();
                    foreach (DataRow row in aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql).Select())
                    {
                        // PostgreSQL returns unquoted aliases in lower case, so a case-insensitive
                        // dictionary lets callers look up "WIsso" and find "wisso".
                        var dd = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
                        foreach (DataColumn col in row.Table.Columns)
                            dd.Add(col.ColumnName, row[col.ColumnName].ToString());
                        res.Add(dd);
                    }
                    // The whole array is replaced; no neighbours gives an empty array and
                    // HasCopyInDb false.
                    this.CopyInDatabase = res.ToArray();
                }
            }
            #endregion

            /// <summary>
            /// The Item base constructor still runs, leaving CIsso at -1 and the status InProgress.
            /// </summary>
            public New() { }

            /// <summary>
            /// Header names map to properties case-insensitively, and unmatched headers are
            /// ignored. For header {"Upr","Kra"} and row "5;7", Upr becomes 5 and Kra 7. A row with
            /// fewer fields than the header throws IndexOutOfRangeException. A header naming a
            /// getter-only property such as UprN makes SetValue throw.
            /// </summary>
            public static New Parse(string csvRow, string[] header)
            {
                var ir = new New();
                var chunks = csvRow.Split(';');
                for (int i = 0; i < header.Length; i++)
                {
                    string hItem = header[i];
                    PropertyInfo hProp = ir.GetType().GetProperties().FirstOrDefault(ii => ii.Name.Equals(hItem, StringComparison.CurrentCultureIgnoreCase));
                    if (hProp != null)
                        hProp.SetValue(ir, convertCsvValue(hProp, chunks[i]));
                }
                return ir;
            }

            /// <summary>
            /// WIsso is parsed as a double and passed through ais7IssoLocation, and its Value is
            /// stored. Other types go by the property type. Empty numbers give 0, and the (Int16)
            /// cast keeps the boxed value a short so SetValue accepts it. Non-numeric text makes
            /// Parse throw. Booleans are true only for "1", "true" or "Да" in any case. Other
            /// types, such as NewPhoto[], throw NotImplementedException.
            /// </summary>
            private static object convertCsvValue(PropertyInfo pi, string csvValue)
            {
                if (pi.Name.ToLower() == "wisso")
                    return (new ais7IssoLocation(csvValue.ParseDouble())).Value;
                switch (pi.PropertyType.ToString())
                {
                    case "System.Int32":
                        return String.IsNullOrEmpty(csvValue) ? 0 : Int32.Parse(csvValue);
                    case "System.Int16":
                        return String.IsNullOrEmpty(csvValue) ? (Int16)0 : Int16.Parse(csvValue);
                    case "System.Double":
                        return String.IsNullOrEmpty(csvValue) ? 0 : csvValue.ParseDouble();
                    case "System.String":
                        return csvValue;
                    case "System.Boolean":
                        return !String.IsNullOrEmpty(csvValue) && (csvValue.Trim() == "1"
                            || csvValue.Trim().Equals("true", StringComparison.OrdinalIgnoreCase)
                            || csvValue.Trim().Equals("Да", StringComparison.CurrentCultureIgnoreCase));
                    default:
                        throw new NotImplementedException("Type " + pi.PropertyType.ToString() + " not implimented in New.convertCsvValue");
                }

            }

            /// <summary>
            /// Action 12 for FromToAnother and Inventory, and 10 otherwise, including WriteOff and
            /// a null reason, since there is no default label. While CIsso is -1 the select finds
            /// no i_isso row and nothing is inserted.
            /// </summary>
            public override string ChangesSql(ais7IssoModifyRequest parent)
            {
                var change = 10; //Строительство
                switch (parent.ModifyReason)
                {
                    case Reason.New:
                    case Reason.Remont:
                        change = 10;
                        break;
                    case Reason.FromToAnother:
                    case Reason.Inventory:
                        change = 12;
                        break;
                }
                DateTime dt = DateTime.MinValue == parent.DateExec ? DateTime.Now : parent.DateExec;
                return String.Format(
                    @"insert into i_changes (c_isso, dchange, c_changes_action, c_changes_reason, c_org, portaluser,requestid)
                            select i_isso.c_isso, GREATEST(coalesce(max(dchange)+1, {0}),{1}), {2}, 
                    {3}, 
                    {4}, 'PortalUser:{5}', 
                    {6} from i_isso left outer join i_changes on i_changes.c_isso = i_isso.c_isso where i_isso.c_isso = {7} group by i_isso.c_isso on conflict do nothing;", dt.DateToDbString(), dt.DateToDbString(), change, parent.ModifyReason == null ? "null" : ((int)parent.ModifyReason).ToString(), parent.Org, parent.UserId
                    , parent.Id, this.CIsso);
            }

            /// <summary>
            /// All public properties sorted by OrderID, keeping those whose ValueRequired is not
            /// Null, so NotSet columns such as DopInfo are listed as well. For group 130, Length,
            /// CTypprep, NamePrep, Width and the opening sizes all drop out.
            /// </summary>
            [XmlIgnore]
            [JsonIgnore]
            public string[] RequiredColumns
            {
                get
                {
                    // Сбор списка обязательных элементов
                    var allProps = this.GetType().GetProperties().OrderBy(i => AisSysUtils.OrderID.GetOrderId(i)).Select(i => i.Name).ToArray();
                    // Сбор списка тех, для которых установка значений является обязательной
                    return allProps.Where(i => ValueRequired(i) != NullState.Null).ToArray();
                }
            }

            /// <summary>
            /// RequiredForInsert is an alias with the same value as NotNull.
            /// </summary>
            public enum NullState { NotNull, Null, NotSet, RequiredForInsert = NotNull };

            /// <summary>
            /// Unknown names, including computed properties like UprN, give Null and so are never
            /// required. Group-specific columns depend on CGrConstr, so they change when
            /// NewCTypIsso changes. God is required only for Perspective structures.
            /// </summary>
            public NullState ValueRequired(string columnName)
            {
                switch (columnName)
                {
                    case "Upr":
                    case "Kra":
                    case "NewCTypIsso":
                    case "CDor":
                    case "WIsso":
                    case "Perspective":
                    case "CTypcross":
                        return NullState.NotNull;
                    case "Length":
                        return CGrConstr == 130 ? NullState.Null : NullState.NotNull;
                    case "CTypprep":
                    case "NamePrep":
                        return (new int[] { 110, 120, 130 }).Contains(CGrConstr) ? NullState.Null : NullState.NotNull;
                    case "God":
                        return Perspective ? NullState.NotNull : NullState.NotSet;
                    case "Width":
                        return (new int[] { 70, 72, 75, 100 }).Contains(CGrConstr) ? NullState.NotNull : NullState.Null;
                    case "KOtvtr":
                        return (new int[] { 80, 75, 77 }).Contains(CGrConstr) ? NullState.NotNull : NullState.Null;
                    case "HOtvtr":
                        return (new int[] { 80, 75, 77 }).Contains(CGrConstr) ? NullState.NotNull : NullState.Null;
                    case "BOtvtr":
                        return (new int[] { 80, 75, 77, 90, 95, 110 }).Contains(CGrConstr) ? NullState.NotNull : NullState.Null;
                    case "DopInfo":
                        return NullState.NotSet;
                    default:
                        return NullState.Null;
                }
            }
        }

        #region NewPhoto
        /// <summary>
        /// One attached photo; Checked defaults to true, so photos are included unless cleared.
        /// </summary>
        public class NewPhoto
        {
            public bool Checked { get; set; } = true;
            public Byte[] Image { get; set; }
            public string Descr { get; set; }
            public DateTime Date { get; set; }
        }
        #endregion
    }
}
