/*
 * Axis-aligned rectangle normalised from two corners: leftBottom takes the smaller and rightTop
 * the larger coordinates, so SizeX and SizeY come out non-negative as constructed.
 */
using System;

namespace TallaRel
{
    [Serializable]
    public class aisRect
    {
        public aisVector2D leftBottom { get; protected set; }
        public aisVector2D rightTop { get; protected set; }
        public double SizeX { get { return rightTop.X - leftBottom.X; } }
        public double SizeY { get { return rightTop.Y - leftBottom.Y; } }
        public aisRect(aisVector2D v1, aisVector2D v2)
        {
            leftBottom = new aisVector2D(Math.Min(v1.X, v2.X), Math.Min(v1.Y, v2.Y));
            rightTop = new aisVector2D(Math.Max(v1.X, v2.X), Math.Max(v1.Y, v2.Y));
        }
        /// <summary>
        /// Takes both X values first, then both Y values: (3, 1, 5, 2) gives leftBottom (1, 2) and
        /// rightTop (3, 5).
        /// </summary>
        public aisRect(double x1, double x2, double y1, double y2)
        {
            leftBottom = new aisVector2D(Math.Min(x1, x2), Math.Min(y1, y2));
            rightTop = new aisVector2D(Math.Max(x1, x2), Math.Max(y1, y2));
        }
    }
}
