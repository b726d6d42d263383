using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AisModuleCoreUI.Controls
{
    /// <summary>
    /// Индикатор ожидания: круг из спиц, яркость которых бежит по кругу
    /// </summary>
    public class ais7LoadingCircle : Control
    {
        public enum StylePresets { IE7 }

        private readonly Timer timer = new Timer();
        private int position = 0;
        private StylePresets stylePreset;

        public ais7LoadingCircle()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            timer.Tick += (s, e) =>
            {
                position = (position + 1) % Math.Max(1, NumberSpoke);
                Invalidate();
            };
        }

        public Color Color { get; set; } = Color.DarkGray;
        public int NumberSpoke { get; set; } = 12;
        public int SpokeThickness { get; set; } = 2;
        public int InnerCircleRadius { get; set; } = 5;
        public int OuterCircleRadius { get; set; } = 11;

        /// <summary>
        /// Интервал поворота на одну спицу, мс
        /// </summary>
        public int RotationSpeed { get => timer.Interval; set => timer.Interval = Math.Max(1, value); }

        public StylePresets StylePreset
        {
            get => stylePreset;
            set
            {
                stylePreset = value;
                NumberSpoke = 24;
                SpokeThickness = 4;
                InnerCircleRadius = 8;
                OuterCircleRadius = 9;
                RotationSpeed = 100;
            }
        }

        public bool Active
        {
            get => timer.Enabled;
            set
            {
                timer.Enabled = value;
                Invalidate();
            }
        }

        public void StopTimer() => timer.Stop();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            float cx = Width / 2f, cy = Height / 2f;
            for (int i = 0; i < NumberSpoke; i++)
            {
                // спица в текущей позиции - самая яркая, за ней яркость убывает
                int age = (position - i + NumberSpoke) % NumberSpoke;
                int alpha = Active ? 255 - 200 * age / NumberSpoke : 55;
                double angle = 2 * Math.PI * i / NumberSpoke;
                float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
                using (var pen = new Pen(Color.FromArgb(alpha, Color), SpokeThickness) { StartCap = LineCap.Round, EndCap = LineCap.Round })
                    e.Graphics.DrawLine(pen, cx + InnerCircleRadius * cos, cy + InnerCircleRadius * sin, cx + OuterCircleRadius * cos, cy + OuterCircleRadius * sin);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
