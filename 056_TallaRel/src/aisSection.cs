using System;
using System.Collections.Generic;
using System.Linq;

namespace TallaRel
{
    /// <summary>
    /// Составное сечение - набор фигур; характеристики относительно общего центра тяжести
    /// (площади и моменты фигур берутся по модулю, обход контура не важен)
    /// </summary>
    [Serializable]
    public class aisSection : List<aisShape>
    {
        public double A => this.Sum(s => Math.Abs(s.A));
        public double Cx => A.IsZero() ? 0 : this.Sum(s => Math.Abs(s.A) * s.Region.Cx) / A;
        public double Cy => A.IsZero() ? 0 : this.Sum(s => Math.Abs(s.A) * s.Region.Cy) / A;
        /// <summary>Момент инерции относительно горизонтальной оси через центр тяжести</summary>
        public double Ix => this.Sum(s => Math.Abs(s.Ix) + Math.Abs(s.A) * Math.Pow(s.Region.Cy - Cy, 2));
        /// <summary>Момент инерции относительно вертикальной оси через центр тяжести</summary>
        public double Iy => this.Sum(s => Math.Abs(s.Iy) + Math.Abs(s.A) * Math.Pow(s.Region.Cx - Cx, 2));
        /// <summary>Момент инерции при кручении - сумма по фигурам</summary>
        public double It => this.Sum(s => Math.Abs(s.It));
        /// <summary>Радиус инерции относительно горизонтальной оси</summary>
        public double ix => A.IsZero() ? 0 : Math.Sqrt(Ix / A);
        /// <summary>Расстояние от центра тяжести до верхней грани</summary>
        public double Ytop => this.Max(s => s.Region.Ymax) - Cy;
        /// <summary>Расстояние от центра тяжести до нижней грани</summary>
        public double Ybot => Cy - this.Min(s => s.Region.Ymin);
    }

    /// <summary>
    /// Геометрические характеристики контура, заданного массивом точек
    /// </summary>
    public static class aisPointsExtensions
    {
        /// <summary>Площадь</summary>
        public static double A(this IEnumerable<aisPoint> profile) => Math.Abs(new aisRegion(profile).A);
        /// <summary>Площадь (то же, что A)</summary>
        public static double Surface(this IEnumerable<aisPoint> profile) => profile.A();
        /// <summary>Момент инерции относительно горизонтальной оси через центр тяжести</summary>
        public static double Ix(this IEnumerable<aisPoint> profile) => Math.Abs(new aisRegion(profile).Ix);
        /// <summary>Момент инерции относительно вертикальной оси через центр тяжести</summary>
        public static double Iy(this IEnumerable<aisPoint> profile) => Math.Abs(new aisRegion(profile).Iy);
        /// <summary>Ордината центра тяжести</summary>
        public static double Center_y(this IEnumerable<aisPoint> profile) => new aisRegion(profile).Cy;
    }
}
