/*
 * Holds the dimensions and catalogue properties shared by the rolled steel sections. The derived
 * angle, channel, I-beam and T-beam classes fill these from a line of catalogue data and build
 * their outlines from h, b, d, R, r and ShelfDeviation. The derived constructors multiply the
 * linear sizes by 0.1, while _A, _Ix and _Iy keep the catalogue values as read.
 */
using System;
using TallaRel;

namespace TorvoTra.PsModels.SteelSection
{
    [Serializable]
    public class ais7Rolled : aisShape
    {

        public string Assortment { get; set; }

        /// <summary>
        /// Высота двутавра
        /// </summary>
        public double h { get; set; }

        /// <summary>
        /// Ширина полки двутавра
        /// </summary>
        public double b { get; set; }

        /// <summary>
        /// Толщина стенки двутавра
        /// </summary>
        public double d { get; set; }

        /// <summary>
        /// Радиус закругления стенки (внутренний)
        /// </summary>
        public virtual double R { get; set; }

        /// <summary>
        /// отклонения полки,  для двутавра и швеллера = 0, для уголка = -1
        /// </summary>
        public double ShelfDeviation { get; set; }

        /// <summary>
        /// Радиус закругления полки (внешний)
        /// </summary>
        public double r { get; set; }

        /// <summary>
        /// Расчетная толщина для расчета на устойчивость по СНиП II-23-81
        /// </summary>
        public virtual double delta
        {
            get
            {
                // The web thickness is the default; the channel overrides this with its flange
                // thickness t.
                return d;
            }
        }

        /// <summary>
        ///  Площадь сечения, см^2 (сортамент РФ, Гид. 0,000001)
        /// </summary>
        public double _A { get; set; }

        /// <summary>
        /// Момент инерции относительно оси 0х, см4
        /// </summary>
        public double _Ix { get; set; }

        /// <summary>
        /// Момент инерции относительно оси 0y, см4
        /// </summary>
        public double _Iy { get; set; }

        /// <summary>
        /// смещение центра тяжести, для двутавра = b/2, для швеллера - х0
        /// </summary>
        protected double _Xo { get; set; }
        /// <summary>
        /// Only the angle and T-beam constructors fill this from their catalogue line; the other
        /// sections leave it at 0.
        /// </summary>
        protected double _Yo { get; set; }

        public ais7Rolled() { }
    }
}
