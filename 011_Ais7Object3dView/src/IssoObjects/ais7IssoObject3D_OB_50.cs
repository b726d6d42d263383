/*
 * Builds and draws a one-sided barrier of round posts with three textured horizontal rails, set
 * half the width to the left or right of the centre line. The constructor hands the dimensions to
 * the base class and then calls BuildMesh. BuildMesh fills two arrays of eight-sided prisms:
 * vertical posts spaced 1.5 apart along Y, and rails running along Y for the full length. Draw3D
 * only replays those arrays inside a translated matrix, drawing the posts untextured in grey and
 * the rails with the chain texture, plus outline loops at both rail ends.
 */
namespace Ais7Object3dView.IssoObjects
{
    using System;
    using TallaRel;

    internal class ais7IssoObject3D_OB_50 : ais7IssoObject3D_OB
    {
        /// <summary>
        /// Eight side faces per post. Only p1 and p2 are set, and Draw3D rebuilds each face's four
        /// corners from their X, Y and Z.
        /// </summary>
        aisQuad[] quads = new aisQuad[0];
        /// <summary>
        /// Eight side faces for each of three rails, with all four corners set. Draw3D reads the
        /// face for rail k, side i as chain[k * 8 + i].
        /// </summary>
        aisQuad[] chain = new aisQuad[0];

        /// <summary>
        /// Radius of each rail's eight-sided cross-section, shared by BuildMesh and the end loops
        /// in Draw3D.
        /// </summary>
        const double railD = 0.015;

        public ais7IssoObject3D_OB_50(double length, double width, double height, bool isLeft)
            : base(isLeft, width, height, length)
        {
            BuildMesh();
        }

        void BuildMesh()
        {
            // The post count is truncated: Length 10 gives 6 posts at Y = 0.1, 1.6, ... 7.6, and
            // any Length below 1.5 gives no posts.
            int n = (int)(Length / 1.5);
            double left = (IsLeft ? Width : -Width) / 2d;
            double step = 1.5;
            double r = 0.05;

            double panelsHeight = 0.1;

            quads = new aisQuad[n * 8];

            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    quads[i * 8 + j] = new aisQuad();
                    // Face j spans the angles j/8 and (j+1)/8 of a turn on a circle of radius r in
                    // the X-Y plane. p1 sits at Z 0 and p2 at the top, Height.
                    quads[i * 8 + j].p1.set(left + r * Math.Sin(2 * Math.PI * j / 8), panelsHeight + r * Math.Cos(2 * Math.PI * j / 8) + step * i, 0);
                    quads[i * 8 + j].p2.set(left + r * Math.Sin(2 * Math.PI * (j + 1) / 8), panelsHeight + r * Math.Cos(2 * Math.PI * (j + 1) / 8) + step * i, Height);
                }
            }

            chain = new aisQuad[3 * 8];

