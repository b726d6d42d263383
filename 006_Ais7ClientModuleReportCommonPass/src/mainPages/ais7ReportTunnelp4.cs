/*
 * Assembles the tunnel p4 page for one structure from driveway and pedestrian sub-reports. The
 * Execute result of each sub-report class becomes the ReportSource of a subreport control on
 * ais7XtraReportTunnelp4. The document is then created and kept in ResultReport directly, without
 * going through base.Execute.
 */
using Ais7ClientModuleReportCommon.Passport.subReports;

namespace Ais7ClientModuleReportCommon.Passport.mainPages {
    public class ais7ReportTunnelp4 : Ais7ReportCore.ais7ReportBase {
        protected override string myReportTypeName {
            get { return "ais7XtraReportTunnelp4"; }
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(Ais7ReportCore.ais7ReportParams rParams) {
            //set reports
            ais7XtraReportTunnelp4 xtraReportTunnelp4 = new ais7XtraReportTunnelp4();

            //driveways
            Ais7ReportCore.ais7ReportParams dwParam = rParams.Clone(rParams.SingleIsso);
            // Only the driveway sub-report gets its own clone of the parameters, with an
            // ais7XtraReportDrivewaysHorizontal instance stored at index 0 of that clone, so
            // rParams itself is not given this entry for the calls below.
            dwParam[0] = new ais7XtraReportDrivewaysHorizontal();
            xtraReportTunnelp4.xrSubreportDriveways.ReportSource = new ais7ReportDriveways().Execute(dwParam);
            //driveway geometry
            xtraReportTunnelp4.xrSubreportDrivewayGeometry.ReportSource = new ais7ReportDrivewaysGeometry().Execute(rParams);
            //driveway cloth
            xtraReportTunnelp4.xrSubreportDrivewayCloth.ReportSource = new ais7ReportDrivewayCloth().Execute(rParams);
            //driveway safe
            xtraReportTunnelp4.xrSubreportDrivewaySafe.ReportSource = new ais7ReportDrivewaySafe().Execute(rParams);
            //driveway slope
            xtraReportTunnelp4.xrSubreportDrivewaySlope.ReportSource = new ais7ReportDrivewaySlope().Execute(rParams);
            // The pedestrian sub-report is attached only when its result is not empty; otherwise
            // this code leaves that control's ReportSource unassigned.
            var localResult = new ais7ReportPedestrian().Execute(rParams);
            if (localResult.IsNotEmpty())
                xtraReportTunnelp4.xrSubreportPedestrian.ReportSource = localResult;

            xtraReportTunnelp4.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
            // CreateDocument runs after every ReportSource has been assigned, so the generated
            // document is built with all attached sub-reports.
            xtraReportTunnelp4.CreateDocument();
            ResultReport = xtraReportTunnelp4;
            return ResultReport;
        }
    }
    
}
