using System;
using System.Runtime.InteropServices;

namespace FPDFLIB
{
    public class FPDFEditBase
    {
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_VIEWERREF_SetUIA(IntPtr doc, string tag, bool value);
        [DllImport("fpdfsdk.dll", CharSet = CharSet.Unicode)]
        public static extern bool FPDF_VIEWERREF_SetUIW(IntPtr doc, string tag, bool value);
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_VIEWERREF_SetPrintPageRange(IntPtr doc, int vform, int vto);
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_VIEWERREF_SetNumCoipes(IntPtr doc, int value);
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_VIEWERREF_SetPrintClip(IntPtr doc, int nRectType);
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_VIEWERREF_ViewArea(IntPtr doc, int nRectType);
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_VIEWERREF_PrintScalingA(IntPtr doc, string value);
        [DllImport("fpdfsdk.dll", CharSet = CharSet.Unicode)]
        public static extern bool FPDF_VIEWERREF_PrintScalingW(IntPtr doc, string value);
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_VIEWERREF_SetPrintArea(IntPtr doc, int nRectType);
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_VIEWERREF_PrintViewClip(IntPtr doc, int nRectType);
        /// <summary>
        /// 新增书签
        /// </summary>
        [DllImport("fpdfsdk.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FPDFBookmark_AddBookmarkW(IntPtr document, IntPtr parent, IntPtr InsterAfter, string titlename);

        /// <summary>
        /// 新增书签
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFBookmark_AddBookmarkA(IntPtr document, IntPtr parent, IntPtr InsterAfter, string titlename);

        /// <summary>
        /// 保存文档
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_SaveAsFile(IntPtr document, string file_name,
          uint permissions, string UserPwd,
          uint nUserPwdLen, string OwnerPwd,
          uint nOwnerPwdLen);

        /// <summary>
        /// 创建目的地，用于设置跳转位置   mode为fpdfview.h中ZoomMode之一
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDF_CreateDest(int mode);

        /// <summary>
        /// 设置目标XYZ模式
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFDest_SetZoomMode(IntPtr dest, int mode);

        /// <summary>
        /// 设置dest的xyz参数
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFDest_SetXYZParam(IntPtr dest, double x, double y, double z);

        /// <summary>
        /// 创建action  PDFACTION_GOTO
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDF_CreateAction(IntPtr document, int actionotype);

        /// <summary>
        /// 设置目的地页面号
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFDest_SetPageIndex(IntPtr document, IntPtr dest, int page_index);

        /// <summary>
        /// 设置跳转，用于书签
        /// </summary>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFAction_SetDest(IntPtr action, IntPtr dest);
        /// <summary>
        /// 设置书签的动作，若动作为空则跳转到此书签，否则执行动作
        /// </summary>
        /// <param name="bookmark">书签</param>
        /// <param name="action">动作</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFBookmark_SetAction(IntPtr bookmark, IntPtr action);
        /// <summary>
        /// 删除Dest动作
        /// </summary>
        /// <param name="dest"></param>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_DeleteDest(IntPtr dest);
        /// <summary>
        /// 设置文件路径  目前只支持File操作
        /// </summary>
        /// <param name="action">文件操作</param>
        /// <param name="pFilePath">文件路径</param>
        /// <param name="bURL">是否为URL</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFAction_SetFilePathA(IntPtr action, string pFilePath, bool bURL);
        /// <summary>
        /// 设置文件路径  目前只支持File操作
        /// </summary>
        /// <param name="action">文件操作</param>
        /// <param name="pFilePath">文件路径</param>
        /// <param name="bURL">是否为URL</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFAction_SetFilePathW(IntPtr action, byte[] pFilePath, bool bURL);
        /// <summary>
        /// 设置URI路径
        /// </summary>
        /// <param name="action">文件操作</param>
        /// <param name="csURI">URL路径</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFAction_SetURI(IntPtr action, string csURI);
        /// <summary>
        /// 删除设置书签
        /// </summary>
        /// <param name="document">文档句柄</param>
        /// <param name="bookmark">书签信息</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFBookmark_DeleteBookmark(IntPtr document, IntPtr bookmark);
        /// <summary>
        /// 设置颜色
        /// </summary>
        /// <param name="document">文档句柄</param>
        /// <param name="color">颜色</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFBookmark_SetColorRef(IntPtr document, uint color);
        /// <summary>
        /// 获取书签颜色值
        /// </summary>
        /// <param name="bookmark">书签信息</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern uint FPDFBookmark_GetColorRef(IntPtr bookmark);
        /// <summary>
        /// 设置书签的风格
        /// </summary>
        /// <param name="bookmark">书签信息</param>
        /// <param name="fontstyle">风格</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFBookmark_SetFontStyle(IntPtr bookmark, uint fontstyle);

        /// <summary>
        /// 获取URL path
        /// </summary>
        /// <param name="document">文档信息</param>
        /// <param name="action">action</param>
        /// <param name="buffers">获取的buffer</param>
        /// <param name="buflen">buffer长度</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern uint FPDFAction_GetURI(IntPtr document, IntPtr action,
           [Out] byte[] buffers, uint buflen);

        [DllImport("fpdfsdk.dll")]
        public static extern uint FPDFAction_GetFilePath(IntPtr action,
            [Out] byte[] buffers, uint buflen);

        /// <summary>
        /// 设置一个书签的标题名称
        /// </summary>
        /// <param name="bookmark">书签信息</param>
        /// <param name="titlename">标题名称</param>
        /// <returns>是否设置成功</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFBookmark_SetTitleA(IntPtr bookmark, string titlename);

        /// <summary>
        /// Set meta-data of document.
        /// </summary>
        /// <param name="doc">Handle to document</param>
        /// <param name="tag">Name of tag</param>
        /// <param name="value">String value of tag</param>
        /// <returns>true Set success</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_SetMetaTextA(IntPtr doc, string tag, string value);

        /// <summary>
        /// Save the change after editing the PDF to a file.
        /// </summary>
        /// <param name="document">Handle to the document. Returned by</param>
        /// <param name="pFileWrite">A pointer to a custom file write structure.</param>
        /// <param name="permissions">for saving and reading + Identical to permission in FPDF_SaveAsCopy.</param>
        /// <param name="UserPwd">User can open the PDF Password.</param>
        /// <param name="nUserPwdLen">Length of user password.</param>
        /// <param name="OwnerPwd">Administrator can open the PDF Password.</param>
        /// <param name="nOwnerPwdLen">Length of OwnerPwd in bytes, including the null wide char (2 bytes).</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool FPDF_SaveDocument(IntPtr document, ref FPDF_FILEWRITE pFileWrite,
            uint permissions, string UserPwd, int nUserPwdLen, string OwnerPwd, int nOwnerPwdLen, uint flags);

