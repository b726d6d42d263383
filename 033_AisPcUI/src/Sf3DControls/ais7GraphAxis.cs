/*
 * Draws a chart's coordinate axes in the plane view. The horizontal axis lies at location.Y and
 * the vertical axis at location.X, each running 5% past range, with small ticks and two-decimal
 * labels at the range ends. It then hands off to the min, max and zero point sets to mark their X
 * positions. Y values on the vertical axis and in GetObjectSize are multiplied by scaleY, while X
 * values never are. range and scaleY should be set before sizing or drawing, and min, max and zero
 * must be assigned before Draw2D, which calls them without a null check. The 3D path draws
 * nothing.
 */
using TallaRel;
using Ais7Object3dView;
using Tao.OpenGl;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace AisPcUI.Sf3DControls
{
    class ais7GraphAxis : Iais7OpenGlObject
    {
        /// <summary>
        /// The default range spans 0 to 1 in X and Y, with no depth.
        /// </summary>
        public aisBox range = new aisBox(0, 1, 0, 1, 0, 0);
        public double scaleY = 1;

        /// <summary>
        /// Returned by SubObjects and drawn last in Draw2D.
        /// </summary>
        public ais7CriticalPoints min, max, zero;

        public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
        {
        }

        public aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            // The Y margin is 5% of the Y span, scaled together with the ends, and X gets 5% of its
            // span on each side. For Y -2..8 with scaleY 0.5, dy is 10 and the box runs from -1.25 to 4.25.
            double dy = (range.maxY - range.minY);
            double dx = (range.maxX - range.minX) * 0.05;
            return new aisBox(range.minX-dx,range.maxX+dx,(range.minY-dy*0.05)*scaleY,(range.maxY+dy*0.05)*scaleY, 0, 0);
        }

        public bool IsVisible()
        {
            return true;
        }

        public string ObjectName()
        {
            return "Координатные оси";
        }

        public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type)
        {
            // The array holds whatever the three fields contain, including null if they were never
            // set.
            return new Iais7OpenGlObject[] { min, max, zero };
        }

        public void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
        {
            // When settings hides the axes, nothing is drawn, including the critical points.
            if (!settings.IsVisible(this)) return;

            SolidBrush b = new SolidBrush(Color.FromArgb(200, Color.FromArgb(0, 0, 0)));
            Font f = new Font("Courier New", 8);
            Pen p = new Pen(b);
            // For an X range of 0..10, dX is 0.5, so the axis runs from -0.5 to 10.5 in model
            // units.
            double dX = (range.maxX - range.minX) * 0.05;
            // The horizontal axis sits at location.Y, which is model Y=0, not range.minY.
            settings.PaintGraphics.DrawLine(p, 
                Convert.ToInt32((range.minX - dX) * settings.k + location.X), 
                Convert.ToInt32(location.Y), 
                Convert.ToInt32((range.maxX + dX) * settings.k + location.X), 
                Convert.ToInt32(location.Y)
                );

            // A 4-pixel vertical tick at minX. Its height uses -range.minY*k with scaleY, and
            // its label starts 5 pixels lower.
            settings.PaintGraphics.DrawLine(p,
                Convert.ToInt32(range.minX * settings.k + location.X),
                Convert.ToInt32(-range.minY * settings.k * scaleY - 2 + location.Y),
                Convert.ToInt32(range.minX * settings.k + location.X),
                Convert.ToInt32(-range.minY * settings.k * scaleY + 2 + location.Y)
                );
            settings.PaintGraphics.DrawString(range.minX.ToString("0.00"), f,
                b,
                new PointF(
                Convert.ToInt32(range.minX * settings.k + location.X),
                Convert.ToInt32(-range.minY * settings.k * scaleY + 5 + location.Y)));

            // The same tick and label at maxX, at the same height as the minX tick.
            settings.PaintGraphics.DrawLine(p,
                Convert.ToInt32(range.maxX * settings.k + location.X),
                Convert.ToInt32(-range.minY * settings.k * scaleY - 2 + location.Y),
                Convert.ToInt32(range.maxX * settings.k + location.X),
                Convert.ToInt32(-range.minY * settings.k * scaleY + 2 + location.Y)
                );
            settings.PaintGraphics.DrawString(range.maxX.ToString("0.00"), f,
                b,
                new PointF(
                Convert.ToInt32(range.maxX * settings.k + location.X),
                Convert.ToInt32(-range.minY * settings.k * scaleY + 5 + location.Y)));

            // As with X, 5% of the unscaled Y span; it is scaled by scaleY together with the ends.
            double dY = (range.maxY - range.minY) * 0.05;

            // The vertical axis sits at location.X, which is model X=0, and spans minY-dY to
            // maxY+dY after scaling by k and scaleY.
            settings.PaintGraphics.DrawLine(p,
                Convert.ToInt32(location.X),
                Convert.ToInt32(-(range.minY - dY) * settings.k * scaleY + location.Y),
                Convert.ToInt32(location.X),
                Convert.ToInt32(-(range.maxY + dY) * settings.k * scaleY + location.Y)
                );

            // A 4-pixel horizontal tick at minX, at the scaled minY height. Its label starts 30
            // pixels to the left so the text ends near the axis.
            settings.PaintGraphics.DrawLine(p,
                Convert.ToInt32(range.minX * settings.k - 2 + location.X),
                Convert.ToInt32(-range.minY * settings.k * scaleY + location.Y),
                Convert.ToInt32(range.minX * settings.k + 2 + location.X),
                Convert.ToInt32(-range.minY * settings.k * scaleY + location.Y)
                );
            settings.PaintGraphics.DrawString(range.minY.ToString("0.00"), f,
                b,
                new PointF(
                Convert.ToInt32(range.minX * settings.k - 30 + location.X),
                Convert.ToInt32(-range.minY * settings.k * scaleY + location.Y)));

            // The same tick and left-offset label for maxY.
            settings.PaintGraphics.DrawLine(p,
                Convert.ToInt32(range.minX * settings.k - 2 + location.X),
                Convert.ToInt32(-range.maxY * settings.k * scaleY + location.Y),
                Convert.ToInt32(range.minX * settings.k + 2 + location.X),
                Convert.ToInt32(-range.maxY * settings.k * scaleY + location.Y)
                );
            settings.PaintGraphics.DrawString(range.maxY.ToString("0.00"), f,
                b,
                new PointF(
                Convert.ToInt32(range.minX * settings.k - 30 + location.X),
                Convert.ToInt32(-range.maxY * settings.k * scaleY + location.Y)));

            p.Dispose();
            b.Dispose();
            f.Dispose();

            // Drawn after the axes so their marks land on top; each set checks its own visibility.
            min.Draw2D(location, settings);
            max.Draw2D(location, settings);
            zero.Draw2D(location, settings);
        }

        /// <summary>
        /// No extra margin is requested around the axes.
        /// </summary>
        public Padding Margins2D(Graphics gr)
        {
            return new Padding();
        }

        public void AllocateResources()
        {
        }

        public void DeAllocateResources()
        {
        }
    }
}
