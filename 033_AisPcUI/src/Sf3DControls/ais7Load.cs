/*
 * Wraps a vehicle load record and draws it as a scene object in a flat view and a 3D view. Draw2D
 * fits the load's Width by Length footprint into the clip rectangle of a GDI+ canvas, keeping a
 * 10-pixel margin on each side. It draws every axle as a thick line with wheel boxes and hatched
 * contact patches, and paints the axle whose AbsoluteY equals SelectedAxle in red. Draw3D draws
 * the footprint outline in OpenGL, then force arrows and contact patch outlines at each wheel,
 * shifting the load along Y when a bridge object and a surface are both in the scene. Every size
 * is read through the wrapped record on each call, so the next redraw shows changes made to that
 * record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tao.OpenGl;
using System.Drawing;
using System.Drawing.Imaging;
using Ais7Object3dView;
using AisSysUtils;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using AisPcUI.PSModels;

namespace AisPcUI.Sf3DControls
{
    public class ais7Load : Iais7OpenGlObject
    {
        /// <summary>
        /// Load record that supplies every size, axle and load type drawn here; the private
        /// properties below only forward to it.
        /// </summary>
        TorvoTra.ais7Nagruzka source;
        private double Width { get { return source.Width; } }
        private double Length { get { return source.Length; } }
        public List<TorvoTra.ais7NagruzkaAxle> Axles { get { return source.Axles; } }
        private TorvoTra.ais7PcNType ItemType { get { return source.ItemType; } }

        /// <summary>
        /// Y of the axle to highlight, compared for exact equality with each axle's AbsoluteY; the
        /// -1 set in the constructor highlights nothing unless an axle sits exactly at -1.
        /// </summary>
        public double SelectedAxle { get; set; }

        /// <summary>
        /// Cover thickness; when it is above zero, Draw3D adds a second outline around each contact
        /// patch, grown by this amount on every side.
        /// </summary>
        internal double CoverHeight = 0;

        public ais7Load(TorvoTra.ais7Nagruzka source, double ch = 0)
        {
            this.source = source;
            SelectedAxle = -1;
            CoverHeight = ch;
        }

        /// <summary>
        /// Size is in load units, not pixels: X spans 0 to Width, Y spans 0 to Length, and Z is
        /// flat.
        /// </summary>
        public TallaRel.aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            return new TallaRel.aisBox(0, Width, 0, Length, 0, 0);
        }

        public void Draw2D(TallaRel.aisVector2D location, ais7PlaneViewSettings s)
        {
            // Any exception while drawing is swallowed, so the footprint may be left partly
            // painted and no message is shown.
            try
            {
                // Pixels per load unit, taken as the smaller of the two axis ratios so the whole
                // footprint fits. Example: a 200 by 420 clip and a 2.5 by 8 load give min(180 /
                // 2.5, 400 / 8) = min(72, 50) = 50.
                double arrowsK = Math.Min((s.ClipRectangle.Width - 20) / Width, (s.ClipRectangle.Height - 20) / Length);
                // Top edge that centres the footprint vertically; with the numbers above this is
                // 210 - 8 * 50 / 2 = 10. Axle positions below are measured from this edge.
                int top = (int)Math.Round(s.ClipRectangle.Height / 2 - Length * arrowsK / 2, 0);

                Rectangle rect = new Rectangle((int)Math.Round(s.ClipRectangle.Width / 2 - Width * arrowsK / 2, 0), top, (int)Math.Round(Width * arrowsK, 0), (int)Math.Round(Length * arrowsK, 0));
                s.PaintGraphics.FillRectangle(Brushes.White, rect);
                s.PaintGraphics.DrawRectangle(Pens.Black, rect);
                foreach (TorvoTra.ais7NagruzkaAxle ax in Axles)
                {
                    // An exact double comparison picks the highlighted axle; red and tomato mark
                    // it, and black and light grey mark the rest.
                    Color color = ax.AbsoluteY == SelectedAxle ? Color.Red : Color.Black;
                    Color subcolor = ax.AbsoluteY == SelectedAxle ? Color.Tomato : Color.LightGray;
                    using (Pen axlePen = new Pen(color, 3))
                    using (Pen pen = new Pen(color))
                    using (SolidBrush subBrush = new SolidBrush(subcolor))
                    using (var hatch = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DiagonalCross, Color.DarkGray))
                    // Each entry of WheelsDistance is a full track width, so one axle can carry
                    // several wheel pairs, each drawn symmetrically about the vertical centre
                    // line.
                    foreach (double w in ax.WheelsDistance)
                    {
                        // The left wheel sits half a track left of the canvas centre, at the
                        // axle's GetAY offset scaled and added to top; p2 mirrors it to the right.
                        // ClipRectangle.Width / 2 is integer division, so on an odd width the
                        // centre drops half a pixel.
                        Point p = new Point((int)Math.Round(s.ClipRectangle.Width / 2 - w / 2 * arrowsK, 0), (int)Math.Round(top + ax.GetAY(source) * arrowsK, 0));
                        Point p2 = new Point((int)Math.Round(s.ClipRectangle.Width / 2 + w / 2 * arrowsK, 0), (int)Math.Round(top + ax.GetAY(source) * arrowsK, 0));
                        s.PaintGraphics.DrawLine(axlePen, p, p2);

                        // The wheel box is the contact patch enlarged by 0.5 in Y and 0.05 in X,
                        // in load units, before scaling. Example: Wx 0.55, Wy 0.2 and 50 pixels
                        // per unit give a box 30 pixels wide and 35 high.
                        int wy = (int)Math.Round((ax.Wy + 0.5) * arrowsK, 0);
                        int wx = (int)Math.Round((ax.Wx + 0.05) * arrowsK, 0);
                        // Both boxes are centred on p and p2 by offsetting them by half their
                        // size.
                        s.PaintGraphics.FillRectangle(subBrush, new Rectangle(new Point(p.X - wx / 2, p.Y - wy / 2), new Size(wx, wy)));
                        s.PaintGraphics.DrawRectangle(pen, new Rectangle(new Point(p.X - wx / 2, p.Y - wy / 2), new Size(wx, wy)));

                        s.PaintGraphics.FillRectangle(subBrush, new Rectangle(new Point(p2.X - wx / 2, p2.Y - wy / 2), new Size(wx, wy)));
                        s.PaintGraphics.DrawRectangle(pen, new Rectangle(new Point(p2.X - wx / 2, p2.Y - wy / 2), new Size(wx, wy)));
                        
                        // контур пятна
                        wy = (int)Math.Round(ax.Wy * arrowsK, 0);
                        wx = (int)Math.Round(ax.Wx * arrowsK, 0);
                        // The patch is drawn at its true Wx by Wy size and hatched over the wheel
                        // box, so it stays visible inside it.
                        s.PaintGraphics.FillRectangle(hatch, new Rectangle(new Point(p.X - wx / 2, p.Y - wy / 2), new Size(wx, wy)));
                        s.PaintGraphics.DrawRectangle(pen, p.X - wx/2, p.Y - wy/2, wx, wy);
                        s.PaintGraphics.FillRectangle(hatch, new Rectangle(new Point(p2.X - wx / 2, p2.Y - wy / 2), new Size(wx, wy)));
                        s.PaintGraphics.DrawRectangle(pen, p2.X - wx/2, p2.Y - wy/2, wx, wy);
                    }
                }
            }
            catch { }
        }

        public void Draw3D(TallaRel.aisVector3D l, ais7OpenGlViewSettings s)
        {
            // Returns before touching any GL state when the view hides this object.
            if (!s.IsVisible(this)) return;
            // When a bridge object and a surface are both present, the load moves along Y by half
            // the difference between the bridge length and the surface's Y span. Example: bridge
            // length 30 and surface Y from 2 to 26 give a shift of (30 - 24) / 2 = 3.
            if (s.DrawingObjects.IsObjectExists(typeof(ais7IssoObject3D_I_PS)) && s.DrawingObjects.IsObjectExists(typeof(TorvoTra.SfData.ais7Surface)))
            {
                ais7IssoObject3D_I_PS surface = (ais7IssoObject3D_I_PS)s.DrawingObjects[typeof(ais7IssoObject3D_I_PS)];
                TorvoTra.SfData.ais7Surface sf = (TorvoTra.SfData.ais7Surface)s.DrawingObjects[typeof(TorvoTra.SfData.ais7Surface)];
                l.Y += (surface.Length - (sf.MaxY - sf.MinY)) / 2;
            }
            // The footprint outline is blue and drawn 0.3 above the given Z, with lighting off so
            // the colour is used as given.
            Gl.glColor4f(0, 0, 1, 1.0f);
            Gl.glLineWidth(2);
            Gl.glDisable(Gl.GL_LIGHTING);
            Gl.glEnable(Gl.GL_BLEND);
            // GL_LINES takes vertices in pairs, so each side of the rectangle lists both of its
            // ends.
            Gl.glBegin(Gl.GL_LINES);
            TallaRel.aisVector3D ll = new TallaRel.aisVector3D(l.X - Width / 2, l.Y, l.Z + 0.3);
            TallaRel.aisVector3D rl = new TallaRel.aisVector3D(l.X - Width / 2, l.Y + Length, l.Z + 0.3);
            TallaRel.aisVector3D rr = new TallaRel.aisVector3D(l.X + Width / 2, l.Y + Length, l.Z + 0.3);
            TallaRel.aisVector3D lr = new TallaRel.aisVector3D(l.X + Width / 2, l.Y, l.Z + 0.3);
            Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf); Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf);
            Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf); Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf);
            Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf); Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf);
            Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf); Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf);
            Gl.glEnd();

            // Restores lighting and line width for the objects drawn after this one.
            Gl.glDisable(Gl.GL_BLEND);
            Gl.glEnable(Gl.GL_LIGHTING);
            Gl.glLineWidth(1);

            // Half the heaviest axle weight. Dividing an axle's weight by it gives 2 for the
            // heaviest axle, so its arrows are 2 * Qmax = 3.6 long and lighter axles scale down in
            // proportion. Max throws on an empty axle list.
            double maxWeight = Axles.Max(item => item.Weight)/2;
            Color color = Color.RoyalBlue;
            double Qmax = 1.8;
            // Every load type except ntLoadLRO draws arrows and patches for each axle; ntLoadLRO
            // takes the else branch.
            if (ItemType != TorvoTra.ais7PcNType.ntLoadLRO)
            {
                foreach (TorvoTra.ais7NagruzkaAxle ax in Axles)
                {
                    foreach (double wd in ax.WheelsDistance)
                    {
                        s.PaintArrow(l.X - wd / 2, l.Y + ax.AbsoluteY, l.Z, color, ax.Weight / maxWeight * Qmax, 1);
                        s.PaintArrow(l.X + wd / 2, l.Y + ax.AbsoluteY, l.Z, color, ax.Weight / maxWeight * Qmax, 1);

                        // The half patch width and the patch length Wy both come from the current
                        // axle. Patch corners sit 0.05 above Z, below the footprint outline.
                        double wx = ax.Wx / 2;
                        ll = new TallaRel.aisVector3D(l.X - wd / 2 - wx, l.Y + ax.AbsoluteY - ax.Wy / 2, l.Z + 0.05);
                        rl = new TallaRel.aisVector3D(l.X - wd / 2 - wx, l.Y + ax.AbsoluteY + ax.Wy / 2, l.Z + 0.05);
                        rr = new TallaRel.aisVector3D(l.X - wd / 2 + wx, l.Y + ax.AbsoluteY + ax.Wy / 2, l.Z + 0.05);
                        lr = new TallaRel.aisVector3D(l.X - wd / 2 + wx, l.Y + ax.AbsoluteY - ax.Wy / 2, l.Z + 0.05);
                        Gl.glColor4f(color.R / 256f, color.G / 256f, color.B / 256f, 1.0f);
                        Gl.glDisable(Gl.GL_LIGHTING);
                        Gl.glEnable(Gl.GL_BLEND);
                        Gl.glBegin(Gl.GL_LINES);
                        Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf); Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf);
                        Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf); Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf);
                        Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf); Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf);
                        Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf); Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf);

                        // Shifting all four corners by the full track width wd moves the rectangle
                        // from the left wheel to the right one.
                        ll.X += wd;
                        rl.X += wd;
                        rr.X += wd;
                        lr.X += wd;

                        Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf); Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf);
                        Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf); Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf);
                        Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf); Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf);
                        Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf); Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf);

                        // This draws a second, larger outline: the half width grows by
                        // CoverHeight, and the length grows by CoverHeight at each end. Example:
                        // Wx 0.6, Wy 0.2 and CoverHeight 0.1 give an outline 0.8 wide and 0.4
                        // long.
                        if (CoverHeight > 0)
                        {
                            // wx is declared afresh for each wheel pair, so this growth does not
                            // build up across iterations.
                            wx = wx + CoverHeight;
                            ll = new TallaRel.aisVector3D(l.X - wd / 2 - wx, l.Y + ax.AbsoluteY - ax.Wy / 2 - CoverHeight, l.Z + 0.05);
                            rl = new TallaRel.aisVector3D(l.X - wd / 2 - wx, l.Y + ax.AbsoluteY + ax.Wy / 2 + CoverHeight, l.Z + 0.05);
                            rr = new TallaRel.aisVector3D(l.X - wd / 2 + wx, l.Y + ax.AbsoluteY + ax.Wy / 2 + CoverHeight, l.Z + 0.05);
                            lr = new TallaRel.aisVector3D(l.X - wd / 2 + wx, l.Y + ax.AbsoluteY - ax.Wy / 2 - CoverHeight, l.Z + 0.05);

                            Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf); Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf);
                            Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf); Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf);
                            Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf); Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf);
                            Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf); Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf);

                            ll.X += wd;
                            rl.X += wd;
                            rr.X += wd;
                            lr.X += wd;

                            Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf); Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf);
                            Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf); Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf);
                            Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf); Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf);
                            Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf); Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf);
                        }

                        // Begin and End, and the blend and lighting toggles, are paired once for
                        // each wheel pair, so no GL_LINES block stays open between pairs.
                        Gl.glEnd();
                        Gl.glDisable(Gl.GL_BLEND);
                        Gl.glEnable(Gl.GL_LIGHTING);
                    }
                }
            }
            else
            {
                // For ntLoadLRO every arrow uses the first axle's weight with a factor of 4
                // instead of Qmax, and is placed at the axle's Y rather than its AbsoluteY.
                foreach (TorvoTra.ais7NagruzkaAxle ax in source.Axles)
                {
                    foreach (double wd in ax.WheelsDistance)
                    {
                        s.PaintArrow(l.X - wd / 2, l.Y + ax.Y, l.Z, color, Axles[0].Weight / maxWeight * 4, 1);
                        s.PaintArrow(l.X + wd / 2, l.Y + ax.Y, l.Z, color, Axles[0].Weight / maxWeight * 4, 1);
                    }
                }
                // Only one patch pair is outlined, for the first axle's first track width; this
                // throws when the axle list or that axle's WheelsDistance is empty.
                double wx = Axles[0].Wx / 2;
                ll = new TallaRel.aisVector3D(l.X - Axles[0].WheelsDistance[0] / 2 - wx, l.Y + Axles[0].AbsoluteY - Axles[0].Wy / 2, l.Z + 0.05);
                rl = new TallaRel.aisVector3D(l.X - Axles[0].WheelsDistance[0] / 2 - wx, l.Y + Axles[0].AbsoluteY + Axles[0].Wy / 2, l.Z + 0.05);
                rr = new TallaRel.aisVector3D(l.X - Axles[0].WheelsDistance[0] / 2 + wx, l.Y + Axles[0].AbsoluteY + Axles[0].Wy / 2, l.Z + 0.05);
                lr = new TallaRel.aisVector3D(l.X - Axles[0].WheelsDistance[0] / 2 + wx, l.Y + Axles[0].AbsoluteY - Axles[0].Wy / 2, l.Z + 0.05);
                Gl.glColor4f(color.R / 256f, color.G / 256f, color.B / 256f, 1.0f);
                Gl.glDisable(Gl.GL_LIGHTING);
                Gl.glEnable(Gl.GL_BLEND);
                Gl.glBegin(Gl.GL_LINES);
                Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf); Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf);
                Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf); Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf);
                Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf); Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf);
                Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf); Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf);

                ll.X += Axles[0].WheelsDistance[0];
                rl.X += Axles[0].WheelsDistance[0];
                rr.X += Axles[0].WheelsDistance[0];
                lr.X += Axles[0].WheelsDistance[0];

                Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf); Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf);
                Gl.glVertex3f(rl.Xf, rl.Yf, rl.Zf); Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf);
                Gl.glVertex3f(rr.Xf, rr.Yf, rr.Zf); Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf);
                Gl.glVertex3f(lr.Xf, lr.Yf, lr.Zf); Gl.glVertex3f(ll.Xf, ll.Yf, ll.Zf);
                Gl.glEnd();
                Gl.glDisable(Gl.GL_BLEND);
                Gl.glEnable(Gl.GL_LIGHTING);
            }
        }

        public bool IsVisible()
        {
            return true;
        }

        public string ObjectName()
        {
            return "Нагрузка";
        }

        public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type)
        {
            return null;
        }


        public Padding Margins2D(Graphics gr)
        {
            return new Padding();
        }


        public void AllocateResources()
        {
        }

        public void DeAllocateResources()
        {
        }
    }
}
