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
        public static double MinX(this IEnumerable<aisPoint> points) => points.Min(p => p.X);
        public static double MaxX(this IEnumerable<aisPoint> points) => points.Max(p => p.X);
        public static double MinY(this IEnumerable<aisPoint> points) => points.Min(p => p.Y);
        public static double MaxY(this IEnumerable<aisPoint> points) => points.Max(p => p.Y);

        /// <summary>Точки, повернутые на угол angle (рад) вокруг center</summary>
        public static IEnumerable<aisPoint> Rotate(this IEnumerable<aisPoint> points, double angle, aisPoint center)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return points.Select(p => new aisPoint((float)(center.X + (p.X - center.X) * c - (p.Y - center.Y) * s),
                                                   (float)(center.Y + (p.X - center.X) * s + (p.Y - center.Y) * c))).ToList();
        }

        /// <summary>Коэффициент корреляции ординат двух профилей (по точкам первого)</summary>
        public static double Correl(this aisPoints2D a, aisPoints2D b)
        {
            if (a.Count < 2 || b.Count < 2) return 0;
            var x = a.Select(p => p.Y).ToArray();
            var y = a.Select(p => b.GetOrdinat(p.X)).ToArray();
            double mx = x.Average(), my = y.Average();
            double sxy = 0, sxx = 0, syy = 0;
            for (int i = 0; i < x.Length; i++) { sxy += (x[i] - mx) * (y[i] - my); sxx += (x[i] - mx) * (x[i] - mx); syy += (y[i] - my) * (y[i] - my); }
            return sxx < 1e-12 || syy < 1e-12 ? (sxx < 1e-12 && syy < 1e-12 ? 1 : 0) : sxy / Math.Sqrt(sxx * syy);
        }
    }
}
