/*
 * Draws a span cross-section with a slab, an optional cross beam and a row of main beams, each
 * single-web or box. Optional middle beams with bracing can sit between each neighbouring pair.
 * Draw2D moves the origin left by LeftArm and down by the overlay plus the first DriveWay item's
 * height, and draws everything from there with a per-beam translation. It then restores the
 * caller's transform before ais7BeamSchemeMeshProvider adds overplate, MP and section markers.
 * GetObjectSize combines the boxes of the beam types listed in Балки with the scheme's own
 * horizontal extent.
 */
using System.Drawing;
using System.Linq;
using AisIssoCore.IssoShema;
using TallaRel;
using TorvoTra.PsModels;
using TorvoTra.PsModels.BeamTypes;
using Ais7Object3dView;
namespace AisPcUI
{
    internal class ais7StGbBeamSxemaPlateMesh : Iais7OpenGlObject
    {
        internal ais7StGbBeamSxemaPlate sxema = null;
        internal ais7CheckPointPlateVisual[] checks = null;

        internal ais7StGbBeamSxemaPlateMesh(ais7StGbBeamSxemaPlate s)
        {
            sxema = s;
        }
        #region IObject3dView Members

        public void AllocateResources()
        {
        }

        public void DeAllocateResources()
        {
        }

