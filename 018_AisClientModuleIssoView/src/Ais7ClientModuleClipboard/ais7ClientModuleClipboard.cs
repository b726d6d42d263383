/*
 * Stores copied table rows for pasting elsewhere. ais7CopyedRow.Create takes each DataRow and
 * reads the columns that the security module lists for the source table; a column missing from the
 * DataTable is fetched with a SQL query by the row's key. ais7CopyedValues holds one row's values
 * and can rebuild them in the table's column order. ais7CopyedRows groups copied rows under a
 * cIsso value. SetData copies the given groups into new lists and broadcasts message 1000 with the
 * page name, and GetData returns the stored array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using AisModuleCore;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;

using Ais7Sequrity;

namespace Ais7ClientModuleClipboard
{
    /// <summary>
    /// Holds one array of copied row groups, which is null until the first SetData call.
    /// </summary>
    public class ais7ClientModuleClipboard : aisClientModule
    {
        ais7CopyedRows[] copyedRows = null;

        public bool IsSingleSet
        {
            // True only when there is exactly one group and it holds exactly one copied row, for
            // example a single table copied once.
            get { return (copyedRows != null && copyedRows.Count() == 1 && copyedRows[0].Count == 1); }
        }

        public bool IsDataSet
        {
            get { return (copyedRows != null); }
        }

        public string DataPage { get; protected set; }

        /// <summary>
        /// Each group is rebuilt with the cIsso argument, replacing the group's own cIsso. Only the
        /// lists are new; the ais7CopyedRow objects are shared with the caller. Message 1000 is
        /// sent after the data is stored, so a receiver that calls GetData sees the new set. The
        /// view module reacts to it by updating its clipboard buttons.
        /// </summary>
        public void SetData(string dataPage, ais7CopyedRows[] data, int cIsso)
        {
            this.DataPage = dataPage;
            copyedRows = new ais7CopyedRows[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                copyedRows[i] = new ais7CopyedRows(cIsso);
                copyedRows[i].AddRange(data[i].ToArray());
            }

            aisAppCoordinator.Instance.SendMessage(this, 1000, dataPage);
        }

        /// <summary>
        /// Returns the stored array itself, not a copy, so a caller's changes affect what later
        /// callers get.
        /// </summary>
        public ais7CopyedRows[] GetData()
        {
            return copyedRows;
        }
    }

    public class ais7CopyedValue
    {
        public string colName { get; protected set; }
        public object colValue { get; protected set; }

        public static ais7CopyedValue Create(string colName, object colValue)
        {
            ais7CopyedValue value = new ais7CopyedValue() 
            {
                colName = colName,
                colValue = colValue
            };

            return value;
        }

        /// <summary>
        /// The value is read from the row when its DataTable has the column. Otherwise it is
        /// queried from the database by the row's key: for column X of table T the query is "select
        /// X from T where " followed by GetKeysSQL(row).
        /// </summary>
        public static ais7CopyedValue Create(string colName, System.Data.DataRow row)
        {
            ais7CopyedValue value = new ais7CopyedValue() 
            {
                colName = colName
            };

            if (row.Table.Columns.Contains(colName))
                value.colValue = row[colName];
            else
            {
                IaisSequrity sequrity = aisAppCoordinator.Instance.GetModule<IaisSequrity>();

                aisDbTable tbl = sequrity.DbTableInfo(row.Table.TableName);
                string key = tbl.GetKeysSQL(row);
                value.colValue = aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                    .ExecSQLScalar(string.Format("select {0} from {1} where {2}", colName, row.Table.TableName, key));
            }

            return value;
        }
    }

    public class ais7CopyedValues : List<ais7CopyedValue>
    {
        public string TableName { get; protected set; }

        public ais7CopyedValues(string tableName)
            : base()
        {
            this.TableName = tableName;
        }

        /// <summary>
        /// The array has one slot per metadata column, in metadata order. A column that was not
        /// copied gets null there.
        /// </summary>
        public object[] ToItemArray()
        {
            IaisSequrity sequrity = aisAppCoordinator.Instance.GetModule<IaisSequrity>();
            aisDbTable tbl = sequrity.DbTableInfo(this.TableName);
            object[] result = new object[tbl.Columns.Count];

            int i = 0;
            foreach (aisDbColumn cl in tbl.Columns)
            {
                result[i] = this[cl.Name];
                i++;
            }

            return result;
        }

        /// <summary>
        /// Linear search that ignores case and returns the first match. A missing column and a
        /// stored null both give null.
        /// </summary>
        public object this[string clName]
        {
            get 
            {
                foreach (ais7CopyedValue item in this)
                    if (item.colName.ToLower() == clName.ToLower())
                        return item.colValue;
                return null;
            }
        }
    }

    public class ais7CopyedRow
    {
        public List<ais7CopyedValues> rowValues { get; protected set; }
        public string sourceTableName { get; protected set; }

        public static ais7CopyedRow Create(System.Data.DataRow[] rows, string sourceTableName)
        {
            return Create(rows, sourceTableName, false);
        }

        /// <summary>
        /// Table metadata is looked up once, and InitChildren runs before any column is read. Each
        /// DataRow becomes one ais7CopyedValues tagged with sourceTableName, so an empty rows array
        /// gives an empty rowValues.
        /// </summary>
        public static ais7CopyedRow Create(System.Data.DataRow[] rows, string sourceTableName, bool allFields)
        {
            ais7CopyedRow rowCopy = new ais7CopyedRow();
            rowCopy.rowValues = new List<ais7CopyedValues>();
            IaisSequrity sequrity = aisAppCoordinator.Instance.GetModule<IaisSequrity>();
            aisDbTable tbl = sequrity.DbTableInfo(sourceTableName);
            tbl.InitChildren();

            foreach (System.Data.DataRow row in rows)
            {
                ais7CopyedValues cols = new ais7CopyedValues(sourceTableName);

                // With allFields false, a column is kept when it does not reference a view table.
                // It is also kept when it references a view and is not a primary key. So only
                // view-referencing key columns are left out.
                foreach (aisDbColumn column in tbl.Columns)
                    if (allFields || !(
                        column.RefTable != "" && column.RefTable != null && sequrity.DbTableInfo(column.RefTable).TableType == aisDbObjectType.aisView) ||  // не включаем в выборку связанные таблицы
                        (sequrity.DbTableInfo(column.RefTable).TableType == aisDbObjectType.aisView && !column.PrimaryKey))
                        cols.Add(ais7CopyedValue.Create(column.Name, row));

                rowCopy.rowValues.Add(cols);
            }
            rowCopy.sourceTableName = sourceTableName;

            return rowCopy;
        }
    }

    /// <summary>
    /// A list of copied rows that carries the cIsso it was built for.
    /// </summary>
    public class ais7CopyedRows : List<ais7CopyedRow>
    {
        public int cIsso { get; protected set; }

        public ais7CopyedRows(int cIsso)
            : base()
        {
            this.cIsso = cIsso;
        }

        public void Add(System.Data.DataRow[] rows, string sourceTableName)
        {
            Add(ais7CopyedRow.Create(rows, sourceTableName));
        }

        /// <summary>
        /// Matches the table name exactly and is case-sensitive. Returns the first match, or null
        /// when no row came from that table.
        /// </summary>
        public ais7CopyedRow this[string name]
        {
            get
            {
                foreach (ais7CopyedRow row in this)
                    if (row.sourceTableName == name)
                        return row;
                return null;
            }
        }

    }
}
