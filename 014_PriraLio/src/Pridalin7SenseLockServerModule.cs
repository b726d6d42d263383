using LannoVan;
using LannoVan.ServerModule;
using PridalinConfig;
using PridalinModuleCore;
using IPridalin7Connect;
using System;
using System.ServiceModel.Channels;

namespace PriraLio
{
    public class pridalin7SenseLockServerModule : IaisServerModule, Iais7SenseLock
    {
        #region IaisServerModule implement

        public Type getWCFInterface()
        {
            return null;
        }

        public pridalinStartOrder StartOrder()
        {
            return pridalinStartOrder.AfterBaseServers;
        }

        public pridalinModuleInitResult Init()
        {
            return pridalinModuleInitResult.ok;
        }

        public void UpdateParams(pridalinModuleParams mParams)
        {
        }

        public bool Start(pridalinModuleParams mParams)
        {
            int port = Convert.ToInt32(pridalinConfig.keyValue("port"));
            host = new pridalinServiceHosting<pridalin7SenseLockServerModule, Iais7SenseLock>(false);
            return host.StartService(port, (Binding)pridalinBinding.GetBinding(true));
        }

        public void Terminate()
        {
            if (host != null)
            {
                host.StopService();
            }
        }

        public bool Equals(pridalinModuleParams mParams)
        {
            return true;
        }

        public bool StoreItInCollection()
        {
            return true;
        }

        public void SendMessage(int MessageId, object MessageData)
        {
        }

        #endregion

        #region Iais7SenseLock implement

        public double[] PassConditionOperation1(double p1, double[][] p2)
        {
            pridalin7SenseLockPassCondition atzp = new pridalin7SenseLockPassCondition();
            return atzp.Calculate(p1, p2);
        }

        public int GetOrgByKeyID(long keyID)
        {
            pridalin7SenseLockGetKeyOrg atzo = new pridalin7SenseLockGetKeyOrg();
            return atzo.GetKeyOrgEx(keyID);
        }

        #endregion

        private pridalinServiceHosting<pridalin7SenseLockServerModule, Iais7SenseLock> host = null;
    }
}
