using System;

namespace TallaRel
{
    /// <summary>
    /// Фигура сечения, заданная регионом (контуром)
    /// </summary>
    [Serializable]
    public class aisShape
    {
        public aisRegion Region { get; set; } = new aisRegion();

        public aisShape() { }
        public aisShape(aisRegion region)
        {
            Region = region;
        }

        /// <summary>
        /// Контур в локальных координатах (начало в точке привязки)
        /// </summary>
        public virtual aisRegion GetLocalRegion() => Region;

        /// <summary>
        /// Поворот локального контура на угол angle (рад) и перенос в точку beginPoint
        /// </summary>
        public void SetLocalRegion(aisRegion region, aisPoint beginPoint, double angle)
        {
            region.Rotate(new aisVector2D(0, 0), angle);
            region.Translate(beginPoint.X, beginPoint.Y);
            Region = region;
        }

        public double A => Region.A;
        public double Ix => Region.Ix;
        public double Iy => Region.Iy;
        public double Width => Region.Xmax - Region.Xmin;
        public double Height => Region.Ymax - Region.Ymin;

        /// <summary>
        /// Момент инерции при кручении (приближение Сен-Венана A^4 / (4π²·Ip))
        /// </summary>
        public virtual double It => Math.Pow(A, 4) / (4 * Math.PI * Math.PI * (Ix + Iy));
    }
}
