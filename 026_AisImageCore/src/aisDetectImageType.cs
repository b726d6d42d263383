/*
 * Identifies an image or drawing format from the leading bytes of a byte array and maps the result
 * to a short extension string through the Description attribute on aisImageType. getExt runs a
 * fixed sequence of signature tests, each starting again from offset zero, and returns on the
 * first match; getExtS and CanPackImage both build on its result. The static filter properties
 * supply file-dialog filter strings grouped as all formats, raster images and schemes.
 */
using System;
using System.IO;
using System.Linq;

namespace AisImageCore
{
    /// <summary>
    /// The upper-case and alternative names are aliases set to the value of a lower-case member, so
    /// they compare equal to it; only TIFF, DGN and cadcompas get values of their own, cadcompas
    /// being one past DGN, so its value differs from dwg even though its Description reads dwg.
    /// </summary>
    public enum aisImageType
    {
        [System.ComponentModel.Description("")]
        None,

        [System.ComponentModel.Description("pdf")]
        pdf, // формат Adobe PDF

        [System.ComponentModel.Description("jpg")]
        jpg, // растровый формат Joint Photographic Experts Group

        [System.ComponentModel.Description("bmp")]
        bmp, // растровый формат BMP

        [System.ComponentModel.Description("wmf")]
        wmf, // векторный формат Windows MetaFile

        [System.ComponentModel.Description("dwg")]
        dwg, // векторный формат AutoCAD Drawing Data

        [System.ComponentModel.Description("gif")]
        gif, // растровый формат Graphics Interchange Format

        [System.ComponentModel.Description("pcx")]
        pcx, // растровый формат PiCture eXchange

        [System.ComponentModel.Description("dxf")]
        dxf, // векторный формат Draving eXchange Format

        [System.ComponentModel.Description("png")]
        png, // растровый формат Portable Network Graphics
        [System.ComponentModel.Description("tiff")] TIFF,
        [System.ComponentModel.Description("dgn")] DGN,
        [System.ComponentModel.Description("pdf")] PDF = pdf,
        [System.ComponentModel.Description("jpg")] JPG = jpg,
        [System.ComponentModel.Description("bmp")] BMP = bmp,
        [System.ComponentModel.Description("dwg")] DWG = dwg,
        [System.ComponentModel.Description("gif")] GIF = gif,
        [System.ComponentModel.Description("dxf")] DXF = dxf,
        [System.ComponentModel.Description("png")] PNG = png,
        [System.ComponentModel.Description("pdf")] Pdf = pdf,
        [System.ComponentModel.Description("pdf")] document = pdf,
        [System.ComponentModel.Description("dwg")] cadcompas = DGN + 1,
        [System.ComponentModel.Description("jpg")] itJPEG = jpg,
    }
    public class aisDetectImageType
    {

        // Определить расширение файла переданного массива
        public static string getExtS(byte[] stream)
        {
           // Chains detection with the enum overload, so an array shorter than 10 bytes yields the
           // description of None.
           return getExtS(getExt(stream));
        }
        public static string getExtS(aisImageType imageExtI)
        {
            return AisSysUtils.aisEnum.GetEnumDescription(imageExtI);
        }
        
