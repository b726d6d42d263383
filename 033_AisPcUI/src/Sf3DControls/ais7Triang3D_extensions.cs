/*
 * Extension methods that draw a triangle as a closed outline. In the plane view each edge goes
 * through GDI+ with coordinates scaled by settings.k and Y negated, so larger Y goes up the
 * screen. In the OpenGL view the triangle is drawn as a line loop, shifted by location and with Z
 * scaled by kZ. The short Draw3D overload passes a Z scale of 1 and a fixed orange to the full
 * one.
 */
using TallaRel;
using Ais7Object3dView;
using Tao.OpenGl;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AisPcUI.Sf3DControls
{
    public static class ais7Triang3D_extensions
    {
        public static void Draw2D(this ais7Triang3D triang, aisVector2D location, ais7PlaneViewSettings settings)
        {
            Pen p = new Pen(Color.FromArgb(200, Color.FromArgb(255, 167, 79)));
            // Each point maps to X*k+location.X and -Y*k+location.Y; for example k=2, location
            // (100,50) and point (3,4) give pixel (106,42). Convert.ToInt32 rounds to the nearest
            // integer, with halves going to the even value.
            settings.PaintGraphics.DrawLine(p,
                Convert.ToInt32(triang.point1.X * settings.k + location.X),
                Convert.ToInt32(-triang.point1.Y * settings.k + location.Y),
                Convert.ToInt32(triang.point2.X * settings.k + location.X),
                Convert.ToInt32(-triang.point2.Y * settings.k + location.Y)
                );

            // Second edge, point2 to point3; the third edge closes back to point1.
            settings.PaintGraphics.DrawLine(p,
                Convert.ToInt32(triang.point2.X * settings.k + location.X),
                Convert.ToInt32(-triang.point2.Y * settings.k + location.Y),
                Convert.ToInt32(triang.point3.X * settings.k + location.X),
                Convert.ToInt32(-triang.point3.Y * settings.k + location.Y)
                );

            settings.PaintGraphics.DrawLine(p,
                Convert.ToInt32(triang.point3.X * settings.k + location.X),
                Convert.ToInt32(-triang.point3.Y * settings.k + location.Y),
                Convert.ToInt32(triang.point1.X * settings.k + location.X),
                Convert.ToInt32(-triang.point1.Y * settings.k + location.Y)
                );
            p.Dispose();
        }
        public static void Draw3D(this ais7Triang3D triang, aisVector3D location, ais7OpenGlViewSettings settings) {
            Draw3D(triang, location, settings, 1, Color.FromArgb(255, 167, 79));
        }
        public static void Draw3D(this ais7Triang3D triang, aisVector3D location, ais7OpenGlViewSettings settings, double kZ, Color color)
        {
            // Unlike Draw2D, location is subtracted here, and Z is multiplied by kZ before
            // location.Z is taken off: with Z=3, kZ=2 and location.Z=1 the vertex Z is 5.
            aisVector3D pt1 = new aisVector3D(triang.point1.X - location.X, triang.point1.Y - location.Y, triang.point1.Z * kZ - location.Z);
            aisVector3D pt2 = new aisVector3D(triang.point2.X - location.X, triang.point2.Y - location.Y, triang.point2.Z * kZ - location.Z);
            aisVector3D pt3 = new aisVector3D(triang.point3.X - location.X, triang.point3.Y - location.Y, triang.point3.Z * kZ - location.Z);

            
            // GL_LINE_LOOP joins the last vertex back to the first, so three vertices give all
            // three edges. The caller must not already be inside a glBegin/glEnd pair. Lighting is
            // switched off so the line keeps the given colour, and switched on again after it.
            Gl.glDisable(Gl.GL_LIGHTING);
            Gl.glColor3ub(color.R, color.G, color.B);
            Gl.glBegin(Gl.GL_LINE_LOOP);

            Gl.glVertex3d(pt1.X, pt1.Y, pt1.Z);
            Gl.glVertex3d(pt2.X, pt2.Y, pt2.Z);
            Gl.glVertex3d(pt3.X, pt3.Y, pt3.Z);

            Gl.glEnd();
            Gl.glEnable(Gl.GL_LIGHTING);
        }

        /// <summary>
        /// Builds padding from the triangle's bounds.
        /// </summary>
        public static Padding Margins2D(this ais7Triang3D triang, Graphics gr)
        {
            // Padding takes left, top, right, bottom, so MaxX becomes left, MaxY top, MinX right
            // and MinY bottom. Adding 0.5 then casting truncates toward zero: 2.6 gives 3, but
            // -2.7 gives -2.
            return new Padding((int)(triang.MaxX + 0.5),
                (int)(triang.MaxY + 0.5),
                (int)(triang.MinX + 0.5),
                (int)(triang.MinY + 0.5));
        }
    }
}
