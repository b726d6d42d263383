using System;
using System.Runtime.InteropServices;

namespace FPDFLIB
{
    public class FPDFObjectEdit
    {
        /// <summary>
        /// define border styles for LinkObj
        /// </summary>
        public enum BorderStyle
        {
            BORDERSTYLE_SOLID = 0,
            BORDERSTYLE_DASHED = 1,
            BORDERSTYLE_BEVELED = 2,
            BORDERSTYLE_INSET = 3,
            BORDERSTYLE_UNDERLINE = 4,
        }

        /// <summary>
        /// Generate Link Object
        /// </summary>
        /// <param name="document">A handle to the document.</param>
        /// <param name="nsrcPageIndex"> Link Object Page Index</param>
        /// <param name="lx">Left x</param>
        /// <param name="ly">Left y</param>
        /// <param name="ux">Right x</param>
        /// <param name="uy">Right y</param>
        /// <returns>
        ///    Link Object
        /// </returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFLinkObj_NewLinkObj(IntPtr document,
              int nsrcPageIndex, double lx, double ly, double ux, double uy);

        /// <summary>
        /// Set line width
        /// </summary>
        /// <param name="link">A link objects (as returned by FPDFLinkObj_NewLinkObj).</param>
        /// <param name="width">Line width.</param>
        /// <returns>
        ///    TRUE on success.
        /// </returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFLinkObj_SetLineWidth(IntPtr link,
              double width);

        /// <summary>
        /// Generates the AP stream.
        /// </summary>
        /// <param name="document">A handle to the document.</param>
        /// <param name="link">A handle to the link object returned by 
        ///            either with FPDFLinkObj_NewLinkObj.</param>
        /// <returns>
        ///           TRUE on success.
        /// </returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFLinkObj_GenerateAP(IntPtr document,
              IntPtr link);


        /// <summary>
        /// Sets the Action to the given link.
        /// </summary>
        /// <param name="doc">A handle to the document.</param>
        /// <param name="link">A handle to the link object.</param>
        /// <param name="action">A handle to the action.</param>
        /// <returns>
        ///    TRUE on success.
        /// </returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFLinkObj_SetAction(IntPtr doc,
              IntPtr link, IntPtr action);

        /// <summary>
        /// Deletes the given link object.
        /// </summary>
        /// <param name="document">A handle to the document.</param>
        /// <param name="page">the page.</param>
        /// <param name="link">A handle to the link object.</param>
        /// <returns>
        ///    TRUE on success.
        /// </returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFLinkObj_DelLinkObj(IntPtr document,
              IntPtr page, IntPtr link);

        /// <summary>
        /// Get line width
        /// </summary>
        /// <param name="link"> A link objects (as returned by FPDFLinkObj_NewLinkObj).</param>
        /// <returns>
        ///    return line width.
        /// </returns>
        [DllImport("fpdfsdk.dll")]
        public static extern double FPDFLinkObj_GetLineWidth(IntPtr link);

        /// <summary>
        /// Gets the action associated with the link.
        /// </summary>
        /// <param name="link">Handle of opened link.</param>
        /// <returns>
        ///     A handle to the action. NULL if none.
        /// </returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFLink_GetAction(IntPtr link);

        /// <summary>
        /// Count Link in one page
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <returns>
        ///        >=0 and below 2^31-1 on success, -1 on error.
        /// </returns>
        [DllImport("fpdfsdk.dll")]
        public static extern int FPDFLinkObj_CountLink(IntPtr page);

        /// <summary>
        /// Deletes the given destination.
        /// </summary>
        /// <param name="dest">Handle to the destination..</param>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_DeleteDest(IntPtr dest);
    }
}
