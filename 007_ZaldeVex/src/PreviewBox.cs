/*
 * A picture viewer fills its parent and scales the image to fit. It turns left-button presses and
 * moves into a drag-start event, and turns finished loads into a load event. When there is no
 * image, it paints a centred placeholder text instead of the picture.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZaldeVex
{
    // Просмотрщик для локального использования
    public class PreviewBox : PictureEdit
    {
        /// <summary>
        /// This point is updated only by left-button presses and starts at (0,0); the drag test and
        /// MouseDownY both read it.
        /// </summary>
        protected Point mouseDownPoint = new Point(0, 0);
        /// <summary>
        /// The owning tile subtracts this from the cursor Y while dragging, so the grabbed spot
        /// stays under the pointer.
        /// </summary>
        public int MouseDownY { get { return mouseDownPoint.Y; } }

        // событие на попытку перетаскивания фотографии
        public event EventHandler OnStartDrag;
        // событие на загрузку фотографии
        public event EventHandler OnLoad;

        public PreviewBox() : base()
        {
            this.Dock = DockStyle.Fill;
            this.Properties.SizeMode = PictureSizeMode.Zoom;
            this.BorderStyle = BorderStyles.NoBorder;
            this.MouseDown += (sender, e) =>
            {
                if (e.Button == MouseButtons.Left) mouseDownPoint = new Point(e.X, e.Y);
            };
            this.MouseMove += (sender, e) =>
            {
                // The left button must be held and the Manhattan distance from the press point
                // must exceed 2 px. A press at (10,10) and a move to (12,11) gives 2+1=3, so
                // OnStartDrag fires; it fires again on every later move that still meets the test.
                if ((e.Button == MouseButtons.Left) && (Math.Abs(mouseDownPoint.X - e.X) + Math.Abs(mouseDownPoint.Y - e.Y) > 2))
                    if (OnStartDrag != null)
                        OnStartDrag(this, new EventArgs());
            };
            this.LoadCompleted += (sender, e) =>
            {
                if (OnLoad != null) { OnLoad(this, new EventArgs()); }
            };
            // Инициализация контекстного меню для внутреннего просмотрщика
            this.Properties.ContextMenuStrip = new ContextMenuStrip();
        }
        // прорисовщик
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Image == null)
            {
                var errText = "[пред. просмотр" + Environment.NewLine + "   недоступен]";
                var gfx = e.Graphics;
                var size = gfx.MeasureString(errText, Font);
                e.Graphics.FillRectangle(SystemBrushes.Window, e.ClipRectangle);
                // The text is centred in the clip rectangle rather than the whole control: a 100
                // px wide clip and 60 px text give x = 50 - 30 = 20.
                gfx.DrawString(errText, Font, Brushes.Black, new PointF(e.ClipRectangle.Width / 2 - size.Width / 2, e.ClipRectangle.Height / 2 - size.Height / 2));
            }
            else
                base.OnPaint(e);
        }
    }
}