        public static bool CanPackImage(byte[] source)
        {
            // Only jpg, bmp and png detections return true; every other result, including gif, pcx
            // and the dxf fallback, returns false.
            switch (getExt(source))
            {
                case aisImageType.jpg:
                case aisImageType.bmp:
                case aisImageType.png:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// The first matching test wins, so a stream that satisfies several tests gets the earliest
        /// type in the sequence. Arrays of 10 bytes or more that match no signature fall through to
        /// dxf, and shorter ones return None.
        /// </summary>
        public static aisImageType getExt(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {

                // Ten bytes is the most any test reads: the JFIF test skips 6 bytes and then reads
                // 4, so 6 + 4 = 10 keeps every read inside the stream.
                if (ms == null || ms.Length < 10)
                    return aisImageType.None;

                BinaryReader br = new BinaryReader(ms);

                // проверка на векторный формат pdf 

                ms.Seek(0, SeekOrigin.Begin);

                // BinaryReader reads these four bytes little-endian, so each uint constant below
                // holds its signature bytes in reverse order.
                uint uint32 = br.ReadUInt32();

                if (uint32 == 0x46445025)
                    return aisImageType.pdf;

                // проверка на растровый формат jpg, способ первый

                ms.Seek(0, SeekOrigin.Begin);

                br.ReadBytes(6);

                // Each of the 4 bytes is converted to a char on its own, with no text encoding
                // applied.
                char[] texttype3 = br.ReadBytes(4).ToList().ConvertAll(item => Convert.ToChar(item)).ToArray();

                if (new string(texttype3) == "JFIF")
                    return aisImageType.jpg;
                
                // проверка на растровый формат jpg, способ второй

                ms.Seek(0, SeekOrigin.Begin);

                // A second JPEG test compares the first four bytes as a whole, so JPEG data that
                // the JFIF test missed can still be matched here.
                uint32 = br.ReadUInt32();

                if (uint32 == 0xE1FFD8FF)
                    return aisImageType.jpg;

                // проверка на растровый формат bmp 

                ms.Seek(0, SeekOrigin.Begin);

                System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();

                char[] texttype = ascii.GetChars(br.ReadBytes(2));

                if (new string(texttype) == "BM")
                    return aisImageType.bmp;

                // проверка на векторный формат wmf 

                ms.Seek(0, SeekOrigin.Begin);

                uint32 = br.ReadUInt32();

                if (uint32 == 0x9AC6CDD7)
                    return aisImageType.wmf;

                // проверка на векторный формат dwg 

                ms.Seek(0, SeekOrigin.Begin);

                System.Text.ASCIIEncoding ascii2 = new System.Text.ASCIIEncoding();

                char[] texttype2 = ascii2.GetChars(br.ReadBytes(2));

                if (new string(texttype2) == "AC")
                    return aisImageType.dwg;

                // проверка на растровый формат gif 

                ms.Seek(0, SeekOrigin.Begin);

                System.Text.ASCIIEncoding ascii3 = new System.Text.ASCIIEncoding();

                char[] texttype4 = ascii3.GetChars(br.ReadBytes(3));

                if (new string(texttype4) == "GIF")
                    return aisImageType.gif;

                // проверка на растровый формат pcx 

                ms.Seek(0, SeekOrigin.Begin);

                // PCX is decided by a single byte, so it sits after the multi-byte signatures;
                // only streams that matched nothing earlier reach it.
                byte uint8 = br.ReadByte();

                if (uint8 == 0x0A || uint8 == 0xCD)
                    return aisImageType.pcx;

                // проверка на растровый формат png 

                ms.Seek(0, SeekOrigin.Begin);

                uint32 = br.ReadUInt32();

                if (uint32 == 0x474E5089)
                    return aisImageType.png;

                // There is no positive test for dxf; it is the result for any stream of sufficient
                // length that matched none of the checks above.
                return aisImageType.dxf;
            }
        }

        /// <summary>
        /// Filter strings use the description|patterns form of file-dialog filters, with the
        /// patterns separated by semicolons.
        /// </summary>
        public static string FilesFilter
        {
            get
            {
                return "Поддерживаемые форматы|*.pdf;*.jpg;*.jpeg;*.bmp;*.wmf;*.dwg;*.gif;*.pcx;*.dxf";
            }
        }

        public static string ImageFilter
        {
            get
            {
                // Raster subset of the extensions listed in FilesFilter.
                return "Поддерживаемые форматы|*.jpg;*.jpeg;*.bmp;*.gif;*.pcx";
            }
        }

        public static string SxemaFilter
        {
            get
            {
                // PDF and vector subset of the extensions listed in FilesFilter.
                return "Поддерживаемые форматы|*.pdf;*.wmf;*.dwg;*.dxf";
            }
        }


    }
}
