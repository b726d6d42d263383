/*
 * WCF service contract for key lookups by numeric key ID: the owning organization's integer,
 * status records for one key or a batch of keys, and extended text, plus a parameterless delete
 * that reports success as a bool.
 */
using System.ServiceModel;

namespace LannoVan
{
    [ServiceContract]
    public interface Iais7KeyInfo
    {
        [OperationContract]
        int GetKeyOrg(long keyId);
        [OperationContract]
        bool DeleteIsso();
        [OperationContract]
        ais7KeyInfoData GetKeyInfoEx(long keyId);
        [OperationContract]
        ais7KeyInfoData[] GetKeysInfoEx(long[] keysId);
        [OperationContract]
        string GetExtendedInfo(long keyId);
    }
}
