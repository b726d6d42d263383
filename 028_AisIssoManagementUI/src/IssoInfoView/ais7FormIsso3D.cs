using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Ais7Object3dView;
using AisDatabaseCore;
using AisModuleCore;
using TallaRel;
using Tao.OpenGl;

namespace Ais7IssoInfoView
{
    /// <summary>
    /// Эскиз сооружения в 3D: пролётные строения (I_PS) подряд по длине, каждое - плита своей длины
    /// </summary>
    public class ais7FormIsso3D : Form
    {
        /// <summary>Панель OpenGL с эскизом</summary>
        public ais7OpenGlPanel Panel { get; } = new ais7OpenGlPanel(new ais7Camera()) { Dock = DockStyle.Fill };
        /// <summary>Пролёты эскиза</summary>
        public ais7IssoSpans3D Spans { get; }

        public ais7FormIsso3D(int cIsso)
        {
            Text = "Эскиз сооружения";
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
            Spans = new ais7IssoSpans3D(cIsso);
            Controls.Add(Panel);
            Load += (s, e) => Panel.SetObject(Spans);
        }
    }

    /// <summary>
    /// Пролётные строения сооружения: длина (L_PS) и ширина (B_PS) из I_PS по порядку N_PS
    /// </summary>
    public class ais7IssoSpans3D : Ais7Object3dView.ais7IssoObject3D
    {
        /// <summary>Длина и ширина пролётов по порядку</summary>
        public List<Tuple<double, double>> Spans { get; } = new List<Tuple<double, double>>();

        public ais7IssoSpans3D(int cIsso) : base(cIsso, -1)
        {
            foreach (DataRow r in dbClient.GetTable("I_PS", cIsso).Select("", "n_ps"))
                Spans.Add(Tuple.Create(r["l_ps"] == DBNull.Value ? 0 : Convert.ToDouble(r["l_ps"]), r["b_ps"] == DBNull.Value ? 1 : Convert.ToDouble(r["b_ps"])));
        }

        public override string ObjectName() { return "Пролётные строения"; }

        double length { get { double l = 0; foreach (var s in Spans) l += s.Item1; return l; } }
        double width { get { double w = 0; foreach (var s in Spans) w = Math.Max(w, s.Item2); return w; } }

        public override aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            return new aisBox(0, width, 0, length, 0, 1);
        }

        public override void Draw3D(aisVector3D l, ais7OpenGlViewSettings s)
        {
            double y = l.Y;
            int i = 0;
            foreach (var span in Spans)
            {
                double x0 = l.X + (width - span.Item2) / 2, x1 = x0 + span.Item2;
                if (i++ % 2 == 0) Gl.glColor4d(0.6, 0.6, 0.6, 1); else Gl.glColor4d(0.45, 0.45, 0.5, 1);
                Gl.glBegin(Gl.GL_QUADS);
                Gl.glVertex3d(x0, y, l.Z + 1);
                Gl.glVertex3d(x1, y, l.Z + 1);
                Gl.glVertex3d(x1, y + span.Item1, l.Z + 1);
                Gl.glVertex3d(x0, y + span.Item1, l.Z + 1);
                Gl.glEnd();
                y += span.Item1;
            }
        }

        public override void Draw2D(aisVector2D l, ais7PlaneViewSettings s)
        {
            double y = 0;
            foreach (var span in Spans)
            {
                s.PaintGraphics.DrawRectangle(Pens.Black, l.Xi, l.Yi - Convert.ToInt32((y + span.Item1) * s.k), Convert.ToInt32(span.Item2 * s.k), Convert.ToInt32(span.Item1 * s.k));
                y += span.Item1;
            }
        }
    }
}
