/*
 * Service contract for table metadata, module and ИССО access checks, and group and restore locks
 * on ИССО.
 */
using System;
using System.ServiceModel;
using AisDatabaseCore.dbObjects;
using AisDatabaseCore;
using AisLog;
using AisSysUtils;
using AisModuleCore;

namespace Ais7Sequrity
{
    [ServiceContract]
    public interface IaisSequrity
    {
        /// <summary>
        /// These known types let the serializer carry the listed database-object subclasses inside
        /// the returned table, because the method signature does not name them.
        /// </summary>
        [ServiceKnownType(typeof(aisDbColumn))]
        [ServiceKnownType(typeof(aisDbReference))]
        [ServiceKnownType(typeof(aisDbObject))]
        [ServiceKnownType(typeof(aisDbObjectList))]
        [ServiceKnownType(typeof(aisDbView))]
        [ServiceKnownType(typeof(aisDbVColumn))]
        [ServiceKnownType(typeof(ais7DbSourceColumn))]
        [ServiceKnownType(typeof(ais7DbSourceColumns))]
        [OperationContract]
        aisDbTable DbTableInfo(string tableName);


        [OperationContract]
        aisAccess GetModuleAccess(aisModuleEnum moduleName); // Проверка прав пользователя на работу с модулем

        /// <summary>
        /// exData defaults to null, so callers may omit the extra parameters; the result pairs the
        /// access level with a string.
        /// </summary>
        [OperationContract]
        Tuple<aisAccess,string> GetIssoAccess(int cIsso, aisSequrityServerModule.accessParams exData = null); // Проверка прав пользователя на работу с ИССО

        [OperationContract]
        bool LockIssoGroup(int cIsso, string group, bool state);

        [OperationContract]
        void LockIssoHRestore(int[] issoList);


        [OperationContract]
        void UnLockIssoHRestore(int[] issoList);
    }
}
