/*
 * Picks the drawing object for a span scheme by its concrete type and supplies shared 2D steps for
 * the span drawings: numbered check-section markers, the slab over the beams, and the roadway
 * layer with parapets and lines. ais7CheckPointPlateVisual carries one check point's beam,
 * section, force type and cross position. CreateSchemeMesh hands an array of them to the two mesh
 * types that accept checks, and DrawSectionsMarkers places them using the scheme's beam positions
 * and arms. All drawing goes through settings.PaintGraphics, with settings.k converting model
 * units to pixels.
 */
using AisIssoCore.IssoShema;
using TallaRel;
using TorvoTra;
using TorvoTra.PsModels;
using TorvoTra.PsModels.BeamTypes;
using Ais7Object3dView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using AisPcUI.Properties;

namespace AisPcUI
{
  /// <summary>
  /// One check point shown on the scheme. BeamNumber is 1-based, since DrawSectionsMarkers indexes
  /// the scheme's beams with BeamNumber - 1.
  /// </summary>
  public class ais7CheckPointPlateVisual
  {
    public int GirderNumber { get; set; }
    public int BeamNumber { get; set; }
    public string BeamNumberStr { get { return string.Format("Б{0}", BeamNumber); } }
    public int SectionNumber { get; set; }
    /// <summary>
    /// For SectionNumber 3 this yields "3-3".
    /// </summary>
    public string SectionNumberStr { get { return string.Format("{0}-{0}", SectionNumber); } }
    public ais7EnumCpTypePs CheckPoinType { get; set; }
    public PlateCheckType PlateCheckType { get; set; }
    public string CheckPointTypeStr
    {
      get { return (CheckPoinType == ais7EnumCpTypePs.cpPsM) ? "М" : "Q"; }
      // The text is upper-cased first, so any text containing a Latin or Cyrillic M in either case
      // selects cpPsM. Everything else, including "q", selects cpPsQ, and a null value throws.
      set { CheckPoinType = ((value.ToUpper().Contains("M") || value.ToUpper().Contains("М")) ? ais7EnumCpTypePs.cpPsM : ais7EnumCpTypePs.cpPsQ); }
    }
    public static double Y1 { get; set; }
    public static double Y2 { get; set; }
    public bool StvorX1 { get; set; }
    public bool StvorX2 { get; set; }
    /// <summary>
    /// A signed fraction of the beam's arm: DrawSectionsMarkers multiplies negative values by
    /// LeftArm and positive ones by RightArm.
    /// </summary>
    public double RelPosCross { get; set; }
    public double RelPosCrossAbsInBeam { get; set; }
    public double RelPosCrossAbsInSxema { get; set; }
    public string RelPosCrossAbsStr { get { return RelPosCrossAbsInBeam.ToString("F3") + " м"; } }
    public bool UseDefault { get; set; }
  }

  public class ais7BeamSchemeMeshProvider
  {
    /// <summary>
    /// Two check points count as equal when their SectionNumber matches, whatever their beam or
    /// force type.
    /// </summary>
    private class ais7CheckVisualComaparer : IEqualityComparer<ais7CheckPointPlateVisual>
    {
      public bool Equals(ais7CheckPointPlateVisual x, ais7CheckPointPlateVisual y)
      {
        return x.SectionNumber == y.SectionNumber;
      }

      public int GetHashCode(ais7CheckPointPlateVisual product)
      {
        // A constant hash puts every item in one bucket, so Distinct decides duplicates by Equals
        // alone.
        return 0;
      }
    }

    /// <summary>
    /// Any unmatched type, including null, yields null.
    /// </summary>
    public static Iais7OpenGlObject CreateSchemeMesh(ais7BeamSxema psData)
    {
      if (psData is ais7GbBeamSxema)
        return new ais7GbBeamSxemaMesh(psData as ais7GbBeamSxema);
      else if (psData is ais7StGbBeamSxemaPlate)
        return new ais7StGbBeamSxemaPlateMesh(psData as ais7StGbBeamSxemaPlate);
      else if (psData is ais7GeneralBeamSxema)
        return new ais7GeneralBeamSxemaMesh(psData as ais7GeneralBeamSxema);
      else
        return null;
    }

