/*
 * Groups four public 3D points, each a new aisVector3D per instance.
 */
namespace TallaRel
{
    public class aisQuad
    {
        public aisVector3D p1 = new aisVector3D();
        public aisVector3D p2 = new aisVector3D();
        public aisVector3D p3 = new aisVector3D();
        public aisVector3D p4 = new aisVector3D();
    }
}
