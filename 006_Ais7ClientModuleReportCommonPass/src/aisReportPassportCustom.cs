/*
 * Assembles an extended passport report for one object, identified by cIsso, into a single
 * XtraReport. The report is built from a title, the base main part, photos, grouped documents,
 * geodata and drawings, and a table of contents is then inserted after the title. A configuration
 * object chooses which sections appear. The wizard-backed configuration reads its choices from the
 * customize form, and the button configuration loads them straight from the database. Pages whose
 * content is a PDF or CAD image are recorded in paintPages during assembly, and the
 * BeforePagePaint handler draws those images when the page is rendered.
 */
using Ais7ClientModuleReportCommon.Passport.mainPages;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;

using AisDatabaseCore;
using AisImageCore;
using AisKniga;
using AisModuleCore;
using AisModuleCoreUI;
using AisSysUtils;

using ZaldeVex;
using Ais7ReportCore;
using Ais7ReportCore.Common;
using Ais7Utils;

namespace Ais7ClientModuleReportCommon.Passport
{
    [aisReport("Паспорт ИССО (расширенный)", aisReportType.Implementation, ais7ReportGroup.Additional, Order = 0)]
    public class aisReportPassportCustom : aisReportPassport
    {
        /// <summary>
        /// Set by ExecuteNoWizard from the chosen print style, so the export formats offered depend
        /// on the last assembled report.
        /// </summary>
        bool canExportPdf = false;
        public override ais7ListItem[] ReportParameters { get { return null; } }
        /// <summary>
        /// PDF export is offered only when pages were rendered as images; otherwise an empty array
        /// means no export format.
        /// </summary>
        public override ais7ExportFormat[] ExportTypes { get { return canExportPdf ? new ais7ExportFormat[] { ais7ExportFormat.Pdf } : new ais7ExportFormat[] { }; } }
        /// <summary>
        /// Builds a drawable PDF for a document item from its unzipped bytes. A "pdf" file type is
        /// wrapped as it is, compared without regard to case, and any other type is converted
        /// through aisPasportDoc.
        /// </summary>
        protected ais7ImagePdf getPdf(aisKnigaItem item)
        {
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            string docType = item.filetype;
            var docContent = item.UnzippedDocData();
            if (docType.Equals("pdf", StringComparison.InvariantCultureIgnoreCase))
                return new ais7ImagePdf(docContent, aisImageType.pdf, null, true);
            else
                return aisPasportDoc.OpenDocument(docContent, docType);
        }

