/*
 * Gives an I-section with equal flanges as four size properties and turns them into a closed
 * outline; Visible returns false.
 */
using TallaRel;

namespace TorvoTra.CheckPoint.OporaCrossSection
{
    /// <summary>
    /// Двутавровое сечение с симм. полками
    /// </summary>
    class ais7OporaCS_typeI : ais7OporaCrossSection
    {
        public override string Description
        {
            get { return "Двутавровое сечение с симм. полками"; }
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
        [System.ComponentModel.Description("Высота полки, м")]
        public double h1
        {
            get;
            set;
        }
        [System.ComponentModel.Description("Ширина полки, м")]
        public double b1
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

        public ais7OporaCS_typeI(ais7CheckPoint parent)
            : base(parent)
        {
        }

        protected override aisPolygon<aisPoint> Profile
        {
            get
            {
                // Thirteen points walk the outline. The first coordinate runs along h and the
                // second across, centred on zero, with flanges b1 wide and h1 deep at both ends
                // and a web b wide between them. For h = 2, h1 = 0.3, b1 = 1 and b = 0.4 the upper
                // half goes (0, 0.5), (0.3, 0.5), (0.3, 0.2), (1.7, 0.2), (1.7, 0.5), (2, 0.5).
                // The outline stays simple only while h1 is below h/2 and b is below b1.
                return new aisPolygon<aisPoint>(new aisPoint[] { 
                    newPoint(0, 0),
                    newPoint(0, b1 / 2),
                    newPoint(h1, b1 / 2),
                    newPoint(h1, b / 2),
                    newPoint(h - h1, b / 2),
                    newPoint(h - h1, b1 / 2),
                    newPoint(h, b1 / 2),
                    newPoint(h, -b1 / 2),
                    newPoint(h - h1, -b1 / 2),
                    newPoint(h - h1, -b / 2),
                    newPoint(h1, -b / 2),
                    newPoint(h1, -b1 / 2),
                    newPoint(0, -b1 / 2) });
            }
        }
    }
}
