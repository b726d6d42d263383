/*
 * Declares the WCF contracts for exporting structures to a server, plus the status codes of an
 * export job. Iais7ExportIssoToServer starts an export for a list of structure ids and lists
 * attempts. It also builds reports and serves files in pieces by offset.
 * Iais7ExportIsso_serverContract registers an export header and returns its id, receives data and
 * file chunks, and can remove entries. Its imports and file checks return a Guid used later to
 * fetch reports or check results.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;

namespace Ais7IssoManagement.Requests
{
    /// <summary>
    /// Status values are stored as short, and the Description texts are display captions.
    /// </summary>
    public enum ais7ExportStatus : short
    {
        [Description("Ожидание рассмотрения")]
        Received = 0,

        [Description("Задание отклонено")]
        Rejected = 1,

        [Description("!!ОШИБКА!!")]
        Error = 2,

        [Description("Успешно завершено")]
        Success = 3,
        /// <summary>
        /// Delivered is an alias, so it and Success share the value 3.
        /// </summary>
        Delivered = Success,

        [Description("Передача данных...")]
        Processed = 4,

        [Description("Задание одобрено")]
        Approved = 5,

        [Description("Импорт выполняется...")]
        InProgress = 6,

        Finished = 7
    }


    [ServiceContract]
    public interface Iais7ExportIssoToServer
    {

        [OperationContract]
        void StartExport(List<int> issoList, ais7RemoteExport request);

        [OperationContract]
        ais7RemoteExport[] GetAttempts();

        [OperationContract]
        MemoryStream CreateReport(int id);

        [OperationContract]
        bool Started();

        [OperationContract]
        void RemoveFile(int id);

        /// <summary>
        /// A file can be read in pieces: ask for its size, then request bytes from increasing
        /// offsets.
        /// </summary>
        [OperationContract]
        byte[] GetFile(int id, long offset);

        [OperationContract]
        long GetFileSize(int id);
    }

    [ServiceContract]
    public interface Iais7ExportIsso_serverContract
    {
        [OperationContract]
        ais7RemoteExport[] GetAttempts(long key);

        [OperationContract]
        int PrepareExport(ais7RemoteExport header);

        [OperationContract]
        void PassError(int g, string errMsg);

        [OperationContract]
        bool SendData(int id, string file, long size, byte[] data);

        [OperationContract]
        bool SendFile(int id, string file, long size, long offset, byte[] data);

        [OperationContract]
        Stream CreateReport(System.Guid id);

        [OperationContract]
        string UpdateIssoListField(int id);

        [OperationContract]
        void Remove(int id);

        [OperationContract]
        bool IsFileExists(int id);

        [OperationContract]
        System.Guid DoImport(int iD, int userId, string targetDb, string issoList);

        /// <summary>
        /// The returned Guid is what GetCheckFileResults takes to fetch the result items and a
        /// text.
        /// </summary>
        [OperationContract]
        System.Guid RunCheckFileAsync(string filename, string targetDb);

        [OperationContract]
        System.Tuple<List<Ais7Utils.ais7ListItem>, string> GetCheckFileResults(System.Guid id);
    }
}
