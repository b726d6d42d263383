/*
 * Fills the Summer and Winter slots from two runs of the same norm-works subreport, which differ
 * only in the second argument: 5 for Summer and 7 for Winter. The page is returned, or a blank
 * report when both runs produce nothing.
 */
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

using Ais7ReportCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportPage12 : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportPage12"; }
        }
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            var xr = new ais7XtraReportPage12();
            var subR = new ais7ReportNormWorks();
            xr.Summer.ReportSource = subR.Execute(rParams, 5);
            subR = new ais7ReportNormWorks();
            xr.Winter.ReportSource = subR.Execute(rParams, 7);

            xr.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
            xr.CreateDocument();
            ResultReport = xr.IsEmptySubReports() ? new XtraReport() : xr;
            return ResultReport;
        }
    }
}
