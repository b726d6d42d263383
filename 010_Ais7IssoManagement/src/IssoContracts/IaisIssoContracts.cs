/*
 * Declares the plain WCF contract whose one operation returns contracts and contract types.
 */
using System.ServiceModel;

namespace Ais7IssoManagement.IssoContracts
{
    [ServiceContract]
    public interface IaisIssoContracts
    {
        [OperationContract]
        ais7IssoContractInfo[] ContractsInfo(out ais7IssoContractInfo.ContractType[] cTypes);
    }
}
