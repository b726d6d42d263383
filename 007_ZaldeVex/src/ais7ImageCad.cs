/*
 * Wraps a CAD-library drawing, vector or raster, as an image item for the zaldeVex viewer. The
 * data constructor creates the drawing from the detected extension and loads it. When an object
 * code box is present, it fills the "[название]" text box from the database. It then finishes
 * loading on a background thread that later calls DoOnLoad. The PDF members size a page from the
 * drawing's absolute extents and render it through CADToPDF, and ConvertImage renders raw bytes to
 * a bitmap without any item. FreeImage and Dispose release the drawing field that all other
 * members read.
 */
using System;
using System.Linq;
using System.Text;

using System.Threading;

using System.Text.RegularExpressions;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

using CADImport;
using TallaRel;
using CADImport.Export;
using AisModuleCore;
using AisImageCore;


namespace ZaldeVex {
    #region Тип для работы с cad-изображениями
    public class ais7ImageCad : ais7ImageBase {

        /// <summary>
        /// The loaded drawing; it stays null when the constructor gets no data and becomes null
        /// again after FreeImage, which is why the viewer-state properties check it first.
        /// </summary>
        protected CADImage image = null;

        #region Overrides of ais7ImageBase

        public override bool RasterImage {
            get {
                return image != null && image is CADImport.RasterImage.CADRasterImage;
            }
        }

        /// <summary>
        /// True only when both absolute dimensions are positive; AbsSize falls back to
        /// aisPoint.Zero when nothing is loaded.
        /// </summary>
        public override bool IsAbsSize {
            get {
                return image != null && image.AbsWidth > 0 && image.AbsHeight > 0;
            }
        }

        public override aisPoint AbsSize {
            get {
                return image != null ? new aisPoint((float)image.AbsWidth, (float)image.AbsHeight) : aisPoint.Zero;
            }
        }

        /// <summary>
        /// Exceptions from disposing the drawing are swallowed, so the references to the drawing
        /// and to its source bytes are cleared either way.
        /// </summary>
        public override void FreeImage() {
            if (image != null) {
                try {
                    image.Dispose();
                } catch { }
                image = null;
                ImageData = null;
            }
        }

        public override void Dispose() {
            base.Dispose();
            if (image != null)
                image.Dispose();
        }

        /// <summary>
        /// Copies a loaded item: resolution, margins, border and draw mode come from the source,
        /// and the copy is marked Loaded as soon as its own data is parsed.
        /// </summary>
        public ais7ImageCad(ais7ImageCad source, aisImageType ext) : base(source.ImageData, ext, source.Viewer) {
            this.dpiX = source.dpiX;
            this.dpiY = source.dpiY;

            // the copy's own drawing, read from the copied data: freeing the source leaves it whole
            this.image = CADImage.CreateImageByExtension("image." + this.ImageExt);
            using (MemoryStream ms = new MemoryStream(ImageData)) {
                if (image is CADImport.RasterImage.CADRasterImage)
                    (image as CADImport.RasterImage.CADRasterImage).LoadFromStream(ms, String.Format(".{0}", this.ImageExt));
                else
                    loadImage(ms);
            }
            image.IsWithoutMargins = source.image.IsWithoutMargins;
            image.BorderSize = source.image.BorderSize;
            image.DrawMode = source.image.DrawMode;
            this.ImageLoadedState = ImageState.Loaded;
            if (Viewer != null)
                Viewer.Invalidate();
        }

