using System;
using System.Collections.Generic;
using System.Linq;

namespace TallaRel
{
    public static partial class aisMathUtils
    {
        /// <summary>
        /// Момент инерции при кручении прямоугольника a x b
        /// </summary>
        public static double GetRectangleIkr(double a, double b)
        {
            double h = Math.Max(a, b), t = Math.Min(a, b);
            return h * Math.Pow(t, 3) * (1.0 / 3 - 0.21 * t / h * (1 - Math.Pow(t / h, 4) / 12));
        }
    }

    public static class Extensions
    {
        public static bool IsZero(this double value, double eps = 1e-06) => Math.Abs(value) < eps;

        public static double MinX(this IEnumerable<aisVector2D> points) => points.Min(p => p.X);
        public static double MaxX(this IEnumerable<aisVector2D> points) => points.Max(p => p.X);
        public static double MinY(this IEnumerable<aisVector2D> points) => points.Min(p => p.Y);
        public static double MaxY(this IEnumerable<aisVector2D> points) => points.Max(p => p.Y);
    }
}
