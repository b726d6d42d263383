/*
 * Declares the WCF service contract of the update service, with operations to compare module
 * lists, download a module as a stream, list files, write log entries, fetch and commit database
 * scripts, commit an update and set a SQL version. Seven of the eight operations take a key ID and
 * a session Guid.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ServiceModel;
using IAis7Connect;
using AisLog;

namespace IAis7WCFUpdateConnect
{
    /// <summary>
    /// Интерфейс вещания AisUpdateService
    /// </summary>
    [ServiceContract]
    interface Iais7WCFUpdateConnect
    {
        [OperationContract]
        ais7AssemblyList GetModulesEx(long keyID, Guid session, ais7AssemblyList clientModules);

        [OperationContract]
        MemoryStream LoadModuleEx(long keyID, Guid session, ais7Assembly module);

        [OperationContract]
        string[] FileListEx(long keyID, Guid session, string directory);

        [OperationContract]
        void LogEx(long keyId, Guid session, string message, aisLogItemType type);

        /// <summary>
        /// Unlike the other operations, this takes no session Guid, only the key and the database
        /// version.
        /// </summary>
        [OperationContract]
        List<ais7ScriptInfo> LoadScriptsEx(long keyID, Version dbVersion);

        [OperationContract]
        void CommitScriptEx(long keyID, Guid session, Version dbVersion);

        [OperationContract]
        void CommitUpdateEx(long keyID, Guid session);

        [OperationContract]
        void SetSqlVerEx(long keyId, Guid session, string ver);   
    }
}
