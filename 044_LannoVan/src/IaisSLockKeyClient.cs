/*
 * Contract for looking up a key's organisation and its status records by key number.
 */
namespace LannoVan
{
    public interface IaisSLockKeyClient
    {
        int GetKeyOrg(long keyId);

        aisKeyInfoData GetKeyInfoEx(long keyId);

        aisKeyInfoData[] GetKeysInfoEx(long[] keysId);
    }

}
