/*
 * Draws the orthotropic steel deck in the 2D scheme as two views side by side. A detail l_p wide,
 * with a web at each end, is drawn left of the location, offset by l_p + 1.5 model units. The main
 * cross-section, with its repeated longitudinal ribs, is drawn from the location rightward over
 * L_MB. Sizes come from the ais7OrthoPlate fields and the scheme's hb, tb, tf1 and hf1, scaled by
 * settings.k, with Y growing downward from the deck top.
 */
using Ais7Object3dView;
using TorvoTra.PsModels;
using TallaRel;
using AisIssoCore;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AisPcUI
{
  public class ais7OrtoPlateMesh : Iais7OpenGlObject
  {
    private ais7OrthoPlate orthoPlate;
    private ais7GeneralBeamSxema psData;
    public ais7OrtoPlateMesh(ais7OrthoPlate op, ais7GeneralBeamSxema data)
    {
      orthoPlate = op;
      psData = data;
    }

    public void AllocateResources()
    {
      
    }

      

    public void DeAllocateResources()
    {
      
    }

    /// <summary>
    /// The transform is saved first because every part is drawn in translated coordinates, and the
    /// caller's transform must be back in place on return.
    /// </summary>
    public void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
    {
      Graphics g = settings.PaintGraphics;
      System.Drawing.Drawing2D.Matrix m = g.Transform.Clone();
      float k = (float)settings.k;

      // The detail view's origin lies (l_p + 1.5)·k left of the location. Its deck runs from -0.5
      // to l_p + 0.5 and is t_deck thick.
      g.TranslateTransform(location.Xf - (float)(orthoPlate.l_p + 1.5) * k, location.Yf);
      g.DrawRectangle(Pens.Black, -0.5f * k, 0f, (float)(orthoPlate.l_p + 1f) * k, (float)(orthoPlate.t_deck) * k);

      g.DrawLine(Pens.Black, -0.5f * k, (float)(orthoPlate.hw_r) * k, (float)(orthoPlate.l_p + 0.5) * k, (float)(orthoPlate.hw_r) * k);

      
      // Webs hw_p tall hang under the deck at both ends of l_p. Each flange below starts (tw_p -
      // bf_p)/2 from its web's left side, so it is centred on that web.
      g.DrawRectangle(Pens.Black, 0f,  (float)(orthoPlate.t_deck) * k, (float)(orthoPlate.tw_p) * k, (float)(orthoPlate.hw_p) * k);
      g.DrawRectangle(Pens.Black, (float)(orthoPlate.l_p - orthoPlate.tw_p) * k, (float)(orthoPlate.t_deck) * k, (float)(orthoPlate.tw_p) * k, (float)(orthoPlate.hw_p) * k);

      g.DrawRectangle(Pens.Black, (float)(orthoPlate.tw_p - orthoPlate.bf_p) / 2f * k, (float)(orthoPlate.hw_p + orthoPlate.t_deck) * k, (float)orthoPlate.bf_p * k, (float)orthoPlate.tf_p * k);
      g.DrawRectangle(Pens.Black, (float)(orthoPlate.l_p - (orthoPlate.tw_p + orthoPlate.bf_p) / 2.0) * k, (float)(orthoPlate.hw_p + orthoPlate.t_deck) * k, (float)orthoPlate.bf_p * k, (float)orthoPlate.tf_p * k);

      // A bottom plate tf1 thick sits at depth hb + t_deck. The dash-dot lines mark the detail's
      // side edges, from just above the deck to just below hb.
      g.DrawRectangle(Pens.Black, -0.5f * k, (float)(psData.hb+ orthoPlate.t_deck) * k, (float)(orthoPlate.l_p + 1.0) * k, (float)psData.tf1 * k);
      Pen dashedLine = new Pen(Color.Black);
      dashedLine.DashStyle = DashStyle.DashDot;
      g.DrawLine(dashedLine, -0.5f * k, -0.05f * k, -0.5f * k, (float)(psData.hb + 0.05) * k);
      g.DrawLine(dashedLine, (float)(orthoPlate.l_p + 0.5) * k, -0.05f * k, (float)(orthoPlate.l_p + 0.5) * k, (float)(psData.hb + 0.05) * k);

      // Resetting to the caller's transform before moving to the location keeps the detail offset
      // out of the main view.
      g.Transform = m.Clone();
      g.TranslateTransform(location.Xf, location.Yf);

      // In the main view the deck runs from -0.15 to L_MB + 0.15. The bottom flange leaves tb free
      // at each side, and 0.15-wide end pieces sit just outside 0 and L_MB.
      g.DrawRectangle(Pens.Black, -0.15f * k, 0f, (float)(orthoPlate.L_MB + 0.3f) * k, (float)(orthoPlate.t_deck) * k);
      g.DrawRectangle(Pens.Black, (float)(psData.tb) * k, (float)(orthoPlate.hw_p + orthoPlate.t_deck) * k, (float)(orthoPlate.L_MB - 2 * psData.tb) * k, (float)(orthoPlate.tf_p) * k);
      g.DrawRectangle(Pens.Black, -0.15f * k, (float)(orthoPlate.hw_p + orthoPlate.t_deck) * k, (float)(0.15) * k, (float)(orthoPlate.tf_p) * k);
      g.DrawRectangle(Pens.Black, (float)(orthoPlate.L_MB) * k, (float)(orthoPlate.hw_p + orthoPlate.t_deck) * k, (float)(0.15) * k, (float)(orthoPlate.tf_p) * k);
      g.DrawLine(dashedLine, -0.15f * k, -0.05f * k, -0.15f * k, (float)(orthoPlate.hw_p + 0.05) * k);
      g.DrawLine(dashedLine, (float)(orthoPlate.L_MB + 0.15) * k, -0.05f * k, (float)(orthoPlate.L_MB + 0.15) * k, (float)(orthoPlate.hw_p + 0.05) * k);

      // Beam webs tb wide and hb tall stand at both ends of L_MB, each with an hf1-wide flange
      // centred on it.
      g.DrawRectangle(Pens.Black, 0f * k, (float)(orthoPlate.t_deck) * k, (float)(psData.tb) * k, (float)(psData.hb) * k);
      g.DrawRectangle(Pens.Black, (float)(orthoPlate.L_MB - psData.tb) * k, (float)(orthoPlate.t_deck) * k, (float)(psData.tb) * k, (float)(psData.hb) * k);
      g.DrawRectangle(Pens.Black, (float)((psData.tb - psData.hf1) / 2f) * k, (float)(psData.hb + orthoPlate.t_deck) * k, (float)(psData.hf1) * k, (float)(psData.tf1) * k);
      g.DrawRectangle(Pens.Black, (float)(orthoPlate.L_MB - (psData.hf1 + psData.tb) / 2.0) * k, (float)(psData.hb + orthoPlate.t_deck) * k, (float)(psData.hf1) * k, (float)(psData.tf1) * k);

      // Each rib is translated from this snapshot rather than from the previous rib, so offsets do
      // not accumulate.
      System.Drawing.Drawing2D.Matrix _m = g.Transform.Clone();
      if (orthoPlate.a_r > 0)
      {
        // Ribs fall at each multiple of a_r strictly inside L_MB. For L_MB = 3 and a_r = 0.6 the
        // ratio is 5, so i runs 1 to 4 and ribs land at 0.6, 1.2, 1.8 and 2.4. A zero spacing
        // would give an infinite ratio, which the a_r > 0 test keeps out of the loop.
        for (int i = 1; i < (double)(orthoPlate.L_MB / orthoPlate.a_r); i++)
        {
          g.Transform = _m.Clone();
          g.TranslateTransform((float)(orthoPlate.a_r) * k * i, (float)(orthoPlate.t_deck) * k);

          // obsNone breaks straight to the vertical web. obsLeft centres its flange on the web,
          // and obsRight starts it at the web's left edge. obsBoth and any other value use
          // continue, which skips the vertical web.
          switch (orthoPlate.ribShape)
          {
            case ais7OrthoLongRibShape.obsNone:
              break;

            case ais7OrthoLongRibShape.obsLeft:
              g.DrawRectangle(Pens.Black, (float)(orthoPlate.tw_r - orthoPlate.bf_r) / 2f * k, (float)(orthoPlate.hw_r) * k, (float)(orthoPlate.bf_r) * k, (float)(orthoPlate.tf_r) * k);
              break;

            case ais7OrthoLongRibShape.obsRight:
              g.DrawRectangle(Pens.Black, 0f, (float)(orthoPlate.hw_r) * k, (float)(orthoPlate.bf_r) * k, (float)(orthoPlate.tf_r) * k);
              break;

            case ais7OrthoLongRibShape.obsBoth:
              // A flange centred on the rib, plus two sloped walls running from a1 apart at the
              // deck down to the flange ends, gives a trapezoid-shaped rib with no vertical web.
              g.DrawRectangle(Pens.Black, -(float)(orthoPlate.bf_r) / 2f * k, (float)(orthoPlate.hw_r) * k, (float)(orthoPlate.bf_r) * k, (float)(orthoPlate.tf_r) * k);
              g.DrawPolygon(Pens.Black, new PointF[] {
                           new PointF(-(float)(orthoPlate.a1 + orthoPlate.tw_r) / 2f * k, 0f),
                           new PointF(-(float)(orthoPlate.a1 - orthoPlate.tw_r) / 2f * k, 0f),
                           new PointF(-(float)(orthoPlate.bf_r / 2.0 - orthoPlate.tw_r) * k, (float)(orthoPlate.hw_r) * k),
                           new PointF(-(float)(orthoPlate.bf_r / 2.0) * k, (float)(orthoPlate.hw_r) * k)});
              g.DrawPolygon(Pens.Black, new PointF[] { 
                           new PointF((float)(orthoPlate.a1 + orthoPlate.tw_r) / 2f * k, 0f),
                           new PointF((float)(orthoPlate.a1 - orthoPlate.tw_r) / 2f * k, 0f),
                           new PointF((float)(orthoPlate.bf_r / 2.0 - orthoPlate.tw_r) * k, (float)(orthoPlate.hw_r) * k),
                           new PointF((float)(orthoPlate.bf_r / 2.0) * k, (float)(orthoPlate.hw_r) * k)});
              continue;
            default:
              continue;
          }
          // The vertical rib web, tw_r by hw_r, is drawn at the rib's origin just under the deck.
          g.DrawRectangle(Pens.Black, 0f, 0f, (float)orthoPlate.tw_r * k, (float)orthoPlate.hw_r * k);
        }
      }
      dashedLine.Dispose();
      g.Transform = m.Clone();
    }

    public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
    {
    }

    /// <summary>
    /// The left bound, -(l_p + 2.5), lies past the detail view's leftmost edge at -(l_p + 1.5) -
    /// 0.5. The right bound is L_MB + 0.5. The plate is drawn downward from location, so Y runs
    /// from -(t_deck + hb) up to 0.
    /// </summary>
    public aisBox GetObjectSize(ais7PlaneViewSettings settings)
    {
      return new aisBox(
        -orthoPlate.l_p - 1.0 - 1.5,
        orthoPlate.L_MB + 0.5,
        -(orthoPlate.t_deck + psData.hb),
            0.0,
            0.0,
            0.0);
    }

    public bool IsVisible()
    {
      return true;
    }

    public Padding Margins2D(Graphics gr)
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
  }
}
