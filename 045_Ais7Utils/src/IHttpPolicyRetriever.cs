/*
 * WCF contract that serves the client access policy file by HTTP GET at /clientaccesspolicy.xml.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Ais7Utils
{
    [ServiceContract]
    public interface IHttpPolicyRetriever
    {
        [OperationContract]
        [WebGet(UriTemplate = "/clientaccesspolicy.xml")]
        Stream GetSilverlightPolicy();
    }
}
