/*
 * Describes a ring section by an outer radius r and an inner radius r1, reports GBeton as its
 * section type and gives it a circular carcass in the constructor. Its outline is one polygon
 * built from both radii.
 */
using TallaRel;
using System;

namespace TorvoTra.CheckPoint.OporaCrossSection
{
    /// <summary>
    /// Круглое кольцевое
    /// </summary>
    class ais7OporaCS_typeCircle2 : ais7OporaCS_typeCircle
    {
        public override string Description
        {
            get { return "Круглое кольцевое"; }
        }
        public override ais7CSType CSType
        {
            get { return ais7CSType.GBeton; }
        }

        [System.ComponentModel.Description("Внешний радиус сечения, м")]
        public double r
        {
            get;
            set;
        }
        [System.ComponentModel.Description("Внутренний радиус сечения, м")]
        public double r1
        {
            get;
            set;
        }

        public ais7OporaCS_typeCircle2(ais7CheckPoint parent)
            : base(parent)
        {
            Carcass = new ais7OporaCSCarcass_Circle(this);
        }

        protected override aisPolygon<aisPoint> Profile
        {
            get
            {
                aisPolygon<aisPoint> Vertex = new aisPolygon<aisPoint>();
                // Outer circle: angles 0 to 360 in steps of 10 give 37 points, because x takes the
                // sine and y the cosine. The last point repeats the first at (0, r).
                for (Int16 i = 0; i <= 360; i += 10)
                {
                    Vertex.Add(new aisPoint((float)(Math.Sin(i / 180.0 * Math.PI) * r), (float)(Math.Cos(i / 180.0 * Math.PI) * r)));
                }
                // The inner circle runs the opposite way, from (0, r1) back to (0, r1), so both
                // circles form one outline joined along the y axis.
                for (Int16 i = 360; i >= 0; i -= 10)
                {
                    Vertex.Add(new aisPoint((float)(Math.Sin(i / 180.0 * Math.PI) * r1), (float)(Math.Cos(i / 180.0 * Math.PI) * r1)));
                }
                return Vertex;
            }
        }
    }
}
