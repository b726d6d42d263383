/*
 * Draws the _20ОП, _30ОП and _60ОП barriers, which create routes here, as one solid block Width by
 * Length by Height. The block is mirrored to negative X for right-hand barriers, and the txOb and
 * txBeton textures are passed to the inherited DrawCube.
 */
using System.Windows.Forms;
using TallaRel;
using Tao.OpenGl;
using AisIssoEnum;

namespace Ais7Object3dView.IssoObjects
{
    class ais7IssoObject3D_OB_20_30_60 : ais7IssoObject3D_OB
    {
        public ais7IssoObject3D_OB_20_30_60(double length, double width, double height, bool isLeft) : base(isLeft, width, height, length)
        {
            Length = length;
            Width = width;
            Height = height;
            IsLeft = isLeft;
        }

        public override void Draw3D(aisVector3D l, ais7OpenGlViewSettings s)
        {
            if (!s.IsVisible(this)) return;
            Gl.glPushMatrix();
            Gl.glTranslated(l.X, l.Y, l.Z);

            // Lighting is turned off and blending on, so the white colour with s.Blend alpha lets
            // the texture show. Both are restored before the matrix is popped.
            Gl.glDisable(Gl.GL_LIGHTING);
            Gl.glEnable(Gl.GL_BLEND);          
            Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glBindTexture(Gl.GL_TEXTURE_2D, s.GetTexture(ais7EnumTexture.txOb));
            Gl.glColor4f(1, 1, 1, s.Blend);
            if (IsLeft) DrawCube(new aisVector3D(), new aisVector3D(Width, Length, Height), s.GetTexture(ais7EnumTexture.txOb), s.GetTexture(ais7EnumTexture.txBeton));
            else DrawCube(new aisVector3D(), new aisVector3D(-Width, Length, Height), s.GetTexture(ais7EnumTexture.txOb), s.GetTexture(ais7EnumTexture.txBeton));

            Gl.glDisable(Gl.GL_TEXTURE_2D);
            Gl.glDisable(Gl.GL_BLEND);

            Gl.glEnable(Gl.GL_LIGHTING);
            Gl.glPopMatrix();

        }
    }
}