        /// <summary>
        /// Appends the sections in a fixed order, so page indexes taken before each AddRange point
        /// at that section's first page in the final report. Those indexes feed paintPages, and p0
        /// marks where the contents go. Returns an empty report if the base main part fails.
        /// </summary>
        internal XtraReport ExecuteNoWizard(int cIsso, aisReportPassportCustomConfig config)
        {
            // paintPages belongs to the instance, so entries from an earlier run must be dropped
            // before new page indexes are recorded.
            Clear();
            canExportPdf = config.printStyle == ais7ReportDocumentPdf.PdfPrintStyle.AsImage;
            var reportOut = new XtraReport();
            // Without this handler, pages registered in paintPages would render without their PDF
            // or CAD content.
            reportOut.PrintingSystem.BeforePagePaint += new PagePaintEventHandler(PrintingSystem_BeforePagePaint);

            // The title is optional: the button configuration leaves it null when the object has
            // no OTC date, and then no title pages are added.
            if (config.Title != null)
            {
                var titleDoc = new ais7ReportDocumentPdf(config.Title, (string)null);
                var _title = titleDoc.execPdf(cIsso, config.printStyle);
                int before_title = reportOut.Pages.Count;
                reportOut.Pages.AddRange(_title.pages);
                if (_title.img != null)
                    paintPages.Add(_title.toPaintPage(before_title));
            }

            // Contents pages are later inserted at this index, that is, right after any title
            // pages and before the main part.
            int p0 = reportOut.Pages.Count;

            // The same parameter object is reused by the photo and defect-photo sections, each
            // overwriting TargetPage and rdFoto before running.
            ais7ReportParams Params = new ais7ReportParams(cIsso);
            if (config.OTCdate != null)
                Params[ais7ReportExParam.doc_date] = config.OTCdate;

            // MainPart comes from the base passport; on failure the whole assembly is abandoned
            // with an empty report.
            if (!MainPart(reportOut, Params, true)) return new XtraReport();

            // Each photo report is kept in reports even when it produced no pages; its pages are
            // appended only when it is non-empty.
            if (config.Photo != null)
            {
                Params[ais7ReportExParam.TargetPage] = new Ais7ClientModuleReportCommon.SingleIsso.ais7XtraReportFoto_Pasp();
                Params[ais7ReportExParam.rdFoto] = config.Photo;

                var foto = new Ais7ClientModuleReportCommon.SingleIsso.ais7ReportFoto();
                var fotoReport = foto.Execute(Params);
                if (!fotoReport.IsEmpty())
                    reportOut.Pages.AddRange(fotoReport.Pages);
                reports.Add(foto);
            }

            if (config.PhotoDef != null)
            {
                Params[ais7ReportExParam.TargetPage] = new Ais7ClientModuleReportCommon.SingleIsso.ais7XtraReportDefFoto_Pasp();
                Params[ais7ReportExParam.rdFoto] = config.PhotoDef;

                var foto = new Ais7ClientModuleReportCommon.SingleIsso.ais7ReportDefFoto();
                var fotoReport = foto.Execute(Params);
                if (!fotoReport.IsEmpty())
                    reportOut.Pages.AddRange(fotoReport.Pages);
                reports.Add(foto);
            }

            bool IsFirstNote = true;
            string lastOrg = "";
            // A null Notes, as the button configuration gives when there is no OTC date, is
            // treated as an empty sequence.
            var notes = config.Notes ?? Enumerable.Empty<Tuple<ais7FormPassportCustomize.ItemType, aisKnigaItem>>();
            // Groups items by type in enum order, then orders items within a type by GetOrderId,
            // and skips items without data.
            foreach (var itemType in notes.Select(i => i.Item1).Distinct().OrderBy(i => i))
                foreach (var i in notes.Where(i => i.Item1 == itemType).OrderBy(i => i.Item2.GetOrderId()))
                    if (i.Item2.HasData)
                    {
                        string _cur = aisEnum.GetEnumDescription(i.Item1);
                        // The heading is the type's description and goes only on the first
                        // document of a group. For types A, A, B, the first A and the B get
                        // headings and the second A does not.
                        IsFirstNote = lastOrg != _cur;
                        lastOrg = _cur;
                        // An empty-pages item emits Count blank dummy pages, with one false flag
                        // per page in not_even.
                        if (i.Item2 is pzEmptyPages)
                        {
                            List<bool> not_even = new List<bool>();
                            for (int n = 0; n < (i.Item2 as pzEmptyPages).Count; n++) not_even.Add(false);
                            var page = new ais7ReportDummy(false);
                            reports.Add(page);
                            // The heading is passed only when this item is the first of its type
                            // in the unsorted notes sequence.
                            if (notes.First(item => item.Item1 == i.Item1) == i)
                                // если первый в заголовке
                                reportOut.Pages.AddRange(page.Execute(cIsso, (i.Item2 as pzEmptyPages).Count, not_even, aisEnum.GetEnumDescription(i.Item1)).Pages);
                            else
                                reportOut.Pages.AddRange(page.Execute(cIsso, (i.Item2 as pzEmptyPages).Count, not_even).Pages);
                        }
                        else
                        {
                            int before_doc = reportOut.Pages.Count;
                            // Non-PDF documents are converted in getPdf before being laid out by
                            // execPdf in the configured print style.
                            var doc = new ais7ReportDocumentPdf(getPdf(i.Item2), IsFirstNote ? _cur : null);
                            var _doc = doc.execPdf(cIsso, config.printStyle);
                            // Cleared so that a later document of the same group gets no heading
                            // until the type changes.
                            IsFirstNote = false;

                            int before_img = reportOut.Pages.Count;
                            reportOut.Pages.AddRange(_doc.pages);
                            // When execPdf returns an image, its pages are registered so the paint
                            // handler can draw it over them.
                            if (_doc.img != null)
                                paintPages.Add(_doc.toPaintPage(before_img + 1));
                        }
                    }

            // Geodata pages are added only when the configuration enables them and the object has
            // geodata available; GeoZ is passed to Execute.
            var geo = new Ais7ClientModuleReportCommon.Passport.mainPages.ais7ReportGeo(cIsso);
            if (config.GeoEnabled && geo.available)
                reportOut.Pages.AddRange(geo.Execute(config.GeoZ).Pages);
            
            // Reused here as the first-drawing flag, so only the first drawing carries the section
            // heading.
            IsFirstNote = true;
            // AddDwg adds a single placeholder page headed for drawings instead of the drawing
            // rows; that page is removed again after the contents are built.
            if (config.AddDwg) 
                reportOut.Pages.AddRange(new ais7ReportDummy(false).Execute(cIsso, 1, new List<bool>(), "Чертежи сооружения").Pages);
            else if (config.Drawings != null && config.Drawings.Rows.Count > 0)
                for (int i = 0; i < config.Drawings.Rows.Count; i++)
                {
                    ais7ImageBase sxema = null;
                    sxema = ais7ImageBase.Create((byte[])config.Drawings.Rows[i]["SXEMA"], null, true);
                    // Only CAD images take the Color column: true selects colour view, false a
                    // white background.
                    if (sxema is ais7ImageCad) if ((bool)config.Drawings.Rows[i]["Color"])
                            ((ais7ImageCad)sxema).SetViewType(zaldeVex.ImageViewType.viwColor);
                        else
                            ((ais7ImageCad)sxema).SetViewType(zaldeVex.ImageViewType.viwWhiteBackground);

                    // A State of 1 selects A4; any other value selects A3.
                    System.Drawing.Printing.PaperKind kind = Convert.ToByte(config.Drawings.Rows[i]["State"]) == 1 ? System.Drawing.Printing.PaperKind.A4 : System.Drawing.Printing.PaperKind.A3;
                    var sch = new ais7ReportDocumentPdf(sxema, kind, IsFirstNote ? "Чертежи сооружения" : null).execCad(cIsso, config.printStyle);
                    IsFirstNote = false;

                    int before_img = reportOut.Pages.Count;
                    reportOut.Pages.AddRange(sch.pages);
                    if (sch.img != null)
                        paintPages.Add(sch.toPaintPage(before_img + 1));

                    IsFirstNote = false;
                }

            // contentsReport only supplies an offset to the insertion index; no pages are added to
            // it here.
            XtraReport contentsReport = new XtraReport();
            var pagesContent = new ais7ReportContents().Execute(reportOut, new Ais7ReportCore.ais7ReportParams(cIsso));
            // Inserting from the last contents page back to the first at the same index leaves
            // them in their original order.
            for (int i = pagesContent.Count - 1; i >= 0; i--)
                reportOut.Pages.Insert(p0 + contentsReport.Pages.Count, pagesContent[i]);

            // The AddDwg placeholder is still the last page because contents are inserted earlier;
            // removing it keeps its entry in the contents without printing the page.
            if (config.AddDwg)
                reportOut.Pages.Remove(reportOut.Pages.Last);
            // The watermark is applied last, so it also covers the inserted contents pages.
            AssingWaterMark(reportOut);
            return reportOut;
        }
        /// <summary>
        /// Links an image to the report page indexes it is drawn on; startPage is the smallest
        /// index, so pages must not be empty.
        /// </summary>
        internal class paintPage
        {
            internal int startPage { get { return pages.Min(); } }
            public ais7ImageBase img { set; get; }
            public int[] pages { get; set; }
        }
        /// <summary>
        /// Filled by ExecuteNoWizard and read by the paint handler, so the recorded indexes must
        /// match the final page order.
        /// </summary>
        private List<paintPage> paintPages = new List<paintPage>();

