/*
 * Models a rectangle by Width and Height: GetLocalRegion lays out eight local points, which the
 * constructors pass with a start point and angle to SetLocalRegion; the edge properties then read
 * the extremes of Region.
 */
using System;

namespace TallaRel
{
    [Serializable]
    public class ais7Rectangle : aisShape
    {
        public double Height { get; set; }
        public double Width { get; set; }

        public double Left => Region.MinX();
        public double Top => Region.MaxY();

        public double Right => Region.MaxX();
        public double Bottom => Region.MinY();
        /// <summary>
        /// Bounds are inclusive, so a point lying exactly on an edge counts as inside.
        /// </summary>
        public bool IsInRect(aisPoint point) => Left <= point.X && Right >= point.X && Bottom <= point.Y && Top >= point.Y;

        /// <summary>
        /// Corners and edge midpoints, going from the origin along the bottom, up the right side,
        /// back across the top and down the left.
        /// </summary>
        public override aisRegion GetLocalRegion()
        {
            var res = new aisRegion();
            res.Add(new aisVector2D(0, 0));
            res.Add(new aisVector2D(Width / 2, 0));
            res.Add(new aisVector2D(Width, 0));
            res.Add(new aisVector2D(Width, Height / 2));
            res.Add(new aisVector2D(Width, Height));
            res.Add(new aisVector2D(Width / 2, Height));
            res.Add(new aisVector2D(0, Height));
            res.Add(new aisVector2D(0, Height / 2));
            return res;
        }

        public ais7Rectangle(aisPoint beginPoint, double angle, double width, double height)
        {
            // Width and Height must be set before GetLocalRegion runs, since it reads them.
            Width = width;
            Height = height;
            SetLocalRegion(GetLocalRegion(), beginPoint, angle);
        }
        public ais7Rectangle(aisPoint beginPoint, aisSize size)
        {
            Width = size.Width;
            Height = size.Height;
            SetLocalRegion(GetLocalRegion(), beginPoint, 0);
        }

        public ais7Rectangle()
        { }

        public double delta { get { return Math.Min(Height, Width); } }

        public override double It
        {
            get { return aisMathUtils.GetRectangleIkr(Width, Height); }
        }
    }
}