        public ais7ImageCad(byte[] data, aisImageType ext, zaldeVex viewer = null) : base(data, ext, viewer) {
            FreeImage();
            // Null or empty data leaves image null and returns before any loading, database access
            // or thread start.
            if (data == null || data.Length == 0) return;
            
            if (CADImport.Protection.RegData.Contains("trial"))
                aisCadImageInit.Register();

            image = CADImage.CreateImageByExtension("image." + this.ImageExt);
            
            // Sets text decoding in the CAD library to the system's default ANSI code page; this
            // is a static setting, so it applies to every CADImage.
            CADImport.CADImage.CodePage = System.Text.Encoding.Default.CodePage;

            using (System.IO.MemoryStream source = new System.IO.MemoryStream(ImageData)) {
                
                // Raster files are loaded bound to the viewer control and reported as Loading;
                // loadBitmap later switches the state to Loaded on a background thread and asks
                // the viewer to fit the picture.
                if (image is CADImport.RasterImage.CADRasterImage) {
                    
                    (image as CADImport.RasterImage.CADRasterImage).Control = Viewer;
                    (image as CADImport.RasterImage.CADRasterImage).LoadFromStream(source, String.Format(".{0}", this.ImageExt));
                    ImageLoadedState = ImageState.Loading;

                    Thread th = new Thread(new ParameterizedThreadStart(loadBitmap));
                    th.Name = "cadImageLoader";
                    th.IsBackground = true;
                    th.Start(source);

                    // Resolution is read by decoding the same bytes with GDI+, because nothing
                    // else in the raster branch sets dpiX and dpiY.
                    System.Drawing.ImageConverter ic = new System.Drawing.ImageConverter();
                    Image img = ic.ConvertFrom(source.ToArray()) as Image;
                    dpiX = img.HorizontalResolution;
                    dpiY = img.VerticalResolution;
                    img.Dispose();
                } else {
                    ImageLoadedState = ImageState.Loading;
                    loadImage(source);
                }
            }

            image.IsWithoutMargins = true;
            image.BorderSize = 0;
            image.DrawMode = CADDrawMode.Color;
            CADEntity ie = getIssoBox();
            CADMText fn = getNameBox();
            // The name box is filled only when a code box also exists, because CIsso reads the
            // object code from that box; the scalar result of IssoDescr for the code replaces the
            // placeholder text.
            if (ie != null)
            if (fn != null) {
                fn.Text = (aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>()
                    .ExecSQLScalar(String.Format("select IssoDescr({0})", CIsso))).ToString();
                fn.Align = 2;

                image.Converter.Loads(fn);
            }
            
            if (Viewer != null)
                Viewer.Invalidate();

            // Vector drawings get their DoOnLoad from a separate thread after a 300 ms pause;
            // raster drawings get it from loadBitmap instead.
            if (!(image is CADImport.RasterImage.CADRasterImage))
                new Thread(new ThreadStart(DoOnLoad2)).Start();
        }

        public bool IsIssoBoxExists {
            get {
                return (getIssoBox() != null);
            }
        }

        public bool IsNameBoxExists {
            get {
                return (getNameBox() != null);
            }
        }

        /// <summary>
        /// Returns -1 when there is no code box; otherwise it returns the first run of 6 to 8
        /// digits in the box's text, so "код 1234567" gives 1234567.
        /// </summary>
        public int CIsso {
            get {
                CADEntity nob = getIssoBox();
                return nob == null ? -1 : Int32.Parse(Regex.Match(((nob as CADText)?.Text ?? (nob as CADMText)?.Text), @"\d{6,8}").Value);
            }
        }

        private CADMText getNameBox() {
            return image.Converter.Entities.OfType<CADMText>().FirstOrDefault(item => item.Text == "[название]");
        }

        /// <summary>
        /// Matches on lowercased text, so any capitalisation of "код" followed by a 6 to 8 digit
        /// number counts; entities that are neither CADText nor CADMText are tested against an
        /// empty string and never match.
        /// </summary>
        private CADEntity getIssoBox() {
            return image.Converter.Entities.FirstOrDefault(item => Regex.IsMatch(((item as CADText)?.Text ?? (item as CADMText)?.Text ?? "").ToLower(), @"код[\s\S]+?\d{6,8}"));
        }

        /// <summary>
        /// Extents are computed before the state reports Loaded.
        /// </summary>
        private void loadImage(Stream source) {
            image.LoadFromStream(source);
            image.GetExtents();
            ImageLoadedState = ImageState.Loaded;
        }

        private void DoOnLoad2() {
            Thread.Sleep(300);
            DoOnLoad();
        }

        /// <summary>
        /// While holding the image lock, waits 300 ms, marks the item Loaded and queues
        /// FitToScreen2 on the viewer's UI thread through BeginInvoke; DoOnLoad runs only after the
        /// lock is released.
        /// </summary>
        private void loadBitmap(object buf) {
            lock (image) {
                Thread.Sleep(300);
                ImageLoadedState = ImageState.Loaded;
                if (Viewer != null)
                    Viewer.BeginInvoke(new Action(FitToScreen2));
            }
            DoOnLoad();
        }

