/*
 * Paints a fixed orange axes marker in the top-left corner of the plane view, with y pointing down
 * and x to the right. It ignores location, scale and visibility, so the marker stays put however
 * the view is panned or zoomed. The parent check point is kept from construction.
 */
using TallaRel;
using Ais7Object3dView;
using Tao.OpenGl;
using System.Drawing;
using System.Windows.Forms;
using TorvoTra.CheckPoint;

namespace AisPcUI.Sf3DControls
{
    class ais7OporaCSaxis : Iais7OpenGlObject
    {
        ais7CheckPoint_EcCompression Parent = null;
        public ais7OporaCSaxis(ais7CheckPoint_EcCompression parent)
        {
            Parent = parent;
        }

        public aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            return new aisBox();
        }

        public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
        {
        }

        public void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
        {
            // Absolute pixel coordinates: two 30-pixel lines from the corner point (10,10), one
            // down and one to the right.
            using (Pen pen = new Pen(Color.Orange))
            using (Font font = new Font("Courier New", 8, FontStyle.Regular))
            using (SolidBrush brush = new SolidBrush(Color.Orange))
            {
                settings.PaintGraphics.DrawLine(pen,
                    new Point(10, 10),
                    new Point(10, 40));
                settings.PaintGraphics.DrawLine(pen,
                    new Point(10, 10),
                    new Point(40, 10));

                // Each letter sits near the far end of its line: y at (12,36) and x at (35,10).
                settings.PaintGraphics.DrawString("y", font,
                    brush,
                    new Point(12, 36));
                settings.PaintGraphics.DrawString("x", font,
                    brush,
                    new Point(35, 10));
            }

        }

        public bool IsVisible()
        {
            return true;
        }

        /// <summary>
        /// Uses the full type name as its display name.
        /// </summary>
        public string ObjectName()
        {
            return GetType().ToString();
        }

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
}
