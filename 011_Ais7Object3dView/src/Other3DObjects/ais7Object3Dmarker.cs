/*
 * Маркер точки в 3D-виде: шар цвета MarkerColor в точке (X, Y, Z), если маркер видим.
 */
using System.Drawing;
using Tao.FreeGlut;
using Tao.OpenGl;
using TallaRel;

namespace Ais7Object3dView.Other3DObjects
{
    public class ais7Object3Dmarker : ais7IssoObject3D
    {
        public Color MarkerColor { get; set; } = Color.Red;
        public string Name { get; set; }
        public bool Visible { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public ais7Object3Dmarker() : base(-1, 0) { }

        public override string ObjectName() { return Name ?? "Маркер"; }
        public override bool IsVisible() { return Visible; }

        public override void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
        {
            if (!Visible) return;
            Gl.glPushMatrix();
            Gl.glColor4f(MarkerColor.R / 255f, MarkerColor.G / 255f, MarkerColor.B / 255f, 1);
            Gl.glTranslated(location.X + X, location.Y + Y, location.Z + Z);
            Glut.glutSolidSphere(0.1, 10, 5);
            Gl.glPopMatrix();
        }
    }
}