        #endregion

        #region PDF printring

        public override bool CanExportPdf {
            get { return true; }
        }

        public byte[] ExportToPdf() {
            using (MemoryStream ms = new MemoryStream()) {
                using (CADToPDF c = new CADToPDF(image)) {
                    try {
                        c.Settings.IsShowLineWeight = false;
                        c.Settings.DrawMode = image.DrawMode;
                        c.Settings.LayoutsExportMode = LayoutsExportOption.Active;
                        SizeF tsize = new SizeF(420, 297);
                        // The page follows the aspect ratio scaled by 0.95. A 200×100 drawing
                        // gives k = 1.9 and a 564.3×297 page; a 100×200 drawing gives k = 0.475
                        // and a 199.5×420 page.
                        double k = image.AbsWidth / image.AbsHeight * 0.95;
                        if (k > 1) {
                            c.Settings.PageWidth = tsize.Height * k; 
                            c.Settings.PageHeight = tsize.Height;
                        }
                        else {
                            c.Settings.PageWidth = tsize.Width * k;
                            c.Settings.PageHeight = tsize.Width;
                        }

                        // The horizontal scale fits the drawing into 95% of 420 units: a
                        // 200-unit-wide drawing gives 420 / 200 × 0.95 = 1.995.
                        double xp = tsize.Width / image.AbsWidth * 0.95;
                        c.Settings.XScale = xp;

                        c.SaveToStream(ms);
                        return ms.ToArray();
                    } catch { throw; }
                }
                return null;
            }
        }

        /// <summary>
        /// Writes the bytes from the parameterless ExportToPdf to a newly created file, replacing
        /// any file already at that path.
        /// </summary>
        public override void ExportToPdf(string filename) {
            using (MemoryStream ms = new MemoryStream(ExportToPdf())) {
                using (FileStream sw = File.Create(filename)) {
                    ms.WriteTo(sw);
                }
            }
        }

        /// <summary>
        /// The returned stream is created outside the converter's using block, so it outlives the
        /// converter and the caller must dispose it.
        /// </summary>
        public MemoryStream ConvertToPdf(MemoryStream stream) {
            using (CADToPDF converter = new CADToPDF(image)) {
                MemoryStream pdf = new MemoryStream();
                converter.SaveToStream(pdf);
                return pdf;
            }
        }

        /// <summary>
        /// Builds a temporary item with no viewer, so no invalidation or UI fitting happens; TIFF
        /// data skips rendering entirely and yields an empty byte array.
        /// </summary>
        public static byte[] ExportToPDFWithoutViewer(byte[] ms, bool inGrayScale) {
            aisImageType ext = aisDetectImageType.getExt(ms);
            using (MemoryStream pdf = new MemoryStream()) {
                if (ext != aisImageType.TIFF)
                using (ais7ImageCad cadImage = new ais7ImageCad(ms, ext, null)) {
                    // Turns off double buffering, then makes the first layout current and
                    // refreshes it before the extents used for sizing are taken.
                    cadImage.image.UseDoubleBuffering = false;
                    cadImage.image.SetCurrentLayout(0);
                    cadImage.image.RefreshCurrentLayout();
                    cadImage.image.GetExtents();
                    SizeF tsize = new SizeF(420, 297);
                    double ratio = cadImage.AbsSize.X / cadImage.AbsSize.Y;

                    using (CADToPDF c = new CADToPDF(cadImage.image)) {
                    // A 300×100 drawing gives ratio 3, a 891×297 page and an XScale of 891 / 300 =
                    // 2.97; taller drawings use the 420 side as the page height instead.
                    if (ratio > 1) {
                        c.Settings.PageWidth = tsize.Height * ratio; 
                        c.Settings.PageHeight = tsize.Height;
                        c.Settings.XScale = c.Settings.PageWidth / cadImage.image.AbsWidth;
                    }
                    else {
                        c.Settings.PageWidth = tsize.Width * ratio;
                        c.Settings.PageHeight = tsize.Width;
                        c.Settings.XScale = c.Settings.PageWidth / cadImage.image.AbsWidth;
                    }

                    // Later assignments override earlier ones: line weights end up shown with
                    // scale 0, and inGrayScale picks the final draw mode, gray or colour.
                    c.Settings.IsShowLineWeight = true;
                    c.Settings.LineWeightScale = 0.05;
                    c.Settings.Centered = true;
                    c.Settings.TTFSmoothing = TTFSmoothing.TTF;
                    c.Settings.LayoutsExportMode = LayoutsExportOption.Active;
                    c.Settings.DrawMode = CADDrawMode.Color;
                    c.Settings.IsShowLineWeight = true;
                    c.Settings.LineWeightScale = 0;
                    if (inGrayScale)
                        c.Settings.DrawMode = CADDrawMode.GrayScale;
                    else
                        c.Settings.DrawMode = CADDrawMode.Color;
                    c.SaveToStream(pdf);
                    }
                }
                return pdf.ToArray();
            }
        }
        #endregion

