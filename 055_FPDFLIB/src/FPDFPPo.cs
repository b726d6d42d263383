/*
 * Declares P/Invoke entry points into fpdfsdk.dll for page edits: getting and setting a page box
 * or the rotation, flattening a page, and importing pages between documents. All of them work on
 * raw IntPtr handles that the caller owns.
 */
using System;
using System.Runtime.InteropServices;

using FPDF_PAGE = System.IntPtr;


namespace FPDFLIB
{
    public class FPDFPPo
    {
        /// <summary>
        /// FLATTEN_FAIL and FLAT_NORMALDISPLAY are both 0, and FLATTEN_SUCCESS and FLAT_PRINT are
        /// both 1, so one number can be read as a FPDFPage_Flatten result or as its nFlag input.
        /// </summary>
        public enum FlattenFlags
        {
            FLATTEN_FAIL = 0,
            FLATTEN_SUCCESS = 1,
            FLATTEN_NOTINGTODO = 2,
            FLAT_NORMALDISPLAY = 0,
            FLAT_PRINT = 1
        }
        /// <summary>
        /// Coordinates go in left, right, bottom, top order, which is the same order
        /// FPDFPage_GetRectangle fills.
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFPage_SetRectangle(
            FPDF_PAGE page,
            int iRect,
            double left,
            double right,
            double bottom,
            double top);

        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_ImportPages(
            IntPtr dest_doc,
            IntPtr src_doc,
            string pagerange,
            int index);

        [DllImport("fpdfsdk.dll")]
        public static extern int FPDFPage_Flatten(
            FPDF_PAGE page,
            int nFlag);

        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFPage_GetRectangle(
            FPDF_PAGE page,
            int iRect,
            out double left,
            out double right,
            out double bottom,
            out double top
        );

        [DllImport("fpdfsdk.dll")]
        public static extern int FPDFPage_GetRotation(
            FPDF_PAGE page);

        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPage_SetRotation(
            FPDF_PAGE page,
            int rotate);

    }
}
