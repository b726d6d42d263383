/*
 * Server module that fails Init with a database-object error unless the S_REM_CYCLE_CATS object
 * exists, and preloads the cycle categories during Init. The other lifecycle calls do nothing or
 * return fixed answers.
 */
using System;
using AisModuleCore;
using AisDatabaseCore;
using AisLog;

namespace Ais7Price
{
    public class aisPriceModule : IaisServerModule
    {
        public bool Equals(aisModuleParams mParams)
        {
            return true;
        }
        public System.Type getWCFInterface()
        {
            return null;
        }
        public aisModuleInitResult Init()
        {
            object res =
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select object_id('S_REM_CYCLE_CATS')".ToLower());
            if (res == DBNull.Value || res == null)
                return aisModuleInitResult.objectDbError;

            // Any failure while loading categories makes Init report a database-object error.
            try
            {
                aisCycleCategoryDetect.initDbCats();
            }
            catch
            {
                return aisModuleInitResult.objectDbError;
            }

            return aisModuleInitResult.success;
        }
        public void SendMessage(int MessageId, object MessageData)
        {
        }
        public bool Start(aisModuleParams mParams)
        {
            return true;
        }
        public aisStartOrder StartOrder()
        {
            return aisStartOrder.DataCacheLow;
        }
        public bool StoreItInCollection()
        {
            return true;
        }
        public void Terminate()
        {
        }
        public void UpdateParams(aisModuleParams mParams)
        {
        }
    }    
}
