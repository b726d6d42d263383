/*
 * Builds an A4-style XtraReport that prints the pages of a PDF or a CAD drawing, either as
 * rendered images or as blank generated pages. Each constructor runs InitializeComponent, then
 * initControls for paper, orientation, bookmark and structure code, then either initLabel (no
 * margins, labels moved into the detail band) or initBorders (margins kept). In the AsImage style,
 * initImage adds a stretched picture box, and getImage renders each page through draw into a PNG
 * sized to that box. Those images become a list data source of reportPage items, so the detail
 * band repeats once per page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using ZaldeVex;
using System.Linq;

// Миогофункциональный локунтор для печати PDF-файлов, CAD-чертежей и заглушки на том же языке взаимодействия, что и с отчетами сетовида.

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    public partial class ais7XtraReportDocumentPdf : DevExpress.XtraReports.UI.XtraReport
    {
        private DevExpress.XtraReports.UI.XRPictureBox pictureBox;
        /// <summary>
        /// Zero-based PDF page indices to print; the PDF loader defaults it to every page, and the
        /// CAD loader sets a one-element list.
        /// </summary>
        private System.Collections.Generic.IEnumerable<int> pageNumbers;

        protected ZaldeVex.ais7ImageBase img = null;

        List<byte[]> pages = new List<byte[]>();

        // Общие конфигурации для всех типов созданий прогона и прочего
        public class reportPage
        {
            public int pageN { get; set; }
            public System.Drawing.Image pageImage = null;
            /// <summary>
            /// initImage binds the picture box to this property by the name "PageImage", so
            /// renaming it breaks the binding.
            /// </summary>
            public System.Drawing.Image PageImage
            {
                get { return pageImage; }
                set { pageImage = value; }
            }
        }

        /// <summary>
        /// Only the print style is required by the constructor; orientation, paper kind, bookmark
        /// and borders fall back to the defaults below.
        /// </summary>
        public class reportConfig
        {
            public ais7ReportDocumentPdf.PdfPrintStyle style { get; set; }

            // Обязательные параметры
            public reportConfig(ais7ReportDocumentPdf.PdfPrintStyle style)
            {
                this.style = style;
            }

            // Опциональные параметры
            public bool landscape { get; set; } = false; // true - альбомный вариант, false - книжный
            public PaperKind pKind { get; set; } = PaperKind.A4; // A4 по умолчанию, но здесь кого хошь можно воткнуть, да и кастомные
            public string bookmark { get; set; } = null; // Закладка для прогона
            public bool withBorders { get; set; } = false; // Вывод заполнения зоны печати по границам

        }

        // Уникальный набор для PDF, остальные уникальные методы ниже
        protected void initLabel()
        {
            // Empties and zeroes both margin bands so the whole sheet belongs to Detail, then
            // moves the structure code and page number into Detail at fixed offsets in tenths of a
            // millimetre, e.g. page number at x = 2101 - 150 = 1951 on portrait A4.
            this.TopMargin.Controls.Remove(IssoInfo);
            this.BottomMargin.Controls.Remove(xrPageInfo1);
            this.TopMargin.HeightF = 0;
            this.BottomMargin.HeightF = 0;
            this.Margins = new Margins(0, 0, 0, 0);
            this.Detail.Controls.Add(IssoInfo);
            IssoInfo.LocationF = new PointF(200, 50);
            this.Detail.Controls.Add(xrPageInfo1);
            xrPageInfo1.LocationF = new Point(PageWidth - 150, PageHeight - 100);
            // Raises both labels above controls already in Detail so the page content does not
            // cover them.
            xrPageInfo1.BringToFront();
            IssoInfo.BringToFront();
        }
        protected void initImage()
        {
            this.pictureBox = new DevExpress.XtraReports.UI.XRPictureBox();
            // Fills the printable area minus 5 units on each side: with initLabel's zero margins
            // on A4 this gives 2091 x 2959, and with initBorders' 200/100/150/100 margins 1791 x
            // 2709.
            this.pictureBox.SizeF = new System.Drawing.SizeF(this.PageWidth - 10 - this.Margins.Left - this.Margins.Right, this.PageHeight - 10 - this.Margins.Top - this.Margins.Bottom);
            this.pictureBox.Sizing = ImageSizeMode.StretchImage;
            this.pictureBox.LocationF = new System.Drawing.PointF(5F, 5F);
            this.pictureBox.Dpi = 254F;
            this.Detail.Controls.Add(this.pictureBox);
            // The picture box is added after initLabel has run, so IssoInfo is raised again to
            // stay on top of the image.
            IssoInfo.BringToFront();
            // Each data-source record's PageImage becomes this box's image, one record per printed
            // page.
            this.pictureBox.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
                new DevExpress.XtraReports.UI.XRBinding("Image", null, "PageImage")});
        }
        protected void initBorders()
        {
            this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 254);
            // Keeps a 150-unit top margin that holds IssoInfo near its bottom edge, plus 200 left
            // and 100 right and bottom margins.
            this.TopMargin.HeightF = 150;
            this.TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254);
            this.BottomMargin.HeightF = 100;
            this.BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254);
            this.IssoInfo.LocationFloat = new DevExpress.Utils.PointFloat(8.074442E-05F, 97.08334F);
            this.Margins = new System.Drawing.Printing.Margins((200), (100), (150), (100));
        }
        // init-ы. Собраны в один, т.к. различия есть только в деталях, в каждом из которых заявлен "else"
        protected void initControls(int cIsso, reportConfig config)
        {
            // Paper and orientation are applied first because the page-number position at the end
            // of this method is computed from PageWidth.
            this.PaperKind = config.pKind;
            this.Landscape = config.landscape;
            if (!string.IsNullOrEmpty(config.bookmark))
            {
                // Все! Закладка всех наших буковок
                this.ReportHeader.Controls.Clear();
                // A one-unit label carrying the bookmark replaces the header's contents, and a
                // zero header height keeps it from taking space on the page.
                this.ReportHeader.Controls.Add(
                    new DevExpress.XtraReports.UI.XRLabel()
                    {
                        HeightF = 1,
                        Bookmark = config.bookmark
                    }
                );
                this.ReportHeader.HeightF = 0;
            }
            // IssoInfo shows no page data, so its Format string is the whole text; a code of 0 or
            // less leaves it empty.
            this.IssoInfo.Format = cIsso > 0 ? $"Код сооружения: {cIsso}" : "";

            // Ну и типа переворот странички.
            this.xrPageInfo1.LocationF = new Point(config.landscape ? this.PageWidth - 380 : this.PageWidth - 150, this.xrPageInfo1.Location.Y);
        
        }

        // Старый лоадер
        public ais7XtraReportDocumentPdf(ais7ImagePdf pdf, int cIsso, reportConfig config, IEnumerable<int> pageNumbers = null)
        {
            // The order matters: controls and margins must be final before initImage reads them to
            // size the picture box.
            InitializeComponent();
            initControls(cIsso, config);
            if (!config.withBorders) initLabel(); else initBorders();
            // With no list given, PageCount 3 yields pages 0, 1 and 2.
            this.pageNumbers = pageNumbers ?? Enumerable.Range(0, pdf.PageCount);

            if (config.style == ais7ReportDocumentPdf.PdfPrintStyle.AsImage)
            {
                // initImage must run before getImage, which sizes its bitmap from the picture box.
                initImage();
                var l = new List<reportPage>();
                foreach (var i in this.pageNumbers)
                    l.Add(new reportPage()
                    {
                        pageN = i,
                        pageImage = getImage(pdf, i)
                    });
                // Each reportPage in the ArrayList is one data record, so Detail prints once per
                // requested page.
                ArrayList ds = new ArrayList(); ds.AddRange(l.ToArray());

                this.DataSource = ds; // нью список
                CreateDocument();
            }
            else
            {
                CreateDocument(); // чтобы сгенерировались страницы...
                // Without images, the generated document is padded with pages from dummy reports
                // of the same orientation until it holds one page per requested index.
                while (Pages.Count < this.pageNumbers.Count())
                    Pages.AddRange(new ais7ReportDummy(config.landscape).Execute(cIsso, 1, new List<bool> { config.landscape }, null).Pages);
            }
        }

        // Новый лоадер
        // Загрузчик проектных чертежей
        public ais7XtraReportDocumentPdf(ais7ImageCad cad, int cIsso, reportConfig config)
        {
            InitializeComponent();
            initControls(cIsso, config);
            if (!config.withBorders) initLabel(); else initBorders();

            if (config.style == ais7ReportDocumentPdf.PdfPrintStyle.AsImage)
            {
                initImage();
                // Marks a single page; the CAD drawing is always rendered as one image.
                pageNumbers = new List<int> { 1 };
                var l = new List<reportPage> { new reportPage() { pageN = 0, pageImage = getImage(cad, 0) } }.ToList();
                ArrayList ds = new ArrayList(); ds.AddRange(l.ToArray());

                this.DataSource = ds; // нью список
                CreateDocument();
            }
            else
                CreateDocument();
        }

        protected void draw(Graphics gr, System.Drawing.Size size, ais7ImageBase img, int page = 0)
        {
            float dpix = gr.DpiX;
            float dpiy = gr.DpiY;
            // Общий DRAW должен вести себя по-разному, в зависимости от образа

            switch (img.ImageExtI)
            {
                case AisImageCore.aisImageType.pdf:
                    System.Drawing.PointF pxy = new PointF(0, 0);
                    // Fits the page inside size while keeping its aspect: for 1000 x 2000 and a
                    // 210 x 297 page, the ratio is about 1.414 and min = min(1000, 1414) = 1000,
                    // giving 1000 x 1414.
                    float heightToWidth = ((ais7ImagePdf)img).AbsPageSize(page).Yf / ((ais7ImagePdf)img).AbsPageSize(page).Xf;
                    float min = Math.Min(size.Width, size.Height / heightToWidth);
                    System.Drawing.PointF wh = new PointF(min, min * heightToWidth);
                    // Both the origin and the far corner are passed through the current graphics
                    // transform before forming the target rectangle.
                    System.Drawing.PointF[] pxyA = new PointF[] { pxy, wh }; gr.Transform.TransformPoints(pxyA);
                    pxy = pxyA[0]; wh = pxyA[1];
                    System.Drawing.RectangleF rfrm = new System.Drawing.RectangleF(pxy, new System.Drawing.SizeF(wh.X, wh.Y));
                    ((ais7ImagePdf)img).Draw(gr, rfrm, page);

                    break;
                case (AisImageCore.aisImageType.cadcompas):
                    // Костыль для провокации DevEx на соблюдение толщин линий
                    // http://www.devexpress.com/Support/Center/Question/Details/A2067/line-weight

                    System.Drawing.PointF pintx = new System.Drawing.PointF(0, 0);
                    // The CAD drawing fills the whole size, and its line weights are scaled by 96
                    // / dpi, about 0.378 at 254 dpi.
                    System.Drawing.PointF wintx = new System.Drawing.PointF(size.Width, size.Height);
                    System.Drawing.RectangleF rfrmx = new System.Drawing.RectangleF(pintx, new System.Drawing.SizeF(wintx.X, wintx.Y));
                    ((ais7ImageCad)img).CadImage.LineWeightScale = 96 / dpix;
                    ((ais7ImageBase)((ais7ImageCad)img)).Draw(gr, rfrmx);
                    break;
            }
        }

        protected System.Drawing.Image getImage(ais7ImageBase img, int page = 0)
        {
            // Pixel counts equal the box size in tenths of a millimetre, and a 254 dpi resolution
            // keeps the physical size matching the box.
            using (var bitmap = new Bitmap((int)pictureBox.WidthF, (int)pictureBox.HeightF))
            {
                bitmap.SetResolution(pictureBox.Dpi, pictureBox.Dpi);
                using (Graphics gr = Graphics.FromImage(bitmap))
                    draw(gr, new Size(bitmap.Width, bitmap.Height), img, page);
                using (var stream = new MemoryStream())
                {
                    // Saving to PNG and reloading from a fresh copy of the bytes gives an image
                    // independent of the bitmap disposed here; the inner stream stays open because
                    // the returned image reads from it.
                    bitmap.Save(stream, ImageFormat.Png);
                    return Image.FromStream(new MemoryStream(stream.ToArray()));
                }

            }
        }
    }
}
