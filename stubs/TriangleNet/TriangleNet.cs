/*
 * Stand-in for the Triangle.NET mesh library (Polygon, Vertex, options, Triangulate, Mesh.Triangles,
 * Triangle.GetVertexID): a plain Bowyer-Watson Delaunay triangulation of the polygon's points; the
 * constraint and quality options are accepted and not applied. Vertex ids are the insertion order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using TriangleNet.Topology;

namespace TriangleNet.Geometry
{
    public class Vertex
    {
        public double X { get; }
        public double Y { get; }
        public int ID { get; internal set; }
        public Vertex(double x, double y) { X = x; Y = y; }
    }

    public interface IPolygon
    {
        List<Vertex> Points { get; }
    }

    public class Polygon : IPolygon
    {
        public List<Vertex> Points { get; }
        public Polygon(int capacity) { Points = new List<Vertex>(capacity); }
        public void Add(Vertex v) { v.ID = Points.Count; Points.Add(v); }
    }

    public static class ExtensionMethods
    {
        public static IMesh Triangulate(this IPolygon polygon, ConstraintOptions options, QualityOptions quality)
        {
            return new Mesh(polygon.Points);
        }
    }
}

namespace TriangleNet.Meshing
{
    public class ConstraintOptions { }
    public class QualityOptions { }
}

namespace TriangleNet.Topology
{
    public class Triangle
    {
        internal readonly Vertex[] v;
        internal Triangle(Vertex a, Vertex b, Vertex c) { v = new[] { a, b, c }; }
        public int GetVertexID(int index) { return v[index].ID; }
    }
}

namespace TriangleNet
{
    public interface IMesh
    {
        ICollection<Triangle> Triangles { get; }
    }

    public class Mesh : IMesh
    {
        public ICollection<Triangle> Triangles { get; } = new List<Triangle>();

        internal Mesh(List<Vertex> points)
        {
            if (points.Count < 3) return;
            double minX = points.Min(p => p.X), maxX = points.Max(p => p.X), minY = points.Min(p => p.Y), maxY = points.Max(p => p.Y);
            double d = Math.Max(maxX - minX, maxY - minY) * 20 + 1, cx = (minX + maxX) / 2, cy = (minY + maxY) / 2;
            var s = new[] { new Vertex(cx - d, cy - d) { ID = -1 }, new Vertex(cx + d, cy - d) { ID = -1 }, new Vertex(cx, cy + d) { ID = -1 } };
            var tris = new List<Triangle> { new Triangle(s[0], s[1], s[2]) };
            foreach (var p in points)
            {
                var bad = tris.Where(t => InCircle(t, p)).ToList();
                var edges = new List<Vertex[]>();
                foreach (var t in bad)
                    for (int i = 0; i < 3; i++)
                    {
                        var e = new[] { t.v[i], t.v[(i + 1) % 3] };
                        int k = edges.FindIndex(x => (x[0] == e[0] && x[1] == e[1]) || (x[0] == e[1] && x[1] == e[0]));
                        if (k >= 0) edges.RemoveAt(k); else edges.Add(e);
                    }
                tris.RemoveAll(bad.Contains);
                foreach (var e in edges) tris.Add(new Triangle(e[0], e[1], p));
            }
            foreach (var t in tris.Where(t => t.v.All(x => !s.Contains(x)))) Triangles.Add(t);
        }

        static bool InCircle(Triangle t, Vertex p)
        {
            double ax = t.v[0].X - p.X, ay = t.v[0].Y - p.Y, bx = t.v[1].X - p.X, by = t.v[1].Y - p.Y, cx = t.v[2].X - p.X, cy = t.v[2].Y - p.Y;
            double det = (ax * ax + ay * ay) * (bx * cy - cx * by) - (bx * bx + by * by) * (ax * cy - cx * ay) + (cx * cx + cy * cy) * (ax * by - bx * ay);
            double orient = (t.v[1].X - t.v[0].X) * (t.v[2].Y - t.v[0].Y) - (t.v[1].Y - t.v[0].Y) * (t.v[2].X - t.v[0].X);
            return orient > 0 ? det > 0 : det < 0;
        }
    }
}
