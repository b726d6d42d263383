using AisModuleCore;
using System;

namespace Ais7IssoManagement.Requests
{
    /// <summary>
    /// Обработчик запросов к серверу от клиентов.
    /// </summary>
    public class ais7ServerModuleRequests : IaisServerModule
    {
        public Type getWCFInterface()
        {
            return typeof(Iais7Request);
        }

        public aisStartOrder StartOrder()
        {
            return aisStartOrder.Normal;
        }

        public aisModuleInitResult Init()
        {
            return aisModuleInitResult.Ok;
        }

        public void UpdateParams(aisModuleParams mParams)
        {
        }

        public bool Start(aisModuleParams mParams)
        {
            return true;
        }

        public void Terminate()
        {
        }

        public void SendMessage(int MessageId, object MessageData)
        {
        }

        public bool Equals(aisModuleParams mParams)
        {
            return true;
        }

        public bool StoreItInCollection()
        {
            return true;
        }
    }
}
