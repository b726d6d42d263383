/*
 * Collects table and column pairs for a query, adding each pair at most once. The first field is
 * always added. Further fields for a table already present are added unless the pair exists. A
 * field from a new table first goes through the private AddQueryTable and is then added. All name
 * comparisons are case-sensitive.
 */
using AisDatabaseCore;
using NpgsqlTypes;
using System;
using System.Collections.Generic;

namespace Ais7Database
{
    public class ais7DbQuery
    {
        protected ais7Database Database;

        public List<ais7DbQueryColumn> Columns { get; protected set; }

        public ais7DbQuery(ais7Database db)
        {
            Database = db;
            Columns = new List<ais7DbQueryColumn>();
        }

        /// <summary>
        /// Without a supplied database, it creates its own ais7Database and calls Init on it.
        /// </summary>
        public ais7DbQuery()
        {
            Database = new ais7Database();
            Database.Init();
            Columns = new List<ais7DbQueryColumn>();
        }

        protected Boolean IsTableInQuery(String tableName)
        {
            foreach (ais7DbQueryColumn c in this.Columns)
                if (c.TableName == tableName) return true;
            return false;
        }

        protected Boolean IsColumnInQuery(String tableName, String columnName)
        {
            foreach (ais7DbQueryColumn q in this.Columns)
                if ((q.TableName == tableName) && (q.ColumnName == columnName)) return true;
            return false;
        }

        /// <summary>
        /// Example: on an empty query, ("T","A") is added; adding ("T","A") again is skipped;
        /// ("U","B") calls AddQueryTable("U", false) and is then added.
        /// </summary>
        public void AddQueryField(String tableName, String columnName)
        {
            if (IsTableInQuery(tableName))
            {
                if (!IsColumnInQuery(tableName, columnName))
                    Columns.Add(new ais7DbQueryColumn(tableName, columnName));
            }
            else if (Columns.Count == 0) Columns.Add(new ais7DbQueryColumn(tableName, columnName));
            else
            {
                AddQueryTable(tableName, false);
                Columns.Add(new ais7DbQueryColumn(tableName, columnName));
            }
        }

        private void AddQueryTable(String tableName, Boolean allColumns)
        {
        }

        public void AddQueryTable(String tableName)
        {
            AddQueryTable(tableName, true);
        }
    }

    /// <summary>
    /// One selected field; its names can only be changed by a subclass after construction.
    /// </summary>
    public class ais7DbQueryColumn
    {
        public String TableName { get; protected set; }
        public String ColumnName { get; protected set; }

        public ais7DbQueryColumn(String tableName, String columnName)
        {
            TableName = tableName; ColumnName = columnName;
        }
    }
}
