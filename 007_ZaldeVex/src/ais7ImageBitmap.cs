/*
 * Raster subclass of ais7ImageBase that decodes BMP, JPG or PNG bytes into a GDI+ Image and
 * stretches it over the requested rectangle. Decoding happens at once in the constructor. It is
 * full size, or 200 pixels wide when the viewer is not user-enabled, and the state becomes Loaded
 * immediately. OnLoad follows about 300 ms later from a worker thread. msSource keeps the original
 * bytes so a clone can decode its own copy, and FreeImage drops both.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AisImageCore;
using TallaRel;
using ZaldeVex.Forms;
using DevExpress.XtraBars;

namespace ZaldeVex
{
    public class ais7ImageBitmap : ais7ImageBase
    {
        delegate aisPoint GetSize();

        internal Image myImage;
        private byte[] msSource;

        public ais7ImageBitmap(ais7ImageBitmap source, aisImageType ext)
            : base(source.ImageData, ext, source.Viewer)
        {
            dpiX = source.dpiX;
            dpiY = source.dpiY;

            // The clone decodes the full-size bytes even when the source holds the reduced copy;
            // with no bytes it has no image.
            if (source.msSource != null)
                myImage = Image.FromStream(new MemoryStream(source.msSource));
            ImageLoadedState = ImageState.Loaded;
            if (Viewer != null)
                Viewer.Invalidate();
        }

        public override bool RasterImage
        {
            get { return myImage != null; }
        }

        /// <summary>
        /// Waits 300 ms, marks the image loaded, queues FitToScreen on the viewer's thread and
        /// raises OnLoad on the calling thread.
        /// </summary>
        private void loadBitmap(object buf)
        {
            Thread.Sleep(300);
            ImageLoadedState = ImageState.Loaded;
            if (Viewer != null)
                Viewer.BeginInvoke(new Action(FitToScreen2));
            DoOnLoad();
        }

        private void FitToScreen2()
        {
            Viewer.FitToScreen();
        }

        public ais7ImageBitmap(byte[] data, aisImageType ext, zaldeVex viewer)
            : base(data, ext, viewer)
        {
            if (data == null || data.Length == 0)
                return;

            msSource = data;

            if (viewer != null && !viewer.UserEnabled)
                myImage = ConvertImage(data, 200);
            else
            {
                myImage = Image.FromStream(new MemoryStream(data));
            }

            if (Viewer != null)
                Viewer.Invalidate();

            ImageLoadedState = ImageState.Loaded;
            new Thread(DoOnLoad2).Start();
        }

        private void DoOnLoad2()
        {
            Thread.Sleep(300);
            // OnLoad runs on the viewer's thread when the viewer has a handle and is called from
            // another thread; otherwise it is raised on this worker thread.
            if (Viewer != null && Viewer.IsHandleCreated && Viewer.InvokeRequired)
                Viewer.Invoke(new Action(DoOnLoad));
            else
                DoOnLoad();
        }

        public override aisPoint AbsSize
        {
            // Needs myImage, so it fails after FreeImage; IsAbsSize checks for that.
            get { return new aisPoint(myImage.Width, myImage.Height); }
        }

        public override bool IsAbsSize
        {
            get { return myImage != null && myImage.Width > 0 && myImage.Height > 0; }
        }

        public override void FreeImage()
        {
            if (myImage != null)
                myImage.Dispose();
            myImage = null;
            msSource = null;
            base.FreeImage();
        }

        public override void Draw(Graphics gr, RectangleF rect)
        {
            if (myImage != null)
                gr.DrawImage(myImage, rect.Location.X, rect.Location.Y, rect.Size.Width, rect.Size.Height);
        }
    }
}