    /// <summary>
    /// Checks are attached only to the plate mesh and the Gb beam mesh; for any other result they
    /// are dropped.
    /// </summary>
    public static Iais7OpenGlObject CreateSchemeMesh(ais7BeamSxema psData, ais7CheckPointPlateVisual[] _checks)
    {
      var sxemaMesh = CreateSchemeMesh(psData);

      if (sxemaMesh is ais7StGbBeamSxemaPlateMesh)
        (sxemaMesh as ais7StGbBeamSxemaPlateMesh).checks = _checks;
      if (sxemaMesh is ais7GbBeamSxemaMesh)
        (sxemaMesh as ais7GbBeamSxemaMesh).checks = _checks;

      return sxemaMesh;
    }

    #region vizualization

    /// <summary>
    /// Nothing is drawn unless all four arguments are non-null.
    /// </summary>
    internal static void DrawSectionsMarkers(aisVector2D location, ais7PlaneViewSettings settings, ais7CheckPointPlateVisual[] checks, ais7BeamSxema sxema)
    {
      if ((checks != null) && (sxema != null) && (location != null) && (settings != null))
      {
        ais7DrawHelper.SetDraw2DSettings(location, settings);
        Graphics g = settings.PaintGraphics;

        Pen lpen = new Pen(Color.Gray, 2f);
        Pen spen = new Pen(Color.Red, 2f);

        Font lf = new Font("Arial", 12, FontStyle.Regular);
        Font sf = new Font("Arial", 12, FontStyle.Bold);
        SolidBrush lb = new SolidBrush(Color.Gray);
        SolidBrush sb = new SolidBrush(Color.Black);

        Graphics gr = settings.PaintGraphics;
        System.Drawing.Drawing2D.Matrix m = gr.Transform.Clone();
        float k = (float)settings.k;

        // Keeps the first check point of each SectionNumber. The drawn numbers 1, 2, 3 therefore
        // follow order of first appearance, not SectionNumber itself.
        ais7CheckPointPlateVisual[] chs = checks.Select(chk => chk).Distinct(new ais7CheckVisualComaparer()).ToArray();

        for (int i = 0; i < chs.Count(); i++)
        {
          var chk = chs[i];
          ais7Beam beam = sxema.Beams[chk.BeamNumber - 1];
          double rp = chk.RelPosCross;
          // Example: RelPosCross -0.5 on a beam with LeftArm 0.8 gives -0.4; with that beam at
          // position 2.0, dx is 1.6.
          rp = rp < 0 ? rp * beam.LeftArm : rp * beam.RightArm;
          double dx = sxema.BeamPositions[chk.BeamNumber - 1] + rp;

          Point p1 = ais7DrawHelper.GetPt(dx, 0.2, 0.0);
          Point p2 = ais7DrawHelper.GetPt(dx, -0.8, 0.0);
          Point pt = ais7DrawHelper.GetPt(dx, 0.6, 0.0);

          // Checks marked UseDefault get the red pen and bold black text; all others are drawn in
          // gray.
          Pen pen = chk.UseDefault ? spen : lpen;
          Font f = chk.UseDefault ? sf : lf;
          SolidBrush b = chk.UseDefault ? sb : lb;

          g.DrawLine(pen, p1, p2);
          g.DrawString(Convert.ToString(i + 1), f, b, pt);
          g.DrawString(Convert.ToString(i + 1), f, b, p2);
        }
        lpen.Dispose();
        spen.Dispose();
        lf.Dispose();
        sf.Dispose();
        lb.Dispose();
        sb.Dispose();
      }
    }

    /// <summary>
    /// The slab rectangle starts LeftArm to the left of the location and mpHeight below it, spans
    /// FullBeamWidth and is overplateHeight tall, all scaled by k.
    /// </summary>
    internal static void DrawOverplate(aisVector2D location, ais7PlaneViewSettings settings, ais7BeamSxema sxema, double mpHeight, float overplateHeight)
    {
      RectangleF rect = new RectangleF(location.Xf - (float)(sxema.LeftArm * settings.k),
        location.Yf + (float)((mpHeight) * settings.k),
        (float)(sxema.FullBeamWidth * settings.k),
        (float)(overplateHeight * settings.k));
      using (Image img = Resources.ResourceManager.GetObject("concrete_1") as Image)
      using (TextureBrush tb = new TextureBrush(img))
        settings.PaintGraphics.FillRectangle(tb, rect);
      settings.PaintGraphics.DrawRectangle(Pens.Black, rect.X, rect.Y, rect.Width, rect.Height);
    }

