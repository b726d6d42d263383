/*
 * Security server module. On start it registers the access-key ISSO rule and hosts the
 * IaisSequrity service over an HTTP binding on the configured port. CheckUser maps a Windows
 * identity to database roles through sys_item. DbTableInfo and GetModuleAccess look up the
 * caller's session and turn its roles into table, column and module access, taking the lowest
 * level granted. ISSO access is decided by a static list of pluggable rules that every instance
 * shares. AddRule keeps one rule per type, and rulesLock guards the list.
 */
using Ais7Admin;
using Ais7Admin.WCF;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisDatabaseCore.Drivers;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using IAis7Connect;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using static AisModuleCore.aisModulePlugin;

namespace Ais7Sequrity
{
    public class aisSequrityServerModule : IaisServerModule, IaisSequrity, Iais7SequrityServer
    {
        private aisServiceHosting<aisSequrityServerModule, IaisSequrity> host;

        /// <summary>
        /// On Mono, User and Groups throw NotImplementedException. In that case the user item gets
        /// a null SID, no groups are added, and the cache is cleared by name instead of by SID.
        /// </summary>
        public ais7UserRoleList CheckUser(WindowsIdentity userIdentity, int dbSet, out ais7SecurityItems itemsToCheck)
        {
            itemsToCheck = new ais7SecurityItems();
            SecurityIdentifier userSid = null;
            IEnumerable<IdentityReference> groups = new IdentityReference[0];
            try { userSid = userIdentity.User; groups = userIdentity.Groups; }
            catch (NotImplementedException) { } // Mono: SID и групп Windows нет, пользователь определяется по имени
            itemsToCheck.AddUser(userIdentity.Name, userSid);

            aisAppCoordinator.Instance.GetModule<aisDatabase>().ClearUserCache(userSid?.ToString() ?? userIdentity.Name);

            foreach (IdentityReference aux in groups)
            {
                try
                {
                    // Each group SID is translated to its account name. A group that cannot be
                    // translated is logged at debug level and left out.
                    var userString = ((NTAccount)((SecurityIdentifier)aux).Translate(typeof(NTAccount))).Value;
                    itemsToCheck.AddGroup(userString, new SecurityIdentifier(aux.Value));
                }
                catch { aisLogger.Write(String.Format("Error converting SecurityIdentifier {0} to group", ((SecurityIdentifier)aux).AccountDomainSid), aisLogItemType.Warning, aisLogVerbosity.Debug); }
            }

            var lst = new ais7UserRoleList();
            try
            {
                WindowsPrincipal wp = new WindowsPrincipal(userIdentity);
                // Only when dbSet is 0 does a Windows administrator skip the database lookup. The
                // list is given the placeholder role (-1, false), marked as an admin login and
                // returned. If creating the principal fails, the error is logged and the database
                // lookup runs instead.
                if (dbSet == 0 && wp.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    if (lst.Count == 0)
                        lst.Add(new ais7UserRole(-1, false));
                    lst.SetAdminLogin();
                    return lst;
                }
            }
            catch (Exception ex)
            { aisLogger.Write("Ошибка WindowsPrincipal " + ex.Message, aisLogItemType.Error, aisLogVerbosity.Debug); }

            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // Items with a null SID are skipped. A SID contributes roles only when exactly one
            // sys_item row has a guid equal to it, ignoring case.
            foreach (var i in itemsToCheck.Where(i => i.ItemSID != null))
            {
                String sql = "select c_item from sys_item where lower(guid) = '" + i.ItemSID.ToString().ToLower() + "'";
                DataTable dt = db.ExecSQLReader(sql);
                if (dt.Rows.Count == 1)
                    lst.LoadList((int)dt.Rows[0][0], i.isGroup, dbSet);
            }
            return lst;
        }

        /// <summary>
        /// Returns the lowest value in column 3 over rows whose column 2 text equals columnName, or
        /// over all rows when columnName is null. The search starts from AdminAccess. Passing ""
        /// selects rows with an empty or null column 2, because DBNull prints as an empty string.
        /// If no row matches, the result is Forbidden.
        /// </summary>
        private aisAccess GetAccess4Data(DataTable data, String columnName)
        {
            short cnt = 0;

            aisAccess acc = aisAccess.AdminAccess;
            foreach (DataRow dr in data.Rows)
                if (columnName == null || dr[2].ToString() == columnName)
                {
                    acc = (aisAccess)Math.Min((short)acc, (short)dr[3]);
                    cnt++;
                }

            if (cnt == 0) acc = aisAccess.Forbidden;

            return acc;
        }

