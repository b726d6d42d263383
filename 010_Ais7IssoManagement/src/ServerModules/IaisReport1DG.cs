/*
 * WCF contract for the data rows of a report for a given period, filter and database, plus the
 * list of available periods.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Ais7IssoManagement.Report;

namespace Ais7IssoManagement.ServerModules
{
    [ServiceContract]
    public interface IaisReport1DG
    {
        /// <summary>
        /// ServiceKnownType lets the returned list carry instances of the three listed row types
        /// when serialized.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(ais7_1DGRow))]
        [ServiceKnownType(typeof(ais7_1DGRowSum))]
        [ServiceKnownType(typeof(ais7_1DgSimpleRow))]
        List<ais7_1DGRow> GetDataFor1DG(DateTime datePeriod, ais1DGfilter mainFilter, int DatabaseId, bool FactReport);

        [OperationContract]
        List<string> GetPeriods();
    }
}
