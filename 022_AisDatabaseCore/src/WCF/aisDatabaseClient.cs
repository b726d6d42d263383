/*
 * Forwards database calls over a WCF channel, passing UserSettings with each one and decoding byte
 * results into DataTable objects with aisBinaryIStream. Start must succeed before any call, since
 * it creates the proxy. Reference tables fetched without a filter are cached by name in one
 * DataSet. GetTable(string), GetReferenceTableValue and the cached-table methods all share that
 * DataSet. Init starts a background thread that sets the application type once a database module
 * is available.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using MimeBex;
using AisDatabaseCore.dbObjects;
using AisModuleCore;

namespace AisDatabaseCore.WCF
{
    /// <summary>
    /// WCF database client and proxy
    /// </summary>
    public class aisDatabaseClient : aisClientModule, IaisDatabase, IaisDbClientWDbSettings
    {
        /// <summary>
        /// Stays null until UserSettings is assigned or UseDbSettings is called.
        /// </summary>
        private aisDbSettings internalSettings;

        // раньше модулей интерфейса: их Init читает настройки пользователя, а те передаются этому клиенту
        public override aisStartOrder StartOrder() => aisStartOrder.Critical_III;

        #region Init
        
        /// <summary>
        /// Returns at once. AppType is updated later on the background thread, so code that reads
        /// it right after Init may still see the old value.
        /// </summary>
        public override aisModuleInitResult Init()
        {
            var thr = new Thread(updateAppType);
            thr.Start();

            return aisModuleInitResult.Normal;
        }

        private void updateAppType()
        {
            try
            {
                IaisDatabase db = null;
                // Polls every 100 ms with no timeout until the coordinator returns a database
                // module.
                while ((db = aisAppCoordinator.Instance.GetModule<IaisDatabase>()) == null)
                    Thread.Sleep(100);

                object obj = db.ExecSQLScalar("select apptype from sys_database where c_database = " + aisAppCoordinator.Instance.DatabaseId.ToString());
                // Enum.Parse accepts either a member name or a numeric string. Any exception is
                // swallowed, so AppType then stays unchanged.
                if (obj != DBNull.Value && obj != null)
                    aisAppCoordinator.Instance.AppType = (aisApplicationType)Enum.Parse(typeof(aisApplicationType), obj.ToString());
            }
            catch
            { 
            }
        }

        /// <summary>
        /// On failure the message goes to the console, Start returns false and proxy stays null.
        /// </summary>
        public override bool Start(aisModuleParams mParams)
        {
            try
            {
                proxy = IAis7Connect.aisBinding.GetChannel<Iais7WcfDatabase>();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Returns the shared cached instance rather than a copy, and takes no lock. The result is
        /// null when the name is not cached.
        /// </summary>
        public DataTable GetCachedTable(string tableName)
        {
            return cachedRefTables.Tables[tableName];
        }

        public void RemoveCachedTable(string tableName)
        {
            if (cachedRefTables.Tables[tableName] != null)
                cachedRefTables.Tables.Remove(tableName);
        }

        /// <summary>
        /// DataTableCollection.Add throws DuplicateNameException when a table with that name is
        /// already cached, so call RemoveCachedTable first to replace one.
        /// </summary>
        public void SetCachedTable(DataTable table)
        {
            cachedRefTables.Tables.Add(table);
        }

        public string GetReferenceTableValue(string tableName, int id, int columnN)
        {
            DataTable table;
            // The lock covers only the cache check and the one-time load of the whole table with
            // an empty filter. Select below runs outside the lock.
            lock (cachedRefTables)
            {
                table = cachedRefTables.Tables[tableName];
                if (table == null)
                {
                    using (MemoryStream ms = new MemoryStream(proxy.GetTable(UserSettings, tableName, "")))
                    {
                        table = new aisBinaryIStream(ms).ReadDataTable();
                    }
                    table.TableName = tableName;
                    cachedRefTables.Tables.Add(table);
                }
            }

            // Filters on the first column. With a first column named c_x and id 5, the filter is
            // "c_x=5". Exactly one match returns column columnN as text; zero or several matches
            // return "".
            var rows = table.Select(table.Columns[0].ColumnName + "=" + id.ToString());
            if (rows.Length == 1)
                return rows[0][columnN].ToString();
            else
                return "";
        }

        /// <summary>
        /// Defaults to column index 1, the second column.
        /// </summary>
        public string GetReferenceTableValue(string tableName, int id) => GetReferenceTableValue(tableName, id, 1);

        public aisDbTable GetTableInfo(string tableName) => proxy.GetTableInfo(tableName);

        /// <summary>
        /// Not cached, so every call goes to the server.
        /// </summary>
        public DataTable GetTable(string tableName, int cIsso)
        {
            DataTable table;
            using (MemoryStream ms = new MemoryStream(proxy.GetTableCIsso(UserSettings, tableName, cIsso)))
            {
                table = new aisBinaryIStream(ms).ReadDataTable();
            }
            table.TableName = tableName;
            return table;
        }

        public DataTable GetTable(string tableName, string filter)
        {
            DataTable table;
            using (MemoryStream ms = new MemoryStream(proxy.GetTable(UserSettings, tableName, filter)))
            {
                table = new aisBinaryIStream(ms).ReadDataTable();
            }
            table.TableName = tableName;
            return table;
        }

        /// <summary>
        /// Uses the same cache as GetReferenceTableValue. It returns a copy, so callers can change
        /// the result without altering the cached table.
        /// </summary>
        public DataTable GetTable(string tableName)
        {
            DataTable dt;
            lock (cachedRefTables)
            {
                dt = cachedRefTables.Tables[tableName];
                if (dt == null)
                {
                    using (MemoryStream ms = new MemoryStream(proxy.GetTable(UserSettings, tableName, "")))
                    {
                        dt = new aisBinaryIStream(ms).ReadDataTable();
                    }
                    dt.TableName = tableName;
                    cachedRefTables.Tables.Add(dt);
                }
            }
            return dt.Copy();
        }

        public aisDbSettings UserSettings
        {
            // With no settings assigned, each read returns a new aisDbSettings, so changes made to
            // it are not kept between reads.
            get { return internalSettings == null ? new aisDbSettings() : internalSettings; }
            set { internalSettings = value; }
        }

        public DataTable ExecSQLReader(string sqlText) => ExecSQLReader(sqlText, null);

        public DataTable ExecSQLReader(string sqlText, IEnumerable<aisDbParam> pList)
        {
            DataTable table;
            using (MemoryStream ms = new MemoryStream(proxy.ExecSQLReaderAsBytes(UserSettings, sqlText, pList?.ToArray())))
            {
                table = new aisBinaryIStream(ms).ReadDataTable();
            }
            return table;
        }

        /// <summary>
        /// A null from the proxy is mapped to DBNull.Value, so callers test a single sentinel.
        /// </summary>
        public object ExecSQLScalar(string sqlText) => proxy.ExecSQLScalar(UserSettings, sqlText) ?? DBNull.Value;

        public T ExecSQLScalar<T>(string sqlText)
        {
            var obj = proxy.ExecSQLScalar(UserSettings, sqlText);
            // Convert.ChangeType converts the value. Null or DBNull gives default(T), for example
            // 0 for int.
            return (obj != DBNull.Value && obj != null) ? (T)Convert.ChangeType(obj, typeof(T)) : default(T);
        }

        public int ExecSQLTransaction(IEnumerable<string> queries) => proxy.ExecSQLTransaction(UserSettings, queries);

        public int ExecSQLTransaction(string query) => ExecSQLTransaction(new string[] { query });

        public int ExecSQL(string sqlText) => ExecSQL(UserSettings, sqlText);        

        /// <summary>
        /// Swaps ContractId only for this call. The finally block restores it even when ExecSQL
        /// fails.
        /// </summary>
        public int ExecSQL(string sqlText, int contractId)
        {
            aisDbSettings ds = UserSettings;
            int oldContractId = ds.ContractId;
            ds.ContractId = contractId;
            try
            {
                return ExecSQL(ds, sqlText);
            }
            finally
            {
                ds.ContractId = oldContractId;
            }
        }

        /// <summary>
        /// Null settings fall back to UserSettings. Any exception becomes -1.
        /// </summary>
        public int ExecSQL(aisDbSettings settings, string sqlText)
        {
            try
            {
                return proxy.ExecSQL(settings == null ? UserSettings : settings, sqlText);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// This call is not wrapped in try, so exceptions from the proxy reach the caller.
        /// </summary>
        public int ExecSQLUpdate(string tableName, Dictionary<string, object> param, string filter, aisDbSettings settings = null) => 
            proxy.ExecSQL(settings == null ? UserSettings : settings, aisDbHelper.UpdateSQL(tableName, param, filter));

        public int UpdateData(DataTable data)
        {
            return UpdateData(null, data);
        }

        public int UpdateData(DataTable data, int contractId)
        {
            aisDbSettings ds = UserSettings;
            int oldContractId = ds.ContractId;
            ds.ContractId = contractId;
            try
            {
                return UpdateData(ds, data);
            }
            finally
            {
                ds.ContractId = oldContractId;
            }
        }

        /// <summary>
        /// GetChanges returns null when nothing changed, which gives 0 without a server call. Any
        /// exception gives Int32.MinValue, keeping it apart from a row count.
        /// </summary>
        public int UpdateData(aisDbSettings settings, DataTable data)
        {
            try
            {
                var tableChanges = data.GetChanges();
                return tableChanges != null ? proxy.UpdateData(settings == null ? UserSettings : settings, tableChanges) : 0;
            }
            catch
            {
                return Int32.MinValue;
            }
        }

        public aisDbObjectList GetTablesList(aisDbObjectType tablesType)=> proxy.GetTablesList(tablesType);

        public void Restore(IEnumerable<int> history, string logFile) => proxy.Restore(history, logFile);

        public void UseDbSettings(aisDbSettings settings)
        {
            UserSettings = settings;
        }

        /// <summary>
        /// Null until Start succeeds. Every server call goes through it.
        /// </summary>
        protected Iais7WcfDatabase proxy = null;

        /// <summary>
        /// The reference-table cache lives as long as this object. Entries are keyed by table name
        /// and are dropped only through RemoveCachedTable.
        /// </summary>
        DataSet cachedRefTables = new DataSet();
    }
}
