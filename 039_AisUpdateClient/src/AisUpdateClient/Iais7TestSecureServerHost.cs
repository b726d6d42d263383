/*
 * Declares a WCF service contract whose single operation, JustConnect, returns a string.
 */
using System.ServiceModel;

namespace AisUpdateClient
{
    [ServiceContract]
    public interface Iais7TestSecureServerHost
    {
        [OperationContract]
        string JustConnect();
    }
}