        public void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
        {
            Graphics g = settings.PaintGraphics;
            System.Drawing.Drawing2D.Matrix oldMatrix = g.Transform.Clone();
            float k = (float)settings.k;
            // One pen is shared by every shape drawn in this call.
            SolidBrush penBrush = new SolidBrush(Color.Black);
            Pen pen = new Pen(penBrush, 1);
            g.TranslateTransform(location.Xf, location.Yf);
            float overlay = 0;
            if (sxema.HasOverplate) overlay = (float)sxema.OverplateWidth;
            // Only the first DriveWay item counts; without one the height stays 0 and the section
            // starts right below the overlay.
            AisIssoCore.IssoShema.ais7PsShemaItem tmpTypePs = sxema.psSxema.SxemaItems.Where(item => item.ItemType==ais7PsShemaItemType.DriveWay).FirstOrDefault();
            float driveWayHeight = 0;
            if (tmpTypePs != null) driveWayHeight = System.Convert.ToSingle(tmpTypePs[ais7PsShemaItemValue.DriveWayHeight]);
                
            // From here the origin is the slab's top-left corner, LeftArm·k to the left of
            // location and (overlay + driveWayHeight)·k below it.
            g.TranslateTransform(-((float)sxema.LeftArm) * k, (overlay + driveWayHeight) * k);
            g.DrawRectangle(pen, 0, 0, ((float)sxema.B) * k, ((float)sxema.hf) * k);
            if (sxema.IsCrossBeamExist == ais7NoYes.Да)
            {
                // Cross beam: an outline of the full shape height under the slab across width B,
                // plus its top flange tf1_p and its bottom flange tf2_p, which starts hf + tf1_p +
                // hw_p down.
                g.DrawRectangle(pen, 0, ((float)sxema.hf) * k, ((float)sxema.B) * k, ((float)sxema.GetCrossBeamShape().Height) * k);
                g.DrawRectangle(pen, 0, ((float)sxema.hf) * k, ((float)sxema.B) * k, ((float)sxema.tf1_p) * k);
                g.DrawRectangle(pen, 0, ((float)(sxema.hf + sxema.tf1_p + sxema.hw_p)) * k, ((float)sxema.B) * k, ((float)sxema.tf2_p) * k);
            }
            // Each main beam translates from this matrix, so its offset comes only from xLength.
            System.Drawing.Drawing2D.Matrix baseMatrix = g.Transform.Clone();
            double xLength = 0;
            // Runs C.Length + 1 times because C holds the spacings between beams, and xLength is
            // the sum of C[0..j-1]; with K1 = 0.5 and C = {2.0, 2.5} the axes fall at 0.5, 2.5 and
            // 5.0.
            for (int j = 0; j <= sxema.C.Length; j++)
            {
                g.Transform = baseMatrix.Clone();
                if (j > 0) xLength += sxema.C[j - 1];
                // Per-beam origin: the beam axis horizontally and the slab underside vertically;
                // hfz is the further gap down to the top flange.
                g.TranslateTransform(((float)(sxema.K1 + xLength)) * k, ((float)(sxema.hf)) * k);
                // cw and cf1 are left edges, so centring a width w on the axis means starting at
                // -w/2.
                double cw = -sxema.tw / 2;
                double cf1 = -sxema.bf1 / 2;
                // A box beam gets two webs and two top flanges centred BoxWidth_top apart, but
                // only one bottom flange bf2 on the axis; with BoxWidth_top = 1.0 and tw = 0.02,
                // cw becomes -0.51 and cw1 0.49, putting the webs at -0.5 and +0.5.
                if (sxema.IsBoxBeam == ais7NoYes.Да)
                {
                    cw -= sxema.BoxWidth_top / 2;
                    cf1 -= sxema.BoxWidth_top / 2;
                    double cw1 = cw + sxema.BoxWidth_top;
                    double cf11 = cf1 + sxema.BoxWidth_top;
                    g.DrawRectangle(pen, ((float)cw1) * k, ((float)(sxema.tf1 + sxema.hfz)) * k, ((float)sxema.tw) * k, ((float)sxema.hw) * k);
                    g.DrawRectangle(pen, ((float)cf11) * k, ((float)(sxema.hfz)) * k, ((float)sxema.bf1) * k, ((float)sxema.tf1) * k);
                }
                // Top to bottom the stack is the top flange at hfz, the web from tf1 + hfz, and
                // the bottom flange from hw + tf1 + hfz.
                g.DrawRectangle(pen, ((float)cw) * k, ((float)(sxema.tf1 + sxema.hfz)) * k, ((float)sxema.tw) * k, ((float)sxema.hw) * k);
                g.DrawRectangle(pen, ((float)cf1) * k, ((float)(sxema.hfz)) * k, ((float)sxema.bf1) * k, ((float)sxema.tf1) * k);
                g.DrawRectangle(pen, -((float)sxema.bf2) / 2 * k, ((float)(sxema.hw + sxema.tf1 + sxema.hfz)) * k, ((float)sxema.bf2) * k, ((float)sxema.tf2) * k);

                if (sxema.IsMiddleBeamExist == ais7NoYes.Да)
                {
                    // A middle beam exists only between beam j and j + 1, so the last main beam,
                    // where j equals C.Length, has none and C[j] stays in range.
                    if (j < sxema.C.Length)
                    {
                        double l = sxema.C[j];
                        // cw_l is the midpoint of the spacing in the current beam's coordinates,
                        // and the middle beam's pieces are centred on it.
                        double cw_l = l / 2;
                        cw = cw_l - sxema.tw_m / 2;
                        cf1 = cw_l - sxema.bf1_m / 2;
                        double cf2 = cw_l - sxema.bf2_m / 2;
                        g.DrawRectangle(pen, ((float)cw) * k, ((float)(sxema.tf1_m + sxema.hfz)) * k, ((float)sxema.tw_m) * k, ((float)sxema.hw_m) * k);
                        g.DrawRectangle(pen, ((float)cf1) * k, ((float)(sxema.hfz)) * k, ((float)sxema.bf1_m) * k, ((float)sxema.tf1_m) * k);
                        g.DrawRectangle(pen, ((float)cf2) * k, ((float)(sxema.hw_m + sxema.tf1_m + sxema.hfz)) * k, ((float)sxema.bf2_m) * k, ((float)sxema.tf2_m) * k);
                        // Two diagonals run from the middle beam's underside at mid-span down to
                        // the main beams' bottom-flange level, ending aValue_CrossUnion beyond
                        // each web face, which is tw/2 from each axis.
                        g.DrawLine(pen, ((float)cw_l) * k, ((float)(sxema.hw_m + sxema.tf1_m + sxema.tf2_m + sxema.hfz)) * k,
                            ((float)(sxema.tw / 2 + sxema.aValue_CrossUnion)) * k, ((float)(sxema.hw + sxema.tf1 + sxema.hfz)) * k);
                        g.DrawLine(pen, ((float)cw_l) * k, ((float)(sxema.hw_m + sxema.tf1_m + sxema.tf2_m + sxema.hfz)) * k,
                            ((float)(l - sxema.tw / 2 - sxema.aValue_CrossUnion)) * k, ((float)(sxema.hw + sxema.tf1 + sxema.hfz)) * k);
                        // Box from this beam's right web face to x = l, spanning from the middle
                        // beam's underside to the top of the main beams' bottom flange.
                        g.DrawRectangle(pen, ((float)(sxema.tw / 2)) * k, ((float)(sxema.hw_m + sxema.tf1_m + sxema.tf2_m + sxema.hfz)) * k,
                           ((float)(l - sxema.tw / 2)) * k, ((float)(sxema.hw + sxema.tf1 - (sxema.hw_m + sxema.tf1_m + sxema.tf2_m))) * k);
                        // Back bars join the box's upper corners at the web faces to the lower
                        // ends of the diagonals.
                        if (sxema.IsBackBarExist == ais7NoYes.Да)
                        {
                            g.DrawLine(pen, ((float)(sxema.tw / 2)) * k, ((float)(sxema.hw_m + sxema.tf1_m + sxema.tf2_m + sxema.hfz)) * k,
                                ((float)(sxema.tw / 2 + sxema.aValue_CrossUnion)) * k, ((float)(sxema.hw + sxema.tf1 + sxema.hfz)) * k);
                            g.DrawLine(pen, ((float)(l - sxema.tw / 2 - sxema.aValue_CrossUnion)) * k, ((float)(sxema.hw + sxema.tf1 + sxema.hfz)) * k,
                            ((float)(l - sxema.tw / 2)) * k, ((float)(sxema.hw_m + sxema.tf1_m + sxema.tf2_m + sxema.hfz)) * k);
                        }
                        // The vertical bar drops from the middle beam's underside at mid-span to
                        // the main beams' bottom-flange level.
                        if (sxema.IsVerticalBarExist == ais7NoYes.Да)
                        {
                            g.DrawLine(pen, ((float)cw_l) * k, ((float)(sxema.hw_m + sxema.tf1_m + sxema.tf2_m + sxema.hfz)) * k,
                            ((float)cw_l) * k, ((float)(sxema.hw + sxema.tf1 + sxema.hfz)) * k);
                        }
                    }
                }
            }

            // The caller's transform is restored before the provider draws the overplate, MP and
            // markers from location.
            g.Transform = oldMatrix.Clone();
            pen.Dispose();
            penBrush.Dispose();



            ais7BeamSchemeMeshProvider.DrawOverplate(location, settings, sxema, driveWayHeight, overlay);
            ais7BeamSchemeMeshProvider.DrawMP(location, settings, sxema, driveWayHeight);
            ais7BeamSchemeMeshProvider.DrawSectionsMarkers(location, settings, checks, sxema);

        }

