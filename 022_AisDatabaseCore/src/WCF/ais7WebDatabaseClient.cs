/*
 * Limits this database client to the web portal application type. On start, it opens a WCF channel
 * for the database contract using Windows credentials, with the user name and password read from
 * configuration, and stores the channel in the inherited proxy.
 */
using AisModuleCore;
using Ais7PortalIntegration;
using System.ServiceModel.Description;

namespace AisDatabaseCore.WCF
{
    public class ais7WebDatabaseClient : aisDatabaseClient
    {
        public override aisModuleInitResult Init()
        {
            if (aisAppCoordinator.Instance.AppType != aisApplicationType.WebPortal)
                return aisModuleInitResult.InvalidAppType;
            else
                return aisModuleInitResult.Ok;
        }

        public override bool Start(aisModuleParams mParams)
        {
            try
            {
                var clientCredentials = new ClientCredentials();
                clientCredentials.Windows.ClientCredential.Domain = "welvivex";
                clientCredentials.Windows.ClientCredential.UserName = AisConfig.aisConfig.keyValue("WebLogin");
                clientCredentials.Windows.ClientCredential.Password = AisConfig.aisConfig.keyValue("WebPass");
                proxy = IAis7Connect.aisBinding.GetChannel<Iais7WcfDatabase>(clientCredentials);
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
