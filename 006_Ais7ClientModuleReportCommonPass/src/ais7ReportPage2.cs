/*
 * Produces the main-structures passport page. The structure's construction group code decides what
 * fills the page: either a special-bridge subreport alone in the HighwayBridgeWay slot, or the
 * highway bridge way together with driveways and driveway restrictions.
 */
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

using Ais7ReportCore;
using AisIssoCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    /// <summary>
    /// The attribute lists this page under the Passport report type and group, with the caption
    /// shown to users.
    /// </summary>
    [aisReportAttribute("Основные конструкции", aisReportType.Passport, ais7ReportGroup.Passport)]
    public class ais7ReportPage2 : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportPage2"; }
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            int constr = new aisIssoManagement().GetCGrConstr(rParams.SingleIsso);
            var report = new ais7XtraReportPage2();
            // For code 72 the Driveways and DrivewayRestrictions slots are given no source in this
            // method.
            if (constr == 72)
            {
                report.HighwayBridgeWay.ReportSource = new ais7ReportSpecialBridge().Execute(rParams);
            }
            else
            {
                report.HighwayBridgeWay.ReportSource = new ais7ReportHighwayBridgeWay().Execute(rParams);
                report.Driveways.ReportSource = new ais7ReportDriveways().Execute(rParams);
                report.DrivewayRestrictions.ReportSource = new ais7ReportDrivewayRestriction().Execute(rParams);
            }
            report.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
            report.CreateDocument();
            // A blank XtraReport replaces the page when all of its subreports are empty.
            ResultReport = report.IsEmptySubReports() ? new XtraReport() : report;
            return ResultReport;
        }
    }
}