        public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
        {
        }

        public aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            double dx = 0;
            // Bounds start at the extremes so the first beam box sets them; with an empty Балки,
            // minY is returned as double.MaxValue.
            double minX = double.MaxValue;
            double minY = double.MaxValue;
            double maxX = double.MinValue;
            double maxY = double.MinValue;

            foreach (TorvoTra.PsModels.ais7BeamInfo b in sxema.Балки)
            {
                aisBox box = new aisBox(sxema.Типы[b.Код].GetObjectSize());
                minX = System.Math.Min(minX, box.minX + dx);
                minY = System.Math.Min(minY, box.minY);
                maxX = System.Math.Max(maxX, box.maxX + dx);
                maxY = System.Math.Max(maxY, box.maxY);

                dx += b.C;
            }
            // Scheme extent measured from the slab's left edge: both sides subtract LeftArm, and
            // the right side also covers FullBeamWidth.
            double minSchemaExWidth = System.Math.Min(-sxema.LeftArm, sxema.dX + sxema.psSxema.MinX - sxema.LeftArm);
            double maxSchemaExWidth = System.Math.Max(sxema.dX + sxema.psSxema.MaxX - sxema.LeftArm, sxema.FullBeamWidth - sxema.LeftArm);

            return new aisBox(System.Math.Min(minX, minSchemaExWidth), System.Math.Max(maxX, maxSchemaExWidth), minY, 0, 0, 0);
        }

        public bool IsVisible()
        {
            return true;
        }

        public System.Windows.Forms.Padding Margins2D(System.Drawing.Graphics gr)
        {
            return new System.Windows.Forms.Padding();
        }

        public string ObjectName()
        {
            return "Схема пролетного строения";
        }

        public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type)
        {
            return null;
        }

        #endregion
    }
}
