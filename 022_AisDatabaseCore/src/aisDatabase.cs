/*
 * Keeps the catalogue of database objects and runs SQL for the rest of the program through
 * abstract execution methods that a concrete subclass implements; the short overloads here pass
 * null settings on to them. prepareSQL rewrites queries so that references to the ISSO view or
 * table read a per-user filtered set. The filter comes from role rows, or from Windows group roles
 * when the user has none, and is cached per user in roleCache until ClearUserCache removes it.
 * InitDb, ClearDB and the trigger update each run on their own thread, and the trigger thread
 * polls InitComplete before it touches the database. initDepends fills each table's dependents,
 * and AllTablesInCreateOrder orders tables by that data.
 */
using MimeBex;
using AisDatabaseCore.dbObjects;
using AisIssoEnum;

using AisConfig;
using AisLog;
using AisModuleCore;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;
using Ais7PortalIntegration;
using AisSysUtils;

namespace AisDatabaseCore
{
    public abstract partial class aisDatabase : IaisDbObject, IaisDatabase, IaisDatabaseStart, IaisDatabaseAtServer
    {
        #region ExtendedParameters

        /// <summary>
        /// Pairs a key id with a text value and turns it into XML text and back with XmlSerializer.
        /// </summary>
        public class ExtendedParametersXML
        {
            /// <summary>
            /// XmlSerializer needs a public parameterless constructor to create the object when it
            /// deserializes.
            /// </summary>
            public ExtendedParametersXML()
            { }
            public ExtendedParametersXML(long keyId, string extValue)
            {
                this.keyId = keyId;
                this.extValue = extValue;
            }

            public long keyId { get; set; }

            public string extValue { get; set; }

            /// <summary>
            /// Any serializer exception is swallowed and gives an empty string, so callers get no
            /// exception on failure.
            /// </summary>
            public string ToXml()
            {
                try
                {
                    var xml = new XmlSerializer(typeof(ExtendedParametersXML));
                    var txtWriter = new StringWriter();
                    xml.Serialize(txtWriter, this);
                    return txtWriter.ToString();
                }
                catch
                {
                    return "";
                }
            }

            /// <summary>
            /// Returns null instead of throwing when the text is null, malformed or not this type's
            /// XML.
            /// </summary>
            public static ExtendedParametersXML FromXml(string xmlText)
            {
                try
                {
                    var txtReader = new StringReader(xmlText);
                    var xml = new XmlSerializer(typeof(ExtendedParametersXML));
                    return xml.Deserialize(txtReader) as ExtendedParametersXML;
                }
                catch
                {
                    return null;
                }
            }
        }
        #endregion

        #region Threads
        /// <summary>
        /// Schema snapshot built lazily by GetStartInfo and reused on every later call.
        /// </summary>
        private aisDatabaseStart dbStart;
        public bool InitComplete { get; protected set; } = false;
        /// <summary>
        /// Set to true when triggersThread finishes, whether it rebuilt the triggers, skipped them
        /// or caught an error.
        /// </summary>
        bool triggersInitComplete = false;
        protected Thread updateTriggersThread;
        /// <summary>
        /// Rebuilds the triggers once, after initialisation completes; a system key of 0 or the
        /// SkipDbUpdate setting ends it early without touching the database.
        /// </summary>
        void triggersThread()
        {
            var keyId = aisAppCoordinator.Instance.GetModule<IaisSystemId>().GetKey();
            if (keyId == 0)
            {
                triggersInitComplete = true;
                return;
            }

            if (Convert.ToBoolean(aisConfig.keyValue("SkipDbUpdate")))
            {
                AisLog.aisLogger.Write("Обновление структуры БД заблокировано параметром SkipDBUpdate", aisLogItemType.Warning, aisLogVerbosity.Low);
                triggersInitComplete = true;
                return;
            }

            try
            {
                // Kept false while the rebuild is under way, so anything reading the flag sees the
                // work as unfinished.
                triggersInitComplete = false;

                // Polls every 100 ms with no timeout until the init code sets InitComplete.
                while (!InitComplete)
                    Thread.Sleep(100);
                
                // Triggers are rebuilt only when this lookup of v_gr_constr_main returns something
                // other than DBNull.
                if (ExecSQLScalar("select object_id('v_gr_constr_main')") != DBNull.Value)
                {
                    AisLog.aisLogger.Write("Обновление триггеров запущено", aisLogItemType.Information, aisLogVerbosity.Low);
                    dbObjects.aisDbTrigger.CreateTriggers(this, true);
                    AisLog.aisLogger.Write("Триггеры успешно обновлены", aisLogItemType.Information, aisLogVerbosity.Low);
                }
                triggersInitComplete = true;
            }
            catch (Exception err)
            {
                // Also set on failure so that nothing waiting on the flag hangs; the error is only
                // logged.
                triggersInitComplete = true;
                AisLog.aisLogger.Write($"Ошибка при обновлении триггеров: {err.Message}", aisLogItemType.Error, aisLogVerbosity.Low);
            }
        }
        #endregion

