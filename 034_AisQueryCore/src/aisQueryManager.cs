/*
 * Holds a user-built query as a list of items, each a column of a table from the ISSO table tree,
 * plus a join kind per table keyed by CGrConstr, and turns them into SQL select text. GenerateSQL
 * takes the root table from RootTable and joins every other table along its path to that root. It
 * then collects select, where, having, group by and order by parts from each item and adds a
 * database filter. AddRow and both DeleteRow overloads keep tableOptions in step with the items.
 * ToFile and FromFile round-trip the items, the distinct flag and the join options as XML through
 * the nested Saver.
 */
using AisDatabaseCore;
using AisDatabaseCore.Drivers;
using AisIssoCore.IssoTree;
using AisModuleCore;
using Ais7Sequrity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Xml.Serialization;
using Ais7Utils;
using AisSysUtils;

namespace AisQueryCore
{
    public class aisQueryManager
    {
        /// <summary>
        /// Used in the database filter GenerateSQL always appends; fromTableName reads the
        /// coordinator's DatabaseId itself instead.
        /// </summary>
        public virtual int DatabaseId
        {
            get
            {
                return aisAppCoordinator.Instance.DatabaseId;
            }
        }

        /// <summary>
        /// Join kind for any table that has no entry in tableOptions.
        /// </summary>
        public static aisQueryTableOptions DefaultTableJoin { get { return aisQueryTableOptions.TableOptionInnerJoin; } }

        /// <summary>
        /// XML shape written by ToFile and read by FromFile; the join options travel as a list of
        /// key/value items rather than a dictionary.
        /// </summary>
        public class Saver
        {
            public aisQueryItem[] Items { get; set; }
            public bool UseDistinct { get; set; }

            public List<TableOptionXmlItem> TableOptions { get; set; }

            /// <summary>
            /// Lowercases every item's column and table name after loading; a null name throws
            /// here.
            /// </summary>
            internal void toLower()
            {
                foreach (var i in Items)
                {
                    i.ColumnName = i.ColumnName.ToLower();
                    i.ParentTableName = i.ParentTableName.ToLower();
                }
            }
        }

        public List<aisQueryItem> QueryItems { get; set; } = new List<aisQueryItem>();
        /// <summary>
        /// True when any item is an aggregate; GenerateSQL only emits group by in that case.
        /// </summary>
        private bool usedGroupFn => QueryItems.Any(item => item.IsGroupFn);
        public bool UseDistinct { get; set; }

        /// <summary>
        /// True only for a c_isso column, matched case-insensitively, that is shown as a value or
        /// through a reference; a hidden or aggregated c_isso does not count.
        /// </summary>
        public bool CIssoInQuery
        {
            get
            {
                return QueryItems.Any(item => item.Column.Column.Name.Equals("c_isso", StringComparison.InvariantCultureIgnoreCase) && new aisQueryColumnOptions[] { aisQueryColumnOptions.OptionView, aisQueryColumnOptions.OptionViewRef }.Contains(item.Option.Value));
            }
        }
        /// <summary>
        /// SQL alias of the first such c_isso item, or null when there is none.
        /// </summary>
        public string CIssoAliace
        {
            get
            {
                return CIssoInQuery ? 
                    QueryItems.FirstOrDefault(item => item.Column.Column.Name.Equals("c_isso", StringComparison.InvariantCultureIgnoreCase) && new aisQueryColumnOptions[] { aisQueryColumnOptions.OptionView, aisQueryColumnOptions.OptionViewRef }.Contains(item.Option.Value)).SQLaliace : 
                    null;
            }
        }

        /// <summary>
        /// Join kind per table, keyed by CGrConstr.
        /// </summary>
        public Dictionary<int, aisQueryTableOptions> tableOptions = new Dictionary<int, aisQueryTableOptions>();

        /// <summary>
        /// One table per distinct CGrConstr, taken from the first item on that table, in ascending
        /// CGrConstr order.
        /// </summary>
        protected IEnumerable<aisIssoTreeTable> queryTables
        {
            get
            {
                return (from i in QueryItems.Select(i => i.ParentTable) group i by i.CGrConstr into g select g.First()).OrderBy(i => i.CGrConstr);
            }
        }

        public aisQueryTableOptions GetTableOption(int cGrConstr)
        {
            return tableOptions.ContainsKey(cGrConstr) ? tableOptions[cGrConstr] : DefaultTableJoin;
        }

        public void SetTableOption(int cGrConstr, aisQueryTableOptions option)
        {
            if (tableOptions.ContainsKey(cGrConstr)) tableOptions[cGrConstr] = option;
            else tableOptions.Add(cGrConstr, option);
        }

