/*
 * Draws the nodes of an influence surface as small green markers, taking the points from the
 * PointsToDraw list of the surface's owner. In 3D each point becomes a lit, low-polygon sphere
 * shifted left by the owner's LeftObLocation, with an optional Y offset and Z scale. In 2D each
 * point is a filled circle on the GDI+ canvas, with Y flipped. The reported size is that of the
 * wrapped surface.
 */
using Ais7Object3dView;
using System.Windows.Forms;
using System.Drawing;
using Tao.OpenGl;
using Tao.FreeGlut;
using TallaRel;

namespace AisPcUI.Sf3DControls
{
    class ais7SurfaceGrid : Iais7OpenGlObject
    {
        ais7DrawableSurface sourceSf;

        public ais7SurfaceGrid(ais7DrawableSurface source)
        {
            sourceSf = source;
        }

        private Color GridColor { get { return Color.FromArgb(128, 200, 0); } }

        public TallaRel.aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            return sourceSf.GetObjectSize(settings);
        }
        
        public void Draw3D(TallaRel.aisVector3D location, ais7OpenGlViewSettings s)
        {
            // A dy of 0 and a kZ of 1 draw the nodes at their own positions.
            Draw3D(location, s, 0, 1);
        }

        /// <summary>
        /// dy shifts every node along Y and kZ scales its height; for example, a kZ of 0 flattens
        /// all nodes onto Z 0.
        /// </summary>
        public void Draw3D(TallaRel.aisVector3D location, ais7OpenGlViewSettings s, double dy, double kZ)
        {
            if (!s.IsVisible(this)) return;

            Gl.glEnable(Gl.GL_LIGHTING);

            foreach (aisVector3D point in sourceSf.owner.PointsToDraw)
            {
                // Push and Pop keep each translation local to one node, so the translations do not
                // add up across the loop.
                Gl.glPushMatrix();

                Gl.glMaterialfv(Gl.GL_FRONT, Gl.GL_AMBIENT, new float[] { (float)GridColor.R / 255, (float)GridColor.G / 255, (float)GridColor.B / 255, 1f });
                Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_DIFFUSE, new float[] { (float)GridColor.R / 255, (float)GridColor.G / 255, (float)GridColor.B / 255, 1f });
                Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SPECULAR, new float[] { 0, 0, 0, s.Blend });
                // X is taken relative to LeftObLocation here, while Draw2D uses X as it is.
                Gl.glTranslated(point.X - sourceSf.owner.LeftObLocation, point.Y + dy, point.Z * kZ);
                // With 3 slices and 3 stacks the sphere is a coarse polyhedron, which keeps many
                // nodes cheap to draw.
                Glut.glutSolidSphere(0.09615384615384615, 3, 3);

                Gl.glPopMatrix();
            }
            Gl.glDisable(Gl.GL_LIGHTING);
        }

        public void AllocateResources()
        {
        }

        public void DeAllocateResources()
        {
        }

        public void Draw2D(TallaRel.aisVector2D location, ais7PlaneViewSettings settings)
        {
            Draw2D(location, settings, 0);
        }

        public void Draw2D(TallaRel.aisVector2D location, ais7PlaneViewSettings settings, double dy)
        {
            if (!settings.IsVisible(this)) return;

            // Markers are 0.1 surface units across, scaled by settings.k, and Y is negated because
            // screen Y grows downward. Example: a k of 50 gives 5-pixel dots.
            double s = 0.1;
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(GridColor.R, GridColor.G, GridColor.B)))
            foreach (aisVector3D point in sourceSf.owner.PointsToDraw)
            {
                settings.PaintGraphics.FillEllipse(brush,
                        (float)((point.X - s / 2) * settings.k + location.X), (float)((-point.Y - s / 2) * settings.k + location.Y), (float)(s * settings.k), (float)(s * settings.k));
            }
        }

        public bool IsVisible()
        {
            return true;
        }

        public string ObjectName()
        {
            return "Узлы поверхности";
        }

        public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type)
        {
            return null;
        }

        public Padding Margins2D(System.Drawing.Graphics gr)
        {
            return new Padding(0);
        }
    }
}
