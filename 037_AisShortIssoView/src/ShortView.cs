/*
 * Builds read-only short views of the tables linked to one object, identified by its c_isso key. A
 * cached list of construction groups maps each group id to a table name and caption. MakeTree uses
 * that list to build a menu tree of the linked tables with their row counts. GetObject picks a
 * renderer: a subclass named after the table, a single-record view when cnct is 1, or the
 * multi-row grid. Each view resolves its table and metadata in the constructor, loads its rows
 * once on demand and turns them into HTML, matching row values to columns by position in
 * getColumns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using Ais7Sequrity;
using AisModuleCore;
using System.Reflection;
using System.Diagnostics;
using System.Net;

namespace AisShortIssoView
{   
	public partial class aisIssoShortViewObject
	{
        /// <summary>
        /// One construction group: its numeric id, the table name it maps to and a display caption;
        /// the tree item below extends it.
        /// </summary>
        public class SGrConstr
        {
            public int id { get; set; }
            public string name { get; set; }
            public string caption { get; set; }

            public static SGrConstr parse(DataRow row)
            {
                // Reads by position, so the query must return id, table name and caption in that
                // order; a DBNull name or caption becomes an empty string through ToString.
                return new SGrConstr() {id = Convert.ToInt32(row[0]), name = row[1].ToString(), caption = row[2].ToString()};
            }

            public bool EqualsName(string name)
            {
                // Compares the two names with their first character dropped, so "i_otc" and
                // "s_otc" count as equal.
                return this.name.Skip(1).SequenceEqual(name.Skip(1));
            }
        }
        /// <summary>
        /// Cache shared by every instance and filled on first access; nothing here clears it, so
        /// later changes to the groups in the database are not picked up.
        /// </summary>
        private static List<SGrConstr> sgrc = null;
        public static List<SGrConstr> sGrConstr
        {
            get
            {
                // The left outer join keeps s_cnct links that have no s_gr_constr row, and these
                // get an empty name and caption; distinct removes repeated links to the same
                // group.
                if (sgrc == null)
                    sgrc = getDbObject.ExecSQLReader("select distinct c_nmd2, n_gr_constr, text from s_cnct left outer join s_gr_constr on c_nmd2 = c_gr_constr").Select()
                        .Select(i => SGrConstr.parse(i)).ToList();
                return sgrc;

            }
        }

        /// <summary>
        /// Replaces the foreign-key parent for two groups: 210 goes under 200 and 600 under 10, the
        /// i_isso root added in MakeTree; any other id keeps defaultParent, which is -1 when none
        /// is given.
        /// </summary>
        public static int RedefineParent(int cGrConstr, int defaultParent = -1)
        {
            switch (cGrConstr)
            {
                case 210: return 200;
                case 600: return 10;
                default: return defaultParent;
            }
        }

        /// <summary>
        /// таблицы, не отображаемые в краткой форме
        /// </summary>
        private static string[] exceptTables = new string[] { "i_def_mod", "i_def_descr", "i_def_rem", "i_foto_def", "i_foto", "i_sxema", "i_knigatree", "i_isso_clc" };

        /// <summary>
        /// дерево данных о составе объекта учета для отображения в меню
        /// </summary>
        public class aisIssoShortViewTreeItem : SGrConstr
        {
            /// <summary>
            /// Row count of this table for the object, set by the second query in MakeTree; it
            /// stays 0 if that query returns no row for this table.
            /// </summary>
            public int count {get; set;} = 0;
            public int cnct {get; set; } = 0;
            internal void setCount(int cIsso)
            {
                // Runs its own count query on the table in name for the given object and
                // overwrites count.
                count = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>($"select count(*) from {name} where c_isso = {cIsso}");
            }
            public List<aisIssoShortViewTreeItem> children { get; set; } = new List<aisIssoShortViewTreeItem>();
        }

        /// <summary>
        /// формирование дерева данных о составе объекта учета для отображения в меню
        /// </summary>
        /// <param name="cIsso"></param>
        /// <returns></returns>
        public static IEnumerable<aisIssoShortViewTreeItem> MakeTree(int cIsso)
        {
            // Lists the groups that s_cnct links to the object's own group (issogrconstr), with
            // ids below 1000, together with the i_ table each one references by a foreign key and
            // that table's group id as parentId; the union adds the i_isso root as id 10 with cnct
            // 1, and ordering by id decides which items already exist when a child looks for its
            // parent.
            string q =
                $@"select distinct s_gr_constr.c_gr_constr, vtoi(s_gr_constr.n_gr_constr) as nGrConstr, s_gr_constr.n_gr_constr, s_gr_constr.parent_view, 
	                        ccu.table_name as parent, s2.c_gr_constr as parentId, cnct --, *
	
	                        from s_gr_constr 
		                        left outer join information_schema.table_constraints tc on tc.table_name = vtoi(s_gr_constr.n_gr_constr)
  		                        inner JOIN information_schema.constraint_column_usage ccu 
        	  	                        ON tc.constraint_catalog=ccu.constraint_catalog 
         		                        AND tc.constraint_schema = ccu.constraint_schema 
         		                        AND tc.constraint_name = ccu.constraint_name 
         		                         and ccu.table_name ilike 'i_%'
		                        left outer join s_gr_constr s2 on vtoi(s2.n_gr_constr) = ccu.table_name
								inner join s_cnct on (c_nmd1 = issogrconstr({cIsso}) and c_nmd2 = s_gr_constr.c_gr_constr)
	                        where s_gr_constr.c_gr_constr < 1000 and lower(tc.constraint_type) in ('foreign key')
                        union all select 10, 'i_isso', 'i_isso', null, null, null, 1 as cnct
                        order by 1";



            List<aisIssoShortViewTreeItem> data = new List<aisIssoShortViewTreeItem>();

            IaisDatabase dbLink = getDbObject;

            // Names of the items actually placed in the tree; the count query is built from them.
            List<string> tables = new List<string>();

            foreach (DataRow row in dbLink.ExecSQLReader(q).Select())
            {
                // Start time for the per-row timing written to debug output below.
                DateTime dt = DateTime.Now;
                int id = Convert.ToInt32(row["c_gr_constr"]);
                // A row without a foreign-key parent becomes a root; otherwise RedefineParent may
                // replace the parent, e.g. id 600 with any parentId yields 10.
                int parendId = (row["parentId"] == DBNull.Value) ? -1 : RedefineParent(id, Convert.ToInt32(row["parentId"]));
                // The parent is searched only among items already added; because rows arrive
                // ordered by id, a parent whose id is larger than its child's is not there yet,
                // and the child becomes a root.
                aisIssoShortViewTreeItem parent = parendId == -1 ? null : locate(data, parendId);
                // The caption comes from the cached group list, and First throws if the id is
                // missing there; getCnct runs one more query for each row.
                aisIssoShortViewTreeItem item = new aisIssoShortViewTreeItem() { id = id, name = row["n_gr_constr"].ToString(),
                    caption = sGrConstr.First(i => i.id == id).caption, cnct = getCnct(cIsso, id)};
                // Excluded tables are dropped only after the item is built, so children in later
                // rows that point to them find no parent and become roots.
                if (exceptTables.Contains(item.name))
                    continue;
                tables.Add(item.name);
                if (parent != null)
                    parent.children.Add(item);
                else
                    data.Add(item);
                Debug.WriteLine($"{sGrConstr.First(i => i.id == id).name}: {DateTime.Now - dt}");

            }

            //выборка количества объектов в таблицах
            string q2 = String.Join(" union ",
                tables.Select(i => String.Format("select '{0}', count(*) from {0} where c_isso = {1}", i, cIsso)).ToArray());
            // A single union query returns a (table name, count) pair per table; the i_isso row
            // always puts at least one table in the list, so the query text is never empty.
            DataRow[] rows = getDbObject.ExecSQLReader(q2).Select();
            foreach (DataRow row in rows)
            {
                var tableName = row[0].ToString();
                // Counts are matched back by name through a depth-first search; if a name appears
                // twice in the tree, only the first match gets the count.
                aisIssoShortViewTreeItem item = locate(data, tableName);
                if (item != null)
                    item.count = Convert.ToInt32(row[1]);
            }

            return data;
        }
        /// <summary>
        /// Depth-first, pre-order search by group id: each item is checked before its children and
        /// the first match wins; null or empty input returns null.
        /// </summary>
        private static aisIssoShortViewTreeItem locate(IEnumerable<aisIssoShortViewTreeItem> data, int cGrConstr)
        {
            if (data == null || data.Count() == 0)
                return null;
            foreach (var dat in data)
            {
                if (dat.id == cGrConstr) return dat;
                var nd = locate(dat.children, cGrConstr);
                if (nd != null) return nd;
            }
            return null;
        }
        /// <summary>
        /// Same search as the one above, matching on the table name instead of the id.
        /// </summary>
        private static aisIssoShortViewTreeItem locate(IEnumerable<aisIssoShortViewTreeItem> data, string nGrConstr)
        {
            if (data == null || data.Count() == 0)
                return null;
            foreach (var dat in data)
            {
                if (dat.name == nGrConstr) return dat;
                var nd = locate(dat.children, nGrConstr);
                if (nd != null) return nd;
            }
            return null;
        }

        /// <summary>
        /// Live row count for this object, queried on every call; header and Html both call it
        /// while rendering.
        /// </summary>
        public virtual int Count()
        {
            return dbObject.ExecSQLScalar<int>($"select count(*) from {tableName} where c_isso={cIsso}");
        }
        protected IaisDatabase dbObject;
        protected string tableName;
        protected aisDbTable tableInfo;
        public int cIsso { get; set; }
        public int cGrConstr { get; set; }
        /// <summary>
        /// Link type from s_cnct; GetObject maps the value 1 to the single-record view.
        /// </summary>
        public int cnct { get; protected set; }

        /// <summary>
        /// Optional list of column names to show; null means all table columns.
        /// </summary>
        protected aisSViewConfigItem config { get; set; } = null;
        protected aisDbColumn[] tableColumns {
            get
            {
                // Without config, all table columns are returned in metadata order; with config,
                // only the named columns in config order, minus c_isso. Row values are matched to
                // these columns by position.
                return config == null ?
                    tableInfo.Columns.OfType<aisDbColumn>().ToArray() :
                    config.columns.Select(i => (aisDbColumn)tableInfo.Columns[i]).Where(i => i.Name.ToLower() != "c_isso").ToArray();
            }
        }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="cIsso"></param>
        /// <param name="cGrConstr"></param>
        public aisIssoShortViewObject(int cIsso, int cGrConstr, aisSViewConfigItem config, int cnct = -1)
        {
            this.cIsso = cIsso;
            this.cGrConstr = cGrConstr;
            this.config = config;
            IaisSequrity sequrity = aisAppCoordinator.Instance.GetModule<IaisSequrity>();
            dbObject = getDbObject;
            // First throws InvalidOperationException if cGrConstr is not in the cached group list;
            // tableName must be set before the metadata lookup below, which uses it.
            tableName = sGrConstr.First(i => i.id == cGrConstr).name;
            tableInfo = sequrity.DbTableInfo(tableName);
            tableInfo.InitChildren();
            // -1 means the caller did not know the link type, so it is read from s_cnct with one
            // extra query.
            this.cnct = cnct == -1 ? getCnct(cIsso, cGrConstr) : cnct;
        }


        /// <summary>
        /// Virtual hook for the column list; SQL, getData, StandardViewHtml and Html all take their
        /// columns from here.
        /// </summary>
        public virtual aisDbColumn[] getColumns()
        {
            return tableColumns;
        }
        /// <summary>
        /// SQL-выражение для получения данных для таблицы
        /// </summary>
        public virtual string SQL(int cIsso)
        {
            // Takes the config column list, so config must not be null; an empty list falls back
            // to getColumns in the overload below.
            return SQL(cIsso, config.columns);
        }


        public virtual string SQL(int cIsso, string[] columns)
        {
            string columnNames = (columns == null || columns.Length == 0) ?
                String.Join(",", getColumns().Select(i => i.Name)) : String.Join(",", columns);

            // For example, columns {"a","b"}, cIsso 5 and table i_x keyed by c_x give "select a,b
            // from i_x where c_isso = 5 order by c_x".
            return String.Format("select {0} from {1} where c_isso = {2} order by {3}",
                columnNames, tableName, cIsso, orderBy);
        }

        /// <summary>
        /// Finds the object's own group through its type (i_isso joined to s_typisso) and returns
        /// the cnct of the s_cnct link from that group to cGrConstr.
        /// </summary>
        private static int getCnct(int cIsso, int cGrConstr)
        {
            return getDbObject.ExecSQLScalar<int>($@"select cnct from s_cnct
                    where c_nmd2 = {cGrConstr} and c_nmd1 = (select c_gr_constr from
                        i_isso
                        left outer join s_typisso on s_typisso.c_typisso = i_isso.c_typisso
                    where c_isso = {cIsso})");
        }

        protected static IaisDatabase getDbObject
        {
            get { return aisAppCoordinator.Instance.GetModule<IaisDatabase>(); }
        }

        /// <summary>
        /// получить объект формирования отображения по типу объекта учета
        /// </summary>
        /// <param name="cIsso"></param>
        /// <param name="cGrConstr"></param>
        /// <returns>объект для формирования отображения</returns>
        public static aisIssoShortViewObject GetObject(int cIsso, int cGrConstr, aisSViewConfigItem config, int cnct = -1)
        {
            string n_gr_constr = sGrConstr.First(i => i.id == cGrConstr).name;
            // Builds the expected full name of a specialised view; for table i_otc it is
            // "aisshortissoview.aisissoshortviewobject_i_otc", which matches
            // aisIssoShortViewObject_i_otc below, since both sides are lower-cased.
            string typeName = (typeof(aisIssoShortViewObject).ToString() + "_" + n_gr_constr).ToLower();
            // Scans every type in this assembly for a subclass with that name and takes the first
            // match.
            var t =
                Assembly.GetAssembly(typeof(aisIssoShortViewObject)).GetTypes()
                    .Where(i => i.IsSubclassOf(typeof(aisIssoShortViewObject)) && i.ToString().ToLower().Equals(typeName)).FirstOrDefault();
            if (t != null)
                return (aisIssoShortViewObject)Activator.CreateInstance(t, cIsso, cGrConstr, config);
            int tableCnct = (cnct != -1) ? cnct : getCnct(cIsso, cGrConstr);
            switch (tableCnct)
            {
                // cnct 1 selects the single-record layout; every other value, including 0, gives
                // the multi-row grid.
                case 1: return new aisIssoShortViewObjectSingle(cIsso, cGrConstr, config);
                default:
                    return new aisIssoShortViewObject(cIsso, cGrConstr, config, tableCnct);
            }

        }

        /// <summary>
        /// Rows are loaded on first use and kept for the life of the instance, so changing cIsso
        /// afterwards does not reload them.
        /// </summary>
        protected IEnumerable<object[]> objectData
        {
            get
            {
                if (objData == null)
                    objData = getData();
                return objData;
            }
        }

        private IEnumerable<object[]> objData = null;
        /// <summary>
        /// Relative column widths: each column's longest converted value length divided by the
        /// total, e.g. lengths 10 and 30 give 0.25 and 0.75.
        /// </summary>
        private Dictionary<string, double> columnsWidth {
            get
            {
                if (colWidth == null)
                {
                    var ci = getColumns();
                    colWidth = ci.ToDictionary(i => i.Name, i => 0d);
                    foreach (var item in objectData)
                        for (int cz = 0; cz < ci.Length; cz++)
                        {
                            // item[cz] lines up with ci[cz] because getData selects exactly the
                            // getColumns list in the same order; the nested read of columnsWidth
                            // returns colWidth directly, since it is already set.
                            columnsWidth[ci[cz].Name] = Math.Max(columnsWidth[ci[cz].Name], ConvertValue(ci[cz], item[cz]).Length);
                        }
                    double sm = colWidth.Values.Sum();
                    colWidth = colWidth.ToDictionary(i => i.Key, i => i.Value / sm);
                }
                return colWidth;
            }
        }

        private Dictionary<string, double> colWidth = null;

        public List<aisIssoShortViewObject> Children { get; set; } = new List<aisIssoShortViewObject>();

        protected virtual string orderBy
        {
            get
            {
                // Primary-key columns sorted by KeyIndex, e.g. keys a (index 0) and b (index 1)
                // give "a,b".
                return String.Join(",", tableInfo.Columns.Cast<aisDbColumn>().Where(i => i.PrimaryKey).OrderBy(i => i.KeyIndex).Select(i => i.Name));
            }
        }

        protected virtual IEnumerable<object[]> getData()
        {
            try
            {
                string columnNames = String.Join(",", getColumns().Select(i => i.Name));

                DataTable t = dbObject.ExecSQLReader(String.Format("select {0} from {1} where c_isso = {2} order by {3}",
                    columnNames, tableName, cIsso, orderBy));
                // Each row becomes an object array in getColumns order, and the result is fully
                // materialised, so it can be enumerated more than once.
                return t.Select().Select(i => i.ItemArray).ToArray();
            }
            catch(Exception)
            {
                throw;
            }
        }

        public override string ToString()
        {
            return tableInfo.Caption;
        }

        public string GetTableName()
        {
            return tableName;
        }

        public aisDbTable GetTableInfo()
        {
            return tableInfo;
        }
                
        protected virtual string header
        {
            // Caption followed by the current row count, which costs one count query each time it
            // is read.
            get { return $"<p class='name'>{tableInfo.Caption} ({Count()})</p>"; }
        }

        protected string wrapInTable(string rowsContent)
        {
            // Row markup is inserted as given, without encoding.
            return "<table class=\"table table-sm tableFixHead mb-0\" id=\"dataTable\" data-toggle=\"table\"><tbody>" + rowsContent + "</tbody></table>";
        }

        protected string wrapInRow(string text, int colSpan = -1)
        {
            // A positive colSpan gives a header cell spanning that many columns; otherwise the
            // cell is a single header cell.
            if (colSpan > 0)
                return $"<tr> <th colspan = {colSpan}><span>{text}</span></th></tr>";
            else
                return "<tr> <th>" + text + "</th></tr>";
        }

        protected string wrapInRow(string caption, string[] items)
        {
            // An indented caption cell, then one data cell for each item; callers encode the items
            // beforehand.
            string data = "<tr><th scope = \"row\" style = \"padding-left: 25px\">" + caption + "</th>";
            data += String.Join("", items.Select(i => "<td>" + i + "</td>"));
            return data + "</tr>";
        }

        /// <summary>
        /// Transposed layout: each visible column becomes a row and each record becomes a cell in
        /// it, grouped under category heading rows.
        /// </summary>
        public virtual string StandardViewHtml(int cIsso)
        {
            var info = getColumns();

            string q = SQL(cIsso, info.Select(i => i.Name).ToArray());
            var data = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(q);
            List<string> categories = new List<string>();
            categories.AddRange(info.Select(i => i.Category).Distinct());
            int count = data.Rows.Count;

            string content = "";

            foreach (string category in categories)
            {
                // The heading spans count + 1 cells, the caption column plus one per record; a
                // null or empty category shows the table caption instead.
                content += wrapInRow(String.IsNullOrEmpty(category) ? tableInfo.Caption : category, count + 1);
                foreach (aisDbColumn col in info.Where(i => i.Category == category))
                {
                    // Hidden columns and c_isso are skipped, but the category heading is still
                    // written even when all its columns are hidden.
                    if (!col.VisibleInGrid)
                        continue;
                    if (col.Name == "c_isso")
                        continue;
                    // Values are looked up by column name, converted, then HTML-encoded.
                    var data1 = Enumerable.Range(0, count).Select(i => WebUtility.HtmlEncode(ConvertValue(col, data.Select()[i][col.Name])));
                    content += wrapInRow(col.Caption, data1.ToArray());

                }
            }
            return wrapInTable(content);
        }

        public DataTable GetData(int cIsso)
        {
            aisDbColumn[] info = getColumns();

            // Same query as StandardViewHtml, returned as the raw DataTable.
            string q = SQL(cIsso, info.Select(i => i.Name).ToArray());
            return aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(q);
        }

        /// <summary>
        /// Grid layout: a header of visible columns with widths from columnsWidth, then one table
        /// row per record; returns an empty string when Count() finds no rows.
        /// </summary>
        public virtual string Html()
        {
            var info = getColumns();
            string html = "<div class='tableItem'><h3 class='m-0'>" + header + "</h5>" +
                "<div class='overflow'>{0}</div></div>";
            string table = "<table class='table_shortView'><thead><tr>{0}</tr></thead><tbody>{1}</tbody></table>";
            string head = "";
            string data = "";
            if (Count() > 0)
            {
                foreach (var c in info)
                {
                    bool visible = c.VisibleInGrid && c.Name.ToLower() != "c_isso";
                    // Width is the share times 100, with a comma replaced by a dot because the
                    // number is formatted in the current culture, e.g. 0.125 becomes "12.5".
                    if (visible)
                        head += "<th style='width:" + (columnsWidth[c.Name] * 100).ToString().Replace(",", ".") + "%'>" + c.Caption + "</th>";
                }

                if (objectData != null)
                    foreach (var item in objectData)
                    {
                        data += "<tr>";
                        // Cell cz maps to info[cz] because objectData rows follow getColumns
                        // order; hidden and c_isso cells are dropped the same way as in the
                        // header, so columns stay aligned.
                        for (int cz = 0; cz < item.Length; cz++)
                        {
                            aisDbColumn c = info[cz];
                            if (c.VisibleInGrid && c.Name.ToLower() != "c_isso")
                                data += "<td>" + WebUtility.HtmlEncode(ConvertValue(c, item[cz])) + "</td>";
                        }

                        data += "</tr>";
                    }
                // Fills head and data into the table template, then the table into the outer
                // block.
                table = String.Format(table, head, data);
                html = String.Format(html, table);
                return html;
            }
            else return "";
        }

        /// <summary>
        /// Layout for tables that hold one record per object (cnct 1), chosen by GetObject; its
        /// heading leaves out the row count.
        /// </summary>
        public class aisIssoShortViewObjectSingle: aisIssoShortViewObject
        {
            public aisIssoShortViewObjectSingle(int cIsso, int cGrConstr, aisSViewConfigItem config) : base(cIsso, cGrConstr, config) { }

            protected override string header { get { return $"<p class='name'>{tableInfo.Caption}</p>"; } }

            public override string Html()
            {
                string html = "<div class='tableItem'><h3 class='m-0'>" + header + "</h5>" +
                    "<div class='overflow'>{0}</div></div>";
                string table = "<table class='table_shortView view'><tbody>{0}</tbody></table>";
                // Only the first row is shown; without any data row, the captions are still
                // rendered but every value cell is empty.
                var row = objectData?.FirstOrDefault();
                // Lists every column in tableColumns, including ones hidden in the grid; row[i]
                // relies on getData returning the columns in the same order.
                string data = String.Join("", tableColumns.Select((column, i) =>
                     "<tr><th>" + column.Caption + "</th><td>" +
                     (row == null ? "" : WebUtility.HtmlEncode(ConvertValue(column, row[i]))) + "</td></tr>"));

                return String.Format(html, String.Format(table, data));
            }
        }
	}

    /// <summary>
    /// View that GetObject selects for the i_otc table by matching its class name.
    /// </summary>
    internal class aisIssoShortViewObject_i_otc : aisIssoShortViewObject
    {
        public aisIssoShortViewObject_i_otc(int cIsso, int cGrConstr, aisSViewConfigItem config) :
            base(cIsso, cGrConstr, config)
        { }

        protected override string orderBy
        {
            get
            {
                // Sorts rows by data_otc in descending order instead of by primary key.
                return "data_otc desc";
            }
        }
    }
}
