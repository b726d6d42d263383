/*
 * Builds printable DevExpress report pages from a drawing or PDF image so they can go into a
 * passport report. The constructors record the image, paper size, orientation and an optional
 * bookmark. execCad renders the whole image as one report. execPdf splits a PDF into runs of pages
 * with the same orientation, renders each run separately and joins their pages. Both return a
 * PdfPrintResult whose image and page indexes are filled only for the AsPdf style, and toPaintPage
 * later shifts those indexes to absolute page numbers.
 */
namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    using System;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Collections.Generic;
    using Ais7ReportCore;
    using DevExpress.XtraReports.UI;
    using DevExpress.XtraPrinting;
    using ZaldeVex;

    public class ais7ReportDocumentPdf : ais7ReportBase
    {
        private string bookmark;
        private ais7ImageBase image;

        protected override string myReportTypeName => "";

        private PaperKind paperKind = PaperKind.A4;

        private bool landscape = false;

        /// <summary>
        /// In the PDF form, orientation stays portrait and the paper is fixed to A4; execPdf
        /// decides orientation for each page instead.
        /// </summary>
        public ais7ReportDocumentPdf(ais7ImagePdf pdf, string bookmark = null)
        {
            paperKind = PaperKind.A4;
            this.bookmark = bookmark;
            image = pdf;
        }
        /// <summary>
        /// Orientation follows the image's absolute size: wider than tall means landscape, so a
        /// square image stays portrait.
        /// </summary>
        public ais7ReportDocumentPdf(ais7ImageBase cad, PaperKind kind = PaperKind.A4, string bookmark = null)
        {
            paperKind = kind;
            this.bookmark = bookmark;
            landscape = cad.AbsSize.X > cad.AbsSize.Y;
            image = cad;
        }

        public bool PrintTitle { get; set; } 

        /// <summary>
        /// Renders the stored image as a single bordered report. A CAD image is passed whole; any
        /// other image is cast to ais7ImagePdf and only page 0 is rendered, which is why
        /// pageNumbers is {0} in the AsPdf case.
        /// </summary>
        internal PdfPrintResult execCad(int cIsso, PdfPrintStyle style)
        {
            var cfg = new ais7XtraReportDocumentPdf.reportConfig(style)
            {
                pKind = paperKind,
                landscape = landscape,
                bookmark = this.bookmark,
                withBorders = true,
            };
            var report = image is ais7ImageCad ? new ais7XtraReportDocumentPdf((image as ais7ImageCad), cIsso, cfg) : new ais7XtraReportDocumentPdf((ais7ImagePdf)image, cIsso, cfg, new int[] { 0 });
            return new PdfPrintResult()
            {
                pages = report.Pages.ToArray(),
                img = style == PdfPrintStyle.AsPdf ? image : null,
                pageNumbers = style == PdfPrintStyle.AsPdf ? new int[] { 0 } : new int[0],
            };
        }

        /// <summary>
        /// Requires the stored image to be an ais7ImagePdf with at least one page, because First()
        /// is taken on the page list.
        /// </summary>
        internal PdfPrintResult execPdf(int cIsso, PdfPrintStyle style)
        {
            var image = (this.image as ais7ImagePdf);
            // Pairs each page index with whether that page is wider than tall.
            var pInfos = Enumerable.Range(0, image.PageCount).Select(i => new Tuple<int, bool>(i, image.AbsPageSize(i).X > image.AbsPageSize(i).Y)).ToArray();
            var ranges = new List<pages>();
            ranges.Add(new pages()
            {
                start = 0,
                landscape = pInfos.First().Item2,
            });

            // Closes the current run and opens a new one whenever orientation flips; for example,
            // orientations P,P,L,L,P give runs 0-1 portrait, 2-3 landscape and 4-4 portrait.
            for (var i = 1; i < pInfos.Length; ++i)
                if (pInfos[i].Item2 != ranges.Last().landscape)
                {
                    ranges.Last().end = i - 1;
                    ranges.Add(new pages()
                    {
                        start = i,
                        landscape = pInfos[i].Item2,
                    });
                }
            ranges.Last().end = pInfos.Length - 1;
            var first = true;
            var res = new XtraReport();
            foreach (var r in ranges)
            {
                // Only the first run carries the bookmark, so it marks the start of the document
                // once.
                var cfg = new ais7XtraReportDocumentPdf.reportConfig(style)
                {
                    pKind = paperKind,
                    landscape = r.landscape,
                    bookmark = first ? bookmark : null
                };
                var tmpReport = new ais7XtraReportDocumentPdf(image, cIsso, cfg, Enumerable.Range(r.start, r.length));
                // Pages are appended in run order, which keeps the original page sequence.
                res.Pages.AddRange(tmpReport.Pages);
                first = false;
            }
            // For AsPdf every page index from 0 to PageCount-1 is reported so the caller can paint
            // the original PDF pages; AsImage reports none.
            return new PdfPrintResult()
            {
                pages = res.Pages.ToArray(),
                img = style == PdfPrintStyle.AsPdf ? image : null,
                pageNumbers = style == PdfPrintStyle.AsPdf ? Enumerable.Range(0, image.PageCount).ToArray() : new int[0],
            };
        }

        public enum PdfPrintStyle
        {
            AsPdf,
            AsImage,
        }

        public class PdfPrintResult
        {
            public Page[] pages { get; set; }
            public ais7ImageBase img { get; set; }
            public int[] pageNumbers { get; set; }
            /// <summary>
            /// Maps page indexes to positions after startPage; for example, {0,1,2} with startPage
            /// 5 gives {5,6,7}. With AsImage, pageNumbers is empty, so no pages are mapped.
            /// </summary>
            internal aisReportPassportCustom.paintPage toPaintPage(int startPage) => new aisReportPassportCustom.paintPage()
            {
                img = img,
                pages = pageNumbers.Select(i => i + startPage).ToArray(),
            };

        }

        private class pages
        {
            /// <summary>
            /// end is inclusive: start 2 and end 3 give length 2.
            /// </summary>
            public int length => (end - start + 1);
            public bool landscape = false;
            public int start = 0, end = 0;
        }
    }
}