        private aisDbTable UpdateTableInfo(aisDbTable tableInfo, ais7UserRoleList roles, bool isAdmin)
        {
            if (tableInfo == null) return null;

            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Extended parameters are read as XML from sys_param row 5. They are ignored unless
            // their keyId equals the key id reported by the admin module.
            object exParams = db.ExecSQLScalar(String.Format("select value from sys_param where id = {0}", 5));
            aisDatabase.ExtendedParametersXML exParamsXML = null;
            if (exParams != null && exParams.ToString() != "" && exParams != DBNull.Value)
            {
                exParamsXML = aisDatabase.ExtendedParametersXML.FromXml(exParams.ToString());
                if (exParamsXML.keyId != aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.Iais7Admin>().GetKeyID())
                    exParamsXML = null;
            }

            //Составляем список ограничений доступа
            List<string> lst2 = new List<string>();
            HashSet<string> overRide = new HashSet<string>();
            if (exParamsXML != null && !string.IsNullOrEmpty(exParamsXML.extValue))
            {
                var exParams2 = exParamsXML.extValue;
                // extValue is a comma-separated list of TABLE.COLUMN entries. Each V_ISSO entry is
                // also added for I_ISSO, e.g. "V_ISSO.X" adds "I_ISSO.X".
                lst2.AddRange(exParams2.Split(new char[1] { ',' }));
                lst2.AddRange(exParams2.Split(new char[1] { ',' }).Where<string>((System.Func<string, bool>)(t => t.Split(new char[1] { '.' })[0] == "V_ISSO")).Select<string, string>((System.Func<string, string>)(s => "I_ISSO." + s.Split(new char[1] { '.' })[1])).ToList<string>());
                // Entries are matched by table-name prefix. An entry containing '*' sets the table
                // and every column to ExportAccess and returns before any role check. Otherwise,
                // the part after the first '.' names a column that is forced to ExportAccess after
                // its normal rights are set.
                foreach (string cond in lst2.Where(item => item.StartsWith(tableInfo.Name)))
                {
                    if (cond.Contains("*"))
                    {
                        tableInfo.Access = aisAccess.ExportAccess;
                        foreach (var col in tableInfo.Columns) col.Access = aisAccess.ExportAccess;

                        return tableInfo; //Все может быть только на чтение
                    }
                    else overRide.Add(cond.Split(new char[1] { '.' })[1]);
                }
            }


            if (isAdmin)
            {
                tableInfo.Access = aisAccess.AdminAccess;

                foreach (var col in tableInfo.Columns)
                {
                    col.Access = aisAccess.AdminAccess;
                    if (overRide.Contains(col.Name)) col.Access = aisAccess.ExportAccess;
                }
            }
            else
            {
                // If there is no database module, a non-admin table keeps the access it arrived
                // with.
                if (db != null)
                {
                    //Сначала ищем все права доступа для таблицы
                    String sql = String.Format("select * from sys_roleaccess where c_gr_constr={0} and c_role in ({1})", tableInfo.C_gr_constr, roles.ToString(true));
                    // There are two result sets: one for the ToString(true) roles and one (dtOwn)
                    // for the ToString(false) roles. dtOwn wins whenever it gives anything other
                    // than Forbidden.
                    DataTable dt = db.ExecSQLReader(sql);
                    sql = String.Format("select * from sys_roleaccess where c_gr_constr={0} and c_role in ({1})", tableInfo.C_gr_constr, roles.ToString(false));
                    DataTable dtOwn = db.ExecSQLReader(sql);

                    // The "" filter picks the table-level rows, i.e. rows with no column name.
                    aisAccess acc = GetAccess4Data(dt, "");
                    aisAccess accOwn = GetAccess4Data(dtOwn, "");

                    tableInfo.Access = (accOwn != aisAccess.Forbidden) ? accOwn : acc;

                    //Теперь ищем права доступа для каждого столбца в результурующих данных
                    var drv = aisDataTableDriver.Create(tableInfo.Name);
                    foreach (var column in tableInfo.Columns)
                    {
                        acc = GetAccess4Data(dt, column.Name);
                        accOwn = GetAccess4Data(dtOwn, column.Name);

                        // Columns that the table driver lists as fixed export/import columns get
                        // AdminAccess regardless of roles. An override on the next line can still
                        // lower them to ExportAccess.
                        column.Access = (drv != null && drv.FixedExportImportColumns.Contains(column.Name)) ? aisAccess.AdminAccess : ((accOwn != aisAccess.Forbidden) ? accOwn : acc);

                        if (overRide.Contains(column.Name)) column.Access = aisAccess.ExportAccess;
                    }
                }
            }

            return tableInfo;
        }

