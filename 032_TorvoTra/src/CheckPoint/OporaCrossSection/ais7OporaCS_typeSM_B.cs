/*
 * Builds a streamlined solid outline with round ends: a straight part of length c capped by
 * semicircles of diameter b, drawn as points at five-degree steps.
 */
using System;
using TallaRel;

namespace TorvoTra.CheckPoint.OporaCrossSection
{
    /// <summary>
    /// Сплошное обтекаемой формы (тип Б)
    /// </summary>
    class ais7OporaCS_typeSM_B : ais7OporaCrossSection
    {
        public override string Description
        {
            get { return "Сплошное обтекаемой формы (тип Б)"; }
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

        public ais7OporaCS_typeSM_B(ais7CheckPoint parent)
            : base(parent)
        {
        }

        protected override aisPolygon<aisPoint> Profile
        {
            get
            {
                aisPolygon<aisPoint> Vertex = new aisPolygon<aisPoint>();
                Vertex.Add(new aisPoint(0, 0));
                // The upper arc, centred on (b/2, c/2), runs from (0, c/2) over the top to (b,
                // c/2). With b = 2 and c = 4 the 90-degree point is (1, 3).
                for (int i = 180; i >= 0; i -= 5)
                {
                    Vertex.Add(new aisPoint((float)(Math.Cos(i / 180.0 * Math.PI) * b / 2 + b / 2), (float)(Math.Sin(i / 180.0 * Math.PI) * b / 2 + c / 2)));
                }
                // The lower arc, centred on (b/2, -c/2), runs back from (b, -c/2) under the bottom
                // to (0, -c/2) and closes the outline.
                for (int i = 360; i >= 180; i -= 5)
                {
                    Vertex.Add(new aisPoint((float)(Math.Cos(i / 180.0 * Math.PI) * b / 2 + b / 2), (float)(Math.Sin(i / 180.0 * Math.PI) * b / 2 - c / 2)));
                }
                return Vertex;
            }
        }
    }
}
