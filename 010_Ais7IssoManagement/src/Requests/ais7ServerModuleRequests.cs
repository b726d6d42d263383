/*
 * Server module that passes structure-modification, repair-execution and change-history calls to a
 * new aisRequestClient per call. Submission results are reduced to a record id, or -1 when the
 * response is null or not OK. Lifecycle methods do no work and report success.
 */
using AisModuleCore;
using AisSysUtils;
using Ais7IssoManagement.Report;
using System;
using System.Collections.Generic;

namespace Ais7IssoManagement.Requests
{
    /// <summary>
    /// Обработчик запросов к серверу от клиентов: передает их в реестр запросов (api IssoRequest, aisRequestClient).
    /// </summary>
    public class ais7ServerModuleRequests : IaisServerModule, Iais7Request
    {
        /// <summary>
        /// Unlike NewRemontExec, the client's reply is unwrapped through .Result to get the
        /// WebResponse that idOf expects.
        /// </summary>
        public int IssoModify(ais7IssoModifyRequest request) => idOf(new aisRequestClient().IssoModify(request).Result);

        public int NewRemontExec(ais7RemontExecRequest request) => idOf(new aisRequestClient().NewRemontExec(request));

        /// <summary>
        /// The client's sequence is returned as is, with no status check.
        /// </summary>
        public IEnumerable<aisIssoChangesData> GetChanges(int cDatabase, int year) => new aisRequestClient().GetChanges(cDatabase, year);

        // -1 - запрос не принят (как ais7Request.Save)
        private static int idOf(WebResponse<int> r) => r != null && r.Result == WebRespResult.OK ? r.Value : -1;

        /// <summary>
        /// Reports Iais7Request as the WCF contract of this module.
        /// </summary>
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

        /// <summary>
        /// Any parameters count as equivalent.
        /// </summary>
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
