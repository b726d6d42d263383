/*
 * A4 report page that prints the support-node subreport above the defective-joint subreport.
 */
namespace Ais7ClientModuleReportCommon.Passport
{
    public partial class ais7XtraReportPage5 : DevExpress.XtraReports.UI.XtraReport
    {
        public ais7XtraReportPage5()
        {
            // Creates the bands, subreports and margin page info.
            InitializeComponent();
        }
    }
}
