/*
 * Server-side module that hosts the Iais7PortalIntegration service on the coordinator's port,
 * while the base class reaches a master host from configuration on a fixed port. It initializes
 * only when the coordinator reports a server. Terminate stops the host that Start created, so
 * Start must run first.
 */
using System;
using System.ServiceModel;
using AisConfig;
using AisModuleCore;
using IAisConnect;

namespace Ais7PortalIntegration
{
    public class ais7PortalIntegrationServer : ais7PortalIntegrationProxy, IaisServerModule, IaisModule
    {
        private aisServiceHosting<ais7PortalIntegrationServer, Iais7PortalIntegration> host;

        /// <summary>
        /// Read from configuration on each access, so a change to the MasterHost key affects the
        /// next connection.
        /// </summary>
        protected override string Host { get { return aisConfig.keyValue("MasterHost"); } }
        protected override int Port { get { return 9992; } }

        Type IaisServerModule.getWCFInterface()
        {
            return null;
        }

        aisModuleInitResult IaisModule.Init()
        {
            return aisAppCoordinator.Instance.IsServer ? aisModuleInitResult.OK : aisModuleInitResult.IncompatibleAppType;
        }

        void IaisModule.UpdateParams(aisModuleParams mParams)
        {
        }

        /// <summary>
        /// Creates the hosting object and returns whether the service started on the coordinator's
        /// port. In a ReportViewerServer it returns false and hosts nothing.
        /// </summary>
        bool IaisModule.Start(aisModuleParams mParams)
        {
            if (aisAppCoordinator.Instance.AppType == aisApplicationType.ReportViewerServer) return false; // проблема с одновременным запуском нескольких экземпляров через RDP

            host = new aisServiceHosting<ais7PortalIntegrationServer, Iais7PortalIntegration>(false);
            return host.StartService(aisAppCoordinator.Instance.Port, aisBinding.GetBinding(true));
        }

        void IaisModule.Terminate()
        {
            host.StopService();
        }

        void IaisModule.SendMessage(int MessageId, object MessageData)
        {
        }

        /// <summary>
        /// Both Equals overloads return true whatever argument they get.
        /// </summary>
        bool IaisModule.Equals(object obj)
        {
            return true;
        }

        bool IaisModule.Equals(aisModuleParams mParams)
        {
            return true;
        }

        bool IaisModule.StoreItInCollection()
        {
            return true;
        }

        aisStartOrder IaisModule.StartOrder()
        {
            return aisStartOrder.OptionalModule;
        }
    }
}
