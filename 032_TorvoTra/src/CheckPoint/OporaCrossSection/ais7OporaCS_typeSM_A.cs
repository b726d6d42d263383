/*
 * Builds a streamlined solid outline. A straight part of length c and width b is closed at both
 * ends by pointed tips, and the angle a in degrees sets how sharp they are.
 */
using System;
using TallaRel;

namespace TorvoTra.CheckPoint.OporaCrossSection
{
    /// <summary>
    /// Сплошное обтекаемой формы (тип А)
    /// </summary>
    class ais7OporaCS_typeSM_A : ais7OporaCrossSection
    {
        public override string Description
        {
            get { return "Сплошное обтекаемой формы (тип А)"; }
        }
        public override ais7CSType CSType
        {
            get { return ais7CSType.Beton; }
        }

        [System.ComponentModel.Description("Размер прямолинейной части, м")]
        public double c
        {
            get;
            set;
        }
        [System.ComponentModel.Description("Ширина опоры, м")]
        public double b
        {
            get;
            set;
        }
        [System.ComponentModel.Description("Угол заострения, град")]
        public double a
        {
            get;
            set;
        }

        public ais7OporaCS_typeSM_A(ais7CheckPoint parent)
            : base(parent)
        {
        }

        protected override aisPolygon<aisPoint> Profile
        {
            get
            {
                // a/360·π is half the angle in radians, so each tip lies (b/2)/tan(a/2) beyond the
                // straight part; a = 90 puts it b/2 out. For a of 0 or less, or 180 or more, the
                // tip point repeats the previous corner and that end stays flat.
                return new aisPolygon<aisPoint>(new aisPoint[] { 
                    newPoint(0, 0), 
                    newPoint(0, c / 2), 
                    ((a > 0) & (a < 180)) ? newPoint(b / 2, c / 2 + (b / 2) / Math.Tan(a / 360 * Math.PI)) : newPoint(0, c / 2),
                    newPoint(b, c / 2), 
                    newPoint(b, -c / 2), 
                    ((a > 0) & (a < 180)) ? newPoint(b / 2, -c / 2  - (b / 2) / Math.Tan(a / 360 * Math.PI)) : newPoint(b, -c / 2), 
                    newPoint(0, -c / 2) });
            }
        }
    }
}
