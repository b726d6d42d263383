/*
 * Declares three request operations: an asynchronous structure modification, a synchronous
 * repair-execution request, and a list of changes for one database and year.
 */
using System.Collections.Generic;
using Ais7IssoManagement.Report;
using AisSysUtils;
using System.Threading.Tasks;

namespace Ais7IssoManagement.Requests
{
    public interface IaisRequest
    {
        Task<WebResponse<int>> IssoModify(ais7IssoModifyRequest request);
        WebResponse<int> NewRemontExec(ais7RemontExecRequest request);

        IEnumerable<aisIssoChangesData> GetChanges(int cDatabase, int year);
    }
}
