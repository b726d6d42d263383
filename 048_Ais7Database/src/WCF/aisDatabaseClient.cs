/*
 * Client-side database module that forwards queries, updates and metadata requests to a service
 * channel opened in Start, and turns the returned memory streams into DataTables with
 * aisBinaryIStream. Whole tables fetched once are kept in a shared DataSet cache and handed out as
 * copies or single values. Calls use UserSettings unless explicit settings are passed, and the
 * contract-id overloads patch those settings for one call and then restore them. Start has to run
 * before any forwarding call, since proxy is null until then; the web variant opens the channel
 * with Windows credentials taken from configuration.
 */
using AisModuleCore;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Data;

using AisLog;
using AisSysUtils;
using MimeBex;
using AisDatabaseCore;

namespace Ais7Database.WCF
{
    public class aisDatabaseClient : aisClientModule, Iais7Database, IaisDbClientWDbSettings
    {
        /// <summary>
        /// Stays null until Start succeeds, so every forwarding method depends on Start having run.
        /// </summary>
        protected Iais7WcfDatabase proxy = null;
        private aisDbSettings internalSettings;
        DataSet cachedRefTables = new DataSet();
        public override aisModuleInitResult Init()
        {
            // The application-type lookup runs on a background thread so Init returns at once.
            new Thread(new ThreadStart(updateAppType)).Start();

            return aisModuleInitResult.aisOK;
        }

        void updateAppType()
        {
            try
            {
                Iais7Database db = null;
                // Polls every 100 ms, with no timeout, until the coordinator can hand out an
                // Iais7Database module.
                while ((db = aisAppCoordinator.Instance.GetModule<Iais7Database>()) == null)
                    Thread.Sleep(100);
                var row = db.ExecSQLScalar("select apptype from sys_database where c_database = " + aisAppCoordinator.Instance.DatabaseId.ToString());
                // AppType is left untouched when the query yields null or DBNull; a value
                // Enum.Parse cannot read throws into the empty catch, which also leaves AppType as
                // it was.
                if (row != DBNull.Value && row != null)
                    aisAppCoordinator.Instance.AppType = (aisApplicationType)Enum.Parse(typeof(aisApplicationType), row.ToString());
            }
            catch
            {
            }
        }

        public override bool Start( aisModuleParams mParams)
        {
            try
            {
                // устанавливаем связь с веб-сервисом
                proxy = IAis7Connect.aisBinding.GetChannel<Iais7WcfDatabase>();
            }
            catch (Exception ex)
            {
                // The message goes only to the console, and false tells the caller the module did
                // not start.
                Console.WriteLine(ex.Message);
                return false;
            }
            return true;
        }


        public DataTable GetCachedTable(string tableName)
        {
            return cachedRefTables.Tables[tableName];
        }

        public void RemoveCachedTable(string tableName)
        {
            if (cachedRefTables.Tables[tableName] != null)
                cachedRefTables.Tables.Remove(tableName);
        }

        public void SetCachedTable(DataTable table)
        {
            cachedRefTables.Tables.Add(table);
        }

        /// <summary>
        /// Loads the table into the cache on first use, selects rows whose first column equals id
        /// and returns column columnN as text. For example, with a first column named ID and id 7
        /// the filter is "ID=7"; exactly one match gives that row's value, while zero or several
        /// matches give "".
        /// </summary>
        public string GetReferenceTableValue(String tableName, int id, int columnN)
        {
            DataRow[] rows;
            lock (cachedRefTables)
            {
                DataTable sourceTable = CachedTable(tableName);
                // Only the Select runs under the lock; the value is read from the found row after
                // the lock is released.
                rows = sourceTable.Select(sourceTable.Columns[0].ColumnName + "=" + id.ToString());
            }
            
            if (rows.Length == 1)
                return rows[0][columnN].ToString();
            else
                return "";
        }

        public string GetReferanceTableValue(String tableName, int id)
        {
            // Index 1 is the second column of the reference table.
            return GetReferenceTableValue(tableName, id, 1);
        }

        public ais7DbTable GetTableInfo(string tableName)
        {
            return proxy.GetTableInfo(tableName);
        }

        public DataTable GetTable(string tableName, int cIsso)
        {
            DataTable ret = null;
            using (MemoryStream ms = proxy.GetTableCIsso(UserSettings, tableName, cIsso))
            {
                aisBinaryIStream stream = new aisBinaryIStream(ms);
                ret = stream.ReadDataTable();
            }
            ret.TableName = tableName;
            return ret;
        }

        public DataTable GetTable(string tableName, string filter)
        {
            DataTable ret = null;
            using (MemoryStream ms = proxy.GetTable(UserSettings, tableName, filter))
            {
                aisBinaryIStream stream = new aisBinaryIStream(ms);
                ret = stream.ReadDataTable();
            }
            ret.TableName = tableName;
            return ret;
        }

        public DataTable GetTable(string tableName)
        {
            // A copy is returned so callers can edit rows without changing the shared cached
            // table.
            return CachedTable(tableName).Copy();
        }

        private DataTable CachedTable(string tableName)
        {
          DataTable sourceTable;
          // Check and load run under one lock, so concurrent first requests for the same name
          // fetch it only once; the fetch passes an empty filter.
          lock( cachedRefTables)
          {
              sourceTable = cachedRefTables.Tables[tableName];
              if (sourceTable == null)
              {
                  using (MemoryStream ms = proxy.GetTable(UserSettings, tableName, ""))
                  {
                      aisBinaryIStream stream = new aisBinaryIStream(ms);
                      sourceTable = stream.ReadDataTable();
                  }
                  sourceTable.TableName = tableName;
                  cachedRefTables.Tables.Add(sourceTable);
              }
          }

            return sourceTable;
        }

