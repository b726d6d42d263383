/*
 * Gives an I-section whose two flanges may differ, h1 and b1 at the start of the height and h2 and
 * b2 at its end, and turns these into a closed outline; Visible returns false.
 */
using TallaRel;

namespace TorvoTra.CheckPoint.OporaCrossSection
{
    /// <summary>
    /// Двутавровое сечение с несимм. полками
    /// </summary>
    class ais7OporaCS_typeI_2 : ais7OporaCrossSection
    {
        public override string Description
        {
            get { return "Двутавровое сечение с несимм. полками"; }
        }
        public override bool Visible
        {
            get { return false; }
        }

        [System.ComponentModel.Description("Высота сечения, м")]
        public double h
        {
            get;
            set;
        }
        [System.ComponentModel.Description("Высота наиболее сжатой полки, м")]
        public double h1
        {
            get;
            set;
        }
        [System.ComponentModel.Description("Высота наименее сжатой полки, м")]
        public double h2
        {
            get;
            set;
        }
        [System.ComponentModel.Description("Ширина наиболее сжатой полки, м")]
        public double b1
        {
            get;
            set;
        }
        [System.ComponentModel.Description("Ширина наименее сжатой полки, м")]
        public double b2
        {
            get;
            set;
        }
        [System.ComponentModel.Description("Толщина ребра, м")]
        public double b
        {
            get;
            set;
        }

        public ais7OporaCS_typeI_2(ais7CheckPoint parent)
            : base(parent)
        {
        }

        protected override aisPolygon<aisPoint> Profile
        {
            get
            {
                // The point order matches the equal-flange I-section, but the end flange takes h2
                // and b2 instead of h1 and b1, so h1 = h2 and b1 = b2 give the same thirteen
                // points. For h = 2, h1 = 0.3, b1 = 1, h2 = 0.2, b2 = 0.6 and b = 0.4 the upper
                // half goes (0, 0.5), (0.3, 0.5), (0.3, 0.2), (1.8, 0.2), (1.8, 0.3), (2, 0.3). A
                // web exists only while h1 + h2 stays below h.
                return new aisPolygon<aisPoint>(new aisPoint[] { 
                    newPoint(0, 0),
                    newPoint(0, b1 / 2),
                    newPoint(h1, b1 / 2),
                    newPoint(h1, b / 2),
                    newPoint(h - h2, b / 2),
                    newPoint(h - h2, b2 / 2),
                    newPoint(h, b2 / 2),
                    newPoint(h, -b2 / 2),
                    newPoint(h - h2, -b2 / 2),
                    newPoint(h - h2, -b / 2),
                    newPoint(h1, -b / 2),
                    newPoint(h1, -b1 / 2),
                    newPoint(0, -b1 / 2) });
            }
        }
    }
}