        /// <summary>
        /// Null when there are no items; otherwise folds aisIssoTree.LocateTable over the tables in
        /// CGrConstr order. With tables 3, 5 and 8 the result is LocateTable(LocateTable(t3, t5),
        /// t8).
        /// </summary>
        public aisIssoTreeTable RootTable
        {
            get
            {
                if (QueryItems.Count == 0) return null;
                aisIssoTreeTable res = queryTables.First();
                foreach (aisIssoTreeTable item in queryTables.Skip(1))
                    res = aisIssoTree.LocateTable(res, item);
                return res;
            }
        }

        public string GenerateSQL(IEnumerable<int> issoList = null)
        {
            return GenerateSQL(null, issoList);
        }

        /// <summary>
        /// With selectItemValues set, builds a distinct list of that item's values: its own
        /// condition is left out and group by, having and order by are dropped. Requires at least
        /// one item, since a null RootTable throws below.
        /// </summary>
        public string GenerateSQL(aisQueryItem selectItemValues, IEnumerable<int> issoList = null)
        {
            var Items = QueryItems.OrderBy(i => i.ItemOrd).ToList();
            List<object[]> rightTableAlaises = new List<object[]>();
            foreach (var i in Items) i.SubIndex = 0;
            // Numbers ViewRef items that share a column so they can be told apart. The first keeps
            // SubIndex 0 and the counter starts at 1, so three items on one column get 0, 2 and 3.
            foreach (var i in Items.Where(i => i.Option.Value == aisQueryColumnOptions.OptionViewRef))
            {
                var isUsed = false;
                foreach (var j in rightTableAlaises)
                    if ((aisIssoTreeColumn)j[0] == i.Column)
                    {
                        j[1] = (int)j[1] + 1;
                        i.SubIndex = (int)j[1];
                        isUsed = true;
                    }
                if (!isUsed)
                {
                    var tn = new object[2];
                    tn[0] = i.Column;
                    tn[1] = 1;
                    rightTableAlaises.Add(tn);
                }
            }
            var baseTable = RootTable;
            List<aisIssoTreeTable> tablesList = new List<aisIssoTreeTable>();
            List<string> fromList = new List<string>();
            fromList.Add(fromTableName(baseTable.NodeTable.Name, selectItemValues) + " " + baseTable.Aliace);
            tablesList.Add(baseTable);
            // For each other table, adds a join for every table after the root on its WayToRoot
            // path that is not yet joined (matched by CGrConstr). If the root is not on the path,
            // IndexOf gives -1 and the whole path is joined.
            foreach (var rTable in queryTables.Except(new aisIssoTreeTable[] { baseTable }))
            {
                var tList = rTable.WayToRoot(baseTable.NodeTable.Name);
                int bs = tList.IndexOf(baseTable);
                for (int i = bs + 1; i < tList.Count; i++)
                    if (tablesList.All(ti => ti.CGrConstr != tList[i].CGrConstr))
                    {
                        tablesList.Add(tList[i]);
                        string leftJoin = "";
                        // A path table uses its own join kind if set; otherwise it takes the kind
                        // of the query table that pulled it in, and that defaults to inner join.
                        switch (tableOptions.ContainsKey(tList[i].CGrConstr) ? tableOptions[tList[i].CGrConstr] : GetTableOption(rTable.CGrConstr))
                        {
                            case aisQueryTableOptions.TableOptionOuterJoin: leftJoin = "left join "; break;
                            case aisQueryTableOptions.TableOptionInnerJoin: leftJoin = "inner join "; break;
                        }
                        // Conditions on a joined table go into its ON clause rather than WHERE, so
                        // with a left join they limit the joined rows without dropping root rows.
                        // Aggregate items and the value-list item are left out.
                        string conditionRight = string.Join(" and ", Items.Where(item => item.ParentTable.Aliace == tList[i].Aliace && !string.IsNullOrEmpty(item.WhereCaluse) && !item.IsGroupFn && item != selectItemValues).ToList().ConvertAll<string>(item => item.WhereCaluse).ToArray());
                        string joinClause = tList[i].RefClause + (string.IsNullOrEmpty(conditionRight) ? "" : " and " + conditionRight);
                        fromList.Add(leftJoin + fromTableName(tList[i].NodeTable.Name, selectItemValues) + " " + tList[i].Aliace + " on (" + joinClause + ") ");
                    }
            }

            List<string> selectList = new List<string>();
            List<string> whereList = new List<string>();
            List<string> orderByList = new List<string>();
            List<string> groupByList = new List<string>();
            List<string> havingList = new List<string>();

            foreach (var i in Items)
            {
                if (i.Option.Value != aisQueryColumnOptions.OptionHide) selectList.Add(i.SQLcolumnName);
                // A ViewRef item adds its reference clause to the from list so its display value
                // can be selected.
                string fromRef = i.FromReferenceClause;
                if ((fromRef != null) && (i.Option.Value == aisQueryColumnOptions.OptionViewRef)) 
                    fromList.Add(fromRef);
                // Only root-table and aggregate conditions land here, because joined-table
                // conditions are already in ON clauses. Aggregate conditions go to having.
                string where = (((i.ParentTable.Aliace == baseTable.Aliace) || i.IsGroupFn)) ? i.WhereCaluse : null;
                if (!string.IsNullOrEmpty(where) && (i != selectItemValues))
                    if (!i.IsGroupFn) whereList.Add(where);
                    else havingList.Add(where);
                if (i.Option.Value != aisQueryColumnOptions.OptionHide)
                {
                    if (i.Sorting.Value == aisQueryColumnSorting.SortAsc) orderByList.Add(i.SQLaliace);
                    if (i.Sorting.Value == aisQueryColumnSorting.SortDesc) orderByList.Add(i.SQLaliace + " desc");
                }
                if (!i.IsGroupFn && !i.Option.Equals(aisQueryColumnOptions.OptionHide)) groupByList.Add(i.SQLfunction);
            }

            string cIssoCondition;
            // A null or empty list adds no filter; [4, 7] adds "alias.c_isso in (4,7) ".
            if (issoList != null && issoList.Count() > 0)
            {
                cIssoCondition = baseTable.Aliace + ".c_isso in (" + String.Join(",", issoList) + ") ";
                whereList.Add(cIssoCondition);
            }

            // Adds a database filter in every case, so the where clause is never empty. i_isso and
            // v_isso, matched case-insensitively, are filtered on c_database directly; any other
            // root table is filtered through a subquery on i_isso.
            if(new string[] { "i_isso", "v_isso" }.Contains(baseTable.NodeTable.Name.ToLower()))
                whereList.Add(String.Format("{0}.c_database = {1}",baseTable.Aliace, DatabaseId));
            else
                whereList.Add(String.Format("{0}.c_isso in (select c_isso from i_isso where c_database = {1})", baseTable.Aliace, DatabaseId));
            // Empty parts are dropped so the joins below produce no stray commas or "and"s.
            havingList.RemoveAll(i => String.IsNullOrEmpty(i));
            orderByList.RemoveAll(i => String.IsNullOrEmpty(i));
            groupByList.RemoveAll(i => String.IsNullOrEmpty(i));
            bool adjustSelect = false;

            // Value-list mode replaces the select list with the item's alias-qualified column. For
            // a non-c_isso ViewRef column with a RefTable, it also adds the reference display
            // expression. Distinct is forced.
            if (selectItemValues != null)
            {
                adjustSelect = true;
                selectList.Clear();
                if (selectItemValues.Column.Column.Name == "c_isso")
                    selectList.Add(selectItemValues.ParentTable.Aliace + "." + selectItemValues.Column.Column.Name);
                else
                {
                    selectList.Add(selectItemValues.ParentTable.Aliace + "." + selectItemValues.Column.Column.Name);
                    if (selectItemValues.Column.Column.RefTable != null && (selectItemValues.Option.Value == aisQueryColumnOptions.OptionViewRef))
                        selectList.Add(selectItemValues.SelectValueAnyCase(selectItemValues.Column.Column.RefTable != null));
                }
            }

            var sqlTextList = new List<string>();
            sqlTextList.Add("select" + (UseDistinct || adjustSelect ? " distinct " : "") );
            sqlTextList.Add(String.Join(", ", selectList));
            sqlTextList.Add("from" );
            // Distinct removes identical reference clauses added by several ViewRef items.
            sqlTextList.AddRange(fromList.Distinct());
            sqlTextList.Add("where " + String.Join(" and ", whereList.ToArray()));

            if (selectItemValues == null)
            {
                if (usedGroupFn && groupByList.Count > 0)
                    sqlTextList.Add(" group by " + String.Join(", ", groupByList.ToArray()));
                if (havingList.Count > 0)
                    sqlTextList.Add(" having " + String.Join(" and ", havingList.ToArray()));
                if (orderByList.Count > 0)
                    sqlTextList.Add(" order by " + String.Join(", ", orderByList.ToArray()));
            }

            return String.Join(Environment.NewLine, sqlTextList);
        }

