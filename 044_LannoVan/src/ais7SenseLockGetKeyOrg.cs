/*
 * Caches each key's organisation number, asking the key service only on a miss. The cache is a
 * static dictionary guarded by cacheLock, and the service call runs outside the lock.
 */
using System;
using System.Collections.Generic;
using AisModuleCore;

namespace LannoVan
{
    public class ais7SenseLockGetKeyOrg
    {
        private static Dictionary<long, int> cache = new Dictionary<long, int>();
        private static object cacheLock = new object();

        public int GetKeyOrgEx(long keyID)
        {
            int orgId;
            lock (cacheLock)
            {
                orgId = cache.ContainsKey(keyID) ? cache[keyID] : 0;
            }
            // Both 0 and -1 count as unknown, so these keys are queried again on every call.
            if (orgId == 0 || orgId == -1)
            {
                try
                {
                    int retOrgId = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisSLockKeyClient>().GetKeyOrg(keyID);
                    lock (cacheLock)
                    {
                        // Only positive results are cached. The second ContainsKey check covers
                        // another thread adding the key between the two locks.
                        if (retOrgId > 0 && !cache.ContainsKey(keyID))
                        {
                            cache.Add(keyID, retOrgId);
                        }
                    }
                    return retOrgId;
                }
                catch (Exception ex)
                {
                    AisLog.aisLogger.Write("GetKeyOrgEx - ошибка запроса в службу ключей:  " + ex.Message);
                    // Service failures are logged and reported as 0, which is never cached.
                    return 0;
                }
            }
            return orgId;
        }
    }

}
