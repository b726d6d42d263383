/*
 * Server module that caches ISSO contract data fetched from a web API and mirrors it into the
 * i_sorg table. Start hosts the WCF service on a server and, outside stand-alone mode, launches an
 * initial refresh. It also registers with the planner, which calls Execute, and adds a console
 * command. RefreshIssoContracts downloads contracts and hands them under a lock to refreshDB,
 * which runs on a database thread. refreshDB filters the contracts, publishes them for
 * ContractsInfo, upserts i_sorg rows and deletes current rows that no published contract covers.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using AisModuleCore;
using Ais7Admin;
using Ais7Admin.ServerModules;
using System.Linq;
using AisLog;
using AisDatabaseCore;
using Ais7IssoManagement.IssoCheck;
using System.Data;
using System.Reflection;
using System.Threading;
using AisSysUtils;
using IAis7Connect;
using Newtonsoft.Json;

namespace Ais7IssoManagement.IssoContracts
{
    public class ais7IssoContractsServerModule : aisPlanner, IaisServerModule, IaisIssoContracts
    {
        private aisServiceHosting<ais7IssoContractsServerModule, IaisIssoContracts> host;
        /// <summary>
        /// Published, filtered contracts returned by ContractsInfo. The field is static, so every
        /// instance of the module shares one cache, and refreshDB replaces it by a whole-array
        /// assignment.
        /// </summary>
        private static ais7IssoContractInfo[] cData;
        private static ais7IssoContractInfo.ContractType[] cTypes;
        /// <summary>
        /// Raw download passed from RefreshIssoContracts to refreshDB under cDataLock. refreshDB
        /// takes it and resets it to null, so a second queued refreshDB with nothing new returns at
        /// once.
        /// </summary>
        private static ais7IssoContractInfo[] cDataRaw;
        private static readonly object cDataLock = new object();
        /// <summary>
        /// Travels with cDataRaw under the same lock; when true, refreshDB keeps ended contracts
        /// and ISSO ids unknown to the database.
        /// </summary>
        private bool forceOnRefreshDb = false;

        public Type getWCFInterface()
        {
            return null;
        }

        public aisStartOrder StartOrder()
        {
            return aisStartOrder.Lowest;
        }

        public ais7IssoContractInfo[] ContractsInfo(out ais7IssoContractInfo.ContractType[] cTypes)
        {
            // The out parameter hides the static field, so the class name is needed to read the
            // cache.
            cTypes = ais7IssoContractsServerModule.cTypes;
            return cData;
        }

        public aisModuleInitResult Init()
        {
            return aisModuleInitResult.Success;
        }

        public void UpdateParams(aisModuleParams mParams)
        {
        }

        public bool Start(aisModuleParams mParams)
        {
            // Only a server hosts the service, on the configured port over the basic HTTP binding.
            if (aisAppCoordinator.Instance.IsServer)
            {
                int port = Convert.ToInt32(AisConfig.aisConfig.keyValue("port"));
                host = new aisServiceHosting<ais7IssoContractsServerModule, IaisIssoContracts>(false);
                BasicHttpBinding binding = aisBinding.GetBinding(false);
                host.StartService(port, binding);
            }
            // Outside stand-alone mode, an initial refresh without force runs on a new thread and
            // the module joins the server planner. The IssoContract command turns on force when
            // any argument trims and lowercases to "force".
            if (aisAppCoordinator.Instance.AppType != aisApplicationType.aisStandAlone)
            {
                (new Thread(refreshIssoC)).Start(false);
                aisAppCoordinator.Instance.GetModule<aisServerModulePlanner>().Register(this);
                aisAppCoordinator.Instance.GetModule<ais7CommandManager>().Register("IssoContract", new ais7CCMD()
                {
                    cmd = new Action<string[]>(((args) => RefreshIssoContracts(args.Any(i => i.Trim().ToLower() == "force")))),
                    description = "Обновление сведений о контрактах ИССО (force для обновления всех, включая уже завершенные)"
                });
            }
            return true;
        }

        public override string PlannerName => "IssoContract";

        public override string PlannerCaption => "Обновление сведений о контрактах ИССО";

        /// <summary>
        /// Default hour supplied to the aisPlanner base for the scheduled run.
        /// </summary>
        protected override short defaultHour => 6;

        public void Terminate()
        {
            host?.StopService();
        }

        public void SendMessage(int MessageId, object MessageData)
        {
        }

        public bool Equals(aisModuleParams mParams)
        {
            return true;
        }

        public bool StoreItInCollection()
        {
            return true;
        }

        /// <summary>
        /// Holds one i_sorg row while looking for rows that no published contract still covers.
        /// </summary>
        private class iSorgItem
        {
            public short n { get; set; }
            public short c_typ_org { get; set; }
            public int cid { get; set; }
            public int c_isso { get; set; }
            public int c_org { get; set; }
            public DateTime god { get; set; }
            public DateTime god_end { get; set; }

            /// <summary>
            /// Copies each column whose name matches a property; absent or DBNull columns leave
            /// defaults such as zero or DateTime.MinValue.
            /// </summary>
            public static iSorgItem Parse(DataRow row)
            {
                iSorgItem item = new iSorgItem();
                foreach (var propInfo in typeof(iSorgItem).GetProperties())
                {
                    if (row.Table.Columns.Contains(propInfo.Name) && row[propInfo.Name] != DBNull.Value)
                        propInfo.SetValue(item, row[propInfo.Name]);
                }
                return item;
            }

            /// <summary>
            /// Matches by contract id, organisation, type code, and membership of this ISSO in the
            /// contract's list.
            /// </summary>
            internal bool ContainsIn(ais7IssoContractInfo i)
            {
                return (i.Id == cid && i.Kor == c_org && (int)i.CType == c_typ_org && i.CIsso.Contains(c_isso));
            }

            internal string delSQL
            {
                get { return $"delete from i_sorg where c_isso = {c_isso} and n = {n}"; }
            }
        }

        private void refreshIssoC(object force)
        {
            // The thread start argument arrives as an object, and anything that is not a boolean
            // means no force.
            RefreshIssoContracts((force!= null && force is bool) ? (bool)force : false );
        }

        public override void Execute()
        {
            RefreshIssoContracts();
        }

        public void RefreshIssoContracts(bool force = false)
        {
            try
            {
                aisLogger.Write("Обновление сведений о контрактах по ИССО...", aisLogItemType.Info, aisLogVerbosity.Trace);
                // Requests all contracts, not only active ones; a null reply leaves the cache and
                // the database untouched.
                var newData = new aisIssoContractsClient().ContractsInfo(false);
                if (newData != null)
                {
                    // Data and flag are stored together, so refreshDB never pairs one call's data
                    // with another call's flag. A later call made before refreshDB runs overwrites
                    // both.
                    lock (cDataLock)
                    {
                        cDataRaw = newData;
                        forceOnRefreshDb = force;
                    }
                    // Database work runs on a thread registered with the database thread module,
                    // so this method returns before the cache changes.
                    aisAppCoordinator.Instance.GetModule<aisDatabaseThread>().AddThread(new Thread(refreshDB), "Обновление сведений о контрактах по ИССО");
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the planner, the startup thread and the
                // command carry on.
                aisLogger.Write(ex);
            }
        }

        protected void refreshDB()
        {
            var db = aisAppCoordinator.Instance.GetModule<aisDatabase>();
            while (!db.InitComplete) Thread.Sleep(200);
            ais7IssoContractInfo[] source;
            bool force;
            lock (cDataLock)
            {
                source = cDataRaw;
                force = forceOnRefreshDb;
                cDataRaw = null;
            }
            // Another refreshDB has already consumed this download.
            if (source == null) return;
            var dataTemp = source.ToList();
            if (!force)
            {
                // Оставляем в контрактах только ИССО, существующие в базе
                var allIssoExistsDT = db.ExecSQLReader("select c_isso from i_isso").Select();
                var allIssoExists = allIssoExistsDT.ToList().ConvertAll(i => (int)i["c_isso"]);
                foreach (var i in source)
                {
                    // ClearISSO modifies the contract objects themselves, and dataTemp holds the
                    // same references, so it sees the trimmed lists.
                    i.ClearISSO(allIssoExists.ToArray());

                }
                // При штатном запуске отбрасывем все неактуальные контракты (у которых окончание ранее чем год назад)
                dataTemp.RemoveAll(i => !i.Active && !i.Warranty && i.DateEnd < DateTime.Now.AddYears(-1));
            }

            // Удаляем пустые, с нулевыми ИССО
            dataTemp.RemoveAll(i => i.IssoCount == 0);
            // Переложили данные в финальный массив
            var result = dataTemp.ToArray();
            // ContractsInfo callers see the new array from this point, before the database writes
            // below.
            cData = result;

            aisLogger.Write("Обновление сведений о контрактах по ИССО. Получено записей: " + result.Length.ToString(), aisLogItemType.Debug, aisLogVerbosity.Trace);
            foreach (var i in result)
                i.WriteToDB(db);

            // Обрабатываем коллизии в таблице I_SORG - все текущие записи по тем ИССО, которые не вксключены в обработанную коллекцию
            var dt = db.ExecSQLReader("select c_isso, n, c_typ_org, c_org, god, god_end, cid from i_sorg where cid is not null and now() between god and god_end");
            List<iSorgItem> delItem = new List<iSorgItem>();
            foreach (var i in dt.Select().Select(i => iSorgItem.Parse(i)))
            {
                // All over an empty result is true, so an empty result deletes every current
                // contract-linked row.
                if (result.All(j => !i.ContainsIn(j)))
                    delItem.Add(i);
            }

            foreach (var i in delItem)
            {
                db.ExecSQL(i.delSQL);
            }
            aisLogger.Write("Обновление сведений о контрактах по ИССО завершено", aisLogItemType.Debug, aisLogVerbosity.Trace);
        }
    }

    public class ais7IssoContractInfo
    {
        /// <summary>
        /// Numeric values are the c_typ_org codes written to i_sorg.
        /// </summary>
        public enum ContractType
        {
            [System.ComponentModel.Description("Обследование")]
            Survey = 6,
            [System.ComponentModel.Description("Содержание")]
            Maintenance = 2,
        }

        public int Id { get; set; }
        public int[] CIsso { get; set; }
        public DateTime DateStart { get; set; }
        public DateTime DateEnd { get; set; }
        /// <summary>
        /// An end date of DateTime.MinValue means open-ended: active from DateStart onward.
        /// </summary>
        public bool Active {
            get
            {
                DateTime de = DateEnd == DateTime.MinValue ? DateTime.MinValue : DateEnd;
                DateTime now = DateTime.Now;
                return (de == DateTime.MinValue && DateStart <= now) || now.Between(DateStart, de);
            } 
        }
        /// <summary>
        /// Only top-level contracts (Parent 0) get a warranty. It covers an open-ended contract, or
        /// WarrantyMonths after DateEnd, which is 12 months by default.
        /// </summary>
        public bool Warranty
        {
            get
            {
                DateTime now = DateTime.Now;
                return Parent == 0 && (DateEnd == DateTime.MinValue || now.Between(DateEnd, DateEnd.AddMonths(WarrantyMonths)));
            }                
        }
        public short WarrantyMonths = 12;
        public int Parent { get; set; } = 0;
        public ContractType CType { get; set; }
        public string Info { get; set; }
        public int Kor { get; set; }

        /// <summary>
        /// Inserts or updates one i_sorg row per ISSO, keyed by ISSO, contract id and type code,
        /// passing SkipTriggers with each write.
        /// </summary>
        public void WriteToDB(IaisDatabaseAtServer db)
        {
            var setting = new aisDbSettings() { SkipTriggers = 1 };

            // Ids missing from i_isso are skipped, and nothing is written when none remain.
            int[] DL = db.ExecSQLReader((aisDbSettings)null, $"select c_isso from i_isso where c_isso in ({CIsso.ToListStr()})").Select().Select(i => (int)i[0]).ToArray();
            if(DL.Length > 0)
            {
                // Existing rows for these ISSO are read once and filtered in memory for each ISSO.
                using (var DTSorg = db.ExecSQLReader((aisDbSettings)null, $"select * from i_sorg where c_isso in ({DL.ToListStr()})"))
                {
                    foreach (var c_isso in DL)
                    {
                        var rowSorg = DTSorg.Select($"c_isso = {c_isso} and cid = {Id} and c_typ_org = {(int)CType}").FirstOrDefault();
                        // Первая вставка
                        if (rowSorg == null)
                        {
                            // Single quotes are doubled for the SQL literal, and empty or null
                            // Info is stored as null.
                            string info = string.IsNullOrEmpty(Info) ? "null" : "'" + Info.Replace("'", "''") + "'";
                            // The next n is computed in the same statement as max(n)+1 for that
                            // ISSO, or 1 if it has no rows, so existing n values 1 and 3 give 4.
                            string n = $@"insert into i_sorg (c_isso, n, c_typ_org, c_org, god, god_end, prim, cid)
                                            select i_isso.c_isso, coalesce(max(i_sorg.n)+1, 1), {(int)CType}, 
                                                    {Kor}, {DateStart.DateToDbString()}, {DateEnd.DateToDbString()}, {info}, '{Id}'
                                            from i_isso 
                                                left outer join i_sorg on i_sorg.c_isso = i_isso.c_isso 
                                            where i_isso.c_isso =  {c_isso} group by i_isso.c_isso";
                            // Если все ок
                            try
                            {
                                db.ExecSQL(setting, n);
                            }
                            catch (Exception ex)
                            {
                                aisLogger.Write(ex);
                                // A failure abandons the remaining ISSO of this contract.
                                return;
                            }
                        }
                        else // иначе проверка заполненности
                        {
                            string info = string.IsNullOrEmpty(Info) ? "null" : "'" + Info.Replace("'", "''") + "'";
                            // The row is rewritten only when the organisation, the note or either
                            // date differs or is null.
                            if (rowSorg["c_org"] == DBNull.Value || rowSorg["prim"].ToString() != Info
                                || (int)rowSorg["c_org"] != Kor ||
                                rowSorg["god"] == DBNull.Value || (DateTime)rowSorg["god"] != DateStart ||
                                rowSorg["god_end"] == DBNull.Value || (DateTime)rowSorg["god_end"] != DateEnd
                                )
                            {
                                string n = $@"update i_sorg set c_org = {Kor}, god = {DateStart.DateToDbString()}, 
                                        god_end = {DateEnd.DateToDbString()}, prim = {info} where c_isso = {c_isso} and cid = {Id} and c_typ_org = {(int)CType}";
                                try
                                {
                                    db.ExecSQL(setting, n);
                                }
                                catch (Exception ex)
                                {
                                    aisLogger.Write(ex);
                                    return;
                                }

                            }
                        }
                    }
                }
            }
        }
        public void ClearISSO(int[] issoList)
        {
            // Keeps ids found in issoList in their original order; a null list becomes an empty
            // array.
            var list = CIsso?.ToList() ?? new List<int>();
            list.RemoveAll(i => !issoList.Contains(i));
            CIsso = list.ToArray();
        }
        public int IssoCount
        {
            get
            {
                return CIsso == null ? 0 : CIsso.Length;
            }
        }

        /// <summary>
        /// Runs one T-SQL batch per ISSO. It reuses the row with the same type, organisation and
        /// start date, or else inserts one with the next n, then sets god_end on that row.
        /// </summary>
        internal void CheckDB(IaisDatabaseAtServer dbObject)
        {
            var session = new aisDbSettings() { KeyID = 0, SkipTriggers = 1 };
            foreach (var cIssoItem in CIsso)
            {
            string dbCheckSQL = $@"declare @cisso int = {cIssoItem}
                            declare @godend date = {DateEnd.DateToDbString()}
                            
                            declare @nn smallint
                            select @nn = n from i_sorg where c_isso = @cisso and C_TYP_ORG = {(int)CType} and C_ORG = {Kor} and god = {DateStart.DateToDbString()}
                            if(@nn is null) begin
                            	select @nn = coalesce(max(n), 0) + 1 from i_sorg where c_isso = @cisso
                            	insert into i_sorg (C_ISSO, n, C_TYP_ORG, c_org, god) values (@cisso, @nn, {(int)CType}, {Kor}, {DateStart.DateToDbString()})
                            end
                            
                            update i_sorg set GOD_END = @godend where C_ISSO = @cisso and n = @nn";
            dbObject.ExecSQL(session, dbCheckSQL);
            }
        }
    }

    public class aisIssoContractsClient : aisBaseApiClient
    {
        protected override string controllerName => "Master";

        /// <summary>
        /// Fetches contracts from the Master controller's ContractsInfo action through the base API
        /// client, passing activeOnly as the argument.
        /// </summary>
        public ais7IssoContractInfo[] ContractsInfo(bool activeOnly = false) => base.Get<ais7IssoContractInfo[]>("ContractsInfo", new { activeOnly }); 

    }
}
