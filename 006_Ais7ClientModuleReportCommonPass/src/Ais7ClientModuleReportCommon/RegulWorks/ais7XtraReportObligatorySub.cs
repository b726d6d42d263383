/*
 * Constructs the mandatory-works sub-report; its bands, column bindings and period caption are all
 * set up by InitializeComponent.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

using Ais7ClientModuleReport;
using Ais7ClientModuleReport.DataSets;

namespace Ais7ClientModuleReportCommon.RegulWorks
{
	public partial class ais7XtraReportObligatorySub : DevExpress.XtraReports.UI.XtraReport
	{
		public ais7XtraReportObligatorySub() : base()
		{
			// Creates the bands and parameters and binds the report to its dataset table.
			InitializeComponent();
		}
	}
}
