/*
 * Gives the box section its area, first moment and moment of inertia from b and h as for a full
 * rectangle, and a plain carcass.
 */
using System;
using TallaRel;

namespace TorvoTra.CheckPoint.OporaCrossSection
{
	/// <summary>
	/// Коробчатое
	/// </summary>
	class ais7OporaCS_typeRect : ais7OporaCrossSection
	{
        public override string Description
        {
            get { return "Коробчатое"; }
        }
        public override bool Visible
        {
            get { return true; }
        }

        /// <summary>
        /// Ab times h/2: with b = 2 and h = 3, Ab is 6 and Sbaa is 9.
        /// </summary>
        public override double Sbaa
        {
            get { return Ab * h / 2; }
        }
        public override double Ab
        {
            get { return b * h; }
        }
        /// <summary>
        /// b·h³/12, so b = 2 and h = 3 give 4.5.
        /// </summary>
        public override double Ib
        {
            get { return b * Math.Pow(h, 3) / 12;}
        }

        public ais7OporaCS_typeRect(ais7CheckPoint parent)
            : base(parent)
        {
            Carcass = new ais7OporaCSCarcass(this);
        }

        protected override aisPolygon<aisPoint> Profile
        {
            get
            {
                return new aisPolygon<aisPoint>(new aisPoint[] { newPoint(0, 0), newPoint(0, h / 2), newPoint(b, h / 2), newPoint(b, -h / 2), newPoint(0, -h / 2) });
            }
        }
	}
}
