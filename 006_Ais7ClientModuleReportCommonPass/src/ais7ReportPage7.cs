/*
 * Binds the foot-slope and slope-support subreports and captions the page with the structure code.
 * It then builds the document and returns it, or a fresh blank report when both subreports have
 * nothing to show.
 */
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

using Ais7ReportCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportPage7 : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportPage7"; }
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            var report = new ais7XtraReportPage7();
            report.FootSlope.ReportSource = new ais7ReportFootSlope().Execute(rParams);
            report.Support.ReportSource = new ais7ReportSlopeSupport().Execute(rParams); 

            report.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();

            report.CreateDocument();

            // ResultReport on the base keeps the same object that is returned.
            ResultReport = report.IsEmptySubReports() ? new XtraReport() : report;
            return ResultReport;
        }
    }
}
