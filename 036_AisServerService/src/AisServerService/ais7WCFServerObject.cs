using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using Ais7Admin;
using Ais7IssoManagement.Report;
using Ais7IssoManagement.Requests;
using Ais7Sequrity;
using Ais7ServerCore;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisDatabaseCore.WCF;
using AisLicense;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using IAis7Connect;

namespace AisServerService
{
    /// <summary>
    /// Объект сервиса ServiceHost сервера: реализует контракты модулей, размещаемых на общем хосте
    /// (getWCFInterface), и контракт подключения клиента; каждый вызов передается запущенному модулю
    /// </summary>
    public class ais7WCFServerObject : Iais7WcfDatabase, IaisClientStart, Iais7Request, Iais7ExportIssoToServer
    {
        #region Iais7ExportIssoToServer

        private static Iais7ExportIssoToServer export => aisAppCoordinator.Instance.GetModule<Iais7ExportIssoToServer>();

        public void StartExport(List<int> issoList, ais7RemoteExport request) => export.StartExport(issoList, request);

        public ais7RemoteExport[] GetAttempts() => export.GetAttempts();

        public MemoryStream CreateReport(int id) => export.CreateReport(id);

        public bool Started() => export.Started();

        public void RemoveFile(int id) => export.RemoveFile(id);

        public byte[] GetFile(int id, long offset) => export.GetFile(id, offset);

        public long GetFileSize(int id) => export.GetFileSize(id);

        #endregion

        #region Iais7Request

        private static Iais7Request requests => aisAppCoordinator.Instance.GetModule<Iais7Request>();

        public int IssoModify(ais7IssoModifyRequest request) => requests.IssoModify(request);

        public int NewRemontExec(ais7RemontExecRequest request) => requests.NewRemontExec(request);

        public IEnumerable<aisIssoChangesData> GetChanges(int cDatabase, int year) => requests.GetChanges(cDatabase, year);

        #endregion

        #region Iais7WcfDatabase

        private static Iais7WcfDatabase db => aisAppCoordinator.Instance.GetModule<Iais7WcfDatabase>();

        public byte[] ExecSQLReaderAsBytes(aisDbSettings settings, string sqlText, aisDbParam[] pList = null) => db.ExecSQLReaderAsBytes(settings, sqlText, pList);

        // WCF под Mono не передает DBNull и как известный тип: клиент получает null (aisDatabaseClient вернет DBNull)
        public object ExecSQLScalar(aisDbSettings settings, string sqlText) => db.ExecSQLScalar(settings, sqlText) is var value && value is DBNull ? null : value;

        public int ExecSQL(aisDbSettings settings, string sqlText) => db.ExecSQL(settings, sqlText);

        public int ExecSQLTransaction(aisDbSettings settings, IEnumerable<string> queries) => db.ExecSQLTransaction(settings, queries);

        public int UpdateData(aisDbSettings settings, DataTable data) => db.UpdateData(settings, data);

        public byte[] GetTable(aisDbSettings settings, string tableName, string filter) => db.GetTable(settings, tableName, filter);

        public byte[] GetTableCIsso(aisDbSettings settings, string tableName, int CIsso) => db.GetTableCIsso(settings, tableName, CIsso);

        public aisDbObjectList GetTablesList(aisDbObjectType tablesType) => db.GetTablesList(tablesType);

        public aisDbTable GetTableInfo(string tableName) => db.GetTableInfo(tableName);

        public void Restore(IEnumerable<int> history, string logFile = @"ais7SyncLog.log") => db.Restore(history, logFile);

        #endregion

        #region IaisClientStart

        private static ais7ConnectedUsersData users => aisAppCoordinator.Instance.GetModule<ais7ConnectedUsersData>();

        private static string sid => aisAppCoordinator.Instance.UserSid;

        private static string ip => aisAppCoordinator.Instance.UserIpAddress;

        // обновления клиента - файлы каталога ClnModules
        private static string clnDir => Path.Combine(aisAppCoordinator.AppDir, "ClnModules");

        public string[] GetClientUpdates() => Directory.Exists(clnDir) ? Directory.GetFiles(clnDir).Select(Path.GetFileName).ToArray() : new string[0];

