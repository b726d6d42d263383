using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ais7Admin.WCF;
using Ais7ImportExportCore;
using Ais7IssoManagement.Requests;
using AisConfig;
using AisLog;
using AisModuleCore;
using IAis7Connect;

namespace Ais7IssoManagement.ServerModules
{
    /// <summary>
    /// Экспорт сведений ИССО на центральный сервер (MasterHost:MasterPort): файл пишется как командой EXPORT
    /// и передается частями; отправленные файлы хранятся в папке Export программы
    /// </summary>
    public class aisExportIssoToServer : Iais7ExportIssoToServer, IaisServerModule
    {
        const int chunkSize = 1 << 20;

        static string folder => Path.Combine(aisAppCoordinator.AppDir, "Export");

        static string fileOf(int id) => Path.Combine(folder, id + ".bin");

        static Iais7ExportIsso_serverContract central =>
            aisBinding.Connect<Iais7ExportIsso_serverContract>(aisConfig.keyValue("MasterHost"), Convert.ToInt32(aisConfig.keyValue("MasterPort")));

        static long key => aisAppCoordinator.Instance.GetModule<Iais7Admin>()?.GetKeyID() ?? 0;

        public void StartExport(List<int> issoList, ais7RemoteExport request)
        {
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, Guid.NewGuid() + ".bin");
            ais7ImportExportOperationList.CreateList(null, () => false, OperationType.Export).Run(new ais7OperationExportBin(issoList.ToArray(), file));
            request.KeyID = key;
            request.IssoCount = issoList.Count;
            request.DatePost = DateTime.Now;
            request.FileName = Path.GetFileName(file);
            var server = central;
            int id = server.PrepareExport(request);
            try
            {
                File.Move(file, fileOf(id));
                long size = new FileInfo(fileOf(id)).Length;
                using (var stream = File.OpenRead(fileOf(id)))
                    for (long offset = 0; offset < size; offset += chunkSize)
                    {
                        var data = new byte[Math.Min(chunkSize, size - offset)];
                        stream.Read(data, 0, data.Length);
                        server.SendFile(id, request.FileName, size, offset, data);
                    }
            }
            catch (Exception ex)
            {
                aisLogger.Write(ex);
                server.PassError(id, ex.Message);
            }
        }

        /// <summary>
        /// Задания этого ключа на центральном сервере; FileName - только у тех, чей файл еще хранится здесь
        /// </summary>
        public ais7RemoteExport[] GetAttempts()
        {
            var attempts = central.GetAttempts(key);
            foreach (var a in attempts)
                if (!File.Exists(fileOf(a.Id))) a.FileName = null;
            return attempts;
        }

        public MemoryStream CreateReport(int id)
        {
            var result = new MemoryStream();
            using (var report = central.CreateReport(new Guid(id, 0, 0, new byte[8])))
                report.CopyTo(result);
            result.Position = 0;
            return result;
        }

        public bool Started() => true;

        public void RemoveFile(int id) => File.Delete(fileOf(id));

        /// <summary>
        /// Часть файла с offset: 2 байта признака (E0 F0 - последняя часть) и данные
        /// </summary>
        public byte[] GetFile(int id, long offset)
        {
            using (var stream = File.OpenRead(fileOf(id)))
            {
                var data = new byte[Math.Min(chunkSize, Math.Max(0, stream.Length - offset)) + 2];
                stream.Position = offset;
                stream.Read(data, 2, data.Length - 2);
                if (offset + data.Length - 2 >= stream.Length) { data[0] = 0xE0; data[1] = 0xF0; }
                return data;
            }
        }

        public long GetFileSize(int id) => new FileInfo(fileOf(id)).Length;

        Type IaisServerModule.getWCFInterface() => typeof(Iais7ExportIssoToServer);
        aisModuleInitResult IaisModule.Init() => aisModuleInitResult.Ok;
        void IaisModule.UpdateParams(aisModuleParams mParams) { }
        bool IaisModule.Start(aisModuleParams mParams) => true;
        void IaisModule.Terminate() { }
        void IaisModule.SendMessage(int MessageId, object MessageData) { }
        bool IaisModule.Equals(aisModuleParams mParams) => true;
        aisStartOrder IaisModule.StartOrder() => aisStartOrder.STO_SERVER + 1000;
        bool IaisModule.StoreItInCollection() => true;
    }
}
