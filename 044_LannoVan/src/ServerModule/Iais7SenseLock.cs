/*
 * WCF contract whose single operation maps a key ID to an integer organization value.
 */
using System.ServiceModel;

namespace LannoVan.ServerModule
{
    [ServiceContract]
    public interface Iais7SenseLock
    {
        [OperationContract]
        int GetOrgByKeyID(long keyID);
    }
}
