/*
 * Client module implementing the key lookup contract by delegating each call to a new
 * aisSKeyInfoClient. The key manager uses it in FindAbdmKey and initKey.
 */
using AisModuleCore;

namespace LannoVan
{
    public class aisSLockKeyClient : aisClientModule, IaisSLockKeyClient
    {
        public int GetKeyOrg(long keyId) =>
            new aisSKeyInfoClient().GetKeyOrg(keyId);

        public aisKeyInfoData GetKeyInfoEx(long keyId) =>
            new aisSKeyInfoClient().GetKeyInfoEx(keyId);

        public aisKeyInfoData[] GetKeysInfoEx(long[] keysId) =>
            new aisSKeyInfoClient().GetKeysInfoEx(keysId);
    }

}