        public aisDbSettings UserSettings
        {
            // With no stored settings each read returns a fresh default object, so changes made to
            // it are not kept.
            get { return (internalSettings == null) ? new aisDbSettings() : internalSettings;  }
            set { internalSettings = value; }
        }
        public DataTable ExecSQLReader(string sqlText)
        {
            DataTable ret;

            using (MemoryStream ms = proxy.ExecSQLReader(UserSettings, sqlText))
            {
                aisBinaryIStream stream = new aisBinaryIStream(ms);
                ret = stream.ReadDataTable();
            }

               return ret;
        }

        public object ExecSQLScalar(string sqlText)
        {


            return proxy.ExecSQLScalar( UserSettings, sqlText);
        }
        public T ExecSQLScalar<T>( string sqlText)
        {
            object o = proxy.ExecSQLScalar(UserSettings, sqlText);
            // null and DBNull give default(T); any other value goes through Convert.ChangeType, so
            // a scalar 42 returned as long and requested as int yields 42, and a value that cannot
            // be converted throws.
            return (o != DBNull.Value && o != null) ? (T)Convert.ChangeType(o, typeof(T)) : default(T);
        }

        public bool ExecSQLTransaction(List<string> queries)
        {
            return proxy.ExecSQLTransaction( UserSettings, queries);
        }


        public int ExecSQL(string sqlText)
        {
            return ExecSQL( null, sqlText);
        }
        /// <summary>
        /// The finally restores the previous ContractId even if the call throws. When no settings
        /// are stored, the patched object is a fresh default that is dropped afterwards.
        /// </summary>
        public int ExecSQL(String sqlText, int contractId)
        {
            var sets = UserSettings;
            var oldContractId = sets.ContractId;
            sets.ContractId = contractId;
            try
            {
                return ExecSQL( sets, sqlText);
            }
            finally
            {
                sets.ContractId = oldContractId;
            }
        }

        public int ExecSQL(aisDbSettings settings, string sqlText)
        {
            try
            {
                // Any exception, including one raised while proxy is still null, is reported as -1
                // instead of being thrown.
                return proxy.ExecSQL( (settings == null) ? UserSettings : settings, sqlText);
            }
            catch
            {
                return -1;
            }
        }

        public int ExecSQLUpdate(string tableName, Dictionary<string, object> param, String filter, aisDbSettings settings = null)
        {
            // Settings are passed on as given, so here null reaches the service instead of being
            // replaced by UserSettings.
            return proxy.ExecSQLUpdate(tableName, param, filter, settings);
        }

        public int UpdateData(DataTable data)
        {
            return UpdateData( null, data);
        }
        public int UpdateData(DataTable data, int contractId)
        {
            var sets = UserSettings;
            var oldContractId = sets.ContractId;
            sets.ContractId = contractId;
            try
            {
                return UpdateData( sets, data);
            }
            finally
            {
                sets.ContractId = oldContractId;
            }
        }


        public int UpdateData(aisDbSettings settings, DataTable data)
        {
            try
            {
                // Only added, modified or deleted rows are sent; when nothing is pending
                // GetChanges returns null and 0 is returned without calling the service.
                DataTable changes = data.GetChanges();
                return (changes != null) ? proxy.UpdateData((settings == null) ? UserSettings : settings, changes) : 0;
            }
            catch
            {
                // int.MinValue marks failure, distinct from the -1 that ExecSQL uses.
                return int.MinValue;
            }
        }

        public ais7DbObjectList GetTablesList(ais7DbObjectType tablesType)
        {
            return proxy.GetTablesList(tablesType);
        }

        public void Restore(DataTable history, string logFile)
        {
            proxy.Restore(history, logFile);
        }

        public int ExecSQLInsert(string tableName, Dictionary<string, object> param, aisDbSettings settings = null)
        {
            return proxy.ExecSQLInsert(tableName, param, settings);
        }

        public void UseDbSettings(aisDbSettings settings)
        {
            UserSettings = settings;
        }
    }

    public class ais7WebDatabaseClient : aisDatabaseClient
    {
        /// <summary>
        /// The web client initializes only when the application type is appWebNTS and otherwise
        /// reports that no initialization is needed.
        /// </summary>
        public override aisModuleInitResult Init()
        {
            return ( aisAppCoordinator.Instance.AppType == aisApplicationType.appWebNTS) ? aisModuleInitResult.aisOK : aisModuleInitResult.aisInitNotNeccessary;
        }

        public override bool Start(aisModuleParams mParams)
        {
            try
            {
                // User name and password come from the WebLogin and WebPass configuration keys;
                // any failure, including channel creation, makes Start return false without
                // logging.
                System.ServiceModel.Description.ClientCredentials clientCredentials = new System.ServiceModel.Description.ClientCredentials();
                clientCredentials.Windows.ClientCredential.Domain = "welvivex";
                clientCredentials.Windows.ClientCredential.UserName = AisConfig.aisConfig.keyValue("WebLogin");
                clientCredentials.Windows.ClientCredential.Password = AisConfig.aisConfig.keyValue("WebPass");

                proxy = IAis7Connect.aisBinding.GetChannel<Iais7WcfDatabase>( clientCredentials);
            }
            catch 
            {
                return false;
            }
            return true;
        }
    }
}
