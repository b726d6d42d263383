/*
 * Assembles a page of three stacked subreports, Docs, Fixed and ISSObook. When Docs or Fixed is
 * empty it is hidden and the controls below it are pulled upward, so no blank gap is left.
 */
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

using Ais7ReportCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportPage11 : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportPage11"; }
        }

        private void MoveUp(XRSubreport obj, float h)
        {
            obj.LocationF = new PointF(obj.LocationF.X, obj.LocationF.Y - h);
        }
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            var report = new ais7XtraReportPage11();

            var subR = new ais7ReportDocs().Execute(rParams);
            // An empty Docs lifts both Fixed and ISSObook by its height plus 60.
            if (subR.IsEmpty())
            {
                var subH = report.Docs.HeightF;
                report.Docs.Visible = false;
                MoveUp(report.Fixed, subH + 60);
                MoveUp(report.ISSObook, subH + 60);
            }
            report.Docs.ReportSource = subR;


            subR = new ais7ReportFixed().Execute(rParams);
            if (subR.IsEmpty())
            {
                // Here the 60 gap is already folded into subH. The shifts add up: with Docs 100
                // and Fixed 80 both empty, ISSObook rises 160 + 140 = 300 in total.
                var subH = report.Fixed.HeightF + 60;
                report.Fixed.Visible = false;
                MoveUp(report.ISSObook, subH);
            }
            report.Fixed.ReportSource = subR;


            report.ISSObook.ReportSource = new ais7ReportISSOBook().Execute(rParams);

            report.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
            report.CreateDocument();
            // If every subreport came back empty, a new blank XtraReport is returned in place of
            // the page.
            ResultReport = report.IsEmptySubReports() ? new XtraReport() : report;
            return ResultReport;
        }
    }
}