        /// <summary>
        /// Save a copy of the edited PDF document.
        /// </summary>
        /// <param name="document">Handle to the document.</param>
        /// <param name="pFileWrite">A pointer to a custom file write structure. File-based structure recommended. Buffer-based structure is provided for backwards compatibility.</param>
        /// <param name="flags">Flags (used in later versions of the library).</param>
        /// <returns>true when succeed,otherness false.</returns>
        [DllImport("fpdfsdk.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool FPDF_SaveAsCopy(IntPtr document, ref FPDF_FILEWRITE pFileWrite, uint flags);

        /// <summary>
        /// Get the Value of a Boolean Entry or Name Entry in the viewer preference dictionary.
        /// </summary>
        /// <param name="doc">Handle to document.</param>
        /// <param name="tag">
        /// Tag of the viewer preference key. If the tag starts with "Print.", the prefix is removed before searching the key.
        ///  If the tag is “ViewArea”, “ViewClip”, “PrintArea” or “PrintClip”, the function will check the corresponding entry in the viewer preferences ignoring whether it begins with “Print.” or not. 
        ///  Otherness the function will return default value false.
        /// </param>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_VIEWERREF_GetUIA(IntPtr doc, string tag);

        /// <summary>
        /// Get the Page Ranges entry in the viewer preference dictionary.
        /// If pages are set in the dictionary, value of from and to are greater than 0. 
        /// If the entry is not found or the values are invalid, value of from and to is 0. 
        /// </summary>
        /// <param name="doc">Handle to document.</param>
        /// <param name="from">range start index.</param>
        /// <param name="to">range ended index.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDF_VIEWERREF_GetPrintPageRange(IntPtr doc, ref int from, ref int to);

        /// <summary>
        /// Get the NumCopies entry in the viewer preference dictionary.
        /// </summary>
        /// <param name="doc"> Handle to document.</param>
        /// <returns>The number of copies.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern int FPDF_VIEWERREF_GetNumCoipes(IntPtr doc);
        /// <summary>
        /// Get the PrintClip entry in the viewer preference dictionary.
        /// </summary>
        /// <param name="doc">Handle to document.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern int FPDF_VIEWERREF_GetPrintClip(IntPtr doc);
        /// <summary>
        /// Get the PrintArea entry in the viewer preference dictionary.
        /// </summary>
        /// <param name="doc">Handle to document.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern int FPDF_VIEWERREF_GetPrintArea(IntPtr doc);
        /// <summary>
        /// Create an empty new PDF document.
        /// </summary>
        /// <returns>Returned handle to the new document.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDF_CreateNewDocument();

        /// <summary>
        /// Save the edited PDF to a file.
        /// </summary>
        /// <param name="document">Handle to the document. Returned by</param>
        /// <param name="file_name">Name of the file to write.</param>
        /// <param name="permissions">for saving and reading + Identical to permission in FPDF_SaveAsCopy.</param>
        /// <param name="UserPwd">User can open the PDF Password.</param>
        /// <param name="nUserPwdLen">Length of user password.</param>
        /// <param name="OwnerPwd">Administrator can open the PDF Password.</param>
        /// <param name="nOwnerPwdLen">Length of OwnerPwd in bytes, including the null wide char (2 bytes).</param>
        /// <returns></returns>
        public static bool FPDF_SaveAsFile(IntPtr document, string file_name,
            IntPtr permissions, IntPtr UserPwd, Int64 nUserPwdLen, IntPtr OwnerPwd, Int64 nOwnerPwdLen)
        {
            return FPDF_SaveAsFileNative(document, file_name, permissions, UserPwd,
                (Int32)nUserPwdLen, OwnerPwd, (Int32)nOwnerPwdLen);
        }

        [DllImport("fpdfsdk.dll", EntryPoint = "FPDF_SaveAsFile")]
        private static extern bool FPDF_SaveAsFileNative(IntPtr document, string file_name,
            IntPtr permissions, IntPtr UserPwd, Int32 nUserPwdLen, IntPtr OwnerPwd, Int32 nOwnerPwdLen);

        /// <summary>
        /// Create a new page.
        /// </summary>
        /// <param name="document">Handle to document. Returned by FPDF_CreateNewDocument.</param>
        /// <param name="page_index">The page index at which to create the new page.</param>
        /// <param name="width">The page width in points.</param>
        /// <param name="height">The page height in points.</param>
        /// <returns>Returned handle to the new page. </returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFPage_New(IntPtr document, Int32 page_index,
            Double width, Double height);

        /// <summary>
        /// Delete an existing page.
        /// </summary>
        /// <param name="document">Handle to document.</param>
        /// <param name="page_index">Delete an existing page.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPage_Delete(IntPtr document, Int32 page_index);

        /// <summary>
        /// Set the rectangle for the page.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <param name="iRect">show official document enumeration</param>
        /// <param name="left">left of rect.</param>
        /// <param name="right">right of rect.</param>
        /// <param name="bottom">bottom of rect.</param>
        /// <param name="top">top of rect.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFPage_SetRectangle(Int32 page, Int32 iRect, Double left,
            Double right, Double bottom, Double top);

        /// <summary>
        /// Get the rotation of the page.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <returns>Number of page rotation. 0 = 0, 1 = 90, 2 = 180, 3 = 270.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFPage_GetRotation(Int32 page);

        /// <summary>
        /// Set the rotation for the page.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <param name="rotate">The rotation of the page. 0 = 0, 1 = 90, 2 = 180, 3 = 270.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPage_SetRotation(Int32 page, Int32 rotate);

        /// <summary>
        /// Insert an object in the page.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <param name="page_obj">Handle to the page object.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPage_InsertObject(Int32 page, IntPtr page_obj);

        /// <summary>
        /// Remove a page object from the page.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <param name="index">Index to the page object.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPage_DeleteObject(Int32 page, Int32 index);

        /// <summary>
        /// Get number of page objects inside the page.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <returns>Number of page objects inside the page.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFPage_CountObject(Int32 page);

        /// <summary>
        /// Get page object by index.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <param name="index">Index to the page object.</param>
        /// <returns>Handle to the page object.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFPage_GetObject(Int32 page, Int32 index);

        /// <summary>
        /// Find the index of page object in specified page.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <param name="page_obj">Handle to the page object.</param>
        /// <returns>The index of page object in page.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFPage_GetPageObjectIndex(Int32 page, IntPtr page_obj);

        /// <summary>
        /// Generate page content.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <returns>False for failure, True for success.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFPage_Generate(IntPtr page);

        /// <summary>
        /// Transform (scale, rotate, shear, move) the page obj.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="a">The coefficient "a" of the matrix.</param>
        /// <param name="b">The coefficient "b" of the matrix.</param>
        /// <param name="c">The coefficient "c" of the matrix.</param>
        /// <param name="d">The coefficient "d" of the matrix.</param>
        /// <param name="e">The coefficient "e" of the matrix.</param>
        /// <param name="f">The coefficient "f" of the matrix.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_Transform(IntPtr page_object, Double a, Double b,
            Double c, Double d, Double e, Double f);

