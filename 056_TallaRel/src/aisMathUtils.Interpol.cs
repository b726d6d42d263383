using System;

namespace TallaRel
{
    public static partial class aisMathUtils
    {
        /// <summary>
        /// Линейная интерполяция между точками (x1, y1) и (x2, y2); при x1 = x2 - y1
        /// </summary>
        public static double Interpol(double x1, double y1, double x2, double y2, double x)
        {
            return x1 == x2 ? y1 : y1 + (y2 - y1) * (x - x1) / (x2 - x1);
        }

        /// <summary>
        /// Линейная интерполяция по таблице xs -> ys; за пределами таблицы - значение крайней точки
        /// </summary>
        public static double InterpolAr(double[] xs, double[] ys, double x)
        {
            for (int i = 0; i < xs.Length - 1; i++)
                if (Math.Min(xs[i], xs[i + 1]) <= x && x <= Math.Max(xs[i], xs[i + 1]))
                    return Interpol(xs[i], ys[i], xs[i + 1], ys[i + 1], x);
            int last = xs.Length - 1;
            return Math.Abs(x - xs[0]) <= Math.Abs(x - xs[last]) ? ys[0] : ys[last];
        }

        /// <summary>
        /// Билинейная интерполяция по таблице values[i, j] в узлах (xs[i], ys[j]); за пределами - по крайним узлам
        /// </summary>
        public static double InterpolAr2D(double[] xs, double[] ys, double[,] values, double x, double y)
        {
            var col = new double[xs.Length];
            var row = new double[ys.Length];
            for (int i = 0; i < xs.Length; i++)
            {
                for (int j = 0; j < ys.Length; j++)
                    row[j] = values[i, j];
                col[i] = InterpolAr(ys, row, y);
            }
            return InterpolAr(xs, col, x);
        }
    }
}
