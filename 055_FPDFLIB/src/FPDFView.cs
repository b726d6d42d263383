/*
 * Declares P/Invoke entry points into fpdfsdk.dll for opening documents and pages, rendering to a
 * device context or a native bitmap, mapping coordinates, and walking bookmarks, links, actions
 * and destinations, plus two GDI calls for bitmap bytes. Handles are bare IntPtrs: a document
 * handle feeds FPDF_LoadPage and the bookmark calls, and pages and documents are released with
 * FPDF_ClosePage and FPDF_CloseDocument. A device point can go through FPDF_DeviceToPage to
 * FPDFLink_GetLinkAtPoint, and then through FPDFLink_GetAction, FPDFAction_GetDest and
 * FPDFDest_GetPageIndex.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

using FPDF_DOCUMENT = System.IntPtr;
using FPDF_PAGE = System.IntPtr;
using FPDF_BITMAP = System.IntPtr;


namespace FPDFLIB
{
    public class FPDFView
    {
        /// <summary>
        /// The values are separate bits combined with OR, so FPDF_ANNOT | FPDF_LCD_TEXT gives 0x03.
        /// FPDF_RenderPageBitmap takes this enum, while FPDF_RenderPage takes a plain int and needs
        /// a cast.
        /// </summary>
        public enum PageRenderingFlags
        {
            // Set if annotations are to be rendered.
            FPDF_ANNOT = 0x01,
            // Set if using text rendering optimized for LCD display.
            FPDF_LCD_TEXT = 0x02,
            // Don't use the GDI+ path.
            FPDF_NO_GDIPLUS = 0x04,
            FPDF_GRAYSCALE = 0x08,
            FPDF_DEBUG_INFO = 0x80,
            FPDF_NO_CATCH = 0x100,
        };

        /// <summary>
        /// BOLDITALIC is ITALIC | BOLD (1 | 2 = 3), so the uint from FPDFBookmark_GetFontStyle can
        /// be tested bit by bit.
        /// </summary>
        public enum FontStyles
        {
            PDFBOOKMARK_NORMAL = 0x0,
            PDFBOOKMARK_ITALIC = 0x1,
            PDFBOOKMARK_BOLD = 0x2,
            PDFBOOKMARK_BOLDITALIC = 0x3
        };

        /// <summary>
        /// This is passed as the third argument of FPDFBitmap_Create, which is named alpha, to pick
        /// the pixel layout; BGRA uses four bytes per pixel.
        /// </summary>
        public enum DIBFormats
        {
            FPDFBitmap_Gray = 1,
            FPDFBitmap_BGR = 2,
            FPDFBitmap_BGRx = 3,
            FPDFBitmap_BGRA = 4
        };

        [DllImport("fpdfsdk.dll")]
        public static extern void FPDF_InitLibrary(IntPtr hInstance);

        [DllImport("fpdfsdk.dll")]
        public static extern void FPDF_DestroyLibrary();

        [DllImport("fpdfsdk.dll")]
        public static extern void FPDF_UnlockDLL(string license_id, string unlock_code);

        /// <summary>
        /// Both strings marshal as ANSI char pointers under the DllImport default, and the returned
        /// handle is the pdf_doc that the other document calls take.
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDF_LoadDocument(string file_path, string password);

        [DllImport("fpdfsdk.dll")]
        public static extern int FPDF_GetPageCount(IntPtr pdf_doc);

        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDF_LoadPage(IntPtr pdf_doc, int page_index);

        [DllImport("fpdfsdk.dll")]
        public static extern double FPDF_GetPageWidth(IntPtr pdf_page);

        [DllImport("fpdfsdk.dll")]
        public static extern double FPDF_GetPageHeight(IntPtr pdf_page);

        /// <summary>
        /// FPDF_DeviceToPage and FPDF_PageToDevice take the same six viewport arguments as this
        /// call, so passing the values used for a render maps points onto what was drawn.
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDF_RenderPage(
          IntPtr hdc,
          IntPtr pdf_page,
          int start_x,
          int start_y,
          int size_x,
          int size_y,
            int rotate,
            int flags);

        [DllImport("fpdfsdk.dll")]
        public static extern int FPDF_ClosePage(IntPtr pdf_page);

        [DllImport("fpdfsdk.dll")]
        public static extern int FPDF_CloseDocument(IntPtr pdf_doc);

        /// <summary>
        /// page_x and page_y are ref doubles that receive the result, in the form
        /// FPDFLink_GetLinkAtPoint takes for its x and y.
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDF_DeviceToPage(
            IntPtr page,
            int start_x,
            int start_y,
            int size_x,
            int size_y,
            int rotate,
            int device_x,
            int device_y,
            ref double page_x,
            ref double page_y);

        [DllImport("fpdfsdk.dll")]
        public static extern void FPDF_PageToDevice(
            IntPtr page,
            int start_x,
            int start_y,
            int size_x,
            int size_y,
            int rotate,
            double page_x,
            double page_y,
            ref int device_x,
            ref int device_y);

        [DllImport("fpdfsdk.dll")]
        public static extern void FPDF_RenderPageBitmap(
            IntPtr bitmap,
            IntPtr page,
            int start_x,
            int start_y,
            int size_x,
            int size_y,
            int rotate,
            PageRenderingFlags flags);

        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFBitmap_Destroy(IntPtr bitmap);

        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFBitmap_Create(int width, int height, DIBFormats alpha);

        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFBitmap_FillRect(
            IntPtr bitmap,
            int left,
            int top,
            int width,
            int height,
            int red,
            int green,
            int blue,
            int alpha);

        /// <summary>
        /// The stride is the byte length of one row and can exceed width times bytes per pixel, so
        /// pixel (x, y) sits at buffer + y * stride + x * bytesPerPixel.
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern int FPDFBitmap_GetStride(IntPtr bitmap);

        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFBitmap_GetBuffer(IntPtr bitmap);

        /// <summary>
        /// size counts the bytes to copy; for a bitmap with stride 400 and height 300 that is 400 *
        /// 300 = 120000.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern int SetBitmapBits(IntPtr hbitmap, uint size, IntPtr buffer);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int width, int height);


        //edit func
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDF_CreateNewDocument();

        //bookmark func
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFBookmark_GetFirstChild(
                    FPDF_DOCUMENT pdf_doc,
                    IntPtr bookmark);
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFBookmark_GetNextSibling(
                    FPDF_DOCUMENT pdf_doc,
                    IntPtr bookmark);

        /// <summary>
        /// buffer marshals as a pointer to the first byte of the array, so buflen must not exceed
        /// buffer.Length or native code may write past its end.
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern uint FPDFBookmark_GetTitle(
                    IntPtr bookmark,
                    byte[] buffer,
                    uint buflen);

        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFBookmark_GetDest(
                    FPDF_DOCUMENT pdf_doc,
                    IntPtr bookmark);

        [DllImport("fpdfsdk.dll")]
        public static extern uint FPDFDest_GetPageIndex(IntPtr document, IntPtr dest);

        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFBookmark_Find(IntPtr document, byte[] title);

        /// <summary>
        /// titlename marshals as an ANSI string, unlike the byte arrays that GetTitle and Find use.
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFBookmark_AddBookmarkA(IntPtr document, 
            IntPtr parent, 
            IntPtr InsterAfter, 
            string titlename);

        [DllImport("fpdfsdk.dll")]
        public static extern uint FPDFBookmark_GetColorRef(
                    IntPtr   bookmark);
 
        [DllImport("fpdfsdk.dll")]
        public static extern uint FPDFBookmark_GetFontStyle(
                    IntPtr bookmark);

        [DllImport("fpdfsdk.dll")]
        public static extern uint FPDFAction_GetType(IntPtr action);

        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFBookmark_GetAction(
                    IntPtr bookmark);
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFAction_GetDest(IntPtr document, IntPtr action);

        [DllImport("fpdfsdk.dll")]
        public static extern uint FPDFDest_GetZoomMode(IntPtr dest);

        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFLink_GetLinkAtPoint(IntPtr page, double x, double y);

        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFLink_GetAction(IntPtr link);

        /// <summary>
        /// tag is an ANSI string that names the entry, and the text comes back as raw bytes in
        /// buffer, with buflen as its length.
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern uint FPDF_GetMetaText(IntPtr doc, string tag, byte[] buffer, uint buflen);

        [DllImport("fpdfsdk.dll")]
        public static extern int FPDF_GetPageSizeByIndex(IntPtr document, int page_index, ref double width, ref double height);
    }
}
