/*
 * Lays out fifteen stacked subreports for one structure in a fixed top-to-bottom order, from
 * TunnelDefJoint down to Automatics. Each subreport is run in turn; when one comes back empty, it
 * is hidden, its paired Detail band gets zero height, and every subreport listed below it moves up
 * by its height plus 120. Each block shifts only the controls that follow it, so offsets from
 * several empty sections add up on the later controls. The finished page is returned, or a blank
 * report when all subreports are empty.
 */
using Ais7ClientModuleReportCommon.Passport.subReports;
using Ais7ReportCore;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using System.Drawing;
using System.Drawing.Printing;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportPage8 : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportPage8"; }
        }

        /// <summary>
        /// Subtracts h from the Y coordinate only, so a positive h moves the control up the page
        /// while X stays unchanged.
        /// </summary>
        private void MoveUp(XRSubreport obj, float h)
        {
            obj.LocationF = new PointF(obj.LocationF.X, obj.LocationF.Y - h);
        }
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            var report = new ais7XtraReportPage8();
            var subR = new ais7ReportTunnelDefJoint();
            var res = subR.Execute(rParams);
            // If TunnelDefJoint is empty with a height of 200, then subH = 320 and all fourteen
            // later subreports shift up by 320.
            if (res.IsEmpty())
            {
                var subH = report.TunnelDefJoint.HeightF + 120;
                report.TunnelDefJoint.Visible = false;
                MoveUp(report.AntySeysmic, subH);
                MoveUp(report.Flush, subH);
                MoveUp(report.Operating, subH);
                MoveUp(report.Communications, subH);
                MoveUp(report.BridgeRailway, subH);
                MoveUp(report.Ice, subH);
                MoveUp(report.RegConstr, subH);
                MoveUp(report.Strength, subH);
                MoveUp(report.Ground, subH);
                MoveUp(report.Light, subH);
                MoveUp(report.Energy, subH);
                MoveUp(report.Fire, subH);
                MoveUp(report.Vents, subH);
                MoveUp(report.Automatics, subH);
                // In this code Detail8 is the band paired with TunnelDefJoint; setting its height
                // to 0 removes that band's vertical space.
                report.Detail8.HeightF = 0;
            }
            // The source is assigned even when it is empty, after the layout decision has already
            // been made.
            report.TunnelDefJoint.ReportSource = res;

            var subR2 = new ais7ReportFlush();
            res = subR2.Execute(rParams);
            // This block moves the same list without TunnelDefJoint and Flush. If TunnelDefJoint
            // was also empty, each later control moves by both amounts, e.g. 320 + 220 when Flush
            // is 100 high.
            if (res.IsEmpty())
            {
                var subH = report.Flush.HeightF + 120;
                report.Flush.Visible = false;
               
                MoveUp(report.AntySeysmic, subH);
                MoveUp(report.Operating, subH);
                MoveUp(report.Communications, subH);
                MoveUp(report.BridgeRailway, subH);
                MoveUp(report.Ice, subH);
                MoveUp(report.RegConstr, subH);
                MoveUp(report.Strength, subH);
                MoveUp(report.Ground, subH);
                MoveUp(report.Light, subH);
                MoveUp(report.Energy, subH);
                MoveUp(report.Fire, subH);
                MoveUp(report.Vents, subH);
                MoveUp(report.Automatics, subH);
                // Detail9 pairs with Flush and Detail1 with AntySeysmic. The later sections use
                // Detail2 through Detail7 and then Detail10 through Detail15, in page order.
                report.Detail9.HeightF = 0;
            }
            report.Flush.ReportSource = res;

            var subR3 = new ais7ReportAntiseysmic();
            res = subR3.Execute(rParams);
            // AntySeysmic and every later block follow the same rule. A section added to this
            // layout must also be added to the MoveUp calls of every block above it; otherwise it
            // keeps its place and leaves a gap when sections above it collapse.
            if (res.IsEmpty())
            {
                var subH = report.AntySeysmic.HeightF + 120;
                report.AntySeysmic.Visible = false;
                MoveUp(report.Operating, subH);
                MoveUp(report.Communications, subH);
                MoveUp(report.BridgeRailway, subH);
                MoveUp(report.Ice, subH);
                MoveUp(report.RegConstr, subH);
                MoveUp(report.Strength, subH);
                MoveUp(report.Ground, subH);
                MoveUp(report.Light, subH);
                MoveUp(report.Energy, subH);
                MoveUp(report.Fire, subH);
                MoveUp(report.Vents, subH);
                MoveUp(report.Automatics, subH);
                report.Detail1.HeightF = 0;
            }
            report.AntySeysmic.ReportSource = res;


            var subR4 = new ais7ReportOperatingStuff();
            res = subR4.Execute(rParams);
            // When Operating is empty, the eleven controls from Communications to Automatics rise
            // by its height plus 120.
            if (res.IsEmpty())
            {
                var subH = report.Operating.HeightF + 120;
                report.Operating.Visible = false;
                MoveUp(report.Communications, subH);
                MoveUp(report.BridgeRailway, subH);
                MoveUp(report.Ice, subH);
                MoveUp(report.RegConstr, subH);
                MoveUp(report.Strength, subH);
                MoveUp(report.Ground, subH);
                MoveUp(report.Light, subH);
                MoveUp(report.Energy, subH);
                MoveUp(report.Fire, subH);
                MoveUp(report.Vents, subH);
                MoveUp(report.Automatics, subH);
                report.Detail2.HeightF = 0;
            }
            report.Operating.ReportSource = res;


            var subR5 = new ais7ReportCommunications();
            res = subR5.Execute(rParams);
            // Each subH is based on the control's own height, not its current position, so the
            // size of a shift does not depend on earlier moves.
            if (res.IsEmpty())
            {
                var subH = report.Communications.HeightF + 120;
                report.Communications.Visible = false;
                MoveUp(report.BridgeRailway, subH);
                MoveUp(report.Ice, subH);
                MoveUp(report.RegConstr, subH);
                MoveUp(report.Strength, subH);
                MoveUp(report.Ground, subH);
                MoveUp(report.Light, subH);
                MoveUp(report.Energy, subH);
                MoveUp(report.Fire, subH);
                MoveUp(report.Vents, subH);
                MoveUp(report.Automatics, subH);
                report.Detail3.HeightF = 0;
            }
            report.Communications.ReportSource = res;


            var subR6 = new ais7ReportBridgeRailway();
            res = subR6.Execute(rParams);
            // From here the list of controls to move shrinks by one with each block further down
            // the page.
            if (res.IsEmpty())
            {
                var subH = report.BridgeRailway.HeightF + 120;
                report.BridgeRailway.Visible = false;
                MoveUp(report.Ice, subH);
                MoveUp(report.RegConstr, subH);
                MoveUp(report.Strength, subH);
                MoveUp(report.Ground, subH);
                MoveUp(report.Light, subH);
                MoveUp(report.Energy, subH);
                MoveUp(report.Fire, subH);
                MoveUp(report.Vents, subH);
                MoveUp(report.Automatics, subH);
                report.Detail4.HeightF = 0;
            }
            report.BridgeRailway.ReportSource = res;


            var subR7 = new ais7ReportIceCut();
            res = subR7.Execute(rParams);
            if (res.IsEmpty())
            {
                var subH = report.Ice.HeightF + 120;
                report.Ice.Visible = false;
                MoveUp(report.RegConstr, subH);
                MoveUp(report.Strength, subH);
                MoveUp(report.Ground, subH);
                MoveUp(report.Light, subH);
                MoveUp(report.Energy, subH);
                MoveUp(report.Fire, subH);
                MoveUp(report.Vents, subH);
                MoveUp(report.Automatics, subH);
                report.Detail5.HeightF = 0;
            }
            report.Ice.ReportSource = res;

            var subR8 = new ais7ReportRegConstr();
            res = subR8.Execute(rParams);
            // When RegConstr is empty, the seven controls from Strength to Automatics move up.
            if (res.IsEmpty())
            {
                var subH = report.RegConstr.HeightF + 120;
                report.RegConstr.Visible = false;
                MoveUp(report.Strength, subH);
                MoveUp(report.Ground, subH);
                MoveUp(report.Light, subH);
                MoveUp(report.Energy, subH);
                MoveUp(report.Fire, subH);
                MoveUp(report.Vents, subH);
                MoveUp(report.Automatics, subH);
                report.Detail6.HeightF = 0;
            }
            report.RegConstr.ReportSource = res;


            var subR9 = new ais7ReportStrength();
            res = subR9.Execute(rParams);
            if (res.IsEmpty())
            {
                var subH = report.Strength.HeightF + 120;
                report.Strength.Visible = false;
                MoveUp(report.Ground, subH);
                MoveUp(report.Light, subH);
                MoveUp(report.Energy, subH);
                MoveUp(report.Fire, subH);
                MoveUp(report.Vents, subH);
                MoveUp(report.Automatics, subH);
                report.Detail7.HeightF = 0;
            }
            report.Strength.ReportSource = res;

            var subR10 = new ais7ReportGroundStuff();
            res = subR10.Execute(rParams);
            // When Ground is empty, only Light, Energy, Fire, Vents and Automatics move up.
            if (res.IsEmpty())
            {
                var subH = report.Ground.HeightF + 120;
                report.Ground.Visible = false;
                MoveUp(report.Light, subH);
                MoveUp(report.Energy, subH);
                MoveUp(report.Fire, subH);
                MoveUp(report.Vents, subH);
                MoveUp(report.Automatics, subH);
                report.Detail10.HeightF = 0;
            }
            report.Ground.ReportSource = res;

            var subR11 = new ais7ReportLight();
            res = subR11.Execute(rParams);
            if (res.IsEmpty())
            {
                var subH = report.Light.HeightF + 120;
                report.Light.Visible = false;
                MoveUp(report.Energy, subH);
                MoveUp(report.Fire, subH);
                MoveUp(report.Vents, subH);
                MoveUp(report.Automatics, subH);
                report.Detail11.HeightF = 0;
            }
            report.Light.ReportSource = res;

            var subR12 = new ais7ReportEnergy();
            res = subR12.Execute(rParams);
            if (res.IsEmpty())
            {
                var subH = report.Energy.HeightF + 120;
                report.Energy.Visible = false;
                MoveUp(report.Fire, subH);
                MoveUp(report.Vents, subH);
                MoveUp(report.Automatics, subH);
                report.Detail12.HeightF = 0;
            }
            report.Energy.ReportSource = res;

            var subR13 = new ais7ReportFire();
            res = subR13.Execute(rParams);
            // When Fire is empty, only Vents and Automatics move up.
            if (res.IsEmpty())
            {
                var subH = report.Fire.HeightF + 120;
                report.Fire.Visible = false;
                MoveUp(report.Vents, subH);
                MoveUp(report.Automatics, subH);
                report.Detail13.HeightF = 0;
            }
            report.Fire.ReportSource = res;

            var subR14 = new ais7ReportVents();
            res = subR14.Execute(rParams);
            if (res.IsEmpty())
            {
                var subH = report.Vents.HeightF + 120;
                report.Vents.Visible = false;
                MoveUp(report.Automatics, subH);
                report.Detail14.HeightF = 0;
            }
            report.Vents.ReportSource = res;

            var subR15 = new ais7ReportAutomatics();
            res = subR15.Execute(rParams);
            // Automatics is last, so nothing is moved; it is only hidden and its Detail15 band set
            // to zero height.
            if (res.IsEmpty())
            {
                report.Automatics.Visible = false;
                report.Detail15.HeightF = 0;
            }
            report.Automatics.ReportSource = res;


            report.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
            report.CreateDocument();
            // A blank XtraReport is returned in place of the page when every subreport is empty.
            ResultReport = report.IsEmptySubReports() ? new XtraReport() : report;
            return ResultReport;
        }
    }
}
