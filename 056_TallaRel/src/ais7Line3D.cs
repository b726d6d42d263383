using System;

namespace TallaRel
{
    /// <summary>
    /// Положение точки относительно направленной линии в плане
    /// </summary>
    public enum aisMathVectorMutual { left, right, on }

    /// <summary>
    /// Отрезок в пространстве от point1 до point2
    /// </summary>
    public class ais7Line3D
    {
        public aisVector3D point1 { get; set; }
        public aisVector3D point2 { get; set; }

        public ais7Line3D(aisVector3D point1, aisVector3D point2)
        {
            this.point1 = point1;
            this.point2 = point2;
        }

        public double MinX => Math.Min(point1.X, point2.X);
        public double MaxX => Math.Max(point1.X, point2.X);
        public double MinY => Math.Min(point1.Y, point2.Y);
        public double MaxY => Math.Max(point1.Y, point2.Y);

        public void Clear()
        {
            point1 = null;
            point2 = null;
        }

        public aisMathVectorMutual ClassifyInPlan(aisVector2D point)
        {
            var s = (point2.X - point1.X) * (point.Y - point1.Y) - (point.X - point1.X) * (point2.Y - point1.Y);
            return s > 0 ? aisMathVectorMutual.left : s < 0 ? aisMathVectorMutual.right : aisMathVectorMutual.on;
        }

        /// <summary>
        /// Пересечение с плоскостью x = X: точка (y, z)
        /// </summary>
        public aisVector2D CrossPointOnXPlane(double X)
        {
            var t = (X - point1.X) / (point2.X - point1.X);
            return new aisVector2D(point1.Y + t * (point2.Y - point1.Y), point1.Z + t * (point2.Z - point1.Z));
        }

        /// <summary>
        /// Пересечение с плоскостью y = Y: точка (x, z)
        /// </summary>
        public aisVector2D CrossPointOnYPlane(double Y)
        {
            var t = (Y - point1.Y) / (point2.Y - point1.Y);
            return new aisVector2D(point1.X + t * (point2.X - point1.X), point1.Z + t * (point2.Z - point1.Z));
        }
    }
}
