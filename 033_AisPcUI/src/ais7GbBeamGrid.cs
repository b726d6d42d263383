/*
 * Draws one beam's cross-section profile as a textured, outlined polygon in the 2D scheme view and
 * reports that profile's extent. Profile points are in model units around the beam's own X = 0
 * axis. Draw2D scales them by settings.k and shifts them to the given location, while the size,
 * height, width and arm members read the same point array unscaled.
 */
using TallaRel;
using TorvoTra.PsModels;
using TorvoTra.PsModels.BeamTypes;
using Ais7Object3dView;
using System;
using System.Linq;
using System.Windows.Forms;
using AisPcUI.Properties;
using System.Drawing;

using Gl = Tao.OpenGl.Gl;
using System.Drawing.Drawing2D;

namespace AisPcUI
{
  public class ais7GbBeamGrid : Iais7OpenGlObject
  {
    public ais7GbBeam beam;
    private double border = 0.0;

    public ais7GbBeamGrid()
    {
      beam = null;
    }

    public ais7GbBeamGrid(ais7GbBeam src)
    {
      beam = src;
    }

    /// <summary>
    /// The bounding box is the profile's min/max X and Y, widened on every side by border, with
    /// zero depth.
    /// </summary>
    public aisBox GetObjectSize(ais7PlaneViewSettings settings)
    {
      var profile = beam.Profile;
      return new aisBox(profile.Min(item => item.X) - border, profile.Max(item => item.X) + border,
        profile.Min(item => item.Y) - border, profile.Max(item => item.Y) + border, 0.0, 0.0);
    }

    public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
    {
    }

    /// <summary>
    /// Takes the last ais7GbBeamSxema found among the view's drawing objects and passes its
    /// MaxBeamHeight to the profile conversion; with none found, the beam's own height is passed
    /// instead. The tex flag selects the "concrete_1" or "concrete_2" texture resource.
    /// </summary>
    public virtual void Draw2D(aisVector2D location, ais7PlaneViewSettings settings, bool selected, bool tex)
    {
      ais7GbBeamSxema sxema = null;
      foreach (Iais7OpenGlObject o in settings.DrawingObjects)
        if (o is ais7GbBeamSxema)
          sxema = (ais7GbBeamSxema)o;

      Pen p = new Pen(selected ? Color.OrangeRed : Color.Black);

      var profile = beam.Profile;
      var graficsProfile = getGraphicsProfile(profile, location, settings, (sxema != null) ? sxema.MaxBeamHeight : Height(profile));

      using (Image img = Resources.ResourceManager.GetObject("concrete_" + (tex ? "1" : "2")) as Image)
      using (TextureBrush tb = new TextureBrush(img))
        settings.PaintGraphics.FillPolygon(tb, graficsProfile);

      // The modulo index joins the last vertex back to the first, which closes the outline.
      for (int i = 0; i < graficsProfile.Length; i++)
        settings.PaintGraphics.DrawLine(p, graficsProfile[i], graficsProfile[(i + 1) % graficsProfile.Length]);
      p.Dispose();
    }

    public virtual void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
    {
      Draw2D(location, settings, false, true);      
    }

    /// <summary>
    /// Y is negated because screen Y grows downward. With k = 100 and location (400, 300), the
    /// model point (1, 0.5) maps to (500, 250). Coordinates are truncated to int.
    /// </summary>
    Point[] getGraphicsProfile(aisPoint[] profile, aisVector2D location, ais7PlaneViewSettings settings, double h)
    {
      return profile.ToList().ConvertAll(item => new Point((int)(item.X * settings.k + location.Xi), (int)(-item.Y * settings.k + location.Yi))).ToArray();
    }

    public double Height()
    {
      return Height(beam.Profile);
    }

    public double Height(aisPoint[] profile)
    {
      return profile.Max(item => item.Y) - profile.Min(item => item.Y);
    }

    public double Width()
    {
      return Width(beam.Profile);
    }

    public double Width(aisPoint[] profile)
    {
      return profile.Max(item => item.X) - profile.Min(item => item.X);
    }

    /// <summary>
    /// This is the distance from X = 0 to the leftmost profile point. For a profile spanning X -0.8
    /// to 1.2 it is 0.8, and RightArm is 1.2.
    /// </summary>
    public double LeftArm
    {
      get
      {
        return Math.Abs(beam.Profile.Min(item => item.X));
      }
    }

    public double RightArm
    {
      get
      {
        return Math.Abs(beam.Profile.Max(item => item.X));
      }
    }

    public bool IsVisible()
    {
      return true;
    }

    public string ObjectName()
    {
      return "Beam grid";
    }

    public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type)
    {
      return null;
    }

    public System.Windows.Forms.Padding Margins2D(System.Drawing.Graphics gr)
    {
      return new System.Windows.Forms.Padding();
    }

    public void AllocateResources()
    {
    }

    public void DeAllocateResources()
    {
    }
  }
}
