/*
 * Declares the session-bound WCF contract for contract data. A session is required, clients
 * implement IaisDuplexCallback, and the two-way ContractsInfo call starts the session. The
 * known-type attributes let the contract info type, its enum and their arrays be serialized.
 */
using System.ServiceModel;
using Ais7InetIF;
using AisModuleCore;
using System.Data.SqlClient;
using IAis7AccessControl;
using AisSysUtils;

namespace Ais7IssoManagement.IssoContracts
{
    [ServiceKnownType(typeof(ais7IssoContractInfo))]
    [ServiceKnownType(typeof(ais7IssoContractInfo[]))]
    [ServiceKnownType(typeof(ais7IssoContractInfo.ContractType))]
    [ServiceKnownType(typeof(ais7IssoContractInfo.ContractType[]))]
    [ServiceContract(
        CallbackContract = typeof(IaisDuplexCallback),
        SessionMode = SessionMode.Required
    )]
    public interface IaisIssoContracts
    {
        [OperationContract(IsOneWay = false, IsInitiating = true)]
        ais7IssoContractInfo[] ContractsInfo(out ais7IssoContractInfo.ContractType[] cTypes);

    }    
}