            for (int i = 0; i < 3; i++)
            {
                // Rails sit at three quarters, half and one quarter of Height for i = 0, 1, 2.
                // Draw3D repeats this formula for its end loops, so the two must stay equal.
                double h = Height * (1 - (i + 1) / 4d);

                for (int j = 0; j < 8; j++)
                {
                    chain[i * 8 + j] = new aisQuad();
                    // The corners run p1 (angle j, Y 0), p2 (angle j, Y Length), p3 (angle j+1, Y
                    // Length), p4 (angle j+1, Y 0), which is the order Draw3D emits them.
                    chain[i * 8 + j].p1 = new aisVector3D(left + railD * Math.Sin(2 * Math.PI * (j + 0) / 8), 0, h + railD * Math.Cos(2 * Math.PI * (j + 0) / 8));
                    chain[i * 8 + j].p3 = new aisVector3D(left + railD * Math.Sin(2 * Math.PI * (j + 1) / 8), Length, h + railD * Math.Cos(2 * Math.PI * (j + 1) / 8));
                    chain[i * 8 + j].p2 = new aisVector3D(left + railD * Math.Sin(2 * Math.PI * (j + 0) / 8), Length, h + railD * Math.Cos(2 * Math.PI * (j + 0) / 8));
                    chain[i * 8 + j].p4 = new aisVector3D(left + railD * Math.Sin(2 * Math.PI * (j + 1) / 8), 0, h + railD * Math.Cos(2 * Math.PI * (j + 1) / 8));
                }
            }
        }

        public override void Draw3D(aisVector3D l, ais7OpenGlViewSettings s)
        {
            if (!s.IsVisible(this)) return;
            Tao.OpenGl.Gl.glPushMatrix();
            Tao.OpenGl.Gl.glTranslated(l.X, l.Y, l.Z);

            // Отключить освещение
            Tao.OpenGl.Gl.glDisable(Tao.OpenGl.Gl.GL_LIGHTING);

            // Alpha comes from the view settings, so the posts and rails share its transparency.
            Tao.OpenGl.Gl.glColor4d(0.5, 0.5, 0.5, s.Blend);

            // Рисуем стойки
            double left = (IsLeft ? Width : -Width) / 2d;

            for (int i = 0; i < quads.Length; i++)
            {
                aisQuad q = quads[i];

                Tao.OpenGl.Gl.glBegin(Tao.OpenGl.Gl.GL_QUADS);

                Tao.OpenGl.Gl.glVertex3d(q.p1.X, q.p1.Y, q.p1.Z);
                Tao.OpenGl.Gl.glVertex3d(q.p1.X, q.p1.Y, q.p2.Z);
                Tao.OpenGl.Gl.glVertex3d(q.p2.X, q.p2.Y, q.p2.Z);
                Tao.OpenGl.Gl.glVertex3d(q.p2.X, q.p2.Y, q.p1.Z);

                Tao.OpenGl.Gl.glEnd();
            }

            // Рисуем цепь
            float tx = (float)(Length / (Height * 1.5));

            // tx sets how often the texture repeats along a rail: Length 10 and Height 1 give
            // about 6.67 repeats. The V coordinate instead wraps once around the eight faces.
            for (int k = 0; k < 3; k++)
            {
                double h = Height * (1 - (k + 1) / 4d);

                // Outline of the rail's cross-section at Y 0, drawn before texturing is switched
                // on so that it stays untextured.
                Tao.OpenGl.Gl.glBegin(Tao.OpenGl.Gl.GL_LINE_LOOP);
                for (int i = 0; i < 8; i++)
                    Tao.OpenGl.Gl.glVertex3d(left + railD * Math.Sin(2 * Math.PI * i / 8), 0, h + railD * Math.Cos(2 * Math.PI * i / 8));
                Tao.OpenGl.Gl.glEnd();


                Tao.OpenGl.Gl.glEnable(Tao.OpenGl.Gl.GL_TEXTURE_2D);
                Tao.OpenGl.Gl.glBindTexture(Tao.OpenGl.Gl.GL_TEXTURE_2D, s.GetTexture(ais7EnumTexture.txChain));

                for (int i = 0; i < 8; i++)
                {
                    Tao.OpenGl.Gl.glBegin(Tao.OpenGl.Gl.GL_QUADS);
                    aisQuad q = chain[k * 8 + i];

                    Tao.OpenGl.Gl.glTexCoord2f(0, i / 8f);
                    Tao.OpenGl.Gl.glVertex3f(q.p1.Xf, q.p1.Yf, q.p1.Zf);
                    Tao.OpenGl.Gl.glTexCoord2f(tx, i / 8f);
                    Tao.OpenGl.Gl.glVertex3f(q.p2.Xf, q.p2.Yf, q.p2.Zf);
                    Tao.OpenGl.Gl.glTexCoord2f(tx, (i + 1) / 8f);
                    Tao.OpenGl.Gl.glVertex3f(q.p3.Xf, q.p3.Yf, q.p3.Zf);
                    Tao.OpenGl.Gl.glTexCoord2f(0, (i + 1) / 8f);
                    Tao.OpenGl.Gl.glVertex3f(q.p4.Xf, q.p4.Yf, q.p4.Zf);

                    Tao.OpenGl.Gl.glEnd();
                }

                Tao.OpenGl.Gl.glDisable(Tao.OpenGl.Gl.GL_TEXTURE_2D);

                Tao.OpenGl.Gl.glBegin(Tao.OpenGl.Gl.GL_LINE_LOOP);
                for (int i = 0; i < 8; i++)
                    Tao.OpenGl.Gl.glVertex3d(left + railD * Math.Sin(2 * Math.PI * i / 8), Length, h + railD * Math.Cos(2 * Math.PI * i / 8));
                Tao.OpenGl.Gl.glEnd();

            }

            // Texturing is switched back on before the matrix is restored.
            Tao.OpenGl.Gl.glEnable(Tao.OpenGl.Gl.GL_TEXTURE_2D);

            Tao.OpenGl.Gl.glPopMatrix();
        }
    }
}
