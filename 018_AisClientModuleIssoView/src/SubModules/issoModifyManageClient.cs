/*
 * Asks the server for ISSO modification requests: each call opens a new channel to
 * IaisIssoModifyRequestManage at the coordinator's host and port, then forwards the call.
 */
using Ais7IssoManagement.Requests;
using System.Collections.Generic;

namespace AisClientModuleIssoView.SubModules
{
    class issoModifyManageClient
    {
        /// <summary>
        /// Passes the caller's filter together with the coordinator's DatabaseId, so the list comes
        /// from the current database.
        /// </summary>
        public IEnumerable<ais7IssoModifyRequest> GetRList(string filter)
        {
            IaisIssoModifyRequestManage proxy = IAis7Connect.aisBinding.GetChannel<IaisIssoModifyRequestManage>(IAis7Connect.aisBinding.GetBinding(true), AisModuleCore.aisAppCoordinator.Instance.ServerHost, AisModuleCore.aisAppCoordinator.Instance.Port);
            return proxy.GetRList(filter, AisModuleCore.aisAppCoordinator.Instance.DatabaseId);
        }

        /// <summary>
        /// Returns the document stored under the given id as raw bytes, as the service sends it.
        /// </summary>
        internal byte[] LoadDoc(int id)
        {
            IaisIssoModifyRequestManage proxy = IAis7Connect.aisBinding.GetChannel<IaisIssoModifyRequestManage>(IAis7Connect.aisBinding.GetBinding(true), AisModuleCore.aisAppCoordinator.Instance.ServerHost, AisModuleCore.aisAppCoordinator.Instance.Port);
            return proxy.LoadDoc(id);
        }
    }
}
