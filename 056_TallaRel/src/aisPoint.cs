namespace TallaRel
{
    /// <summary>
    /// Точка на плоскости с координатами float
    /// </summary>
    public struct aisPoint
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Xf => X;
        public float Yf => Y;
        public int Xi => System.Convert.ToInt32(X);
        public int Yi => System.Convert.ToInt32(Y);

        public aisPoint(float x, float y)
        {
            X = x;
            Y = y;
        }

        public aisPoint(double x, double y) : this((float)x, (float)y) { }

        public static aisPoint Zero => new aisPoint(0, 0);

        public static implicit operator aisPoint(aisVector2D v) => new aisPoint(v.X, v.Y);

        public override bool Equals(object obj) => obj is aisPoint p && p.X == X && p.Y == Y;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 31);
        public static bool operator ==(aisPoint a, aisPoint b) => a.Equals(b);
        public static bool operator !=(aisPoint a, aisPoint b) => !a.Equals(b);
    }
}
