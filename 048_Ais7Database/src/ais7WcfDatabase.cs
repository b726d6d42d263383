/*
 * Declares two data-access contracts. Iais7Database4DB is a WCF contract in which most operations
 * name a target database first and return DataTable directly. Iais7DatabaseAtServer carries no WCF
 * attributes; it mirrors the SQL operations of Iais7WcfDatabase, returns DataTable instead of
 * MemoryStream, and adds connectStr.
 */
using Ais7Database;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using AisDatabaseCore;
using System.ServiceModel;

namespace Ais7Database
{
    [ServiceContract]
    public interface Iais7Database4DB
    {
        [OperationContract]
        DataTable ExecSQLReader4DB(string dbName, aisDbSettings settings, string sqlText);
        [OperationContract]
        object ExecSQLScalar4DB(string dbName, aisDbSettings settings, string sqlText);
        [OperationContract]
        int ExecSQL4DB(string dbName, aisDbSettings settings, string sqlText);
        [OperationContract]
        int UpdateData4DB(string dbName, aisDbSettings settings, DataTable data);
        /// <summary>
        /// Unlike the other operations, this one takes no aisDbSettings.
        /// </summary>
        [OperationContract]
        DataTable GetTable4DB(string dbName, string tableName, string filter);
    }

    /// <summary>
    /// Without ServiceContract, this interface cannot be exposed as a WCF endpoint as it stands.
    /// </summary>
    public interface Iais7DatabaseAtServer
    {
        DataTable ExecSQLReader(aisDbSettings settings, string sqlText);
        object ExecSQLScalar(aisDbSettings settings, string sqlText);
        int ExecSQL(aisDbSettings settings, string sqlText);
        int ExecSQLUpdate(string tableName, Dictionary<string, object> param, string filter, aisDbSettings settings = null);
        int ExecSQLInsert(string tableName, Dictionary<string, object> param, aisDbSettings settings = null);
        bool ExecSQLTransaction(aisDbSettings settings, List<string> queries);
        int UpdateData(aisDbSettings settings, DataTable data);
        ais7DbTable GetTableInfo(string tableName);
        string connectStr();
    }
}
