/*
 * Keeps one longitudinal profile of the surface as a list of 2D points, along with the smallest
 * and largest point X. Range queries can then skip filtering when the requested range already
 * covers every point.
 */
using TallaRel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace TorvoTra.SfData
{
    public partial class ais7Surface
    {
        [DataContract]
        class ais7ProfileCache : List<aisVector2D>
        {
            [DataMember]
            public double MinValue { get; protected set; }
            [DataMember]
            public double MaxValue { get; protected set; }

            public ais7ProfileCache(List<aisVector2D> profile) : base()
            {
                this.AddRange(profile);

                // An empty profile gets 0 for both bounds, so Min and Max are never called on an
                // empty sequence.
                this.MinValue = profile.Count > 0
                    ? profile.Min(item => item.X) : 0;
                this.MaxValue = profile.Count > 0
                    ? profile.Max(item => item.X) : 0;
            }

            internal aisPoints2D Filter(double minY, double maxY)
            {
                var pts = new aisPoints2D();

                // Filtering happens only when the range cuts off part of the profile. For example,
                // a profile spanning 0..10 passed double.MinValue..double.MaxValue is copied
                // whole. Either way the caller gets a new list.
                if (minY > this.MinValue || maxY < this.MaxValue)
                {
                    pts.AddRange(this.Where(item => item.X >= minY && item.X <= maxY).ToArray());
                    return pts;
                }

                // если и так все точки попадают в диапазон от minY до maxY
                pts.AddRange(this.ToArray());
                return pts;
            }
        }
    }
}
