/*
 * Gives a T-section with flange depth h1, flange width b1 and web thickness b as a closed outline
 * reaching to h; Visible returns false.
 */
using TallaRel;

namespace TorvoTra.CheckPoint.OporaCrossSection
{
    /// <summary>
    /// Тавровое сечение
    /// </summary>
    class ais7OporaCS_typeT : ais7OporaCrossSection
    {
        public override string Description
        {
            get { return "Тавровое сечение"; }
        }
        public override bool Visible
        {
            get { return false; }
        }

        public ais7OporaCS_typeT(ais7CheckPoint parent)
            : base(parent)
        {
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

        protected override aisPolygon<aisPoint> Profile
        {
            get
            {
                // Nine points: the flange, b1 wide, spans 0 to h1 along the first coordinate, and
                // the web, b wide, runs on to h. For h = 1.5, h1 = 0.3, b1 = 1.2 and b = 0.4 the
                // upper half goes (0, 0.6), (0.3, 0.6), (0.3, 0.2), (1.5, 0.2).
                return new aisPolygon<aisPoint>(new aisPoint[] { 
                    newPoint(0, 0),
                    newPoint(0, b1 / 2),
                    newPoint(h1, b1 / 2),
                    newPoint(h1, b / 2),
                    newPoint(h, b / 2),
                    newPoint(h, -b / 2),
                    newPoint(h1, -b / 2),
                    newPoint(h1, -b1 / 2),
                    newPoint(0, -b1 / 2) });
            }
        }
    }
}
