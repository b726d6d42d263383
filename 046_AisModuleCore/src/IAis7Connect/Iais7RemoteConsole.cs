using System;
using System.Collections.Generic;

namespace IAis7Connect
{
    [System.ServiceModel.ServiceContractAttribute()]
    public interface Iais7RemoteConsole
    {
        [System.ServiceModel.OperationContractAttribute()]
        void Disconnect(long keyId);

        [System.ServiceModel.OperationContractAttribute()]
        void Connect(long keyId);

        [System.ServiceModel.OperationContractAttribute()]
        void SendCommand(long id, string cmd);

        [System.ServiceModel.OperationContractAttribute()]
        byte[] GetOutput(long id);

        [System.ServiceModel.OperationContractAttribute()]
        List<long> GetConnected();

        [System.ServiceModel.OperationContractAttribute()]
        List<Tuple<long,string>> GetConnectedEx();
    }
}
