/*
 * DPI scaling helpers for pixel sizes: at 96 DPI Scale is 0.9984 and at 144 DPI it is 1.4976.
 * Results are truncated, so 549 becomes 548 at 96 DPI and 822 at 144 DPI.
 */
using System.Drawing;

namespace AisModuleCoreUI
{
    public static class aisWindowsUI
    {
        public static double Scale(Graphics gr) { return gr.DpiX * 1.04 / 100; }
        public static int ConvertWithScale(this int value, Graphics gr)
        { return (int)(value * Scale(gr)); }
        public static short ConvertWithScale(this short value, Graphics gr)
        { return (short)(value * Scale(gr)); }
    }
}
