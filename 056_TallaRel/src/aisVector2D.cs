using System;
using System.Globalization;

namespace TallaRel
{
    /// <summary>
    /// Вектор (точка) на плоскости; сравнение ведётся с точностью float
    /// </summary>
    public class aisVector2D : IComparable<aisVector2D>
    {
        public double X { get; set; }
        public double Y { get; set; }
        public float Xf => (float)X;
        public float Yf => (float)Y;
        public int Xi => Convert.ToInt32(X);
        public int Yi => Convert.ToInt32(Y);

        public aisVector2D() { }
        public aisVector2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Погрешность положения точки (доля ординаты)
        /// </summary>
        public double PointingError { get; set; }

        public double Length => Math.Sqrt(X * X + Y * Y);

        public void Normalize()
        {
            var l = Length;
            X /= l;
            Y /= l;
        }

        public void Negate()
        {
            X = -X;
            Y = -Y;
        }

        /// <summary>
        /// Поворот против часовой стрелки на угол в градусах
        /// </summary>
        public void Rotate(double angle)
        {
            double a = angle * Math.PI / 180, x = X;
            X = x * Math.Cos(a) - Y * Math.Sin(a);
            Y = x * Math.Sin(a) + Y * Math.Cos(a);
        }

        /// <summary>
        /// Угол в градусах от v1 до v2, положительный против часовой стрелки
        /// </summary>
        public static double AngleBetween(aisVector2D v1, aisVector2D v2)
        {
            return Math.Atan2(v1.X * v2.Y - v2.X * v1.Y, v1.X * v2.X + v1.Y * v2.Y) * 180 / Math.PI;
        }

        /// <summary>
        /// Точка пересечения отрезков p1-p2 и p3-p4, null если они не пересекаются
        /// </summary>
        public static aisVector2D SegmentIntersectionPoint(aisVector2D p1, aisVector2D p2, aisVector2D p3, aisVector2D p4)
        {
            double d = (p2.X - p1.X) * (p4.Y - p3.Y) - (p2.Y - p1.Y) * (p4.X - p3.X);
            if (d == 0) return null;
            double t = ((p3.X - p1.X) * (p4.Y - p3.Y) - (p3.Y - p1.Y) * (p4.X - p3.X)) / d;
            double u = ((p3.X - p1.X) * (p2.Y - p1.Y) - (p3.Y - p1.Y) * (p2.X - p1.X)) / d;
            if (t < 0 || t > 1 || u < 0 || u > 1) return null;
            return new aisVector2D(p1.X + t * (p2.X - p1.X), p1.Y + t * (p2.Y - p1.Y));
        }

        /// <summary>
        /// Разбор строки "x;y" (формат экспорта), null если строка не разобрана
        /// </summary>
        public static aisVector2D FromString(string s)
        {
            var v = s.Split(';');
            return v.Length == 2 && double.TryParse(v[0], NumberStyles.Float, CultureInfo.CurrentCulture, out var x)
                && double.TryParse(v[1], NumberStyles.Float, CultureInfo.CurrentCulture, out var y) ? new aisVector2D(x, y) : null;
        }

        public override bool Equals(object obj) => obj is aisVector2D v && v.Xf == Xf && v.Yf == Yf;
        public override int GetHashCode() => Xf.GetHashCode() ^ (Yf.GetHashCode() * 31);
        public int CompareTo(aisVector2D other) => X != other.X ? X.CompareTo(other.X) : Y.CompareTo(other.Y);

        public static aisVector2D operator -(aisVector2D a, aisVector2D b) => new aisVector2D(a.X - b.X, a.Y - b.Y);
        public static aisVector2D operator *(aisVector2D a, double k) => new aisVector2D(a.X * k, a.Y * k);
    }
}
