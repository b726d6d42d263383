/*
 * Maps database table names to driver objects and maps table-plus-column pairs to column drivers.
 * Table drivers build SQL, load DataTables and describe export and import behaviour; column
 * drivers turn stored values into display strings. Create and the column-driver lookups find a
 * subclass by reflection from the name "<base type>_<UPPERCASE NAME>" and fall back to the generic
 * base driver, so a table or column gets special behaviour just by declaring a class whose name
 * follows that pattern. Table drivers read data through the Iais7Database module taken from
 * aisAppCoordinator, and GetFullSql also reads the ais7Database schema to join reference tables.
 * The KOR and portal-user column drivers resolve ids through other modules and keep static caches
 * of the results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Ais7Database;
using AisModuleCore;
using LannoVan;
using AisLog;
using Npgsql;
using AisDatabaseCore;
using LannoVan.ServerModule;
using AisSysUtils;
using System.Runtime.InteropServices;
using Ais7PortalIntegration;

namespace Ais7Database.Drivers
{
    /// <summary>
    /// Default driver for any table that has no specialised subclass; subclasses change behaviour
    /// only by overriding the virtual members and by setting idColumn and valueColumn in their
    /// constructors.
    /// </summary>
    public class ais7DataTableDriver
    {
        /// <summary>
        /// Read only by TableName, and only when the runtime type name has no underscore, which
        /// means a plain base-class instance; subclass instances take their name from their type
        /// name instead.
        /// </summary>
        protected string tableName;
        /// <summary>
        /// Ordinals within the row: the default is 0 for the id and 1 for the value; GetFullSql and
        /// the KOR lookups use valueColumn as the index of the display column of a referenced
        /// table.
        /// </summary>
        public short idColumn { get; protected set; }
        public short valueColumn { get; protected set; }

        /// <summary>
        /// Признак того, что таблица после переноса из БД0 в многоисс. БД заполняется индивидуально для каждой исс таким же
        /// образом, как и при переносе нескольких исс в одну БД
        /// </summary>
        public virtual bool ExportImport4EachIsso => false;

        /// <summary>
        /// Follows ExportImport4EachIsso: 1 when the table is handled per isso, otherwise -1.
        /// </summary>
        public virtual int ExportIssoCount => ExportImport4EachIsso ? 1 : -1;

        /// <summary>
        /// Per-isso tables read 20 rows per batch, all others 200.
        /// </summary>
        public virtual int SyncMaxReadRowsCount => ExportImport4EachIsso ? 20 : 200;

        /// <summary>
        /// A new empty array on each call; subclasses list columns here, for example H1, H2, H3 or
        /// ORD.
        /// </summary>
        public virtual string[] FixedExportImportColumns
        {
            get { return new string[] { }; }
        }

        public virtual bool SkipExportData
        {
            get { return false; }
        }

        /// <summary>
        /// No-op hook; the I_FOTO override does its own update first and then calls this.
        /// </summary>
        public virtual void PostImportOperation(aisDbSettings settings, int[] iList)
        {
        }

        public virtual bool Priority
        {
            get { return false; }
        }

        public virtual bool CopyAll
        {
            get { return false; }
        }

        /// <summary>
        /// Returns the given list unchanged by default.
        /// </summary>
        public virtual List<string> FilterDependsOn(List<string> source)
        {
            return source;
        }

        /// <summary>
        /// Comma-joined names of the primary-key columns in schema order, with C_ISSO removed; for
        /// a key (C_ISSO, N, ORD) the result is "N,ORD". Except compares case-sensitively and also
        /// drops duplicate names.
        /// </summary>
        public virtual string SortOrder(ais7DbTable table)
        {
            return string.Join(",", table.Columns.Where(i => (i as ais7DbColumn).PrimaryKey).ToList().ConvertAll(i => i.Name).Except(new string[] { "C_ISSO" }).ToArray());
        }

        
        /// <summary>
        /// Для формирования списка возможных ключей
        /// при добавлении записи
        /// </summary>
        /// <param name="cIsso">ключ предприятия
        /// </param>
        /// <returns>[{123789, 123998}, {124367, 124567}]
        /// Каждый интервал возможных кодов[c_sistema,c_sistema]
        /// кроме последнего элемента
        /// {последнее использованное значение+1,Максимальное значение c_sistema}
        /// </returns>
        public virtual int[] FreeKeys(int cIsso, string filter)
        {
            // Null means no restriction on new keys, and CanAddNew then allows adding.
            return null;
        }

        /// <summary>
        /// For a subclass the name is the text after the first underscore of the full type name:
        /// Ais7Database.Drivers.ais7DataTableDriver_I_DEFECT_USER gives "I_DEFECT_USER". The
        /// namespace has no underscore, so the split lands on the class-name suffix.
        /// </summary>
        public virtual string TableName
        {
            get
            {
                string typeName = this.GetType().ToString();
                int i=typeName.IndexOf('_');
                if (i == -1)
                    return tableName;
                else
                    return typeName.Substring(i+1,typeName.Length-i-1);
            }
        }

        public virtual bool InformationTable
        {
            get { return true; }
        }

        public ais7DataColumnDriver ColumnDriver(string columnName)
        {
            // Both names are uppercased so that they match the uppercase suffixes of the
            // column-driver class names.
            return ais7DataColumnDriver.Create(TableName.ToUpper(), columnName.ToUpper());
        }

        public bool ColumnHasDriver(string columnName)
        {
            // Uses the same "<type>_<TABLE>_<COLUMN>" naming as the column-driver factory;
            // Type.GetType with a name that is not assembly-qualified searches only the calling
            // assembly and the core library.
            return Type.GetType(string.Format("{0}_{1}_{2}", typeof(ais7DataColumnDriver).ToString(), TableName.ToUpper(), columnName.ToUpper())) != null;
        }

        /// <summary>
        /// Used by Create when no subclass exists, so that TableName can fall back to the given
        /// name.
        /// </summary>
        protected ais7DataTableDriver(string tableName)
        {
            idColumn = 0;
            valueColumn = 1;
            this.tableName = tableName;
        }

        /// <summary>
        /// Leaves tableName null; subclasses take their name from their type name through
        /// TableName.
        /// </summary>
        protected ais7DataTableDriver()
        {
            idColumn = 0;
            valueColumn = 1;            
        }

        public bool isSpecial
        {
            get
            {
                // True for any subclass instance, that is, when Create found a table-specific
                // driver type.
                return this.GetType().ToString() != typeof(ais7DataTableDriver).ToString();
            }
        }

        public int getNextFreeKey(string keyName)
        {
            return getNextFreeKey(keyName, null);
        }

        /// <summary>
        /// Loads the rows (filtered through GetSql(filter) when a filter is given) and finds the
        /// maximum of keyName with a DataTable.Select expression.
        /// </summary>
        public int getNextFreeKey(string keyName, string filter)
        {
            DataTable dt= GetData(filter);
            // Select with "K=max(K)" returns the rows that hold the maximum, and the first one's
            // value is taken. With keys 3, 7, 5 the result is 8; an empty table gives 0 + 1 = 1.
            // keyName must be a column of the loaded table.
            int i = dt.Select(string.Format("{0}=max({0})", keyName)).Length > 0 ? System.Convert.ToInt32(dt.Select(string.Format("{0}=max({0})", keyName)).First()[keyName]) : 0;
            return i + 1;
        }

        public virtual aisSQL GetSql()
        {
            // The default query: only from and order "1" (the first column), which getData detects
            // through IsDefault and replaces with a plain GetTable.
            return new aisSQL() { from = TableName, order = "1" };
        }

        /// <summary>
        /// Builds a select in which each foreign-key column is replaced by the display value of the
        /// referenced row, taken from column valueColumn of that table's driver; without the schema
        /// module it falls back to GetSql.
        /// </summary>
        public virtual aisSQL GetFullSql()
        {
            List<string> sl = new List<string>();
            List<string> f = new List<string>();
            ais7Database db= aisAppCoordinator.Instance.GetModule<ais7Database>();
            if (db == null)
                return GetSql();
            f.Add(TableName);     //from
            // i numbers the joins, so the same referenced table can be joined several times under
            // distinct aliases such as S_SORG_0 and S_SORG_1.
            int i=0;
            int j = 0;
            ais7DbTable table = db[TableName];
            foreach (ais7DbColumn rc in table.Columns)
            {
                // Columns with no reference, and primary-key columns that reference a view, are
                // selected unchanged from the base table.
                if (string.IsNullOrEmpty(rc.RefTable) || (rc.PrimaryKey && db[rc.RefTable].TableType == ais7DbObjectType.View))
                {
                    sl.Add(string.Format("{0}.{1}", TableName, rc.Name));
                    continue;
                }
                ais7DataTableDriver dd = ais7DataTableDriver.Create(rc.RefTable);
                ais7DbTable refTable = db[rc.RefTable];
                List<string> ls = new List<string>();
                // For I_DEFECT each reference column adds just one join pair. The pair index j is
                // shared across columns and advances only after a multi-column reference: two
                // columns that each reference (a,b) use pair 0 and then pair 1. I_DEFECT_USER does
                // not match this name.
                if (TableName.Equals("I_DEFECT", StringComparison.InvariantCultureIgnoreCase))
                {
                    ls.Add(string.Format("{0}_{1}.{2} = {3}.{4}", refTable.Name, i, rc.ColumnReference.RefColumnNames[j], TableName, rc.ColumnReference.ColumnNames[j]));
                    if (rc.ColumnReference.ColumnNames.Count() > 1)
                        j++;
                }
                else
                {
                    // For all other tables every column pair of the reference is ANDed into the
                    // join condition.
                    for (int y = 0; y < rc.ColumnReference.ColumnNames.Count(); y++)
                        ls.Add(string.Format("{0}_{1}.{2} = {3}.{4}", refTable.Name, i, rc.ColumnReference.RefColumnNames[y], TableName, rc.ColumnReference.ColumnNames[y]));
                }
                
                // A left outer join keeps rows whose reference is missing; the joined value is
                // then null.
                f.Add(string.Format(" left outer join {0} {0}_{1} on ({2})", refTable.Name, i, string.Join(" and ",ls.ToArray()) ));
                // The display value is aliased to the original column name, so the result keeps
                // the table's column names. For example, C_DEFECT referencing S_DEFECT with i=0
                // gives "S_DEFECT_0.<display column> as C_DEFECT".
                sl.Add(string.Format("{0}_{1}.{2} as {3}", refTable.Name, i, refTable.Columns[dd.valueColumn].Name, rc.Name));
                i++;
            }
            aisSQL ssql = new aisSQL() { from = string.Join(" ", f.ToArray()), @select= string.Join(", ", sl.ToArray()), order = "1" };
            return ssql;
        }

        public virtual string DDL(ais7DbObject obj, ais7DbObject.ais7DbType dbType, ais7DbObject.ais7DDLcontain contains)
        {
            // Only Firebird DDL is rewritten, and only for tables that have a KOR column driver.
            if (dbType == ais7DbObject.ais7DbType.Firebird)
            {
                //поиск типа для Kor
                ais7DataColumnDriver cd = ais7DataColumnDriver.Create(obj.Name, "KOR");
                if (cd != null)
                {
                    string s=obj.DDL(dbType, contains);
                    // Everything from the first lowercase "kor" up to the next comma is replaced
                    // by "kor text": "kor bigint, x int" becomes "kor text, x int". The generated
                    // DDL must contain "kor" followed later by a comma.
                    string kor = s.Substring(s.IndexOf("kor"));
                    int j = kor.IndexOf(',');
                    string d=kor.Substring(0, j);
                    kor = kor.Replace(d, "kor text");
                    return string.Format("{0}{1}", s.Substring(0, s.IndexOf("kor")),kor);
                }
            }
            return obj.DDL(dbType, contains);
        }

        public virtual aisSQL GetSql(string filter)
        {
            aisSQL ssql = GetSql();
            // A null or empty filter returns the unfiltered query.
            if (filter=="" || filter==null)
                return ssql;
            ssql.AddWhereClause(filter);
            return ssql;
        }

        public DataTable GetDataForIX(string filter)
        {
            // A BeforeGetData handler can supply the table itself by setting Processed and Data on
            // the event; the filter is not passed to the handler. Otherwise the KOR-aware load
            // runs.
            if (BeforeGetData != null)
            {
                aisDatatableDriverEvent evt = new aisDatatableDriverEvent();
                BeforeGetData(this, evt);
                if (evt.Processed)
                    return evt.Data;
            }
            return getDataBase(filter);
        }

        public DataTable GetDataForDetail(string filter)
        {
            // The filter text is appended as given after "where"; no column join or driver SQL is
            // applied.
            string gt = string.Format("select * from {0} {1}", TableName, string.IsNullOrEmpty(filter) ? "" : string.Format("where {0}",filter) );
            DataTable ndt = aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLReader(gt);
            ndt.TableName = TableName;
            return ndt;
        }

        /// <summary>
        /// Loads the raw rows and, for tables that have a KOR column driver, replaces the kor (or
        /// kor_id) column with an organisation name column that has the same name and position.
        /// </summary>
        private DataTable getDataBase(string filter)
        {
            try
            {
                string col = "kor";
                string kor_id_col = "kor_id";
                using (DataTable ndt = GetDataForDetail(filter))
                {
                    if (ais7DataColumnDriver.Create(TableName, col) != null)
                    {
                        using (DataColumn dcol = new DataColumn(string.Format("{0}_1", col), typeof(string)))
                        {
                            ndt.Columns.Add(dcol);
                            // The new kor_1 column is moved to the ordinal of the source column.
                            // (n, kor, x) becomes (n, kor_1, kor, x), and after the remove and
                            // rename below it is (n, kor, x) with text values.
                            dcol.SetOrdinal(ndt.Columns[ndt.Columns.Contains(col)?col:kor_id_col].Ordinal);
                            foreach (DataRow dr in ndt.Rows)
                            {
                                if (ndt.Columns.Contains(col))
                                {
                                    // In a kor column the value is a key id (it must be an Int64)
                                    // that is mapped to an organisation through Iais7KeyInfo; a
                                    // database null becomes -1 and shows the "not determined"
                                    // placeholder text.
                                    int corg = dr[col] != DBNull.Value ? aisAppCoordinator.Instance.GetModule<Iais7KeyInfo>().GetKeyOrg((long)dr[col]) : -1;
                                    ndt.Rows[ndt.Rows.IndexOf(dr)][col + "_1"] = corg == -1 ? "[не определена]" : aisAppCoordinator.Instance.GetModule<Iais7Database>().GetReferenceTableValue("S_SORG", corg, Create("S_SORG").valueColumn);
                                }
                                else
                                {
                                    // In a kor_id column the value is already the organisation id
                                    // and is looked up in S_SORG directly.
                                    int org = System.Convert.ToInt32(ndt.Rows[ndt.Rows.IndexOf(dr)][kor_id_col]);
                                    ndt.Rows[ndt.Rows.IndexOf(dr)][col + "_1"] = org == -1 ? "[не определена]" : aisAppCoordinator.Instance.GetModule<Iais7Database>().GetReferenceTableValue("S_SORG", org, Create("S_SORG").valueColumn);
                                }
                            }
                            ndt.Columns.Remove(ndt.Columns.Contains(col)?col:kor_id_col);
                            ndt.Columns[col + "_1"].ColumnName = col;
                        }
                    }
                    return ndt;
                }
            }
            catch(Exception ex)
            {
                // Any failure is logged and null is returned, so callers must handle a null table.
                aisLogger.Write(ex.Message);
                return null;
            }
        }

        protected virtual DataTable getData()
        {
            aisSQL ssql = GetSql();
            // Subclasses that return a custom GetSql make this run their SQL instead of loading
            // the whole table.
            if (ssql.IsDefault)
                return aisAppCoordinator.Instance.GetModule<Iais7Database>().GetTable(TableName);
            else
            {
                DataTable ndt=aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLReader(ssql.ToString());
                ndt.TableName = TableName;
                return ndt;
            }
        }

        public DataTable GetData(string[] columns)
        {
            string gt = @"select ";
            // Column names are inserted verbatim and no filter is applied.
            foreach (string gc in columns)
                gt += gc + ",";
            gt = gt.Substring(0, gt.Length - 1) + " from " + TableName;
            DataTable ndt = aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLReader(gt);
            ndt.TableName = TableName;
            return ndt;

        }

        public virtual DataTable GetData(string filter)
        {
            // With a filter, the subclass's GetSql plus a where clause is executed; without one,
            // getData decides between the whole table and the custom SQL.
            if (filter != "" && filter != null)
            {
                DataTable ndt=aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLReader(GetSql(filter).ToString());
                ndt.TableName = TableName;
                return ndt;
            }
            else
                return getData();
        }

        public virtual string GetSQLFilter(int CGrConstr, string ColumnName)
        {
            // Matches SYS_FILTER case-insensitively on the table and column names and exactly on
            // TABLE_ID; single quotes in the names are doubled. A missing row or a NULL FILTER
            // yields null.
            object scal=aisAppCoordinator.Instance.GetModule<Iais7Database>().
                ExecSQLScalar(string.Format("select FILTER from SYS_FILTER where lower(REF_TABLE) = lower('{0}') and TABLE_ID = {1} and lower(COLUMN_NAME) = lower('{2}')", 
                TableName?.Replace("'", "''"), CGrConstr, ColumnName?.Replace("'", "''")));
            return (scal != DBNull.Value && scal!=null) ? scal.ToString() : null;
        }

        /// <summary>
        /// Выполняет IssoGrConstr(cIsso) и возвращает фильтр для определнной группы конструкций
        /// </summary>
        public virtual string GetDataFilter(string dataTableName, int grConstr, string columnName, int cIsso, string filter)
        {
            // Loads all of SYS_FILTER and gets the isso's construction group from the SQL function
            // IssoGrConstr. It then tries four matches, from most to least specific:
            // table+id+column+group, table+id+column with a null group, table+id only, and table
            // only. The first hit wins, and "" is returned when none match.
            DataTable ndt = aisAppCoordinator.Instance.GetModule<Iais7Database>().GetTable("SYS_FILTER");
            int group_constr = aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLScalar<int>(string.Format("select IssoGrConstr({0})",cIsso));
            DataRow[] pr = ndt.Select(string.Format("ref_table='{0}' and table_id={1} and column_name='{2}' and c_gr_constr={3}",TableName,grConstr,columnName, group_constr));
            if (pr.Length > 0)
                return pr[0]["filter"].ToString();
            pr = ndt.Select(string.Format("ref_table='{0}' and table_id={1} and column_name='{2}' and c_gr_constr is null", TableName, grConstr, columnName));
            if (pr.Length > 0)
                return pr[0]["filter"].ToString();
            pr = ndt.Select(string.Format("ref_table='{0}' and table_id={1}  and column_name is null and c_gr_constr is null", TableName, grConstr));
            if (pr.Length > 0)
                return pr[0]["filter"].ToString();
            pr = ndt.Select(string.Format("ref_table='{0}' and table_id is null and column_name is null and c_gr_constr is null", TableName));
            return pr.Length > 0 ? pr[0]["filter"].ToString() : "";
        }

        public bool CanAddNew(int cIsso, string filter)
        {
            // Adding is allowed when FreeKeys sets no limit (null) or returns at least one
            // interval bound.
            int[] frees = FreeKeys(cIsso, filter);
            return (frees == null || frees.Count() > 0);
        }

        #region вторичный ключ для определения выбранного значения

        /// <summary>
        /// Для уникальной идентификации выбранного значения в комбо. Если поле не задано, то по умолчанию N
        /// </summary>
        public virtual string SecondaryKeyName
        {
            get { return "N"; }
        }

        /// <summary>
        /// Значение вторичного ключа по умолчанию
        /// </summary>
        public virtual object SecondaryKeyDefValue()
        {
            return DBNull.Value;
        }
        #endregion

        /// <summary>
        /// Copies the first two values of each row by position; subclasses can override this to
        /// reshape rows.
        /// </summary>
        protected virtual void convert(DataTable source,DataTable dest)
        {
            foreach (DataRow dr in source.Rows)
            {
                DataRow ndr = dest.NewRow();
                ndr[0] = dr[0];
                ndr[1] = dr[1];
                dest.Rows.Add(ndr);
            }
        }

        public DataTable Convert(DataTable source)
        {
            DataTable dt = new DataTable();
            dt.TableName = source.TableName;
            // Keeps only the first two source columns, named by their captions; the source must
            // have at least two columns.
            dt.Columns.Add(source.Columns[0].Caption, source.Columns[0].DataType);
            dt.Columns.Add(source.Columns[1].Caption, source.Columns[1].DataType);
            convert(source, dt);
            return dt;
        }

        public static ais7DataTableDriver Create(string tableName)
        {
            // A schema prefix is dropped and the rest is uppercased: "public.i_foto" looks up
            // Ais7Database.Drivers.ais7DataTableDriver_I_FOTO. The found type needs a
            // parameterless constructor; otherwise the base driver is used with the name without
            // its prefix, in its original case.
            string s = tableName.Split('.').Last();
            string typename= typeof(ais7DataTableDriver).ToString() + "_" + s.ToUpper();
            Type t = Type.GetType( typename);
            if (t != null)
                return (ais7DataTableDriver)Activator.CreateInstance(t);
            else
                return new ais7DataTableDriver(s);
        }

        /// <summary>
        /// Определяет бинарные данные в таблице, и к какому типу они относятся.
        /// </summary>
        public virtual ais7BinaryDataInfo[] BinaryData
        {
            get { return null; }
        }

        /// <summary>
        /// Запрос для привязки выпадающего списка колонки
        /// </summary>
        public virtual DataTable GetLookUpData(string column, string filter)
        {
            // Selects the secondary key column twice, as id and display value; a non-empty filter
            // is appended as a where clause.
            return aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLReader(string.Format("select {0}, {0} from {1} " + (filter == "" ? "" : " where " + filter), SecondaryKeyName, TableName));
        }

        public virtual string QueryTableName(int databaseId, bool useTableInsteadView)
        {
            // With the flag set, a name starting with lowercase "v_" maps to its "i_" table, so
            // "v_otc_last" becomes "i_otc_last"; otherwise TableName is returned.
            return TableName.StartsWith("v_") && useTableInsteadView ? "i_" + TableName.Substring(2) : $"{TableName}";
        }

        /// <summary>
        /// A public field that only GetDataForIX consults.
        /// </summary>
        public EventHandler<aisDatatableDriverEvent> BeforeGetData;

    }

    /// <summary>
    /// Display driver for I_DEF_DESCR.C_DEFPARAM.
    /// </summary>
    public class ais7DataColumnDriver_I_DEF_DESCR_C_DEFPARAM: ais7DataColumnDriver
    {
        public override Type ResultValueType
        {
            get
            {
                return typeof(string);
            }
        }

        public override object Convert(object source)
        {
            // A short value is rendered by creating an instance of a type located by name through
            // aisAppCoordinator, passing the value to its constructor, and taking that instance's
            // ToString; any other value uses its own ToString.
            if (source is short)
            {
                Type t=AisModuleCore.aisAppCoordinator.GetType( "Ais7IssoManagement.DefectTree.ais7DefectParamValue");
                return Activator.CreateInstance(t, new object[] { source }).ToString();
            }
            return source.ToString();
        }
    }

    public class ais7DataColumnDriver_I_DEFECT_C_DEFECT : ais7DataColumnDriver
    {
        /// <summary>
        /// Declares the reference used in views: c_defect points to s_defect.c_defect, with cascade
        /// on both actions.
        /// </summary>
        public override ais7DbReference ViewReference { get { return new ais7DbReference(null, "", "c_defect", "s_defect", "c_defect", ais7DbReferenceCType.Cascade, ais7DbReferenceCType.Cascade); } }

    }

    public class ais7DataColumnDriver_V_ISSO_OTC_EXP: ais7DataColumnDriver
    {
        public override string DistinctValuesQuery
        {
	        // Supplies the code-to-name pairs offered as distinct values for this column.
	        get { return "select c_otc_exp, n_otc_exp from s_otc_exp"; }
        }

        public override Type ResultValueType
        {
	        get { return typeof(string); }
        }

        public override object Convert(object source)
        {
            // A numeric string is resolved to its s_otc_exp name; a non-numeric string falls
            // through to the base conversion.
            if (source is string)
            {
                int  t;
                if (Int32.TryParse(source.ToString(),out t))
                    return aisAppCoordinator.Instance.GetModule<Iais7Database>().GetReferanceTableValue("s_otc_exp",t );
            }                
            if (source is short || source is int)
                return aisAppCoordinator.Instance.GetModule<Iais7Database>().GetReferanceTableValue("s_otc_exp", System.Convert.ToInt16(source));
            return base.Convert(source);
        }
    }

    public class ais7DataColumnDriver_V_ISSO_W_ISSO: ais7DataColumnDriver
    {
        public override object Convert(object source)
        {
            // Database null is shown as an empty string.
            if (source == DBNull.Value)
                return "";
            int i = 0;
            // Only a numeric string or a boxed int gives a value; any other type, or unparsable
            // text, becomes 0 and shows "0+000".
            if (source is string)
                Int32.TryParse(source.ToString(), out i);
            else
                i = source is int ? (int)source : 0;
            // Shows the upper 16 bits, then "+", then the lower 16 bits padded to three digits:
            // 655365 (0x000A0005) gives "10+005".
            return string.Format("{0}+{1}", i >> 16, (i & 0x0000FFFF).ToString("000"));
        }

        public override Type ResultValueType
        {
            get
            {
                return typeof(string);
            }
        }
    }

    /// <summary>
    /// Reuses the W_ISSO formatting for the I_ISSO table; the two classes below do the same for
    /// I_META_SOURCE and V_META_SOURCE.
    /// </summary>
    public class ais7DataColumnDriver_I_ISSO_W_ISSO : ais7DataColumnDriver_V_ISSO_W_ISSO
    {
    }

    public class ais7DataColumnDriver_I_META_SOURCE_W_ISSO : ais7DataColumnDriver_V_ISSO_W_ISSO
    {
    }

    public class ais7DataColumnDriver_V_META_SOURCE_W_ISSO : ais7DataColumnDriver_V_ISSO_W_ISSO
    {
    }

    public class ais7DbCD_PlanInfo : ais7DataColumnDriver
    {
        public override Type ResultValueType
        {
            get { return typeof(string); }
        }

        public override object Convert(object source)
        {
            if (source is string)
            {
                // Keeps, for each comma-separated item, the trimmed text before its first ';':
                // "a;1, b;2" gives "a, b". Non-string input, including database null, returns
                // null.
                string[] s = source.ToString().Split(',').ToList().ConvertAll(i => i.Trim().Split(';').First()).ToArray();
                return string.Join(", ", s);
            }
            return null;
        }
    }

    public class ais7DbCD_Double : ais7DataColumnDriver
    {
        public override Type ResultValueType
        {
            get { return typeof(string); }
        }

        /// <summary>
        /// The numeric format, "F2" unless the constructor is given a non-empty one.
        /// </summary>
        private string format = "F2";
        public ais7DbCD_Double()
        {

        }

        public ais7DbCD_Double(string format)
        {
            this.format = string.IsNullOrEmpty(format) ? "F2" : format;
        }

        public override object Convert(object source)
        {
            // Dispatches on the full type name; float, double and decimal use the format under the
            // current culture (3.14159 gives "3.14"), any other value uses its ToString, and null
            // stays null.
            switch (source?.GetType().ToString())
            {
                case "System.Single":
                    {
                        return ((float)source).ToString(format);
                    }
                case "System.Double":
                    {
                        return ((double)source).ToString(format);
                    }
                case "System.Decimal":
                    {
                        return ((decimal)source).ToString(format);
                    }
                default:
                    {
                        return source?.ToString();
                    }
            }
        }
    }

    public class ais7DbCD_PortalUser : ais7DataColumnDriver
    {
        public override Type ResultValueType
        {
            get { return typeof(string); }
        }
        /// <summary>
        /// Tries, in order, an int id, a Guid, text that parses as an int and text that parses as a
        /// Guid against the portal module's isso user lookups; anything else, or any exception
        /// (written to the console), gives null.
        /// </summary>
        private string fromAisIsso(object source)
        {
            try
            {
                Iais7PortalIntegration imod = aisAppCoordinator.Instance.GetModule<Iais7PortalIntegration>();
                if (source is int)
                    return imod.IssoUserInfo((int)source);
                if (source is Guid)
                    return imod.IssoUserInfoByGuid((Guid)source);
                int i;
                if (Int32.TryParse(source.ToString(), out i))
                    return imod.IssoUserInfo(i);
                Guid gg;
                if (Guid.TryParse(source.ToString(), out gg))
                    return imod.IssoUserInfoByGuid(gg);
                return null;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return null;
            }
        }

        private object convert(object source)
        {
            // The default name is returned whenever a lookup fails quietly.
            string res = ais7PortalUserInfo.DefName;
            object s;
            //Исключение - если идет нумерация в ссылочном поле показывается номер записи, а не строка. Если строку брать от name,
            //то она обновляется динамически. В случае ссылок этого не произойдет. Приходилось их обновлять отдельно.
            //Этот вариант более рабочий
            if (source is int)
            {
                Iais7PortalIntegration imod = aisAppCoordinator.Instance.GetModule<Iais7PortalIntegration>();
                if (imod != null)
                {
                    try
                    {
                        // A lookup error is swallowed and leaves res at the default name.
                        res = imod.PortalUserInfo((int)source).ToString();
                    }
                    catch { }


                }
                // The isso lookup is tried only when res is null after the portal lookup.
                if (res == null)
                {
                    string bs = fromAisIsso(source);
                    if (bs != null)
                        return bs;
                }
                return res;
            }


            // A "PortalUser:<n>" string is looked up by n; when the module exists, its result or
            // the default name is returned without further fallback.
            if ((source is string)&&(source.ToString().StartsWith("PortalUser:")))
            {
                Iais7PortalIntegration imod = aisAppCoordinator.Instance.GetModule<Iais7PortalIntegration>();
                if (imod != null)
                {
                    try
                    {
                        int i = System.Convert.ToInt32(source.ToString().Replace("PortalUser:", ""));
                        res = imod.PortalUserInfo(i).ToString();
                    }
                    catch { }
                    return res;
                }
            }
            // Other values go to the isso lookups, and if those fail the base conversion receives
            // the value as a string ("" for null).
            s = fromAisIsso(source);
            return s == null ? base.Convert((source != null) ? source.ToString() : "") : s;
        }
        /// <summary>
        /// Static, so it is shared by this class and all its subclasses; keys compare with object
        /// equality, so a boxed 5 and "5" are separate entries. No code here removes entries.
        /// </summary>
        private static Dictionary<object, object> cache = new Dictionary<object, object>();

        public override object Convert(object source)
        {
            // Null is converted directly because a Dictionary cannot hold a null key.
            if (source == null)
                return convert(source);
            lock(cache)
            {
                if (cache.ContainsKey(source))
                    return cache[source];
            }
            // The conversion runs outside the lock, so two threads may compute the same key; the
            // later write replaces the earlier one.
            object res=convert(source);
            lock(cache)
            {
                cache[source] = res;
            }
            return res;
        }

        
    }
    /// <summary>
    /// Binds the portal-user display to these specific table columns by name; the five classes
    /// below do the same.
    /// </summary>
    public class ais7DataColumnDriver_I_OTC_NAME_EXP : ais7DbCD_PortalUser
    {

    }

    public class ais7DataColumnDriver_V_OTC_LAST_NAME_EXP : ais7DbCD_PortalUser
    {

    }
    public class ais7DataColumnDriver_I_CHECKPOINT_NAME_EXP : ais7DbCD_PortalUser
    {

    }

    public class ais7DataColumnDriver_V_RATING_CURATOR : ais7DbCD_PortalUser
    {

    }

    public class ais7DataColumnDriver_fn_Rating_CURATOR : ais7DbCD_PortalUser
    {

    }
    public class ais7DataColumnDriver_I_CHANGES_PORTALUSER : ais7DbCD_PortalUser
    {

    }

    public class ais7DbCD_Kor : ais7DataColumnDriver
    {
        /// <summary>
        /// Static cache of key id to display text, shared by every KOR column driver.
        /// </summary>
        private static Dictionary<long, string> cache = new Dictionary<long, string>();

        public override Type ResultValueType
        {
            get { return typeof(string); }
        }

        public override object Convert(object source)
        {
            // Only an Int64 key id is resolved: Iais7SenseLock maps it to an organisation, and -1
            // gives the placeholder text. Results are cached by id; other values fall to the base
            // conversion as a string.
            if (source is long)
            {
                if (cache.ContainsKey((long)source))
                    return cache[(long)source];
                int corg = AisModuleCore.aisAppCoordinator.Instance.GetModule<Iais7SenseLock>().GetOrgByKeyID((long)source);
                string res = corg == -1 ? "[не определена]" : aisAppCoordinator.Instance.GetModule<Iais7Database>().GetReferenceTableValue("S_SORG", corg, ais7DataTableDriver.Create("S_SORG").valueColumn);
                cache.Add((long)source, res);
                return res;
            }
            return base.Convert((source != null) ? source.ToString() : "");
        }
    }

    /// <summary>
    /// Applies the KOR conversion to these table columns; the three classes below do the same.
    /// </summary>
    public class ais7DataColumnDriver_I_CHECKPOINT_KOR : ais7DbCD_Kor
    {
    }

    public class ais7DataColumnDriver_I_OTC_KOR : ais7DbCD_Kor
    {
    }

    public class ais7DataColumnDriver_V_OTC_LAST_KOR : ais7DbCD_Kor
    {
    }
    public class ais7DataColumnDriver_V_RATING_KOR : ais7DbCD_Kor
    {
    }

    public class ais7DataColumnDriver_I_DEFECT_C_GR_CONSTR: ais7DataColumnDriver
    {
        public override ais7DbReference ViewReference
        {
            // In views c_gr_constr refers to s_gr_constr.c_gr_constr, with cascade on both
            // actions.
            get { return new ais7DbReference(null, "", "c_gr_constr", "s_gr_constr", "c_gr_constr", ais7DbReferenceCType.Cascade, ais7DbReferenceCType.Cascade); }
        }

    }

    public class ais7DataTableDriver_I_CHECKPOINT : ais7DataTableDriver
    {
        public override bool ExportImport4EachIsso
        {
            get { return true; }
        }

        public override ais7BinaryDataInfo[] BinaryData
        {
            // The DATA column holds generic binary data; PZ holds a document whose file type is
            // stored in FILETYPE.
            get { return new ais7BinaryDataInfo[] { new ais7BinaryDataInfo() { Column = "DATA", DataType = ais7BinaryDataType.Other }, new ais7BinaryDataInfo() { Column = "PZ", DataType = ais7BinaryDataType.Document, ExtColumn = "FILETYPE" } }; }
        }

        public override string[] FixedExportImportColumns
        {
            get { return new [] { "H1", "H2", "H3" }; }
        }
    }

    public class ais7DataTableDriver_I_DEFECT : ais7DataTableDriver
    {
        /// <summary>
        /// Both the id and the display value use the second column.
        /// </summary>
        public ais7DataTableDriver_I_DEFECT()
        {
            idColumn = 1;
            valueColumn = 1;            
        }

        /// <summary>
        /// Для уникальной идентификации выбранного значения в комбо. Если поле не задано, то по умолчанию N
        /// </summary>
        public override string SecondaryKeyName
        {
            // Selections in I_DEFECT combos are identified by N_DEF instead of N.
            get { return "N_DEF"; }
        }
    }

    /// <summary>
    /// Inherits everything except its name, which becomes "I_DEFECT_USER", so the I_DEFECT special
    /// case in GetFullSql does not apply to it.
    /// </summary>
    public class ais7DataTableDriver_I_DEFECT_USER : ais7DataTableDriver_I_DEFECT
    {
    }
    /// <summary>
    /// таблица конструкций - используется нет ссылки
    /// </summary>
    public class ais7DataTableDriver_I_D_SH : ais7DataTableDriver
    {
        /// <summary>
        /// Index 1 points at the second "n" of the custom select below.
        /// </summary>
        public ais7DataTableDriver_I_D_SH()
        {
            idColumn = 1;
            valueColumn = 1;
        }

        public override aisSQL GetSql()
        {
            // A non-default query, so getData executes it instead of loading the table.
            return new aisSQL() { select = "n, n", from = "i_d_sh", order="1" };
        }
    }

    public class ais7DataTableDriver_I_META : ais7DataTableDriver
    {
        public override string QueryTableName(int databaseId, bool useTableInsteadView)
        {
            // Always queries v_meta, whatever the database id or flag.
            return "v_meta";
        }
    }
    /// <summary>
    /// Inherits the v_meta query; its TableName is "V_META".
    /// </summary>
    public class ais7DataTableDriver_V_META : ais7DataTableDriver_I_META
    {
        public ais7DataTableDriver_V_META()
        {
        }
    }


    public class ais7DataTableDriver_I_RATING_FOTO : ais7DataTableDriver
    {
        public override bool ExportImport4EachIsso
        {
            // Exported and imported one isso at a time, with its FOTO column treated as an image.
            get { return true; }
        }

        public override ais7BinaryDataInfo[] BinaryData
        {
            get { return new ais7BinaryDataInfo[] { new ais7BinaryDataInfo() { Column = "FOTO", DataType = ais7BinaryDataType.Image } }; }
        }
    }

    public class ais7DataTableDriver_I_FOTO : ais7DataTableDriver
    {
        public override bool ExportImport4EachIsso
        {
            get { return true; }
        }

        public override string[] FixedExportImportColumns
        {
            get { return new [] { "ORD" }; }
        }

        public override ais7BinaryDataInfo[] BinaryData
        {
            get { return new ais7BinaryDataInfo[] { new ais7BinaryDataInfo() { Column = "FOTO", DataType = ais7BinaryDataType.Image } }; }
        }

        /// <summary>
        /// After an import, preview is set to null for the imported isso codes. It uses fresh
        /// settings that keep only the KeyID, skip triggers and have an 18000 execution timeout,
        /// then calls the base hook.
        /// </summary>
        public override void PostImportOperation(aisDbSettings settings, int[] iList)
        {
            aisDbSettings dbst = new aisDbSettings() { KeyID = settings.KeyID };
            dbst.SkipTriggers = 1;
            dbst.ExecuteTimeout = 18000;

            AisModuleCore.aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQL(dbst,
                "update i_foto set preview = null where c_isso in (" + string.Join(",", iList.Select(i => i.ToString())) + ")");

            base.PostImportOperation(settings, iList);
        }
    }

    public class ais7DataTableDriver_I_FOTO_DEF : ais7DataTableDriver
    {
        /// <summary>
        /// Per-isso export with FOTO as an image; the _USER subclass below inherits this unchanged.
        /// </summary>
        public override bool ExportImport4EachIsso
        {
            get { return true; }
        }

        public override ais7BinaryDataInfo[] BinaryData
        {
            get { return new ais7BinaryDataInfo[] { new ais7BinaryDataInfo() { Column = "FOTO", DataType = ais7BinaryDataType.Image } }; }
        }
    }

    public class ais7DataTableDriver_I_FOTO_DEF_USER : ais7DataTableDriver_I_FOTO_DEF
    {
    }

    /// <summary>
    /// для работы с кодом ИССО - представление формируется путем соединения с сенсором. Для рассчета таблицы таким образом
    /// не треб.
    /// </summary>
    public class ais7DataTableDriver_I_ISSO : ais7DataTableDriver
    {
        /// <summary>
        /// Both the id and the value use column 0, c_isso, which the query below selects twice.
        /// </summary>
        public ais7DataTableDriver_I_ISSO()
        {
            idColumn = 0;
            valueColumn = 0;
        }

        /// <summary>
        /// в запросе не треб соединенение и нет необходимости брать значения из таблиц идет чистый запрос
        /// </summary>
        public override aisSQL GetSql()
        {
            return new aisSQL() { select = "c_isso, c_isso", from = "i_isso", order = "1" };
        }

        public override string QueryTableName(int databaseId, bool useTableInsteadView)
        {
            // With the flag set the physical i_isso table is used; otherwise the function
            // fn_isso_ex is called with the database id.
            return useTableInsteadView ? "i_isso" : $"fn_isso_ex({databaseId}, null)";
        }

    }

    /// <summary>
    /// Same behaviour as I_ISSO, including the QueryTableName override, with TableName "V_ISSO".
    /// </summary>
    public class ais7DataTableDriver_V_ISSO : ais7DataTableDriver_I_ISSO
    {
    }    

}
