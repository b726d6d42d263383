/*
 * WCF service contract with two operations that rebuild stored image previews for an object
 * identified by cIsso.
 */
using System.ServiceModel;

namespace AisWinServer
{
    [ServiceContract]
    public interface IaisWinServerCAD
    {
        [OperationContract]
        void UpdatePreview(int cIsso, string fotoImage, string fotoTable);

        [OperationContract]
        void UpdateMainPreview(int cIsso);
    }
}