        #region Базовая работа с объектом базы

        /// <summary>
        /// Uses aisDbObjectName.Comparer, so "Public.I_ISSO" and "i_isso" are the same key, since
        /// both normalise to "i_isso".
        /// </summary>
        public Dictionary<aisDbObjectName, aisDbObject> DbObjects { get; protected set; } = new Dictionary<aisDbObjectName, aisDbObject>(new aisDbObjectName.Comparer());
        public string Name { get; }
        #endregion

        #region Доступ к данным
        public string connectString { get; protected set; }
        public string connectStr() => connectString;
        /// <summary>
        /// Takes the "Database=...;" entry, keeps the text after '=' and trims spaces and ';';
        /// "Host=h;Database=ais;" gives "ais". With no match, or no connection string, the result
        /// is an empty string. The match is case-sensitive.
        /// </summary>
        public string DbName
        {
            get
            {
                Regex r = new Regex("Database=[^;]+;?");
                return r.Match(string.IsNullOrEmpty(connectString)? "" : connectString).Value.Split('=').Last().Trim(new char[] { ' ', ';' });
            }
        }
        /// <summary>
        /// Unlike DbName, the pattern needs a trailing ';', so a Host entry at the very end of the
        /// string with no semicolon gives an empty string.
        /// </summary>
        public string DbHost
        {
            get
            {
                Regex r = new Regex("Host=[^;]+;");
                return r.Match(string.IsNullOrEmpty(connectString) ? "" : connectString).Value.Split('=').Last().Trim(new char[] { ' ', ';' });
            }
        }
        /// <summary>
        /// Concrete subclasses implement these; a null settings argument comes from the short
        /// overloads below.
        /// </summary>
        public abstract int ExecSQL(aisDbSettings settings, string sqlText);
        public abstract int ExecSQL(aisDbSettings settings, string sqlText, IEnumerable<aisDbParam> pList);
        
        public abstract DataTable ExecSQLReader(aisDbSettings settings, string sqlText);
        public abstract DataTable ExecSQLReader(aisDbSettings settings, string sqlText, IEnumerable<aisDbParam> pList);
        public abstract object ExecSQLScalar(aisDbSettings settings, string sqlText);
        public abstract T ExecSQLScalar<T>(aisDbSettings settings, string sqlText);
        public abstract int ExecSQLTransaction(aisDbSettings settings, IEnumerable<string> queries);
        /// <summary>
        /// The connection used by the reader comes back through the out parameter, together with
        /// the reader.
        /// </summary>
        public abstract DbDataReader OpenSQLReader(aisDbSettings settings, string sqlText, out DbConnection connect);
        /// <summary>
        /// The first call builds the snapshot, which runs several catalogue queries; later calls
        /// return the same instance.
        /// </summary>
        public aisDatabaseStart GetStartInfo()
        {
            if (dbStart == null)
                dbStart = new aisDatabaseStart(this);
            return dbStart;
        }

