/*
 * Builds PDF documents for the record identified by cIsso. A template is loaded with the
 * DevExpress rich-edit server, its bracketed placeholders are filled with the code, a description
 * queried from the database and a date, and the result is exported to PDF. A static overload
 * passes PDF bytes through unchanged and converts other bytes without filling placeholders.
 */
using ZaldeVex;
using AisDatabaseCore;
using AisLog;
using AisModuleCore;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ais7ClientModuleReportCommon.Passport
{
    class aisPasportDoc
    {


        public int cIsso { get; protected set; }



        /// <summary>
        /// Maps literal search text to its substitute. Each pair is applied by ReplaceAll to the
        /// loaded document, so the keys must match the template text exactly.
        /// </summary>
        private readonly Dictionary<string, string> replacements = new Dictionary<string, string>();
        public aisPasportDoc(int cIsso)
        {
            
            this.cIsso = cIsso;
            // The first two pairs remove the space inside `\[ ` and ` \]` in the template text.
            replacements.Add(@"\[ ", @"\[");
            replacements.Add(@" \]", @"\]");
            replacements.Add("[код]", cIsso.ToString());
            // The description is queried once here, so later database changes are not seen by this
            // instance.
            replacements.Add("[название]", aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLScalar(string.Format(@"select IssoDescr({0}) from i_isso where c_isso = {0}", cIsso)).ToString());            
            // Defaults to today in the current culture's short date format; the Date setter can
            // override it.
            replacements.Add("[дата]", DateTime.Today.ToShortDateString());

            

        }

        internal DateTime Date { set {
                // Rewrites every key containing the date word, which is only [дата] here. ToArray
                // copies the keys first, because assigning to the dictionary while enumerating
                // Keys would throw.
                foreach(var s in replacements.Keys.Where(i=>i.Contains("дата")).ToArray())            
                    replacements[s] = value.ToShortDateString();
            } }

        internal static ais7ImagePdf OpenDocument(byte[] source, string type)
        {
            // PDF input is wrapped unchanged; ToLower makes the type check case-insensitive.
            if (type.ToLower() == "pdf") return new ais7ImagePdf(source, ais7ImageType.PDF, null, false);
            else
                using (var m = new MemoryStream(source))
                {
                    try
                    {
                        using (var s = new RichEditDocumentServer())
                        {
                            s.LoadDocument(m);
                            var pdfOptions = new PdfExportOptions();
                            pdfOptions.Compressed = false;
                            pdfOptions.ImageQuality = PdfJpegImageQuality.Highest;
                            // Uncompressed output, highest JPEG quality and 900 dpi rasterization
                            // favour fidelity over file size.
                            pdfOptions.RasterizationResolution = 900;

                            using (var f = new MemoryStream())
                            {
                                s.ExportToPdf(f, pdfOptions);
                                return new ais7ImagePdf(f.ToArray(), ais7ImageType.PDF, null, true);
                            }
                        }
                    }
                    catch (Exception f)
                    {
                        // Conversion failures are logged and returned as null, whereas the
                        // instance overload rethrows.
                        aisLogger.Write(f);
                        return null;
                    }
                }
        }
        internal ais7ImagePdf OpenDocument(string fileName)
        {
            try
            {
                using (var s = new RichEditDocumentServer())
                {
                    s.LoadDocument(fileName);
                    
                    // Placeholders are replaced after loading and before export, so the PDF
                    // carries the filled values.
                    foreach (KeyValuePair<string, string> kvp in this.replacements)
                        s.Document.ReplaceAll(kvp.Key, kvp.Value, SearchOptions.None);

                    var pdfOptions = new PdfExportOptions();
                    pdfOptions.Compressed = false;
                    pdfOptions.ImageQuality = PdfJpegImageQuality.Highest;
                    pdfOptions.RasterizationResolution = 900;

                    using (var m = new MemoryStream())
                    {
                        s.ExportToPdf(m, pdfOptions);
                        return new ais7ImagePdf(m.ToArray(), ais7ImageType.PDF, null, false);
                    }
                }

            }
            catch (Exception f)
            {
                aisLogger.Write(f);
                throw f;
            }
        }
    }
}
