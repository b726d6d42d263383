/*
 * Declares P/Invoke entry points into the PDFium library fpdfsdk.dll for loading a document from
 * memory or from a path, counting and loading pages, reading page sizes, rendering a page onto a
 * device context, and saving a copy. Each call returns a handle as an IntPtr, and that handle is
 * passed back into the later page, render and save calls. A document handle therefore has to be
 * obtained before any page call.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace ZaldeVex
{   
    static class Pdfium
    {
        [FlagsAttribute]
        public enum FPDF_SAVE_FLAGS
        {
            FPDF_INCREMENTAL = 1,
            FPDF_NO_INCREMENTAL = 2,
            FPDF_REMOVE_SECURITY = 3,
        };

        [DllImport("fpdfsdk.dll")]
        public static extern void FPDF_AddRef();
        [DllImport("fpdfsdk.dll", CharSet = CharSet.Ansi)]
        public static extern IntPtr FPDF_LoadMemDocument(
            SafeHandle data_buf, /*unsigned char* */
            int size,
            string password
            );
        /// <summary>
        /// This overload takes a managed byte array, which is marshalled for the duration of the
        /// call; size is its length in bytes.
        /// </summary>
        [DllImport("fpdfsdk.dll", CharSet = CharSet.Ansi)]
        public static extern IntPtr FPDF_LoadMemDocument(
            byte[] data_buf, /*unsigned char* */
            int size,
            string password
            );

        [DllImport("fpdfsdk.dll", CharSet = CharSet.Ansi)]
        public static extern IntPtr FPDF_LoadDocument(
            string file_path, /*FPDF_STRING*/
            string password
            );

        [DllImport("fpdfsdk.dll")]
        public static extern int FPDF_GetPageCount(IntPtr document);

        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDF_LoadPage(IntPtr document, int page_index);

        [DllImport("fpdfsdk.dll")]
        public static extern int FPDF_GetPageSizeByIndex(IntPtr document, int page_index, out double width, out double height);
        [DllImport("fpdfsdk.dll")]
        public static extern double FPDF_GetPageWidth(IntPtr page);
        [DllImport("fpdfsdk.dll")]
        public static extern double FPDF_GetPageHeight(IntPtr page);

        /// <summary>
        /// Draws the page onto the given device context, inside the rectangle set by start and size
        /// in device pixels.
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDF_RenderPage(IntPtr dc, IntPtr page, int start_x, int start_y, int size_x, int size_y, int rotate, int flags);

        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_SaveAsCopy(IntPtr document, Stream pFileWrite, int flags);

        /// <summary>
        /// The writer object is marshalled as a pointer to its fields, and the flag as a 32-bit
        /// integer.
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_SaveAsCopy(
            IntPtr doc,
            [MarshalAs(UnmanagedType.LPStruct)] FPDF_FILEWRITE writer,
            [MarshalAs(UnmanagedType.I4)] FPDF_SAVE_FLAGS flag
            );

        /// <summary>
        /// Sequential layout keeps the field order version, WriteBlock, stream, so the native side
        /// reads them at matching offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class FPDF_FILEWRITE
        {
            public int version;
            public IntPtr WriteBlock;
            public IntPtr stream;
            public FPDF_FILEWRITE() { }
        }
    }
}
