/*
 * Declares the WCF contract for remote database access. It covers raw SQL execution (reader
 * results as bytes, scalar, non-query, or a batch run in one transaction), saving a DataTable of
 * changes, and fetching table contents as bytes by filter or by CIsso. It also reads schema
 * metadata and restores from history entries. The SQL and data calls take aisDbSettings to pick
 * the connection, while the schema calls and Restore take none. ServiceKnownType lists let the
 * serializer carry the concrete metadata subclasses behind the declared return types.
 */
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using AisConfig;
using AisDatabaseCore.dbObjects;

namespace AisDatabaseCore.WCF
{
    [ServiceContract(ProtectionLevel = System.Net.Security.ProtectionLevel.None)]
    public interface Iais7WcfDatabase
    {
        [OperationContract]
        byte[] ExecSQLReaderAsBytes(aisDbSettings settings, string sqlText, aisDbParam[] pList = null);

        /// <summary>
        /// DBNull is registered because a scalar query over a null cell yields DBNull.Value, which
        /// the object return type could not otherwise carry.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof (System.DBNull))]
        object ExecSQLScalar(aisDbSettings settings, string sqlText);

        [OperationContract]
        int ExecSQL(aisDbSettings settings, string sqlText);

        [OperationContract]
        int ExecSQLTransaction(aisDbSettings settings, IEnumerable<string> queries);
        
        [OperationContract]
        int UpdateData(aisDbSettings settings, DataTable data);

        [OperationContract]
        byte[] GetTable(aisDbSettings settings, string tableName, string filter);

        [OperationContract]
        byte[] GetTableCIsso(aisDbSettings settings, string tableName, int CIsso);

        /// <summary>
        /// The known types let an aisDbObjectList hold tables, views, columns, references and
        /// functions side by side.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof (aisDbTable))]
        [ServiceKnownType(typeof (aisDbColumn))]
        [ServiceKnownType(typeof(aisDbView))]
        [ServiceKnownType(typeof(aisDbVColumn))]
        [ServiceKnownType(typeof(aisDbReference))]
        [ServiceKnownType(typeof(aisDbFunction))]
        aisDbObjectList GetTablesList(aisDbObjectType tablesType);

        /// <summary>
        /// Also lists the source-column types, because view columns nested in an aisDbTable carry
        /// them.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof (aisDbColumn))]
        [ServiceKnownType(typeof (aisDbReference))]
        [ServiceKnownType(typeof (aisDbObject))]
        [ServiceKnownType(typeof (aisDbObjectList))]
        [ServiceKnownType(typeof (aisDbView))]
        [ServiceKnownType(typeof (aisDbVColumn))]
        [ServiceKnownType(typeof (ais7DbSourceColumn))]
        [ServiceKnownType(typeof (ais7DbSourceColumns))]
        aisDbTable GetTableInfo(string tableName);

        [OperationContract]
        void Restore(IEnumerable<int> history, string logFile = @"ais7SyncLog.log");
    }
}
