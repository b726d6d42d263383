/*
 * Builds one passport page for the structure in rParams.SingleIsso from three subreports: common
 * data, special conditions and service organizations. When the special-conditions subreport is
 * empty, its area is hidden and the service-organizations area moves up into the space. If every
 * subreport is empty, a blank report is returned instead of the page.
 */
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

using Ais7ReportCore;
using AisIssoCore;
using AisModuleCoreUI;
using AisModuleCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportPage1: ais7ReportBase
    { 
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportPage1"; }
        }

        /// <summary>
        /// Subtracts h from Y and keeps X, so a positive h moves the control up the page; with Y =
        /// 500 and h = 210 it lands at Y = 290.
        /// </summary>
        private void MoveUp(XRSubreport obj, float h)
        {
            obj.LocationF=new PointF(obj.LocationF.X, obj.LocationF.Y - h);
        }
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
         	var report = new ais7XtraReportPage1();
            // The construction group code decides which common-data subreport fills the CommonData
            // slot; only 110 selects the underground variant.
            int constr = new aisIssoManagement().GetCGrConstr(rParams.SingleIsso);
            if(constr == 110){
                report.CommonData.ReportSource = new Ais7ClientModuleReportCommon.Passport.subReports.ais7ReportUndergroundCommonData().Execute(rParams);
            }else{
                report.CommonData.ReportSource = new ais7ReportCommonData().Execute(rParams);
            }
			var speckCond = new ais7ReportSpecCond().Execute(rParams);
			// ServiceOrgs rises by the hidden area's height plus a 60 gap, e.g. 150 + 60 = 210.
			if (speckCond.IsEmpty()){
				var subH = report.SpecCond.HeightF;
				report.SpecCond.Visible = false;
				MoveUp(report.ServiceOrgs, subH + 60);
            }
			report.SpecCond.ReportSource = speckCond;
			report.ServiceOrgs.ReportSource = new ais7ReportServiceOrg().Execute(rParams);
			report.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
            report.CreateDocument();
            // ResultReport holds the same object that is returned.
            ResultReport = report.IsEmptySubReports() ? new XtraReport() : report;
            return ResultReport;
        }
    }
}
