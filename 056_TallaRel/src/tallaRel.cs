/*
 * Provides tolerant double comparisons and per-axis scaling of vectors, boxes and point lists. The
 * point-list overload scales each point through the vector overload and collects the results into
 * a new list.
 */
using System;

namespace TallaRel
{
    public static class aisMathExtension
    {
        /// <summary>
        /// Bounds may come in either order and both are inclusive, so 5.Beetween(7, 5) is true.
        /// </summary>
        public static bool Beetween(this double source, double v1, double v2)
        {
            return source >= Math.Min(v1, v2) && source <= Math.Max(v1, v2);
        }
        public static bool Eq(this double x, double y, double eps)
        {
            // The comparison is strict, so a difference equal to eps counts as unequal.
            return Math.Abs(x - y) < eps;
        }
        public static bool Eq(this double x, double y)
        {
            return x.Eq(y, 0.001);
        }
    }

    public static class tallaRel
    {

        public static aisVector2D Scale(aisVector2D v, double sx, double sy)
        {
            return new aisVector2D(v.X * sx, v.Y * sy);
        }
        public static aisBox Scale(aisBox box, aisVector3D scale)
        {
            return new aisBox(box.minX * scale.X, box.maxX * scale.X, box.minY * scale.Y, box.maxY * scale.Y, box.minZ * scale.Z, box.maxZ * scale.Z);
        }

        public static aisPoints2D Scale(aisPoints2D pts, double sx, double sy)
        {
            aisPoints2D points = new aisPoints2D();
            for (int i = 0; i < pts.Count; i++)
            {
                points.Add(Scale(pts[i], sx, sy));
            }
            return points;
        }
    }

}
