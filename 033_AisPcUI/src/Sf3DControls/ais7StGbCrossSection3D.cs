/*
 * Чертеж сечения сталежелезобетонной балки для 2D-панели редактора сечения: стальные листы и уголки -
 * серым, плита - светло-серым, арматура - точкой; выбранный в редакторе элемент - красным контуром.
 * Размеры сечения в мм.
 */
using System.Drawing;
using System.Windows.Forms;
using Ais7Object3dView;
using TallaRel;
using TorvoTra.CheckPoint.StGbCrossSection;

namespace AisPcUI.Sf3DControls
{
    public class ais7StGbCrossSection3D : Iais7OpenGlObject
    {
        private readonly ais7StGbCrossSection cs;

        public ais7StGbCrossSection3D(ais7StGbCrossSection cs)
        {
            this.cs = cs;
        }

        public aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            if (cs.Items.Count == 0) return new aisBox();
            return new aisBox(cs.MinX, cs.MaxX, cs.MinY, cs.MaxY, 0, 0);
        }

        public void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
        {
            var g = settings.PaintGraphics;
            foreach (var r in cs.Rects())
            {
                float x = (float)(location.X + r[0] * settings.k), y = (float)(location.Y - (r[1] + r[3]) * settings.k);
                if (r[5] > 0)
                    g.FillEllipse(Brushes.Black, x - 3, y - 3, 6, 6);
                else
                {
                    var rect = new RectangleF(x, y, (float)(r[2] * settings.k), (float)(r[3] * settings.k));
                    g.FillRectangle(r[4] == 1 ? Brushes.SlateGray : Brushes.LightGray, rect);
                    g.DrawRectangle(Pens.Black, rect.X, rect.Y, rect.Width, rect.Height);
                }
            }
            var f = cs.FocusedObject;
            if (f == null) return;
            // выбранный элемент: контур его прямоугольников
            using (var pen = new Pen(Color.Red, 2))
            foreach (var r in cs.RectsOf(f))
                g.DrawRectangle(pen, (float)(location.X + r[0] * settings.k), (float)(location.Y - (r[1] + r[3]) * settings.k), (float)(r[2] * settings.k), (float)(r[3] * settings.k));
        }

        public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings) { }
        public bool IsVisible() { return true; }
        public string ObjectName() { return "Сечение балки"; }
        public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type) { return new Iais7OpenGlObject[0]; }
        public Padding Margins2D(Graphics gr) { return new Padding(10); }
        public void AllocateResources() { }
        public void DeAllocateResources() { }
    }
}
