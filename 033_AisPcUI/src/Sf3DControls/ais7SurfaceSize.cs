/*
 * Holds one size label for the influence surface: a value and a screen point. It is drawn only in
 * the 2D view, as the value with two decimals and a dot separator, in the given font, in black at
 * alpha 200. Draw3D draws nothing and the reported size is an empty box, so the label does not
 * affect the scene extent.
 */
using System;
using Ais7Object3dView;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.Drawing;
using Tao.OpenGl;
using TallaRel;

namespace AisPcUI.Sf3DControls
{
    public class ais7SurfaceSize : Iais7OpenGlObject
    {
        /// <summary>
        /// Top-left corner of the text in canvas pixels; Draw2D ignores its location argument and
        /// draws here.
        /// </summary>
        public aisVector2D Center { get; protected set; }

        public double SizeValue { get; protected set; }

        public int SizeText { get; protected set; }

        public Font Font { get; protected set; }

        public ais7SurfaceSize(aisVector2D point, double value, Font font)
        {
            Center = point;
            SizeValue = value;
            Font = font;
        }

        public bool IsVisible()
        {
            return true;
        }

        public string ObjectName()
        {
            return "Размер поверхности влияния";
        }

        public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type)
        {
            return null;
        }

        public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
        { }

        public void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
        {
            // F2 follows the current culture, so a comma decimal separator is replaced with a dot.
            // Example: 3.14159 becomes "3.14" in every locale.
            string text = string.Format("{0:F2}", SizeValue).Replace(',', '.');
            using (var brush = new SolidBrush(Color.FromArgb(200, 0, 0, 0)))
                settings.PaintGraphics.DrawString(text, Font, brush, Center.Xf, Center.Yf);
        }

        public void AllocateResources()
        {
        }

        public void DeAllocateResources()
        {
        }

        public Padding Margins2D(Graphics gr)
        {
            return new Padding();
        }

        public aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            return new aisBox();
        }

    }
}