        /// <summary>
        /// Rights come from the sys_rolemodule rows for the module named by the enum description.
        /// The ToString(false) roles win unless they give Forbidden. The constant 1 fills column 2,
        /// which GetAccess4Data ignores when the name is null. Without a database module the result
        /// is ExportAccess.
        /// </summary>
        private aisAccess GetModuleAcces(aisModuleEnum moduleName, ais7UserRoleList roles, bool isAdmin)
        {
            if (isAdmin) return aisAccess.AdminAccess;

            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            if (db != null)
            {
                String moduleNameString = aisEnum.GetEnumDescription(moduleName);

                string sql = String.Format("select c_role, id_module, 1, c_access from sys_rolemodule where id_module = (select id from sys_module where name ='{0}') and c_role in ({1})", moduleNameString, roles.ToString(true));
                DataTable dt = db.ExecSQLReader(sql);
                sql = String.Format("select c_role, id_module, 1, c_access from sys_rolemodule where id_module = (select id from sys_module where name ='{0}') and c_role in ({1})", moduleNameString, roles.ToString(false));
                DataTable dtOwn = db.ExecSQLReader(sql);

                aisAccess acc = GetAccess4Data(dt, null);
                aisAccess accOwn = GetAccess4Data(dtOwn, null);

                return (accOwn != aisAccess.Forbidden) ? accOwn : acc;
            }
            return aisAccess.ExportAccess;
        }

        private String extractUserName(String fullName)
        {
            if (fullName.IndexOf('\\') != -1)
                return fullName.Substring(fullName.IndexOf('\\') + 1, (fullName.Length - fullName.IndexOf('\\') - 1));
            else if (fullName.IndexOf('@') != -1)
                return fullName.Substring(0, fullName.IndexOf('@'));
            else
                return fullName;
        }

        #region IaisModule
        public Type getWCFInterface() { return null; }

        public aisStartOrder StartOrder()
        {
            return aisStartOrder.Secuity;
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
            // Adding the rule here replaces any earlier rule of the same type.
            AddRule(new issoAccessKey());

            Int32 port = Convert.ToInt32(AisConfig.aisConfig.keyValue("port"));

            BasicHttpBinding binding = IAis7Connect.aisBinding.GetBinding(true);

            host = new aisServiceHosting<aisSequrityServerModule, IaisSequrity>(false);
            host.StartService(port, binding);

            return true;
        }

        public void Terminate()
        {
            // host is null if Start never ran.
            host?.StopService();
        }

        public void SendMessage(Int32 MessageId, object MessageData)
        {
        }

        public bool Equals(aisModuleParams mParams) { return true; }

        public bool StoreItInCollection()
        {
            return true;
        }
        #endregion

        private static DateTime lastSync = new DateTime();

