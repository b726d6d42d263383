/*
 * Variant of the explanatory-notes report for an already opened PDF, tagged with the OTHER item
 * type, that adds one placeholder page per PDF page with title and page info always shown.
 */
using System.Collections.Generic;
using System.Threading;
using DevExpress.XtraReports.UI;
using ZaldeVex;

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    public class ais7ReportExplanatoryNotesFile : ais7ReportExplanatoryNotes
    {
        public ais7ReportExplanatoryNotesFile()
            : base(ais7FormPassportCustomize.ItemType.OTHER)
        {
        }
        
        public virtual XtraReport Execute(int cIsso, ais7ImagePdf file, bool noBookMark = true)
        {
            pdf = file;

            // Unlike the base Execute, a null file returns the report as it stands rather than
            // null.
            if (pdf == null) return report;
            while (pdf.ImageLoadedState == ais7ImageBase.ImageState.loading) Thread.Sleep(100);

            var r = new ais7ReportDummy(pdf.Landscape(0));
            report.Pages.AddRange(r.Execute(cIsso, 1, new List<bool>(), null, true, noBookMark ? null : "Прочие документы").Pages);
            for (int i = 1; i < pdf.PageCount; i++)
            {
                r = new ais7ReportDummy(pdf.Landscape(i));
                report.Pages.AddRange(r.Execute(cIsso, 1, new List<bool>(), null, true).Pages);
            }

            return ResultReport = report;
        }
    }
}
