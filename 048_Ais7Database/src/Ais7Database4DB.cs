/*
 * Exposes database operations for a named database through a hosted service. Each SQL call builds
 * a new ais7Database for the given name and forwards the SQL text and settings to it. Table reads
 * and updates look up the table description in the running Iais7Database module, then run against
 * a connection from the named database. Start hosts the service on the configured port only when
 * the application is the server; elsewhere it does nothing and reports success. Terminate stops
 * the host if one was created.
 */
using AisDatabaseCore;
using AisLog;
using AisModuleCore;
using IAis7Connect;
using Npgsql;
using System;
using System.Data;

namespace Ais7Database
{
    public class ais7Database4DB : IaisServerModule, Iais7Database4DB
    {
        /// <summary>
        /// Stays null until Start runs on the server, which is why Terminate uses a
        /// null-conditional call.
        /// </summary>
        aisServiceHosting<ais7Database4DB, Iais7Database4DB> host;
        public int ExecSQL4DB(string dbName, aisDbSettings settings, string sqlText)
        {
            ais7Database db = new ais7Database(dbName);
            return db.ExecSQL(settings, sqlText);
        }
        public object ExecSQLScalar4DB(string dbName, aisDbSettings settings, string sqlText)
        {
            ais7Database db = new ais7Database(dbName);
            return db.ExecSQLScalar(settings, sqlText);
        }
        public DataTable ExecSQLReader4DB(string dbName, aisDbSettings settings, string sqlText)
        {
            ais7Database db = new ais7Database(dbName);
            return db.ExecSQLReader(settings, sqlText);
        }
        /// <summary>
        /// Returns null when the Iais7Database module is absent or does not know tableName. The
        /// connection is closed in the finally block even when GetData throws.
        /// </summary>
        public DataTable GetTable4DB(string dbName, string tableName, string filter)
        {
            ais7Database db = new ais7Database(dbName);
            Iais7Database database = aisAppCoordinator.Instance.GetModule<Iais7Database>();
            if (database != null && (database as ais7Database)[tableName] != null)
            {
                NpgsqlConnection conn = db.GetConnection(null, false);
                try
                {
                    return (database as ais7Database)[tableName].GetData(filter, conn);
                }
                finally
                {
                    conn?.Close();
                }
            }
            else return null;
        }
        /// <summary>
        /// The table is matched by data.TableName. Returns -1 when the module is absent or the
        /// table is unknown; otherwise it returns whatever the table's Update reports.
        /// </summary>
        public int UpdateData4DB(string dbName, aisDbSettings settings, DataTable data)
        {
            ais7Database db = new ais7Database(dbName);
            Iais7Database database = aisAppCoordinator.Instance.GetModule<Iais7Database>();

            if (database != null && (database as ais7Database)[data.TableName] != null)
                return (database as ais7Database)[data.TableName].Update(settings, data, db.GetConnection(settings, false));
            else return -1;
        }
        public bool Start(aisModuleParams mParams)
        {
            if (aisAppCoordinator.Instance.IsServer)
            {
                // The listening port comes from the "port" configuration key.
                Int32 port = Convert.ToInt32(AisConfig.aisConfig.keyValue("port"));

                host = new aisServiceHosting<ais7Database4DB, Iais7Database4DB>(false);
                return host.StartService(port, aisBinding.GetBinding(true));
            }
            else return true;
        }
        public Type getWCFInterface()
        {
            return null;
        }
        public aisStartOrder StartOrder()
        {
            // Asks to be started before client-side modules.
            return aisStartOrder.BEFORE_CLIENT;
        }
        public bool StoreItInCollection()
        {
            return true;
        }
        public aisModuleInitResult Init()
        {
            return aisModuleInitResult.S_OK;
        }
        public void UpdateParams(aisModuleParams mParams)
        {

        }
        public void Terminate()
        {
            host?.StopService();
        }
        public void SendMessage(Int32 MessageId, object MessageData)
        {

        }
        public bool Equals(aisModuleParams mParams)
        {
            return true;
        }
    }

}
