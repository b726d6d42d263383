/*
 * Builds placeholder report pages that carry only a structure-code header, an optional page-info
 * field and an optional bookmark label, in a portrait or a landscape layout. Execute creates
 * myReportType, sets its paper size and visibility, and renders it. It then appends pages from
 * further single-page instances, one for each index from 1 to nPages-1.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using Ais7ReportCore;

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    public class ais7ReportDummy : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return reportType; }
        }

        /// <summary>
        /// Paper size given to the report this instance creates; the papers list only affects the
        /// pages appended for indices 1 and up.
        /// </summary>
        private PaperKind paperKind = PaperKind.A4;
        private string reportType = "ais7XtraReportDummy";

        /// <summary>
        /// Landscape only chooses the layout name; Execute treats any type other than the portrait
        /// class as the landscape one.
        /// </summary>
        public ais7ReportDummy(bool Landscape)
        {
            if (Landscape) reportType = "ais7XtraReportDummyLandscape";
            else reportType = "ais7XtraReportDummy";
        }

        public ais7ReportDummy(bool Landscape, PaperKind kind)
            : this(Landscape)
        {
            paperKind = kind;
        }

        public bool PrintTitle { get; set; }

        public XtraReport Execute(int cIsso, int nPages, List<bool> Landscapes, string BookMark = null)
        {
            return Execute(cIsso, nPages, Landscapes, null, BookMark);
        }

        public XtraReport Execute(int cIsso, int nPages, List<bool> Landscapes, List<PaperKind> papers, string BookMark = null)
        {
            // With no papers list, one A4 entry per page is supplied, so the loop in the last
            // overload can read papers[i] for every i below nPages.
            if (papers == null)
            {
                papers = new List<PaperKind>();
                for (int i = 0; i < nPages; i++)
                    papers.Add(PaperKind.A4);
            }
            return Execute(cIsso, nPages, Landscapes, papers, null, BookMark);
        }

        public XtraReport Execute(int cIsso, int nPages, List<bool> Landscapes, List<PaperKind> papers, bool? printTitle, string BookMark = null)
        {
            var result = (XtraReport)Activator.CreateInstance(myReportType);
            result.PaperKind = paperKind;

            // A null printTitle leaves the title fields as the layout defines them; a value shows
            // or hides both the structure header and the page-info field.
            if (printTitle != null)
            {
                if (myReportType == typeof(ais7XtraReportDummy))
                {
                    (result as ais7XtraReportDummy).IssoInfo.Visible = printTitle.Value;
                    (result as ais7XtraReportDummy).xrPageInfo1.Visible = printTitle.Value;
                }
                else {
                    (result as ais7XtraReportDummyLandscape).IssoInfo.Visible = printTitle.Value;
                    (result as ais7XtraReportDummyLandscape).xrPageInfo1.Visible = printTitle.Value;
                }
            }
            if (BookMark != null)
                if (myReportType == typeof(ais7XtraReportDummy))
                {
                    (result as ais7XtraReportDummy).xrLabel1.Visible = true;
                    (result as ais7XtraReportDummy).xrLabel1.Bookmark = BookMark;
                }
                else
                {
                    (result as ais7XtraReportDummyLandscape).xrLabel1.Visible = true;
                    (result as ais7XtraReportDummyLandscape).xrLabel1.Bookmark = BookMark;
                };
            if (myReportType == typeof(ais7XtraReportDummy))
                (result as ais7XtraReportDummy).IssoInfo.Format = "Код сооружения: " + cIsso.ToString();
            else (result as ais7XtraReportDummyLandscape).IssoInfo.Format = "Код сооружения: " + cIsso.ToString();

            result.CreateDocument();
            // Page 0 uses this instance's orientation and paper, not Landscapes[0], so both lists
            // need nPages entries whenever nPages > 1. The nested call passes nPages = 1 and no
            // bookmark, so it never recurses further. For example, nPages = 3 appends the pages of
            // dummies built for indices 1 and 2.
            for (int i = 1; i < nPages; i++)
            {
                var r = new ais7ReportDummy(Landscapes[i], papers[i]);
                result.Pages.AddRange(r.Execute(cIsso, 1, Landscapes, papers, printTitle).Pages);
            }
            return ResultReport = result;
        }
    }
}
