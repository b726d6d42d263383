/*
 * Builds a service host typed on this class and the Iais7SenseLock contract, starts it on a
 * configured port, and answers the contract's two calls by handing them to a new helper object
 * each time. Start creates the host kept in the host field, and Terminate stops it. Most other
 * lifecycle methods return fixed values.
 */
using LannoVan;
using LannoVan.ServerModule;
using AisConfig;
using AisModuleCore;
using IAis7Connect;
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

        public aisStartOrder StartOrder()
        {
            return aisStartOrder.AfterBaseServers;
        }

        public aisModuleInitResult Init()
        {
            return aisModuleInitResult.ok;
        }

        public void UpdateParams(aisModuleParams mParams)
        {
        }

        public bool Start(aisModuleParams mParams)
        {
            // A missing port value converts to 0, and non-numeric text throws FormatException.
            int port = Convert.ToInt32(aisConfig.keyValue("port"));
            host = new aisServiceHosting<pridalin7SenseLockServerModule, Iais7SenseLock>(false);
            return host.StartService(port, (Binding)aisBinding.GetBinding(true));
        }

        public void Terminate()
        {
            // Guards against Terminate being called before Start has created a host.
            if (host != null)
            {
                host.StopService();
            }
        }

        public bool Equals(aisModuleParams mParams)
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
            // A new instance per call keeps no state between requests in this class.
            ais7SenseLockPassCondition atzp = new ais7SenseLockPassCondition();
            return atzp.Calculate(p1, p2);
        }

        public int GetOrgByKeyID(long keyID)
        {
            ais7SenseLockGetKeyOrg atzo = new ais7SenseLockGetKeyOrg();
            return atzo.GetKeyOrgEx(keyID);
        }

        #endregion

        /// <summary>
        /// Null until Start runs.
        /// </summary>
        private aisServiceHosting<pridalin7SenseLockServerModule, Iais7SenseLock> host = null;
    }
}
