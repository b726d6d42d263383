/*
 * WCF contract for sending a single mail with one attachment, with message protection set to None.
 */
using System;
using System.Net.Mail;
using System.Net.Security;
using System.ServiceModel;

namespace Ais7Utils
{
    [ServiceContract(ProtectionLevel = ProtectionLevel.None)]
    public interface Iais7Mailer
    {
        [OperationContract]
        Guid[] Send(string fromAddress, string toAddress, string subject, string body, Attachment attach);
    }
}
