/*
 * Draws a simple span cross-section: a deck slab of width B and fixed thickness 0.15, with
 * BeamCount identical beams hanging under it. Silver overlay blocks for overplate and sidewalk
 * items sit above the top line, and a reference line runs across the full schema width. Beam
 * shapes are placed with graphics transforms relative to a saved base matrix. The overlay blocks
 * and the line are drawn in untransformed pixel coordinates computed from location and settings.k.
 */
using System;
using AisIssoCore.IssoShema;
using System.Drawing;
using TallaRel;
using System.Windows.Forms;
using Ais7Object3dView;
using TorvoTra.PsModels;
using TorvoTra.PsModels.BeamTypes;

namespace AisPcUI
{
    internal class ais7GeneralBeamSxemaMesh : 
        Iais7OpenGlObject
    {
        internal ais7GeneralBeamSxema sxema = null;

        internal ais7GeneralBeamSxemaMesh(ais7GeneralBeamSxema s)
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
            g.TranslateTransform(location.Xf, location.Yf);
            g.DrawRectangle(Pens.Black, 0, 0, ((float)sxema.B) * k, 0.15f * k);
            // baseMatrix marks the slab's top-left corner; each beam translates from it rather
            // than from the previous beam, so positions do not accumulate.
            System.Drawing.Drawing2D.Matrix baseMatrix = g.Transform.Clone();
            // The first beam is always drawn, even when BeamCount is 0 or 1: a web tb wide and hb
            // tall centred on the axis at K1, with a tf1-deep piece of width hf1 below it.
            g.TranslateTransform(((float)sxema.K1) * k, (0.15f * k));
            g.DrawRectangle(Pens.Black, -((float)sxema.tb) / 2 * k, 0, ((float)sxema.tb) * k, ((float)sxema.hb * k));
            g.DrawRectangle(Pens.Black, -((float)sxema.hf1) / 2 * k, ((float)sxema.hb * k), ((float)sxema.hf1) * k, ((float)sxema.tf1) * k);
            // The remaining beams sit at K1 + b·i; with K1 = 0.8, b = 2.0 and BeamCount = 3 the
            // axes fall at 0.8, 2.8 and 4.8.
            for (int i = 1; i < sxema.BeamCount; i++)
            {
                g.Transform = baseMatrix.Clone();
                g.TranslateTransform(((float)(sxema.K1 + sxema.b * i)) * k, (0.15f * k));
                g.DrawRectangle(Pens.Black, -((float)sxema.tb) / 2 * k, 0, ((float)sxema.tb) * k, ((float)sxema.hb * k));
                g.DrawRectangle(Pens.Black, -((float)sxema.hf1) / 2 * k, ((float)sxema.hb * k), ((float)sxema.hf1) * k, ((float)sxema.tf1) * k);
            }

            // Restored so the overlay rectangles below are placed in plain pixel coordinates.
            g.Transform = oldMatrix.Clone();


            foreach (var item in sxema.psSxema.SxemaItems)
                if (item.ValueExists(ais7PsShemaItemValue.Overlay))
                {
                    // Overlay thickness in pixels, rounded by Convert.ToInt32; 0.1 with k = 50
                    // gives 5.
                    int height = Convert.ToInt32(((double)item[ais7PsShemaItemValue.Overlay]) * settings.k);
                    Rectangle r = Rectangle.Empty;
                    switch (item.ItemType)
                    {
                        case ais7PsShemaItemType.Overplate:
                        case ais7PsShemaItemType.Sidewalk:
                            // The block grows upward from location.Y, so its top is at Y minus
                            // height; its X is the item's absolute location shifted by dX.
                            r = new Rectangle(Convert.ToInt32((item.AbsLocation + sxema.dX) * settings.k + location.X), location.Yi - height, Convert.ToInt32(item.ItemWidth * settings.k), height);
                            break;
                        default:
                            break;
                    }
                    // Item types other than Overplate and Sidewalk leave r empty and draw nothing.
                    if (!r.IsEmpty)
                    {
                        settings.PaintGraphics.FillRectangle(Brushes.Silver, r);
                        settings.PaintGraphics.DrawRectangle(Pens.Black, r);
                    }
                }


            settings.PaintGraphics.DrawLine(Pens.Black, location.Xf, location.Yf,
                                            location.Xf + (float)sxema.psSxema.FullWidth * k, location.Yf);
            g.Transform = oldMatrix.Clone();
        }

        public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
        {
        }

        public aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            // X bounds run from -0.5 to the wider of B and FullWidth in model units. The section is
            // drawn downward from location, so Y runs from minus its depth up to 0.
            return new aisBox(-0.5, Math.Max(sxema.B, sxema.psSxema.FullWidth), -(sxema.hb + 0.15 + sxema.tf1), 0, 0, 0);
        }

        public bool IsVisible()
        {
            return true;
        }

        public System.Windows.Forms.Padding Margins2D(System.Drawing.Graphics gr)
        {
            return new Padding();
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
