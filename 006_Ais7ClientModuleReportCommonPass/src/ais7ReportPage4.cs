/*
 * Fills a page of painting-related subreports. When the sidewalk or flush subreport is empty, the
 * controls below it move into the freed slots by taking over existing locations, not by computing
 * offsets.
 */
using Ais7ReportCore;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using AisModuleCore;
using AisIssoCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportPage4: ais7ReportBase
    {

        protected override string myReportTypeName
        {
            get { return "ais7XtraReportPage4"; }
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            var report = new ais7XtraReportPage4();
            report.BridgePainting.ReportSource = new ais7ReportBridgePainting().Execute(rParams);
            report.BPDriveways.ReportSource = new ais7ReportBPDriveways().Execute(rParams);
            report.BPSafe.ReportSource = new ais7ReportBPSafe().Execute(rParams);           

            var side = new ais7ReportBPSideWalk().Execute(rParams);
            if (side.IsEmpty())
            {
                // Order matters here: BPSlopes must copy BPFlush's slot before BPFlush is
                // overwritten with BPSidewalk's slot, or BPSlopes would receive the sidewalk slot
                // directly.
                report.BPSlopes.LocationF = report.BPFlush.LocationF;
                report.BPFlush.LocationF = report.BPSidewalk.LocationF;
            }
            report.BPSidewalk.ReportSource = side;
            
			var flush = new ais7ReportBPFlush().Execute(rParams);
            // This reads BPFlush's current location, which may already be the sidewalk slot. With
            // both sidewalk and flush empty, BPSlopes ends up at the sidewalk position.
            if (flush.IsEmpty()) report.BPSlopes.LocationF = report.BPFlush.LocationF;
			report.BPFlush.ReportSource = flush;

            report.BPSlopes.ReportSource = new ais7ReportBPSlopes().Execute(rParams);

            report.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
            report.CreateDocument();
           
            // If every subreport is empty, a fresh blank report is returned instead.
            ResultReport = report.IsEmptySubReports() ? new XtraReport() : report;
            return ResultReport;
        }
    }
}
