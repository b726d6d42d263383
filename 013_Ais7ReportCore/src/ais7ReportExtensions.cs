/*
 * Emptiness checks for DevExpress reports. IsEmpty counts rows in the DataMember table and falls
 * back to the page count on any exception. IsEmptySubReports applies IsEmpty to every XRSubreport
 * found by a recursive control walk.
 */
using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using Ais7Utils;
using System.Runtime.Serialization;
using DevExpress.XtraReports.Parameters;
using System.Linq;

namespace Ais7ReportCore
{
    public static class ais7ReportExtensions
    {
        public static bool IsEmpty(this XtraReport report)
        {
            try
            {
                // A source that is not a DataSet or a missing table throws and lands in the
                // page-count fallback.
                return (report.DataSource as System.Data.DataSet).Tables[report.DataMember].Rows.Count == 0;
            }
            catch { return report.Pages.Count == 0; }
        }

        public static bool IsEmptySubReports(this XtraReport report)
        {
            var resList = GetXRControls<XRSubreport>(report).ToList();
            // No subreports gives false. The result is true only when every subreport has no
            // source or an empty one.
            return resList.Count > 0 && (resList.All(item => item.ReportSource == null || item.ReportSource.IsEmpty()));
        }

        /// <summary>
        /// Depth-first: direct matches come first, followed by matches inside each child control,
        /// recursively.
        /// </summary>
        internal static IEnumerable<T> GetXRControls<T>(XRControl control) where T : XRControl
        {
            List<T> result = new List<T>();
            foreach (var item in control.Controls.OfType<T>())
                result.Add(item);

            foreach (var ctrl in control.Controls.OfType<XRControl>())
                result.AddRange(GetXRControls<T>(ctrl));
            return result;
        }
    }
}