        #region IaisSequrity
        public aisDbTable DbTableInfo(String tableName)
        {
            try
            {
                // Polls every 100 ms, with no timeout, until the database module has finished
                // initialising.
                while (!aisAppCoordinator.Instance.GetModule<aisDatabase>().InitComplete)
                    Thread.Sleep(100);

                var tableInfo = aisAppCoordinator.Instance.GetModule<IaisDatabaseAtServer>().GetTableInfo(tableName);
                var user = aisAppCoordinator.Instance.GetModule<ais7ConnectedUsersData>().GetUserInfo(aisAppCoordinator.Instance.UserSid, aisAppCoordinator.Instance.UserIpAddress);

                // Access is narrowed only when a session exists for the caller's SID and IP.
                // Without one, the table info is returned as the database reported it.
                if (user != null) tableInfo = UpdateTableInfo(tableInfo, user.roleList, (user.dbId == 0));
                // For a table with C_gr_constr -1, column access is copied from the view whose
                // name replaces the first character with 'V', e.g. "I_ISSO" gives "V_ISSO". Only
                // columns present in both are changed.
                if (tableInfo != null && tableInfo.C_gr_constr == -1)
                {
                    aisDbTable vInfo = aisAppCoordinator.Instance.GetModule<IaisDatabaseAtServer>().GetTableInfo("V" + tableName.Substring(1));
                    if (user != null && vInfo != null)
                    {
                        vInfo = UpdateTableInfo(vInfo, user.roleList, (user.dbId == 0));
                        foreach (aisDbObject col in tableInfo.Columns)
                            if (vInfo.Columns.Exists(i => i.Name == col.Name))
                                col.Access = vInfo.Columns[col.Name].Access;
                    }
                }

                return tableInfo;
            }
            catch (Exception ex)
            {
                // The error is logged with the table name and then passed on to the caller.
                aisLogger.Write(String.Format("Error on DbTableInfo(\"{0}\"): {1}", tableName, ex.Message), aisLogItemType.Error, aisLogVerbosity.Debug);
                throw ex;
            }
        }

        public aisAccess GetModuleAccess(aisModuleEnum moduleName)
        {
            // -- Проверка на существование модуля --
            String moduleNameString = aisEnum.GetEnumDescription(moduleName);
            // The module needs a DLL named after the first dot-separated part of its description,
            // e.g. "A.B" needs "A.dll", found anywhere under the app directory. If no such file
            // exists, ExportAccess is returned without checking roles.
            String dllName = moduleNameString.Split('.').FirstOrDefault() + ".dll";
            String[] files = System.IO.Directory.GetFiles(aisAppCoordinator.AppDir, dllName, SearchOption.AllDirectories);
            if (files == null || files.Length == 0)
                return aisAccess.ExportAccess;

            var user = aisAppCoordinator.Instance.GetModule<ais7ConnectedUsersData>().GetUserInfo(aisAppCoordinator.Instance.UserSid, aisAppCoordinator.Instance.UserIpAddress);
            WindowsPrincipal principal = new WindowsPrincipal(callerIdentity);

            // Here admin status comes from the caller's Windows administrator role, not from dbId
            // as in DbTableInfo.
            return GetModuleAcces(moduleName, user.roleList, principal.IsInRole(WindowsBuiltInRole.Administrator));
        }

        // Mono: без защиты транспорта контекста безопасности вызова нет - пользователь процесса сервера
        private static WindowsIdentity callerIdentity
        {
            // Falls back to the process identity both when there is no call context and when
            // reading it throws one of the two listed exceptions.
            get
            {
                try { return ServiceSecurityContext.Current?.WindowsIdentity ?? WindowsIdentity.GetCurrent(); }
                catch (Exception ex) when (ex is NullReferenceException || ex is NotImplementedException) { return WindowsIdentity.GetCurrent(); }
            }
        }

        public void AddRule(IssoAccessRule rule)
        {
            lock (rulesLock)
            {
                // Keeps one rule per concrete type: any existing rule of the same type is removed
                // before the new one is added.
                rules.RemoveAll(i => i.GetType() == rule.GetType());
                rules.Add(rule);
            }
        }

        private String joinReasons(List<Tuple<aisAccess, String>> list, aisAccess a)
        {
            // Joins with ", " the non-empty reasons of entries whose access equals a, e.g. "A" and
            // "B" give "A, B". A null list gives "".
            return (list != null) ? String.Join(", ", list.Where(i => i.Item1 == a && !String.IsNullOrEmpty(i.Item2)).ToList().Select(i => i.Item2)) : "";
        }