    internal static void DrawMP(aisVector2D location, ais7PlaneViewSettings settings, ais7BeamSxema sxema, double mpHeight)
    {
      // The layer covers both the beam set and the roadway scheme shifted by dX - LeftArm.
      // Example: LeftArm 1, dX 0.5 and MinX -2 give xMin = min(-1, -2.5) = -2.5.
      double xMin = Math.Min(-sxema.LeftArm, sxema.dX + sxema.psSxema.MinX - sxema.LeftArm);
      double xMax = Math.Max(sxema.dX + sxema.psSxema.MaxX - sxema.LeftArm, sxema.FullBeamWidth - sxema.LeftArm);
      double mpW = xMax - xMin;
      double mpLMB = sxema.LeftArm - sxema.psSxema.MinX;

      RectangleF rect1 = new RectangleF(location.Xf + (float)(xMin * settings.k), location.Yf, (float)(mpW * settings.k), (float)(mpHeight * settings.k));
      using (HatchBrush hb = new HatchBrush(HatchStyle.DottedDiamond, Color.Black, Color.DarkGray))
        settings.PaintGraphics.FillRectangle(hb, rect1);
      settings.PaintGraphics.DrawRectangle(Pens.Black, rect1.X, rect1.Y, rect1.Width, rect1.Height);

      foreach (var item in sxema.psSxema.SxemaItems)
      {
        // A missing height value becomes 0 pixels.
        int h = item.ValueExists(ais7PsShemaItemValue.sypdHb) ? Convert.ToInt32((double)(item[ais7PsShemaItemValue.sypdHb]) * settings.k) : 0;
        int hF = item.ValueExists(ais7PsShemaItemValue.sypdHF1) ? Convert.ToInt32((double)(item[ais7PsShemaItemValue.sypdHF1]) * settings.k) : 0;

        Rectangle rect = Rectangle.Empty;
        switch (item.ItemType)
        {
          case ais7PsShemaItemType.sytParapet:
          case ais7PsShemaItemType.sytParapetAndMO:
            // A parapet rises above location.Yi by its height h and is placed at AbsLocation
            // shifted by dX - LeftArm.
            rect = new Rectangle(Convert.ToInt32((item.AbsLocation + ((sxema != null) ? sxema.dX : 0) - sxema.LeftArm) * settings.k + location.X),
              location.Yi - h, Convert.ToInt32((item.ItemWidth) * settings.k), h);
            break;
          case ais7PsShemaItemType.sytLIne:

            Rectangle lineRect = new Rectangle(Convert.ToInt32((item.AbsLocation + sxema.dX - sxema.LeftArm) * settings.k + location.X),
             location.Yi - hF, Convert.ToInt32(0.07 * settings.k), hF);
            using (LinearGradientBrush lgb = new LinearGradientBrush(lineRect, Color.LightGray, Color.LightBlue, LinearGradientMode.BackwardDiagonal))
              settings.PaintGraphics.FillRectangle(lgb, lineRect);
            settings.PaintGraphics.DrawRectangle(Pens.Black, lineRect);
            break;
          case ais7PsShemaItemType.sytLineMO2:
            // This line type sits at the right edge of its item, at AbsLocation + ItemWidth.
            Rectangle rect2 = new Rectangle(Convert.ToInt32((item.AbsLocation + sxema.dX - sxema.LeftArm + item.ItemWidth) * settings.k + location.X),
            location.Yi - hF, Convert.ToInt32(0.07 * settings.k), hF);
            using (LinearGradientBrush lgb = new LinearGradientBrush(rect2, Color.LightGray, Color.LightBlue, LinearGradientMode.BackwardDiagonal))
              settings.PaintGraphics.FillRectangle(lgb, rect2);
            settings.PaintGraphics.DrawRectangle(Pens.Black, rect2);
            break;
        }

        // Only the parapet cases set rect; the line cases drew their own bars and leave it empty.
        if (!rect.IsEmpty)
        {
          settings.PaintGraphics.FillRectangle(Brushes.Silver, rect);
          settings.PaintGraphics.DrawRectangle(Pens.Black, rect);
        }
      }
    }

    #endregion
  }
}
