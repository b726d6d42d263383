/*
 * Wraps check-point data in objects the 3D and 2D views can draw. ais7DrawableSurface does most of
 * the work. Its constructor fixes a vertical scale kZ on the surface. AllocateResources then packs
 * the triangles into a float array and tries to upload it to an OpenGL buffer, and
 * DeAllocateResources frees that buffer. Draw3D renders the triangles as a wireframe, using the
 * buffer if there is one and immediate mode if not. Draw2D projects the triangles, places the
 * extent labels and draws the grid. Both drawing paths shift the surface by getDy and by
 * LeftObLocation so it lines up with the schematic it is shown beside.
 */
using Ais7Object3dView;
using AisIssoCore.IssoShema;
using TallaRel;
using AisModuleCore;
using TorvoTra.CheckPoint;
using TorvoTra.SfData;
using AisPcUI.PSModels;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AisPcUI.Sf3DControls
{
    /// <summary>
    /// Cross-section check point; its size is the cross-section's X/Y bounds with zero Z extent,
    /// its 3D drawing is only what the base draws, and it draws nothing in 2D.
    /// </summary>
    public class ais7CheckPoint_StGb3D : ais7CheckPoint3D
    {
        private TorvoTra.CheckPoint.StGbCrossSection.ais7StGbCrossSection cs;

        public ais7CheckPoint_StGb3D(TorvoTra.CheckPoint.ais7CheckPoint_StGb cp): base(cp)
        {
            cs = cp.CS;
        }

        public override aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            return new aisBox(cs.MinX, cs.MaxX, cs.MinY, cs.MaxY, 0, 0);
        }
        public override void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
        {
            base.Draw3D(location, settings);
        }
        public override void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
        {
        }
    }

    /// <summary>
    /// Bending-moment check point that adds its influence surface to the base drawing and passes
    /// resource calls to the surface before the base.
    /// </summary>
    public class ais7CheckPoint_BendMoment3D : ais7CheckPoint3D
    {
        private ais7DrawableSurface dSurface;

        public ais7CheckPoint_BendMoment3D(TorvoTra.CheckPoint.ais7CheckPoint_BendMoment cp): base(cp)
        {
            // The surface must be an ais7Surface, because the wrapper's constructor reads its
            // bounds at once.
            dSurface = new ais7DrawableSurface(cp.CSurface as ais7Surface);
        }

        public override aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            return dSurface.GetObjectSize(settings);
        }
        public override void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
        {
            dSurface.Draw3D(location, settings);
            base.Draw3D(location, settings);
        }

        public override void AllocateResources()
        {
            dSurface.AllocateResources();
            base.AllocateResources();
        }
        public override void DeAllocateResources()
        {
            dSurface.DeAllocateResources();
            base.DeAllocateResources();
        }
    }

    public class ais7DrawableSurface: Iais7OpenGlObject
    {
        /// <summary>
        /// The wrapped surface; it also carries the shared kZ that the mesh and the grid both use.
        /// </summary>
        internal ais7Surface owner;
        private ais7SurfaceGrid sfGrid;
        private float[] points;
        private int buffer;

        public ais7DrawableSurface(ais7Surface surface)
        {
            owner = surface;
            sfGrid = new ais7SurfaceGrid(this);

            // kZ is the square root of the Y span divided by the Z span. For example, a Y span of
            // 16 and a Z span of 0.5 give 4 / 0.5 = 8. A flat surface uses a Z span of 1 so the
            // division stays finite.
            double maxZ = owner.MaxZ - owner.MinZ;
            if (maxZ < 1e-15) maxZ = 1;
            owner.kZ = Math.Sqrt(owner.MaxY - owner.MinY) / maxZ;

            // Nine floats per triangle: three vertices with x, y and z each.
            points = new float[surface.TriangToDraw.Count * 3 * 3];
        }

        /// <summary>
        /// Must run after the constructor, because the Z values are multiplied by the kZ it sets.
        /// The array is filled before the upload so that immediate mode still has data if the
        /// upload fails.
        /// </summary>
        public void AllocateResources()
        {
            for (int i = 0; i < owner.TriangToDraw.Count; i++)
            {
                points[i * 9] = owner.TriangToDraw[i].point1.Xf;
                points[i * 9 + 1] = owner.TriangToDraw[i].point1.Yf;
                points[i * 9 + 2] = owner.TriangToDraw[i].point1.Zf * (float)owner.kZ;
                points[i * 9 + 3] = owner.TriangToDraw[i].point2.Xf;
                points[i * 9 + 4] = owner.TriangToDraw[i].point2.Yf;
                points[i * 9 + 5] = owner.TriangToDraw[i].point2.Zf * (float)owner.kZ;
                points[i * 9 + 6] = owner.TriangToDraw[i].point3.Xf;
                points[i * 9 + 7] = owner.TriangToDraw[i].point3.Yf;
                points[i * 9 + 8] = owner.TriangToDraw[i].point3.Zf * (float)owner.kZ;
            }
          
            try
            {
                Tao.OpenGl.Gl.glGenBuffersARB(1, out buffer);
                Tao.OpenGl.Gl.glBindBufferARB(Tao.OpenGl.Gl.GL_ARRAY_BUFFER_ARB, buffer);
                Tao.OpenGl.Gl.glBufferDataARB( Tao.OpenGl.Gl.GL_ARRAY_BUFFER_ARB, new IntPtr(points.Count() * sizeof(float)), points, Tao.OpenGl.Gl.GL_STATIC_DRAW_ARB);
            }
            catch { buffer = 0; }
        }
        public void DeAllocateResources()
        {
            if (buffer != 0) Tao.OpenGl.Gl.glDeleteBuffersARB(1, ref buffer);
        }
        public bool IsVisible()
        {
            return true;
        }
        public string ObjectName()
        {
            return "Поверхность влияния";
        }
        /// <summary>
        /// The type argument is ignored; the grid is the only sub-object.
        /// </summary>
        public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type)
        {
            return new Iais7OpenGlObject[] { sfGrid };
        }
        public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
        {
            Draw3D(location, settings, Color.FromArgb(255, 167, 79));
        }
        /// <summary>
        /// An untriangulated surface has no mesh to draw. The mesh is moved left by LeftObLocation
        /// and along Y by getDy so it sits over the schematic.
        /// </summary>
        public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings, Color color)
        {
            if (!settings.IsVisible(this) || !owner.IsTriangulated) return;
                       
            double dy = getDy(owner, settings);
            // Lighting is switched off so the wireframe keeps a flat colour, and blending is
            // switched on so the 0.7 alpha takes effect.
            Tao.OpenGl.Gl.glDisable(Tao.OpenGl.Gl.GL_LIGHTING);

            Tao.OpenGl.Gl.glEnable(Tao.OpenGl.Gl.GL_BLEND);
            Tao.OpenGl.Gl.glLineWidth(0.2f);
            Tao.OpenGl.Gl.glColor4f(color.R / 255f, color.G / 255f, color.B / 255f, 0.7f);
          
            Tao.OpenGl.Gl.glPushMatrix();
            
                Tao.OpenGl.Gl.glTranslated(location.X - owner.LeftObLocation, location.Y + dy, location.Z);


            if (buffer != 0)
            {
                Tao.OpenGl.Gl.glEnableClientState(Tao.OpenGl.Gl.GL_VERTEX_ARRAY);
                Tao.OpenGl.Gl.glBindBufferARB(Tao.OpenGl.Gl.GL_ARRAY_BUFFER_ARB, buffer);
                Tao.OpenGl.Gl.glVertexPointer(3, Tao.OpenGl.Gl.GL_FLOAT, 0, new IntPtr(0));

                Tao.OpenGl.Gl.glPolygonMode(Tao.OpenGl.Gl.GL_FRONT_AND_BACK, Tao.OpenGl.Gl.GL_LINE);
                // The vertex count is the float count divided by three, i.e. three vertices per
                // triangle.
                Tao.OpenGl.Gl.glDrawArrays(Tao.OpenGl.Gl.GL_TRIANGLES, 0, points.Count() / 3);
                Tao.OpenGl.Gl.glPolygonMode(Tao.OpenGl.Gl.GL_FRONT_AND_BACK, Tao.OpenGl.Gl.GL_FILL);

                Tao.OpenGl.Gl.glDisableClientState(Tao.OpenGl.Gl.GL_VERTEX_ARRAY);
            }
            else
            {
                Tao.OpenGl.Gl.glPolygonMode(Tao.OpenGl.Gl.GL_FRONT_AND_BACK, Tao.OpenGl.Gl.GL_LINE);
                Tao.OpenGl.Gl.glBegin(Tao.OpenGl.Gl.GL_TRIANGLES);
                // Steps through the same array three floats at a time, one vertex per step.
                for (int i = 0; i < points.Count(); i += 3)
                    Tao.OpenGl.Gl.glVertex3d(points[i], points[i + 1], points[i + 2]);
                Tao.OpenGl.Gl.glEnd();
                Tao.OpenGl.Gl.glPolygonMode(Tao.OpenGl.Gl.GL_FRONT_AND_BACK, Tao.OpenGl.Gl.GL_FILL);
            }
      
            // Pops the matrix and restores line width, blending and lighting. The grid is then
            // drawn with the same dy and kZ so it stays in line with the mesh.
            Tao.OpenGl.Gl.glPopMatrix();
            
            Tao.OpenGl.Gl.glLineWidth(1.0f);

            Tao.OpenGl.Gl.glDisable(Tao.OpenGl.Gl.GL_BLEND);
            Tao.OpenGl.Gl.glEnable(Tao.OpenGl.Gl.GL_LIGHTING);

            if (sfGrid.IsVisible()) sfGrid.Draw3D(location, settings, dy, owner.kZ);
        }

        private Font textFont;
        private Font TextFont
        {
            get
            {                
                // The Font object is built on first access and reused afterwards.
                if (textFont == null) textFont = new System.Drawing.Font("Courier New", 8.0f, FontStyle.Regular);
                return textFont;
            }
        }
        /// <summary>
        /// settings.k turns model units into drawing units, so dy is multiplied by k here, while
        /// Draw3D uses the model-unit value unchanged. dy stays 0 when no ais7IssoObject3D_I_PS
        /// object is being drawn.
        /// </summary>
        public void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
        {
            if (!settings.IsVisible(this)) return;


            double dy = 0;
            if (settings.DrawingObjects.IsObjectExists(typeof(ais7IssoObject3D_I_PS)))
            {
                ais7IssoObject3D_I_PS iMp = (ais7IssoObject3D_I_PS)settings.DrawingObjects[typeof(ais7IssoObject3D_I_PS)];

                dy = getDy(owner, iMp) * settings.k;
            }

            foreach(ais7Triang3D t in owner.TriangToDraw)
                t.Draw2D(new aisVector2D(location.X - owner.LeftObLocation * settings.k, location.Y - dy), settings);

            // Reads the schematic from the drawn ais7IssoObject3D_I_PS object, if any, whose X
            // range widens the label positions below.
            ais7IssoObject3D_I_PS psObj = settings.DrawingObjects.IsObjectExists(typeof(ais7IssoObject3D_I_PS)) ? (ais7IssoObject3D_I_PS)settings.DrawingObjects[typeof(ais7IssoObject3D_I_PS)] : null;
            ais7PsShema schema = psObj != null ? psObj.Shema : null;

            aisBox box = settings.DrawingObjects.GetObjectSize(settings);

            aisVector2D lt = new aisVector2D(0, 0);
            aisVector2D rt = new aisVector2D(0, 0);
            aisVector2D lb = new aisVector2D(0, 0);
            aisVector2D rb = new aisVector2D(0, 0);
            aisVector2D tp = new aisVector2D(0, 0);

            // deltaX is the distance between the first and last points of the profile taken at
            // MinX. It is printed as the right-hand Y label.
            aisPoints2D profY = owner.GetProfileY(owner.MinX);
            double deltaX = profY.Last().Xf-profY.First().Xf;
            double yTop = 0;

            // getting location for each sector
            if (owner.AngleAtCenter >= 0)
            {
                lt.X = location.X - owner.LeftObLocation * settings.k;
                lt.Y = Math.Max(location.Y - dy, location.Y);
                SizeF szMinY = settings.PaintGraphics.MeasureString(string.Format("{0:F2}", owner.MinY), TextFont);
                lb.X = location.X + Math.Min(schema != null ? schema.MinX : owner.MinX, owner.MinX) * settings.k - szMinY.Width;
                lb.Y = location.Y - dy - szMinY.Height;
             
                SizeF szMaxY = settings.PaintGraphics.MeasureString(string.Format("{0:F2}", owner.MaxY), TextFont);
                rb.X = location.X + Math.Min(schema != null ? schema.MinX : owner.MinX, owner.MinX) * settings.k - szMaxY.Width;
                aisPoints2D profMinX = owner.GetProfileY(owner.MinX);
                // An empty profile puts this label at Y = -1.
                rb.Y = (profMinX.Count == 0) ? -1 : location.Y - dy - profMinX.LastOrDefault().Xf * settings.k;

                rt.X = location.X + Math.Max(schema != null ? schema.MaxX : owner.MaxX, owner.MaxX) * settings.k;
                aisPoints2D profMaxX = owner.GetProfileY(owner.MaxX);
                rt.Y = (profMaxX.Count == 0) ? -1 : location.Y - dy - profMaxX.FirstOrDefault().Xf * settings.k;

                if (owner.AngleAtCenter > 0)
                {
                    // This reduces to the first profile point at MaxX. For example, with a point
                    // of 3.5 and k = 20, (A - (A - 70)) / 20 gives 3.5.
                    yTop = (location.Y - dy - (location.Y - dy - owner.GetProfileY(owner.MaxX)[0].Xf * settings.k)) / settings.k;

                    SizeF szTop = settings.PaintGraphics.MeasureString(string.Format("{0:F2}", yTop), TextFont);
                    tp.X = location.X + Math.Max(schema != null ? schema.MaxX : owner.MaxX, owner.MaxX) * settings.k;
                    tp.Y = location.Y - dy - owner.GetProfileY(owner.MaxX)[0].Xf * settings.k - szTop.Height*2;
                }
            }
            else
            {
                SizeF szMinX = settings.PaintGraphics.MeasureString(string.Format("{0:F2}", owner.MinX), TextFont);
                lt.X = location.X - owner.LeftObLocation * settings.k + szMinX.Width/8;
                // The label is kept no higher than location.Y, since Math.Max picks the lower
                // position on screen.
                lt.Y = Math.Max(location.Y - dy - owner.GetProfileY(owner.MinX)[0].Xf * settings.k + szMinX.Height, location.Y);

                rt.X = location.X + Math.Max(schema != null ? schema.MaxX : owner.MaxX, owner.MaxX) * settings.k;
                rt.Y = location.Y - dy;

                SizeF szMinY = settings.PaintGraphics.MeasureString(string.Format("{0:F2}", owner.MinY), TextFont);
                lb.X = location.X + Math.Min(schema != null ? schema.MinX : owner.MinX, owner.MinX) * settings.k - szMinY.Width;
                lb.Y = location.Y - dy - owner.GetProfileY(owner.MinX)[0].Xf * settings.k - szMinY.Height;

                SizeF szMaxY = settings.PaintGraphics.MeasureString(string.Format("{0:F2}", owner.MaxY), TextFont);
                rb.X = location.X + Math.Min(schema != null ? schema.MinX : owner.MinX, owner.MinX) * settings.k - szMaxY.Width;
                // The right-hand label is moved down by the first profile point at MinX plus the
                // last profile point at MaxX.
                rb.Y = location.Y - dy - (owner.GetProfileY(owner.MinX)[0].Xf + owner.GetProfileY(owner.MaxX)[owner.GetProfileY(owner.MaxX).Count - 1].Xf) * settings.k;

                // This reduces to minus the first profile point at MinX.
                yTop = -(location.Y - dy - (location.Y - dy - owner.GetProfileY(owner.MinX)[0].Xf * settings.k)) /settings.k;

                SizeF szTop = settings.PaintGraphics.MeasureString(string.Format("{0:F2}", yTop), TextFont);

                tp.X = location.X + Math.Max(schema != null ? schema.MaxX : owner.MaxX, owner.MaxX) * settings.k;
                tp.Y = location.Y - dy - szTop.Height*2;
            }

            // the values of text
            ais7SurfaceSize xLeft = new ais7SurfaceSize(lt, owner.MinX, TextFont);
            ais7SurfaceSize xRight = new ais7SurfaceSize(rt, owner.MaxX, TextFont);
            ais7SurfaceSize yLeft = new ais7SurfaceSize(lb, owner.MinY, TextFont);
            // Although rb was placed using the text width of MaxY, the value shown there is
            // deltaX.
            ais7SurfaceSize yRight = new ais7SurfaceSize(rb, deltaX, TextFont);
            ais7SurfaceSize yTopSz = new ais7SurfaceSize(tp, yTop, TextFont);

            // draw text on its location
            xLeft.Draw2D(xLeft.Center, settings);
            xRight.Draw2D(xRight.Center, settings);
            yLeft.Draw2D(yLeft.Center, settings);
            yRight.Draw2D(yRight.Center, settings);

            // With an angle of 0 the position tp is never set, so the height label is skipped.
            if (owner.AngleAtCenter != 0) yTopSz.Draw2D(yTopSz.Center, settings);

            if (sfGrid.IsVisible()) sfGrid.Draw2D(new aisVector2D(location.X - owner.LeftObLocation * settings.k, location.Y - dy), settings, dy);

            
        }
        /// <summary>
        /// Leaves room for a six-character number such as 000.00 on the left and right, and for one
        /// text line at the top and bottom.
        /// </summary>
        public Padding Margins2D(Graphics gr)
        {
            return new Padding((int)(gr.MeasureString("000.00", TextFont).Width + 0.5), (int)(gr.MeasureString("0", TextFont).Height + 0.5),
                (int)(gr.MeasureString("000.00", TextFont).Width + 0.5), (int)(gr.MeasureString("0", TextFont).Height + 0.5));
        }
        /// <summary>
        /// Y is moved by dy, and Z is divided by the larger absolute Z bound so it falls within
        /// [-1, 1]. For example, MinZ = -2 and MaxZ = 4 give -0.5 to 1. An untriangulated surface
        /// returns an empty box.
        /// </summary>
        public aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            if (owner.IsTriangulated)
            {
                double maxZ = Math.Max(Math.Abs(owner.MinZ), Math.Abs(owner.MaxZ));
                if (maxZ < 1e-15) maxZ = 1;
                return new aisBox(owner.MinX, owner.MaxX, owner.MinY + getDy(owner, settings), owner.MaxY + getDy(owner, settings), owner.MinZ / maxZ, owner.MaxZ / maxZ);
            }
            else
                return new aisBox();
        }

        /// <summary>
        /// Returns 0 if there are no settings, no drawing objects, or no ais7IssoObject3D_I_PS
        /// among them; otherwise it does the same calculation as the overload below.
        /// </summary>
        public static double getDy(ais7Surface surface, ais7PlaneViewSettings settings)
        {
            double dy = 0;

            if (settings == null || settings.DrawingObjects == null) return 0;

            if (settings.DrawingObjects.IsObjectExists(typeof(ais7IssoObject3D_I_PS)))
            {
                ais7IssoObject3D_I_PS iMp = (ais7IssoObject3D_I_PS)settings.DrawingObjects[typeof(ais7IssoObject3D_I_PS)];
    
                if (iMp.IsIsGbps)
                {
                    aisPoints2D temp = surface.GetProfileY((surface.PointsList.MaxX + surface.PointsList.MinX) / 2);
                    dy = temp.MinX - (surface.PointsList.MaxX + surface.PointsList.MinX) / 2 * Math.Tan(iMp.Shema.Obliquity * Math.PI / 180) - (iMp.Length - iMp.CLength) / 2;
                    dy = -dy;
                }
                else
                {
                    aisPoints2D temp = surface.GetProfileY((surface.PointsList.MaxX + surface.PointsList.MinX) / 2);
                    dy = temp.MinX - (surface.PointsList.MaxX + surface.PointsList.MinX) / 2 * Math.Tan(iMp.Shema.Obliquity * Math.PI / 180) - (iMp.Length - (temp.MaxX - temp.MinX)) / 2;
                    dy = -dy;
                }
            }

            return dy;
        }
        /// <summary>
        /// Takes the profile at the middle X. It subtracts from the profile's MinX the skew (middle
        /// X times the tangent of Obliquity in degrees), then half of (Length minus a width), and
        /// negates the result. The width is CLength when IsIsGbps is set, and the profile's span
        /// otherwise. For example, with middle X 10, obliquity 0, profile MinX 2, span 6 and Length
        /// 12: -(2 - 0 - 3) = 1. At 45 degrees the same values give -(2 - 10 - 3) = 11.
        /// </summary>
        public static double getDy(ais7Surface surface, ais7IssoObject3D_I_PS iMp)
        {
            double dy = 0;

            if (iMp.IsIsGbps)
            {
                aisPoints2D temp = surface.GetProfileY((surface.PointsList.MaxX + surface.PointsList.MinX) / 2);
                dy = temp.MinX - (surface.PointsList.MaxX + surface.PointsList.MinX) / 2 * Math.Tan(iMp.Shema.Obliquity * Math.PI / 180) - (iMp.Length - iMp.CLength) / 2;
                dy = -dy;
            }
            else
            {
                aisPoints2D temp = surface.GetProfileY((surface.PointsList.MaxX + surface.PointsList.MinX) / 2);
                dy = temp.MinX - (surface.PointsList.MaxX + surface.PointsList.MinX) / 2 * Math.Tan(iMp.Shema.Obliquity * Math.PI / 180) - (iMp.Length - (temp.MaxX - temp.MinX)) / 2;
                dy = -dy;
            }

            return dy;
        }
    }
}
