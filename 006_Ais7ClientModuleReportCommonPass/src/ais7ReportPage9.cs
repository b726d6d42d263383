/*
 * Builds a page with two parallel groups of approach subreports: approach, approach driveways,
 * approach flush and approach signs. The same four subreport types run with argument 1 for the
 * first group and 2 for the second. When a group's flush subreport is empty, that group's signs
 * subreport is pulled up by the flush height plus 60. The page is returned, or a blank report when
 * all subreports are empty.
 */
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

using AisModuleCoreUI;
using Ais7ReportCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportPage9 : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportPage9"; }
        }

        /// <summary>
        /// Subtracts h from Y and leaves X as is, so a positive h moves the control up.
        /// </summary>
        private void MoveUp(XRSubreport obj, float h)
        {
            obj.LocationF = new PointF(obj.LocationF.X, obj.LocationF.Y - h);
        }
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            var report = new ais7XtraReportPage9();
            report.Approach.ReportSource = new ais7ReportApproach().Execute(rParams, 1);
            report.ApproachDriveways.ReportSource = new ais7ReportApproachDriveway().Execute(rParams, 1);
            var subR = new ais7ReportApproachFlush().Execute(rParams, 1);
            // An ApproachFlush height of 80 lifts ApproachSigns by 140. Only ApproachSigns is
            // moved in this case.
            if (subR.IsEmpty())
            {
                var subH = report.ApproachFlush.HeightF + 60;                
                MoveUp(report.ApproachSigns, subH);
            }
            report.ApproachFlush.ReportSource = subR;
            report.ApproachSigns.ReportSource = new ais7ReportApproachSign().Execute(rParams, 1);




            report.Approach2.ReportSource = new ais7ReportApproach().Execute(rParams, 2);
            report.ApproachDriveways2.ReportSource = new ais7ReportApproachDriveway().Execute(rParams, 2);
            // The second group applies the same rule to ApproachFlush2 and ApproachSigns2,
            // independently of what happened to the first group.
            subR = new ais7ReportApproachFlush().Execute(rParams, 2);
            if (subR.IsEmpty())
            {
                var subH = report.ApproachFlush2.HeightF + 60;
                MoveUp(report.ApproachSigns2, subH);
            }
            report.ApproachFlush2.ReportSource = subR;
            report.ApproachSigns2.ReportSource = new ais7ReportApproachSign().Execute(rParams, 2);


            report.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
            report.CreateDocument();
            ResultReport = report.IsEmptySubReports() ? new XtraReport() : report;
            return ResultReport;
        }
    }
}
