/*
 * Runs a PostgreSQL database module over Npgsql. It opens connections with retries and an optional
 * temporary session table, and loads information_schema metadata during initialization. It offers
 * non-query, scalar, reader, insert, update and transactional helpers; most of them open their own
 * connection through connection() and close it afterwards. When settings carry a user id, query
 * text first passes through prepareSQL, which rewrites V_ISSO/I_ISSO references into a
 * role-filtered WITH clause cached per user in roleCache under roleCacheLock. The module also
 * orders tables by their Depends lists, undoes recorded history rows, and fetches extended
 * security parameters from a remote host, storing them as XML in sys_param.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Ais7Database.WCF;
using AisSysUtils;
using AisDatabaseCore;
using AisModuleCore;
using AisLog;
using System.Threading;
using Npgsql;
using NpgsqlTypes;
using Ais7PortalIntegration;
using System.ServiceModel.Dispatcher;
using Ais7Database.Drivers;
using System.Diagnostics;
using System.Linq;
using LannoVan;
using AisConfig;
using IAis7Connect;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.ServiceModel.Security;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using System.ServiceModel.Configuration;

namespace Ais7Database
{
	public partial class ais7Database:IaisServerModule,Iais7Database,Iais7DatabaseAtServer
	{
        /// <summary>
        /// Pairs a key id with the extended-parameter text so both can be stored as one XML value
        /// in sys_param; XmlSerializer needs the parameterless constructor and the public
        /// read/write properties.
        /// </summary>
        public class ExtendedParametersXML { 
            public ExtendedParametersXML() { }
            public ExtendedParametersXML(long keyId, string extValue) { this.keyId = keyId; this.extValue = extValue; }
            public long keyId { get; set; }
            public string extValue { get; set; }
            /// <summary>
            /// Any serialization failure is swallowed and "" is returned, so a caller writing the
            /// result to the database stores an empty value rather than seeing an exception.
            /// </summary>
            public string ToXml() { 
                try {
                    XmlSerializer ser = new XmlSerializer(typeof(ExtendedParametersXML));
                    StringWriter sw = new StringWriter();
                    ser.Serialize(sw, this);
                    return sw.ToString();
                } catch { return ""; }
            }
            /// <summary>
            /// Returns null for malformed or empty XML instead of throwing; callers must null-check
            /// before reading keyId.
            /// </summary>
            public static ExtendedParametersXML FromXml(string xmlText) {
                try {
                    StringReader sr = new StringReader(xmlText);
                    XmlSerializer ser = new XmlSerializer(typeof(ExtendedParametersXML));
                    return ser.Deserialize(sr) as ExtendedParametersXML;
                } catch { return null; }
            }
        }
        /// <summary>
        /// Reads appType for the current database id from sys_database. The value is parsed into
        /// aisApplicationType only when it is a non-null string naming an enum member. No row
        /// (null), SQL NULL (DBNull), a non-string value or any query or parse exception all fall
        /// back to the coordinator's AppType.
        /// </summary>
        public static aisApplicationType AppTypeEx
        {
            get {
                    try {
                        object val = aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLScalar("select appType from sys_database where c_database=" + aisAppCoordinator.Instance.DatabaseId);
                        if (val != DBNull.Value && val is string) return (aisApplicationType)Enum.Parse(typeof(aisApplicationType), val.ToString()); 
                    }
                    catch { }
            return aisAppCoordinator.Instance.AppType;
            }
        }
        /// <summary>
        /// Dropping the entry makes the next prepareSQL call for this user recompute the role
        /// filter from the database; removing a user that is not cached is a no-op.
        /// </summary>
        public void ClearUserCache(string user)
        {
            lock (roleCacheLock)
            {
                roleCache.Remove(user);
            }
        }

        #region Свойства, методы БД-сервера

        /// <summary>
        /// Takes the first "Database=...;" segment, splits on '=', and trims spaces and the
        /// semicolon from the last part. For "Host=h;Database=ais;Port=1" the match is
        /// "Database=ais;", which yields "ais". With no match, Value is "", so the result is "".
        /// The pattern is case-sensitive, so "database=" is not found.
        /// </summary>
        public string DbName
        {
            get
            {
                Regex r = new Regex(@"Database=[^;]+;?");
                string sDb = (r.Match(string.IsNullOrEmpty(connectString) ? "" : connectString).Value.Split('=')).Last().Trim(new char[] { ' ', ';' });
                return sDb;
            }
        }
        /// <summary>
        /// Unlike DbName, this pattern needs a trailing ';'. "Host=srv;Database=x" yields "srv",
        /// but a Host segment placed last without a semicolon yields "".
        /// </summary>
        public string DbHost
        {
            get {
                Regex r = new Regex(@"Host=[^;]+;");
                string sDb = r.Match(string.IsNullOrEmpty(connectString) ? "" : connectString).Value.Split('=').Last().Trim(new char[] { ' ', ';' }); 
                return sDb;
            }
        }

        /// <summary>
        /// Получить значение атрибута ссылочной таблицы по идентификатору
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="id"></param>
        /// <param name="columnN"></param>
        /// <returns></returns>
        public string GetReferenceTableValue(string tableName, int id, int columnN)
        {
            // Loads the whole table through GetTable with an empty filter and treats its first
            // column as the key. A value comes back only when exactly one row matches; zero or
            // several matches give "". columnN is a zero-based column index.
            DataTable table = GetTable(tableName, "");
            DataRow[] rows = table.Select(table.Columns[0].ColumnName + "=" + id);
            if (rows.Length == 1) return rows[0][columnN].ToString();
			else return "";
        }
        /// <summary>
        /// [Устарело] Используйте GetReferenceTableValue
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetReferanceTableValue(string tableName, int id)
        {
            // Column 1 is the column right after the key column.
            return GetReferenceTableValue(tableName, id, 1);
        }

        /// <summary>
        /// Builds multi-row insert statements and runs them all in one transaction, so either every
        /// pair is written or none is.
        /// </summary>
        public static void InsertIntoSysImportExport(Guid id, int[] issoList)
        {
            List<string> s = new List<string>();
            // Duplicates are removed first. Each group from aisExtensions.Split becomes one
            // statement; for ids [5,5,7] and operation key G the text is "insert into
            // SYS_IMPORTEXPORT (OPERATION_KEY, C_ISSO) values ('G', 5), ('G', 7)".
            foreach (int[] h in aisExtensions.Split(issoList.Distinct().ToArray(), 100))
                s.Add("insert into SYS_IMPORTEXPORT (OPERATION_KEY, C_ISSO) values " +
                    String.Join(", ", new List<int>(h).ConvertAll(ii => String.Format("('{0}', {1})", id.ToString(), ii)).ToArray()));
            Iais7Database db = aisAppCoordinator.Instance.GetModule<Iais7Database>();
            // Goes through the coordinator's registered module rather than any particular
            // instance, which is why this method can be static.
            db.ExecSQLTransaction(s);
        }

        /// <summary>
        /// SQL NULL becomes "" instead of the exception GetString would throw, so an empty string
        /// and NULL cannot be told apart.
        /// </summary>
        public static string readerStr(NpgsqlDataReader reader, int ord)
        {
            if (reader.IsDBNull(ord)) return "";
            else return reader.GetString(ord);
        }
        /// <summary>
        /// SQL NULL maps to 0, which is indistinguishable from a stored zero; readerInt16 below
        /// follows the same rule.
        /// </summary>
        public static int readerInt32(OleDbDataReader reader, int ord)
        {
            if (reader.IsDBNull(ord)) return 0;
            else return reader.GetInt32(ord);
        }
        public static Int16 readerInt16(OleDbDataReader reader, int ord)
        {
            if (reader.IsDBNull(ord)) return 0;
            else return reader.GetInt16(ord);
        }

        #endregion

        #region Свойства БД

        /// <summary>
        /// Все таблицы
        /// </summary>
        public IEnumerable<ais7DbTable> AllTables
        {
            // The exact runtime type comparison keeps only plain ais7DbTable instances; objects of
            // any derived type in Tables are left out.
            get { return Tables.Values.Where(i => i.GetType() == typeof(ais7DbTable)); }
        }

        /// <summary>
        /// Таблицы в порядке создания
        /// </summary>
        public IEnumerable<ais7DbTable> AllTablesInCreateOrder
        {
            // Reorders the list so that each table sits after the last table named in its Depends
            // list. A table whose furthest known dependency lies later is removed and reinserted
            // at that index; because the removal shifts later items left by one, it lands just
            // after that dependency. i is not advanced after a move, so the item now at i is
            // checked next. For [A,B] with A depending on B: A moves, giving [B,A]; then B has no
            // deps (i=1) and A's dep is at 0 (i=2), which ends the loop.
            get
            {
                List<ais7DbTable> result = AllTables.ToList();
                int i = 0;
                while (i < result.Count)
                {
                    ais7DbTable obj = result[i];
                    List<string> refs = obj.Depends;
                    if (refs.Count > 0)
                    {
                        // Names are matched case-insensitively. A name with no table in the list
                        // gives index -1, which can never exceed i, so unknown dependencies are
                        // ignored.
                        List<int> depsIndex = refs.Select(ii => result.FindIndex(I => I.Name.Equals(ii, StringComparison.InvariantCultureIgnoreCase))).ToList();
                        // The cycle check is what ends the loop for mutual dependencies. If the
                        // dependency itself reaches obj through Depends, obj stays put; otherwise
                        // A and B would swap places forever.
                        if (depsIndex.Max() > i && !dependsOnTable(result[depsIndex.Max()], obj, result, new HashSet<ais7DbTable>()))
                        {
                            result.Remove(obj);
                            // Reinserting at the old maximum index is correct only because Remove
                            // happened first and the dependency index shifted down by one.
                            result.Insert(depsIndex.Max(), obj);
                        }

                        else i++;
                    }
                    else i++;
                }
                return result;
            }
        }

        /// <summary>
        /// Depth-first search through Depends names that reports whether target can be reached from
        /// `from`. The shared seen set stops revisits, so cyclic graphs terminate.
        /// </summary>
        private static bool dependsOnTable(ais7DbTable from, ais7DbTable target, List<ais7DbTable> all, HashSet<ais7DbTable> seen)
        {
            // HashSet.Add returns false for a table already visited on this search, and that
            // branch is then reported as not reaching the target.
            if (!seen.Add(from)) return false;
            foreach (string dep in from.Depends)
            {
                ais7DbTable t = all.Find(I => I.Name.Equals(dep, StringComparison.InvariantCultureIgnoreCase));
                // Unresolvable names are skipped. The search succeeds either on a direct match or
                // on a match found deeper through that dependency.
                if (t != null && (t == target || dependsOnTable(t, target, all, seen))) return true;
            }
            return false;
        }

        /// <summary>
        /// Объекты БД
        /// </summary>
        public Dictionary<ais7DbObjectName, ais7DbObject> DbObjects
        {
            get;
            protected set;
        } = new Dictionary<ais7DbObjectName, ais7DbObject>(new ais7DbObjectName.Comparer());

        /// <summary>
        /// Kept alongside DbObjects under the same comparer. The indexer reads DbObjects while
        /// GetTable, UpdateData and InitDepends read Tables, so removals (as in
        /// ApplyExtendedParameters) must touch both to stay consistent.
        /// </summary>
        protected internal Dictionary<ais7DbObjectName, ais7DbTable> Tables
        {
            get;
            protected set;
        } = new Dictionary<ais7DbObjectName, ais7DbTable>(new ais7DbObjectName.Comparer());

        /// <summary>
        /// Metadata tables exposed to the rest of the module; DESCRIPTIONS is what tableDesc
        /// searches for table-level descriptions.
        /// </summary>
        protected internal DataTable S_GR_CONSTR { get; protected set; }
		protected internal DataTable SYS_VIEWS { get; protected set; }
		protected internal DataTable SYS_VIEWINFO { get; protected set; }
		protected internal DataTable DESCRIPTIONS { get; protected set; }
		protected internal DataTable Advanced { get; protected set; }
		#endregion

		/// <summary>
		/// Filled by GetConnection when initSchema is true. In these tables, names outside the
		/// public schema take the form "schema.table".
		/// </summary>
		internal DataTable dbTables { get; set; }
		internal DataTable dbColumns { get; set; }
		internal DataTable dbDataTypes { get; set; }
		internal DataTable dbPrimaryKeys { get; set; }
		internal DataTable dbForeignKeys { get; set; }
		internal DataTable dbIdentity { get; set; }

		/// <summary>
		/// Set once by a constructor and read by connection(), DbName and DbHost; null leaves
		/// DbName and DbHost returning "".
		/// </summary>
		private string connectString = null;
		/// <summary>
		/// triggersThread sets this to true on every exit path, including the early returns and the
		/// error path.
		/// </summary>
		private bool triggersInitComplete = false;

		/// <summary>
		/// Конструктор по умолчанию, строка подключения берется из параметров ais.config
		/// </summary>
		public ais7Database()
		{
			// Stays false until set elsewhere; triggersThread polls it before touching triggers.
			InitComplete = false;
			connectString = aisDatabaseConfig.ConnectionFromConfig(aisDatabaseConfig.DatabaseType.Main);
        }

        public ais7Database(aisDatabaseConfig.DatabaseType dbType)
        {
            InitComplete = false;
            connectString = aisDatabaseConfig.ConnectionFromConfig(dbType);
        }

        /// <summary>
        /// Установить параметра БД в конструкторе, строка подключения берется ir параметров ais.config
        /// </summary>
        /// <param name="dbname"></param>
        public ais7Database(string dbname)
		{
			InitComplete = false;
			connectString = aisDatabaseConfig.ConnectionFromConfig(dbname);
		}

		/// <summary>
		/// Для FromConnectionString()
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="i"></param>
		private ais7Database(string connection, int i)
		{
			// The unused int parameter only separates this overload from ais7Database(string),
			// which looks its string up in the config instead of using it as a connection string.
			InitComplete = false;
			connectString = connection;
		}

		/// <summary>
		/// The only public way to build an instance from a raw connection string rather than a
		/// config entry.
		/// </summary>
		public static ais7Database FromConnectionString(string connectString)
		{
			ais7Database result = new ais7Database(connectString, 1);
			return result;
		}

		public string connectStr()
		{
			return connectString;
		}

		/// <summary>
		/// Returns an open connection that the caller owns and must close. Opening is tried up to
		/// 10 times with a 60-second sleep after each failure, so a dead server blocks for roughly
		/// nine minutes before the tenth exception propagates.
		/// </summary>
		protected virtual NpgsqlConnection connection(aisDbSettings settings)
		{
			NpgsqlConnection connect = new NpgsqlConnection(connectString);
			// The counter is incremented inside the log message, so the first failure logs attempt
			// 1 and the tenth triggers the rethrow.
			Int16 i = 0;
		    while (i < 10)
		    {
		        try
		        {
                    connect.Open();
                }
		        catch (Exception ex)
		        {
		            // Any "password=..." segment is masked case-insensitively before logging, up
		            // to the next semicolon.
		            string safeConnectString = Regex.Replace(connectString ?? "", @"(?i)password\s*=[^;]*", "Password=***");
		            aisLogger.Write(string.Format(@"Попытка подключения {0} неудачна: {1}. ConnectStr: {2}. Stack: {3}. Ожидание 1мин.", ++i, ex.Message, safeConnectString, ex.StackTrace), aisLogItemType.Error);
		            // A bare throw keeps the original exception and its stack for the caller.
		            if (i >= 10) throw;
		            Thread.Sleep(60000);
		            continue;
		        }
		        // Reached only after a successful Open, so the loop ends at the first success.
		        break;
		    }
            // A null settings value is replaced with defaults carrying the current key id, so the
            // session table can still be created for callers that pass nothing.
            if (settings == null) settings = new aisDbSettings { KeyID = ais7SenseLockGetKeyIDEx.KeyID };
			string insertString = settings?.InsertSqlText ;
			if (insertString != null)
			{
				var cmd = connect.CreateCommand();
				// Dropping first lets this run on a connection that already has a session table;
				// the table is temporary, so it lives only as long as the database session. The
				// value text from InsertSqlText is appended verbatim as the VALUES list.
				cmd.CommandText = @"drop table if exists session; CREATE TEMPORARY TABLE session
                                (
                                    id integer NOT NULL PRIMARY KEY,
                                    value character varying(100)
                                ); 
                                insert into session values " + insertString + ";";
				// If filling the session table fails, the just-opened connection is closed before
				// rethrowing, so the caller never receives a half-initialized connection.
				try
				{
					cmd.ExecuteNonQuery();
				}
				catch
				{
					connect.Close();
					throw;
				}
            }
			return connect;
		}
		/// <summary>
		/// Opens the connection and, when initSchema is true, also refreshes the db* metadata
		/// tables. Those queries go through ExecSQLReader, which uses its own connections, so the
		/// returned connection is not involved.
		/// </summary>
		public virtual NpgsqlConnection GetConnection(aisDbSettings settings = null, bool initSchema = false)
		{
			NpgsqlConnection connect = connection(settings);
			if (initSchema)
			{
				// Only base tables are taken, excluding the PostgreSQL system schemas.
				dbTables = ExecSQLReader("select * from information_schema.tables where table_type = 'BASE TABLE' and table_schema not in('pg_catalog', 'information_schema')");
				// Column rows carry the same schema-qualified TABLE_NAME form so they can be
				// matched with dbTables and the key tables.
				dbColumns = ExecSQLReader(@"select column_name, data_type, ordinal_position,CHARACTER_MAXIMUM_LENGTH,
                                    case when table_schema = 'public' then (table_name) else table_schema || '.' || table_name end as TABLE_NAME, 
									COLUMN_DEFAULT, IS_NULLABLE from information_schema.columns");
				dbPrimaryKeys = ExecSQLReader(@"select case when Constraints.TABLE_SCHEMA = 'public' then (Constraints.TABLE_NAME) else Constraints.TABLE_SCHEMA || '.' || Constraints.TABLE_NAME end as TABLE_NAME, 
                                        COLUMN_NAME, ORDINAL_POSITION 
										 from information_schema.table_constraints AS Constraints
										inner join information_schema.key_column_usage AS Keys 
										ON Constraints.CONSTRAINT_CATALOG = Keys.CONSTRAINT_CATALOG AND 
                                        Constraints.CONSTRAINT_SCHEMA = Keys.CONSTRAINT_SCHEMA AND 
                                        Constraints.CONSTRAINT_NAME = Keys.CONSTRAINT_NAME 
                                    WHERE CONSTRAINT_TYPE = 'PRIMARY KEY'");
				// Parent and child key columns are paired by matching the parent ordinal position
				// to the child position_in_unique_constraint, so composite foreign keys line up
				// column by column; the rows are ordered by constraint and then position.
				dbForeignKeys = ExecSQLReader(@"select case when Parent.TABLE_SCHEMA = 'public' then (Parent.TABLE_NAME) else Parent.TABLE_SCHEMA || '.' || Parent.TABLE_NAME end as PK_TABLE_NAME, 
                                        parent.column_name as PK_COLUMN_NAME, 
					                    case when Child.TABLE_SCHEMA = 'public' then(Child.TABLE_NAME) else Child.TABLE_SCHEMA || '.' || Child.TABLE_NAME end as FK_TABLE_NAME, 
                                        child.column_name as FK_COLUMN_NAME, Constraints.update_rule, Constraints.delete_rule, Constraints.constraint_name 
                                    from INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS As Constraints 
                                        left outer join INFORMATION_SCHEMA.key_column_usage AS Parent on 
                                             Constraints.UNIQUE_CONSTRAINT_CATALOG = Parent.CONSTRAINT_CATALOG AND 
                                             Constraints.UNIQUE_CONSTRAINT_SCHEMA = Parent.CONSTRAINT_SCHEMA AND 
                                             Constraints.UNIQUE_CONSTRAINT_NAME = Parent.CONSTRAINT_NAME 
                                        left outer join INFORMATION_SCHEMA.key_column_usage AS Child on 
                                             Constraints.CONSTRAINT_CATALOG = Child.CONSTRAINT_CATALOG AND 
                                             Constraints.CONSTRAINT_SCHEMA = Child.CONSTRAINT_SCHEMA AND 
                                             Constraints.CONSTRAINT_NAME = Child.CONSTRAINT_NAME 
                                    where parent.ordinal_position = child.position_in_unique_constraint
                                    order by Constraints.constraint_name, parent.ordinal_position");
				// Identity columns are collected only from the public schema, unlike the other
				// metadata queries.
				dbIdentity = ExecSQLReader(@"select case when TABLE_SCHEMA = 'public' then (TABLE_NAME) else TABLE_SCHEMA || '.' || TABLE_NAME end as TABLE_NAME, 
                                        COLUMN_NAME, identity_increment as Increment, identity_minimum as Seed 
                                    from INFORMATION_SCHEMA.COLUMNS 
                                    where TABLE_SCHEMA = 'public' and Is_Identity = 'YES'");
            }
            return connect;
        }
        /// <summary>
        /// The table-level description is the DESCRIPTIONS row for tName whose COLUMN_NAME is null;
        /// "" is returned when there is none.
        /// </summary>
        internal virtual string tableDesc(NpgsqlConnection conn, string tName)
		{
			string result = "";
			// tName is placed inside a DataTable.Select expression in single quotes, so a name
			// containing a quote changes the filter syntax.
			DataRow r = DESCRIPTIONS.Select("TABLE_NAME = '" + tName + "' and COLUMN_NAME is null").FirstOrDefault();
			if (r != null) result = r["DESCRIPTION"].ToString();
			return result;
		}

		/// <summary>
		/// Looks the name up in DbObjects through ais7DbObjectName. A missing entry, or an entry
		/// that is not an ais7DbTable, yields null.
		/// </summary>
		public ais7DbTable this[string name]
		{
			get
			{
                ais7DbObjectName ObjName = new ais7DbObjectName(name);
                if (DbObjects.ContainsKey(ObjName))
                    return DbObjects[ObjName] as ais7DbTable;
				return null;
			}
		}
		public ais7DbTable GetTableInfo(string tableName)
		{
			return this[tableName];
		}

        /// <summary>
        /// Вся необходимая инициализация произведена
        /// </summary>
        public bool InitComplete { get; protected set; }

		#region Методы добавления ссылок
		/// <summary>
		/// Recreates schema destDb and, for every entry of type Table, creates a view in that
		/// schema that selects the same columns from the table through dblink. The view's column
		/// definition list is built from each ais7DbColumn's data type and size.
		/// </summary>
		private void createDbLinks(string destDb)
		{
			NpgsqlConnection conn = connection(null);
			NpgsqlCommand cmd = conn.CreateCommand();
			try
			{
				// CASCADE drops everything already in the schema, including views from an earlier
				// run, before it is recreated empty.
				cmd.CommandText = "DROP SCHEMA IF EXISTS " + destDb + " CASCADE; CREATE SCHEMA " + destDb + ";";
				cmd.ExecuteNonQuery();
				string user = new aisDatabaseConfig(aisDatabaseConfig.DatabaseType.Main)[aisDatabaseConfig.dbConfigItem.dbUser];
				string pass = new aisDatabaseConfig(aisDatabaseConfig.DatabaseType.Main)[aisDatabaseConfig.dbConfigItem.dbPass];
				// Credentials come from the main database config each time this runs; the view
				// name and the remote table name both use the dictionary key.
				foreach (var table in Tables.Where(i => i.Value.TableType == ais7DbObjectType.Table))
				{
					string s = String.Format(@"CREATE or REPLACE VIEW {0}.{1} AS
                    SELECT*
                      FROM dblink('dbname={2} user={3} password={4}',
                                  'select {5} from {6}')
                      AS t1({7})", destDb, table.Key, destDb, user, pass, string.Join(", ", table.Value.Columns.ConvertAll(i => i.Name).ToArray()),
					 table.Key, string.Join(", ", table.Value.Columns.OfType<ais7DbColumn>().ToList().ConvertAll(i => i.Name + " " + aisDbDataTypeEnumerator.ToSqlDbText(ais7DbObject.ais7DbType.PostgreSQL, i.DataType, i.Size)).ToArray()));
					cmd.CommandText = s;
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				// The connection is closed even when one view fails, but views created before the
				// failure remain.
				conn.Close();
			}
		}
		#endregion
		/// <summary>
		/// Инициализация БД
		/// </summary>
		/// <returns></returns>
		public bool Init(bool withOutput)
		{
			// The short overload always requests extended parameters.
			return Init(withOutput, true);
		}
		/// <summary>
		/// Schema metadata loads synchronously inside GetConnection before InitDb starts. With
		/// inThread true, InitDb runs on a new thread with that connection and this method returns
		/// true at once, so the return value does not reflect the result of InitDb.
		/// </summary>
		public bool Init(bool withOutput, bool extendedParam, bool inThread = true, int commandTimeout = 300)
		{
			aisLogger.Write(String.Format("Инициализация БД. Сервер: {0}, БД:{1}", DbHost, DbName));
			// Exceptions from opening the connection or loading metadata propagate to the caller;
			// only InitDb failures can go unseen in threaded mode.
			NpgsqlConnection conn = GetConnection(initSchema: true);
			if(inThread)
				new Thread(() => InitDb(conn, extendedParam, commandTimeout)).Start();
			else
				InitDb(conn, extendedParam, commandTimeout);
			return true;
		}

        /// <summary>
        /// "-1" means there is nothing to apply. Otherwise the text is a comma-separated list of
        /// "Table.Column" or "Table.*" entries. Every V_ISSO entry is also applied to I_ISSO:
        /// "V_ISSO.NAME,T.*" becomes [V_ISSO.NAME, T.*, I_ISSO.NAME].
        /// </summary>
        private void ApplyExtendedParameters(string Extended)
        {
            if (Extended != "-1")
            {
                List<string> r = Extended.Split(',').ToList();
                r.AddRange( Extended.Split(',').ToList().Where(t => t.Split('.')[0] == "V_ISSO").Select(s => { return "I_ISSO." + s.Split('.')[1]; }).ToList());
                foreach (string objExt in r)
                {
                    if (objExt.Contains("*"))
                    {
                        // A "*" entry removes the whole object from both DbObjects and Tables. Any
                        // other entry removes the single column whose name matches exactly
                        // (case-sensitive); if no column matches, Find returns null and nothing is
                        // removed.
                        DbObjects.Remove(new ais7DbObjectName(objExt.Split('.')[0]));
                        Tables.Remove(new ais7DbObjectName(objExt.Split('.')[0]));
                    }

                    else (DbObjects[new ais7DbObjectName(objExt.Split('.')[0])] as ais7DbTable).Columns.Remove((DbObjects[new ais7DbObjectName(objExt.Split('.')[0])] as ais7DbTable).Columns.Find(t => t.Name == objExt.Split('.')[1]));
                }
                aisLogger.Write("Применение расширенных параметров безопасности завершено");
            }
            else aisLogger.Write("Расширенные параметры безопасности отсутствуют");
        }

        /// <summary>
        /// Asks the host from MasterHost/MasterPort for the extended parameters of the current key
        /// id and stores the answer as XML in sys_param row ExtSecParamId. When the remote call or
        /// the storing step throws, it falls back to whatever XML is already stored. The final
        /// block only logs the outcome.
        /// </summary>
        private void StartExtendedSecurity()
        {
            try
            {
                string HostName = aisConfig.keyValue("MasterHost");
                string Port = aisConfig.keyValue("MasterPort");
                string Extended = "";
                string ExtendedXML = "";
                ExtendedParametersXML extParams = new ExtendedParametersXML();
                // The channel is created per call, and any connection error is handled by the
                // inner catch below.
                var binding = aisBinding.GetBinding(false);
                try
                {
                    LannoVan.Iais7KeyInfo chnlr = aisBinding.Connect<Iais7KeyInfo>(binding, HostName, int.Parse(Port), typeof(Iais7KeyInfo).ToString());
                    Extended = chnlr.GetExtendedInfo(ais7SenseLockGetKeyIDEx.KeyID);
                    // A value other than "-1" is stored: a missing row is inserted, and an empty
                    // stored value is overwritten. A stored value from the same key id is updated
                    // too, while one from a different key id is kept and this result is discarded.
                    if (Extended != "-1") {
                        extParams = new ExtendedParametersXML(ais7SenseLockGetKeyIDEx.KeyID, Extended);
                        ExtendedXML = extParams.ToXml();
                        // Single quotes are doubled so the XML can sit inside the SQL string
                        // literal.
                        string sqlXML = ExtendedXML.Replace("'", "''");
                        // ExecSQLScalar returns null when no row exists, and that is what selects
                        // the insert branch.
                        if (ExecSQLScalar("select id from sys_param where id = " + ExtSecParamId) != null)
                        {
                            var val = ExecSQLScalar("select value from sys_param where id = " + ExtSecParamId).ToString();
                            if (!string.IsNullOrEmpty(val))
                            {
                                var prev = ExtendedParametersXML.FromXml(val);
                                // If the stored XML cannot be parsed, prev is null and the
                                // resulting exception sends control to the fallback catch.
                                if (prev.keyId == extParams.keyId)
                                    ExecSQL(String.Format("update sys_param set value = '{0}' where id = {1}", sqlXML, ExtSecParamId));
                                else {
                                    extParams = null;
                                    aisLogger.Write("Расширенные параметры безопасности не были применены: ключи не совпадают");
                                }
                            }
                            else ExecSQL(String.Format("update sys_param set value = '{0}' where id = {1}", sqlXML, ExtSecParamId));
                        }
                        else ExecSQL(String.Format("insert into sys_param values ({0},'{1}')", ExtSecParamId, sqlXML));
                        
                    }
                    else
                    {
                        // A "-1" answer clears the stored value, so a later offline start finds ""
                        // and applies nothing.
                        ExecSQL(String.Format("update sys_param set value = '' where id = {0}", ExtSecParamId));
                        extParams = null;
                        aisLogger.Write("Расширенные параметры безопасности отсутствуют");
                    }
                }
                
                catch {
                    // Fallback path: reads the stored XML and parses it if non-empty. A SQL NULL
                    // converts to "" through ToString, and unparsable XML leaves extParams null.
                    ExtendedXML = (ExecSQLScalar("select value from sys_param where id = " + ExtSecParamId) != null) ? ExecSQLScalar("select value from sys_param where id = " + ExtSecParamId).ToString() : "";
                    if (ExtendedXML != "") extParams = ExtendedParametersXML.FromXml(ExtendedXML);
                    else extParams = null;
                }
                // Only the stored or fetched key id is checked against the current key here; the
                // parameters are logged, not applied.
                if (extParams != null)
                {
                    if (extParams.keyId == ais7SenseLockGetKeyIDEx.KeyID)
                    {
                        if (extParams.extValue != "")
                        {
                            aisLogger.Write("Применение следующих расширенных параметров безопасности: " + extParams.extValue);
                        }
                        else aisLogger.Write("Для текущей роли нет скрывемых таблиц. Применение расширенных параметров безопасности завершено.");
                    }
                    else aisLogger.Write("Расширенные параметры безопасности не были применены: ключи не совпадают");
                }
                else aisLogger.Write("Расширенные параметры безопасности не были применены");
            } catch (Exception ex)
            {
                aisLogger.Write("Расширенные параметры безопасности не были применены: " + ex.Message, aisLogItemType.Error);
            }
        }

        /// <summary>
        /// Fixed sys_param row id shared by every read and write of the extended-security XML.
        /// </summary>
        private const int ExtSecParamId = 5;
        /// <summary>
        /// Maps a user id to its combined filter clause, where "" means no restriction. It is
        /// filled by prepareSQL and cleared per user by ClearUserCache, always under roleCacheLock.
        /// </summary>
        private Dictionary<string, string> roleCache = new Dictionary<string, string>();
        private object roleCacheLock = new object();

        /// <summary>
        /// Rebuilds triggers once initialization finishes. A key id of 0 or a true SkipDbUpdate
        /// returns early, still marking the work complete.
        /// </summary>
        private void triggersThread()
		{
            long keyId = ais7SenseLockGetKeyIDEx.KeyID;
            if (keyId == 0) {
                triggersInitComplete = true;
                return;
            }

            if (Convert.ToBoolean(aisConfig.keyValue("SkipDbUpdate")))
            {
                aisLogger.Write("Обновление структуры БД заблокировано параметром SkipDBUpdate", aisLogItemType.Warning);
                triggersInitComplete = true;
                return;
            }

            try
			{
				// The thread blocks, polling every 100 ms, until another part of the module sets
				// InitComplete.
				triggersInitComplete = false;
				while (!InitComplete) Thread.Sleep(100);
				// Triggers are rebuilt only when object_id finds v_gr_constr_main; a NULL result
				// skips the rebuild, and triggersInitComplete is still set.
				if (ExecSQLScalar("select object_id('v_gr_constr_main')") != DBNull.Value)
				{
					aisLogger.Write("Обновление триггеров запущено", aisLogItemType.Message);
					ais7DbTrigger.CreateTriggers(this, true);
					aisLogger.Write("Триггеры успешно обновлены", aisLogItemType.Message);
				}
				triggersInitComplete = true;
			}
			catch (Exception ex)
			{
				triggersInitComplete = true;
				aisLogger.Write("Ошибка при обновлении триггеров: " + ex.Message, aisLogItemType.Error);
			}
		}

		/// <summary>
		/// Реализация IaisServerModule
		/// </summary>
		/// <param name="mParams"></param>
		/// <returns></returns>
		public virtual bool Start(aisModuleParams mParams)
		{
			// Runs the threaded Init, so Start returns before InitDb completes.
			bool chk = Init(true);
			return chk;
		}
		/// <summary>
		/// Инициализировать таблицы, от которых зависит данная таблица
		/// </summary>
		public void InitDepends()
		{
			// Maps each referenced table name to the names of the tables whose references point at
			// it. For example, if B references A, the map is {A: [B]}, and A later receives [B]
			// through InitDepends.
			Dictionary<string, List<string>> dependsTables = new Dictionary<string, List<string>>();
			foreach (ais7DbTable tabl in Tables.Values)
			{
				List<ais7DbReference> FKList = tabl.References;
				foreach (ais7DbReference fk in FKList)
				{
					if (!dependsTables.ContainsKey(fk.RefTableName))
						dependsTables.Add(fk.RefTableName, new List<string>());
					dependsTables[fk.RefTableName].Add(tabl.Name);
				}
			}
			// Views are keyed by their mainSourceTable instead of their own name. Tables and views
			// with no entry in the map get no InitDepends call at all, and map keys are compared
			// case-sensitively.
			foreach (ais7DbTable tabl in Tables.Values)
				if (tabl is ais7DbView)
				{
					var mainView = (tabl as ais7DbView).mainSourceTable;
					if (mainView != null && dependsTables.ContainsKey(mainView))
						tabl.InitDepends(dependsTables[mainView]);
				}
				else if (dependsTables.ContainsKey(tabl.Name))
					tabl.InitDepends(dependsTables[tabl.Name]);
		}
		public int ExecSQL(aisDbSettings settings, string sqlText)
		{
			// 300 seconds is the default command timeout used throughout this class.
			return ExecSQL(settings, sqlText, 300);
		}
		/// <summary>
		/// Opens its own connection and closes it in finally. Failures are logged with the full
		/// exception and the SQL text, then rethrown. The result is the affected-row count from
		/// ExecuteNonQuery.
		/// </summary>
		public int ExecSQL(aisDbSettings settings, string sqlText, int commandTimeout)
		{
			int ret = -1;
			NpgsqlConnection conn = connection(settings);
			try
			{
				NpgsqlCommand com = conn.CreateCommand();
				com.CommandTimeout = commandTimeout;
				com.CommandText = sqlText;
				ret = com.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				aisLogger.Write(String.Format("Ошибка \"{0}\" при выполнении запроса: {1}", ex.ToString(), sqlText), aisLogItemType.Error);
				throw;
			}
			finally
			{
				conn.Close();
			}
			return ret;
		}
		/// <summary>
		/// Runs on the caller's connection and leaves it open, which lets Restore apply several
		/// statements over one connection it closes itself.
		/// </summary>
		public int ExecSQL(NpgsqlConnection conn, string sqlText)
		{
			int ret = -1;
			try
			{
				NpgsqlCommand com = conn.CreateCommand();
				com.CommandTimeout = 300;
				com.CommandText = sqlText;
				ret = com.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				aisLogger.Write(String.Format("Ошибка \"{0}\" при выполнении запроса: {1}", ex.ToString(), sqlText), aisLogItemType.Error);
				throw;
			}
			return ret;
		}
		/// <summary>
		/// The cast picks the settings overload; a bare null would be ambiguous with the
		/// NpgsqlConnection overload.
		/// </summary>
		public int ExecSQL(string sqlText)
		{
			return ExecSQL((aisDbSettings)null, sqlText);
		}
		/// <summary>
		/// Returns the first column of the first row: null when the query returns no rows, and
		/// DBNull when that value is SQL NULL.
		/// </summary>
		public object ExecSQLScalar(aisDbSettings settings, string sqlText)
		{
			//Преобразуем запрос в зависимости от настроек (например в случае если указан userId для проверки безопасности)
			try
			{
				// The role-based rewrite applies only when settings are given, and a rewrite error
				// is logged and rethrown before any connection is opened.
				if (settings != null)
					sqlText = prepareSQL(settings, sqlText);
			}
			catch (Exception ex)
			{
				aisLogger.Write("Ошибка prepareSQL: " + ex.ToString() + Environment.NewLine + ex.StackTrace, aisLogItemType.Error);
				throw;
			}
			NpgsqlConnection conn = connection(settings);
			object res = null;
			try
			{
				NpgsqlCommand com = conn.CreateCommand();
				com.CommandTimeout = 300;
				// ModifySQL4Settings runs after prepareSQL, so it receives the already rewritten
				// text.
				com.CommandText = ais7DataTableDriver_S.ModifySQL4Settings(settings, sqlText);
				res = com.ExecuteScalar();
			}
			finally
			{
				conn.Close();
			}
			return res;
		}
		public object ExecSQLScalar(string sqlText)
		{
			return ExecSQLScalar(null, sqlText);
		}
		/// <summary>
		/// Выполнить запрос к серверу, читаем первый столбец первого ряда
		/// </summary>
		/// <param name="sqlText">SQL-запрос</param>
		/// <returns></returns>
		public T ExecSQLScalar<T>(string sqlText)
		{
			object s = ExecSQLScalar(sqlText);
			// null and DBNull both map to default(T); anything else is converted, so a count
			// returned as Int64 can be read as int.
			return s != DBNull.Value && s != null ? (T)Convert.ChangeType(s, typeof(T)) : default(T);
		}

		/// <summary>
		/// Passes a fresh default settings object, so connection() still applies that instance's
		/// InsertSqlText.
		/// </summary>
		public bool ExecSQLTransaction(List<string> queries) => ExecSQLTransaction(new aisDbSettings(), queries);

        /// <summary>
        /// Запрос выполняется в транзакции
        /// </summary>
        /// <param name="settings">Параметры подключения, работы с курсором.</param>
        /// <param name="queries">Набор SQL-запросов</param>
        /// <returns></returns>
        public bool ExecSQLTransaction(aisDbSettings settings, List<string> queries)
		{
			#region подготовка запросов
			// An empty batch succeeds without opening a connection.
			if (queries.Count == 0) return true;
            #endregion
            // The using blocks dispose both the transaction and the connection. Any failing
            // statement rolls back the whole batch, is logged with the failing text (still in
            // CommandText), and is rethrown, so this overload either returns true or throws.
            using (NpgsqlConnection conn = connection(settings))
            using (NpgsqlTransaction tran = conn.BeginTransaction())
            {
                NpgsqlCommand cmd = conn.CreateCommand();
                cmd.Connection = conn;
                cmd.CommandTimeout = 300;
                cmd.Transaction = tran;
                try
                {
                    foreach (string query in queries)
                    {
                        cmd.CommandText = query;
                        cmd.ExecuteNonQuery();
                    }

                    tran.Commit();
                    return true;
                }
                catch (Exception Ex)
                {
                    // cmd.CommandText still holds the statement that failed, since it was assigned
                    // just before execution.
                    aisLogger.Write(String.Format("Error {0} in query \"{1}\"", Ex.Message, cmd.CommandText), aisLogItemType.Error);
                    tran.Rollback();
                    throw;
                }
            }
		}
		public bool ExecSQLTransaction(aisDbSettings settings, string sqlText)
		{
			return ExecSQLTransaction(settings, new List<string> { sqlText });
		}
		/// <summary>
		/// Выполнить апдейт
		/// </summary>
		/// <param name="settings">Параметры подключения, работы с курсором.</param>
		/// <param name="tableName">Имя таблицы</param>
		/// <param name="param">Параметры для обновления</param>
		/// <param name="filter">Условие для апдейта</param>
		/// <returns></returns>
		public int ExecSQLUpdate(string tableName, Dictionary<string, KeyValuePair<NpgsqlDbType, object>> param, string filter, aisDbSettings settings = null)
		{
			// The SQL text comes from aisDbHelper.UpdateSQL, and each dictionary key is bound as a
			// parameter named "@key" with its explicit NpgsqlDbType. This works only when
			// UpdateSQL uses the same parameter names.
			int ret = -1;
			NpgsqlConnection conn = connection(settings);
			NpgsqlCommand com = conn.CreateCommand();
			try
			{
				com.CommandTimeout = 300;
				com.CommandText = aisDbHelper.UpdateSQL(tableName, param, filter);
				foreach (KeyValuePair<string, KeyValuePair<NpgsqlDbType, object>> keyValue in param)
				{
					// A null value is bound as DBNull, which writes SQL NULL.
					com.Parameters.AddWithValue("@" + keyValue.Key, keyValue.Value.Key, keyValue.Value.Value ?? DBNull.Value);
				}
				ret = com.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				aisLogger.Write(String.Format("Ошибка \"{0}\" при выполнении запроса: {1}", ex.ToString(), com.CommandText), aisLogItemType.Error);
				throw;
			}
			finally
			{
				conn.Close();
			}
			return ret;
		}
		/// <summary>
		/// Same as the typed overload, except that Npgsql infers each parameter type from the CLR
		/// value.
		/// </summary>
		public int ExecSQLUpdate(string tableName, Dictionary<string, object> param, string filter, aisDbSettings settings = null)
		{
			int ret = -1;
			NpgsqlConnection conn = connection(settings);
			NpgsqlCommand com = conn.CreateCommand();
			try
			{
				com.CommandTimeout = 300;
				com.CommandText = aisDbHelper.UpdateSQL(tableName, param, filter);
				foreach (KeyValuePair<string, object> keyValue in param)
				{
					com.Parameters.AddWithValue("@" + keyValue.Key, keyValue.Value ?? DBNull.Value);
				}
				ret = com.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				aisLogger.Write(String.Format("Ошибка \"{0}\" при выполнении запроса: {1}", ex.ToString(), com.CommandText), aisLogItemType.Error);
				throw;
			}
			finally
			{
				conn.Close();
			}
			return ret;
		}
		public int ExecSQLInsert(string tableName, Dictionary<string, object> param, aisDbSettings settings = null)
		{
			int ret = -1;
			NpgsqlConnection conn = connection(settings);
			// ON CONFLICT DO NOTHING turns a key collision into zero affected rows instead of an
			// exception.
			String query = String.Format("INSERT INTO {0} ({1}) VALUES({2}) on conflict do nothing"
				, tableName
				, String.Join(",", new List<string>(param.Keys).ConvertAll(item => String.Format("{0}", item)).ToArray())
				, String.Join(",", new List<string>(param.Keys).ConvertAll(item => String.Format("@{0}", item)).ToArray()));
			NpgsqlCommand com;
			try
			{
				com = conn.CreateCommand();
				com.CommandTimeout = 300;
				com.CommandText = query;
				foreach (KeyValuePair<string, object> keyValue in param)
				{
					com.Parameters.AddWithValue("@" + keyValue.Key, keyValue.Value ?? DBNull.Value);
				}
				ret = com.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				aisLogger.Write(String.Format("Ошибка \"{0}\" при выполнении запроса: {1}", ex.ToString(), query), aisLogItemType.Error);
				throw;
			}
			finally
			{
				conn.Close();
			}
			return ret;
		}
		/// <summary>
		/// This typed overload has no ON CONFLICT clause, so a key collision raises an exception
		/// that is logged and rethrown.
		/// </summary>
		public int ExecSQLInsert(string tableName, Dictionary<string, KeyValuePair<NpgsqlDbType, object>> param, aisDbSettings settings = null)
		{
			int ret = -1;
			NpgsqlConnection conn = connection(settings);
			// Parameter names match the column names, so keys must be valid column identifiers.
			String query = String.Format("INSERT INTO {0} ({1}) VALUES({2})"
				, tableName
				, String.Join(",", new List<string>(param.Keys).ConvertAll(item => String.Format("{0}", item)).ToArray())
				, String.Join(",", new List<string>(param.Keys).ConvertAll(item => String.Format("@{0}", item)).ToArray()));
			NpgsqlCommand com;
			try
			{
				com = conn.CreateCommand();
				com.CommandTimeout = 300;
				com.CommandText = query;
				foreach (KeyValuePair<string, KeyValuePair<NpgsqlDbType, object>> keyValue in param)
				{
					com.Parameters.AddWithValue("@" + keyValue.Key, keyValue.Value.Key, keyValue.Value.Value ?? DBNull.Value);
				}
				ret = com.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				aisLogger.Write(String.Format("Ошибка \"{0}\" при выполнении запроса: {1}", ex.ToString(), query), aisLogItemType.Error);
				throw;
			}
			finally
			{
				conn.Close();
			}
			return ret;
		}
		/// <summary>
		/// Выполнить запрос к серверу, результат передается во внешний источник. В этом случае подключение (connect) можно будет закрыть только после того как все данные будут использованы и курсор(reader) закроется. Обычно результат передается в DataTable.ExecSQLReader(aisDbSettings settings, string sqlText)
		/// </summary>
		/// <param name="settings">Параметры подключения, работы с курсором.</param>
		/// <param name="sqlText">SQL-запрос</param>
		/// <param name="connect">Cоединение</param>
		/// <returns></returns>
		public DbDataReader OpenSQLReader(aisDbSettings settings, string sqlText, out DbConnection connect)
		{
			// Ownership of the open connection passes to the caller through connect; the caller
			// must close it once the reader is finished. The connection is closed here only when
			// execution fails.
			NpgsqlConnection conn = connection(settings);
			try
			{
				var cmd = conn.CreateCommand();
				cmd.CommandText = sqlText;
				// Uses the timeout from settings when one is available and 300 seconds otherwise.
				// Unlike ExecSQLReader, no prepareSQL rewrite is applied.
				cmd.CommandTimeout = settings?.ExecuteTimeout ?? 300;
				NpgsqlDataReader reader = cmd.ExecuteReader();
				connect = conn;
				return reader;
			}
			catch (Exception ex)
			{
				aisLogger.Write(String.Format("Ошибка \"{0}\" при выполнении запроса: {1}", ex.ToString(), sqlText), aisLogItemType.Error);
				conn.Close();
				throw;
			}
		}

		/// <summary>
		/// Returns the raw column value, which can be DBNull.
		/// </summary>
		public object FetchNext(NpgsqlDataReader reader, int col)
		{
			return reader.GetValue(col);
		}

		/// <summary>
		/// Rewrites the query for the user's roles, runs it, and loads the full result into an
		/// in-memory DataTable named "ExecSQLReader"; the connection is closed in finally.
		/// </summary>
		public DataTable ExecSQLReader(aisDbSettings settings, string sqlText)
		{
			#region модификация запроса
			//Преобразуем запрос в зависимости от настроек (например в случае если указан userId для проверки безопасности)
			try
			{
				// Internal metadata and role lookups call this with null settings, so they skip
				// the rewrite and cannot recurse into prepareSQL.
				if (settings != null)
					sqlText = prepareSQL(settings, sqlText);
			}
			catch (Exception ex)
			{
				aisLogger.Write("Ошибка prepareSQL: " + ex.ToString() + Environment.NewLine + ex.StackTrace, aisLogItemType.Error);
				throw;
			}
			#endregion
			NpgsqlConnection conn = connection(settings);
			DataTable table = new DataTable("ExecSQLReader");
			try
			{
				var cmd = conn.CreateCommand();
				cmd.CommandTimeout = 300;
				cmd.CommandText = ais7DataTableDriver_S.ModifySQL4Settings(settings, sqlText);
				NpgsqlDataReader reader = cmd.ExecuteReader();
				table.Load(reader);
				// Marking DateTime columns Unspecified stops the DataTable from treating loaded
				// values as local time, so they keep their stored clock value when serialized or
				// compared on the client.
				reader.Close();
                //Т.к. PostgreSQL хранит даты с timezone, то читая их получаем некорректные ID при их сравнении в клиенте 
                foreach (DataColumn dcol in table.Columns)
                    if (dcol.DataType == typeof(DateTime))
                        dcol.DateTimeMode = DataSetDateTime.Unspecified;
                reader.Dispose();  
            }
			catch (Exception ex)
			{
				aisLogger.Write(String.Format("Ошибка \"{0}\" при выполнении запроса: {1}", ex.ToString(), sqlText), aisLogItemType.Error);
				throw;
			}
			finally
			{
				conn.Close();
			}
			return table;
		}
		public DataTable ExecSQLReader(string sqlText)
		{
			return ExecSQLReader(null, sqlText);
		}

		/// <summary>
		/// Builds the row restriction for settings.UserID and rewrites the query with it. The
		/// clause comes from roleCache, or else from the isso_filter of the user's roles in
		/// SYS_ITEMRIGHTS for this database. When those give nothing and the call arrives over WCF,
		/// the caller's Windows groups are tried. All clauses are joined with " union ", and
		/// references to V_ISSO/I_ISSO are redirected to a WITH-defined SV_ISSO.
		/// </summary>
		private string prepareSQL(aisDbSettings settings, string sqlText)
		{
			//Управление доступом к данным по ваучерам
			string SV_ISSO_Clause = "";//специальный запрос для ограничения данных по ваучерам вынесеный в with
			List<string> lstSV_ISSO_Clause = new List<string>();
			// Without a user id there is no restriction, and the query is returned unchanged.
			if (settings.UserID != null)
			{
				//проверяем userId кэше
				string cachedClause;
				bool cached;
				// The lock covers only the lookup. Two threads can compute the same user's clause
				// at once, and the ContainsKey check before Add below keeps the second from
				// throwing.
				lock (roleCacheLock)
					cached = roleCache.TryGetValue(settings.UserID, out cachedClause);
				// A cached clause skips all role queries, including the case where "" was cached
				// for a user without filters.
				if (cached)
					SV_ISSO_Clause = cachedClause;
				else
				{
					//выборка всех ролей
					foreach (DataRow dr in ExecSQLReader(string.Format(@"select C_ROLE from SYS_ITEMRIGHTS where C_ITEM = (select C_ITEM from SYS_ITEM where GUID = '{0}') and C_DATABASE = {1}", settings.UserID.Replace("'", "''"), settings.DatabaseID)).Rows)
					{
						//запрос для выборки прав из роли
						object tmp = ExecSQLScalar(string.Format(@"select isso_filter from sys_item where C_ITEM = {0}", dr[0]));
						// Roles whose isso_filter is NULL add nothing.
						if (tmp != null && tmp != DBNull.Value)
							lstSV_ISSO_Clause.Add(tmp.ToString());
					}

					//Если нет ролей с заполнеными условиями
					//проверяем наличие ролей у её групп
					if (lstSV_ISSO_Clause.Count == 0
				    && OperationContext.Current != null)
						//если пользователь обращается по WCF, если нет то сервер управляет БД
						foreach (IdentityReference group in
								 OperationContext.Current.ServiceSecurityContext.WindowsIdentity.Groups)
						{
							//translate group identifier to user name
							string groupName = null;
							try
							{
								// Translating the SID to an account name only decides whether the
								// group is queried. The lookup itself uses the SID string as the
								// SYS_ITEM GUID.
								groupName =
									((NTAccount)((SecurityIdentifier)group)
										 .Translate(typeof(NTAccount))).
										Value;
							}
							catch // in case of local group or deleted user we get an exception which we ignore!
							{
								aisLogger.Write($"Error converting SecurityIdentifier {((SecurityIdentifier) group).AccountDomainSid} to group", aisLogItemType.Warning);
							}
							if (groupName != null)
							{
								// Finds the filters of every role granted to the group item.
								object tmp = ExecSQLScalar(string.Format(@"select isso_filter from sys_item where C_ITEM in (select C_ROLE from SYS_ITEMRIGHTS where C_ITEM = (select C_ITEM from SYS_ITEM where GUID = '{0}') and C_DATABASE = {1})", new SecurityIdentifier(group.Value), settings.DatabaseID));
								if (tmp != null && tmp != DBNull.Value)
									lstSV_ISSO_Clause.Add(tmp.ToString());
							}
						}
				}

			}
			// " union " merges all row sets, so a row allowed by any role stays visible.
			if (lstSV_ISSO_Clause.Count > 0)
				//Объеденяем условия нескольких ролей(приоритет показа доступных данных)
				SV_ISSO_Clause = string.Join(" union ", lstSV_ISSO_Clause.ToArray());
			// An empty clause means no restriction: the text is left unrewritten, but "" is still
			// cached for the user.
			if (SV_ISSO_Clause.Length > 0)//Если всё же есть ограничения в правах
						 {
							 // Counts the replacements so the WITH clause is added only when the
							 // query actually uses one of the two names.
							 int count_base = 0;
				//Goal - Проверяем есть ли ссылка на скрытую(по правам) таблицу в запросе
				foreach (string preview_symbol in new string[] { " ", ",", ".", ")" })
					foreach (string next_symbol in new string[] { " ", "(", "=" })
					{
						// Despite the names, next_symbol is the character before the table name
						// and preview_symbol the one after. For example " V_ISSO " becomes "
						// SV_ISSO " and "(i_isso," becomes "(SV_ISSO,", ignoring case. A name at
						// the very start or end of the text has no surrounding character and is
						// not matched.
						Regex reg_base = new Regex($@"\{next_symbol}V_ISSO\{preview_symbol}", RegexOptions.IgnoreCase);
						count_base += reg_base.Matches(sqlText).Count;
						sqlText = reg_base.Replace(sqlText, $@"{next_symbol}SV_ISSO{preview_symbol}");
						//предварительное условие вместо I_ISSO используем SV_ISSO построенный по таблице I_ISSO
						reg_base = new Regex($@"\{next_symbol}I_ISSO\{preview_symbol}", RegexOptions.IgnoreCase);
						count_base += reg_base.Matches(sqlText).Count;
						sqlText = reg_base.Replace(sqlText, $@"{next_symbol}SV_ISSO{preview_symbol}");

					}
				// The WITH clause is prepended after the replacements, so the i_isso inside it
				// keeps pointing at the real table. With clause "select 1", the text becomes "WITH
				// SV_ISSO as (select * from i_isso where C_ISSO in (select 1) ) " followed by the
				// query.
				if (count_base>0)
				{
					//переопределяем запрос при этом добавляем условие
					sqlText = @"WITH SV_ISSO as (select * from i_isso where C_ISSO in (" + SV_ISSO_Clause + ") ) " + sqlText;
                }
			}
			// The cache write happens for both computed and cached results; ContainsKey makes it a
			// no-op for users already cached.
			lock (roleCacheLock)
			{
				if (settings.UserID != null && !roleCache.ContainsKey(settings.UserID))
					roleCache.Add(settings.UserID, SV_ISSO_Clause);
			}
			return sqlText;
		}
		/// <summary>
		/// Очистка всех введенных пользователем параметров изделия
		/// </summary>
		public void ClearDB()
		{
			// Runs in the background and swallows every exception, so callers get no success or
			// failure signal; only the log shows the outcome.
			new Thread(() => { try { clearDbTh(); } catch (Exception) { } }).Start();
		}
		private void clearDbTh()
		{
			aisLogger.Write("Зауск процедуры очистки базы данных...");
			// The whole batch is sent as one command text, and its tokens reach the server exactly
			// as written here.
			string sqlText = @"	delete from SYS_SESSION where SPID = @@SPID;
                                insert into SYS_SESSION(ID, SPID, VALUE) values
                                    (20, @@SPID, '-4957055814842427499'),
                                    (10, @@SPID, 'S-1-5-18'),
						(0, @@SPID, '1');
                                delete from i_isso";
			int ret = -1;
			NpgsqlConnection conn = GetConnection(initSchema: false);
			try
			{
				NpgsqlCommand com = conn.CreateCommand();
				// An int.MaxValue timeout keeps a long delete over i_isso from being cut off.
				com.CommandTimeout = int.MaxValue;
				com.CommandText = sqlText;
				ret = com.ExecuteNonQuery();
			}
			catch (Exception)
			{
				aisLogger.Write("Ошибка при выполнении запроса\n" + sqlText, aisLogItemType.Error);
				throw;
			}
			finally
			{
				conn.Close();
			}
			aisLogger.Write("Очистка базы данных завершена...");
		}
		/// <summary>
		/// Загрузка данных описанных в DataTable
		/// </summary>
		/// <param name="data">таблица с данными</param>
		/// <returns></returns>
		public int UpdateData(DataTable data)
		{
			return UpdateData(null, data);
		}
		/// <summary>
		/// Загрузка данных описанных в DataTable
		/// </summary>
		/// <param name="data">таблица с данными</param>
		/// <param name="settings">настройки</param>
		/// <returns></returns>
		public int UpdateData(aisDbSettings settings, DataTable data)
		{
			// Returns -1 for a table not registered in Tables; otherwise it returns the result of
			// that table's Update.
			if (Tables.ContainsKey(new ais7DbObjectName(data.TableName)))
				return Tables[new ais7DbObjectName(data.TableName)].Update(settings, data, null, null);
			return -1;
		}


		public DataTable GetTable(string tableName)
		{
			return GetTable(tableName, null);
		}
		public DataTable GetTable(string tableName, int cIsso)
		{
			// Produces the filter text "C_ISSO=<value>", for example "C_ISSO=5".
			return GetTable(tableName, "C_ISSO=" + cIsso);
		}
		/// <summary>
		/// Получение таблицы(классификатора) по условиям
		/// </summary>
		/// <param name="tableName">Имя таблицы</param>
		/// <param name="filter">строка условий фильтрации</param>
		/// <returns></returns>
		public DataTable GetTable(string tableName, string filter)
		{
      // Returns null when the table is not registered.
      if (Tables.ContainsKey(new ais7DbObjectName(tableName)))
				return Tables[new ais7DbObjectName(tableName)].GetData(filter);
      return null;
		}

		public ais7DbObjectList GetTablesList(ais7DbObjectType objectsType)
		{
			// Filters DbObjects by category. All takes everything; table categories need an
			// ais7DbTable whose TableType equals the requested value exactly. View and Function
			// test the runtime type, and any other value yields an empty list.
			ais7DbObjectList result = new ais7DbObjectList();
            foreach (ais7DbObject Obj in DbObjects.Values)
            {
				switch(objectsType)
				{
					case ais7DbObjectType.All:
						result.Add(Obj);
                        break;
					case ais7DbObjectType.Table:
					case ais7DbObjectType.ReferenceTable:
					case ais7DbObjectType.DocumentTable:
					case ais7DbObjectType.InfoTable:
                        if (Obj is ais7DbTable && (Obj as ais7DbTable).TableType == objectsType)
							result.Add(Obj);
						break;
					case ais7DbObjectType.View:
						if (Obj is ais7DbView)
							result.Add(Obj);
						break;
					case ais7DbObjectType.Function:
						if (Obj is ais7DbFunction)
							result.Add(Obj);
						break;
					default:
						break;
				}
			}
			return result;
        }

		public void Restore(DateTime dtFrom)
		{
			Restore(dtFrom, null);
		}
		public void Restore(DateTime dtFrom, string filter)
		{
			aisLogger.Write("Откат истории изменнений на дату " + dtFrom + ". Сбор данных", aisLogItemType.Message);
			// Collects history rows committed after dtFrom, newest first, with the optional filter
			// joined by "and". The query goes through the coordinator's registered module rather
			// than this instance.
			DataTable t = aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLReader($@"select * from history.v_history 
                             left outer join  v_gr_constr_main on vtoi(n_gr_constr) = tablename
                           where Date_Commit > {dtFrom.DateTimeToDbString(true)}  {(!string.IsNullOrEmpty(filter) ? " and " + filter : "")}
                           order by date_commit desc, c_isso, c_gr_constr");
			// With no rows only a message is logged; otherwise the rows are undone in the order
			// returned.
			if (t.Rows.Count > 0)
			{
				Restore(t, "AisLog.log");
			}
			else aisLogger.Write("Откат истории изменнений не требуется", aisLogItemType.Message);
		}

		public void Restore(DataTable history, string logFile = "ais7SyncLog.log")
		{
			// When a date_commit column exists, the log names the earliest commit time among the
			// rows being undone.
			string strFrom = history.Columns.Contains("date_commit") ? $@" на дату {history.Select().ToList().ConvertAll(i => (DateTime)i["Date_commit"]).Min()}" : "";
			aisLogger.Write(logFile, "Откат истории изменнений" + strFrom, aisLogItemType.Warning);
			DataTable acts;
			// One connection from the registered module, opened with KeyID -1 and SkipTriggers 1,
			// is shared by every undo step and the history deletes, and is closed in finally.
			var conn = aisAppCoordinator.Instance.GetModule<ais7Database>().GetConnection(new aisDbSettings { KeyID = -1, SkipTriggers = 1 });
			try
			{
			foreach (DataRow row in history.Rows)
			{
				try
				{
					// The table is resolved through the indexer, so TableName must name an
					// ais7DbTable in DbObjects.
					var table = this[row["TableName"].ToString()];
					// C_ISSO is always the first key, followed by the semicolon-separated keys.
					// With c_isso 12 and keys "3;4", GetKeysSQL receives ["12","3","4"].
					List<string> keys = String.IsNullOrEmpty(row["keys"].ToString()) ? new List<string>() : row["keys"].ToString().Split(';').ToList();
					keys.Insert(0, row["c_isso"].ToString());
					string whereStr = table.GetKeysSQL(keys.ToArray());

					// op_id must arrive as Int16, because the unboxing cast fails for any other
					// type. 1 deletes the record, 3 recreates or refills it from old values, and 2
					// overwrites the existing row with old values. Any other code undoes nothing,
					// but the history row is still deleted.
					switch ((short)row["op_id"])
					{
						case 1:
							table.DeleteRecord(conn, whereStr);
							break;

						case 3:
							// If the record no longer exists, a new row is built and added so
							// Update inserts it; old values recorded as NULL are skipped.
							DataTable dtI = table.GetData(whereStr, conn);
							DataRow ri = dtI.Rows.Count == 0 ? dtI.NewRow() : dtI.Rows[0];
							acts = aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLReader(String.Format("select * from history.old_val({0})", row["id"]));
							foreach (DataRow r in acts.Rows)
								if (r["value"] != DBNull.Value)
									ri[r["key"].ToString()] = aisDbDataTypeEnumerator.ParseJSON(r["value"].ToString(), (table.Columns[r["key"].ToString()] as ais7DbColumn).DataType);
							// Add only rows created here, because an existing row is already in
							// dtI.
							if (dtI.Rows.Count == 0)
								dtI.Rows.Add(ri);
							table.Update(null, dtI, conn);
							break;

						case 2:
							DataTable dtU = table.GetData(whereStr, conn);
							acts = aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLReader(String.Format("select * from history.old_val({0})", row["id"]));
							foreach (DataRow r in acts.Rows)
								if (r["value"] != DBNull.Value)
									dtU.Rows[0][r["key"].ToString()] = aisDbDataTypeEnumerator.ParseJSON(r["value"].ToString(), (table.Columns[r["key"].ToString()] as ais7DbColumn).DataType);
							table.Update(null, dtU, conn);
							break;
					}
					// Each history row is deleted on the same connection right after its undo, so
					// a rerun does not apply it twice.
					ExecSQL(conn, String.Format("delete from history.sys_history where id = {0}", row["id"].ToString()));

				}
				catch (Exception ex)
				{
					aisLogger.Write(logFile, String.Format("Ошибка восстановления данных : TableName = {0}, C_ISSO = {1} ({2}), OpId = {3}: {4}",
						row["TableName"], row["c_isso"], row["keys"], row["op_id"], ex.Message + ", stack trace: " + ex.StackTrace), aisLogItemType.Error);
					// The first failure stops the replay. Rows undone before it have already lost
					// their history entries.
					throw;
				}
			}
			aisLogger.Write("Откат истории завершен", aisLogItemType.Info);
			}
			finally
			{
				conn.Close();
			}
		}

		private DateTime parseExact(string value)
		{
			// A value containing '-' is parsed as "yyyy-MM-dd", any other as "yyyyMMdd", with the
			// invariant culture in both cases.
			return value.Contains('-') ? DateTime.ParseExact(value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) :
				DateTime.ParseExact(value, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
		}

		#region Реализация IAisModule

		/// <summary>
		/// IAisModule members report success and do nothing; the real initialization is the
		/// Init(bool, ...) overloads.
		/// </summary>
		public aisModuleInitResult Init()
		{
			return aisModuleInitResult.Success;
		}

		public void UpdateParams(aisModuleParams mParams)
		{
		}

		public void Terminate()
		{
		}

		public void SendMessage(int MessageId, object MessageData)
		{
		}

		public bool Equals(aisModuleParams mParams)
		{
			// Returns true for any parameters.
			return true;
		}

		public bool StoreItInCollection()
		{
			return true;
		}
		#endregion
		/// <summary>
		/// Интерфейс WCF по умолчанию (для использования другого интерфейса переопределить данную функцию)
		/// </summary>
		/// <returns></returns>
		public virtual Type getWCFInterface()
		{
			// Derived modules override this to expose a different WCF contract.
			return typeof(Iais7WcfDatabase);
		}

		public virtual aisStartOrder StartOrder()
		{
			// Places this module among the main server modules in the start order.
			return aisStartOrder.MainServerModule;
		}
	}
}
