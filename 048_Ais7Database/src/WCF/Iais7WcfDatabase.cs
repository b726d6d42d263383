/*
 * Defines the WCF contract clients use to run SQL, read and write tables, and read schema metadata
 * on the server. Result sets travel as MemoryStream, not DataTable, so the client must deserialize
 * them itself. ServiceKnownType attributes list the runtime types that may sit behind object- or
 * base-typed members, because the serializer accepts only declared types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using AisModuleCore;
using AisSysUtils;
using AisDatabaseCore;
using ais7.datastorage;
using ais7PortalIntegration;
using System.ServiceModel;

namespace Ais7Database.WCF
{
    /// <summary>
    /// ProtectionLevel.None asks WCF for neither signing nor encryption of these messages.
    /// </summary>
    [ServiceContract(ProtectionLevel = System.Net.Security.ProtectionLevel.None)]
    public interface Iais7WcfDatabase
    {

        [OperationContract]
        MemoryStream ExecSQLReader(aisDbSettings settings, string sqlText);
        /// <summary>
        /// DBNull is declared so that a NULL scalar result can be returned through the object
        /// return type.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(DBNull))]
        object ExecSQLScalar(aisDbSettings settings, string sqlText);
        [OperationContract]
        int ExecSQL(aisDbSettings settings, string sqlText);
        [OperationContract]
        bool ExecSQLTransaction(aisDbSettings settings, List<string> queries);
        /// <summary>
        /// The defaults for optional parameters are compiled into each caller, so they are not part
        /// of the WCF contract.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(DBNull))]
        int ExecSQLUpdate(string tableName, Dictionary<string, object> param, string filter, aisDbSettings settings = null);
        [OperationContract]
        [ServiceKnownType(typeof(DBNull))]
        int ExecSQLInsert(string tableName, Dictionary<string, object> param, aisDbSettings settings = null);
        [OperationContract]
        int UpdateData(aisDbSettings settings, DataTable data);
        [OperationContract]
        MemoryStream GetTable(aisDbSettings settings, string tableName, string filter);
        [OperationContract]
        MemoryStream GetTableCIsso(aisDbSettings settings, string tableName, int CIsso);
        /// <summary>
        /// The returned list holds base-typed items, so each derived kind it may carry must be
        /// listed here.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ais7DbTable))]
        [ServiceKnownType(typeof(ais7DbColumn))]
        [ServiceKnownType(typeof(ais7DbView))]
        [ServiceKnownType(typeof(ais7DbVColumn))]
        [ServiceKnownType(typeof(ais7DbReference))]
        [ServiceKnownType(typeof(ais7DbFunction))]
        ais7DbObjectList GetTablesList(ais7DbObjectType tablesType);
        [OperationContract]
        [ServiceKnownType(typeof(ais7DbColumn))]
        [ServiceKnownType(typeof(ais7DbReference))]
        [ServiceKnownType(typeof(ais7DbObject))]
        [ServiceKnownType(typeof(ais7DbObjectList))]
        [ServiceKnownType(typeof(ais7DbView))]
        [ServiceKnownType(typeof(ais7DbVColumn))]
        [ServiceKnownType(typeof(ais7DbSourceColumn))]
        [ServiceKnownType(typeof(ais7DbSourceColumns))]
        ais7DbTable GetTableInfo(string tableName);
        [OperationContract]
        void Restore(DataTable history, string logFile = "ais7SyncLog.log");
    }
}
