/*
 * Draws the _35ОП barrier: a concrete parapet 0.15 lower than Height, topped by a handrail of thin
 * octagonal posts and a round rail at Height. Both posts and rail sit halfway across the Width.
 * BuildMesh runs once, in the constructor, and stores every post face and rail side as a quad in
 * support. Draw3D only replays those quads, so the mesh reflects the Length, Width, Height and
 * IsLeft values set at construction.
 */
using System;
using System.Windows.Forms;
using TallaRel;
using Tao.OpenGl;
using AisIssoEnum;
using System.Linq;

namespace Ais7Object3dView.IssoObjects
{
    class ais7IssoObject3D_OB_35 :ais7IssoObject3D_OB
    {
        /// <summary>
        /// Distance between posts along Y.
        /// </summary>
        const double step = 1.5;
        const double supportD = 0.015;
        /// <summary>
        /// Rail radius; the posts use supportD.
        /// </summary>
        const double railD = 0.035;

        /// <summary>
        /// Post faces come first, 8 per post, followed by the 8 rail sides starting at index
        /// siteCnt*8.
        /// </summary>
        aisQuad[] support = new aisQuad[0];

        public ais7IssoObject3D_OB_35(double length, double width, double height, bool isLeft) : base(isLeft, width, height, length)
        {
            Length = length;
            Width = width;
            Height = height;
            IsLeft = isLeft;

            // Must come after the field assignments, because the mesh is computed from them.
            BuildMesh();
        }

        void BuildMesh()
        {
            int siteCnt = (int)(Length / step);
            // extra centres the row of posts on Length. Example: Length 4 gives siteCnt 2 and
            // extra (4-3+1.5)/2 = 1.25, so the posts stand at Y 1.25 and 2.75, with 1.25 clear at
            // each end. With Length below 1.5, siteCnt is 0 and only the rail is built.
            double extra = (Length - step * siteCnt + step) / 2;
            // Half the Width, signed by side, places the posts and rail midway across the parapet.
            double dx = (IsLeft? Width : -Width)/2;
            support = new aisQuad[siteCnt*8 + 8];

            for (int i = 0; i < siteCnt; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    aisQuad q = new aisQuad();
                    support[i * 8 + j] = q;
                    q.p1 = new aisVector3D(dx + supportD * Math.Sin(2 * Math.PI * j / 8.0), supportD * Math.Cos(2 * Math.PI * j / 8.0) + extra + step * i, 0);
                    q.p2 = new aisVector3D(dx + supportD * Math.Sin(2 * Math.PI * j / 8.0), supportD * Math.Cos(2 * Math.PI * j / 8.0) + extra + step * i, Height);
                    q.p3 = new aisVector3D(dx + supportD * Math.Sin(2 * Math.PI * (j + 1) / 8.0), supportD * Math.Cos(2 * Math.PI * (j + 1) / 8.0) + extra + step * i, Height);
                    q.p4 = new aisVector3D(dx + supportD * Math.Sin(2 * Math.PI * (j + 1) / 8.0), supportD * Math.Cos(2 * Math.PI * (j + 1) / 8.0) + extra + step * i, 0);
                }
            }

            for (int i = 0; i < 8; i++)
            {
                aisQuad q = support[siteCnt*8 + i] = new aisQuad();
                q.p1 = new aisVector3D(dx + railD * Math.Sin(2 * Math.PI * i / 8.0), 0, Height + railD * Math.Cos(2 * Math.PI * i / 8.0));
                q.p2 = new aisVector3D(dx + railD * Math.Sin(2 * Math.PI * i / 8.0), Length, Height + railD * Math.Cos(2 * Math.PI * i / 8.0));
                q.p3 = new aisVector3D(dx + railD * Math.Sin(2 * Math.PI * (i + 1) / 8.0), Length, Height + railD * Math.Cos(2 * Math.PI * (i + 1) / 8.0));
                q.p4 = new aisVector3D(dx + railD * Math.Sin(2 * Math.PI * (i + 1) / 8.0), 0, Height + railD * Math.Cos(2 * Math.PI * (i + 1) / 8.0));
            }
        }

        public override void Draw3D(aisVector3D l, ais7OpenGlViewSettings s)
        {
            if (!s.IsVisible(this)) return;
            Gl.glPushMatrix();
            Gl.glTranslated(l.X, l.Y, l.Z);

            Gl.glDisable(Gl.GL_LIGHTING);        
            Gl.glColor4f(1, 1, 1, s.Blend);

            Gl.glEnable(Gl.GL_TEXTURE_2D);
            // The parapet stops 0.15 below Height, leaving the top of the posts, which run from 0
            // to Height, exposed.
            if (IsLeft) DrawCube(new aisVector3D(), new aisVector3D(Width, Length, Height - .15), s.GetTexture(ais7EnumTexture.txOb), s.GetTexture(ais7EnumTexture.txBeton));
            else DrawCube(new aisVector3D(), new aisVector3D(-Width, Length, Height - .15), s.GetTexture(ais7EnumTexture.txOb), s.GetTexture(ais7EnumTexture.txBeton));
            Gl.glDisable(Gl.GL_TEXTURE_2D);
            // Posts and rail are drawn untextured in mid grey.
            Gl.glColor4d(0.5, 0.5, 0.5, s.Blend);
            for (int i = 0; i < support.Count(); i++)
            {
                aisQuad q = support[i];
                Gl.glBegin(Gl.GL_QUADS);
                Gl.glVertex3d(q.p1.X, q.p1.Y, q.p1.Z);
                Gl.glVertex3d(q.p2.X, q.p2.Y, q.p2.Z);
                Gl.glVertex3d(q.p3.X, q.p3.Y, q.p3.Z);
                Gl.glVertex3d(q.p4.X, q.p4.Y, q.p4.Z);
                Gl.glEnd();
            }

            // Same offset as in BuildMesh, recomputed here for the end caps at Y 0 and Y Length.
            double dx = (IsLeft ? Width : -Width) / 2; 
            Gl.glBegin(Gl.GL_POLYGON);
            for (int i = 0; i < 8; i++)
                Gl.glVertex3d(dx + railD * Math.Sin(2 * Math.PI * i / 8.0), 0, Height + railD * Math.Cos(2 * Math.PI * i / 8.0));
            Gl.glEnd();

            Gl.glBegin(Gl.GL_POLYGON);
            for (int i = 0; i < 8; i++)
                Gl.glVertex3d(dx + railD * Math.Sin(2 * Math.PI * i / 8.0), Length, Height + railD * Math.Cos(2 * Math.PI * i / 8.0));
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glEnd();

            Gl.glEnable(Gl.GL_LIGHTING);
            Gl.glPopMatrix();

        }
    }
}
