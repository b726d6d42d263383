/*
 * Forwards access and locking calls to the security service through a channel that a Start
 * overload creates, and caches table metadata locally. Table lookups try the cache first and then
 * ask the server or the database module, caching what they get.
 */
using System;
using System.Security.Principal;
using AisModuleCore;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisConfig;
using AisSysUtils;

namespace Ais7Sequrity
{
    public class aisSequrityClient : aisClientModule, IaisSequrity
    {
        /// <summary>
        /// Stays null until a Start overload succeeds; the forwarding methods call through it.
        /// </summary>
        protected IaisSequrity proxy = null;
        /// <summary>
        /// Holds tables found by name or constraint group; entries are only added, never removed.
        /// </summary>
        private aisDbObjectList cachedTables = new aisDbObjectList();

        protected virtual IaisSequrity createProxy()
        {
            return IAis7Connect.aisBinding.GetChannel<IaisSequrity>();
        }

        /// <summary>
        /// mParams is not used, and any exception while creating the channel is reported as false.
        /// </summary>
        public override bool Start(aisModuleParams mParams)
        {
            try
            {
                proxy = createProxy();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// On failure, the error message is written to the console and false is returned.
        /// </summary>
        public bool Start(String ServerHost, int Port)
        {
            try
            {
                proxy = IAis7Connect.aisBinding.GetChannel<IaisSequrity>(ServerHost, Port);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// On a cache miss the server result is cached, so a repeat call with the same name makes
        /// no remote call.
        /// </summary>
        public aisDbTable DbTableInfo(String tableName)
        {
            aisDbTable tbl = (aisDbTable)cachedTables[tableName];

            if (tbl == null)
            {
                tbl = proxy.DbTableInfo(tableName);
                cachedTables.Add(tbl);
            }
            return tbl;

        }

        /// <summary>
        /// withDatabase true reads the table from the local database module; because the cache is
        /// shared, a later call with either flag returns whichever table was cached first.
        /// </summary>
        public aisDbTable DbTableInfo(String tableName, bool withDatabase)
        {
            aisDatabase db = AisModuleCore.aisAppCoordinator.Instance.GetModule<aisDatabase>();
            aisDbTable tbl = (aisDbTable)cachedTables[tableName];

            if (tbl == null)
            {
                tbl = withDatabase ? db[tableName] : proxy.DbTableInfo(tableName);
                cachedTables.Add(tbl);
            }
            return tbl;

        }

        /// <summary>
        /// For example, cGrConstr 5 returns the first cached table with C_gr_constr 5; otherwise
        /// information tables are scanned, and null is returned uncached if none match.
        /// </summary>
        public aisDbTable DbTableInfo(int cGrConstr) // сначала ищем таблицу среди закэшированных, потом - в списке таблиц базы данных
        {
            foreach (aisDbTable at in cachedTables)
            {
                if (at.C_gr_constr == cGrConstr) return at;
            }

            var proxy = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisSequrity>();

            var tbls = AisModuleCore.aisAppCoordinator.Instance.GetModule<aisDatabase>().GetTablesList(aisDbObjectType.InformationTable);
            foreach (aisDbObject obj in tbls)
            {
                if (obj is aisDbTable && (obj as aisDbTable).C_gr_constr == cGrConstr)
                {
                    cachedTables.Add(obj);
                    return (aisDbTable)obj;
                }
            }

            return null;
        }

        public String DbTableDesc(String tableName)
        {
            return DbTableInfo(tableName).Caption;
        }

        /// <summary>
        /// Any exception, including one from a null proxy, yields aisAccess.Denided.
        /// </summary>
        public aisAccess GetModuleAccess(aisModuleEnum moduleName)
        {
            try
            {
                return proxy.GetModuleAccess(moduleName);
            }
            catch
            {
                return aisAccess.Denided;
            }
        }

        /// <summary>
        /// Unlike GetModuleAccess, this lets exceptions reach the caller.
        /// </summary>
        public Tuple<aisAccess, string> GetIssoAccess(int cIsso, aisSequrityServerModule.accessParams exData)
        {
            return proxy.GetIssoAccess(cIsso, exData);
        }

        public bool LockIssoGroup(int cIsso, string group, bool state)
        {
            return proxy.LockIssoGroup(cIsso, group, state);
        }

        public void LockIssoHRestore(int[] issoList)
        {
            proxy.LockIssoHRestore(issoList);
        }

        public void UnLockIssoHRestore(int[] issoList)
        {
            proxy.UnLockIssoHRestore(issoList);
        }
    }



}
