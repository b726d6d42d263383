/*
 * Adds a skin-based tab view named "Custom". Its painter draws a centered message when the tab
 * control has no pages. The message tells the user to create a work list with the "Новый список"
 * button. When pages exist, painting goes to the base skin painter.
 */
using DevExpress.Utils.Drawing;
using DevExpress.XtraTab.Drawing;
using System.Drawing;

namespace Ais7ClientModuleIssoList
{
    class CustomViewInfoRegistrator : DevExpress.XtraTab.Registrator.SkinViewInfoRegistrator
    {
        public override string ViewName { get { return "Custom"; } }
        /// <summary>
        /// The grid engine calls this when the "Custom" view is chosen, so every tab control using
        /// that view is painted by CustomTabPainter.
        /// </summary>
        public override BaseTabPainter CreatePainter(DevExpress.XtraTab.IXtraTab tabControl)
        {
            var p = (DevExpress.XtraTab.Drawing.BaseTabPainter) new CustomTabPainter(tabControl);
            return p;
        }
    }


    class CustomTabPainter : DevExpress.XtraTab.Drawing.SkinTabPainter
    {
        public CustomTabPainter(DevExpress.XtraTab.IXtraTab tabControl) 
            : base(tabControl) { }

        
        protected override void DrawTabPage(TabDrawArgs e)
        {
            if (TabControl.PageCount == 0)
            {
                e.Graphics.FillRectangle(Brushes.Transparent, e.Bounds);

                var font = TabControl.OwnerControl.Font;

                // The text is measured with the owner control's font so it can be centered: its
                // origin is half the leftover width and height. For example, bounds 400×100 and
                // text 300×20 give (50, 40).
                SizeF size = e.Graphics.MeasureString("Нет рабочих списков для отображения. Создайте рабочий список с помощью кнопки \"Новый список\"", font);

                e.Graphics.DrawString("Нет рабочих списков для отображения. Создайте рабочий список с помощью кнопки \"Новый список\"", 
                font, Brushes.Black, new PointF((e.Bounds.Width - size.Width) / 2, (e.Bounds.Height - size.Height) / 2));
            }
            else base.DrawTabPage(e);
        }
    }
}