        /// <summary>
        /// Rows in DESCRIPTIONS whose COLUMN_NAME is null hold table-level comments; the first such
        /// row for tName gives the text, and no row gives an empty string.
        /// </summary>
        internal virtual string tableDesc(aisDatabaseStart startInfo, string tName)
        {
            string result = "";
            var d = startInfo.DESCRIPTIONS.Select($"TABLE_NAME = '{tName}' and COLUMN_NAME is null").FirstOrDefault();
            if (d != null)
                result = d["DESCRIPTION"].ToString();
            return result;
        }
        /// <summary>
        /// Returns at once; callers learn that loading is done only through InitComplete, which the
        /// trigger thread and aisDatabaseThread poll.
        /// </summary>
        public void InitDb() => (new System.Threading.Thread(() => initDb())).Start();

        /// <summary>
        /// Builds a reverse reference map and hands each table the list of tables that reference
        /// it. If orders references customers, dependents["customers"] becomes ["orders"] and
        /// customers.InitDepends receives it. A view takes the list of its mainSourceTable. A table
        /// that references the same target twice appears twice. The map uses ordinal string keys,
        /// so RefTableName and Name must match in case.
        /// </summary>
        void initDepends()
        {
            Dictionary<string, List<string>> dependents = new Dictionary<string, List<string>>();
            foreach (aisDbTable t in Tables.Values)
            {
                var refs = t.References;
                foreach (aisDbReference r in refs)
                {
                    if (!dependents.ContainsKey(r.RefTableName))
                        dependents.Add(r.RefTableName, new List<string>());

                    dependents[r.RefTableName].Add(t.Name);
                }
            }

            foreach (aisDbTable t in Tables.Values)
            {
                if (t is aisDbView)
                {
                    var mainTable = (t as aisDbView).mainSourceTable;
                    if (mainTable != null && dependents.ContainsKey(mainTable))
                        t.InitDepends(dependents[mainTable]);
                }
                else if (dependents.ContainsKey(t.Name))
                    t.InitDepends(dependents[t.Name]);
            }
        }

        /// <summary>
        /// Keyed with the same normalising comparer as DbObjects.
        /// </summary>
        protected internal Dictionary<aisDbObjectName, aisDbTable> Tables { get; protected set; } = new Dictionary<aisDbObjectName, aisDbTable>(new aisDbObjectName.Comparer());
        public int ExecSQL(string sqlText) => ExecSQL(null, sqlText);
        public DataTable ExecSQLReader(string sqlText) => ExecSQLReader(null, sqlText);
        public DataTable ExecSQLReader(string sqlText, IEnumerable<aisDbParam> pList) => ExecSQLReader(null, sqlText, pList);
        public object ExecSQLScalar(string sqlText) => ExecSQLScalar(null, sqlText);
        public T ExecSQLScalar<T>(string sqlText) => ExecSQLScalar<T>(null, sqlText);

        public string GetReferenceTableValue(string tableName, int id) => GetReferenceTableValue(tableName, id, 1);

        /// <summary>
        /// Builds the filter text "c_isso = N" for the given number.
        /// </summary>
        public DataTable GetTable(string tableName, int cIsso) => GetTable(tableName, $"c_isso = {cIsso}");
        public DataTable GetTable(string tableName) => GetTable(tableName, null);
        /// <summary>
        /// Returns null when the name is not in DbObjects or is not a table.
        /// </summary>
        public DataTable GetTable(string tableName, string filter)
         => this[tableName]?.GetData(filter);

        /// <summary>
        /// Maps a user id to its composed role filter, which may be empty; the dictionary itself is
        /// the lock, and entries stay until ClearUserCache.
        /// </summary>
        Dictionary<string, string> roleCache = new Dictionary<string, string>();

