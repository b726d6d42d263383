// Stand-in for the CADImport library's PDF export (CADToPDF): writes a one-page PDF with the drawing's lines and texts.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace CADImport.Export
{
  public enum LayoutsExportOption { Active, All }
  public enum TTFSmoothing { None, TTF }

  public class CADToPDFSettings
  {
    public bool IsShowLineWeight { get; set; }
    public CADDrawMode DrawMode { get; set; }
    public LayoutsExportOption LayoutsExportMode { get; set; }
    /// <summary>Размер страницы, мм</summary>
    public double PageWidth { get; set; } = 297;
    public double PageHeight { get; set; } = 210;
    public double XScale { get; set; } = 1;
    public double LineWeightScale { get; set; }
    public bool Centered { get; set; }
    public TTFSmoothing TTFSmoothing { get; set; }
  }

  public class CADToPDF : IDisposable
  {
    readonly CADImage image;
    public CADToPDFSettings Settings { get; } = new CADToPDFSettings();

    public CADToPDF(CADImage image) { this.image = image; }

    public void SaveToStream(Stream stream)
    {
      Func<double, string> n = v => v.ToString("0.###", CultureInfo.InvariantCulture);
      double w = Settings.PageWidth * 72 / 25.4, h = Settings.PageHeight * 72 / 25.4;
      // чертеж вписывается в страницу с полями 5%, ось Y PDF вверх, как у чертежа
      var rect = new RectangleF((float)(w * 0.05), (float)(h * 0.05), (float)(w * 0.9), (float)(h * 0.9));
      var content = new StringBuilder(Settings.DrawMode == CADDrawMode.GrayScale ? "0.4 G 0.4 g\n" : "0 G 0 g\n");
      foreach (var e in image.Converter.Entities)
      {
        PointF a = image.ToRect(e.Point1, rect), b = image.ToRect(e.Point2, rect);
        if (e is CADText t)
          content.Append($"BT /F1 {n(Math.Max(1, t.Height * rect.Height / image.AbsHeight))} Tf {n(a.X)} {n(h - a.Y)} Td ({new string(t.Text.Where(c => c >= ' ' && c < 127 && c != '(' && c != ')' && c != '\\').ToArray())}) Tj ET\n");
        else
          content.Append($"{n(a.X)} {n(h - a.Y)} m {n(b.X)} {n(h - b.Y)} l S\n");
      }
      string[] objects = {
        "<< /Type /Catalog /Pages 2 0 R >>",
        "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
        $"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {n(w)} {n(h)}] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
        $"<< /Length {content.Length} >>\nstream\n{content}endstream",
        "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
      var pdf = new StringBuilder("%PDF-1.4\n");
      var offsets = new int[objects.Length];
      for (int i = 0; i < objects.Length; i++)
      {
        offsets[i] = pdf.Length;
        pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
      }
      int xref = pdf.Length;
      pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
      foreach (int o in offsets) pdf.Append($"{o:D10} 00000 n \n");
      pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
      byte[] bytes = Encoding.ASCII.GetBytes(pdf.ToString());
      stream.Write(bytes, 0, bytes.Length);
    }

    public void Dispose() { }
  }
}