        /// <summary>
        /// Picks the name to select from: the driver's query table name for the current database,
        /// or baseName. A calculated value-list item on this table keeps baseName. addWhere is true
        /// only when every item sits on this table, none is calculated, and each is visible or has
        /// where items.
        /// </summary>
        private string fromTableName(string baseName, aisQueryItem skipItem)
        {
            if ((skipItem != null) && (skipItem.ParentTableName == baseName) && skipItem.CalculateColumn)
                return baseName;

            bool addWhere = QueryItems.All(i => i.ParentTable.SystemCaption == baseName && !i.CalculateColumn && ((i.Option.Id != aisQueryColumnOptions.OptionHide) || i.WhereItems.Count > 0));
            aisDataTableDriver dt = aisDataTableDriver.Create(baseName);
            Func<int, string> sql = (id) =>
            {
                return dt.QueryTableName(id, addWhere);
            };
            string resTableName = sql(aisAppCoordinator.Instance.DatabaseId);
            // Single quotes are doubled so the name fits inside the SQL string literal below.
            string escapedTableName = resTableName?.Replace("'", "''");

            //Проверяем наличие таблицы. Бывает, что по ОРМ построена виртуальная таблица, а фактически в БД её нет
            //Тогда возвращаем обычное представление таблицы
            if (resTableName == baseName || aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<bool>($@"SELECT EXISTS (
                                SELECT FROM information_schema.tables 
                                WHERE  table_schema = 'public' AND table_name = '{escapedTableName}');"))
                return resTableName;

            // Reached when the driver name differs from baseName and information_schema shows no
            // such table in the public schema.
            return baseName;
        }

        public aisQueryItem AddRow(aisIssoTreeTable table, aisIssoTreeColumn column)
        {
            // ItemOrd is count + 1, so a new item sorts last in GenerateSQL; its table gets the
            // default join unless it already has one.
            aisQueryItem item = new aisQueryItem(table, column.Column.Name){ ItemOrd = QueryItems.Count + 1};
            QueryItems.Add(item);
            if (!tableOptions.ContainsKey(table.CGrConstr))
                tableOptions.Add(table.CGrConstr, DefaultTableJoin);
            return item;
        }

        public void DeleteRow(aisIssoTreeTable table)
        {
            // Removes every item on the table along with its join option.
            QueryItems.RemoveAll(i => i.ParentTable.CGrConstr == table.CGrConstr);
            if (tableOptions.ContainsKey(table.CGrConstr)) tableOptions.Remove(table.CGrConstr);
        }

        public void DeleteRow(aisQueryItem item)
        {
            QueryItems.Remove(item);
            // Removes the item, then prunes join options for any key no remaining item's table
            // uses. This also drops options set for tables that only appear on join paths.
            var buff = tableOptions.Keys.Except(QueryItems.Select(i => i.ParentTable.CGrConstr)).Distinct().ToArray();
            foreach (var i in buff)
                if (tableOptions.ContainsKey(i))
                    tableOptions.Remove(i);
        }

        public void ToFile(string fileName)
        {
            XmlSerializer mySerializer = new XmlSerializer(typeof(Saver));
            var sf = new Saver { Items = QueryItems.ToArray(), UseDistinct = UseDistinct, TableOptions = tableOptions.Select(t => new TableOptionXmlItem { Key = t.Key, Value = t.Value}).ToList()};
            TextWriter textWriter = new StreamWriter(fileName);
            mySerializer.Serialize(textWriter, sf);
            textWriter.Close();
        }

        public void FromFile(string fileName)
        {
            XmlSerializer mySerializer = new XmlSerializer(typeof(Saver));
            string srTxt;
            using (StreamReader sr = new StreamReader(fileName))
                srTxt = sr.ReadToEnd();
            // Renames ais7Query to aisQuery throughout the text, so XML naming those types
            // deserializes into the current ones.
            srTxt = srTxt.Replace("ais7Query", "aisQuery");
            Saver si;
            using (TextReader textReader = new StringReader(srTxt))
            {
                si = (Saver)mySerializer.Deserialize(textReader);
            }
            si.toLower();
            UseDistinct = si.UseDistinct;
            // Options are replaced before the items; a duplicate key makes ToDictionary throw.
            tableOptions = si.TableOptions.ToDictionary(t => t.Key, t => t.Value);
            // Each item's parent link is re-established by UpdateParent before the list replaces
            // QueryItems.
            foreach (var i in si.Items)
                i.UpdateParent();
            QueryItems = si.Items.ToList();
        }

        /// <summary>
        /// One join option as XML attributes, since XmlSerializer cannot write a Dictionary.
        /// </summary>
        public class TableOptionXmlItem
        {
            [XmlAttribute]
            public int Key { get; set; }
            [XmlAttribute]
            public aisQueryTableOptions Value { get; set; }
        }
    }
}
