/*
 * XtraReport base that adds an emptiness check for report templates.
 */
using System.Data;
using Ais7Utils;
using AisDatabaseCore;
using DevExpress.XtraReports.UI;

namespace Ais7ReportCore
{
    /// <summary>
    /// Шаблон отчета
    /// </summary>
    public class aisReportTemplateBase : XtraReport
    {
        public virtual bool ReportIsEmpty
        {
            get
            {
                try
                {
                    // Counts rows of the DataMember table. A source that is not a DataSet falls
                    // back to the page count.
                    return (this.DataSource as DataSet).Tables[DataMember].Rows.Count == 0;
                }
                catch { return Pages.Count == 0; }
            }
        }

    }
}
