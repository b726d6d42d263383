/*
 * Represents a triangle by three 3D vertices and answers plan-view (XY) questions about it:
 * whether a point is inside it, whether a point is inside its circumcircle, and the Z of its plane
 * at a given XY. Only the three-point constructor, also reached through the index constructor,
 * fills the XY bounds and the axis-parallel edge references. Reassigning a vertex afterwards does
 * not refresh them. Edges and vertex arrays are rebuilt on each access rather than stored. Vertex
 * positions in a point list are looked up once and then cached.
 */
using System;
using System.Linq;
namespace TallaRel
{
    [System.Runtime.Serialization.DataContract]
    public class ais7Triang3D
    {
        [System.Runtime.Serialization.DataMember]
        public aisVector3D point1 { get; set; }
        [System.Runtime.Serialization.DataMember]
        public aisVector3D point2 { get; set; }
        [System.Runtime.Serialization.DataMember]
        public aisVector3D point3 { get; set; }
        public aisVector3D[] points { get { return new aisVector3D[] { point1, point2, point3 }; } }
        public bool IsPointAtAngle(aisVector3D point) { return point1.Equals(point) || point2.Equals(point) || point3.Equals(point); }
        /// <summary>
        /// Cached positions of the vertices in a point list, where -1 means not looked up yet. They
        /// are not cleared when a vertex property is reassigned.
        /// </summary>
        int i1 = -1; int i2 = -1; int i3 = -1;
        /// <summary>
        /// Looks the vertex up in the first list passed and returns that position on later calls,
        /// even for a different list. If IndexOf gives -1 the cache stays unset, so the search
        /// repeats on the next call.
        /// </summary>
        public int point1Index(aisPolygon<aisVector3D> points)
        {
            if (i1 == -1) i1 = points.IndexOf(point1);
            return i1;
        }
        public int point2Index(aisPolygon<aisVector3D> points)
        {
            if (i2 == -1) i2 = points.IndexOf(point2);
            return i2;
        }
        public int point3Index(aisPolygon<aisVector3D> points)
        {
            if (i3 == -1) i3 = points.IndexOf(point3);
            return i3;
        }
        public ais7Triang3D() { }
        /// <summary>
        /// Builds the triangle from positions in pt and seeds the index cache with them, so the
        /// point*Index methods return these positions without searching.
        /// </summary>
        public ais7Triang3D(int point1Index, int point2Index, int point3Index, System.Collections.Generic.List<aisVector3D> pt) : this(pt[point1Index], pt[point2Index], pt[point3Index]) { i1 = point1Index; i2 = point2Index; i3 = point3Index; }
        public ais7Triang3D(aisVector3D point1, aisVector3D point2, aisVector3D point3)
        {
            this.point1 = point1;
            this.point2 = point2;
            this.point3 = point3;
            // Plan bounding values used by IsCrossedByX; Z extent is not tracked.
            MinX = Math.Min(point1.X, Math.Min(point2.X, point3.X));
            MaxX = Math.Max(point1.X, Math.Max(point2.X, point3.X));
            MinY = Math.Min(point1.Y, Math.Min(point2.Y, point3.Y));
            MaxY = Math.Max(point1.Y, Math.Max(point2.Y, point3.Y));
            // An edge whose endpoints have equal Y runs parallel to the X axis and becomes
            // LineOrtX; equal X gives LineOrtY. Two edges can qualify only when all three vertices
            // share that coordinate, and then the later one in line1, line2, line3 order wins.
            // Both stay null when no edge is axis-parallel.
            LineOrtX = null;
            LineOrtY = null;
            foreach (ais7Line3D line in Lines)
            {
                if (line.point1.Y == line.point2.Y) LineOrtX = line;
                if (line.point1.X == line.point2.X) LineOrtY = line;
            }
            JustRealPoints = true;
        }
        public ais7Line3D line1 { get { return new ais7Line3D(point1, point2); } }
        public ais7Line3D line2 { get { return new ais7Line3D(point2, point3); } }
        public ais7Line3D line3 { get { return new ais7Line3D(point3, point1); } }

