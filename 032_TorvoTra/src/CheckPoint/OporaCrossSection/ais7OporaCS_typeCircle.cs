/*
 * Describes a solid round section of radius r and replaces the base carcass with
 * ais7OporaCSCarcass_Circle. The outline is 72 points at 5° steps, so the base Width and Height
 * both come out as 2r.
 */
using TallaRel;
using System;
using System.ComponentModel;

namespace TorvoTra.CheckPoint.OporaCrossSection
{
    class ais7OporaCS_typeCircle : ais7OporaCrossSection
    {
        public override string Description { get { return "Круглое сплошное"; } }
        /// <summary>
        /// Внешний радиус сечения, м
        /// </summary>
        [Description("Внешний радиус сечения, м")]
        public double r { get; set; }
        /// <summary>
        /// Радиус расположения арматуры, м
        /// </summary>
        [Description("Радиус расположения арматуры, м")]
        public double rs { get; set; }

        public ais7OporaCS_typeCircle(ais7CheckPoint parent) : base(parent)
        {
            // Replaces the carcass the base constructor created.
            Carcass = new ais7OporaCSCarcass_Circle(this);
        }


        protected override aisPolygon<aisPoint> Profile
        {
            get
            {
                var ret = new aisPolygon<aisPoint>();
                // x comes from the sine and y from the cosine, so the first point is (0, r).
                for (short angle = 0; angle < 360; angle += 5)
                    ret.Add(new aisPoint((float)(Math.Sin(angle / 180.0 * Math.PI) * r), (float)(Math.Cos(angle / 180.0 * Math.PI) * r)));
                return ret;
            }
        }
    }
}
