// Stand-in for DevExpress XtraCharts: a ChartControl draws its series plainly with System.Drawing - bars, lines, points,
// areas on two axes, or a pie - with titles, legend, axis titles, strips and constant lines; ExportToImage/Html write
// that drawing. Only the members the chart wizard (005) calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
  public enum ViewType { Bar, StackedBar, Line, StepLine, Spline, Area, StackedArea, Pie, Doughnut, Bar3D, Line3D }
  public enum BarSeriesLabelPosition { Center, Top, TopInside, BottomInside }
  public enum TextOrientation { Horizontal, TopToBottom, BottomToTop }
  public enum LegendDirection { TopToBottom, BottomToTop, LeftToRight, RightToLeft }
  public enum LegendAlignmentVertical { Top, TopOutside, Center, Bottom, BottomOutside }
  public enum LegendAlignmentHorizontal { Left, LeftOutside, Center, Right, RightOutside }
  public enum PieExplodeMode { None, All, MinValue, MaxValue, UsePoints, UseFilters, Others }
  public enum RotationType { UseMouseStandard, UseMouseAdvanced, UseAngles }
  public enum NumericFormat { General, Scientific, FixedPoint, Currency, Percent, Number }

  public delegate void HotTrackEventHandler(object sender, HotTrackEventArgs e);
  public class HotTrackEventArgs : EventArgs
  {
    public HotTrackEventArgs(object obj) { Object = obj; }
    public object Object { get; }
    public bool Cancel { get; set; }
  }

  public class Palette
  {
    internal readonly Color[] Colors;
    public Palette(string name, params Color[] colors) { Name = name; Colors = colors; }
    public string Name { get; }
    public override string ToString() => Name;
  }

  public static class Palettes
  {
    public static readonly Palette Default = new Palette("Default", Color.SteelBlue, Color.IndianRed, Color.OliveDrab, Color.DarkOrange, Color.MediumPurple, Color.Teal);
    public static readonly Palette Grayscale = new Palette("Grayscale", Color.DimGray, Color.DarkGray, Color.Gray, Color.Silver, Color.Black, Color.LightGray);
    public static readonly Palette Pastel = new Palette("Pastel", Color.LightSkyBlue, Color.LightPink, Color.PaleGreen, Color.Moccasin, Color.Plum, Color.PaleTurquoise);
    internal static Palette Find(string name) => typeof(Palettes).GetFields().Select(f => (Palette)f.GetValue(null)).FirstOrDefault(p => p.Name == name) ?? Default;
  }

  public class Shadow { public bool Visible { get; set; } public int Size { get; set; } = 2; }
  public class NumericOptions { public NumericFormat Format { get; set; } public int Precision { get; set; } = 2; }
  public class PointOptions
  {
    public string Pattern { get; set; } = "{V}";
    public NumericOptions ValueNumericOptions { get; } = new NumericOptions();
    internal string Text(double v)
    {
      int p = ValueNumericOptions.Precision;
      string s = ValueNumericOptions.Format == NumericFormat.FixedPoint ? v.ToString("F" + p) : ValueNumericOptions.Format == NumericFormat.Number ? v.ToString("N" + p) : v.ToString();
      return Pattern.Replace("{V}", s);
    }
  }

  public class SeriesLabelBase : ISupportInitialize
  {
    public Shadow Shadow { get; } = new Shadow();
    public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);
    public DefaultBoolean EnableAntialiasing { get; set; }
    public DefaultBoolean LineVisibility { get; set; }
    public PointOptions PointOptions { get; } = new PointOptions();
    public void BeginInit() { }
    public void EndInit() { }
  }

  public class SideBySideBarSeriesLabel : SeriesLabelBase
  {
    public BarSeriesLabelPosition Position { get; set; }
    public TextOrientation TextOrientation { get; set; }
  }

  public class SeriesPoint
  {
    public SeriesPoint(object argument, params double[] values) { Argument = argument; Values = values; }
    public object Argument { get; }
    public double[] Values { get; }
  }

  public class SeriesViewBase { }
  public class PieSeriesView : SeriesViewBase
  {
    public PieExplodeMode ExplodeMode { get; set; }
    public double ExplodedDistancePercentage { get; set; } = 10;
  }

  public class Series
  {
    public Series() : this("", ViewType.Bar) { }
    public Series(string name, ViewType viewType)
    {
      Name = name;
      ViewType = viewType;
      View = viewType == ViewType.Pie || viewType == ViewType.Doughnut ? new PieSeriesView() : new SeriesViewBase();
    }
    public SeriesViewBase View { get; }
    public string Name { get; set; }
    public ViewType ViewType { get; set; }
    public List<SeriesPoint> Points { get; } = new List<SeriesPoint>();
    public SeriesLabelBase Label { get; set; } = new SideBySideBarSeriesLabel();
    public DefaultBoolean LabelsVisibility { get; set; } = DefaultBoolean.Default;
  }

  public class SeriesTemplate { public SeriesLabelBase Label { get; set; } = new SideBySideBarSeriesLabel(); }

  public class TitleBase
  {
    public string Text { get; set; } = "";
    public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 10f);
    public DefaultBoolean EnableAntialiasing { get; set; }
  }
  public class ChartTitle : TitleBase { }
  public class AxisTitle : TitleBase
  {
    public DefaultBoolean Visibility { get; set; } = DefaultBoolean.Default;
    public StringAlignment Alignment { get; set; } = StringAlignment.Center;
  }

  public class Legend
  {
    public DefaultBoolean Visibility { get; set; } = DefaultBoolean.True;
    public LegendDirection Direction { get; set; }
    public LegendAlignmentVertical AlignmentVertical { get; set; }
    public LegendAlignmentHorizontal AlignmentHorizontal { get; set; } = LegendAlignmentHorizontal.RightOutside;
    public Shadow Shadow { get; } = new Shadow();
    public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);
    public DefaultBoolean EnableAntialiasing { get; set; }
  }

  public class AxisLabel
  {
    public bool Visible { get; set; } = true;
    public bool Staggered { get; set; }
    public int Angle { get; set; }
    public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);
    public DefaultBoolean EnableAntialiasing { get; set; }
  }
  public class GridLines { public bool Visible { get; set; } }
  public class AxisValueHolder { public object AxisValue { get; set; } }

  public class Strip
  {
    public string AxisLabelText { get; set; } = "";
    public string LegendText { get; set; } = "";
    public bool ShowAxisLabel { get; set; }
    public bool ShowInLegend { get; set; }
    public AxisValueHolder MinLimit { get; } = new AxisValueHolder();
    public AxisValueHolder MaxLimit { get; } = new AxisValueHolder();
    public Color Color { get; set; } = Color.FromArgb(60, Color.Gold);
  }

  public class ConstantLineTitle { public string Text { get; set; } = ""; public bool Visible { get; set; } = true; }
  public class ConstantLine
  {
    public string Name { get; set; } = "";
    public string LegendText { get; set; } = "";
    public ConstantLineTitle Title { get; } = new ConstantLineTitle();
    public bool ShowInLegend { get; set; }
    public bool ShowBehind { get; set; }
    public object AxisValue { get; set; }
    public Color Color { get; set; } = Color.Red;
  }

  public class AxisBase
  {
    public bool Logarithmic { get; set; }
    public bool Interlaced { get; set; }
    public AxisLabel Label { get; } = new AxisLabel();
  }
  public class Axis2D : AxisBase
  {
    public DefaultBoolean Visibility { get; set; } = DefaultBoolean.True;
    public bool Reverse { get; set; }
    public AxisTitle Title { get; } = new AxisTitle();
    public GridLines GridLines { get; } = new GridLines();
    public List<Strip> Strips { get; } = new List<Strip>();
    public List<ConstantLine> ConstantLines { get; } = new List<ConstantLine>();
  }
  public class Axis : Axis2D { }
  public class AxisX : Axis { }
  public class AxisY : Axis { public AxisY() { GridLines.Visible = true; } }
  public class AxisX3D : AxisBase { }
  public class AxisY3D : AxisBase { }
  public class RadarAxisX : AxisBase { }
  public class RadarAxisY : AxisBase { }

  public class Diagram { }
  public class SimpleDiagram : Diagram { }
  public class XYDiagramPaneBase { public Color BackColor { get; set; } = Color.White; }
  public class XYDiagram : Diagram
  {
    public AxisX AxisX { get; } = new AxisX();
    public AxisY AxisY { get; } = new AxisY();
    public XYDiagramPaneBase DefaultPane { get; } = new XYDiagramPaneBase();
  }
  public class Diagram3D : Diagram
  {
    public RotationType RotationType { get; set; }
    public int RotationAngleX { get; set; }
    public int RotationAngleY { get; set; }
    public int RotationAngleZ { get; set; }
  }
  public class XYDiagram3D : Diagram3D
  {
    public AxisX3D AxisX { get; } = new AxisX3D();
    public AxisY3D AxisY { get; } = new AxisY3D();
  }
  public class RadarDiagram : Diagram
  {
    public RadarAxisX AxisX { get; } = new RadarAxisX();
    public RadarAxisY AxisY { get; } = new RadarAxisY();
  }

  public class SeriesCollection : System.Collections.ObjectModel.Collection<Series>
  {
    internal Action Changed;
    protected override void InsertItem(int index, Series item) { base.InsertItem(index, item); Changed?.Invoke(); }
    protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
    protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    public void AddRange(Series[] series) { foreach (var s in series) Add(s); }
  }

  /// <summary>The chart: the diagram follows the view type of the first series.</summary>
  public class ChartControl : Control, ISupportInitialize
  {
    Diagram diagram;

    public ChartControl()
    {
      DoubleBuffered = true;
      BackColor = Color.White;
      Series.Changed = () => { diagram = null; Invalidate(); };
    }

    public SeriesCollection Series { get; } = new SeriesCollection();
    public Series[] SeriesSerializable { set { Series.Clear(); Series.AddRange(value); } }
    public SeriesTemplate SeriesTemplate { get; } = new SeriesTemplate();
    public List<ChartTitle> Titles { get; } = new List<ChartTitle>();
    public Legend Legend { get; } = new Legend();
    public string PaletteName { get; set; } = Palettes.Default.Name;
    public event HotTrackEventHandler ObjectHotTracked;
    public event HotTrackEventHandler ObjectSelected;
    public void BeginInit() { }
    public void EndInit() { }

    static bool isPie(ViewType v) => v == ViewType.Pie || v == ViewType.Doughnut;

    public Diagram Diagram
    {
      get
      {
        if (diagram == null && Series.Count > 0)
        {
          var v = Series[0].ViewType;
          diagram = isPie(v) ? new SimpleDiagram() : v == ViewType.Bar3D || v == ViewType.Line3D ? (Diagram)new XYDiagram3D() : new XYDiagram();
        }
        return diagram;
      }
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);
      var args = new HotTrackEventArgs(Diagram ?? (object)this);
      ObjectHotTracked?.Invoke(this, args);
      if (!args.Cancel) ObjectSelected?.Invoke(this, new HotTrackEventArgs(args.Object));
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      Draw(e.Graphics, ClientRectangle);
    }

    /// <summary>Titles on top, legend on the right, then the series: a pie or bars/lines/points/areas on two axes.</summary>
    public void Draw(Graphics g, Rectangle bounds)
    {
      g.Clear(BackColor);
      var colors = Palettes.Find(PaletteName).Colors;
      var area = Rectangle.Inflate(bounds, -8, -8);
      foreach (var t in Titles)
      {
        var size = g.MeasureString(t.Text, t.Font);
        g.DrawString(t.Text, t.Font, Brushes.Black, area.Left + (area.Width - size.Width) / 2, area.Top);
        area = Rectangle.FromLTRB(area.Left, area.Top + (int)size.Height + 4, area.Right, area.Bottom);
      }
      if (Series.Count == 0) return;
      bool pie = Diagram is SimpleDiagram;
      var legendItems = pie ? Series[0].Points.Select(p => Convert.ToString(p.Argument)).ToList() : Series.Select(s => s.Name).ToList();
      if (Legend.Visibility != DefaultBoolean.False)
      {
        int w = (int)legendItems.Select(s => g.MeasureString(s, Legend.Font).Width).DefaultIfEmpty(0).Max() + 24;
        int y = area.Top;
        for (int i = 0; i < legendItems.Count; i++, y += Legend.Font.Height + 4)
        {
          using (var b = new SolidBrush(colors[i % colors.Length])) g.FillRectangle(b, area.Right - w, y + 2, 12, 10);
          g.DrawString(legendItems[i], Legend.Font, Brushes.Black, area.Right - w + 16, y);
        }
        area = Rectangle.FromLTRB(area.Left, area.Top, area.Right - w - 8, area.Bottom);
      }
      if (pie) drawPie(g, area, Series[0], colors);
      else drawXY(g, area, colors);
    }

    void drawPie(Graphics g, Rectangle area, Series s, Color[] colors)
    {
      int d = Math.Min(area.Width, area.Height);
      var r = new Rectangle(area.Left + (area.Width - d) / 2, area.Top + (area.Height - d) / 2, d, d);
      double total = s.Points.Sum(p => Math.Abs(p.Values[0]));
      var view = s.View as PieSeriesView ?? new PieSeriesView();
      double minV = s.Points.Select(p => p.Values[0]).DefaultIfEmpty().Min(), maxV = s.Points.Select(p => p.Values[0]).DefaultIfEmpty().Max();
      float start = -90;
      for (int i = 0; i < s.Points.Count && total > 0; i++)
      {
        double v = s.Points[i].Values[0];
        float sweep = (float)(360 * Math.Abs(v) / total);
        bool exploded = view.ExplodeMode == PieExplodeMode.All || (view.ExplodeMode == PieExplodeMode.MinValue && v == minV) || (view.ExplodeMode == PieExplodeMode.MaxValue && v == maxV);
        var slice = r;
        if (exploded)
        {
          double a = (start + sweep / 2) * Math.PI / 180, shift = d * view.ExplodedDistancePercentage / 200;
          slice.Offset((int)(Math.Cos(a) * shift), (int)(Math.Sin(a) * shift));
        }
        using (var b = new SolidBrush(colors[i % colors.Length])) g.FillPie(b, slice, start, sweep);
        start += sweep;
      }
    }

    void drawXY(Graphics g, Rectangle area, Color[] colors)
    {
      var xy = Diagram as XYDiagram ?? new XYDiagram();
      var args = Series.SelectMany(s => s.Points.Select(p => Convert.ToString(p.Argument))).Distinct().ToList();
      var values = Series.SelectMany(s => s.Points.Select(p => p.Values[0])).Concat(new[] { 0.0 })
        .Concat(xy.AxisY.ConstantLines.Select(c => toDouble(c.AxisValue))).ToList();
      double min = values.Min(), max = values.Max();
      if (max == min) max = min + 1;
      var font = xy.AxisX.Label.Font;
      int left = area.Left + (int)g.MeasureString(max.ToString("G4"), font).Width + 6, bottom = area.Bottom - font.Height - 6;
      var plot = Rectangle.FromLTRB(left, area.Top, area.Right, bottom);
      if (xy.AxisY.Title.Visibility == DefaultBoolean.True) g.DrawString(xy.AxisY.Title.Text, xy.AxisY.Title.Font, Brushes.Black, area.Left, area.Top);
      if (xy.AxisX.Title.Visibility == DefaultBoolean.True)
      {
        plot = Rectangle.FromLTRB(plot.Left, plot.Top, plot.Right, plot.Bottom - xy.AxisX.Title.Font.Height);
        g.DrawString(xy.AxisX.Title.Text, xy.AxisX.Title.Font, Brushes.Black, plot.Left + plot.Width / 2, area.Bottom - xy.AxisX.Title.Font.Height);
      }
      using (var pane = new SolidBrush(xy.DefaultPane.BackColor)) g.FillRectangle(pane, plot);
      Func<double, float> yOf = v => plot.Bottom - (float)((v - min) / (max - min) * plot.Height);
      float slot = args.Count == 0 ? plot.Width : (float)plot.Width / args.Count;
      Func<string, float> xOf = a => plot.Left + slot * (args.IndexOf(a) + 0.5f);
      foreach (var strip in xy.AxisY.Strips)
        using (var b = new SolidBrush(strip.Color))
        {
          float y1 = yOf(toDouble(strip.MaxLimit.AxisValue)), y2 = yOf(toDouble(strip.MinLimit.AxisValue));
          g.FillRectangle(b, plot.Left, Math.Min(y1, y2), plot.Width, Math.Abs(y2 - y1));
        }
      for (int k = 0; k <= 4; k++)
      {
        double v = min + (max - min) * k / 4;
        if (xy.AxisY.GridLines.Visible) g.DrawLine(Pens.Gainsboro, plot.Left, yOf(v), plot.Right, yOf(v));
        if (xy.AxisY.Label.Visible) g.DrawString(v.ToString("G4"), font, Brushes.Black, area.Left, yOf(v) - font.Height / 2);
      }
      if (xy.AxisX.Label.Visible)
        foreach (var a in args) g.DrawString(a, font, Brushes.Black, xOf(a) - g.MeasureString(a, font).Width / 2, plot.Bottom + 3);
      g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
      g.DrawLine(Pens.Black, plot.Left, yOf(Math.Max(min, 0)), plot.Right, yOf(Math.Max(min, 0)));
      var bars = Series.Where(s => s.ViewType == ViewType.Bar || s.ViewType == ViewType.StackedBar || s.ViewType == ViewType.Bar3D).ToList();
      for (int i = 0; i < Series.Count; i++)
      {
        var s = Series[i];
        var pts = s.Points.Select(p => new PointF(xOf(Convert.ToString(p.Argument)), yOf(p.Values[0]))).ToArray();
        using (var b = new SolidBrush(colors[i % colors.Length]))
        using (var pen = new Pen(b.Color, 2))
        {
          int bi = bars.IndexOf(s);
          if (bi >= 0)
          {
            float w = slot * 0.8f / bars.Count;
            foreach (var p in pts)
            {
              float x = p.X - slot * 0.4f + w * bi, y0 = yOf(Math.Max(min, 0));
              g.FillRectangle(b, x, Math.Min(p.Y, y0), w, Math.Abs(y0 - p.Y));
            }
          }
          else if (s.ViewType == ViewType.Area || s.ViewType == ViewType.StackedArea)
          {
            if (pts.Length > 1)
              g.FillPolygon(b, new[] { new PointF(pts[0].X, yOf(Math.Max(min, 0))) }.Concat(pts).Concat(new[] { new PointF(pts.Last().X, yOf(Math.Max(min, 0))) }).ToArray());
          }
          else if (pts.Length > 1) g.DrawLines(pen, pts);
          if (s.ViewType == ViewType.Line || s.ViewType == ViewType.Line3D)
            foreach (var p in pts) g.FillEllipse(b, p.X - 3, p.Y - 3, 6, 6);
        }
        if (s.LabelsVisibility == DefaultBoolean.True)
          for (int k = 0; k < pts.Length; k++)
            g.DrawString(s.Label.PointOptions.Text(s.Points[k].Values[0]), s.Label.Font, Brushes.Black, pts[k].X, pts[k].Y - s.Label.Font.Height);
      }
      foreach (var line in xy.AxisY.ConstantLines)
        using (var pen = new Pen(line.Color))
        {
          float y = yOf(toDouble(line.AxisValue));
          g.DrawLine(pen, plot.Left, y, plot.Right, y);
          if (line.Title.Visible) g.DrawString(line.Title.Text, font, Brushes.Black, plot.Right - g.MeasureString(line.Title.Text, font).Width, y - font.Height);
        }
    }

    static double toDouble(object v) => double.TryParse(Convert.ToString(v), out var d) ? d : 0;

    Bitmap image()
    {
      var bmp = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1));
      using (var g = Graphics.FromImage(bmp)) Draw(g, new Rectangle(0, 0, bmp.Width, bmp.Height));
      return bmp;
    }

    public void ExportToImage(Stream stream, ImageFormat format) { using (var bmp = image()) bmp.Save(stream, format); }
    public void ExportToImage(string fileName, ImageFormat format) { using (var bmp = image()) bmp.Save(fileName, format); }

    /// <summary>A page with the drawing inside (PNG as a data URI).</summary>
    public void ExportToHtml(string fileName)
    {
      var ms = new MemoryStream();
      ExportToImage(ms, ImageFormat.Png);
      File.WriteAllText(fileName, "<html><body><img src=\"data:image/png;base64," + Convert.ToBase64String(ms.ToArray()) + "\"/></body></html>");
    }

    public void ExportToMht(string fileName) => ExportToHtml(fileName);
    public void ExportToPdf(string fileName) => throw new NotSupportedException("Экспорт диаграммы в PDF не поддерживается");
    public void ExportToRtf(string fileName) => throw new NotSupportedException("Экспорт диаграммы в RTF не поддерживается");
    public void ExportToXls(string fileName) => throw new NotSupportedException("Экспорт диаграммы в XLS не поддерживается");
    public void ExportToXlsx(string fileName) => throw new NotSupportedException("Экспорт диаграммы в XLSX не поддерживается");
  }
}
