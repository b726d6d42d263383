/*
 * Defines the WCF operations a client calls on the admin service: listing and downloading update
 * files, sending its own name and byte-array pairs to learn which files are new, keeping or ending
 * a session for a database id, checking users, and listing modules and loading assemblies.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;
using IAis7Connect;
using System.IO;
using System.Collections;
using AisModuleCore;
using System.Security.Cryptography;
using System.IO.Compression;

namespace Ais7Admin
{
    [ServiceContract(ProtectionLevel = System.Net.Security.ProtectionLevel.None)]
    public interface IaisClientStart
    {
        [OperationContract]
        string[] GetClientUpdates();

        [OperationContract]
        byte[] GetClientUpdate(string fileName);

        [OperationContract]
        string[] Check4NewFiles(List<Tuple<string, byte[]>> clientFiles);

        [OperationContract]
        string[] Check4NewFilesEx(List<Tuple<string, byte[]>> clientFiles, Version mCoreVersion);

        [OperationContract]
        byte[] GetNewFile(string filename);

        /// <summary>
        /// ServiceKnownType registers List&lt;int&gt; with the serializer, so that such a list can
        /// travel inside the returned queue wherever a less specific type is declared.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(List<int>))]
        Queue<aisMessage4User> KeepConnect(int dbId);

        [OperationContract]
        void Disconnect(int dbId);

        [OperationContract]
        aisDbSet[] GetConnectList(out string message);

        [OperationContract]
        Guid CheckUser(int dbSet);

        [OperationContract]
        CheckUserR CheckUserEx(int dbSet, byte[] pcId, string pcName, string userName);

        [OperationContract]
        ais7AssemblyList AssemblyList(List<string> modules);

        [OperationContract]
        List<string> ModuleList();

        [OperationContract]
        MemoryStream LoadAssembly(string assemblyName, byte[] hash);
    }
}
