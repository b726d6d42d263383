/*
 * A4 report page that prints the foot-slope subreport above the support subreport.
 */
namespace Ais7ClientModuleReportCommon.Passport
{
    public partial class ais7XtraReportPage7 : DevExpress.XtraReports.UI.XtraReport
    {
        public ais7XtraReportPage7()
        {
            // Creates the bands, subreports and margin page info.
            InitializeComponent();
        }
    }
}