        #region TIFF printing

        /// <summary>
        /// Renders the region from the origin to Width×Height as PNG into a new stream that the
        /// caller owns.
        /// </summary>
        public MemoryStream GeneratePreview(double Width, double Height) {
            DRect dr = new DRect(0, 0, Width, Height);
            MemoryStream st = new MemoryStream();
            image.SaveToStream(st, System.Drawing.Imaging.ImageFormat.Png, dr);
            return st;
        }

        public override void Draw(System.Drawing.Graphics gr, System.Drawing.RectangleF rect) {
            image.Draw(gr, rect);
        }

        #endregion

        #region Вывод изображений

        /// <summary>
        /// Expects an object array holding a Graphics and then a RectangleF; any drawing error is
        /// swallowed.
        /// </summary>
        private void DrawThread(object pList) {
            try {
                image.Draw((Graphics)((object[])pList)[0], (RectangleF)((object[])pList)[1]);
            }
            catch {
            }
        }

        private void FitToScreen2() {
            Viewer.FitToScreen();
        }
        #endregion

        #region CadImage
        public CADImage CadImage { get { return image; } }

        #endregion

        #region ViewState

        /// <summary>
        /// Only GrayScale and Color change the draw mode; other view types, or a missing drawing,
        /// leave it unchanged.
        /// </summary>
        public void SetViewType(zaldeVex.ImageViewType vType) {
            if (image != null)
            switch (vType) {
                case zaldeVex.ImageViewType.GrayScale:
                    image.DrawMode = CADDrawMode.GrayScale;
                    break;
                case zaldeVex.ImageViewType.Color:
                    image.DrawMode = CADDrawMode.Color;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Works without any item: the extension is detected from the bytes, and the drawing is
        /// disposed before the method returns.
        /// </summary>
        internal static Image ConvertImage(byte[] data) {
            string fileext = aisDetectImageType.getExtS(data);
            using (CADImage image = CADImage.CreateImageByExtension("image." + fileext)) {
                using (MemoryStream source = new MemoryStream(data)) {
                    if (image is CADImport.RasterImage.CADRasterImage)
                        (image as CADImport.RasterImage.CADRasterImage).LoadFromStream(source, String.Format(".{0}", fileext));
                    else
                        image.LoadFromStream(source);
                }

                image.GetExtents();
                using (Bitmap bm = new Bitmap(10, 10))
                using (Graphics g = Graphics.FromImage(bm))
                    image.Draw(g, new RectangleF(0, 0, 10, 10));

                // The export region is 11250 wide and 11250 / 15 * 10 = 7500 high under integer
                // division, a 3:2 frame.
                int ms = 11250;
                using (MemoryStream destination = new MemoryStream()) {
                    image.SaveToStream(destination, System.Drawing.Imaging.ImageFormat.Jpeg, new DRect(0, 0, ms, ms / 15 * 10));
                    // Copying into a new Bitmap detaches the result from the stream, which GDI+
                    // otherwise needs to stay open for as long as the image is used.
                    using (Image img = Image.FromStream(destination))
                        return new Bitmap(img);
                }
            }
        }
    }
    #endregion
}