        public Tuple<aisAccess, String> GetIssoAccess(int cIsso, accessParams exData)
        {
            var userName = aisAppCoordinator.Instance.UserSid;

            // The caller's SID replaces userName in both branches, so a passed exData object is
            // changed in place.
            if (exData == null) exData = new accessParams() { userName = userName };
            else exData.userName = userName;

            // Every rule is renewed under the lock before any rule is matched.
            lock (rulesLock)         
                foreach (var rule in rules) rule.Renew();

            // The base level is the lowest result of the access rules, or ExportAccess if there
            // are none. When the base is ExportAccess, the deny rules are not consulted.
            List<Tuple<aisAccess, String>> accessRules = rules.Where(r => r.RType == IssoAccessRule.RuleType.Access).ToList().ConvertAll(r => r.Match(cIsso, exData));
            aisAccess acc = (accessRules.Count == 0) ? aisAccess.ExportAccess : accessRules.Min(i => i.Item1);
            if (acc == aisAccess.ExportAccess) return new Tuple<aisAccess, String>(acc, joinReasons(accessRules, acc));

            // A deny rule that returns null does not apply. Matching deny rules can only lower the
            // level to the minimum of the base and their lowest result. The reason combines the
            // access reasons for the base level with the deny reasons for the final level and
            // skips empty parts.
            List<Tuple<aisAccess, String>> denyRules = rules.Where(r => r.RType == IssoAccessRule.RuleType.Deny).ToList().ConvertAll(r => r.Match(cIsso, exData)).FindAll(i => i != null);
            if (denyRules.Count > 0)
            {
                var denyAcc = (aisAccess)Math.Min((int)acc, (int)denyRules.Min(i => i.Item1));
                var reason = joinReasons(denyRules, denyAcc);
                return new Tuple<aisAccess, String>(denyAcc, String.Join(", ", new string[] { joinReasons(accessRules, acc), reason }.Where(i => !String.IsNullOrEmpty(i))));
            }

            return new Tuple<aisAccess, String>(acc, joinReasons(accessRules, acc));
        }

        public bool LockIssoGroup(int cIsso, string group, bool state)
        {
            var userName = aisAppCoordinator.Instance.UserSid;
            var ipAdress = aisAppCoordinator.Instance.UserIpAddress;

            // The group-lock rule is created and registered on first use. The lock is then added
            // or removed for the caller's SID and IP.
            var lockRule = rules.OfType<issoAccessLockGroup>().FirstOrDefault();
            if (lockRule == null) { lockRule = new issoAccessLockGroup(); AddRule(lockRule); }
            if (state) return lockRule.addLock(cIsso, group, userName, ipAdress);
            else return lockRule.removeLock(cIsso, group, userName, ipAdress);
        }

        public void LockIssoHRestore(int[] issoList)
        {
            // Union also drops duplicates, e.g. {1,2} plus {2,3} gives {1,2,3}. A new
            // history-restore rule built from the result then replaces the old one.
            lock (rulesLock) hRestoreList = hRestoreList.Union(issoList).ToArray();
            AddRule(new issoAccessHistoryRestore(hRestoreList));
        }

        public void UnLockIssoHRestore(int[] issoList)
        {
            // Removes the given ids, e.g. {1,2,3} minus {2} gives {1,3}, then rebuilds the rule in
            // the same way.
            lock (rulesLock) hRestoreList = hRestoreList.Except(issoList).ToArray();
            AddRule(new issoAccessHistoryRestore(hRestoreList));
        }

        private static int[] hRestoreList = new int[0];

        /// <summary>
        /// Static, so all module instances share one rule list.
        /// </summary>
        internal static List<IssoAccessRule> rules = new List<IssoAccessRule>();
        internal static Object rulesLock = new Object();

        /// <summary>
        /// RType decides whether a rule sets the base level or can only lower it. Match returns an
        /// access level and a reason for an ISSO id. Renew runs before each evaluation.
        /// </summary>
        public abstract class IssoAccessRule
        {
            public enum RuleType { Access, Deny }
            public abstract RuleType RType { get; }
            public abstract Tuple<aisAccess, String> Match(Int32 cIsso, accessParams exData);
            public virtual void Renew() { }

            protected IssoAccessRule() { }
        }

        /// <summary>
        /// Extra data sent with an ISSO access query. The server replaces userName with the
        /// caller's SID.
        /// </summary>
        [DataContract]
        public class accessParams
        {
            [DataMember]
            public string groupName { get; set; }
            [DataMember]
            public string userName { get; set; }
        }

        #endregion
    }
}