        /// <summary>
        /// Finds the first registered image whose pages include the page being painted and draws it
        /// onto the GDI graphics.
        /// </summary>
        private void PrintingSystem_BeforePagePaint(object sender, PagePaintEventArgs e)
        {
            // If two entries claim the same page, only the first one found is drawn.
            var pi = paintPages.FirstOrDefault(i => i.pages.Contains(e.Page.Index));
            if (pi != null)
            {
                Graphics gr = (e.Graphics as GdiGraphics).Graphics;

                float dpiX = gr.DpiX;
                float dpiY = gr.DpiY;

                switch (pi.img.ImageExtI)
                {
                    case aisImageType.pdf:
                        {
                            // Page coordinates are divided by 300 and scaled by the device DPI.
                            // For example, X = 600 at 96 DPI gives 192 pixels.
                            var p = new System.Drawing.PointF(e.PageRectangle.Location.X / 300f * dpiX, e.PageRectangle.Location.Y / 300f * dpiY);
                            var s = new System.Drawing.PointF(e.Page.PageSize.Width / 300f * dpiX, e.Page.PageSize.Height / 300f * dpiY);
                            var transformedPt = new PointF[] { p, s };
                            // Applies the graphics' current transform, so the target rectangle
                            // matches what is actually drawn. The page drawn is the current index
                            // minus startPage: index 6 of pages {5,6,7} draws PDF page 1.
                            gr.Transform.TransformPoints(transformedPt);
                            p = transformedPt[0];
                            s = transformedPt[1];
                            var topLeftAfterTransf = new RectangleF(p, new SizeF(s.X, s.Y));
                            (pi.img as ais7ImagePdf).Draw(gr, topLeftAfterTransf, e.Page.Index - pi.startPage);
                            break;
                        }
                    case aisImageType.dwg:
                        {
                            // CAD drawings fill the page inside its margins, using page units
                            // without DPI scaling.
                            var p = new System.Drawing.PointF(e.PageRectangle.Location.X + e.Page.MarginsF.Left, e.PageRectangle.Location.Y + e.Page.MarginsF.Top);
                            var s = new System.Drawing.PointF(e.Page.PageSize.Width - (e.Page.MarginsF.Left + e.Page.MarginsF.Right), e.Page.PageSize.Height - (e.Page.MarginsF.Top + e.Page.MarginsF.Bottom));
                            // Line weights are scaled by 96 over the DPI, so at 300 DPI the scale
                            // is 0.32.
                            var bbox = new RectangleF(p, new SizeF(s.X, s.Y));

                            (pi.img as ais7ImageCad).CadImage.LineWeightScale = 96f / dpiX;
                            (pi.img as ais7ImageCad).Draw(gr, bbox);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Runs the customization wizard for the selected object. The form is given this report as
        /// passport and produces FinalReport.
        /// </summary>
        public override XtraReport Execute(Ais7ReportCore.ais7ReportParams rParams)
        {
            var fmp = new ais7FormPassportCustomize(rParams.SingleIsso, CreateSubReport<Ais7ClientModuleReportCommon.SingleIsso.ais7ReportDefFoto>())
            {
                Text = "Мастер формирования отчетного документа - " + Name,
                cIsso = rParams.SingleIsso,
                passport = this
            };
            // A cancelled dialog throws aisReportUserCanceledException instead of returning a
            // report.
            if (fmp.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
            {
                // The final report is stored both as ResultReport and as the TargetPage parameter.
                rParams[ais7ReportExParam.TargetPage] = ResultReport = fmp.FinalReport;
                return fmp.FinalReport;
            }
            else throw new aisReportUserCanceledException();
        }

        public override void Dispose()
        {
            base.Dispose();
        }
        /// <summary>
        /// Forgets registered image pages; ExecuteNoWizard calls it before assembling a new report.
        /// </summary>
        public void Clear()
        {
            paintPages.Clear();
        }
    }
    /// <summary>
    /// Sections left null or disabled are skipped by ExecuteNoWizard.
    /// </summary>
    internal abstract class aisReportPassportCustomConfig
    {
        /// <summary>
        /// Null by default, which leaves doc_date unset in the report parameters.
        /// </summary>
        public virtual DateTime? OTCdate => null;
        // Фотографии
        public abstract DataTable Photo { get; }
        // Фотографии дефектов
        public abstract DataTable PhotoDef { get; }
        // Организационная и исполнительная документация
        public abstract IEnumerable<Tuple<ais7FormPassportCustomize.ItemType, aisKnigaItem>> Notes { get; }
        // Геопространственная информация
        public abstract bool GeoEnabled { get; }
        // Используемый коэффициент обобщения
        public abstract int GeoZ { get; }
        // Все чертежи
        public abstract bool AddDwg { get; }
        // Чертежи (строки параметров)
        public abstract DataTable Drawings { get; }

        /// <summary>
        /// Title document placed before everything else; null means no title section.
        /// </summary>
        public abstract ais7ImagePdf Title { get; }

        /// <summary>
        /// AsImage also enables PDF export on the report.
        /// </summary>
        public abstract ais7ReportDocumentPdf.PdfPrintStyle printStyle { get; }
    }
    /// <summary>
    /// Builds the configuration without user input, taking all drawings and photos and the latest
    /// OTC record straight from the database.
    /// </summary>
    internal class aisReportPassportCustomConfigSButton : aisReportPassportCustomConfig
    {
        /// <summary>
        /// Notes and title stay null when the object has no OTC date.
        /// </summary>
        private List<Tuple<ais7FormPassportCustomize.ItemType, aisKnigaItem>> notes = null;
        private ais7ImagePdf title = null;
        private DataTable drawings = null, photo = null, photoDef = null;

        public override DataTable Photo { get { return photo; } }
        public override DataTable PhotoDef { get { return photoDef; } }
        public override IEnumerable<Tuple<ais7FormPassportCustomize.ItemType, aisKnigaItem>> Notes { get { return notes; } }
        public override bool GeoEnabled { get { return true; } }
        /// <summary>
        /// Fixed choices: geodata at level 16, no drawing placeholder, and image print style.
        /// </summary>
        public override int GeoZ { get { return 16; } }
        public override bool AddDwg { get { return false; } }
        public override DataTable Drawings { get { return drawings; } }
        public override ais7ImagePdf Title { get { return title; } }
        public override ais7ReportDocumentPdf.PdfPrintStyle printStyle { get { return ais7ReportDocumentPdf.PdfPrintStyle.AsImage; } }

        public aisReportPassportCustomConfigSButton(int cIsso)
        {
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // issootcdate returns the OTC date; DateTime.MinValue is taken to mean there is none.
            DateTime otcDate = db.ExecSQLScalar<DateTime>($"select issootcdate({cIsso})");
            if (otcDate != DateTime.MinValue)
            {
                var otc = new aisKnigaOtcItem(cIsso, otcDate);
                notes = new List<Tuple<ais7FormPassportCustomize.ItemType, aisKnigaItem>>() { Tuple.Create(ais7FormPassportCustomize.ItemType.OTC, (aisKnigaItem)otc) };

                // The stored title page is zipped, so it is unzipped before being wrapped as a
                // PDF.
                var dOtc = db.ExecSQLScalar<byte[]>($"select title_page from i_otc where c_isso = {cIsso} and data_otc={otcDate.DateToDbString()}");
                if (dOtc != null)
                {
                    using (MemoryStream stream = new MemoryStream(dOtc))
                    using (var str = aisZip.UnzipFileToStream(stream))
                        title = new ais7ImagePdf(str.ToArray(), aisImageType.pdf, null, false);
                }
                else
                {
                    // Without a stored title, the resource template is written to a uniquely named
                    // .docx in the temp folder and opened through aisPasportDoc.
                    byte[] content = Ais7ClientModuleReportCommon.Properties.Resources.title_empty;
                    var fileWithTempPath = Path.Combine(aisAppCoordinator.Instance.TempAppDir, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".docx");
                    File.WriteAllBytes(fileWithTempPath, content);
                    var doc = new aisPasportDoc(cIsso);
                    title = doc.OpenDocument(fileWithTempPath);
                }
            }

            // Every drawing row is set to State 1 (A4), enabled and not in colour, matching the
            // columns ExecuteNoWizard reads.
            drawings = db.ExecSQLReader($@"select SXEMA_DATE as Date, Titr, 1 as State, -- 1-A4, 2-A3 
                        True as Enabled, False as Color,
                        SXEMA from i_sxema where c_isso = 
            {cIsso}");
            // фотографии
            photo = db.ExecSQLReader($@"select TITR, FOTO_DATE, FOTO, coalesce(ORD, N) as ordering, True as Enabled
                    from I_FOTO 
                    where I_FOTO.C_ISSO = {cIsso} and STATE = false order by ordering");

            // The defect-photo report supplies the query and title formatting. Photo rows are
            // loaded above, filtered to STATE false and ordered by ORD or else N.
            var fotoDef = new Ais7ClientModuleReportCommon.SingleIsso.ais7ReportDefFoto();
            photoDef = new ais7DataSetCustomize.PhotoDefDataTable();
            photoDef.Columns.Add("FOTO", typeof(byte[]));
            // Rows without FOTO data are skipped. The rest map ddate to Date, FOTO to Image and
            // the formatted title to Titr.
            foreach (DataRow dr in db.ExecSQLReader(string.Format(fotoDef.SqlGetFotoDef, cIsso)).Rows)
                if (dr["FOTO"] != DBNull.Value)
                {
                    var rw = (ais7DataSetCustomize.PhotoDefRow)photoDef.NewRow();
                    rw["Date"] = dr["ddate"];
                    rw.Titr = fotoDef.formatTitr(dr);
                    rw.Enabled = true;
                    rw["Image"] = dr["FOTO"];
                    // Any column whose name also exists in the query result is then overwritten
                    // with the query's value.
                    foreach (DataColumn col in rw.Table.Columns)
                        if (dr.Table.Columns[col.ColumnName] != null)
                            rw[col.ColumnName] = dr[col.ColumnName];

                    photoDef.Rows.Add(rw);
                }
        }
    }
    /// <summary>
    /// Passes every section choice through to the customize form, so values reflect the form's
    /// state when read.
    /// </summary>
    internal class aisReportPassportCustomConfigUser : aisReportPassportCustomConfig
    {
        public override DateTime? OTCdate => formPassportCustomize.OTCdate;
        public override DataTable Photo { get { return formPassportCustomize.Photo; } }
        public override DataTable PhotoDef { get { return formPassportCustomize.PhotoDef; } }
        /// <summary>
        /// Notes is a method call on the form, evaluated on each access.
        /// </summary>
        public override IEnumerable<Tuple<ais7FormPassportCustomize.ItemType, aisKnigaItem>> Notes { get { return formPassportCustomize.Notes(); } }
        public override bool GeoEnabled { get { return formPassportCustomize.GeoEnabled; } }
        public override int GeoZ { get { return formPassportCustomize.GeoZ; } }
        public override bool AddDwg { get { return formPassportCustomize.AddDwg; } }
        public override DataTable Drawings { get { return formPassportCustomize.Drawings; } }
        public override ais7ImagePdf Title { get { return formPassportCustomize.pdf; } }
        private ais7FormPassportCustomize formPassportCustomize = null;
        /// <summary>
        /// AsPdf means ExecuteNoWizard turns PDF export off.
        /// </summary>
        public override ais7ReportDocumentPdf.PdfPrintStyle printStyle { get { return ais7ReportDocumentPdf.PdfPrintStyle.AsPdf; } }

        public aisReportPassportCustomConfigUser(ais7FormPassportCustomize fmp)
        {
            formPassportCustomize = fmp;
        }
    }
}
