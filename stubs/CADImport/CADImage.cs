// Stand-in for the CADImport CAD library's drawing model (CADImage, entities, licence registration, SHX settings):
// reads LINE, TEXT and MTEXT of an ASCII DXF, draws them and saves them to raster formats. Other CAD formats load empty.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace CADImport
{
  public enum CADDrawMode { Color, GrayScale, White }

  public struct DRect
  {
    public double Left, Top, Right, Bottom;
    public DRect(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
  }

  public class CADEntity
  {
    public PointF Point1, Point2;
  }

  public class CADLine : CADEntity { }

  public class CADText : CADEntity
  {
    public string Text { get; set; } = "";
    public float Height = 2.5f;
  }

  public class CADMText : CADText
  {
    public int Align { get; set; }
  }

  public class CADConverter
  {
    public List<CADEntity> Entities { get; } = new List<CADEntity>();
    /// <summary>Ввести (измененный) объект в чертеж</summary>
    public void Loads(CADEntity entity) { if (!Entities.Contains(entity)) Entities.Add(entity); }
  }

  /// <summary>Регистрация лицензии библиотеки: ключей нет, регистрация всегда отклоняется</summary>
  public static class Protection
  {
    public static string RegData => "trial";
    public static bool Register(string companyName, string comments, string key, bool save) => false;
  }

  public class SHXFontList { public string DefaultFontPath { get; set; } }

  public class SHXParameters
  {
    public bool UseSHXFonts { get; set; }
    public bool UseTTFFonts { get; set; }
    public bool UseMultyTTFFonts { get; set; }
    public string SHXSearchPaths { get; set; }
    public bool SearchSHXPaths { get; set; }
    public SHXFontList SHXFonts { get; } = new SHXFontList();
  }

  public static class CADConst
  {
    public static SHXParameters DefaultSHXParameters { get; } = new SHXParameters();
  }

  public class CADImage : IDisposable
  {
    public static int CodePage { get; set; }
    static readonly string[] rasterExt = { ".bmp", ".jpg", ".jpeg", ".png", ".gif", ".tif", ".tiff", ".wmf" };

    public CADConverter Converter { get; } = new CADConverter();
    public CADDrawMode DrawMode { get; set; }
    public bool IsWithoutMargins { get; set; }
    public int BorderSize { get; set; }
    public bool UseDoubleBuffering { get; set; } = true;
    /// <summary>Толщина линий при выводе (доля пикселя на единицу толщины)</summary>
    public float LineWeightScale { get; set; } = 1;
    protected RectangleF extents;
    public double AbsWidth => extents.Width;
    public double AbsHeight => extents.Height;

    public static CADImage CreateImageByExtension(string fileName)
    {
      return rasterExt.Contains(Path.GetExtension(fileName).ToLower()) ? new RasterImage.CADRasterImage() : new CADImage();
    }

    /// <summary>Чтение DXF (пары "код группы / значение"): LINE, TEXT, MTEXT</summary>
    public virtual void LoadFromStream(Stream stream)
    {
      var reader = new StreamReader(stream, System.Text.Encoding.GetEncoding(CodePage == 0 ? 1251 : CodePage));
      CADEntity cur = null;
      string code;
      while ((code = reader.ReadLine()) != null)
      {
        string value = reader.ReadLine() ?? "";
        float f;
        float.TryParse(value.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f);
        switch (code.Trim())
        {
          case "0":
            cur = value == "LINE" ? new CADLine() : value == "TEXT" ? new CADText() : value == "MTEXT" ? new CADMText() : (CADEntity)null;
            if (cur != null) Converter.Entities.Add(cur);
            break;
          case "10": if (cur != null) cur.Point1.X = f; break;
          case "20": if (cur != null) cur.Point1.Y = f; break;
          case "11": if (cur != null) cur.Point2.X = f; break;
          case "21": if (cur != null) cur.Point2.Y = f; break;
          case "40": if (cur is CADText t) t.Height = f; break;
          case "1": case "3": if (cur is CADText tx) tx.Text += value; break;
        }
      }
      GetExtents();
    }

    public virtual void GetExtents()
    {
      var pts = Converter.Entities.SelectMany(e => e is CADLine ? new[] { e.Point1, e.Point2 }
        : new[] { e.Point1, new PointF(e.Point1.X + ((CADText)e).Height * ((CADText)e).Text.Length * 0.7f, e.Point1.Y + ((CADText)e).Height) }).ToList();
      extents = pts.Count == 0 ? RectangleF.Empty : RectangleF.FromLTRB(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Max(p => p.X), pts.Max(p => p.Y));
    }

    public void SetCurrentLayout(int index) { }
    public void RefreshCurrentLayout() => GetExtents();

    /// <summary>Точка чертежа в прямоугольнике вывода (ось Y чертежа вверх)</summary>
    public PointF ToRect(PointF p, RectangleF rect) =>
      new PointF(rect.Left + (p.X - extents.Left) * rect.Width / extents.Width, rect.Bottom - (p.Y - extents.Top) * rect.Height / extents.Height);

    public virtual void Draw(Graphics gr, RectangleF rect)
    {
      if (extents.Width <= 0 || extents.Height <= 0) return;
      Color color = DrawMode == CADDrawMode.GrayScale ? Color.DimGray : Color.Black;
      using (var pen = new Pen(color, LineWeightScale))
      using (var brush = new SolidBrush(color))
        foreach (var e in Converter.Entities)
          if (e is CADText t)
          {
            float h = Math.Max(1f, t.Height * rect.Height / extents.Height);
            using (var font = new Font(FontFamily.GenericSansSerif, h, GraphicsUnit.Pixel))
            {
              PointF p = ToRect(t.Point1, rect);
              gr.DrawString(t.Text, font, brush, p.X, p.Y - h);
            }
          }
          else
            gr.DrawLine(pen, ToRect(e.Point1, rect), ToRect(e.Point2, rect));
    }

    public void SaveToStream(Stream stream, ImageFormat format, DRect rect) =>
      SaveToStream(stream, format, new RectangleF(0, 0, (float)(rect.Right - rect.Left), (float)(rect.Bottom - rect.Top)),
        new Rectangle(0, 0, (int)(rect.Right - rect.Left), (int)(rect.Bottom - rect.Top)), PixelFormat.Format24bppRgb);

    public void SaveToStream(Stream stream, ImageFormat format, RectangleF size, Rectangle drawRect, PixelFormat pixelFormat)
    {
      using (var bm = new Bitmap((int)size.Width, (int)size.Height, PixelFormat.Format24bppRgb))
      {
        using (Graphics gr = Graphics.FromImage(bm))
        {
          gr.Clear(Color.White);
          Draw(gr, drawRect);
        }
        bm.Save(stream, format);
      }
    }

    public virtual void Dispose() { }
  }
}

namespace CADImport.RasterImage
{
  /// <summary>Растровое изображение в виде чертежа</summary>
  public class CADRasterImage : CADImage
  {
    Image bitmap;
    public System.Windows.Forms.Control Control { get; set; }

    public override void LoadFromStream(Stream stream) => LoadFromStream(stream, "");

    public void LoadFromStream(Stream stream, string ext)
    {
      var copy = new MemoryStream();
      stream.CopyTo(copy);
      bitmap = Image.FromStream(copy);
      GetExtents();
    }

    public override void GetExtents() => extents = bitmap == null ? RectangleF.Empty : new RectangleF(0, 0, bitmap.Width, bitmap.Height);

    public override void Draw(Graphics gr, RectangleF rect)
    {
      if (bitmap != null) gr.DrawImage(bitmap, rect);
    }

    public override void Dispose() => bitmap?.Dispose();
  }
}