        public int ExecSQLTransaction(IEnumerable<string> queries) => ExecSQLTransaction(null, queries);

        public int ExecSQLTransaction(string queries) => ExecSQLTransaction(null, new string[] { queries });

        private bool tryGetCachedRole(string user, out string filter)
        {
            lock (roleCache)
            {
                return roleCache.TryGetValue(user, out filter);
            }
        }

        public void ClearUserCache(string user)
        {
            lock (roleCache)
            {
                roleCache.Remove(user);
            }
        }

        /// <summary>
        /// Prepends a CTE named SV_ISSO that limits i_isso to the user's permitted C_ISSO values
        /// and points matching V_ISSO/I_ISSO references at it. Role filter "select 5" turns "select
        /// * from V_ISSO where x" into "WITH SV_ISSO as (select * from i_isso where C_ISSO in
        /// (select 5) ) select * from SV_ISSO where x". Without a user id, or with an empty filter,
        /// the text comes back unchanged.
        /// </summary>
        protected string prepareSQL(aisDbSettings settings, string sqlText)
        {
            string roleFilter = "";

            var roleFilters = new List<string>();
            string cachedFilter;
            // The else belongs to the inner cache check, so role queries run only on a cache miss
            // for a non-null user.
            if (settings.UserID != null)
                if (tryGetCachedRole(settings.UserID, out cachedFilter))
                    roleFilter = cachedFilter;
                else
                {
                    // Collects the isso_filter of each role granted to the user's SYS_ITEM (found
                    // by GUID) in this database; null filters are skipped.
                    DataTable roles = ExecSQLReader(
                        $"select C_ROLE from SYS_ITEMRIGHTS " +
                        $"where C_ITEM = (select C_ITEM from SYS_ITEM where GUID = '{settings.UserID.Replace("'", "''")}') and C_DATABASE = {settings.DatabaseID}");
                    foreach (DataRow row in roles.Rows)
                    {
                        object val = ExecSQLScalar($"select isso_filter from sys_item where C_ITEM = {row[0]}");
                        if (val != DBNull.Value)
                            roleFilters.Add(val.ToString());
                    }

                    ServiceSecurityContext security = null;
                    try { security = OperationContext.Current?.ServiceSecurityContext; }
                    catch (NullReferenceException) { } // Mono: без защиты транспорта контекста безопасности нет, роли - только пользователя
                    // Group roles are consulted only when the user has no direct role filters and
                    // a WCF security context exists.
                    if (roleFilters.Count == 0 && security != null)
                        foreach (var grp in security.WindowsIdentity.Groups)
                        {
                            string groupName = null;
                            try
                            {
                                // The translated account name only decides whether the group is
                                // looked up; if translation fails, the group is logged and
                                // skipped. The query itself matches SYS_ITEM.GUID against the SID
                                // string.
                                groupName = ((grp as System.Security.Principal.SecurityIdentifier)
                                    .Translate(typeof(System.Security.Principal.NTAccount)) as System.Security.Principal.NTAccount).Value;
                            }
                            catch
                            {
                                AisLog.aisLogger.Write($"Error converting SecurityIdentifier {((grp as System.Security.Principal.SecurityIdentifier).AccountDomainSid)} to group", aisLogItemType.Warning, aisLogVerbosity.Low);
                            }

                            if (groupName != null)
                            {
                                object val = ExecSQLScalar(
                                    $"select isso_filter from sys_item where C_ITEM in (select C_ROLE from SYS_ITEMRIGHTS where " +
                                    $"C_ITEM = (select C_ITEM from SYS_ITEM where GUID = '{new System.Security.Principal.SecurityIdentifier(grp.Value)}') and C_DATABASE = {settings.DatabaseID})");

                                if (val != null && val != DBNull.Value)
                                    roleFilters.Add(val.ToString());
                            }
                        }
                }

            // Each filter is a subquery returning C_ISSO values, so "select 1" and "select 2"
            // become "select 1 union select 2".
            if (roleFilters.Count > 0)
                roleFilter = string.Join(" union ", roleFilters.ToArray());

            if (roleFilter.Length > 0)
            {
                // Counts replaced references; the CTE is prepended only when at least one was
                // replaced, so queries that don't touch ISSO run as written.
                int CheckCounter = 0;
                // Four suffixes times three prefixes give twelve delimiter pairs, each tried for
                // both names. A name at the very start or end of the text has no delimiter there
                // and is not rewritten.
                foreach (var suffix in new string[] { " ", ",", ".", ")" })
                {
                    foreach (var pref in new string[] { " ", "(", "=" })
                    {
                        var subVi = new Regex(string.Format(@"\{0}V_ISSO\{1}", pref, suffix), RegexOptions.IgnoreCase);
                        CheckCounter += subVi.Matches(sqlText).Count;
                        // The delimiters are put back, so " V_ISSO," becomes " SV_ISSO,". The new
                        // text has 'S' before 'V', so later V_ISSO patterns cannot match it again.
                        sqlText = subVi.Replace(sqlText, string.Format(@"{0}SV_ISSO{1}", pref, suffix));

                        var subVv = new Regex(string.Format(@"\{0}I_ISSO\{1}", pref, suffix), RegexOptions.IgnoreCase);
                        CheckCounter += subVv.Matches(sqlText).Count;
                        sqlText = subVv.Replace(sqlText, string.Format(@"{0}SV_ISSO{1}", pref, suffix));
                    }
                }

                if (CheckCounter > 0)
                {
                    sqlText = "WITH SV_ISSO as (select * from i_isso where C_ISSO in (" + roleFilter + ") ) " + sqlText;
                }
            }

            // An empty filter is cached too, so a user without roles skips the lookup until
            // ClearUserCache; an existing entry is never overwritten.
            lock (roleCache)
            {
                if (settings.UserID != null && !roleCache.ContainsKey(settings.UserID))
                    roleCache.Add(settings.UserID, roleFilter);
            }

            return sqlText;
        }

