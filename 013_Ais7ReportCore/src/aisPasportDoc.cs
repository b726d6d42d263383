/*
 * Turns documents linked to an ISSO into PDF. The instance builds placeholder replacements from
 * the ISSO code, a name from a database query and today's date, applies them to a loaded file, and
 * exports the result. The static overload passes PDF bytes through and converts other formats
 * without replacements. The Date setter rewrites every placeholder whose key contains "дата".
 */
using System;
using System.IO;
using System.Linq;
using ZaldeVex;
using AisDatabaseCore;
using AisImageCore;
using AisLog;
using AisModuleCore;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;
using System.Collections.Generic;

namespace Ais7ReportCore
{
    /// <summary>
    /// Документ, который связан с ИССО
    /// </summary>
    public class aisPasportDoc
    {
        /// <summary>
        /// The ISSO code passed to the constructor, also used for the "[код]" replacement.
        /// </summary>
        public int cIsso { get; protected set; }
        /// <summary>
        /// Write-only. It overwrites the value of each key containing "дата", which here is
        /// "[дата]", with the short date string of the current culture.
        /// </summary>
        public DateTime Date 
        {
            set
            {
                foreach (var r in replacements.Keys.Where(i => i.Contains("дата")).ToArray())
                    replacements[r] = value.ToShortDateString();
            }
        }
        
        /// <summary>
        /// Maps the literal text to search for to its replacement, and is applied in enumeration
        /// order by the instance OpenDocument.
        /// </summary>
        Dictionary<String, String> replacements = new Dictionary<string, string>();

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="cIsso"></param>
        public aisPasportDoc(Int32 cIsso)
        {
            this.cIsso = cIsso;

            // Collapse a space just inside brackets. When they are applied before the placeholder
            // entries, "[ код ]" becomes "[код]" and can then match.
            replacements.Add(@"[ ", @"[");
            replacements.Add(@" ]", @"]");
            replacements.Add(@"[код]", cIsso.ToString());
            // The name is the scalar result of the IssoDescr query for this code. A null result
            // would throw on ToString.
            replacements.Add(@"[название]", AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(String.Format("select IssoDescr({0}) from i_isso where c_isso = {0}", cIsso)).ToString());
            replacements.Add(@"[дата]", DateTime.Today.ToShortDateString());
        }

        /// <summary>
        /// Открывает документ
        /// </summary>
        public static ais7ImagePdf OpenDocument(byte[] source, string type)
        {
            // A "pdf" type in any letter case is wrapped as is, without conversion.
            if (type.ToLower() == "pdf")
                return new ais7ImagePdf(source, aisImageType.Pdf, null, false);

            using (MemoryStream ms = new MemoryStream(source))
            {
                try
                {
                    // The format is detected from the stream contents when the document is loaded.
                    using (RichEditDocumentServer wordProcessor = new RichEditDocumentServer())
                    {
                        wordProcessor.LoadDocument(ms);

                        // Uncompressed output, highest JPEG quality and a rasterization resolution
                        // of 900 dpi.
                        PdfExportOptions op = new PdfExportOptions
                        {
                            Compressed = false,
                            ImageQuality = PdfJpegImageQuality.Highest,
                            RasterizationResolution = 900
                        };

                        using (MemoryStream result = new MemoryStream())
                        {
                            wordProcessor.ExportToPdf(result, op);
                            return new ais7ImagePdf(result.ToArray(), aisImageType.Pdf, null, true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Conversion errors are logged and return null, so callers must handle a null
                    // result.
                    aisLogger.Write(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Loads the file, replaces each placeholder text in the document, and exports to PDF with
        /// the same options as the static overload. Errors are logged and rethrown.
        /// </summary>
        public ais7ImagePdf OpenDocument(string fileName)
        {
            try
            {
                using (RichEditDocumentServer wordProcessor = new RichEditDocumentServer())
                {
                    wordProcessor.LoadDocument(fileName);

                    foreach (var rep in replacements)
                        wordProcessor.Document.ReplaceAll(rep.Key, rep.Value, DevExpress.XtraRichEdit.API.Native.SearchOptions.None);    

                    PdfExportOptions op = new PdfExportOptions
                    {
                        Compressed = false,
                        ImageQuality = PdfJpegImageQuality.Highest,
                        RasterizationResolution = 900
                    };

                    using (MemoryStream result = new MemoryStream())
                    {
                        wordProcessor.ExportToPdf(result, op);
                        return new ais7ImagePdf(result.ToArray(), aisImageType.Pdf, null, false);
                    }
                }
            }
            catch (Exception ex)
            {
                aisLogger.Write(ex);
                throw ex;
            }
        }

    } // end of class aisPasportDoc
}