        /// <summary>
        /// Create a copy of page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <returns>Return the handle to page object copied.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFPageObj_Clone(IntPtr page_object);

        /// <summary>
        /// Destroy a page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_Free(IntPtr page_object);

        /// <summary>
        /// Get type of page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <returns>Type of the page object, one of PageObj.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern PageObj FPDFPageObj_GetType(IntPtr page_object);

        /// <summary>
        /// Get the bounding box of the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="left">Pointer to a left value.</param>
        /// <param name="bottom">Pointer to a bottom value.</param>
        /// <param name="right">Pointer to a right value.</param>
        /// <param name="top">Pointer to a top value.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_GetBBox(IntPtr page_object, IntPtr left, IntPtr bottom,
            IntPtr right, IntPtr top);

        /// <summary>
        /// Get number of page clip paths attached to the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <returns>The number of clip path. 0 means no clip path attached.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFPageObj_GetClipCount(IntPtr page_object);

        /// <summary>
        /// Get a clip path attached to the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="index">Index of a clip path.</param>
        /// <returns>Handle to the path.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFPageObj_GetClip(IntPtr page_object, Int32 index);

        /// <summary>
        /// Add a clip path to the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="path">Handle to the path.</param>
        /// <param name="type">Fill type to be FPDF_FILL.</param>
        /// <returns>True means setting succeeds, false means fails.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFPageObj_AddClip(IntPtr page_object, IntPtr path, FillModeTypes type);

        /// <summary>
        /// Append all sub-paths of source to destination path.
        /// </summary>
        /// <param name="page_object">Path object to receive sub-paths from source.</param>
        /// <param name="path">Path object whose sub-paths append to destination.</param>
        /// <returns>True means appending operation succeed... Source was not modified, nor do sub-paths in destination reference source's sub-paths.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFPageObj_AppendPathToClip(IntPtr page_object, IntPtr path);

        /// <summary>
        /// Remove page object clip path.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="index">Index of a clip path.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_RemoveClip(IntPtr page_object, Int32 index);

        /// <summary>
        /// Get RGB value of fill color for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <returns>UInt32 value containing RGB and Alpha fill color.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern UInt32 FPDFPageObj_GetFillColor(IntPtr page_object);

        /// <summary>
        /// Set RGB value of fill color for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="argb">UInt32 value containing RGB and Alpha of fill color. For example: Alpha:FF0000FF == Red, including Alpha == FFFF0000</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_SetFillColor(IntPtr page_object, UInt32 argb);

        /// <summary>
        /// Get RGB value of outline color for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <returns>UInt32 value containing RGB and Alpha outline color.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern UInt32 FPDFPageObj_GetStrokeColor(IntPtr page_object);

        /// <summary>
        /// Set RGB value of outline color for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="argb">UInt32 value containing RGB and Alpha of outline color. For example: Alpha:FF0000FF == Red, including Alpha == FFFF0000</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_SetStrokeColor(IntPtr page_object, UInt32 argb);

        /// <summary>
        /// Get Line width for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <returns>Double value containing line width.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Double FPDFPageObj_GetLineWidth(IntPtr page_object);

        /// <summary>
        /// Set Line width for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="width">Double value containing line width.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_SetLineWidth(IntPtr page_object, Double width);

        /// <summary>
        /// Get Line cap style for the page object 
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <returns>Line cap style. For more information, please see fpdf_edit.h file, enumeration FPDF_LINECAP. </returns>
        [DllImport("fpdfsdk.dll")]
        public static extern LineCapStyle FPDFPageObj_GetLineCapStyle(IntPtr page_object);

        /// <summary>
        /// Set Line cap style for the page object 
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="style">Line cap style. For more information, please see fpdf_edit.h file, enumeration FPDF_LINECAP. </param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_SetLineCapStyle(IntPtr page_object, int style);

        /// <summary>
        /// Get Line join style for the page object 
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <returns>Line join style. For more information, please see fpdf_edit.h file, enumeration FPDF_LINEJOIN. </returns>
        [DllImport("fpdfsdk.dll")]
        public static extern LineJoinStyle FPDFPageObj_GetLineJoinStyle(IntPtr page_object);

        /// <summary>
        /// Set Line join style for the page object 
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="style">Line join style. For more information, please see fpdf_edit.h file, enumeration FPDF_LINEJOIN. </param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_SetLineJoinStyle(IntPtr page_object, int style);

        /// <summary>
        /// Get Miter limit for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <returns>Double value containing miter limit.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Double FPDFPageObj_GetMiterLimit(IntPtr page_object);

        /// <summary>
        /// Set Miter limit for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="miter_limit">Double value containing miter limit.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_SetMiterLimit(IntPtr page_object, Double miter_limit);

        /// <summary>
        /// Get number of dash pattern's array for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <returns>Int32 value containing number of dash pattern's array.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFPageObj_GetDashCount(IntPtr page_object);

        /// <summary>
        /// Set number of dash pattern's array for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="count">Int32 value containing number of dash pattern's array.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_SetDashCount(IntPtr page_object, Int32 count);

        /// <summary>
        /// Get dash pattern's array for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="index">Index of dash pattern's array.</param>
        /// <returns>Double value containing part of dash pattern's array.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Double FPDFPageObj_GetDashArray(IntPtr page_object, Int32 index);

        /// <summary>
        /// Set dash pattern's array for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="index">Index of dash pattern's array.</param>
        /// <param name="dash_value">Double value containing part of dash pattern's array.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_SetDashArray(IntPtr page_object, Int32 index, 
            Double dash_value);

        /// <summary>
        /// Get dash pattern's phase for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <returns>Double value containing phase of dash pattern's array for the page object.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Double FPDFPageObj_GetDashPhase(IntPtr page_object);

        /// <summary>
        /// Set dash pattern's phase for the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="phase_value">Double value containing phase of dash pattern's array for the page object.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_SetDashPhase(IntPtr page_object, Double phase_value);

        /// <summary>
        /// Create a new empty text object.
        /// </summary>
        /// <returns>Retutns a handle to a new text object. Returned by this method to be set font then inserted to the page or form object via FPDFPage_InsertObject() or FPDFFormObj_InsertObject() method. The handle will be freed by calling the FPDFPageObj_Release method.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFPageObj_NewTextObj();
        /// <summary>
        /// Create a new empty text object.
        /// </summary>
        /// <param name="text">Sequence of Unicode characters (UTF-16LE) to show on page.</param>
        /// <param name="nwSize">Size of text param.</param>
        /// <param name="font">Font of the text.</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFPageObj_NewTextObjEx(byte[] text, int nwSize, IntPtr font);

        /// <summary>
        /// Get font of a text page object.
        /// </summary>
        /// <param name="text_object">Handle to a text page object.</param>
        /// <returns>A handle to the font object to which the text page object is set. NULL on failure.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFTextObj_GetFont(IntPtr text_object);

        /// <summary>
        /// Set font of a text page object.
        /// </summary>
        /// <param name="text_object">A handle to a text page object.</param>
        /// <param name="font">A handle to the font object. This font will be set to the text page object.</param>
        /// <param name="font_size">Text font size.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFTextObj_SetFont(IntPtr text_object, IntPtr font, Double font_size);

        /// <summary>
        /// Get font size of a text page object.
        /// </summary>
        /// <param name="text_object">Handle to a text page object.</param>
        /// <returns>The font size of the text page object.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Double FPDFTextObj_GetFontSize(IntPtr text_object);

        /// <summary>
        /// Get matrix of a text page object.
        /// </summary>
        /// <param name="text_object">A handle to a text page object.</param>
        /// <param name="a">Matrix value a.</param>
        /// <param name="b">Matrix value b.</param>
        /// <param name="c">Matrix value c.</param>
        /// <param name="d">Matrix value d.</param>
        /// <param name="e">Matrix value e.</param>
        /// <param name="f">Matrix value f.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFTextObj_GetMatrix(IntPtr text_object, 
            ref Double a, ref Double b, ref Double c, ref Double d, ref Double e, ref Double f);

        /// <summary>
        /// Set matrix of a text page object.
        /// </summary>
        /// <param name="text_object">A handle to a text page object.</param>
        /// <param name="a">Matrix value a</param>
        /// <param name="b">Matrix value b</param>
        /// <param name="c">Matrix value c</param>
        /// <param name="d">Matrix value d</param>
        /// <param name="e">Matrix value e</param>
        /// <param name="f">Matrix value f</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFTextObj_SetMatrix(IntPtr text_object, Double a, Double b, 
            Double c, Double d, Double e, Double f);

        /// <summary>
        /// Get the number of characters in a text page object
        /// </summary>
        /// <param name="text_object">Handle to a text page object.</param>
        /// <returns>Number of characters in the text page object. On Error, 0 is returned.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFTextObj_CountChars(IntPtr text_object);

        /// <summary>
        /// Get the unicode of a character in a text page object
        /// </summary>
        /// <param name="text_object">Handle to a text page object.</param>
        /// <param name="index">Index of characters of a text page object</param>
        /// <returns>The unicode of the character.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFTextObj_GetUincode(IntPtr text_object, Int32 index);

        /// <summary>
        /// Set the unicode of a character in a text page object.
        /// </summary>
        /// <param name="text_object">Handle to a text page object.</param>
        /// <param name="index">Index of characters of a text page object.</param>
        /// <param name="nUnicode">Unicode of the text.</param>
        /// <returns>True on success, otherwise, False is returned.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFTextObj_SetUnicode(IntPtr text_object, Int32 index, 
            Int32 nUnicode);

        /// <summary>
        /// Get the offset of a character in a text page object
        /// </summary>
        /// <param name="text_object">Handle to a text page object.</param>
        /// <param name="index">Character index in a text page object.</param>
        /// <returns>A Double number represents the offset of the character in the text. On error, FLT_MAX is returned. </returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Double FPDFTextObj_GetOffset(IntPtr text_object, Int32 index);

        /// <summary>
        /// Get current text rendering mode of a text object. 
        /// </summary>
        /// <param name="text_object">A handle to a text page object.</param>
        /// <returns>The text rendering mode of the text.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern TextRenderMode FPDFTextObj_GetTextMode(IntPtr text_object);

        /// <summary>
        /// Set current text rendering mode of a text object.
        /// </summary>
        /// <param name="text_object">A handle to a text page object.</param>
        /// <param name="text_mode">The text rendering mode of the text.</param>
        /// <returns>True on success, otherwise, False is returned. </returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFTextObj_SetTextMode(IntPtr text_object, TextRenderMode text_mode);

        /// <summary>
        /// Get the character space (character spacing) of a text page object.
        /// </summary>
        /// <param name="text_object">A handle to a text page object.</param>
        /// <returns>The character space (character spacing) of the text.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Double FPDFTextObj_GetCharSpace(IntPtr text_object);

        /// <summary>
        /// Set the character space (character spacing) of a text page object.
        /// </summary>
        /// <param name="text_object">A handle to a text page object.	</param>
        /// <param name="charspace">The character space (character spacing) of the text.</param>
        /// <returns>True on success, otherwise, False is returned.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFTextObj_SetCharSpace(IntPtr text_object, Double charspace);

        /// <summary>
        /// Get the word space (word spacing) of a text page object.
        /// </summary>
        /// <param name="text_object">A handle to a text page object.</param>
        /// <returns>The word space (word spacing) of the text.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Double FPDFTextObj_GetWordSpace(IntPtr text_object);

        /// <summary>
        /// Set the word space (word spacing) of a text page object.
        /// </summary>
        /// <param name="text_object">A handle to a text page object.	</param>
        /// <param name="wordspace">The word space (word spacing) of the text.</param>
        /// <returns>True on success, otherwise, False is returned.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFTextObj_SetWordSpace(IntPtr text_object, Double wordspace);

        /// <summary>
        /// Insert text.
        /// </summary>
        /// <param name="text_object">A handle to a text page object.	</param>
        /// <param name="text">Sequence of Unicode characters (UTF-16LE) to show on page.</param>
        /// <param name="nwSize">Size of text param.</param>
        /// <param name="index">The character index at which to insert the text.</param>
        /// <returns>1 on success, otherness -1.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFTextObj_Insert(IntPtr text_object, byte[] text, Int32 nwSize, Int32 index);

        /// <summary>
        /// Delete text.
        /// </summary>
        /// <param name="text_object">A handle to a text page object.	</param>
        /// <param name="index">The character index at which to delete the text.</param>
        /// <param name="nCount">Number of characters to delete.</param>
        /// <returns>Number of characters after deleting on success, otherness -1.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFTextObj_Delete(IntPtr text_object, Int32 index, Int32 nCount);

        /// <summary>
        /// Search the position storing the text.
        /// </summary>
        /// <param name="text_object">A handle to a text page object.	</param>
        /// <param name="text">Sequence of Unicode characters (UTF-16LE) to show on page.</param>
        /// <param name="nwSize">Size of text param.</param>
        /// <param name="nStart">The character index at which to search the text.</param>
        /// <returns>-1 if not found, otherness first index of found text.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFTextObj_Find(IntPtr text_object, byte[] text, Int32 nwSize, Int32 nStart);

        /// <summary>
        /// Replace the text.
        /// </summary>
        /// <param name="text_object">A handle to a text page object.	</param>
        /// <param name="OldText">Sequence of Unicode characters (UTF-16LE) to show on page.</param>
        /// <param name="nwOldSize">Size of OldText param.</param>
        /// <param name="NewText">Sequence of Unicode characters (UTF-16LE) to show on page.</param>
        /// <param name="nwNewSize">Size of NewText param.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFTextObj_Replace(IntPtr text_object, byte[] OldText,
            Int32 nwOldSize, byte[] NewText, Int32 nwNewSize);

        /// <summary>
        /// Compare the text.
        /// </summary>
        /// <param name="text_object">A handle to a text page object.	</param>
        /// <param name="text">Sequence of Unicode characters (UTF-16LE) to show on page.</param>
        /// <param name="nwSize">Size of text param.</param>
        /// <returns>True on equal, otherness false.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFTextObj_Compare(IntPtr text_object, byte[] text, Int32 nwSize);

        /// <summary>
        /// Save the edited PDF to a file.
        /// </summary>
        /// <param name="document">Handle to the document. Returned by FPDF_LoadCustomDocument().</param>
        /// <param name="file_name">Full path to write.</param>
        /// <param name="upermissions">PDF permissions: bits of the 32-bit unsigned integer are used.</param>
        /// <param name="UserPwd">User password.</param>
        /// <param name="nUserPwdLen">Length of user password.</param>
        /// <param name="OwnerPwd">Administrator password.</param>
        /// <param name="nOwnerPwdLen">Length of administrator password.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDF_SaveAsFile(IntPtr document, string file_name,
            UInt32 upermissions, string UserPwd, Int32 nUserPwdLen, string OwnerPwd, Int32 nOwnerPwdLen);

        /// <summary>
        /// Get the rectangle of the page.
        /// </summary>
        /// <param name="page">A handle to the page.</param>
        /// <param name="iRect">show official document enumeration</param>
        /// <param name="left">left of rect.</param>
        /// <param name="right">right of rect.</param>
        /// <param name="bottom">bottom of rect.</param>
        /// <param name="top">top of rect.</param>
        /// <returns>True on success, otherwise, False is returned.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFPage_GetRectangle(IntPtr page, iRect iRect, ref Double left, 
            ref Double right, ref Double bottom, ref Double top);

        /// <summary>
        /// Set the rectangle for the page.
        /// </summary>
        /// <param name="page">A handle to the page.</param>
        /// <param name="iRect">show official document enumeration</param>
        /// <param name="left">left of rect.</param>
        /// <param name="right">right of rect.</param>
        /// <param name="bottom">bottom of rect.</param>
        /// <param name="top">top of rect.</param>
        /// <returns>True on success, otherwise, False is returned.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFPage_SetRectangle(IntPtr page, iRect iRect, Double left, 
            Double right, Double bottom, Double top);

        /// <summary>
        /// Get the rotation of the page.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <returns>Number of page rotation. 0 = 0, 1 = 90, 2 = 180, 3 = 270.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFPage_GetRotation(IntPtr page);

        /// <summary>
        /// Set the rotation for the page.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <param name="rotate">The rotation of the page. 0 = 0, 1 = 90, 2 = 180, 3 = 270.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPage_SetRotation(IntPtr page, Int32 rotate);

        /// <summary>
        /// Insert an object in the page.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <param name="page_obj">Handle to the page object.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPage_InsertObject(IntPtr page,  IntPtr page_obj);

        /// <summary>
        /// Remove a page object from the page.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <param name="index">Index to the page object.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPage_DeleteObject(IntPtr page, Int32 index);

        /// <summary>
        /// Get number of page objects inside the page.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <returns>Number of page objects inside the page.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFPage_CountObject(IntPtr page);

        /// <summary>
        /// Get page object by index.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <param name="index">Index to the page object.</param>
        /// <returns>Handle to the page object.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFPage_GetObject(IntPtr page, Int32 index);

        /// <summary>
        /// Find the index of page object in specified page.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <param name="page_obj">Handle to the page object.</param>
        /// <returns>The index of page object in page.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFPage_GetPageObjectIndex(IntPtr page, IntPtr page_obj);

        /// <summary>
        /// Generate page content.
        /// </summary>
        /// <param name="page">Handle to the page.</param>
        /// <returns>False for failure, True for success.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFPage_GenerateContent(IntPtr page);

        /// <summary>
        /// Get the bounding box of the page object.
        /// </summary>
        /// <param name="page_object">Handle to the page object.</param>
        /// <param name="left">Pointer to a left value.</param>
        /// <param name="bottom">Pointer to a bottom value.</param>
        /// <param name="right">Pointer to a right value.</param>
        /// <param name="top">Pointer to a top value.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPageObj_GetBBox(IntPtr page_object, ref Double left, 
            ref Double bottom, ref Double right, ref Double top);

        /// <summary>
        /// Create a new empty path at the specified position.
        /// </summary>
        /// <returns>Returned object will be set to FPDFPageObj. Returned by this method to be set to path then inserted to the page or form object via FPDFPage_InsertObject or FPDFFormObj_InsertObject method. The handle will be freed by calling the FPDFPageObj_Release method.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFPageObj_NewPathObj();

        /// <summary>
        /// Set point to path page object.
        /// </summary>
        /// <param name="path_object">Handle to the page object.</param>
        /// <param name="point_count">Number of points.</param>
        /// <param name="point_x">Array of pointers to point x.</param>
        /// <param name="point_y">Array of pointers to point y.</param>
        /// <param name="flags">Array of PathPointTypes.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPathObj_SetPoints(IntPtr path_object, Int32 point_count,
            Double[] point_x, Double[] point_y, PathPointTypes[] flags);

        /// <summary>
        /// Insert point at the specified position.
        /// </summary>
        /// <param name="path_object">Handle to the page object.</param>
        /// <param name="x">x point.</param>
        /// <param name="y">y point.</param>
        /// <param name="flag">PathPointTypes.</param>
        /// <param name="point_index">Index at where to insert the point.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPathObj_InsertPoint(IntPtr path_object, Double x, Double y, 
            PathPointTypes flag, Int32 point_index);

        /// <summary>
        /// Remove specified point.
        /// </summary>
        /// <param name="path_object">Handle to the page object.</param>
        /// <param name="point_index">Index of point to be removed.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPathObj_RemovePoint(IntPtr path_object, Int32 point_index);

        /// <summary>
        /// Empty points container.
        /// </summary>
        /// <param name="path_object">Handle to the page object.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPathObj_ClearPoints(IntPtr path_object);

        /// <summary>
        /// Get number of path object points in points container.
        /// </summary>
        /// <param name="path_object">Handle to the page object.</param>
        /// <returns>Number of points.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFPathObj_CountPoints(IntPtr path_object);

        /// <summary>
        /// Get point type at the specified position of points container.
        /// </summary>
        /// <param name="path_object">Handle to the page object.</param>
        /// <param name="point_index">Index of point type to get.</param>
        /// <returns>Point type.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFPathObj_GetPointType(IntPtr path_object, Int32 point_index);

        /// <summary>
        /// Get point x at the specified position of points container.
        /// </summary>
        /// <param name="path_object">Handle to the page object.</param>
        /// <param name="point_index">Index of point x to get.</param>
        /// <returns>The x point.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Double FPDFPathObj_GetPointX(IntPtr path_object, Int32 point_index);

        /// <summary>
        /// Get point y at the specified position of points container.
        /// </summary>
        /// <param name="path_object">Handle to the page object.</param>
        /// <param name="point_index">Index of point y to get.</param>
        /// <returns>The y point.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Double FPDFPathObj_GetPointY(IntPtr path_object, Int32 point_index);

        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFPathObj_GetPath(IntPtr path_object);

        /// <summary>
        /// Get stroked is true.
        /// </summary>
        /// <param name="path_object">Handle to the page object.</param>
        /// <returns>Stroked.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFPathObj_GetStroke(IntPtr path_object);

        /// <summary>
        /// Get get fill mode.
        /// </summary>
        /// <param name="path_object">Handle to the page object.</param>
        /// <returns>Fill type.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern FillModeTypes FPDFPathObj_GetFillMode(IntPtr path_object);

        /// <summary>
        /// Set fill mode.
        /// </summary>
        /// <param name="path_object">Handle to the page object.</param>
        /// <param name="fill_type">Value of FillModeTypes or data forms. FPDF_FILL_NULL = 0, FPDF_FILL_ALTERNATE = 1, FPDF_FILL_WINDING = 2.</param>
        /// <param name="stroke">Stroked true.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFPathObj_SetFillStroke(IntPtr path_object, FillModeTypes fill_type, 
            Int32 stroke);

        /// <summary>
        /// Get the matrix for the path.
        /// </summary>
        /// <param name="path_object">Handle to the page object.</param>
        /// <param name="a">Matrix value a.</param>
        /// <param name="b">Matrix value b.</param>
        /// <param name="c">Matrix value c.</param>
        /// <param name="d">Matrix value d.</param>
        /// <param name="e">Matrix value e.</param>
        /// <param name="f">Matrix value f.</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFPathObj_GetMatrix(IntPtr path_object, ref Double a, ref Double b, 
            ref Double c, ref Double d, ref Double e, ref Double f);

        /// <summary>
        /// Set the matrix for the path.
        /// </summary>
        /// <param name="path_object">Handle to the page object.</param>
        /// <param name="a">Matrix value a.</param>
        /// <param name="b">Matrix value b.</param>
        /// <param name="c">Matrix value c.</param>
        /// <param name="d">Matrix value d.</param>
        /// <param name="e">Matrix value e.</param>
        /// <param name="f">Matrix value f.</param>
        /// <returns>True on success, otherwise, False is returned.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFPathObj_SetMatrix(IntPtr path_object, Double a, Double b, 
            Double c, Double d, Double e, Double f);

        /// <summary>
        /// Insert an object in the form object.
        /// </summary>
        /// <param name="form_object">Handle to the page object.</param>
        /// <param name="page_obj">Handle to the page object.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFFormObj_InsertSubObject(IntPtr form_object, IntPtr page_obj);

        /// <summary>
        /// Display form objet.
        /// </summary>
        /// <param name="form_object">Handle to the page object.</param>
        /// <param name="device">Handle to the drawing surface.</param>
        /// <param name="xPos">The X positionsubobject each object positioned in the form object.</param>
        /// <param name="yPos">The Y positionsubobject each object positioned in the form object.</param>
        /// <param name="xSize">The width of the form object.</param>
        /// <param name="ySize">The height of the form object.</param>
        /// <param name="iRotate">Value of rotation. 0 = 0, 1 = 90, 2 = 180, 3 = 270.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFFormObj_Display(IntPtr form_object, IntPtr device, 
            Int32 xPos, Int32 yPos, Int32 xSize, Int32 ySize, Int32 iRotate);

        /// <summary>
        /// Remove a page object from the form object.
        /// </summary>
        /// <param name="form_object">Handle to the page object.</param>
        /// <param name="index">Index to the page object.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFFormObj_DeleteSubObject(IntPtr form_object, Int32 index);

        /// <summary>
        /// Get number of page objects inside the form object.
        /// </summary>
        /// <param name="form_object">Handle to the page object.</param>
        /// <returns>Number of page objects inside the form object.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFFormObj_CountSubObjects(IntPtr form_object);

        /// <summary>
        /// Get page object by index.
        /// </summary>
        /// <param name="form_object">Handle to the page object.</param>
        /// <param name="index">Index to the page object.</param>
        /// <returns>Handle to the page object.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFFormObj_GetSubObject(IntPtr form_object, Int32 index);

        /// <summary>
        /// Find the index of page object in specified form object.
        /// </summary>
        /// <param name="form_object">Handle to the page object.</param>
        /// <param name="page_obj">Handle to the page object.</param>
        /// <returns>The index of page object in form object.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFFormObj_GetSubObjectIndex(IntPtr form_object, IntPtr page_obj);

        /// <summary>
        /// Generate form object content.
        /// </summary>
        /// <param name="form_object">Handle to the page object.</param>
        /// <returns>False for failure, True for success.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFFormObj_GenerateContent(IntPtr form_object);

        /// <summary>
        /// Get the matrix for the form.
        /// </summary>
        /// <param name="form_object">Handle to the page object.</param>
        /// <param name="a">Matrix value a.</param>
        /// <param name="b">Matrix value b.</param>
        /// <param name="c">Matrix value c.</param>
        /// <param name="d">Matrix value d.</param>
        /// <param name="e">Matrix value e.</param>
        /// <param name="f">Matrix value f.</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFFormObj_GetMatrix(IntPtr form_object, ref Double a, ref Double b,
            ref Double c, ref Double d, ref Double e, ref Double f);

        /// <summary>
        /// Create an image object.
        /// </summary>
        /// <param name="document">Handle to document.</param>
        /// <returns>Handle to the image object.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFPageObj_NewImgeObj(IntPtr document);

        /// <summary>
        /// Set image object in JPEG (lossy image compression format) image file.
        /// </summary>
        /// <param name="pages">An array of page handles. Specify NULL when nCount is 0.</param>
        /// <param name="nCount">Number of items in the pages array.</param>
        /// <param name="image_object">Handle to the image object.</param>
        /// <param name="filename">The full path for the image file being loaded.</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFImageObj_LoadFromFile(IntPtr[] pages, Int32 nCount, 
            IntPtr image_object, string filename);

        /// <summary>
        /// Get the matrix for the image.
        /// </summary>
        /// <param name="image_object">Handle to the image object.</param>
        /// <param name="a">Matrix value a.</param>
        /// <param name="b">Matrix value b.</param>
        /// <param name="c">Matrix value c.</param>
        /// <param name="d">Matrix value d.</param>
        /// <param name="e">Matrix value e.</param>
        /// <param name="f">Matrix value f.</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFImageObj_GetMatrix(IntPtr image_object, ref Double a, ref Double b,
            ref Double c, ref Double d, ref Double e, ref Double f);

        /// <summary>
        /// Set the matrix for the image.
        /// </summary>
        /// <param name="image_object">Handle to the image object.</param>
        /// <param name="a">Matrix value a.</param>
        /// <param name="b">Matrix value b.</param>
        /// <param name="c">Matrix value c.</param>
        /// <param name="d">Matrix value d.</param>
        /// <param name="e">Matrix value e.</param>
        /// <param name="f">Matrix value f.</param>
        /// <returns>True on success, otherwise, False is returned.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFImageObj_SetMatrix(IntPtr image_object, 
            Double a, Double b, Double c, Double d, Double e, Double f);

        /// <summary>
        /// Create a new image bitmap context and return it's handle.
        /// </summary>
        /// <param name="image_object">Handle to image object.</param>
        /// <returns>Returns the HBITMAP handle of the OSD context.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFImageObj_GetBitmap(IntPtr image_object);

        /// <summary>
        /// Set a new image bitmap context and return it's handle.
        /// </summary>
        /// <param name="pages">An array of page handles. Specify NULL when nCount is 0.</param>
        /// <param name="nCount">nCount Number of items in the pages array.</param>
        /// <param name="image_object">Handle to image object.</param>
        /// <param name="bitmap">Handle to the bitmap image. Created by</param>
        /// <returns></returns>
        [DllImport("fpdfsdk.dll")]
        public static extern bool FPDFImageObj_SetBitmap(IntPtr[] pages, Int32 nCount, 
            IntPtr image_object, IntPtr bitmap);

        /// <summary>
        /// Get font name.
        /// </summary>
        /// <param name="font">Handle to the font.</param>
        /// <returns>A string witch font name.</returns>
        public static string FPDFFont_GetFontName(IntPtr font)
        {
            return Marshal.PtrToStringAnsi(FPDFFont_GetFontNameNative(font));
        }

        [DllImport("fpdfsdk.dll", EntryPoint = "FPDFFont_GetFontName")]
        private static extern IntPtr FPDFFont_GetFontNameNative(IntPtr font);

        /// <summary>
        /// Get font flags.
        /// </summary>
        /// <param name="font">Handle to the font.</param>
        /// <returns>Font flags. see fpdf_edit.h flags: FPDF_FLAG_FIXEDPITCH, FPDF_FLAG_SERIF, FPDF_FLAG_SYMBOLIC,  FPDF_FLAG_SCRIPT, FPDF_FLAG_NONSYMBOLIC, FPDF_FLAG_ITALIC, FPDF_FLAG_ALLCAP, FPDF_FLAG_SMALLCAP, FPDF_FLAG_FORCEBOLD</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFFont_GetFlags(IntPtr font);

        /// <summary>
        /// Get font bounding box. 
        /// </summary>
        /// <param name="font">Handle to the font.</param>
        /// <param name="left">Left border position.</param>
        /// <param name="right">Right border position.</param>
        /// <param name="bottom">Button border position.</param>
        /// <param name="top">Top border position.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFFont_GetBBox(IntPtr font, ref Double left, ref Double right, 
            ref Double bottom, ref Double top);

        /// <summary>
        /// Get bounding box of character.
        /// </summary>
        /// <param name="font">Handle to the font.</param>
        /// <param name="char_code">Character Code.</param>
        /// <param name="left">Left border position.</param>
        /// <param name="right">Right border position.</param>
        /// <param name="bottom">Button border position.</param>
        /// <param name="top">Top border position.</param>
        [DllImport("fpdfsdk.dll")]
        public static extern void FPDFFont_GetCharBBox(IntPtr font, uint char_code, 
            ref Double left, ref Double right, ref Double bottom, ref Double top);

        /// <summary>
        /// Get character width.
        /// </summary>
        /// <param name="font">Handle to the font.</param>
        /// <param name="char_code">Character Code.</param>
        /// <returns>Character width.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFFont_GetCharWidth(IntPtr font, uint char_code);

        /// <summary>
        /// Get unicode code of character.
        /// </summary>
        /// <param name="font">Handle to the font.</param>
        /// <param name="char_code">Character Code.</param>
        /// <returns>Unicode Value.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFFont_GetUnicode(IntPtr font, uint char_code);

        /// <summary>
        /// Get character size.
        /// </summary>
        /// <param name="font">Handle to the font.</param>
        /// <param name="char_code">Character Code.</param>
        /// <returns>Character Size.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFFont_GetCharSize(IntPtr font, uint char_code);

        /// <summary>
        /// Get character code.
        /// </summary>
        /// <param name="font">Handle to the font.</param>
        /// <param name="unicode">unicode code</param>
        /// <returns>Character code.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern UInt32 FPDFFont_GetCharCode(IntPtr font, Int32 unicode);

        /// <summary>
        /// Get Font Descent.
        /// </summary>
        /// <param name="font">Handle to the font.</param>
        /// <returns>Returned value for success, otherwise, -1 is returned.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFFont_GetFontDescent(IntPtr font);
        
        /// <summary>
        /// Get Font Ascent.
        /// </summary>
        /// <param name="font">Handle to the font.</param>
        /// <returns>Returned value for success, otherwise, -1 is returned.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern Int32 FPDFFont_GetFontAscent(IntPtr font);

        /// <summary>
        /// Add a font to the document.
        /// </summary>
        /// <param name="document">Handle to the document.</param>
        /// <param name="pLogFont">Logical information for the font. Required for rendering. For undefined members the default value is 0.</param>
        /// <returns>Returns a handle to the font object. The font handle will be freed when the containing document is closed.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFFont_AddTrueType(IntPtr document, ref FPDFLOGFONT pLogFont);

        /// <summary>
        /// Add a standard font to the document.
        /// </summary>
        /// <param name="document">Handle to the document.</param>
        /// <param name="font_name">A C string containing the font name.</param>
        /// <param name="encoding">The font encoding. Should be one of the FPDF_ENCODING_* constants.</param>
        /// <returns>Returns a handle to the font object. The font handle will be freed when the containing document is closed.</returns>
        [DllImport("fpdfsdk.dll")]
        public static extern IntPtr FPDFFont_AddStandardFont(IntPtr document, string font_name, FontEncoding encoding);

        /// <summary>
        /// Get Red values.
        /// </summary>
        /// <param name="Argb">Values.</param>
        /// <returns>Red values.</returns>
        public static int FPDF_GetRValue(UInt32 Argb) {
            return (byte)(Argb >> 16);
        }

        /// <summary>
        /// Get Green values.
        /// </summary>
        /// <param name="Argb">Values.</param>
        /// <returns>Green values.</returns>
        public static int FPDF_GetGValue(UInt32 Argb) {
            return (byte)(Argb >> 8);
        }

        /// <summary>
        /// Get Blue values.
        /// </summary>
        /// <param name="Argb">Values.</param>
        /// <returns>Blue values.</returns>
        public static int FPDF_GetBValue(UInt32 Argb) {
            return (byte)(Argb);
        }

        /// <summary>
        /// Get Alpha values.
        /// </summary>
        /// <param name="Argb">Values.</param>
        /// <returns>Alpha values.</returns>
        public static int FPDF_GetAValue(UInt32 Argb) {
            return (byte)(Argb >> 24) * 100 / 255;
        }

        /// <summary>
        /// Supported Action Type
        /// </summary>
        public enum ActonType
        {
            PDFACTION_UNSUPPORTED = 0,//Unsupported action.
            PDFACTION_GOTO = 1,//Go to a destination within current document.
            PDFACTION_REMOTEGOTO = 2,//Go to a destination within another document.
            PDFACTION_URI = 3,//Universal Resource Identifier, including web pages and其他Internet资源.
            PDFACTION_LAUNCH = 4,// Launch an application or open a file.
        };

        /// <summary>
        /// Logical font information used by FPDFFont_AddTrueType(). 
        /// </summary>
        public struct FPDFLOGFONT
        {
            public uint lfWeight;
            public byte lfItalic;
            public byte lfCharSet;
            public byte lfPitchAndFamily;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string lfFaceName;
        };

        public struct FPDF_FILEWRITE
        {
            public Int32 version;
            public WriteBlock wb;
        };

        /// <summary>
        /// This indicates the fill mode of a path. 
        /// </summary>
        public enum FillModeTypes
        {
            FPDF_FILL_NULL = 0,
            FPDF_FILL_ALTERNATE = 1,
            FPDF_FILL_WINDING = 2,
        };

        /// <summary>
        /// This is font encoding. You can use the standard font type, it is strong to add it in your code.
        /// </summary>
        public enum FontEncoding
        {
            FPDF_ENCODING_DEFAULT = 0,
            FPDF_ENCODING_WINANSI = 1,
            FPDF_ENCODING_MACROMAN = 2,
            FPDF_ENCODING_STANDARD = 3,
            FPDF_ENCODING_MACEXPERT = 4,
            FPDF_ENCODING_IDENTITY = 10,
            FPDF_ENCODING_GB = 11,
            FPDF_ENCODING_BIG5 = 12,
            FPDF_ENCODING_SHIFT_JIS = 13,
            FPDF_ENCODING_KOREAN = 14
        };

        /// <summary>
        /// This is determine the style of the font. It could be bold, italc, normal and other.
        /// </summary>
        public enum FontStyle
        {
            FONTNORMAL = 0,
            FONTItALIC = 1,
            FONTBOLD = 2
        };

        /// <summary>
        /// This is line cap style. It could be butt, round or projecting square.
        /// </summary>
        public enum LineCapStyle
        {
            FPDF_LINECAP_BUTT = 0, //the stroke is squared off at the endpoint of the path. There is no projection beyond the end of the path.
            FPDF_LINECAP_ROUND = 1, // a semicircular arc with a diameter equal to the line width is drawn around the endpoint, giving the appearance of a rounded edge that projects beyond the end of the path.
            FPDF_LINECAP_PROJECT = 2, //The stroke continues beyond the endpoint, the path ends halfway besudo a square with sides equal to the width of the line.
        };


        /// <summary>
        /// This is line join style. It could be line miter, line round or line bevel.
        /// </summary>
        public enum LineJoinStyle
        {
            FPDF_LINEJOIN_MITER = 0,//The outer edges of the strokes for the umbrella segment are extended to their intersection point
            FPDF_LINEJOIN_ROUND = 1,//An arc of a circle with a diameter equal to the line width is drawn around the point where the segments are connected
            FPDF_LINEJOIN_BEVEL = 2,//The full width of the stroke is drawn at each of the segments, resulting in the strokes fan-shaped
        };

        /// <summary>
        /// This is page object type.
        /// </summary>
        public enum PageObj
        {
            FPDF_PAGEOBJ_TEXT = 1,
            FPDF_PAGEOBJ_PATH = 2,
            FPDF_PAGEOBJ_IMAGE = 3,
            FPDF_PAGEOBJ_SHADING = 4,
            FPDF_PAGEOBJ_FORM = 5
        };

        /// <summary>
        /// Point types of a path.
        /// </summary>
        public enum PathPointTypes
        {
            FPDF_PATH_CLOSEFIGURE = 1,
            FPDF_PATH_LINETO = 2,
            FPDF_PATH_BEZIERTO = 4,
            FPDF_PATH_MOVETO = 6,
        };

        /// <summary>
        /// Page rectangle types.
        /// </summary>
        public enum RECTPAGE
        {
            FPDF_RECT_PAGE = 0,
            FPDF_RECT_BOUNDING = 1,
            FPDF_RECT_MEDIABOX = 2,
            FPDF_RECT_CROPBOX = 3,
            FPDF_RECT_TRIMBOX = 4,
            FPDF_RECT_ARTBOX = 5,
            FPDF_RECT_BLEEDBOX = 6,
        };

        /// <summary>
        /// Color used to paint the text.
        /// </summary>
        public enum TextRenderMode
        {
            FPDF_TEXTMODE_FILL = 0,
            FPDF_TEXTMODE_STROKE = 1,
            FPDF_TEXTMODE_FILLANDSTROKE = 2,
            FPDF_TEXTMODE_INVISIBLE = 3
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 WriteBlock(ref FPDF_FILEWRITE pThis, IntPtr pData, UInt32 size);

        /// <summary>
        /// This set the opening mode  of the current PDF.
        /// </summary>
        public enum ZoomMode
        {
            PDFZOOM_XYZ = 1,
            PDFZOOM_FITPAGE = 2,
            PDFZOOM_FITHORZ = 3,
            PDFZOOM_FITVERT = 4,
            PDFZOOM_FITRECT = 5,
            PDFZOOM_FITBBOX = 6,
            PDFZOOM_FITBHORZ = 7,
            PDFZOOM_FITBVERT = 8
        };

        /// <summary>
        /// This is the attribute of a font. It could be fixedPitch, Serif, ScriptAllcap, Italic...
        /// </summary>
        public enum flages
        {
           FPDF_FLAG_FIXEDPITCH     =  1,
           FPDF_FLAG_SERIF          =  2,
           FPDF_FLAG_SYMBOLIC       =  4,
           FPDF_FLAG_SCRIPT         =  8,
           FPDF_FLAG_NONSYMBOLIC    = 32,
           FPDF_FLAG_ITALIC         = 64,
           FPDF_FLAG_ALLCAP         = 0x10000,
           FPDF_FLAG_SMALLCAP       = 0x20000,
           FPDF_FLAG_FORCEBOLD      = 0x40000
        };

        /// <summary>
        /// This indicate the position of a point. In addition, it is helpful for the interface between the C# and C++.
        /// </summary>
        public enum iRect
        {
            FPDF_RECT_PAGE = 0,
            FPDF_RECT_BOUNDING = 1,
            FPDF_RECT_MEDIABOX = 2,
            FPDF_RECT_CROPBOX = 3,
            FPDF_RECT_TRIMBOX = 4,
            FPDF_RECT_ARTBOX = 5,
            FPDF_RECT_BLEEDBOX = 6,
        };
    }
}
