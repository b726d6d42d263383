/*
 * HTTP client for the IssoRequest API controller. It implements IaisRequest through the Get and
 * Post helpers of its base class. GetChanges sends the database id and the year as two arguments.
 */
using Ais7IssoManagement.Report;
using AisSysUtils;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;


namespace Ais7IssoManagement.Requests
{
    public class aisRequestClient : AisSysUtils.aisBaseApiClient, IaisRequest
    {
        protected override string controllerName{ get => "IssoRequest"; }

        public IEnumerable<aisIssoChangesData> GetChanges(int cDatabase, int year)
        {
            return Get<IEnumerable<aisIssoChangesData>>("GetChanges", new aisGetArgs<int, int>(cDatabase, year));
        }

        /// <summary>
        /// Although marked async, it awaits nothing, so the synchronous Post runs to completion
        /// before the already finished task is returned.
        /// </summary>
        public async Task<WebResponse<int>> IssoModify(ais7IssoModifyRequest request)
        {
            return Post<ais7IssoModifyRequest, WebResponse<int>>("IssoModify", request);
        }

        public WebResponse<int> NewRemontExec(ais7RemontExecRequest request)
        {
            return Post<ais7RemontExecRequest, WebResponse<int>>("NewRemontExec", request);
        }
    }
}