        public ais7Line3D[] Lines { get { return new ais7Line3D[] { line1, line2, line3 }; } }
        public ais7Line3D LineOrtX { get; set; }
        public ais7Line3D LineOrtY { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool JustRealPoints { get; set; }
        /// <summary>
        /// The point is accepted when none of the directed edges 1→2, 2→3, 3→1 classifies it as
        /// left. The result therefore depends on the order of the vertices as well as on their
        /// positions.
        /// </summary>
        public bool IsInsideTriangle(aisVector2D point)
        {
            ais7Line3D line1 = new ais7Line3D(point1, point2);
            bool s1 = line1.ClassifyInPlan(point) != aisMathVectorMutual.left;
            ais7Line3D line2 = new ais7Line3D(point2, point3);
            bool s2 = line2.ClassifyInPlan(point) != aisMathVectorMutual.left;
            ais7Line3D line3 = new ais7Line3D(point3, point1);
            bool s3 = line3.ClassifyInPlan(point) != aisMathVectorMutual.left;
            return s1 && s2 && s3;
        }
        public aisVector2D[] LinesCenterPoints
        {
            get
            {
                // Midpoints in plan of edges 1→2, 2→3, 3→1, in that order; Z is dropped.
                return Lines.ToList().ConvertAll(item => new aisVector2D((item.point1.X + item.point2.X) / 2, (item.point1.Y + item.point2.Y) / 2)).ToArray();
            }
        }
        /// <summary>
        /// Both bounds are inclusive.
        /// </summary>
        public bool IsCrossedByX(double X)
        {
            return X >= MinX && X <= MaxX;
        }

        [System.Runtime.Serialization.DataMember]
        public double MinX { get; set; }
        [System.Runtime.Serialization.DataMember]
        public double MaxX { get; set; }
        [System.Runtime.Serialization.DataMember]
        public double MinY { get; set; }
        [System.Runtime.Serialization.DataMember]
        public double MaxY { get; set; }
        public double GetZ(aisVector2D point)
        {

            double x1 = point1.X, y1 = point1.Y, z1 = point1.Z;
            double x2 = point2.X, y2 = point2.Y, z2 = point2.Z;
            double x3 = point3.X, y3 = point3.Y, z3 = point3.Z;
            // a and b are the X and Y parts of the cross product of edges 1→2 and 1→3, and c is
            // its Z part with the sign flipped, so the plane gives Z = z1 + (a·dx + b·dy)/c.
            // Example: vertices (0,0,0), (1,0,0), (0,1,1) give a=0, b=-1, c=-1, and the point (0,
            // 0.5) gets Z = 0.5. When the vertices are collinear in plan, c is 0 and the division
            // yields an infinity or NaN.
            double a = (y2 - y1) * (z3 - z1) - (y3 - y1) * (z2 - z1);
            double b = (z2 - z1) * (x3 - x1) - (z3 - z1) * (x2 - x1);
            double c = (x3 - x1) * (y2 - y1) - (x2 - x1) * (y3 - y1);

            return ((point.X - point1.X) * a + (point.Y - point1.Y) * b) / c + point1.Z;
        }
        public bool IsInCircumcircle(aisVector2D point)
        {
            {
                // All three Y values equal means the vertices are collinear and have no
                // circumcircle, so the point is reported outside.
                if ((Math.Abs(point1.Y - point2.Y) < double.Epsilon) && (Math.Abs(point2.Y - point3.Y) < double.Epsilon))
                    return false;

                double x_center, y_center;

                // The centre lies where the perpendicular bisectors of edges 1→2 and 2→3 meet, and
                // m1 and m2 are their slopes. A horizontal edge has a vertical bisector, so its
                // branch takes x_center from that edge's midpoint and y from the other bisector.
                // Example: (0,0), (2,0), (0,2) take this branch with m2 = 1 and midpoint (1,1),
                // which gives centre (1,1).
                if (Math.Abs(point2.Y - point1.Y) < double.Epsilon)
                {
                    double m2 = -(point3.X - point2.X) / (point3.Y - point2.Y);
                    double mx2 = (point2.X + point3.X) / 2.0;
                    double my2 = (point2.Y + point3.Y) / 2.0;
                    x_center = (point2.X + point1.X) / 2.0;
                    y_center = (m2 * (x_center - mx2) + my2);
                }
                else if (Math.Abs(point3.Y - point2.Y) < double.Epsilon)
                {
                    double m1 = -(point2.X - point1.X) / (point2.Y - point1.Y);
                    double mx1 = (point1.X + point2.X) / 2.0;
                    double my1 = (point1.Y + point2.Y) / 2.0;
                    x_center = (point3.X + point2.X) / 2.0;
                    y_center = (m1 * (x_center - mx1) + my1);
                }
                else
                {
                    double m1 = -(point2.X - point1.X) / (point2.Y - point1.Y);
                    double m2 = -(point3.X - point2.X) / (point3.Y - point2.Y);
                    double mx1 = (point1.X + point2.X) / 2.0;
                    double my1 = (point1.Y + point2.Y) / 2.0;
                    double mx2 = (point2.X + point3.X) / 2.0;
                    double my2 = (point2.Y + point3.Y) / 2.0;
                    // General case: the intersection of the two bisector lines. Equal slopes,
                    // meaning collinear vertices not on one horizontal line, make this divide by
                    // zero.
                    x_center = (m1 * mx1 - m2 * mx2 + my2 - my1) / (m1 - m2);
                    y_center = (m1 * (x_center - mx1) + my1);
                }

                // Compares squared distances to the centre, with vertex 2 giving the radius; the
                // strict < puts points on the circle outside. Example: centre (1,1) has radius² 2,
                // so (1,2) at distance² 1 is inside.
                return Math.Pow(point.X - x_center, 2) + Math.Pow(point.Y - y_center, 2) < Math.Pow(point2.X - x_center, 2) + Math.Pow(point2.Y - y_center, 2);
            }
        }
        public override bool Equals(object obj)
        {
            if (!(obj is ais7Triang3D)) return false;
            ais7Triang3D triag = (ais7Triang3D)obj;
            // Triangles are equal when they have the same vertices in the same cyclic order,
            // starting at any of the three. The reversed order (1,3,2) is not equal.
            return (triag.point1.Equals(point1) && triag.point2.Equals(point2) && triag.point3.Equals(point3)) || (triag.point1.Equals(point2) && triag.point2.Equals(point3) && triag.point3.Equals(point1)) || (triag.point1.Equals(point3) && triag.point2.Equals(point1) && triag.point3.Equals(point2));
        }
        public override int GetHashCode()
        {
            // XOR of the vertex hashes does not depend on order, so triangles that are equal under
            // rotation hash alike.
            return PointHash(point1) ^ PointHash(point2) ^ PointHash(point3);
        }
        private static int PointHash(object p)
        {
            return p == null ? 0 : p.GetHashCode();
        }
    }
}
