/*
 * Connects the client to the remote key service and forwards organization lookups by key ID over
 * that channel. GetOrgByKeyID calls the channel that Start sets, so Start must succeed first.
 */
using System;
using AisModuleCore;
using System.ServiceModel;
using static LannoVan.ais7SenseLockFem;
using LannoVan.ServerModule;

namespace AisClientModules
{
    public partial class aisSenseLockClient:aisClientModule,Iais7SenseLock
    {
        // модуль ключа регистрируется прежде модулей, чей Init спрашивает ключ (иначе настройки получают -1, "ключ есть")
        public override aisStartOrder StartOrder() => aisStartOrder.Critical_III;

        public override bool Start(aisModuleParams mParams)
        {
            var binding = IAis7Connect.aisBinding.GetBinding(true);

            try
            {
                proxy = IAis7Connect.aisBinding.GetChannel<Iais7SenseLock>();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // If the channel cannot be created, proxy stays null and false tells the caller
                // this module cannot serve lookups.
                return false;
            }

            return true;
        }

        public int GetOrgByKeyID(long keyID)
        {
            return proxy.GetOrgByKeyID(keyID);
        }
    }
}
