/*
 * Declares a RECT struct laid out sequentially so it can be passed to and from Win32 calls that
 * use edge coordinates. It converts implicitly to and from System.Drawing.Rectangle. It also
 * imports two user32 functions, one for the desktop window handle and one for invalidating a
 * window area.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace ZaldeVex
{
    class WindowsAPI
    {
        [Serializable, StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
            public RECT(int left_, int top_, int right_, int bottom_)
            {
                Left = left_; Top = top_; Right = right_; Bottom = bottom_;
            }
            /// <summary>
            /// Width and Height are derived from the edges, so Left 10 and Right 110 give Width
            /// 100; edges given out of order yield a negative size.
            /// </summary>
            public int Height { get { return Bottom - Top; } }
            public int Width { get { return Right - Left; } }
            public Size Size { get { return new Size(Width, Height); } }
            public Point Location { get { return new Point(Left, Top); } }
            // Handy method for converting to a System.Drawing.Rectangle
            public Rectangle ToRectangle()
            { return Rectangle.FromLTRB(Left, Top, Right, Bottom); }
            public static RECT FromRectangle(Rectangle rectangle)
            {
                return new RECT(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
            }
            /// <summary>
            /// Mixes Left with shifted copies of Top, Width and Height, so rectangles that differ
            /// only in size still tend to get different hashes.
            /// </summary>
            public override int GetHashCode()
            { return Left ^ ((Top << 13) | (Top >> 0x13)) ^ ((Width << 0x1a) | (Width >> 6)) ^ ((Height << 7) | (Height >> 0x19)); }
            public static implicit operator Rectangle(RECT rect)
            { return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom); }
            public static implicit operator RECT(Rectangle rect)
            { return new RECT(rect.Left, rect.Top, rect.Right, rect.Bottom); }
        }

        [DllImport("user32.dll")]
        public extern static IntPtr GetDesktopWindow();

        [DllImport("user32.dll")]
        public static extern bool InvalidateRect(IntPtr hWnd, IntPtr lpRect, bool bErase);
    }
}