        public int UpdateData(DataTable data)
        {
            return UpdateData(null, data);
        }

        /// <summary>
        /// The DataTable name maps to its base table: "v_isso" is renamed to "i_isso". Returns -1
        /// when no such table is loaded.
        /// </summary>
        public int UpdateData(aisDbSettings settings, DataTable data)
        {
            aisDbObjectName objName = new aisDbObjectName(data.TableName);
            objName.RenameToTable();

            if (Tables.ContainsKey(objName))
                return Tables[objName].Update(settings, data);
            else
                return -1;
        }
        #endregion

        /// <summary>
        /// An exact type match leaves out subclasses such as aisDbView.
        /// </summary>
        public IEnumerable<aisDbTable> AllTables => Tables.Values.Where(i => i.GetType() == typeof(aisDbTable));
        /// <summary>
        /// Moves a table to just after the last of its Depends entries found later in the list,
        /// then re-examines the same index. For [A, B] with A.Depends = [B]: A is removed, then
        /// inserted at 1, giving [B, A]. Names that are not found give index -1 and cause no move.
        /// seenStates records each index and ordering; when a state repeats, the loop advances
        /// instead of moving, which ends cycles.
        /// </summary>
        public IEnumerable<aisDbTable> AllTablesInCreateOrder
        {
            get
            {
                var tList = AllTables.ToList();
                var seenStates = new HashSet<string>();
                for (int i = 0; i < tList.Count;)
                {
                    var t = tList[i];
                    var dependTabs = t.Depends;
                    if (dependTabs.Count > 0)
                    {
                        var indexes = dependTabs.Select(ii => tList.FindIndex(I => I.Name.Equals(ii, StringComparison.InvariantCultureIgnoreCase))).ToList();
                        if (indexes.Max() > i && seenStates.Add(i + ":" + string.Join(",", tList.Select(x => x.Name))))
                        {
                            tList.Remove(t);
                            // After Remove the later items shift left by one, so inserting at the
                            // old maximum index places t directly after that item.
                            tList.Insert(indexes.Max(), t);
                        }
                        else
                            i++;
                    }
                    else
                        i++;
                }

                return tList;
            }
        }

