/*
 * Extension methods on Image. PrintDate draws a date in place and returns the image re-encoded as
 * JPEG at quality 80, using the codec that getEncoder finds. GetCaptureDate reads a date string
 * from the image's property items and returns DateTime.MinValue when none parses.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace ZaldeVex
{
    static public class aisImageProcessing
    {
        /// <summary>
		/// Вставляет дату в 
		/// нижний правый угол.
		/// </summary>
		/// <param name="img">Изображение, на
		/// которое нужно нанести дату. Будет изменено.</param>
		static public byte[] PrintDate(this Image img, DateTime photoDate)
        {
            //https://stackoverflow.com/questions/4998295/how-do-i-overlay-the-exif-timestamp-into-the-bottom-right-corner-of-an-image-usi
        	Graphics graphics = Graphics.FromImage(img);
		    // Height/8 is integer division, and the result is then scaled by 350 over the vertical
		    // DPI: Height 2400 at 72 DPI gives 300/16 = 18.75, then ×4.861 ≈ 91.1, then ×1.5 ≈
		    // 136.7.
		    float fontSize =img.Height/8/16f*(350f/ img.VerticalResolution)*1.5f;
		    Font arialFont = new Font("Sans Serif", fontSize, FontStyle.Bold);
		    SizeF stringSize = graphics.MeasureString(photoDate.ToShortDateString(), arialFont);
        
		    // The text starts 1.2 text widths plus 20 px left of the right edge and two text
		    // heights up from the bottom.
		    PointF stringPosition = new PointF(img.Width - stringSize.Width*1.2F -20, img.Height - stringSize.Height*2);
        
		    graphics.DrawString(photoDate.ToShortDateString(), arialFont, Brushes.DarkOrange, stringPosition);
		    //еще вариант
		    System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath();
            // Draws a black outline of the same text over the orange fill, at DpiY×fontSize/74.
            using (StringFormat format = new StringFormat())
            p.AddString(
            photoDate.ToShortDateString(),
            FontFamily.GenericSansSerif,
            (int)FontStyle.Bold,
            graphics.DpiY * fontSize / 74,
            stringPosition,
            format);
            graphics.DrawPath(Pens.Black, p);
            p.Dispose();
            arialFont.Dispose();
            graphics.Dispose();
        
		    ImageCodecInfo jpegEncoder = getEncoder(ImageFormat.Jpeg);
        
		    System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
        
		    EncoderParameters myEncoderParameters = new EncoderParameters(1);
        
		    EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 80L); //80 is jpeg quality
        
		    myEncoderParameters.Param[0] = myEncoderParameter;
		    using (myEncoderParameters)
		    using (MemoryStream ms = new MemoryStream())
		    {
		        img.Save(ms, jpegEncoder, myEncoderParameters);
		        return ms.ToArray();
		    }
        }
        
        private static ImageCodecInfo getEncoder(ImageFormat format)
        {
		
		    // Returns null when no codec's FormatID matches the format's Guid.
		    ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();
		
		    foreach (ImageCodecInfo codec in codecs)
		    {
		        if (codec.FormatID == format.Guid)
		        {
		            return codec;
		        }
		    }
		    return null;
		
		}

		static public DateTime GetCaptureDate(this Image img)
		{
			string imgArtist = null;
			// Property 306 is preferred, and 36867 is read only when 306 is absent; the bytes are
			// decoded as UTF-8, trailing NUL included.
			if (img.PropertyIdList.Contains(306))
				imgArtist = System.Text.Encoding.UTF8.GetString(img.GetPropertyItem(306).Value);
			else 
				if (img.PropertyIdList.Contains(36867))
				imgArtist = System.Text.Encoding.UTF8.GetString(img.GetPropertyItem(36867).Value);
			// The all-zero value is skipped; other text must match the pattern exactly, NUL
			// included, or the exception is swallowed and MinValue returned.
			if (!String.IsNullOrEmpty(imgArtist)&&imgArtist!="0000:00:00 00:00:00\0" && !String.IsNullOrEmpty(imgArtist))
			{
				try
				{
					return DateTime.ParseExact(imgArtist, "yyyy:MM:dd HH:mm:ss\0", CultureInfo.InvariantCulture);
				}
				catch{}
			}
			return DateTime.MinValue;

		}
    }
}
