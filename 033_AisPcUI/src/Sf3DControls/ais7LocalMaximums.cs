/*
 * A named set of X positions, each drawn as a small tick with a two-decimal label on the
 * horizontal line at location.Y. The chart axes hold three such sets for minimums, maximums and
 * zeros. The three derived classes add no members and differ only by type.
 */
using TallaRel;
using Ais7Object3dView;
using Tao.OpenGl;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Linq;

namespace AisPcUI.Sf3DControls
{
    class ais7CriticalPoints : Iais7OpenGlObject
    {
        public string name { get; set; }
        /// <summary>
        /// Must be non-null before Draw2D; only the X of each entry is used.
        /// </summary>
        public aisExtreme[] values;

        /// <summary>
        /// Returns a default-constructed box whatever values holds.
        /// </summary>
        public aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            return new aisBox();
        }

        public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
        {
        }

        public void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
        {
            // When hidden, none of the ticks are drawn.
            if (!settings.IsVisible(this)) return;

            using (SolidBrush b = new SolidBrush(Color.FromArgb(200, Color.FromArgb(0, 0, 0))))
            using (Pen p = new Pen(b))
            using (Font f = new Font("Courier New", 8))
            for (int i = 0; i < values.Count(); i++)
            {
                // The 0*k terms keep the tick on model Y=0, that is at location.Y, spanning 2
                // pixels above to 2 below.
                settings.PaintGraphics.DrawLine(p,
                Convert.ToInt32(values[i].X * settings.k + location.X),
                Convert.ToInt32(0 * settings.k - 2 + location.Y),
                Convert.ToInt32(values[i].X * settings.k + location.X),
                Convert.ToInt32(0 * settings.k + 2 + location.Y)
                );
                // The label starts at the tick's X, 5 pixels below the axis.
                settings.PaintGraphics.DrawString(values[i].X.ToString("0.00"), f,
                    b,
                    new PointF(
                    Convert.ToInt32(values[i].X * settings.k + location.X),
                    Convert.ToInt32(0 * settings.k + 5 + location.Y)));
            }
        }

        public bool IsVisible()
        {
            return true;
        }

        public string ObjectName()
        {
            return name;
        }

        /// <summary>
        /// A point set has no children.
        /// </summary>
        public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type)
        {
            return null;
        }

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

    class ais7LocalMaximums : ais7CriticalPoints
    {

    }

    class ais7LocalMinimums : ais7CriticalPoints
    {

    }

    class ais7LocalZeros : ais7CriticalPoints
    {

    }
}
