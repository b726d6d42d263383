/*
 * Implements IaisImageConverter by shrinking raster bytes to a preview of a given width with the
 * aspect kept, through ais7ImageBase.PackImage; it exposes no WCF interface.
 */
using AisImageCore;
using AisModuleCoreUI;
using AisModuleCore;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ZaldeVex
{
    public class aisWinImageConverter : aisClientModule, IaisImageConverter
    {
        public byte[] PackImageToPreview(byte[] source, int Width)
        {
            // Types CanPackImage rejects come back as the input array unchanged, as does any
            // failure while resizing or saving.
            if (!aisDetectImageType.CanPackImage(source))
                return source;
            using (var sourceStream = new MemoryStream(source))
            using (var img = Image.FromStream(sourceStream, true))
            {
                double KfHeight = (double)img.Height / (double)img.Width;
                aisImageType ext = aisDetectImageType.getExt(source);
                // Height follows the source aspect: 1200x800 at Width 300 gives 300x200, saved as
                // BMP for BMP input and JPEG otherwise.
                System.Drawing.Size onSize = new System.Drawing.Size(Width, (int)(KfHeight * Width));
                try
                {
                    using (Image ni = ais7ImageBase.PackImage(img, onSize.Width, onSize.Height))
                    using (var packedStream = new MemoryStream())
                    {
                        ni.Save(packedStream, ext == aisImageType.BMP ? System.Drawing.Imaging.ImageFormat.Bmp : System.Drawing.Imaging.ImageFormat.Jpeg);
                        return packedStream.ToArray();
                    }
                }
                catch
                {
                    return source;
                }
            }
        }

        public Type getWCFInterface()
        {
            return null;
        }
    }
}