        public byte[] GetClientUpdate(string fileName) => File.ReadAllBytes(Path.Combine(clnDir, Path.GetFileName(fileName)));

        /// <summary>
        /// Файлы сервера, которых у клиента нет или которые отличаются от клиентских (по хешу)
        /// </summary>
        public string[] Check4NewFiles(List<Tuple<string, byte[]>> clientFiles) =>
            GetClientUpdates().Where(f => !clientFiles.Any(c => string.Equals(c.Item1, f, StringComparison.OrdinalIgnoreCase)
                && c.Item2 != null && c.Item2.SequenceEqual(ais7Assembly.GetFileHash(Path.Combine(clnDir, f))))).ToArray();

        public string[] Check4NewFilesEx(List<Tuple<string, byte[]>> clientFiles, Version mCoreVersion) => Check4NewFiles(clientFiles);

        public byte[] GetNewFile(string filename) => GetClientUpdate(filename);

        public Queue<aisMessage4User> KeepConnect(int dbId) => users.KeepConnect(sid, ip, dbId);

        public void Disconnect(int dbId) => users.Disconnect(sid, ip, dbId);

        public aisDbSet[] GetConnectList(out string message)
        {
            message = "";
            try
            {
                return aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select c_database, n_database from sys_database order by c_database")
                    .Select().Select(row => new aisDbSet() { Id = Convert.ToInt32(row[0]), Name = row[1].ToString() }).ToArray();
            }
            catch (Exception ex)
            {
                aisLogger.Write(ex);
                message = ex.Message;
                return new aisDbSet[0];
            }
        }

        public Guid CheckUser(int dbSet)
        {
            WindowsIdentity identity = null;
            try { identity = ServiceSecurityContext.Current?.WindowsIdentity; }
            catch (Exception ex) when (ex is NullReferenceException || ex is NotImplementedException) { } // Mono: без защиты транспорта контекста безопасности нет
            identity = identity ?? WindowsIdentity.GetCurrent();
            ais7SecurityItems items;
            ais7UserRoleList roles = aisAppCoordinator.Instance.GetModule<Iais7SequrityServer>().CheckUser(identity, dbSet, out items);
            return users.Connect(sid, identity.Name, ip, roles, dbSet);
        }

        /// <summary>
        /// Проверка пользователя после получения слота лицензии на ключ системы для ПК и пользователя
        /// </summary>
        public CheckUserR CheckUserEx(int dbSet, byte[] pcId, string pcName, string userName)
        {
            aisLicResponse license = null;
            try
            {
                license = new aisLicenseClient().getLicense(new aisLicRequest()
                {
                    Id = Guid.NewGuid(),
                    KeyId = aisAppCoordinator.Instance.GetModule<IaisSystemId>().GetKey(),
                    PcInfo = pcId,
                    PcName = pcName,
                    UserLogin = userName
                });
            }
            catch (Exception ex)
            {
                aisLogger.Write("Лицензия не получена: " + ex.Message, aisLogItemType.Warning);
            }
            if (license == null || !license.IsSuccess)
                return new CheckUserR();
            return new CheckUserR() { Id = CheckUser(dbSet), IsSuccess = true, BestBefore = license.BestBefore };
        }

        public ais7AssemblyList AssemblyList(List<string> modules) => aisAppCoordinator.Instance.GetModule<ais7AssemblyLoader>().GetAssemblyList(modules);

        public List<string> ModuleList() => users.GetUserInfo(sid, ip)?.ModuleList() ?? new List<string>();

        public MemoryStream LoadAssembly(string assemblyName, byte[] hash)
        {
            ais7Assembly assembly = ais7Assembly.Assemblyes[assemblyName];
            if (assembly == null || (hash != null && assembly.hash != null && hash.SequenceEqual(assembly.hash)))
                return null;
            return new MemoryStream(GetNewFile(assemblyName));
        }

        #endregion
    }

    /// <summary>
    /// Служба лицензирования: выдача слота лицензии
    /// </summary>
    class aisLicenseClient : aisBaseApiClient
    {
        protected override string controllerName => "License";
        protected override int timeout => 3500;

        internal aisLicResponse getLicense(aisLicRequest request) => Post<aisLicRequest, aisLicResponse>("GetLicense", request);
    }
}
