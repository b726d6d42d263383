/*
 * Models database views built from PostgreSQL information_schema plus the application's SYS_VIEWS
 * and SYS_VIEWINFO metadata. The view constructor captures the view's SQL body. Init then walks
 * the column metadata and parses each column's source list into ais7DbSourceColumn objects. It
 * borrows caption, key, nullability, size and foreign references from the first source column and
 * builds aisDbVColumn entries. References from several columns are merged by name. InitDepends
 * drops source tables from the dependency list, DDL recreates the view, and FunctionCreateQuery
 * turns the view body into a plpgsql function that filters its main table by a caller-supplied
 * condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Runtime.Serialization;
using AisLog;
using AisModuleCore;
using AisConfig;
using System.Text.RegularExpressions;
using AisSysUtils;

namespace AisDatabaseCore.dbObjects
{
    /// <summary>
    /// One table/column pair that a view column is drawn from.
    /// </summary>
    [DataContractAttribute]
    public class ais7DbSourceColumn
    {
        [DataMember]
        public aisDbObjectName tableName { get; protected set; }
        [DataMember]
        public string columnName { get; protected set; }

        public ais7DbSourceColumn(string value)
        {
            // "i_abc.c_id" gives table i_abc and column c_id. "public.i_abc.c_id" keeps
            // "public.i_abc" as the table. A single part or four and more parts give an empty
            // table name and column.
            string[] queryParts = value.Split(new[] { '.' });
            switch (queryParts.Length)
            {
                case 2:
                    {
                        tableName = new aisDbObjectName(queryParts.First());
                        columnName = queryParts.Last();
                        break;
                    }
                case 3:
                    {
                        tableName = new aisDbObjectName(string.Format("{0}.{1}", queryParts[0], queryParts[1]));
                        columnName = queryParts.Last();
                        break;
                    }
                default:
                    {
                        tableName = aisDbObjectName.Empty;
                        columnName = "";
                        break;
                    }
            }
        }
        /// <summary>
        /// Takes already separated names; only the table name goes through aisDbObjectName.
        /// </summary>
        public ais7DbSourceColumn(string tableName, string columnName)
        {
            this.tableName = new aisDbObjectName(tableName);
            this.columnName = columnName;
        }
    }

    public class ais7DbSourceColumns : List<ais7DbSourceColumn>
    {
        /// <summary>
        /// Both sides are normalized through aisDbObjectName before comparing, and the first match
        /// or null is returned. Integer indexing still reaches List's own indexer.
        /// </summary>
        public ais7DbSourceColumn this[string tableName]
        {
            get
            {
                var fixedName = new aisDbObjectName(tableName).ToString();
                foreach (var item in this)
                    if (item.tableName.ToString() == fixedName) return item;
                return null;
            }
        }
    }

    [DataContractAttribute]
    public class aisDbVColumn : aisDbColumn
    {
        [DataMember]
        public ais7DbSourceColumns sourceColumns { get; protected set; }

        [DataMember]
        public string MainViewTableName { get; protected set; }

        [DataMember]
        public bool Calculated { get; protected set; }

        /// <summary>
        /// True when the column is flagged calculated, has no sources, or draws from a table whose
        /// lowercased name does not contain the main table name. E.g. main "i_abc" with source
        /// "i_xyz.c_name" gives true. The second constructor leaves MainViewTableName null, so that
        /// last test is skipped there.
        /// </summary>
        public bool CalculateColumn { get { return 
                    Calculated || 
                    sourceColumns == null || sourceColumns.Count == 0 || 
                     (MainViewTableName != null && sourceColumns.Any(i=>!i.tableName.GetName().ToLower().Contains(MainViewTableName)))
                    ; } }

        /// <summary>
        /// mainViewTableName is lowercased here, so it must not be null; Init passes
        /// mainSourceTable, which is set before any column is built. columns must not be null
        /// either, since AddRange is given it.
        /// </summary>
        public aisDbVColumn(IaisDbObject owner, string name, string description, string dataType, long size, bool primaryKey, bool notNull, ais7DbSourceColumn[] columns, string mainViewTableName, bool calculated)
            : base(owner, name, description, dataType, size, primaryKey, notNull)
        {
            sourceColumns = new ais7DbSourceColumns();
            sourceColumns.AddRange(columns);
            this.MainViewTableName = mainViewTableName.ToLower();
            this.Calculated = calculated;
        }

        public aisDbVColumn(IaisDbObject owner, string name, string description, aisDbDataType dataType, long size, bool primaryKey, bool notNull, ais7DbSourceColumn[] columns)
            : base(owner, name, description, dataType, size, primaryKey, notNull)
        {
            sourceColumns = new ais7DbSourceColumns();
            sourceColumns.AddRange(columns);
        }
    }

    [DataContractAttribute]
    public class aisDbView : aisDbTable
    {
        [DataMember]
        public short viewId { get; protected set; }

        [DataMember]
        public string mainSourceTable { get; protected set; }

        /// <summary>
        /// Private, yet marked DataMember, so the view body travels with the object over WCF.
        /// </summary>
        [DataMember]
        private string CreateText;

        public aisDbView(IaisDbObject owner, string schemeName, string name, string description)
            : base(owner, schemeName, name, description)
        {
            TableType = aisDbObjectType.View;
            viewId = -1;
            // Concatenates every view_definition row for this schema and name, with quotes
            // doubled. Because the query runs in the constructor, Database must be usable at
            // construction time.
            this.CreateText = String.Join("", Database.ExecSQLReader($"select view_definition from information_schema.views  where table_name = '{name?.Replace("'", "''")}' and table_schema='{schemeName?.Replace("'", "''")}'").Select().ToList().ConvertAll(ii => ii[0].ToString()).ToArray());
        }


        /// <summary>
        /// Returns true without loading columns when SYS_VIEWS is empty. It also returns true, with
        /// access set to none, when this view is not listed there. Otherwise it builds one
        /// aisDbVColumn per information_schema column in ordinal order.
        /// </summary>
        public override bool Init()
        {
            try
            {
                DataTable vInfoTable = null;
                if (Database.GetStartInfo().SYS_VIEWS == null || Database.GetStartInfo().SYS_VIEWS.Rows.Count == 0)
                {
                    return true;
                }
                DataRow mainvRow = Database.GetStartInfo().SYS_VIEWS.Select("ViewName='" + Name + "'").FirstOrDefault();
                if (mainvRow != null)
                {
                    // Unboxing with a direct cast needs the ViewId column to be Int16, and
                    // MainTable and ViewInfo to be strings.
                    viewId = (short)mainvRow["ViewId"];
                    DataRow[] vInfoRow = Database.GetStartInfo().SYS_VIEWINFO.Select(String.Format("viewId={0}", viewId));
                    
                    mainSourceTable = ((string)mainvRow["MainTable"]).ToLower();
                    Caption = (string)mainvRow["ViewInfo"];
                    if (vInfoRow != null && vInfoRow.Length > 0)
                    {
                            // Copying to a table lets each column's row be looked up with Select
                            // by colName.
                            vInfoTable = vInfoRow.CopyToDataTable();
                    }
                }
                else
                {
                    Access = aisAccess.none;
                    return true;
                }

                // Names are put into the filter unquoted, so a view name containing a quote breaks
                // the expression.
                foreach (System.Data.DataRow row in Database.GetStartInfo().dbColumns.Select(String.Format("TABLE_NAME='{0}'", Name), "ORDINAL_POSITION"))
                {
                    string colName = (string)row["COLUMN_NAME"];
                    string dataType = (string)row["DATA_TYPE"];
                    long size = 0;
                    if (!row.IsNull("CHARACTER_MAXIMUM_LENGTH"))
                        size = System.Convert.ToInt64(row["CHARACTER_MAXIMUM_LENGTH"]);

                    string colCaption = "";
                    bool primaryKey = false;
                    string sourceTable = "";
                    string sourceColumn = "";
                    bool notNull = false;
                    // Without SYS_VIEWINFO rows for this view, every column gets empty sources and
                    // the information_schema defaults.
                    DataRow viewRow = vInfoTable == null ? null : vInfoTable.Select(String.Format("colName='{0}'", colName)).FirstOrDefault();
                    ais7DbSourceColumns sC = new ais7DbSourceColumns();
                    if (viewRow != null && viewRow["sourceColumn"].ToString().Length > 0)
                    {
                        string source = (string)viewRow["sourceColumn"];
                        // sourceColumn holds a comma-separated list; e.g. "i_abc.c_id,i_xyz.c_id"
                        // gives two sources. Only the first one supplies caption, key,
                        // nullability, size and reference.
                        var queryParts = source.Split(new[] { ',' });
                        foreach(var q in queryParts)
                            sC.Add(new ais7DbSourceColumn(q));
                        // With sources present, sC has at least one entry here, so index 0 exists.
                        sourceTable = sC[0].tableName.ToString();
                        sourceColumn = sC[0].columnName;

                        aisDbTable oTable = Database[sourceTable];
                        if (oTable != null)
                        {
                            aisDbColumn oColumn = oTable[sourceColumn];
                            if (oColumn != null)
                            {
                                colCaption = oColumn.Caption;
                                primaryKey = oColumn.PrimaryKey;
                                notNull = oColumn.NotNull;
                            }
                            else
                                aisLogger.Write( "Инициализация " + this.Name + ": попытка обращения к несуществующей колонке " + sourceColumn + " таблицы " + sourceTable);
                        }
                        else
                            aisLogger.Write( "Инициализация " + this.Name + ": попытка обращения к несуществующей таблице " + sourceTable);
                    }

                    // An explicit caption in SYS_VIEWINFO wins over the one borrowed from the
                    // source column.
                    if (viewRow != null && viewRow["Caption"] != System.DBNull.Value)
                        colCaption = viewRow["Caption"].ToString();
                    bool calculated = viewRow != null && viewRow["calculated"] != System.DBNull.Value ? (bool)viewRow["calculated"] : false;
                    // When information_schema reports no length for a type that needs one, the
                    // size is copied from the first source column, or a message is logged if it
                    // cannot be found.
                    if (size <= 0 && aisDbDataTypeEnumerator.IsColumnSizeNecessary(aisDbDataTypeEnumerator.FromString(dataType)))
                    {
                        aisDbTable oTable = Database[sourceTable];
                        if (oTable != null && oTable.Columns[sourceColumn] != null)
                            size = (oTable.Columns[sourceColumn] as aisDbColumn).Size;
                        else
                            aisLogger.Write(
                                "Инициализация " + this.Name + "." + colName +
                                ": невозможно инициализировать длину колонки " + sourceColumn + " таблицы " +
                                sourceTable);
                    }

                    // The column is not-null if either the source column is or the view reports
                    // IS_NULLABLE other than "YES".
                    Columns.Add(new aisDbVColumn(this, colName, colCaption, dataType, size, primaryKey,
                        notNull || !row["IS_NULLABLE"].Equals("YES"), sC.ToArray(), mainSourceTable, calculated));

                    // The source column's foreign reference is copied onto the view. A
                    // single-column reference is renamed to this view column, so it points from
                    // the view's own column name.
                    if (sourceTable != "" && sourceColumn != "")
                    {
                        aisDbColumn refColumn = (aisDbColumn)Database[sourceTable]?.Columns[sourceColumn];
                        if (refColumn != null && refColumn.ColumnReference != null)
                        {
                            aisDbReference reference = new aisDbReference(this, refColumn.ColumnReference);
                            if (reference.ColumnNames.Length == 1 && reference.ColumnNames[0] != colName)
                                reference.ColumnNames[0] = colName;
                            AddReference(reference);
                        }
                    }
                }

                // Indexes are set only after every column is added, so they follow the ordinal
                // order used above.
                for (int i = 0; i < Columns.Count; i++)
                    (Columns[i] as aisDbColumn).Index = i;
            }
            catch (Exception e)
            {
                aisLogger.Write(e);
                throw e;
            }

            // This step runs outside the try. If S_GR_CONSTR has no rows, C_gr_constr keeps its
            // previous value; if the view is not found, it becomes -1.
            if (Database.GetStartInfo().S_GR_CONSTR.Rows.Count > 0)
            {
                DataRow rr = Database.GetStartInfo().S_GR_CONSTR.Select("nv_gr_constr='" + Name + "'").FirstOrDefault();
                if (rr != null)
                    C_gr_constr = (int)rr["c_gr_constr"];
                else
                    C_gr_constr = -1;
            }
            
            return true;
        }

        /// <summary>
        /// References with the same name, compared case-insensitively, are merged by appending the
        /// first column pair of the new one. This is how several view columns copied from one
        /// multi-column reference rebuild it.
        /// </summary>
        protected override void AddReference(aisDbReference reference)
        {
            aisDbReference r = References.Where(item => item != null && item.Name.ToLower() == reference.Name.ToLower()).FirstOrDefault();
            if (r != null)
                r.AppendColumn(reference.ColumnNames[0], reference.RefColumnNames[0]);
            else
                References.Add(reference);
        }

        /// <summary>
        /// Skipped when Init never found the view in SYS_VIEWS. Otherwise every table a column is
        /// drawn from is removed once from DependsOn after the base fills it.
        /// </summary>
        public override void InitDepends(List<string> refs)
        {
            if (mainSourceTable == null)
                return;
            base.InitDepends(refs);
            foreach (var item in Columns)
            {
                foreach (ais7DbSourceColumn sSource in (item as aisDbVColumn).sourceColumns)
                    if (DependsOn.IndexOf(sSource.tableName.ToString()) != -1)
                        DependsOn.Remove(sSource.tableName.ToString());
            }
        }

        /// <summary>
        /// Recreates the view from the body captured in the constructor.
        /// </summary>
        public override string DDL()
        {
            return $"create view {Name} as {CreateText};";
        }

        /// <summary>
        /// "v_abc" gives function fn_abc and target table i_abc. A name without the v_ prefix
        /// passes through, so both become the lowercased view name.
        /// </summary>
        public string FunctionCreateQuery()
        {
            var functionName = Regex.Replace(Name.ToLower(), "^v_", "fn_");
            var targetTable = Regex.Replace(Name.ToLower(), "^v_", "i_");
            
            var repl = new Regex(@"[ ]{2,}", RegexOptions.None);
            // Runs of spaces are collapsed before newlines turn into spaces. Quotes are doubled
            // because the body is embedded in a quoted literal. Percent signs are doubled so that
            // format() sees only the %s inserted below.
            var createSql = repl.Replace(CreateText, " ").ToLower();
            createSql = createSql.Replace('\n', ' ');
            createSql = createSql.Replace("'", "''").Replace("%", "%%");

            // Matches the target table as a whole word not followed by a dot. E.g. "from i_abc
            // join" becomes "from (select * from i_abc where %s) i_abc join", while "i_abc.c_id"
            // and "i_abc_x" stay untouched. The alias keeps the qualified column references valid.
            repl = new Regex($@"\b{Regex.Escape(targetTable)}\b(?!\.)");
            var qr = repl.Replace(createSql, $"(select * from {targetTable} where %s) {targetTable}");

            // The RETURNS TABLE list comes from the loaded view columns, so Init must have run
            // first.
            var columns = string.Join(", ",
                Columns.Select(column =>
                    column.Name + " " + aisDbDataTypeEnumerator.ToSqlDbText((column as aisDbColumn).DataType, (column as aisDbColumn).Size)));

            // A null filter becomes '1=1', which returns all rows.
            return $@"
                CREATE OR REPLACE FUNCTION public.{functionName}(
                    filterstring character varying)
                    RETURNS TABLE({columns})
                    LANGUAGE 'plpgsql'
                
                    COST 100
                    VOLATILE
                    ROWS 1000
                AS $BODY$
                BEGIN
                	if filterstring is null then 
		                filterstring = '1=1';
	                end if;

                    RETURN QUERY EXECUTE format('{qr}', filterString);
                END; $BODY$;
                
                ALTER FUNCTION public.{functionName}(character varying)
                    OWNER TO postgres;";
        }

        /// <summary>
        /// A new array is built on each access; it holds the single name "v_isso".
        /// </summary>
        public static string[] ViewFunctions => new[] {"v_isso"};
    }
}
