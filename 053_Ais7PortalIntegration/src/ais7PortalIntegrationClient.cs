/*
 * Client-side module that connects to the server host and port held by the app coordinator, and
 * initializes only in client applications. Its parameterless PortalUsers passes the protection key
 * id when the instance is not a server, and 0 when it is.
 */
using Ais7Utils;
using AisModuleCore;
using System.Collections.Generic;
using System.Reflection;

namespace Ais7PortalIntegration
{
    public class ais7PortalIntegrationClient : ais7PortalIntegrationProxy
    {
        protected override string Host { get { return aisAppCoordinator.Instance.ServerHost; } }
        protected override int Port { get { return aisAppCoordinator.Instance.Port; } }

        public override aisModuleInitResult Init()
            => aisAppCoordinator.Instance.AppType == aisApplicationType.Client ?
            base.Init() :
            aisModuleInitResult.IncompatibleAppType;

        /// <summary>
        /// Found by reflection through a public GetKeyID method on the protection module, so there
        /// is no compile-time dependency on that module; stays 0 when the module or the method is
        /// absent.
        /// </summary>
        private long keyId
        {
            get
            {
                long id = 0;
                var m = (aisClientModule)aisAppCoordinator.Instance.GetModule(aisModuleEnum.Protection);
                if (m != null)
                {
                    MethodInfo method = m.GetType().GetMethod("GetKeyID");
                    if (method != null) id = (long)method.Invoke(m, null);
                }
                return id;
            }
        }

        public IEnumerable<ais7ListItem> PortalUsers()
        {
            if (!aisAppCoordinator.Instance.IsServer)
            {
                return PortalUsers(keyId);
            }
            return PortalUsers(0);
        }
    }
}
