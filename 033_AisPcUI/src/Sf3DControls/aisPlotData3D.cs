/*
 * Декоратор графика линии влияния (ais7PlotData) для 2D-панели: ось и ломаная по точкам, ординаты в
 * масштабе kY, при котором высота графика - четверть его длины; подписи ординат в вершинах.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ais7Object3dView;
using TallaRel;
using TorvoTra.SfData;

namespace AisPcUI.Sf3DControls
{
    public class aisPlotData3D : Iais7OpenGlObject
    {
        private readonly ais7PlotData plot;
        private readonly Font font = new Font("Courier New", 8.0f);

        public aisPlotData3D(ais7PlotData plot)
        {
            this.plot = plot;
        }

        private bool empty { get { return plot == null || plot.PointsList.Count < 2; } }

        private double kY
        {
            get
            {
                double h = plot.PointsList.Max(p => Math.Abs(p.Y));
                return h < 1e-12 ? 1 : (plot.PointsList.MaxX - plot.PointsList.MinX) / 4 / h;
            }
        }

        public aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            if (empty) return new aisBox();
            double k = kY;
            return new aisBox(plot.PointsList.MinX, plot.PointsList.MaxX, Math.Min(0, plot.PointsList.Min(p => p.Y) * k), Math.Max(0, plot.PointsList.Max(p => p.Y) * k), 0, 0);
        }

        public void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
        {
            if (empty) return;
            double k = kY;
            Func<double, double, PointF> pt = (x, y) => new PointF((float)(location.X + x * settings.k), (float)(location.Y - y * k * settings.k));
            var g = settings.PaintGraphics;
            g.DrawLine(Pens.Gray, pt(plot.PointsList.MinX, 0), pt(plot.PointsList.MaxX, 0));
            using (var pen = new Pen(Color.FromArgb(255, 167, 79), 2))
                g.DrawLines(pen, plot.PointsList.Select(p => pt(p.X, p.Y)).ToArray());
            foreach (var p in plot.PointsList)
                g.DrawString(string.Format("{0:F3}", p.Y).Replace(',', '.'), font, Brushes.Black, pt(p.X, p.Y));
        }

        public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings) { }
        public bool IsVisible() { return true; }
        public string ObjectName() { return "Линия влияния"; }
        public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type) { return new Iais7OpenGlObject[0]; }
        public Padding Margins2D(Graphics gr)
        {
            int w = (int)(gr.MeasureString("000.000", font).Width + 0.5), h = (int)(gr.MeasureString("0", font).Height + 0.5);
            return new Padding(w, h, w, h);
        }
        public void AllocateResources() { }
        public void DeAllocateResources() { }
    }
}
