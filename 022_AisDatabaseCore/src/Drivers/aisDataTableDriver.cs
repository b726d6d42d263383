/*
 * Each database table gets a driver object that builds SQL for it and reads its rows through the
 * IaisDatabase module. Create finds a subclass by naming convention (aisDataTableDriver_<TABLE>)
 * and falls back to the base class, so per-table behaviour comes from overriding the virtual
 * members. By default idColumn is 0 and valueColumn is 1; other drivers use a table's valueColumn
 * to pick the display column for joins and lookups. GetDataForIX first raises BeforeGetData and
 * only queries the database when no handler marks the event Processed.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace AisDatabaseCore.Drivers
{
    using AisDatabaseCore.dbObjects;
    using AisModuleCore;

    /// <summary>
    /// A BeforeGetData handler sets Processed to true and fills Data to supply the rows itself;
    /// GetDataForIX then returns Data as is, even when it is null.
    /// </summary>
    public class aisDatatableDriverEvent : EventArgs
    {
        public DataTable Data { get; set; }
        public bool Processed { get; set; } = false;
    }

    /// <summary>
    /// Driver for data table
    /// </summary>
    public class aisDataTableDriver
    {
        protected string tableName;

        /// <summary>
        /// These are column ordinals, not names. GetFullSql and getDataBase use valueColumn to
        /// choose which column of a referenced table to show.
        /// </summary>
        public short idColumn { get; protected set; }
        public short valueColumn { get; protected set; }

        public virtual bool ExportImport4EachIsso => false;
        /// <summary>
        /// This is 1 when the driver exports per ISSO and -1 otherwise.
        /// </summary>
        public virtual int ExportIssoCount => ExportImport4EachIsso ? 1 : -1;

        /// <summary>
        /// The read batch is 20 rows for per-ISSO drivers and 200 rows otherwise.
        /// </summary>
        public virtual int SyncMaxReadRowsCount => ExportImport4EachIsso ? 20 : 200;

        public virtual string[] FixedExportImportColumns => new string[0];

        public virtual bool SkipExportData => false;
        public virtual void PostImportOperation(aisDbSettings settings, int[] iList) { }

        public virtual bool Priority => false;
        public virtual bool CopyAll => false;


        public virtual string ViewName => "Default";

        public virtual List<string> FilterDependsOn(List<string> source) => source;

        /// <summary>
        /// The result joins the table's primary-key column names with commas, leaving out C_ISSO.
        /// For example, keys (C_ISSO, N) give "N". Except compares case-sensitively, so a key named
        /// c_isso would stay in.
        /// </summary>
        public virtual string SortOrder(aisDbTable table)
        {
            return string.Join(",", table.Columns.Where(i => (i as aisDbColumn).PrimaryKey).ToList().ConvertAll(i => i.Name).Except(new string[] { "C_ISSO" }).ToArray());
        }

        /// <summary>
        /// A null result means free keys are not limited; CanAddNew treats null as "can add".
        /// </summary>
        public virtual int[] FreeKeys(int cIsso, string filter) => null;

        /// <summary>
        /// A subclass's name is read from its full type name after the first underscore. For
        /// example, AisDatabaseCore.Drivers.aisDataTableDriver_S_SORG gives "S_SORG". The base
        /// class has no underscore in its name, so it returns the name passed to its constructor.
        /// </summary>
        public virtual string TableName
        {
            get
            {
                string typeName = GetType().ToString();
                int index = typeName.IndexOf('_');
                if (index == -1)
                    return tableName;
                return typeName.Substring(index + 1, typeName.Length - index - 1);
            }
        }

        public virtual bool InformationTable => true;

        /// <summary>
        /// Both names are upper-cased so they match the driver type naming used by
        /// ais7DataColumnDriver.
        /// </summary>
        public ais7DataColumnDriver ColumnDriver(string columnName) => ais7DataColumnDriver.Create(TableName.ToUpper(), columnName.ToUpper());

        /// <summary>
        /// The expected type name is "&lt;column driver full type
        /// name&gt;_&lt;TABLE&gt;_&lt;COLUMN&gt;". The return value comes from the case-sensitive
        /// lookup on the last line. An unqualified name is searched only in the calling assembly
        /// and the core library.
        /// </summary>
        public bool ColumnHasDriver(string columnName)
        {
            var driverName = string.Format("{0}_{1}_{2}", typeof(ais7DataColumnDriver).ToString(), TableName.ToUpper(), columnName.ToUpper());
            Type type;
            type = Type.GetType(driverName, false, true);
            return Type.GetType(driverName) != null;
        }

        protected aisDataTableDriver(string tableName)
        {
            idColumn = 0;
            valueColumn = 1;

            this.tableName = tableName;
        }

        protected aisDataTableDriver()
        {
            idColumn = 0;
            valueColumn = 1;
        }

        /// <summary>
        /// Returns true if driver is "special", so called not aisDataTableDriver. False - if it's base class (more common)
        /// </summary>
        public bool isSpecial { get => GetType().ToString() != typeof(aisDataTableDriver).ToString(); }

        public int getNextFreeKey(string keyName) => getNextFreeKey(keyName, null);

        /// <summary>
        /// The next key is MAX(key)+1. COALESCE makes it 1 when the table, or the filtered subset,
        /// has no rows; for example, a maximum of 41 gives 42. The filter is inserted raw after
        /// "where".
        /// </summary>
        public int getNextFreeKey(string keyName, string filter)
        {
            string sql = "select coalesce(max(" + keyName + ")+1, 1) from " + TableName + (string.IsNullOrEmpty(filter) ? "" : " where " + filter);

            return aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>(sql);
        }

        /// <summary>
        /// Order "1" sorts by the first selected column.
        /// </summary>
        public virtual aisSQL GetSql() => new aisSQL() { from = TableName, order = "1" };

        /// <summary>
        /// This builds one select in which every foreign-key column is replaced by the display
        /// value of the referenced row, joined under an alias &lt;RefTable&gt;_&lt;i&gt;. The
        /// counter i advances only for joined columns, so each join alias is unique.
        /// </summary>
        public virtual aisSQL GetFullSql()
        {
            List<string> selectList = new List<string>();
            List<string> fromList = new List<string>();
            var db = aisAppCoordinator.Instance.GetModule<aisDatabase>(new aisModuleParams(), false, true);

            // When no database schema module can be obtained, the plain select is used without
            // joins.
            if (db == null)
                return GetSql();

            fromList.Add(TableName);

            int i = 0;
            
            int cFirst = 0;

            aisDbTable thisTable = db[TableName];
            foreach (aisDbColumn column in thisTable.Columns)
            {
                // A column stays as raw key values when it has no reference, or when it is a
                // primary key that points to an information table.
                if (string.IsNullOrEmpty(column.RefTable) || (column.PrimaryKey && db[column.RefTable].TableType == aisDbObjectType.InformationTable) )                    
                    selectList.Add(string.Format("{0}.{1}", TableName, column.Name));
                else
                {
                    var driver = aisDataTableDriver.Create(column.RefTable);
                    var table =  db[column.RefTable];

                    var whereList = new List<string>();

                    // Most tables join on every column pair of the reference. For I_DEFECT, each
                    // reference uses only one pair, at index cFirst, and cFirst moves on after any
                    // multi-column reference. So the first such reference joins on pair 0 and the
                    // next on pair 1.
                    if (!TableName.Equals("I_DEFECT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        for (int j = 0; j < column.ColumnReference.ColumnNames.Count(); j++)
                            whereList.Add(string.Format("{0}_{1}.{2} = {3}.{4}", table.Name, i, column.ColumnReference.RefColumnNames[j], TableName, column.ColumnReference.ColumnNames[j]));
                    }
                    else
                    {
                        whereList.Add(string.Format("{0}_{1}.{2} = {3}.{4}", table.Name, i, column.ColumnReference.RefColumnNames[cFirst], TableName, column.ColumnReference.ColumnNames[cFirst]));
                        if (column.ColumnReference.ColumnNames.Count() > 1)
                            cFirst++;
                    }

                    // A left outer join keeps rows whose key has no match; their display value
                    // comes back as NULL.
                    fromList.Add(string.Format(" left outer join {0} {0}_{1} on ({2})", 
                        table.Name,
                        i,
                        string.Join(" and ", whereList.ToArray())
                        ));

                    // The referenced value column is aliased back to the source column's name, so
                    // callers see the same column names. For example, C_ORG referring to S_SORG
                    // becomes "S_SORG_0.<value column> as C_ORG".
                    selectList.Add(string.Format("{0}_{1}.{2} as {3}", 
                        table.Name,
                        i,
                        table.Columns[driver.valueColumn].Name,
                        column.Name
                        ));

                    i++;
                }
            }

            return new aisSQL() { from = string.Join(" ", fromList.ToArray()), select = string.Join(", ", selectList.ToArray()), order = "1" };
        }

        /// <summary>
        /// A null or empty filter returns the unfiltered select; anything else is added as a where
        /// clause.
        /// </summary>
        public virtual aisSQL GetSql(string filter)
        {
            aisSQL sql = GetSql();

            if (filter == "" || filter == null)
                return sql;

            sql.AddWhereClause(filter);
            return sql;
        }

        /// <summary>
        /// The filter is not passed to the event handlers, so a handler that returns Data must
        /// apply any filtering itself.
        /// </summary>
        public DataTable GetDataForIX(string filter)
        {
            if (BeforeGetData != null)
            {
                aisDatatableDriverEvent param = new aisDatatableDriverEvent();
                BeforeGetData(this, param);
                if (param.Processed)
                    return param.Data;
            }
            return getDataBase(filter);
        }

        /// <summary>
        /// Every column is selected, and the filter is pasted raw after "where". The result is
        /// named after the table.
        /// </summary>
        public DataTable GetDataForDetail(string filter)
        {
            string sql = string.Format("select * from {0} {1}", TableName, string.IsNullOrEmpty(filter) ? "" : string.Format("where {0}", filter));
            DataTable table = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql);
            table.TableName = TableName;
            return table;
        }

        /// <summary>
        /// When a column driver exists for (TableName, "kor"), the organisation key column ("kor",
        /// or "kor_id" if "kor" is absent) is replaced by a string column "kor" that holds the
        /// S_SORG display value.
        /// </summary>
        private DataTable getDataBase(string filter)
        {
            try
            {
                string column = "kor";
                string korIdColumn = "kor_id";
                using (DataTable tableOriginal = GetDataForDetail(filter))
                {
                    if (ais7DataColumnDriver.Create(TableName, column) != null)
                    {
                        using (DataColumn orgColumn = new DataColumn(string.Format("{0}_1", column), typeof(string)))
                        {
                            tableOriginal.Columns.Add(orgColumn);
                            // The new column takes the source column's ordinal, which pushes the
                            // source column one place right. After the source is removed, the text
                            // column sits where the key was.
                            orgColumn.SetOrdinal(tableOriginal.Columns[tableOriginal.Columns.Contains(column) ? column : korIdColumn].Ordinal);
                            foreach (DataRow row in tableOriginal.Rows)
                            {
                                if (tableOriginal.Columns.Contains(column))
                                {
                                    // kor holds a long composite key, and GetKeyOrg extracts the
                                    // organisation id from it. A DBNull key maps to -1, which
                                    // shows the placeholder text in place of a name.
                                    int cOrg = row[column] != DBNull.Value ? new AisSysUtils.aisKeyInfoClient().GetKeyOrg((long)row[column]) : -1;
                                    tableOriginal.Rows[tableOriginal.Rows.IndexOf(row)][column + "_1"] = cOrg == -1 ? "[не определена]" : aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_SORG", cOrg, aisDataTableDriver.Create("S_SORG").valueColumn);
                                }
                                else
                                {
                                    // kor_id already holds the organisation id, so it is used
                                    // directly.
                                    int cOrg = System.Convert.ToInt32(tableOriginal.Rows[tableOriginal.Rows.IndexOf(row)][korIdColumn]);
                                    tableOriginal.Rows[tableOriginal.Rows.IndexOf(row)][column + "_1"] = cOrg == -1 ? "[не определена]" : aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetReferenceTableValue("S_SORG", cOrg, aisDataTableDriver.Create("S_SORG").valueColumn);
                                }
                            }
                            // The key column is dropped and kor_1 is renamed, so callers still
                            // find a column called "kor".
                            tableOriginal.Columns.Remove(tableOriginal.Columns.Contains(column) ? column : korIdColumn);
                            tableOriginal.Columns[column + "_1"].ColumnName = column;
                        }
                    }
                    return tableOriginal;
                }
            }
            catch (Exception ex)
            {
                AisLog.aisLogger.Write(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Drivers that leave GetSql unchanged (IsDefault) read the whole table through GetTable.
        /// An override of GetSql switches this method to running that SQL.
        /// </summary>
        protected virtual DataTable getData()
        {
            aisSQL sql = GetSql();
            if (sql.IsDefault) 
                return aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable(TableName);

            DataTable res = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql.ToString());
            res.TableName = TableName;
            return res;
        }

        /// <summary>
        /// The column list is built with a trailing comma that Substring then removes. For example,
        /// ["A","B"] gives "select A,B from T".
        /// </summary>
        public DataTable GetData(string[] columns)
        {
            string sql = "select ";
            for (int i = 0; i < columns.Length; i++)
                sql += columns[i] + ",";

            sql = sql.Substring(0, sql.Length - 1);
            sql += " from " + TableName;

            DataTable table = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql);
            table.TableName = TableName;
            return table;
        }

        /// <summary>
        /// A non-empty filter goes through GetSql(filter), so overrides of GetSql shape the query.
        /// An empty or null filter falls back to getData.
        /// </summary>
        public virtual DataTable GetData(string filter)
        {
            if (filter != "" && filter != null)
            {
                DataTable res = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(GetSql(filter).ToString());
                res.TableName = TableName;
                return res;
            }
            else
                return getData();
        }

        /// <summary>
        /// Single quotes are doubled for use inside a SQL string literal, so a'b becomes a''b. Null
        /// stays null.
        /// </summary>
        private static string sqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Table and column names are compared lower-cased, so case does not matter. Null is
        /// returned when no row matches or FILTER is NULL.
        /// </summary>
        public virtual string GetSQLFilter(int CGrConstr, string ColumnName)
        {
            object filter = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(string.Format("select FILTER from SYS_FILTER " +
                "where lower(REF_TABLE) = lower('{0}') and TABLE_ID = {1} and lower(COLUMN_NAME) = lower('{2}')", 
                sqlLiteral(TableName), CGrConstr, sqlLiteral(ColumnName)));

            return (filter == DBNull.Value || filter == null) ? null : filter.ToString();
        }

        /// <summary>
        /// The filter is taken from the first non-empty match in SYS_FILTER, from most to least
        /// specific. The order is: column plus the ISSO's construction group, then column with no
        /// group, then table_id only, then the table alone. cIssoGrConstr comes from the database
        /// function IssoGrConstr.
        /// </summary>
        public virtual string GetDataFilter(string dataTableName, int grConstr, string columnName, int cIsso, string filter)
        {
            DataTable tableFilters = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("SYS_FILTER");
            int cIssoGrConstr = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>(string.Format("select IssoGrConstr({0})", cIsso));
            DataRow[] resRows = tableFilters.Select(string.Format("ref_table='{0}' and table_id={1} and column_name='{2}' and c_gr_constr={3}", TableName, grConstr, columnName, cIssoGrConstr));
            
            string filter1 = "";

            if (resRows.Length != 0)
                filter1 = resRows[0]["filter"].ToString();

            resRows = tableFilters.Select(string.Format("ref_table='{0}' and table_id={1} and column_name='{2}' and c_gr_constr is null", TableName, grConstr, columnName)); ;
            if (string.IsNullOrEmpty(filter1))
                if (resRows.Length != 0)
                    filter1 = resRows[0]["filter"].ToString();

            resRows = tableFilters.Select(string.Format("ref_table='{0}' and table_id={1}  and column_name is null and c_gr_constr is null", TableName, grConstr));
            if (string.IsNullOrEmpty(filter1))
                if (resRows.Length != 0)
                    filter1 = resRows[0]["filter"].ToString();

            resRows = tableFilters.Select(string.Format("ref_table='{0}' and table_id is null and column_name is null and c_gr_constr is null", TableName));
            if (string.IsNullOrEmpty(filter1))
                if (resRows.Length != 0)
                    filter1 = resRows[0]["filter"].ToString();

            // The placeholder is matched case-insensitively. For example, "c_isso = @CISSO" with
            // cIsso 15 becomes "c_isso = 15".
            filter1 = Regex.Replace(filter1, "@cisso", cIsso.ToString(), RegexOptions.IgnoreCase);

            // A filter that is itself a SELECT is executed, and its scalar result becomes the
            // filter text.
            if (filter1.ToLower().StartsWith("select"))
                filter1 = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(filter1).ToString();

            return filter1;
        }

        /// <summary>
        /// An empty array from FreeKeys blocks adding; null means keys are not limited.
        /// </summary>
        public bool CanAddNew(int cIsso, string filter)
        {
            var freeKeys = FreeKeys(cIsso, filter);
            return (freeKeys == null) || (freeKeys.Count() > 0);
        }

        /// <summary>
        /// GetLookUpData uses this column as both the key and the value.
        /// </summary>
        public virtual string SecondaryKeyName => "N";

        public virtual object SecondaryKeyDefValue()
        {
            return DBNull.Value;
        }

        /// <summary>
        /// Metod converts a source datatable to the destination datatable. 
        /// For correct conversion datatables must contain the same columns, with similar types in the same positions. 
        /// First column is used for identity, second one - for value field. 
        /// Use base class with extended identity and v values to do something smt to this underlying metod.
        /// </summary>
        protected virtual void convert(DataTable source, DataTable dest)
        {
            foreach (DataRow row in source.Rows)
            {
                DataRow destRow = dest.NewRow();
                destRow[0] = row[0];
                destRow[1] = row[1];

                dest.Rows.Add(destRow);
            }
        }

        /// <summary>
        /// Only the first two columns are copied, and their captions become the new column names.
        /// Rows are filled by the overridable convert.
        /// </summary>
        public DataTable Convert(DataTable source)
        {
            DataTable dest = new DataTable();
            dest.TableName = source.TableName;

            dest.Columns.Add(source.Columns[0].Caption, source.Columns[0].DataType);
            dest.Columns.Add(source.Columns[1].Caption, source.Columns[1].DataType);

            convert(source, dest);

            return dest;
        }

        /// <summary>
        /// Any schema prefix is dropped and the rest is upper-cased to find the subclass. For
        /// example, "dbo.s_sorg" looks for aisDataTableDriver_S_SORG, which must have a
        /// parameterless constructor. Without a subclass, the base driver keeps the name in its
        /// original case.
        /// </summary>
        public static aisDataTableDriver Create(string tableName)
        {
            string tn = tableName.Split('.').Last();
            var driverName = typeof(aisDataTableDriver).ToString() + "_" + tn.ToUpper();

            Type type = Type.GetType(driverName);

            if (type != null)
                return (aisDataTableDriver)Activator.CreateInstance(type);
            else
                return new aisDataTableDriver(tn);
        }

        public virtual ais7BinaryDataInfo[] BinaryData => null;

        /// <summary>
        /// This is a public delegate field, not an event, so any caller can replace or invoke it.
        /// Only GetDataForIX reads it.
        /// </summary>
        public EventHandler<aisDatatableDriverEvent> BeforeGetData;
    
        /// <summary>
        /// SecondaryKeyName is selected twice, so the lookup's id and value columns hold the same
        /// data. An empty filter adds no where clause.
        /// </summary>
        public virtual DataTable GetLookUpData(string column, string filter)
        {
            return aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(string.Format("select {0}, {0} from {1} " + (filter == "" ? "" : " where " + filter), SecondaryKeyName, TableName));
        }

        /// <summary>
        /// The table is used in place of the view only when both conditions hold. For example,
        /// "v_defect" with useTableInsteadView true gives "i_defect". The "v_" prefix check is
        /// case-sensitive.
        /// </summary>
        public virtual string QueryTableName(int databaseId, bool useTableInsteadView) => TableName.StartsWith("v_") & useTableInsteadView ? "i_" + TableName.Substring(2) : TableName;
    }
}
