/*
 * A 3D point that records a copy of the source point it was offset from, or null when both share X
 * and Y. Replace moves the point so it sits half a new wheel's width and height from that source,
 * staying on the same side.
 */
using TallaRel;

namespace TorvoTra.SfData
{
    public class ais7Vector3D_adaptive : aisVector3D
    {
        public aisVector3D SourcePoint {get; set;}
        public ais7Vector3D_adaptive(double x, double y, double z, aisVector3D source) : base(x, y, z) 
        {
            this.SourcePoint = !source.Equals2D(this) ? new aisVector3D(source.X, source.Y, source.Z) : null;
        }

        public void Replace(aisSize newWheel)
        {
            if (this.SourcePoint  != null)
            {
                if (this.X < this.SourcePoint.X )
                    this.X = this.SourcePoint.X - newWheel.Width/2f;
                else this.X = this.SourcePoint.X + newWheel.Width / 2f;

                if (this.Y < this.SourcePoint.Y)
                    this.Y = this.SourcePoint.Y - newWheel.Height / 2f;
                else this.Y = this.SourcePoint.Y + newWheel.Height / 2f;
            }
            
        }

    }
}
