/*
 * Represents a database view as a table-like object and writes edits back to the tables the view
 * reads from. The constructor loads the view definition text; Init then builds one column per
 * catalog column, using the SYS_VIEWS and SYS_VIEWINFO metadata for captions, source columns, key
 * flags, sizes and references. InitDepends and Update rely on the mainSourceTable that Init sets.
 * Update splits one edited DataTable into insert and update commands for each source table through
 * Npgsql adapters, and the stored definition is reused to produce DDL and a plpgsql function that
 * pushes a filter into the view query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Linq;
using AisModuleCore;
using AisConfig;
using AisLog;
using AisSysUtils;
using System.Data.SqlClient;
using AisDatabaseCore;
using Npgsql;

namespace Ais7Database
{
    [DataContract]
    public class ais7DbView : ais7DbTable
    {
        /// <summary>
        /// Id представления
        /// </summary>
        [DataMember]
        public short viewId { get; protected set; }
        /// <summary>
        /// Source main table name
        /// </summary>
        [DataMember]
        public string mainSourceTable
        {
            get;
            protected set;
        }

        /// <summary>
        /// Definition text of the view, filled by the constructor and reused by DDL and
        /// FunctionCreateQuery.
        /// </summary>
        [DataMember]
        String CreateText;

        /// <summary>
        /// Doubles single quotes so a name can sit inside a quoted SQL literal, e.g. o'k becomes
        /// o''k; null stays null.
        /// </summary>
        private static string sqlQuote(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="schemeName">Name of scheme database object belongs to</param>
        /// <param name="name">Имя таблицы</param>
        /// <param name="description">Описание таблицы</param>
        public ais7DbView( object owner, string schemeName, string name, string description) :
            base( owner, schemeName, name, description)
        {
            TableType = AisDatabaseCore.ais7DbObjectType.dboView;
            this.viewId = -1;
            // The definition may come back in several rows; their first columns are joined in row
            // order with no separator.
            CreateText = string.Join( "", (Owner as ais7Database).ExecSQLReader("select view_definition from information_schema.views  where table_name = '" + sqlQuote(name) + "' and table_schema='" + sqlQuote(schemeName) + "'").Select().
                    ToList().ConvertAll(new Converter<DataRow, string>(ii => ii[0].ToString())).ToArray());
        }
        /// <summary>
        /// Инициализация таблицы-описания представления
        /// </summary>
        public override bool Init(NpgsqlConnection conn)
        {
            try
            {
                ais7Database db = (ais7Database)Owner;
                DataTable returnColumns = null;
                // With an empty SYS_VIEWS table Init returns before any column is built, and
                // mainSourceTable stays null.
                if( db.SYS_VIEWS.Rows.Count == 0)
                    return true;
                // The name is matched exactly; a miss leads to the all-access branch below, which
                // also builds no columns.
                DataRow viewInfo = db.SYS_VIEWS.Select("ViewName='" + this.Name + "'").FirstOrDefault();
                if (viewInfo != null)
                {
                    this.viewId = (short)viewInfo["ViewId"];
                    DataRow[] viewNodeInfo = db.SYS_VIEWINFO.Select(String.Format("viewId={0}", this.viewId));
                    // Stored lowercased; a non-null value is what lets InitDepends run and gives
                    // Update its first target table.
                    mainSourceTable = ((string)viewInfo["MainTable"]).ToLower();
                    Caption = (string)viewInfo["ViewInfo"];

                    // returnColumns stays null when the view has no per-column metadata rows, so
                    // no column then gets a caption or sources from the metadata.
                    if (viewNodeInfo != null && viewNodeInfo.Length > 0)
                        returnColumns = viewNodeInfo.CopyToDataTable();

                }
                else // non-specified view - all access
                {
                    Access = aisAccess.aisAllowed;
                    return true;
                }

                // Columns are added in ORDINAL_POSITION order, and the Index values set after the
                // loop follow that order.
                foreach (DataRow cInfo in db.dbColumns.Select(string.Format("TABLE_NAME='{0}'", Name), "ORDINAL_POSITION"))
                {
                    string name = (string)cInfo["COLUMN_NAME"];
                    string columnType = (string)cInfo["DATA_TYPE"];
                    long size = 0;
                    if (!cInfo.IsNull("CHARACTER_MAXIMUM_LENGTH"))
                       size = Convert.ToInt64(cInfo["CHARACTER_MAXIMUM_LENGTH"]);
                    String cap = "";

                    bool isPrimaryKey = false;
                    string tableName = "";
                    string columnName = "";
                    DataRow columnInfo = ( returnColumns != null) ? returnColumns.Select( String.Format("colName='{0}'", name)).FirstOrDefault() : null;
                    ais7DbSourceColumns pColumns = new ais7DbSourceColumns();
                    bool calc;

                    if (columnInfo != null)
                    {
                        // sourceColumn holds a comma-separated list; each part becomes an
                        // ais7DbSourceColumn, but only the first supplies tableName and columnName
                        // for the caption, key, size and reference lookups below.
                        if (columnInfo["sourceColumn"].ToString().Length > 0)
                        {
                            string SourceColumn = (string)columnInfo["sourceColumn"];
                            string[] scs = SourceColumn.Split(",".ToCharArray());

                            foreach (string sC in scs)
                                pColumns.Add(new ais7DbSourceColumn(sC));

                            tableName = pColumns[0].tableName.ToString();
                            columnName = pColumns[0].columnName;
                            // A missing source table or column is only logged, and the view column
                            // keeps an empty caption and no key flag.
                            ais7DbTable tbl = db[tableName];
                            if (tbl != null)
                            {
                                ais7DbColumn column = tbl[columnName];
                                if (column != null)
                                {
                                    cap = column.Caption;
                                    isPrimaryKey = column.PrimaryKey;
                                }
                                else
                                    aisLogger.Write("Инициализация " + this.Name + ": попытка обращения к несуществующей колонке " + columnName + " таблицы " + tableName);
                            }
                            else
                                aisLogger.Write("Инициализация " + this.Name + ": попытка обращения к несуществующей таблице " + tableName);
                        }

                    }
                    // A non-null Caption in the view metadata overrides the caption taken from the
                    // source column.
                    if (columnInfo != null && columnInfo["Caption"] != DBNull.Value)
                        cap = columnInfo["Caption"].ToString();

                    calc = (columnInfo != null && columnInfo["calculated"] != DBNull.Value) ? (bool)columnInfo["calculated"] : false;

                    // Only types that need a length borrow one when the catalog gives none; it is
                    // copied from the source column, or a log line is written when that column
                    // cannot be found.
                    if (size <= 0 && aisDbDataTypeEnumerator.IsColumnSizeNecessary(aisDbDataTypeEnumerator.FromString(columnType)))
                    {
                        ais7DbTable tbl = db[tableName];
                        if (tbl != null && tbl.Columns[columnName] != null)
                            size = ( tbl.Columns[columnName] as ais7DbColumn).Size;
                        else
                            aisLogger.Write("Инициализация " + this.Name + "." + name+": невозможно инициализировать длину колонки " + columnName + " таблицы " + tableName);
                    }

                    // добавление колонки таблицы
                    this.Columns.Add(new ais7DbVColumn( this, name, cap, columnType, size, isPrimaryKey, !(cInfo["IS_NULLABLE"].Equals("YES")), pColumns.ToArray(), mainSourceTable, calc));
                    // A reference on the source column is copied onto the view; when it covers a
                    // single column under another name, that name is replaced by the view column's
                    // name so the reference points at this view's field.
                    if (tableName != "" && columnName != "" && db[tableName] != null)
                    {
                        ais7DbColumn rColumn = (ais7DbColumn)db[tableName].Columns[columnName];
                        if (rColumn != null && rColumn.ColumnReference != null)
                        {

                            ais7DbReference reference = new ais7DbReference(this, rColumn.ColumnReference);
                            if (reference.ColumnNames.Length == 1 &&  reference.ColumnNames[0] != name)
                                reference.ColumnNames[0] = name;
                            AddReference(reference);
                        }
                    }
                }

                for (int index = 0; index < Columns.Count; index++)
                    (Columns[index] as ais7DbColumn).Index = index;
            }
            catch (Exception ex)
            {
                aisLogger.Write(ex);
                // The exception is logged before it is rethrown to the caller.
                throw ex;
            }

            // C_gr_constr becomes -1 when S_GR_CONSTR has rows but none named after this view, and
            // is left unchanged when S_GR_CONSTR is empty.
            if ((Owner as ais7Database).S_GR_CONSTR.Rows.Count > 0)
            {
                DataRow row = (Owner as ais7Database).S_GR_CONSTR.Select("nv_gr_constr='" + this.Name + "'").FirstOrDefault();
                if (row != null)
                    C_gr_constr = (int)row["c_gr_constr"];
                else
                    C_gr_constr = -1;
            }

            return true;
        }

        protected override void AddReference(ais7DbReference reference)
        {
            // Names are compared case-insensitively; on a match the newcomer's first column pair
            // is appended to the existing reference, so references built from several view columns
            // collapse into one.
            ais7DbReference existed = References.Where(item => item != null && item.Name.ToLower() == reference.Name.ToLower()).FirstOrDefault();
            if (existed != null)
                existed.AppendColumn(reference.ColumnNames[0], reference.RefColumnNames[0]);
            else
                References.Add(reference);
        }
        public override void InitDepends(List<string> refs)
        {
            // Views for which Init set no main table skip the dependency calculation entirely.
            if (mainSourceTable == null)
                return;
            base.InitDepends(refs);
            // After the base call, tables that feed view columns are taken out of DependsOn, one
            // occurrence per source column.
            foreach (ais7DbVColumn c in Columns)
            {
                foreach (ais7DbSourceColumn sc in c.sourceColumns)
                    if (DependsOn.IndexOf(sc.tableName.ToString()) != -1)
                        DependsOn.Remove(sc.tableName.ToString());
            }
        }
        public override int Update(aisDbSettings settings, DataTable table, NpgsqlConnection conn = null, SqlTransaction tr = null)
        {
            // The main table comes first, then the first source table of each column, each listed
            // once; null or empty names are skipped by the loop below.
            List<string> sourceTables = new List<string>();
            sourceTables.Add(mainSourceTable);
            foreach( ais7DbVColumn c in Columns)
                if( c.sourceColumns.Count > 0 && sourceTables.IndexOf( c.sourceColumns[0].tableName.ToString() ) == -1)
                    sourceTables.Add(c.sourceColumns[0].tableName.ToString());

            // A single connection serves every source table and is closed in the outer finally
            // however the loop ends.
            var cnn = ((ais7Database)Owner).GetConnection(settings, false);

            try
            {
            foreach (string sourceTableName in sourceTables.Where(item => !string.IsNullOrEmpty(item)))
            {
                NpgsqlDataAdapter adapter = new NpgsqlDataAdapter();
                adapter.SelectCommand = new NpgsqlCommand("select * from " + sourceTableName, cnn);
                string updatePart = "";//update_part
                string whereClause = "";//where_part
                string queryParamNames = "";//names_part
                string queryValueNames = "";//values_part

                List<NpgsqlParameter> u_parameters = new List<NpgsqlParameter>();
                List<NpgsqlParameter> i_parameters = new List<NpgsqlParameter>();

                // Only view columns with a source entry for the current table take part; each adds
                // its source column to the insert and SET lists, with a parameter that reads the
                // view column's value from the DataTable.
                foreach (ais7DbVColumn c in Columns)
                    if (c.sourceColumns[sourceTableName] != null)
                    {
                        queryParamNames += c.sourceColumns[sourceTableName].columnName + ", ";
                        queryValueNames += "@" + c.sourceColumns[sourceTableName].columnName + ", ";
                        updatePart += string.Format("{0}=@{0}, ", c.sourceColumns[sourceTableName].columnName);

                        u_parameters.Add(new NpgsqlParameter("@" + c.sourceColumns[sourceTableName].columnName, aisDbDataTypeEnumerator.ToPgSqlDbType(c.DataType), (int)c.Size, c.Name));
                        i_parameters.Add(new NpgsqlParameter("@" + c.sourceColumns[sourceTableName].columnName, aisDbDataTypeEnumerator.ToPgSqlDbType(c.DataType), (int)c.Size, c.Name));

                        // Key columns also build the WHERE clause, bound to each row's original
                        // value so a changed key still finds the stored row.
                        if (c.PrimaryKey)
                        {
                            whereClause += string.Format("{0}=@old_{0} and ", c.sourceColumns[sourceTableName].columnName);
                            NpgsqlParameter op = new NpgsqlParameter("@old_" + c.sourceColumns[sourceTableName].columnName, aisDbDataTypeEnumerator.ToPgSqlDbType(c.DataType), (int)c.Size, c.Name);
                            op.SourceVersion = DataRowVersion.Original;
                            u_parameters.Add(op);

                        }
                    }
                // Trailing separators are cut, two characters for ", " and five for " and ". With
                // key id and column name this gives update t set id=@id, name=@name where
                // id=@old_id and insert into t (id, name) values (@id, @name).
                if (updatePart.Length > 0)
                    updatePart = updatePart.Substring(0, updatePart.Length - 2); // с обрезанием лишней запятой
                if (whereClause.Length > 0)
                    whereClause = "where " + whereClause.Substring(0, whereClause.Length - 5);
                if (queryParamNames.Length > 0)
                    queryParamNames = queryParamNames.Substring(0, queryParamNames.Length - 2);
                if (queryValueNames.Length > 0)
                    queryValueNames = queryValueNames.Substring(0, queryValueNames.Length - 2);

                string insertQuery = string.Format("insert into {0} ({1}) values ({2})", sourceTableName, queryParamNames, queryValueNames);

                NpgsqlCommand insertCommand = new NpgsqlCommand(insertQuery, cnn);
                insertCommand.Parameters.AddRange(i_parameters.ToArray());

                string updateQuery = string.Format("update {0} set {1} {2}", sourceTableName, updatePart, whereClause);
                NpgsqlCommand updateCommand = new NpgsqlCommand(updateQuery, cnn);
                updateCommand.Parameters.AddRange(u_parameters.ToArray());

                // The adapter works on a copy, so the changes it accepts after writing do not
                // reset row states in the caller's table, which is reused for the next source
                // table.
                DataTable tTable = table.Copy();

                adapter.UpdateCommand = updateCommand;
                adapter.InsertCommand = insertCommand;
                try
                {
                    DataRow row = tTable.Rows[0];
                    int count = adapter.Update(tTable);
                }
                catch( Exception ex)
                {
                    // Failures are logged, printed in yellow and rethrown, which also skips any
                    // remaining source tables.
                    ais7Console.WriteLine(aisLogger.Write(ex), ConsoleColor.Yellow);
                    throw;
                }
                finally
                {
                    adapter.SelectCommand.Dispose();
                    adapter.Dispose();
                    insertCommand.Dispose();
                    updateCommand.Dispose();
                }
            }
            }
            finally
            {
                cnn.Close();
            }
            return 0;
        }

        public override string DDL(ais7DbObject.ais7DbType dbType, ais7DbObject.ais7DDLcontain contains)
        {
            // In test mode a view that has a row in s_gr_constr gets the base table DDL;
            // otherwise, and in every other mode, the stored definition is wrapped in create view.
            if (dbType == ais7DbObject.ais7DbType.DDL_TEST)
            {
                object RowCount = (Owner as AisDatabaseCore.Iais7Database).ExecSQLScalar("select count(*) from s_gr_constr where n_gr_constr = '" + sqlQuote(this.Name) + "'");

                if (Convert.ToInt32(RowCount) > 0)
                {
                    return base.DDL(dbType, contains);
                }
                else
                    return "create view " + this.Name + " as " + CreateText + ";";
            }
            else
                return "create view " + this.Name + " as " + CreateText + ";";
        }

        public string FunctionCreateQuery()
        {
            // Names come from the view name, so v_isso gives fn_isso for the function and i_isso
            // for the table whose reads get filtered.
            String funcName = System.Text.RegularExpressions.Regex.Replace(Name.ToLower(), "^v_", "fn_");
            String iName = System.Text.RegularExpressions.Regex.Replace(Name.ToLower(), "^v_", "i_");
            System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex("[ ]{2,}", System.Text.RegularExpressions.RegexOptions.None);

            // The definition is turned into one lowercase line; single quotes are doubled to fit
            // inside the format() literal, and % is doubled so format() does not read it as a
            // placeholder.
            String nvr = rx.Replace(CreateText, " ").ToLower();
            nvr = nvr.Replace('\n', ' ').Replace("'", "''").Replace("%", "%%");
            // Every whole-word occurrence of the i_ name not followed by a dot becomes a subquery
            // aliased back to the same name: from i_isso turns into from (select * from i_isso
            // where %s) i_isso, while i_isso.col is left as it is.
            rx = new System.Text.RegularExpressions.Regex("\\b" + System.Text.RegularExpressions.Regex.Escape(iName) + "\\b(?!\\.)");
            nvr = rx.Replace(nvr, "(select * from " + iName + " where %s) " + iName);
            String columnsText = string.Join(", ", Columns.Select(column => column.Name + " " + aisDbDataTypeEnumerator.ToSqlDbText(default(ais7DbObject.ais7DbType), (column as ais7DbColumn).DataType, (column as ais7DbColumn).Size)));
            // The function fills %s with filterstring and uses 1=1 when that is null, so the
            // subquery then returns every row.
            String QueryText = @"
                CREATE OR REPLACE FUNCTION public." + funcName + @"(
                    filterstring character varying)
                    RETURNS TABLE(" + columnsText + @")
                    LANGUAGE 'plpgsql'
                
                    COST 100
                    VOLATILE
                    ROWS 1000
                AS $BODY$
                BEGIN
                	if filterstring is null then 
		                filterstring = '1=1';
	                end if;

                    RETURN QUERY EXECUTE format('" + nvr + @"', filterString);
                END; $BODY$;
                
                ALTER FUNCTION public." + funcName + @"(character varying)
                    OWNER TO postgres;";
            return QueryText;
        }

        public static string[] ViewFunctions
        {
            // Holds a single view name, v_isso.
            get => new string[] { "v_isso" };
        }
    }
}
