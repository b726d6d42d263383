using System;
using System.Globalization;

namespace TallaRel
{
    /// <summary>
    /// Вектор (точка) в пространстве; сравнение ведётся с точностью float
    /// </summary>
    public class aisVector3D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public float Xf => (float)X;
        public float Yf => (float)Y;
        public float Zf => (float)Z;

        public aisVector3D() { }
        public aisVector3D(double x, double y, double z)
        {
            set(x, y, z);
        }

        public void set(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public void Nullify() => set(0, 0, 0);

        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        public void Normalize()
        {
            var l = Length;
            set(X / l, Y / l, Z / l);
        }

        public aisVector3D GetNormalized() => this * (1 / Length);

        public aisVector3D crossProduct(aisVector3D v) => new aisVector3D(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);

        public double DotProduct(aisVector3D v) => X * v.X + Y * v.Y + Z * v.Z;

        public bool Equals2D(aisVector3D v) => v.Xf == Xf && v.Yf == Yf;

        public aisVector2D To2D() => new aisVector2D(X, Y);

        /// <summary>
        /// Разбор строки "x;y;z" (формат экспорта), null если строка не разобрана
        /// </summary>
        public static aisVector3D FromString(string s)
        {
            var v = s.Split(';');
            return v.Length == 3 && double.TryParse(v[0], NumberStyles.Float, CultureInfo.CurrentCulture, out var x)
                && double.TryParse(v[1], NumberStyles.Float, CultureInfo.CurrentCulture, out var y)
                && double.TryParse(v[2], NumberStyles.Float, CultureInfo.CurrentCulture, out var z) ? new aisVector3D(x, y, z) : null;
        }

        public override bool Equals(object obj) => obj is aisVector3D v && Equals2D(v) && v.Zf == Zf;
        public override int GetHashCode() => Xf.GetHashCode() ^ (Yf.GetHashCode() * 31) ^ (Zf.GetHashCode() * 17);

        public static implicit operator aisVector2D(aisVector3D v) => v?.To2D();
        public static aisVector3D operator +(aisVector3D a, aisVector3D b) => new aisVector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static aisVector3D operator -(aisVector3D a, aisVector3D b) => new aisVector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static aisVector3D operator -(aisVector3D a) => new aisVector3D(-a.X, -a.Y, -a.Z);
        public static aisVector3D operator *(aisVector3D a, double k) => new aisVector3D(a.X * k, a.Y * k, a.Z * k);
        public static aisVector3D operator *(double k, aisVector3D a) => a * k;
    }
}
