/*
 * Draws a safety strip as a white line along Y of the given length, both in the 2D plan and in 3D,
 * and for a berm also a textured band of the given width beside it. The constructor passes -1 for
 * both base codes, so the object is not tied to a structure, and it only stores the dimensions,
 * the enclosure type and the side flag. Draw3D works in absolute coordinates from the given
 * location, without pushing a matrix, and switches lighting and blending off and back on itself.
 */
using System;
using System.Drawing;

using TallaRel;
using AisIssoEnum;

namespace Ais7Object3dView.IssoObjects
{
    public class ais7IssoObject3D_SafetyLine : ais7IssoObject3D
    {
        #region Поля
        double length;
        double width;
        ais7EnumS_TYPOG cTypOg;
        bool leftOb;
        #endregion

        #region Свойства
        public override string ObjectName()
        {
            return "Полоса безопасности";
        }
        public double Location = 0;
        #endregion

        #region Конструкторы
        public ais7IssoObject3D_SafetyLine(double length, double width, ais7EnumS_TYPOG cTypOg, bool leftOb)
            : base(-1, -1)
        {
            this.length = length;
            this.width = width;
            this.cTypOg = cTypOg;
            this.leftOb = leftOb;
        }
        #endregion

        #region Методы
        public override void Draw2D(aisVector2D l, ais7PlaneViewSettings s)
        {
            if (!s.IsVisible(this)) return;

            // The strip grows upward on screen from the location. For example, length 10 and s.k
            // 20 give a rectangle 200 pixels tall and 1 pixel wide, with its top at l.Yi - 200.
            s.PaintGraphics.FillRectangle(Brushes.White, new Rectangle(new Point(l.Xi, l.Yi - Convert.ToInt32(length * s.k)),
                new Size(Convert.ToInt32(0.05 * s.k), Convert.ToInt32(length * s.k))));
        }

        public override void Draw3D(aisVector3D l, ais7OpenGlViewSettings s)
        {
            if (!s.IsVisible(this)) return;

            aisVector3D pFrom = new aisVector3D(l.X, l.Y, l.Z);
            aisVector3D pTo = new aisVector3D(l.X, l.Y + length, l.Z);

            Tao.OpenGl.Gl.glDisable(Tao.OpenGl.Gl.GL_LIGHTING);

            Tao.OpenGl.Gl.glEnable(Tao.OpenGl.Gl.GL_BLEND);

            // Only the berm type gets the band, while every type gets the line below.
            if (cTypOg == ais7EnumS_TYPOG.BERM)
            {
                aisVector3D p1 = new aisVector3D(l.X, l.Y, l.Z + 0.1);
                aisVector3D p2 = new aisVector3D(l.X, l.Y, l.Z + 0.1);
                aisVector3D p3 = new aisVector3D(l.X, l.Y + length, l.Z + 0.1);
                aisVector3D p4 = new aisVector3D(l.X, l.Y + length, l.Z + 0.1);

                // leftOb decides whether the band extends toward negative or positive X from the
                // line.
                if (leftOb)
                {
                    p2.X -= width;
                    p3.X -= width;
                }
                else
                {
                    p2.X += width;
                    p3.X += width;
                }

                Tao.OpenGl.Gl.glEnable(Tao.OpenGl.Gl.GL_TEXTURE_2D);
                Tao.OpenGl.Gl.glBindTexture(Tao.OpenGl.Gl.GL_TEXTURE_2D, s.GetTexture(ais7EnumTexture.txOb1));

                Tao.OpenGl.Gl.glBegin(Tao.OpenGl.Gl.GL_QUADS);

                // The texture repeats once across the band and length/width times along it, so
                // length 12 and width 3 give 4 repeats.
                float texX = (float)(length / width);

                Tao.OpenGl.Gl.glColor4f(1, 1, 1, 1);
                Tao.OpenGl.Gl.glNormal3f(0, 0, 1);
                Tao.OpenGl.Gl.glTexCoord2f(0, 0.0f);
                Tao.OpenGl.Gl.glVertex3f(p1.Xf, p1.Yf, p1.Zf);
                Tao.OpenGl.Gl.glTexCoord2f(1, 0.0f);
                Tao.OpenGl.Gl.glVertex3f(p2.Xf, p2.Yf, p2.Zf);
                Tao.OpenGl.Gl.glTexCoord2f(1, texX);
                Tao.OpenGl.Gl.glVertex3f(p3.Xf, p3.Yf, p3.Zf);
                Tao.OpenGl.Gl.glTexCoord2f(0, texX);
                Tao.OpenGl.Gl.glVertex3f(p4.Xf, p4.Yf, p4.Zf);

                Tao.OpenGl.Gl.glEnd();

                Tao.OpenGl.Gl.glDisable(Tao.OpenGl.Gl.GL_TEXTURE_2D);
            }

            Tao.OpenGl.Gl.glColor4f(1, 1, 1, 1.0f);
            Tao.OpenGl.Gl.glLineWidth(3);
            Tao.OpenGl.Gl.glBegin(Tao.OpenGl.Gl.GL_LINES);
            // The line is raised 0.01 above the location, which leaves it 0.09 below a berm band
            // at +0.1.
            Tao.OpenGl.Gl.glVertex3f(pFrom.Xf, pFrom.Yf, pFrom.Zf + 0.01f);
            Tao.OpenGl.Gl.glVertex3f(pTo.Xf, pTo.Yf, pTo.Zf + 0.01f);
            Tao.OpenGl.Gl.glEnd();
            // Line width and blending are reset here, and lighting is re-enabled because it was
            // turned off at the start.
            Tao.OpenGl.Gl.glLineWidth(1);
            Tao.OpenGl.Gl.glDisable(Tao.OpenGl.Gl.GL_BLEND);

            Tao.OpenGl.Gl.glEnable(Tao.OpenGl.Gl.GL_LIGHTING);
        }
        #endregion
    }
}
