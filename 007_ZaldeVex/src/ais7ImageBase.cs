/*
 * Defines the shared base for images shown in the zaldeVex viewer, plus static helpers that detect
 * the type of raw bytes with aisDetectImageType and act on it. Create and Clone pick the PDF,
 * bitmap or CAD subclass. ConvertImage turns any supported type into a GDI+ Image. PackToPreview,
 * packCadToPreview and the PackImage overloads shrink bytes for previews or size limits, partly
 * through the IaisImageConverter module fetched from aisAppCoordinator. Subclasses supply Draw,
 * AbsSize and RasterImage, which the print path uses: PrintPreview sets orientation and margins,
 * and pd_PrintPage converts ClipRect and ImageRect into printer pixels before calling Draw.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using ZaldeVex.Forms;
using AisModuleCoreUI;
using AisModuleCore;
using AisImageCore;
using TallaRel;

namespace ZaldeVex
{
    public abstract class ais7ImageBase : IDisposable
    {
        /// <summary>
        /// Load progress reported through ImageLoadedState; loading has the same value as Loading,
        /// so both names compare equal, and Forbidden carries no description attribute.
        /// </summary>
        public enum ImageState
        {
            /// <summary>
            /// Изображение отсутствует
            /// </summary>
            [System.ComponentModel.Description("Изображение отсутствует")]
            NotLoaded,
            /// <summary>
            /// Изображение загружается
            /// </summary>
            [System.ComponentModel.Description("Изображение загружается")]
            Loading,
            loading = Loading,
            /// <summary>
            /// Изображение загружено
            /// </summary>
            [System.ComponentModel.Description("Изображение загружено")]
            Loaded,
            Forbidden,
        }

        public event EventHandler OnLoad;

        /// <summary>
        /// Raises OnLoad with this image as sender; the bitmap subclass calls it from a worker
        /// thread, passed to the viewer's thread when possible.
        /// </summary>
        protected void DoOnLoad()
        {
            if (OnLoad != null)
                OnLoad(this, new EventArgs());
        }

        public ImageState ImageLoadedState { get; protected set; }

        /// <summary>
        /// Worked out from ImageExtI on every read, so it follows whatever type the constructor or
        /// a subclass set.
        /// </summary>
        public virtual string ImageExt
        {
            get { return aisDetectImageType.getExtS(ImageExtI); }
        }

        public virtual aisImageType ImageExtI { get; protected set; }

        /// <summary>
        /// False in the base; pd_PrintPage uses it to cap the print size at the natural size and to
        /// choose the raster clip branch.
        /// </summary>
        public virtual bool RasterImage { get { return false; } }

        public byte[] ImageData { get; protected set; }

        /// <summary>
        /// ClipRect and ImageRect share viewer coordinates; a ClipRect width of 0 means fit mode
        /// when printing, otherwise the clip offset is taken relative to ImageRect.Location.
        /// </summary>
        public RectangleF ClipRect { get; set; }

        public RectangleF ImageRect { get; set; }
       
        public virtual bool CanExportPdf { get { return false; }  }

        public virtual void ExportToPdf(string filename) { }

        /// <summary>
        /// Natural size in pixels; the base reports zero, and printing divides by it and by dpiX
        /// and dpiY.
        /// </summary>
        public virtual aisPoint AbsSize { get { return aisPoint.Zero; } }

        /// <summary>
        /// In the base this is true exactly when AbsSize equals aisPoint.Zero, which the base
        /// AbsSize always does.
        /// </summary>
        public virtual bool IsAbsSize { get { return aisPoint.Zero == AbsSize; } }

        /// <summary>
        /// Pixels per inch used to turn AbsSize into hundredths of an inch for printing: 1920 px /
        /// 96 * 100 = 2000, that is 20 inches.
        /// </summary>
        protected float dpiX = 96;
        protected float dpiY = 96;

        /// <summary>
        /// Viewer the image draws into and invalidates; it may be null, as for a PDF created only
        /// for conversion, and Dispose disposes it.
        /// </summary>
        protected zaldeVex Viewer;

        public ais7ImageBase(byte[] data, aisImageType ext, zaldeVex viewer)
        {
            ImageLoadedState = ImageState.NotLoaded;
            // Null or empty data leaves ImageData null and ImageExtI at its default; otherwise the
            // bytes are copied, so later changes to the caller's array do not reach the image.
            if (data != null && data.Length != 0)
            {
                ImageExtI = ext;
                ImageData = new byte[data.Length];
                data.CopyTo(ImageData, 0);
            }
            Viewer = viewer;
        }

        /// <summary>
        /// Hook for subclasses to drop decoded resources; the base holds none.
        /// </summary>
        public virtual void FreeImage() { }

        /// <summary>
        /// Subclasses paint into rect in the caller's Graphics units; every print path ends in this
        /// call.
        /// </summary>
        public virtual void Draw(Graphics gr, RectangleF rect) { }

        /// <summary>
        /// Создание соответствующего класса для отображаемого изображения
        /// </summary>
        /// <param name="data">Массив байт, содержащий само изображение</param>
        /// <returns></returns>
        public static ais7ImageBase Create(byte[] data, zaldeVex viewer, bool wait = false)
        {
            // Any type other than PDF, BMP, JPG or PNG, including TIFF and GIF, goes to the CAD
            // class; only the PDF class receives wait.
            aisImageType ext = aisDetectImageType.getExt(data);
            switch (ext)
            {
                case aisImageType.PDF:
                    return new ais7ImagePdf(data, ext, viewer, wait);

                case aisImageType.BMP:
                case aisImageType.JPG:
                case aisImageType.PNG:
                    return new ais7ImageBitmap(data, ext, viewer);

                default:
                    return new ais7ImageCad(data, ext, viewer);
            }
        }

        /// <summary>
        /// Create ais7 image instance via clone
        /// </summary>
        /// <param name="source">ais7 image instance to clone</param>
        /// <returns></returns>
        public static ais7ImageBase Clone(ais7ImageBase source)
        {
            // The type is detected again from ImageData and the source is cast to the matching
            // subclass, so a source whose class does not match its bytes makes the cast throw
            // InvalidCastException.
            aisImageType ext = aisDetectImageType.getExt(source.ImageData);
            switch (ext)
            {
                case aisImageType.PDF:
                    return new ais7ImagePdf((ais7ImagePdf)source, ext);

                case aisImageType.BMP:
                case aisImageType.JPG:
                case aisImageType.PNG:
                    return new ais7ImageBitmap((ais7ImageBitmap)source, ext);

                default:
                    return new ais7ImageCad((ais7ImageCad)source, ext);
            }
        }

        public static Image ConvertImage(byte[] data)
        {
            // The public entry limits the width to 800 pixels.
            return ConvertImage(data, 800);
        }

        internal static Image ConvertImage(byte[] data, int maxSize)
        {
            // Unknown types return the convertError resource image instead of throwing.
            aisImageType ext = aisDetectImageType.getExt(data);
            Image myImage = null;
            switch (ext)
            {
                case aisImageType.BMP:
                case aisImageType.JPG:
                case aisImageType.TIFF:
                case aisImageType.GIF:
                case aisImageType.PNG:
                    using (var bt = new MemoryStream(data))
                    {
                        Image bm = Image.FromStream(bt, true);
                        // Images wider than maxSize are scaled to that width with the same aspect:
                        // 1600x1200 with maxSize 800 becomes 800x600. Both branches copy into a
                        // new Bitmap, so the result no longer needs the stream closed at the end
                        // of the using block.
                        if (bm.Width > maxSize)
                        {
                            myImage = new Bitmap(bm, maxSize, Convert.ToInt32(bm.Height / (double)bm.Width * maxSize));
                            bm.Dispose();
                        }
                        else
                        {
                            myImage = new Bitmap(bm);
                            bm.Dispose();
                        }
                        return myImage;
                    }
                case aisImageType.DWG:
                case aisImageType.DXF:
                case aisImageType.DGN:
                    // CAD formats are rasterized by the CAD class's own converter.
                    return ais7ImageCad.ConvertImage(data);

                case aisImageType.PDF:
                    // A temporary PDF object without a viewer renders the image and is freed at
                    // once; the returned image belongs to the caller.
                    ais7ImagePdf pdf = new ais7ImagePdf(data, aisImageType.PDF, null);
                    myImage = pdf.ConvertImage();
                    pdf.FreeImage();
                    return myImage;

                default:
                    return Properties.Resources.convertError;
            }
        }

        public static byte[] PackToPreview(byte[] source, int Width = 300)
        {
            // CAD and PDF data take the local path; every other type is handed to the
            // IaisImageConverter module registered with aisAppCoordinator.
            aisImageType ext = aisDetectImageType.getExt(source);
            switch (ext)
            {
                case aisImageType.DXF:
                case aisImageType.DWG:
                case aisImageType.DGN:
                case aisImageType.PDF:
                    return packCadToPreview(source, Width);
            }
            return aisAppCoordinator.Instance.GetModule<IaisImageConverter>().PackImageToPreview(source, Width);
        }

        private static byte[] packCadToPreview(byte[] source, int Width)
        {
            // Margin insets the drawing on the left and right, and Top on the top and bottom, in
            // output pixels.
            int Margin = 30;
            int Top = 20;
            aisImageType ext = aisDetectImageType.getExt(source);
            switch (ext)
            {
                // PDF is rasterized by ConvertImage at up to 800 pixels wide and saved as JPEG,
                // and that JPEG is shrunk to Width by the converter module.
                case aisImageType.PDF:
                    using (Image bm = ConvertImage(source))
                    using (MemoryStream mmb = new MemoryStream())
                    {
                        bm.Save(mmb, System.Drawing.Imaging.ImageFormat.Jpeg);
                        return aisAppCoordinator.Instance.GetModule<IaisImageConverter>().PackImageToPreview(mmb.ToArray(), Width);
                    }
            }
            try
            {
                // The CAD reader is chosen from a file name built from the detected type's name,
                // and the drawing is loaded and rendered on white.
                using (CADImport.CADImage cc = CADImport.CADImage.CreateImageByExtension("image." + ext.ToString()))
                using (MemoryStream mm = new MemoryStream(source))
                {
                    cc.LoadFromStream(mm);
                    cc.DrawMode = CADImport.CADDrawMode.White;
                    cc.GetExtents();
                    // kf is height over width of the drawing extents; with Width 300 and kf 0.5
                    // the JPEG is 300x150 and the drawing fills the rectangle at 30,20 of size
                    // 240x110.
                    double kf = cc.AbsHeight / cc.AbsWidth;
                    using (MemoryStream mms = new MemoryStream())
                    {
                        cc.SaveToStream(mms, System.Drawing.Imaging.ImageFormat.Jpeg,
                            new RectangleF(0, 0, Width, (int)(kf * Width)),
                            new Rectangle(Margin, Top, Width - Margin * 2, (int)(kf * Width) - Top * 2),
                            System.Drawing.Imaging.PixelFormat.Format16bppRgb565);
                        return mms.ToArray();
                    }
                }
            }
            catch
            {
                // Any failure while loading or rendering returns null instead of preview bytes.
                return null;
            }
        }

        /// <summary>
        /// Метод для упаковки изображения
        /// </summary>
        /// <param name="source"></param>
        /// <param name="maxSize">Максимально допустимый размер</param>
        public static byte[] PackImage(byte[] source, int maxSize)
        {
            // Only types CanPackImage accepts are shrunk; others raise an exception with a message
            // meant for the user.
            if (!aisDetectImageType.CanPackImage(source))
                throw new Exception("Сжатие изображения этого типа не может быть выполнено автоматически. Воспользуйтесь специализированным программным обеспечением");
            var st = new MemoryStream(source);
            // The progress panel stays up for the whole shrink loop and closes when the using
            // block ends.
            using (aisProgressPanel.Start("Сжатие изображения", "Сжатие изображения. Ожидайте...", false, -1))
            {
                Image img = Image.FromStream(st, true);
                aisImageType ext = aisDetectImageType.getExt(source);
                Size onSize = new Size(img.Width, img.Height);

                try
                {
                    long size = source.Length;
                    // Each pass scales the previous result by 0.95, truncating, and re-encodes it
                    // (BMP stays BMP, everything else becomes JPEG) until the encoded length is at
                    // most maxSize: 1000x800 becomes 950x760, then 902x722. Data already within
                    // maxSize comes back as a copy of the original bytes.
                    while (size > maxSize)
                    {
                        Image ni = ais7ImageBase.PackImage(img, (int)(onSize.Width * 0.95), (int)(onSize.Height * 0.95));
                        st.Dispose();
                        st = new MemoryStream();
                        ni.Save(st, ext == aisImageType.BMP ? ImageFormat.Bmp : ImageFormat.Jpeg);
                        onSize = ni.Size;
                        img.Dispose();
                        img = ni;
                        size = st.Length;
                    }

                }
                catch
                {
                    // Any failure during shrinking makes the method return null.
                    source = null;
                    img.Dispose();
                    return null;
                }

                img.Dispose();
            }
            return st.ToArray();
        }

        /// <summary>
        /// Метод для упаковки изображения
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static byte[] PackImage(byte[] bytes)
        {
            // Halves both sides in one step, since Math.Sqrt(4) is 2: 1000x800 becomes 500x400,
            // saved as BMP for BMP input and JPEG otherwise.
            var st = new MemoryStream(bytes);
            using (Image img = Image.FromStream(st, true))
            {
                aisImageType ext = aisDetectImageType.getExt(bytes);
                try
                {
                    Bitmap bm;
                    // The new bitmap takes the resolution of the source image's Graphics; the
                    // source is then drawn into it with high-quality bicubic interpolation.
                    using (Graphics srcGr = Graphics.FromImage(img))
                        bm = new Bitmap((int)(img.Width / Math.Sqrt(4)), (int)(img.Height / Math.Sqrt(4)), srcGr);

                    using (Graphics gr = Graphics.FromImage(bm))
                    {
                        gr.SmoothingMode = SmoothingMode.HighQuality;
                        gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        gr.PixelOffsetMode = PixelOffsetMode.HighQuality;

                        gr.DrawImage(img, new Rectangle(0, 0, (int)(img.Width / Math.Sqrt(4)), (int)(img.Height / Math.Sqrt(4))));
                    }

                    st.Dispose();
                    st = new MemoryStream();
                    bm.Save(st, ext == aisImageType.BMP ? ImageFormat.Bmp : ImageFormat.Jpeg);
                    bm.Dispose();
                }
                catch
                {
                    // A failure leaves st null, so the method returns null.
                    st = null;
                }
            }
            return st == null ? null : st.ToArray();
        }

        /// <summary>
        /// Пример упаковки через масштабирование
        /// </summary>
        /// <param name="source"></param>
        /// <param name="newWidth"></param>
        /// <param name="newHeight"></param>
        /// <returns></returns>
        public static Image PackImage(Image source, int newWidth, int newHeight)
        {
            // Returns a new bitmap of exactly newWidth by newHeight, so keeping the aspect is up
            // to the caller, who owns and disposes the result; the source is left as is.
            Bitmap nbt;
            using (Graphics srcGr = Graphics.FromImage(source))
                nbt = new Bitmap(newWidth, newHeight, srcGr);

            using (Graphics gr = Graphics.FromImage(nbt))
            {
                gr.SmoothingMode = SmoothingMode.HighQuality;
                gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
                gr.PixelOffsetMode = PixelOffsetMode.HighQuality;

                gr.DrawImage(source, new Rectangle(0, 0, newWidth, newHeight));
            }
            return nbt;
        }

        #region Печать и предпросмотр печати

        public virtual void PrintPreview()
        {
            System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
            pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(pd_PrintPage);

            // Margins are left, right, top and bottom in hundredths of an inch: 0.78, 0.39, 0.59
            // and 0.39 inch.
            pd.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(78, 39, 59, 39);

            if (AbsSize.X / dpiX * 100 > (pd.DefaultPageSettings.PaperSize.Width - pd.DefaultPageSettings.Margins.Right + pd.DefaultPageSettings.Margins.Left))
            {
                pd.DefaultPageSettings.Landscape = AbsSize.X > AbsSize.Y;
            }

            // Orientation follows the longer side of the whole image in fit mode, or of the clip
            // rectangle otherwise; this assignment replaces the one made just above.
            if (ClipRect.Width == 0) // режим вписывания
                pd.DefaultPageSettings.Landscape = AbsSize.X > AbsSize.Y;
            else
                pd.DefaultPageSettings.Landscape = ClipRect.Width > ClipRect.Height;

            if (pd.DefaultPageSettings.Landscape)
            {
                // Landscape pages move the wide margin from the left to the top.
                pd.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(39, 39, 78, 39);
            }

            // The preview form drives the document, which calls pd_PrintPage for each page it
            // renders; form and document are disposed once the dialog closes.
            ais7FormImagePrint fpreview = new ais7FormImagePrint(pd);
            fpreview.ShowDialog();
            fpreview.Dispose();
            pd.Dispose();
        }

        private void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            //================================== CALCULATE BEGIN
            var hdc = e.Graphics.GetHdc();
            // Device metrics come from the printer's HDC: physical size and offsets in device
            // pixels, and LOGPIXELSX/Y in dots per inch. dpiCoef turns hundredths of an inch into
            // device pixels, 6 at 600 dpi.
            var physicalPageWidth = MyApi.GetDeviceCaps(hdc, MyApi.DeviceCap.PHYSICALWIDTH);        // Ширина в пикселах зоны печати
            var physicalPageHeight = MyApi.GetDeviceCaps(hdc, MyApi.DeviceCap.PHYSICALHEIGHT);

            var leftCorner = MyApi.GetDeviceCaps(hdc, MyApi.DeviceCap.PHYSICALOFFSETX);         //Начальная точка области печати
            var topCorner = MyApi.GetDeviceCaps(hdc, MyApi.DeviceCap.PHYSICALOFFSETY);
            int DpiCurrentX = MyApi.GetDeviceCaps(hdc, MyApi.DeviceCap.LOGPIXELSX);  //Физическое разрешение принтера по X
            int DpiCurrentY = MyApi.GetDeviceCaps(hdc, MyApi.DeviceCap.LOGPIXELSY);  //Физическое разрешение принтера по Y
            float dpiCoefX = DpiCurrentX / 100f;
            float dpiCoefY = DpiCurrentY / 100f;
            
            //Размер принтерской зоны печати в пикселах
            int wScr = (int)((sender as System.Drawing.Printing.PrintDocument).DefaultPageSettings.PaperSize.Width - (int)(sender as System.Drawing.Printing.PrintDocument).DefaultPageSettings.PrintableArea.Width) * (int)dpiCoefX;
            // wScr and hScr are paper size minus printable area, in hundredths of an inch, times
            // the coefficient truncated to an integer: paper 827 wide with printable 800 at 600
            // dpi gives 27 * 6 = 162 pixels.
            int hScr = (int)((sender as System.Drawing.Printing.PrintDocument).DefaultPageSettings.PaperSize.Height - (int)(sender as System.Drawing.Printing.PrintDocument).DefaultPageSettings.PrintableArea.Height) * (int)dpiCoefY;
            // Width over height of the natural size; only the vector clip branch uses it, to
            // rebuild hIzo.
            double AbsSizeRatio = AbsSize.X / AbsSize.Y;

            // The target starts as the margin box; a raster image is not enlarged past its natural
            // size, so 640 px at 96 dpi caps the width at 666 hundredths.
            int wIzo = e.MarginBounds.Width; // Рамки полей есть всегда
            int hIzo = e.MarginBounds.Height;
            if (RasterImage)
            {
                wIzo = wIzo < AbsSize.X / dpiX * 100 ? wIzo : (int)(AbsSize.X / dpiX * 100);
                hIzo = hIzo < AbsSize.Y / dpiY * 100 ? hIzo : (int)(AbsSize.Y / dpiY * 100);
            }
            // From here on, wIzo and hIzo are device pixels, widened by the unprintable band.
            wIzo = (int)(wIzo * dpiCoefX) + wScr;
            hIzo = (int)(hIzo * dpiCoefY) + hScr;

            // Top-left drawing origin in device pixels.
            int UL_x = (int)(e.MarginBounds.Left * dpiCoefX);
            int UL_y = (int)(e.MarginBounds.Top * dpiCoefY);
            int BR_x = (int)((sender as System.Drawing.Printing.PrintDocument).DefaultPageSettings.Margins.Right * dpiCoefX);
            int BR_y = (int)((sender as System.Drawing.Printing.PrintDocument).DefaultPageSettings.Margins.Bottom * dpiCoefY);

            // These hold left plus right and top plus bottom margins in device pixels; they are
            // subtracted from the physical page to get the usable area.
            int rightMarginSizePx = UL_x + BR_x;
            int bottomMarginSizePx = UL_y + BR_y;

            // The HDC has to be released before the Graphics is used again, so every device query
            // comes before this point.
            e.Graphics.ReleaseHdc(hdc);

            // Clipping is widened to the whole physical page; the clip branches below narrow it
            // again.
            e.Graphics.SetClip(new Rectangle(0, 0, physicalPageWidth, physicalPageHeight));
            e.Graphics.PageScale = 96f / e.Graphics.DpiX;

            //================================== CALCULATE END
            
            float clipRectWidth = ClipRect.Width;
            float clipRectHeight = ClipRect.Height;
            // Clip offset from the image's top-left corner in viewer units, later scaled into
            // print pixels.
            float clipRectX = (ClipRect.Location.X - ImageRect.Location.X);
            float clipRectY = (ClipRect.Location.Y - ImageRect.Location.Y);

            float zoomW = 1.0f;
            float zoomH = 1.0f;

            // Print pixels per viewer unit of ImageRect, horizontally and vertically.
            zoomW = wIzo / ImageRect.Width;
            zoomH = hIzo / ImageRect.Height;

            float kf = 1;

            float rz = 1f;
            float rz2 = 1f;
            float wo = 1;
            float ho = 1;

            // Fit mode: rz and rz2 are ratios of target size to margin-box extent, folded to at
            // most 1, so 1.25 becomes 0.8. The size then keeps ImageRect's aspect wph and is
            // limited by whichever side kf, the page aspect, shows to be tighter.
            if (ClipRect.Width == 0)
            {
                rz = wIzo / (e.MarginBounds.Right * dpiCoefX);
                if (rz > 1)
                    rz = 1 / rz;
                rz2 = hIzo / (e.MarginBounds.Bottom * dpiCoefY);
                if (rz2 > 1)
                    rz2 = 1 / rz2;

                if ((sender as System.Drawing.Printing.PrintDocument).DefaultPageSettings.Landscape)
                {
                    kf = (float)wIzo / (float)hIzo;
                    float wph = ImageRect.Width / ImageRect.Height;
                    if (e.PageSettings.Landscape && wph < 1)
                    {
                        if (wph < kf)
                        {
                            ho = hIzo * rz;
                            wo = ho * wph;
                        }
                        else
                        {
                            wo = wIzo * rz2;
                            ho = wo / wph;
                        }
                    }
                    else
                    {
                        if (wph > kf)
                        {
                            wo = wIzo * rz2;
                            ho = wo / wph;
                        }
                        else
                        {
                            ho = hIzo * rz;
                            wo = ho * wph;
                        }
                    }
                }
                else
                {
                    // Portrait example: kf = hIzo / wIzo = 1.4 and wph 0.5 gives wph < kf, so the
                    // width is wIzo * rz2 and the height is twice that.
                    kf = (float)hIzo / (float)wIzo;
                    float wph = ImageRect.Width / ImageRect.Height;
                    if (!e.PageSettings.Landscape && wph < 1)
                    {
                        if (wph < kf)
                        {
                            wo = wIzo * rz2;
                            ho = wo / wph;
                        }
                        else
                        {
                            ho = hIzo * rz;
                            wo = ho * wph;
                        }
                    }
                    else
                    {
                        if (wph > kf)
                        {
                            wo = wIzo * rz2;
                            ho = wo / wph;
                        }
                        else
                        {
                            ho = hIzo * rz;
                            wo = ho * wph;
                        }
                    }
                }
                // The fitted image is drawn from the top-left margin point.
                Draw(e.Graphics, new RectangleF(UL_x, UL_y, wo, ho));
            }
            else
            {
                // How many times the clip fits into the image: a 1000-wide image with a 250-wide
                // clip gives 4.
                float multW = ImageRect.Width / clipRectWidth;
                float multH = ImageRect.Height / clipRectHeight;
                // Raster clip: rz and rz2 compare the target to the physical page, with the page
                // sides swapped in portrait. The image is drawn shifted by the negative clip
                // offset, so the clipped part starts at the margin corner, and SetClip hides the
                // rest.
                if (RasterImage)
                {
                    if ((sender as System.Drawing.Printing.PrintDocument).DefaultPageSettings.Landscape)
                    {
                        rz = wIzo / (float)(physicalPageWidth);
                        rz2 = hIzo / (float)(physicalPageHeight);
                    }
                    else
                    {
                        rz = wIzo / (float)(physicalPageHeight);
                        rz2 = hIzo / (float)(physicalPageWidth);
                    }
                    wo = wIzo;
                    ho = hIzo;

                    // A side is enlarged by the clip multiplier only when the zoomed clip exceeds
                    // the target on that side.
                    if (clipRectWidth * zoomW > wIzo)
                        wo *= multW;
                    if (clipRectHeight * zoomH > hIzo)
                        ho *= multH;

                    e.Graphics.SetClip(new Rectangle(UL_x, UL_y, (int)(clipRectWidth * zoomW * rz2), (int)(clipRectHeight * zoomH * rz)));
                    Draw(e.Graphics, new RectangleF(-clipRectX * zoomW * rz2 + UL_x, -clipRectY * zoomH * rz + UL_y, wo * rz2, ho * rz));
                }
                else
                {
                    // Vector clip: the smaller multiplier keeps the clip's aspect, and wo and ho
                    // are the clip's size once enlarged to fill the target.
                    float maxZoom = Math.Min(multW, multH);
                    float imageZoom = 1;
                    float printZoom = 1;

                    if ((sender as System.Drawing.Printing.PrintDocument).DefaultPageSettings.Landscape)
                    {
                        float wph = clipRectWidth / clipRectHeight;

                        imageZoom = zoomW;

                        wo = clipRectWidth * maxZoom * zoomW;
                        ho = wo / wph;

                        rz = (float)wIzo / (e.MarginBounds.Right * dpiCoefX);
                        if (rz > 1)
                            rz = 1 / rz;
                        rz2 = (float)hIzo / (e.MarginBounds.Bottom * dpiCoefY + hScr);
                        if (rz2 > 1)
                            rz2 = 1 / rz2;

                        rz = (float)wIzo / (float)physicalPageWidth;
                        rz2 = (float)hIzo / (float)physicalPageHeight;

                        // Height is rebuilt from the width and the natural aspect: 4800 wide at
                        // ratio 1.5 gives 3200.
                        hIzo = (int)(wIzo / AbsSizeRatio);

                        // When that height plus margins is taller than the page, the height is
                        // clamped to the page and the width, zoom and clip size are derived from
                        // it; a zero bottom margin also subtracts HardMarginX.
                        if (hIzo + bottomMarginSizePx > physicalPageHeight + hScr)
                        {
                            hIzo = physicalPageHeight + hScr - (bottomMarginSizePx);
                            if (e.PageSettings.Margins.Bottom == 0)
                                hIzo -= (int)e.PageSettings.HardMarginX;
                            wIzo = (int)(hIzo * AbsSizeRatio);
                            imageZoom = zoomH;
                            ho = clipRectHeight * maxZoom * zoomH;
                            wo = ho * wph;
                        }
                        // printZoom is the largest factor that still fits wo by ho into the page
                        // minus margins: 4000x3000 usable for 2000x1000 gives min(2, 3) = 2.
                        printZoom = Math.Min((float)(physicalPageWidth - rightMarginSizePx) / wo, (float)(physicalPageHeight - bottomMarginSizePx) / ho);
                    }
                    else
                    {
                        float wph = clipRectWidth / clipRectHeight;

                        //Just for fit
                        imageZoom = zoomW;

                        wo = clipRectWidth * maxZoom * zoomW;
                        ho = wo / wph;

                        hIzo = (int)(wIzo / AbsSizeRatio);

                        printZoom = Math.Min((float)(physicalPageWidth - rightMarginSizePx) / wo, (float)(physicalPageHeight - bottomMarginSizePx) / ho);
                    }
                    e.Graphics.SetClip(new Rectangle(UL_x, UL_y, (int)(wo * printZoom), (int)(ho * printZoom)));
                    // The full image of wIzo by hIzo is scaled by maxZoom and printZoom and moved
                    // by the scaled clip offset, so the clip lands on the margin corner inside the
                    // clip set just before.
                    Draw(e.Graphics, new RectangleF(-clipRectX * imageZoom * maxZoom * printZoom + UL_x, -clipRectY * imageZoom * maxZoom * printZoom + UL_y, wIzo * maxZoom * printZoom, hIzo * maxZoom * printZoom));
                }
            }

            // Output is always a single page.
            e.HasMorePages = false;
        }
        #endregion

        /// <summary>
        /// Disposes the viewer passed to the constructor; it does not call FreeImage, which is a
        /// separate call that drops image resources.
        /// </summary>
        public virtual void Dispose()
        {
            if (Viewer != null)
                Viewer.Dispose();
        }
    }
}
