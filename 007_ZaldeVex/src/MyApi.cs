/*
 * Win32 declarations with no state of their own. GetDeviceCaps from gdi32 queries a device
 * context, WideCharToMultiByte from kernel32 converts a .NET string to bytes in a given code page,
 * and the user32 caret functions create, place, show and hide a window's text caret. The constant
 * and enums supply the code page and capability index arguments these calls take.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Drawing;



using System.Drawing.Imaging;

namespace ZaldeVex
{
	public class MyApi
	{
		public MyApi()
		{
		}

		/// <summary>
		/// Passed as the CodePage argument of WideCharToMultiByte; CodePage members need a cast to
		/// uint for that same parameter.
		/// </summary>
		public const uint CP_ACP = 0; // default to ANSI code page

		public enum CodePage : uint
		{
			CP_OEMCP = 1, //  default to OEM  code page
			CP_SYMBOL = 42, // SYMBOL translations

			CP_UTF7 = 65000, // UTF-7 translation
			CP_UTF8 = 65001, // UTF-8 translation

			CP_GB2312 = 936, // default to GB2312  code page
			CP_BIG5 = 950, // default to BIG5  code page
			CP_SHIFTJIS = 932, // default to shift JIS  code page
		}

		/// <summary>
		/// Index values for GetDeviceCaps, each selecting which capability the call returns as an
		/// int.
		/// </summary>
		public enum DeviceCap : int
		{
			/// <summary>
			/// Device driver version
			/// </summary>
			DRIVERVERSION = 0,
			/// <summary>
			/// Device classification
			/// </summary>
			TECHNOLOGY = 2,
			/// <summary>
			/// Horizontal size in millimeters
			/// </summary>
			HORZSIZE = 4,
			/// <summary>
			/// Vertical size in millimeters
			/// </summary>
			VERTSIZE = 6,
			/// <summary>
			/// Horizontal width in pixels
			/// </summary>
			HORZRES = 8,
			/// <summary>
			/// Vertical height in pixels
			/// </summary>
			VERTRES = 10,
			/// <summary>
			/// Number of bits per pixel
			/// </summary>
			BITSPIXEL = 12,
			/// <summary>
			/// Number of planes
			/// </summary>
			PLANES = 14,
			/// <summary>
			/// Number of brushes the device has
			/// </summary>
			NUMBRUSHES = 16,
			/// <summary>
			/// Number of pens the device has
			/// </summary>
			NUMPENS = 18,
			/// <summary>
			/// Number of markers the device has
			/// </summary>
			NUMMARKERS = 20,
			/// <summary>
			/// Number of fonts the device has
			/// </summary>
			NUMFONTS = 22,
			/// <summary>
			/// Number of colors the device supports
			/// </summary>
			NUMCOLORS = 24,
			/// <summary>
			/// Size required for device descriptor
			/// </summary>
			PDEVICESIZE = 26,
			/// <summary>
			/// Curve capabilities
			/// </summary>
			CURVECAPS = 28,
			/// <summary>
			/// Line capabilities
			/// </summary>
			LINECAPS = 30,
			/// <summary>
			/// Polygonal capabilities
			/// </summary>
			POLYGONALCAPS = 32,
			/// <summary>
			/// Text capabilities
			/// </summary>
			TEXTCAPS = 34,
			/// <summary>
			/// Clipping capabilities
			/// </summary>
			CLIPCAPS = 36,
			/// <summary>
			/// Bitblt capabilities
			/// </summary>
			RASTERCAPS = 38,
			/// <summary>
			/// Length of the X leg
			/// </summary>
			ASPECTX = 40,
			/// <summary>
			/// Length of the Y leg
			/// </summary>
			ASPECTY = 42,
			/// <summary>
			/// Length of the hypotenuse
			/// </summary>
			ASPECTXY = 44,
			/// <summary>
			///  Shading and Blending caps
			/// </summary>
			SHADEBLENDCAPS = 45,

			/// <summary>
			/// Logical pixels/inch in X
			/// </summary>
			LOGPIXELSX = 88,
			/// <summary>
			/// Logical pixels/inch in Y
			/// </summary>
			LOGPIXELSY = 90,

			/// <summary>
			/// Number of entries in physical palette
			/// </summary>
			SIZEPALETTE = 104,
			/// <summary>
			/// Number of reserved entries in palette
			/// </summary>
			NUMRESERVED = 106,
			/// <summary>
			/// Actual color resolution
			/// </summary>
			COLORRES = 108,

			// Printing related DeviceCaps. These replace the appropriate Escapes
			/// <summary>
			/// Physical Width in device units
			/// </summary>
			PHYSICALWIDTH = 110,
			/// <summary>
			/// Physical Height in device units
			/// </summary>
			PHYSICALHEIGHT = 111,
			/// <summary>
			/// Physical Printable Area x margin
			/// </summary>
			PHYSICALOFFSETX = 112,
			/// <summary>
			/// Physical Printable Area y margin
			/// </summary>
			PHYSICALOFFSETY = 113,
			/// <summary>
			/// Scaling factor x
			/// </summary>
			SCALINGFACTORX = 114,
			/// <summary>
			/// Scaling factor y
			/// </summary>
			SCALINGFACTORY = 115,

			/// <summary>
			/// Current vertical refresh rate of the display device (for displays only) in Hz
			/// </summary>
			VREFRESH = 116,
			/// <summary>
			/// Vertical height of entire desktop in pixels
			/// </summary>
			DESKTOPVERTRES = 117,
			/// <summary>
			/// Horizontal width of entire desktop in pixels
			/// </summary>
			DESKTOPHORZRES = 118,
			/// <summary>
			/// Preferred blt alignment
			/// </summary>
			BLTALIGNMENT = 119

		}

		/// <summary>
		/// The hdc must be a live device context, for example one from Graphics.GetHdc, which must
		/// be returned with ReleaseHdc afterwards.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(
			IntPtr hdc, // handle to DC
			DeviceCap nIndex // index of capability
			);


		/// <summary>
		/// Returns the number of bytes written, or 0 on failure. With cbMultiByte 0, it returns the
		/// required buffer size instead. With cchWideChar -1, it counts the string up to and
		/// including its terminating null. lpUsedDefaultChar reports whether a character had no
		/// mapping in the code page.
		/// </summary>
		public static int WideCharToMultiByte(
			uint CodePage,
			uint dwFlags,
			string lpWideCharStr,
			int cchWideChar,
			byte[] lpMultiByteStr,
			int cbMultiByte,
			IntPtr lpDefaultChar,
			out bool lpUsedDefaultChar
			)
		{
			if (CodePage == (uint)MyApi.CodePage.CP_UTF8 || CodePage == (uint)MyApi.CodePage.CP_UTF7)
			{
				lpUsedDefaultChar = false;
				return WideCharToMultiByteNoUsed(CodePage, dwFlags, lpWideCharStr, cchWideChar, lpMultiByteStr, cbMultiByte, lpDefaultChar, IntPtr.Zero);
			}
			return WideCharToMultiByteUsed(CodePage, dwFlags, lpWideCharStr, cchWideChar, lpMultiByteStr, cbMultiByte, lpDefaultChar, out lpUsedDefaultChar);
		}

		[DllImport("kernel32.dll", EntryPoint = "WideCharToMultiByte")]
		private static extern int WideCharToMultiByteUsed(
			uint CodePage,
			uint dwFlags,
			[MarshalAs(UnmanagedType.LPWStr)]string lpWideCharStr,
			int cchWideChar,
			[MarshalAs(UnmanagedType.LPArray)] byte[] lpMultiByteStr,
			int cbMultiByte,
			IntPtr lpDefaultChar,
			out bool lpUsedDefaultChar
			);

		[DllImport("kernel32.dll", EntryPoint = "WideCharToMultiByte")]
		private static extern int WideCharToMultiByteNoUsed(
			uint CodePage,
			uint dwFlags,
			[MarshalAs(UnmanagedType.LPWStr)]string lpWideCharStr,
			int cchWideChar,
			[MarshalAs(UnmanagedType.LPArray)] byte[] lpMultiByteStr,
			int cbMultiByte,
			IntPtr lpDefaultChar,
			IntPtr lpUsedDefaultChar
			);

		/// <summary>
		/// The caret belongs to hWnd, and a window has at most one at a time. A zero hBitmap gives
		/// a solid caret, and a zero width or height takes the system border size. ShowCaret and
		/// HideCaret are counted, so every HideCaret needs a matching ShowCaret before the caret
		/// shows again.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool CreateCaret(
			IntPtr hWnd,
			IntPtr hBitmap,
			int nWidth,
			int nHeight
			);


		/// <summary>
		/// X and Y are in client coordinates of the window that owns the caret.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool SetCaretPos(int X, int Y);


		// отображение каретки с указанным идентификатором

		[DllImport("user32.dll")]
		public static extern bool ShowCaret(IntPtr hWnd);


		// сокрытие каретки

		[DllImport("user32.dll")]
		public static extern void HideCaret(IntPtr hWnd);

	}
}
