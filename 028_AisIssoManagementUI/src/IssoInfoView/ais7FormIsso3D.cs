using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Ais7Object3dView;
using AisDatabaseCore;
using AisModuleCore;
using AisPcUI.PSModels;
using TallaRel;

namespace Ais7IssoInfoView
{
    /// <summary>
    /// Эскиз сооружения в 3D: пролётные строения (I_PS) подряд по длине, каждое - плита своей длины
    /// </summary>
    public class ais7FormIsso3D : Form
    {
        /// <summary>Панель OpenGL с эскизом</summary>
        public ais7OpenGlPanel Panel { get; } = new ais7OpenGlPanel(new ais7RotatingCamera()) { Dock = DockStyle.Fill };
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
    /// Пролётные строения сооружения по порядку N_PS подряд по длине; каждое - модель пролёта из базы (033
    /// ais7IssoObject3D_I_PS: плита, балки по схеме PS_DATA, ограждения и перила)
    /// </summary>
    public class ais7IssoSpans3D : Ais7Object3dView.ais7IssoObject3D
    {
        /// <summary>Пролёты эскиза по порядку</summary>
        public List<ais7IssoObject3D_I_PS> Spans { get; } = new List<ais7IssoObject3D_I_PS>();

        public ais7IssoSpans3D(int cIsso) : base(cIsso, -1)
        {
            foreach (DataRow r in dbClient.GetTable("I_PS", cIsso).Select("", "n_ps"))
                Spans.Add(new ais7IssoObject3D_I_PS(cIsso, Convert.ToInt16(r["n_ps"])));
        }

        public override string ObjectName() { return "Пролётные строения"; }

        public override aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            var box = new aisBox();
            double y = 0;
            foreach (var span in Spans)
            {
                var b = span.GetObjectSize(settings);
                box = box.Merge(new aisBox(b.minX, b.maxX, b.minY + y, b.maxY + y, b.minZ, b.maxZ));
                y += span.Length;
            }
            return box;
        }

        public override void Draw3D(aisVector3D l, ais7OpenGlViewSettings s)
        {
            double y = 0;
            foreach (var span in Spans)
            {
                span.Draw3D(new aisVector3D(l.X, l.Y + y, l.Z), s);
                y += span.Length;
            }
        }

        public override void Draw2D(aisVector2D l, ais7PlaneViewSettings s)
        {
            double y = 0;
            foreach (var span in Spans)
            {
                span.Draw2D(new aisVector2D(l.X, l.Y - y * s.k), s);
                y += span.Length;
            }
        }

        public override void AllocateResources()
        {
            foreach (var span in Spans)
                span.AllocateResources();
        }

        public override void DeAllocateResources()
        {
            foreach (var span in Spans)
                span.DeAllocateResources();
        }
    }
}
