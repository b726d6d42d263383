/*
 * Draws a generated design model in the plane view. The static ais7DrawHelper projection is set up
 * first, then beams are drawn as lines numbered at their midpoints. Next come nodes as small
 * yellow squares numbered to their upper left, with a symbol for each fixed direction, and last
 * hinge circles at beam ends. Numbers are 1-based and follow enumeration order, so they change if
 * the order of Beams or Nodes changes. GetObjectSize fits the nodes' X and Y span plus a 10%
 * margin; the 3D path draws nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ais7Object3dView;
using TallaRel;
using Tao.OpenGl;

namespace AisPcUI.Sf3DControls
{
    public class aisSurfaceGeneration3D : Iais7OpenGlObject
    {
        public ais7SurfaceGeneration GenObject { get; protected set; }
        public bool IsPseuso3D;

        public aisSurfaceGeneration3D(ais7SurfaceGeneration source)
        {
            GenObject = source;
        }

        public void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
        {
            // The helper is configured through static members, so this and IsPseudo3D must be set
            // before any GetPt, GetX2D or GetY2D call below.
            ais7DrawHelper.SetDraw2DSettings(location, settings);
            ais7DrawHelper.IsPseudo3D = IsPseuso3D;

            IEnumerable<femNode> VisiNodes = from nd in GenObject.Nodes where !TallaRel.Extensions.IsZero(nd.Z, 0.000001) select nd;
            Font FontForBigIndex = new Font("Arial", 10, FontStyle.Bold);
            Pen BlackPen = new Pen(Color.Black, 2f);
            Pen CyanPen = new Pen(Color.PaleVioletRed, 2f);
            SolidBrush RedBrush = new SolidBrush(Color.Teal);

            // Counts up before drawing, so the first beam is labelled 1.
            int BeamCount = 0;
            foreach (femBeam fb in GenObject.Beams)
            {
                BeamCount++;
                Pen pen = BlackPen;
                // Beams whose section matches the active section in femOptions.BeamSet get the
                // second pen.
                if (femOptions.BeamSet.ActiveSection == fb.Section) pen = CyanPen;
                // The midpoint of the two end nodes, where the number's top-left corner goes; ends
                // (0,0,0) and (4,2,0) give (2,1,0).
                double XX = (fb.Node1.X + fb.Node2.X) / 2;
                double YY = (fb.Node1.Y + fb.Node2.Y) / 2;
                double ZZ = (fb.Node1.Z + fb.Node2.Z) / 2;

                settings.PaintGraphics.DrawLine(pen, ais7DrawHelper.GetPt(fb.Node1.X, fb.Node1.Y, fb.Node1.Z), ais7DrawHelper.GetPt(fb.Node2.X, fb.Node2.Y, fb.Node2.Z));
                settings.PaintGraphics.DrawString(BeamCount.ToString(), FontForBigIndex, RedBrush, ais7DrawHelper.GetPt(XX, YY, ZZ));
            }

            var YellowBrush = new SolidBrush(Color.Yellow);
            var BrownBrush = new SolidBrush(Color.Brown);
            var SupportPen = new Pen(Color.Blue, 2f);

            Int32 NodeCount = 0;
            foreach (femNode nd in GenObject.Nodes)
            {
                NodeCount++;
                Int32 X2D = ais7DrawHelper.GetX2D(nd.X, nd.Y, nd.Z);
                Int32 Y2D = ais7DrawHelper.GetY2D(nd.X, nd.Y, nd.Z);
                float FX2D = X2D;
                float FY2D = Y2D;
                // A 4x4 square centred on the projected node. The fill comes after the outline and
                // paints over its inner part.
                Rectangle NodeRectangle = new Rectangle(X2D - 2, Y2D - 2, 4, 4);
                settings.PaintGraphics.DrawRectangle(BlackPen, NodeRectangle);
                settings.PaintGraphics.FillRectangle(YellowBrush, NodeRectangle);
                String NodeCountString = NodeCount.ToString();

                // Shifting left by the measured text width and up by the font height puts the
                // number's right edge at the node's X, one line above the node.
                settings.PaintGraphics.DrawString(NodeCountString, FontForBigIndex, BrownBrush, FX2D - settings.PaintGraphics.MeasureString(NodeCountString, FontForBigIndex).Width, FY2D - FontForBigIndex.Height);
                #region РИСУЕМ ОПОРЫ S

                if (nd.Support.Contains(femDirection.DirX))
                {
                    settings.PaintGraphics.DrawLine(SupportPen, X2D - 7, Y2D - 7, X2D - 7, Y2D + 7);
                    settings.PaintGraphics.DrawLine(SupportPen, X2D + 7, Y2D - 7, X2D + 7, Y2D + 7);
                }
                if (nd.Support.Contains(femDirection.DirY))
                {
                    settings.PaintGraphics.DrawLine(SupportPen, X2D - 7, Y2D - 7, X2D + 7, Y2D - 7);
                    settings.PaintGraphics.DrawLine(SupportPen, X2D - 7, Y2D + 7, X2D + 7, Y2D + 7);
                }
                if (nd.Support.Contains(femDirection.DirZ))
                {
                    settings.PaintGraphics.DrawLine(SupportPen, X2D - 4, Y2D - 4, X2D - 4, Y2D + 4);
                    settings.PaintGraphics.DrawLine(SupportPen, X2D + 4, Y2D - 4, X2D + 4, Y2D + 4);
                    settings.PaintGraphics.DrawLine(SupportPen, X2D - 4, Y2D - 4, X2D + 4, Y2D - 4);
                    settings.PaintGraphics.DrawLine(SupportPen, X2D - 4, Y2D + 4, X2D + 4, Y2D + 4);
                }
                if (nd.Support.Contains(femDirection.RotateX)) settings.PaintGraphics.DrawLine(SupportPen, X2D - 6, Y2D + 12, X2D + 6, Y2D + 12);
                if (nd.Support.Contains(femDirection.RotateY)) settings.PaintGraphics.DrawLine(SupportPen, X2D, Y2D + 6, X2D, Y2D + 18);
                if (nd.Support.Contains(femDirection.RotateZ)) settings.PaintGraphics.DrawEllipse(SupportPen, X2D - 6, Y2D + 6, 12, 12);
                #endregion
            }

            var GreenPen = new Pen(Color.Green, 2f);
            var WhiteBrush = new SolidBrush(Color.White);
            // A separate pass after the nodes, so hinge circles are drawn over the node squares.
            // Hinge1 marks the Node1 end and Hinge2 the Node2 end.
            foreach (femBeam fb in GenObject.Beams)
            {
                if (fb.Hinge1.Count > 0)
                {
                    Int32 X2D = ais7DrawHelper.GetX2D(fb.Node1.X, fb.Node1.Y, fb.Node1.Z);
                    Int32 Y2D = ais7DrawHelper.GetY2D(fb.Node1.X, fb.Node1.Y, fb.Node1.Z);
                    // An 8-pixel circle centred on the node, outlined and then filled white over
                    // the outline's inner half.
                    Rectangle R = new Rectangle(X2D - 4, Y2D - 4, 8, 8);
                    settings.PaintGraphics.DrawEllipse(GreenPen, R);
                    settings.PaintGraphics.FillEllipse(WhiteBrush, R);
                }
                if (fb.Hinge2.Count > 0)
                {
                    Int32 X2D = ais7DrawHelper.GetX2D(fb.Node2.X, fb.Node2.Y, fb.Node2.Z);
                    Int32 Y2D = ais7DrawHelper.GetY2D(fb.Node2.X, fb.Node2.Y, fb.Node2.Z);
                    Rectangle R = new Rectangle(X2D - 4, Y2D - 4, 8, 8);
                    settings.PaintGraphics.DrawEllipse(GreenPen, R);
                    settings.PaintGraphics.FillEllipse(WhiteBrush, R);
                }
            }

            FontForBigIndex.Dispose();
            BlackPen.Dispose();
            CyanPen.Dispose();
            RedBrush.Dispose();
            YellowBrush.Dispose();
            BrownBrush.Dispose();
            SupportPen.Dispose();
            GreenPen.Dispose();
            WhiteBrush.Dispose();
        }

        public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
        {
        }

        public aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            // Min and Max throw when Nodes is empty, so the model needs at least one node before
            // sizing.
            double minX = GenObject.Nodes.Min(nd => nd.X);
            double maxX = GenObject.Nodes.Max(nd => nd.X);
            double minY = GenObject.Nodes.Min(nd => nd.Y);
            double maxY = GenObject.Nodes.Max(nd => nd.Y);
            // For X from 0 to 20, dX is 2 and the box runs from -2 to 22. A zero span gives no
            // margin.
            double dX = (maxX - minX) * 0.1;
            double dY = (maxY - minY) * 0.1;

            aisBox ObjectSize = new aisBox(minX - dX, maxX + dX, minY - dY, maxY + dY, 0, 0);
            return ObjectSize;
        }


        public bool IsVisible()
        {
            return true;
        }


        public string ObjectName()
        {
            return "Расчетная модель";
        }

        public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type)
        {
            return null;
        }

        public Padding Margins2D(Graphics gr)
        {
            // Zero padding on every side.
            return new Padding(0);
        }

        public void AllocateResources()
        {
        }

        public void DeAllocateResources()
        {
        }
    }
}