        /// <summary>
        /// Looks in DbObjects, not Tables; unknown names and non-table objects such as functions
        /// give null.
        /// </summary>
        public aisDbTable this[string name]
        {
            get
            {
                aisDbObjectName objName = new aisDbObjectName(name);
                if (DbObjects.ContainsKey(objName))
                    return DbObjects[objName] as aisDbTable;

                return null;
            }
        }

        public aisDbTable GetTableInfo(string tableName) => this[tableName];

        /// <summary>
        /// None returns every object. The four table kinds compare TableType, while views and
        /// functions are matched by runtime type. Any other value adds nothing, because the switch
        /// has no default.
        /// </summary>
        public aisDbObjectList GetTablesList(aisDbObjectType objectsType)
        {
            aisDbObjectList Result = new aisDbObjectList();
            foreach (aisDbObject o in DbObjects.Values)
                switch (objectsType)
                {
                    case aisDbObjectType.None: Result.Add(o); break;
                    case aisDbObjectType.InformationTable:
                    case aisDbObjectType.ReferenceTable:
                    case aisDbObjectType.SystemTable:
                    case aisDbObjectType.SecurityTable:
                        if (o is aisDbTable && (o as aisDbTable).TableType == objectsType)
                            Result.Add(o);
                        break;
                    case aisDbObjectType.View:
                        if (o is aisDbView)
                            Result.Add(o);
                        break;
                    case aisDbObjectType.Function:
                        if (o is aisDbFunction)
                            Result.Add(o);
                        break;
                }

            return Result;
        }

        /// <summary>
        /// Loads the whole table, selects rows whose first column equals id and returns column
        /// columnN as text (the single-argument overload uses 1, the second column). Zero or
        /// several matches give an empty string.
        /// </summary>
        public string GetReferenceTableValue(string tableName, int id, int columnN)
        {
            DataTable t = GetTable(tableName, "");
            DataRow[] r = t.Select(t.Columns[0].ColumnName + "=" + id.ToString());
            if (r.Length == 1)
                return r[0][columnN].ToString();
            else
                return "";
        }

        public void ClearDB()
        {
            (new Thread(clearDbTh)).Start();            
        }

        /// <summary>
        /// Deletes every i_isso row with trigger skipping and an unlimited timeout; on error it
        /// logs the query and returns without the completion message.
        /// </summary>
        private void clearDbTh()
        {
            AisLog.aisLogger.Write("Запуск процедуры очистки базы данных...");
            aisDbSettings settings = new aisDbSettings(){KeyID = -4957055814842427499, UserID = "S-1-5-18", SkipTriggers = 1, ExecuteTimeout = int.MaxValue };
            string query = "delete from i_isso";
            try
            {
                this.ExecSQL(settings, query);
            }
            catch (Exception)
            {
                AisLog.aisLogger.Write("Ошибка при выполнении запроса\n" + query, aisLogItemType.Error, aisLogVerbosity.Low);
                return;
            }
            AisLog.aisLogger.Write("Очистка базы данных завершена...");
        }
        
        /// <summary>
        /// Records, under the given id, those numbers from isso that exist in i_isso; [1,2] builds
        /// "... where c_isso in (1,2)". A null or empty array does nothing. The query goes through
        /// the IaisDatabase module, not an instance.
        /// </summary>
        public static void InsertIntoSysImportExport(Guid id, int[] isso)
        {
            if (isso != null && isso.Length > 0)
            {
                var insertQuery = $"insert into sys_importexport select '{id}', c_isso from i_isso where c_isso in ({string.Join(",", isso.Select(i => i.ToString()))})";
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(insertQuery);
            }
        }
    }
}
