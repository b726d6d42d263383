/*
 * Turns an attached document into passport pages. The document is loaded as a PDF; any other type
 * is first converted to PDF by a DevExpress rich-edit document server. One placeholder page per
 * PDF page, with matching orientation, is added to the shared report. The PDF page is then painted
 * over each report page during GDI page painting. The pdf field links Execute to the paint
 * handler, and report keeps every page added by earlier calls on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using DevExpress.XtraRichEdit;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using ZaldeVex;
using Ais7ReportCore;
using AisDatabaseCore;
using AisImageCore;
using AisKniga;
using AisLog;
using AisModuleCore;
using AisSysUtils;

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    public class ais7ReportExplanatoryNotes : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return ""; }
        }

        public ais7ImagePdf pdf;
        protected XtraReport report = new XtraReport();
        public ais7ReportExplanatoryNotes(ais7FormPassportCustomize.ItemType iType) {
            this.iType = iType;
            report.PrintingSystem.BeforePagePaint += PrintingSystem_BeforePagePaint;
        }

        private void PrintingSystem_BeforePagePaint(object sender, PagePaintEventArgs e)
        {
            // Page coordinates are in document units of 1/300 inch, so dividing by 300 and
            // multiplying by the device DPI gives device pixels; for example, an A4 width of 2480
            // units at 96 DPI becomes about 794. Both points then pass through the current
            // graphics transform before the PDF page with the same index is drawn into that
            // rectangle. Non-GDI graphics get no overlay.
            if (e.Graphics is GdiGraphics)
            {
                var g = (e.Graphics as GdiGraphics).Graphics;
                float dpiX = g.DpiX;
                float dpiY = g.DpiY;
                var r = new PointF(e.PageRectangle.Location.X / 300f * dpiX, e.PageRectangle.Location.Y / 300f * dpiY);
                var p = new PointF(e.Page.PageSize.Width / 300f * dpiX, e.Page.PageSize.Height / 300f * dpiY);
                var pts = new PointF[] { r, p };
                g.Transform.TransformPoints(pts);
                r = pts[0];
                p = pts[1];
                var pr = new RectangleF(r, new SizeF(p.X, p.Y));
                pdf.Draw(g, pr, e.Page.Index);
            }
        }

        public static ais7ImagePdf OpenDocument(string fileName)
        {
            var type = Path.GetExtension(fileName).TrimStart('.');
            return OpenDocument(File.ReadAllBytes(fileName), type);
        }

        protected static ais7ImagePdf OpenDocument(byte[] source, string type)
        {
            // Only a type of pdf, in any letter case, is wrapped directly; every other type is
            // loaded as a rich-edit document and exported to an uncompressed PDF rasterized at 900
            // DPI.
            if (type.ToLower() == "pdf")
                return new ais7ImagePdf(source, aisImageType.document, null, false);
            using (var ms = new MemoryStream(source))
            {
                try
                {
                    using (var ds = new RichEditDocumentServer())
                    {
                        ds.LoadDocument(ms);
                        var exp = new PdfExportOptions();
                        exp.Compressed = false;
                        exp.ImageQuality = PdfJpegImageQuality.Highest;
                        exp.RasterizationResolution = 900;
                        using (var ms2 = new MemoryStream())
                        {
                            ds.ExportToPdf(ms2, exp);
                            return new ais7ImagePdf(ms2.ToArray(), aisImageType.document, null, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any load or export failure is logged and yields null, which callers must
                    // check.
                    aisLogger.Write(ex);
                    return null;
                }
            }
        }

        public ais7FormPassportCustomize.ItemType iType { get; protected set; }
        public virtual XtraReport Execute(int cIsso, aisKnigaItem inf, bool noBookMark = true)
        {
            IaisDatabase aisDatabase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            string type = inf.filetype;
            Byte[] data = inf.UnzippedDocData();
            if (type.Equals("pdf", StringComparison.InvariantCultureIgnoreCase))
                pdf = new ais7ImagePdf(data, aisImageType.document, null, false);
            else
                pdf = OpenDocument(data, type);

            // A failed conversion returns null with no pages added. Otherwise the loop waits in
            // 100 ms steps until the PDF leaves the loading state, since page count and
            // orientation are read next.
            if (pdf == null) return null;
            while (pdf.ImageLoadedState == ais7ImageBase.ImageState.loading) Thread.Sleep(100);

            var r = new ais7ReportDummy(pdf.Landscape(0));
            // Only the first page gets a bookmark, the description of iType, and only when
            // noBookMark is false. The empty Landscapes list is never indexed because nPages is 1.
            report.Pages.AddRange(r.Execute(cIsso, 1, new List<bool>(), noBookMark ? null : AisSysUtils.aisEnum.GetEnumDescription(iType)).Pages);
            for (int i = 1; i < pdf.PageCount; i++)
            {
                r = new ais7ReportDummy(pdf.Landscape(i));
                report.Pages.AddRange(r.Execute(cIsso, 1, new List<bool>()).Pages);
            }

            return ResultReport = report;
        }
    }
}
