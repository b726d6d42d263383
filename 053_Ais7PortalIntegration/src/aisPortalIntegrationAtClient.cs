/*
 * Client-side module that fulfils the portal contract by forwarding each call over WCF to the
 * server's host. Every call builds a fresh proxy. The key id sent with user-list requests is read
 * from the key-client module, not taken from the caller.
 */
using AisModuleCore;
using Ais7Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using AisSysUtils;
using IAis7Connect;

namespace Ais7PortalIntegration
{
    public class aisPortalIntegrationAtClient: AisModuleCore.aisClientModule, IaisPortalIntegration
    {
        public override AisModuleCore.aisModuleInitResult Init() {
            return aisModuleInitResult.Success;
        }

        /// <summary>
        /// Builds a new binding and connection on each access. Inside a server process, the send
        /// and receive timeouts are cut to 8 seconds.
        /// </summary>
        private IaisPortalIntegration proxy {
            get {
                var b = aisBinding.GetBinding(!aisAppCoordinator.Instance.IsServer);
                if (aisAppCoordinator.Instance.IsServer)
                {
                    b.ReceiveTimeout = TimeSpan.FromSeconds(8);
                    b.SendTimeout = TimeSpan.FromSeconds(8);
                }
                return aisBinding.Connect<IaisPortalIntegration>(b, 
                    aisAppCoordinator.Instance.ServerHost, 
                    aisAppCoordinator.Instance.Port
                );
            }
        }

        /// <summary>
        /// Calls GetKeyID on the key-client module by reflection. Returns 0 when the module or
        /// method is absent.
        /// </summary>
        private long keyId {
            get {
                long ret = 0;
                var module = (aisClientModule)aisAppCoordinator.Instance.GetModule(aisModuleEnum.aisKeyClient);
                if (module != null)
                {
                    var mi = module.GetType().GetMethod("GetKeyID");
                    if (mi != null)
                        ret = (long)mi.Invoke(module, null);
                }
                return ret;
            }
        }

        public bool Authorize(int UserId, string UserPass)
        {
            return proxy.Authorize(UserId, UserPass);
        }

        /// <summary>
        /// The keyId argument is not used. The value sent comes from the keyId property.
        /// </summary>
        public IEnumerable<ais7PortalUserInfo> PortalUsers(long keyId = 0)
        {
            return proxy.PortalUsers(this.keyId);
        }

        /// <summary>
        /// Keeps only Desktop users, that is AisIsso and ABDM, and adds the suffix " (АБДМ)" to
        /// ABDM names so the two sources can be told apart.
        /// </summary>
        public IEnumerable<ais7ListItem> PortalUsersList()
        {
            var ret = proxy.PortalUsers(this.keyId);
            return ret.Where(i => i.Desktop).Select(i => new ais7ListItem() {
                Id = i.UserId,
                Name = i.Source == UserSource.ABDM ? i.Name + " (АБДМ)" : i.Name
            });
        }

        public ais7PortalUserInfo PortalUserInfo(int id, UserSource source = UserSource.None)
        {
            return proxy.PortalUserInfo(id, source);
        }

        public ais7PortalUserInfo PortalUserInfoByGuid(Guid id)
        {
            return proxy.PortalUserInfoByGuid(id);
        }
    }
}
