/*
 * WCF contract for sending an administrator message, with its subject and key number, to a remote
 * service.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace IAis7WCFUpdateConnect
{
    [ServiceContract]
    internal interface Iais7WCFUpdateConnect
    {
        [OperationContract()]
        void SendAdminMessage(string message, string subject, long keyId);
    }

}
