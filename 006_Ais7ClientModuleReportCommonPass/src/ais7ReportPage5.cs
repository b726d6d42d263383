/*
 * Binds the support-node and defect-joint subreports into their slots and stamps the structure
 * code caption. It then builds the document and returns it, or a blank report when both subreports
 * are empty.
 */
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

using Ais7ReportCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportPage5: ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportPage5"; }
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            var report = new ais7XtraReportPage5();
            report.SupportNodes.ReportSource = new ais7ReportSupportNode().Execute(rParams);
            report.DefJoints.ReportSource = new ais7ReportDefectJoint().Execute(rParams);

            // The caption is a fixed prefix followed by rParams.SingleIsso.
            report.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
            report.CreateDocument();
            ResultReport = report.IsEmptySubReports() ? new XtraReport() : report;
            return ResultReport;
        }
    }
}
