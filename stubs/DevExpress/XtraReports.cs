// Stand-in for DevExpress XtraReports and XtraPrinting (a report renderer): bands and labels are laid out on pages
// (page header, report header, one detail band per data row, report footer); ExportToPdf writes a simple PDF of the
// page texts (a TrueType font of this machine embedded), ExportToHtml/Rtf plain text; Print draws the pages on a printer.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraPrinting.Drawing
{
  public enum DirectionMode { Horizontal, ForwardDiagonal, Vertical, BackwardDiagonal }

  /// <summary>Text or image shown on every page.</summary>
  public class PageWatermark
  {
    public string Text { get; set; }
    public DirectionMode TextDirection { get; set; }
    public int TextTransparency { get; set; }
    public Image Image { get; set; }
    public ContentAlignment ImageAlign { get; set; }
    public bool ImageTiling { get; set; }
    public int ImageTransparency { get; set; }
    public bool ShowBehind { get; set; }

    public void CopyFrom(PageWatermark source)
    {
      Text = source.Text; TextDirection = source.TextDirection; TextTransparency = source.TextTransparency; Image = source.Image;
      ImageAlign = source.ImageAlign; ImageTiling = source.ImageTiling; ImageTransparency = source.ImageTransparency; ShowBehind = source.ShowBehind;
    }
  }
}

namespace DevExpress.XtraPrinting
{
  public enum TextAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight, TopJustify, MiddleJustify, BottomJustify }
  public enum PageInfo { None, Number, NumberOfTotal, RomNumber, DateTime, UserName, Total }
  [Flags] public enum BorderSide { None = 0, Left = 1, Top = 2, Right = 4, Bottom = 8, All = 15 }
  public enum ImageSizeMode { Normal, StretchImage, AutoSize, CenterImage, ZoomImage, Squeeze, Cover, Tile }

  public struct PaddingInfo
  {
    public PaddingInfo(int left, int right, int top, int bottom, float dpi) { Left = left; Right = right; Top = top; Bottom = bottom; }
    public int Left { get; set; }
    public int Right { get; set; }
    public int Top { get; set; }
    public int Bottom { get; set; }
  }

  /// <summary>A laid-out page: texts at their places, in hundredths of an inch from the top left of the printable area.</summary>
  public class Page
  {
    internal readonly List<KeyValuePair<string, RectangleF>> Texts = new List<KeyValuePair<string, RectangleF>>();
    internal readonly List<string> Bookmarks = new List<string>();
    public int Index { get; internal set; }
    /// <summary>Page size and margins in hundredths of an inch.</summary>
    public SizeF PageSize { get; internal set; } = new SizeF(PrintingSystemBase.PageWidth, PrintingSystemBase.PageHeight);
    public System.Drawing.Printing.Margins MarginsF { get; } = new System.Drawing.Printing.Margins(100, 100, 100, 100);
    public PageWatermark Watermark { get; private set; }
    public void AssignWatermark(PageWatermark watermark) { Watermark = watermark; }
  }

  public class PrintDocumentEventArgs : EventArgs
  {
    public PrintDocumentEventArgs(PrintDocument document) { PrintDocument = document; }
    public PrintDocument PrintDocument { get; }
  }

  public delegate void PrintDocumentEventHandler(object sender, PrintDocumentEventArgs e);

  /// <summary>Graphics of a page being painted (the stand-in paints on a bitmap of the page).</summary>
  public class GdiGraphics
  {
    public GdiGraphics(Graphics graphics) { Graphics = graphics; }
    public Graphics Graphics { get; }
  }

  public class PagePaintEventArgs : EventArgs
  {
    public PagePaintEventArgs(Page page, GdiGraphics graphics, RectangleF pageRectangle) { Page = page; Graphics = graphics; PageRectangle = pageRectangle; }
    public Page Page { get; }
    public GdiGraphics Graphics { get; }
    public RectangleF PageRectangle { get; }
  }

  public delegate void PagePaintEventHandler(object sender, PagePaintEventArgs e);

  public class PageList : List<Page>
  {
    public Page Last => this[Count - 1];
  }

  /// <summary>A bookmark placed by a control (its Bookmark) and the index of the page that holds it.</summary>
  public class BookmarkNode
  {
    public BookmarkNode(string text, int pageIndex) { Text = text; PageIndex = pageIndex; }
    public string Text { get; }
    public int PageIndex { get; }
  }

  public class PrintingDocument
  {
    internal PrintingDocument(PageList pages)
    {
      BookmarkNodes = pages.SelectMany((p, i) => p.Bookmarks.Select(b => new BookmarkNode(b, i))).ToList();
    }
    public IList<BookmarkNode> BookmarkNodes { get; }
  }

  public enum PdfJpegImageQuality { Lowest, Low, Medium, High, Highest }

  /// <summary>Options of a PDF export; the stand-in's writer keeps its text uncompressed whatever they say.</summary>
  public class PdfExportOptions
  {
    public bool Compressed { get; set; } = true;
    public PdfJpegImageQuality ImageQuality { get; set; } = PdfJpegImageQuality.High;
    public float RasterizationResolution { get; set; } = 96;
  }

  public class PrintingSystemBase : Component
  {
    public PageList Pages { get; } = new PageList();
    public PrintingDocument Document => new PrintingDocument(Pages);
    public event PagePaintEventHandler BeforePagePaint;
    public PageWatermark Watermark { get; } = new PageWatermark();
    public event PrintDocumentEventHandler StartPrint;
    public event EventHandler EndPrint;

    internal const float PageWidth = 850, PageHeight = 1100, Margin = 100;

    /// <summary>Prints the pages on the printer (the default one when printerName is null).</summary>
    internal void Print(string printerName, PageWatermark reportWatermark)
    {
      using (var doc = new PrintDocument())
      {
        if (printerName != null) doc.PrinterSettings.PrinterName = printerName;
        int i = 0;
        doc.PrintPage += (s, e) =>
        {
          Page page = Pages[i++];
          foreach (var t in page.Texts)
            e.Graphics.DrawString(t.Key, SystemFonts.DefaultFont, Brushes.Black, new RectangleF(t.Value.X + Margin, t.Value.Y + Margin, t.Value.Width, t.Value.Height));
          string mark = (page.Watermark ?? reportWatermark)?.Text;
          if (!string.IsNullOrEmpty(mark))
            e.Graphics.DrawString(mark, SystemFonts.DefaultFont, Brushes.Gray, PageWidth / 3, PageHeight / 2);
          e.HasMorePages = i < Pages.Count;
        };
        StartPrint?.Invoke(this, new PrintDocumentEventArgs(doc));
        if (Pages.Count > 0) doc.Print();
        EndPrint?.Invoke(this, EventArgs.Empty);
      }
    }

    /// <summary>PDF 1.4: one text object per placed text; CIDs are the UTF-16 code units (Identity-H), mapped to the glyphs of the embedded font.</summary>
    internal void WritePdf(Stream stream, PageWatermark reportWatermark)
    {
      var objects = new List<byte[]>();
      Func<string, int> add = s => { objects.Add(Encoding.ASCII.GetBytes(s)); return objects.Count; };
      Func<string, byte[], int> addStream = (dict, data) =>
      {
        objects.Add(Encoding.ASCII.GetBytes(string.Format("<< {0} /Length {1} >>\nstream\n", dict, data.Length)).Concat(data).Concat(Encoding.ASCII.GetBytes("\nendstream")).ToArray());
        return objects.Count;
      };
      Func<float, string> num = f => f.ToString("0.##", CultureInfo.InvariantCulture);
      Func<string, string> hex = s => "<" + string.Concat(s.Select(c => ((int)c).ToString("X4"))) + ">";
      float pt = 0.72f, height = PageHeight * pt;

      var chars = new SortedSet<char>(Pages.SelectMany(p => p.Texts.SelectMany(t => t.Key).Concat((p.Watermark ?? reportWatermark)?.Text ?? "")).Where(c => c >= ' '));
      var font = TrueTypeFont.Load();
      add("<< /Type /Catalog /Pages 2 0 R >>");
      add("");  // 2: Pages, filled below
      add("<< /Type /Font /Subtype /Type0 /BaseFont /Sans /Encoding /Identity-H /DescendantFonts [4 0 R] /ToUnicode 5 0 R >>");
      add("");  // 4: CIDFont, filled below
      var cmap = new StringBuilder("/CIDInit /ProcSet findresource begin 12 dict begin begincmap /CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def /CMapName /Adobe-Identity-UCS def /CMapType 2 def\n1 begincodespacerange <0000> <FFFF> endcodespacerange\n");
      for (int hi = 0; hi < 256; hi += 100)
      {
        int n = Math.Min(100, 256 - hi);
        cmap.AppendFormat("{0} beginbfrange\n", n);
        for (int b = hi; b < hi + n; b++) cmap.AppendFormat("<{0:X2}00> <{0:X2}FF> <{0:X2}00>\n", b);
        cmap.Append("endbfrange\n");
      }
      addStream("", Encoding.ASCII.GetBytes(cmap.Append("endcmap CMapName currentdict /CMap defineresource pop end end").ToString()));
      string cidFont = "<< /Type /Font /Subtype /CIDFontType2 /BaseFont /Sans /CIDSystemInfo << /Registry (Adobe) /Ordering (Identity) /Supplement 0 >> /DW 600";
      if (font != null)
      {
        var map = new byte[2 * ((chars.Count > 0 ? chars.Max : 0) + 1)];
        var widths = new StringBuilder();
        foreach (char c in chars)
        {
          int glyph = font.Glyph(c);
          map[2 * c] = (byte)(glyph >> 8); map[2 * c + 1] = (byte)glyph;
          widths.AppendFormat("{0} [{1}] ", (int)c, font.Width(glyph));
        }
        int gidMap = addStream("", map);
        int file = addStream("/Filter /FlateDecode /Length1 " + font.Data.Length, Zlib(font.Data));
        int descriptor = add(string.Format("<< /Type /FontDescriptor /FontName /Sans /Flags 32 /FontBBox [-1000 -300 2000 1000] /ItalicAngle 0 /Ascent 900 /Descent -250 /CapHeight 700 /StemV 80 /FontFile2 {0} 0 R >>", file));
        cidFont += string.Format(" /W [{0}] /CIDToGIDMap {1} 0 R /FontDescriptor {2} 0 R", widths, gidMap, descriptor);
      }
      objects[3] = Encoding.ASCII.GetBytes(cidFont + " >>");

      var kids = new List<int>();
      foreach (Page page in Pages)
      {
        var content = new StringBuilder();
        foreach (var t in page.Texts)
        {
          float y = height - (Margin + t.Value.Y) * pt - 9;
          foreach (string line in t.Key.Replace("\r", "").Split('\n'))
          {
            content.AppendFormat("BT /F1 9 Tf {0} {1} Td {2} Tj ET\n", num((Margin + t.Value.X) * pt), num(y), hex(line));
            y -= 11;
          }
        }
        string mark = (page.Watermark ?? reportWatermark)?.Text;
        if (!string.IsNullOrEmpty(mark))
          content.AppendFormat("0.6 g BT /F1 24 Tf 30 TL {0} {1} Td {2} ET 0 g\n", num(PageWidth * pt / 5), num(height * 2 / 3), string.Join(" ", mark.Replace("\r", "").Split('\n').Select(l => hex(l) + " Tj T*")));
        int contents = addStream("", Encoding.ASCII.GetBytes(content.ToString()));
        kids.Add(add(string.Format("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << /Font << /F1 3 0 R >> >> /Contents {2} 0 R >>", num(PageWidth * pt), num(height), contents)));
      }
      objects[1] = Encoding.ASCII.GetBytes(string.Format("<< /Type /Pages /Kids [{0}] /Count {1} >>", string.Join(" ", kids.Select(k => k + " 0 R")), kids.Count));

      var offsets = new List<long>();
      var w = new BinaryWriter(stream, Encoding.ASCII, true);
      Action<string> write = s => w.Write(Encoding.ASCII.GetBytes(s));
      long start = stream.Position;
      write("%PDF-1.4\n");
      for (int i = 0; i < objects.Count; i++)
      {
        offsets.Add(stream.Position - start);
        write(string.Format("{0} 0 obj\n", i + 1)); w.Write(objects[i]); write("\nendobj\n");
      }
      long xref = stream.Position - start;
      write(string.Format("xref\n0 {0}\n0000000000 65535 f \n", objects.Count + 1));
      foreach (long o in offsets) write(o.ToString("D10") + " 00000 n \n");
      write(string.Format("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Count + 1, xref));
      w.Flush();
    }

    static byte[] Zlib(byte[] data)
    {
      var ms = new MemoryStream();
      ms.WriteByte(0x78); ms.WriteByte(0x9C);
      using (var z = new DeflateStream(ms, CompressionMode.Compress, true)) z.Write(data, 0, data.Length);
      uint a = 1, b = 0;
      foreach (byte x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
      uint adler = (b << 16) | a;
      ms.Write(new[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
      return ms.ToArray();
    }

    /// <summary>A TrueType font file of this machine: glyph of a character (cmap format 4) and its width in 1/1000 em.</summary>
    class TrueTypeFont
    {
      public byte[] Data;
      int cmap, hmtx, metrics, unitsPerEm;

      public static TrueTypeFont Load()
      {
        string file = new[] { "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf") }.FirstOrDefault(File.Exists);
        if (file == null) return null;
        var f = new TrueTypeFont { Data = File.ReadAllBytes(file) };
        var tables = Enumerable.Range(0, f.U16(4)).ToDictionary(i => Encoding.ASCII.GetString(f.Data, 12 + 16 * i, 4), i => (int)f.U32(20 + 16 * i));
        int c = tables["cmap"];
        f.cmap = Enumerable.Range(0, f.U16(c + 2)).Where(i => f.U16(c + 4 + 8 * i) == 3 && f.U16(c + 6 + 8 * i) == 1).Select(i => c + (int)f.U32(c + 8 + 8 * i)).First();
        f.hmtx = tables["hmtx"];
        f.metrics = f.U16(tables["hhea"] + 34);
        f.unitsPerEm = f.U16(tables["head"] + 18);
        return f;
      }

      int U16(int o) => Data[o] << 8 | Data[o + 1];
      uint U32(int o) => (uint)(U16(o) << 16 | U16(o + 2));

      public int Glyph(char c)
      {
        int segX2 = U16(cmap + 6), ends = cmap + 14, starts = ends + segX2 + 2, deltas = starts + segX2, ranges = deltas + segX2;
        for (int s = 0; s < segX2; s += 2)
        {
          if (c > U16(ends + s)) continue;
          int first = U16(starts + s), delta = U16(deltas + s), range = U16(ranges + s);
          if (c < first) return 0;
          if (range == 0) return (c + delta) & 0xFFFF;
          int g = U16(ranges + s + range + 2 * (c - first));
          return g == 0 ? 0 : (g + delta) & 0xFFFF;
        }
        return 0;
      }

      public int Width(int glyph) => U16(hmtx + 4 * Math.Min(glyph, metrics - 1)) * 1000 / unitsPerEm;
    }
  }
}

namespace DevExpress.XtraPrinting.BarCode
{
  public class BarCodeGeneratorBase { }
  public class Code128Generator : BarCodeGeneratorBase { }
}

namespace DevExpress.XtraPrinting.Control
{
  /// <summary>Shows the pages of a printing system, one under another (or ColCount per row), at Zoom.</summary>
  public class PrintControl : Panel
  {
    float zoom = 1f;
    int columns = 1, selected;
    PrintingSystemBase printingSystem;

    public PrintControl() { AutoScroll = true; DoubleBuffered = true; BackColor = SystemColors.AppWorkspace; }

    public PrintingSystemBase PrintingSystem { get => printingSystem; set { printingSystem = value; Relayout(); } }
    public float Zoom { get => zoom; set { zoom = Math.Max(0.1f, value); Relayout(); } }
    public void ZoomIn() { Zoom *= 1.25f; }
    public void ZoomOut() { Zoom /= 1.25f; }
    public void SetPageView(int columns, int rows) { this.columns = Math.Max(1, columns); Relayout(); }
    public int SelectedPageIndex
    {
      get => selected;
      set { selected = Math.Max(0, Math.Min(value, (printingSystem?.Pages.Count ?? 1) - 1)); AutoScrollPosition = new Point(0, (int)(selected / columns * (PageSize.Height + 10))); }
    }

    float Scale => zoom * 0.96f;  // 1/100 inch to pixels at 96 dpi
    SizeF PageSize => new SizeF(PrintingSystemBase.PageWidth * Scale, PrintingSystemBase.PageHeight * Scale);

    void Relayout()
    {
      int count = printingSystem?.Pages.Count ?? 0, rows = (count + columns - 1) / columns;
      AutoScrollMinSize = new Size((int)((PageSize.Width + 10) * columns + 10), (int)((PageSize.Height + 10) * rows + 10));
      Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      if (printingSystem == null) return;
      e.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
      using (var font = new Font(Font.FontFamily, 8 * zoom))
        for (int i = 0; i < printingSystem.Pages.Count; i++)
        {
          var origin = new PointF(10 + (i % columns) * (PageSize.Width + 10), 10 + (i / columns) * (PageSize.Height + 10));
          e.Graphics.FillRectangle(Brushes.White, new RectangleF(origin, PageSize));
          foreach (var t in printingSystem.Pages[i].Texts)
            e.Graphics.DrawString(t.Key, font, Brushes.Black, new RectangleF(origin.X + (t.Value.X + PrintingSystemBase.Margin) * Scale, origin.Y + (t.Value.Y + PrintingSystemBase.Margin) * Scale, t.Value.Width * Scale, t.Value.Height * Scale));
        }
    }
  }
}

namespace DevExpress.XtraReports.Parameters
{
  public class Parameter : System.ComponentModel.Component
  {
    public string Name { get; set; }
    public string Description { get; set; }
    public Type Type { get; set; } = typeof(string);
    public object Value { get; set; }
    /// <summary>The value written as text (the designer sets it after Type).</summary>
    public string ValueInfo { get => Convert.ToString(Value, CultureInfo.InvariantCulture); set => Value = Convert.ChangeType(value, Type, CultureInfo.InvariantCulture); }
    public bool Visible { get; set; } = true;
  }

  public class ParameterCollection : Collection<Parameter>
  {
    public Parameter this[string name] => this.FirstOrDefault(p => p.Name == name);
    public void AddRange(Parameter[] parameters) { foreach (var p in parameters) Add(p); }
  }
}

namespace DevExpress.XtraReports.UI
{
  public enum BandKind { TopMargin, ReportHeader, PageHeader, GroupHeader, Detail, DetailReport, GroupFooter, ReportFooter, PageFooter, BottomMargin }
  public enum ReportUnit { HundredthsOfAnInch, TenthsOfAMillimeter, Pixels }

  /// <summary>Binds a property (Text) to a column: DataMember "Table.Column" or "Column"; FormatString as in string.Format.</summary>
  public class XRBinding
  {
    public XRBinding(string propertyName, object dataSource, string dataMember) : this(propertyName, dataSource, dataMember, null) { }
    public XRBinding(string propertyName, object dataSource, string dataMember, string formatString)
    { PropertyName = propertyName; DataSource = dataSource; DataMember = dataMember; FormatString = formatString; }
    /// <summary>Binds the property to a report parameter.</summary>
    public XRBinding(Parameter parameter, string propertyName, string formatString) : this(propertyName, parameter, "Parameters." + parameter.Name, formatString) { }
    public string PropertyName { get; }
    public object DataSource { get; }
    public string DataMember { get; }
    public string FormatString { get; set; }
  }

  public class XRBindingCollection : Collection<XRBinding>
  {
    public XRBinding Add(string propertyName, object dataSource, string dataMember)
    {
      var binding = new XRBinding(propertyName, dataSource, dataMember);
      Add(binding);
      return binding;
    }
    public void AddRange(XRBinding[] bindings) { foreach (var b in bindings) Add(b); }
  }

  public class XRControlCollection : Collection<XRControl>
  {
    readonly XRControl owner;
    public XRControlCollection(XRControl owner) { this.owner = owner; }
    public void AddRange(XRControl[] controls) { foreach (var c in controls) Add(c); }
    protected override void InsertItem(int index, XRControl item) { base.InsertItem(index, item); item.Parent = owner; }
  }

  public class StylePriority
  {
    public bool UseTextAlignment { get; set; } = true;
    public bool UsePadding { get; set; } = true;
    public bool UseBorders { get; set; } = true;
    public bool UseFont { get; set; } = true;
    public bool UseBackColor { get; set; } = true;
    public bool UseForeColor { get; set; } = true;
    public bool UseBorderWidth { get; set; } = true;
    public bool UseBorderColor { get; set; } = true;
  }

  public class XRControl : Component, ISupportInitialize
  {
    public XRControl() { Controls = new XRControlCollection(this); }
    public string Name { get; set; }
    public virtual string Text { get; set; }
    public bool Visible { get; set; } = true;
    /// <summary>Units per inch of the sizes and locations (254: tenths of a millimetre); the stand-in lays out in hundredths of an inch.</summary>
    public float Dpi { get; set; } = 100;
    public PointF LocationF { get; set; }
    public Utils.PointFloat LocationFloat { get => LocationF; set => LocationF = value; }
    public Point Location { get => Point.Round(LocationF); set => LocationF = value; }
    public SizeF SizeF { get; set; } = new SizeF(100, 23);
    public float HeightF { get => SizeF.Height; set => SizeF = new SizeF(SizeF.Width, value); }
    public float WidthF { get => SizeF.Width; set => SizeF = new SizeF(value, SizeF.Height); }
    public int Width { get => (int)SizeF.Width; set => SizeF = new SizeF(value, SizeF.Height); }
    public int Height { get => (int)SizeF.Height; set => SizeF = new SizeF(SizeF.Width, value); }
    public RectangleF BoundsF => new RectangleF(LocationF, SizeF);
    public PaddingInfo Padding { get; set; }
    public TextAlignment TextAlignment { get; set; }
    public BorderSide Borders { get; set; }
    public float BorderWidth { get; set; } = 1;
    public Font Font { get; set; }
    public Color BackColor { get; set; }
    public Color ForeColor { get; set; }
    public bool Multiline { get; set; }
    public bool WordWrap { get; set; } = true;
    public bool CanGrow { get; set; } = true;
    public bool CanShrink { get; set; }
    public string Bookmark { get; set; }
    public XRControl BookmarkParent { get; set; }
    public StylePriority StylePriority { get; } = new StylePriority();
    public XRControl Parent { get; internal set; }
    /// <summary>The report that holds this control.</summary>
    public XtraReport Report { get { XRControl c = this; while (c != null && !(c is XtraReport)) c = c.Parent; return (XtraReport)c; } }
    public XRControlCollection Controls { get; }
    public XRBindingCollection DataBindings { get; } = new XRBindingCollection();
    public event PrintEventHandler BeforePrint;
    public void BeginInit() { }
    public void EndInit() { }
    public void BringToFront() { if (Parent != null && Parent.Controls.Remove(this)) Parent.Controls.Add(this); }
    public void SendToBack() { if (Parent != null && Parent.Controls.Remove(this)) Parent.Controls.Insert(0, this); }

    internal float Scale => 100f / (Dpi > 0 ? Dpi : 100);

    /// <summary>Places this control and its children on the page at the given origin; bound Text comes from the row.</summary>
    internal virtual void Render(Page page, PointF origin, DataRow row)
    {
      var e = new PrintEventArgs();
      BeforePrint?.Invoke(this, e);
      if (!Visible || e.Cancel) return;
      var at = new PointF(origin.X + LocationF.X * Scale, origin.Y + LocationF.Y * Scale);
      string text = GetText(page, row);
      if (!string.IsNullOrEmpty(text)) page.Texts.Add(new KeyValuePair<string, RectangleF>(text, new RectangleF(at, new SizeF(SizeF.Width * Scale, SizeF.Height * Scale))));
      if (!string.IsNullOrEmpty(Bookmark)) page.Bookmarks.Add(Bookmark);
      foreach (var child in Controls.Where(c => !(c is XRSubreport))) child.Render(page, at, row);
    }

    internal virtual string GetText(Page page, DataRow row)
    {
      var binding = DataBindings.FirstOrDefault(b => b.PropertyName == "Text");
      if (binding == null) return Text;
      object value;
      string column = binding.DataMember.Substring(binding.DataMember.LastIndexOf('.') + 1);
      if (binding.DataSource is Parameter || binding.DataMember.StartsWith("Parameters."))
        value = (binding.DataSource as Parameter ?? Report?.Parameters[column])?.Value;
      else
      {
        // a column of the row's table, or of the first row of another table of its DataSet ("Table.Column")
        string table = binding.DataMember.Contains(".") ? binding.DataMember.Substring(0, binding.DataMember.LastIndexOf('.')) : null;
        if (row != null && table != null && table != row.Table.TableName && row.Table.DataSet?.Tables[table] is DataTable other)
          row = other.Rows.Cast<DataRow>().FirstOrDefault();
        if (row == null || !row.Table.Columns.Contains(column)) return Text;
        value = row[column];
      }
      if (value == null) return Text;
      return string.IsNullOrEmpty(binding.FormatString) || value == DBNull.Value ? Convert.ToString(value) : string.Format(binding.FormatString, value);
    }
  }

  public class XRLabel : XRControl { }

  /// <summary>Rows one under another, cells side by side in proportion to their Weight.</summary>
  public class XRTable : XRControl
  {
    public XRControlCollection Rows => Controls;
    internal override void Render(Page page, PointF origin, DataRow row)
    {
      var rows = Rows.OfType<XRTableRow>().ToArray();
      float height = rows.Length == 0 ? 0 : HeightF / rows.Length;
      for (int i = 0; i < rows.Length; i++)
      {
        rows[i].LocationF = new PointF(0, i * height);
        rows[i].SizeF = new SizeF(WidthF, height);
        rows[i].Dpi = Dpi;
      }
      base.Render(page, origin, row);
    }
  }

  public class XRTableRow : XRControl
  {
    public XRControlCollection Cells => Controls;
    public double Weight { get; set; } = 1;
    internal override void Render(Page page, PointF origin, DataRow row)
    {
      var cells = Cells.OfType<XRTableCell>().ToArray();
      double total = cells.Sum(c => c.Weight), x = 0;
      foreach (var cell in cells)
      {
        float width = (float)(total > 0 ? WidthF * cell.Weight / total : WidthF / cells.Length);
        cell.LocationF = new PointF((float)x, 0);
        cell.SizeF = new SizeF(width, HeightF);
        cell.Dpi = Dpi;
        x += width;
      }
      base.Render(page, origin, row);
    }
  }

  public class XRTableCell : XRLabel
  {
    public double Weight { get; set; } = 1;
  }

  /// <summary>A picture: the stand-in's pages hold texts only, so it places nothing.</summary>
  public class XRPictureBox : XRControl
  {
    public Image Image { get; set; }
    public ImageSizeMode Sizing { get; set; }
    internal override string GetText(Page page, DataRow row) => null;
  }

  public class XRPageInfo : XRControl
  {
    public int StartPageNumber { get; set; } = 1;
    public PageInfo PageInfo { get; set; } = PageInfo.Number;
    public string Format { get; set; }
    internal override string GetText(Page page, DataRow row)
    {
      if (PageInfo == PageInfo.None) return Format ?? Text;
      string number = (StartPageNumber + page.Index).ToString();
      return string.IsNullOrEmpty(Format) ? number : string.Format(Format, number);
    }
  }

  /// <summary>Another report laid out, with its own data, where the subreport stands (after the band that holds it).</summary>
  public class XRSubreport : XRControl
  {
    public XtraReport ReportSource { get; set; }
  }
  /// <summary>Bar code: the stand-in draws its text, not the bars.</summary>
  public class XRBarCode : XRControl
  {
    public int Module { get; set; }
    public XtraPrinting.BarCode.BarCodeGeneratorBase Symbology { get; set; }
    public bool ShowText { get; set; } = true;

    public Image ToImage()
    {
      var image = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
      using (var g = Graphics.FromImage(image)) g.DrawString(Text, SystemFonts.DefaultFont, Brushes.Black, Padding.Left, 0);
      return image;
    }
  }

  public class XRWatermark : PageWatermark { }

  public class Band : XRControl
  {
    public virtual BandKind Kind => BandKind.Detail;
  }

  public class DetailBand : Band { }
  public class PageHeaderBand : Band { public override BandKind Kind => BandKind.PageHeader; }
  public class PageFooterBand : Band { public override BandKind Kind => BandKind.PageFooter; }
  public class ReportHeaderBand : Band { public override BandKind Kind => BandKind.ReportHeader; }
  public class ReportFooterBand : Band { public override BandKind Kind => BandKind.ReportFooter; }
  public class GroupHeaderBand : Band { public override BandKind Kind => BandKind.GroupHeader; }
  public class GroupFooterBand : Band { public override BandKind Kind => BandKind.GroupFooter; }
  public class TopMarginBand : Band { public override BandKind Kind => BandKind.TopMargin; }
  public class BottomMarginBand : Band { public override BandKind Kind => BandKind.BottomMargin; }

  /// <summary>The bands of a report: its controls that are bands.</summary>
  public class BandCollection : IEnumerable<Band>
  {
    readonly XRControlCollection controls;
    internal BandCollection(XRControlCollection controls) { this.controls = controls; }
    public Band this[BandKind kind] => this.FirstOrDefault(b => b.Kind == kind);
    public int Count => this.Count();
    public void Add(Band band) { controls.Add(band); }
    public void AddRange(Band[] bands) { foreach (var b in bands) Add(b); }
    public bool Remove(Band band) => controls.Remove(band);
    public bool Contains(Band band) => controls.Contains(band);
    public IEnumerator<Band> GetEnumerator() => controls.OfType<Band>().GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
  }

  public class XtraReportBase : Band
  {
    public XtraReportBase() { Bands = new BandCollection(Controls); }
    public object DataSource { get; set; }
    public string DataMember { get; set; }
    public BandCollection Bands { get; }
    public override BandKind Kind => BandKind.DetailReport;
  }

  /// <summary>Rows of its own DataMember, laid out after the master report's detail rows.</summary>
  public class DetailReportBand : XtraReportBase { }

  public class XtraReport : XtraReportBase
  {
    public PrintingSystemBase PrintingSystem { get; } = new PrintingSystemBase();
    public PageList Pages => PrintingSystem.Pages;
    public XRWatermark Watermark { get; } = new XRWatermark();
    public ParameterCollection Parameters { get; } = new ParameterCollection();
    public new event PrintEventHandler BeforePrint;
    public System.Drawing.Printing.Margins Margins { get; set; } = new System.Drawing.Printing.Margins(100, 100, 100, 100);
    public int PageWidth { get; set; } = 850;
    public int PageHeight { get; set; } = 1100;
    public PaperKind PaperKind { get; set; } = PaperKind.Letter;
    public bool Landscape { get; set; }
    public ReportUnit ReportUnit { get; set; }
    public float SnapGridSize { get; set; }
    public string Version { get; set; }
    public bool RequestParameters { get; set; } = true;
    public string DisplayName { get; set; }

    /// <summary>Lays the bands out on pages: report header, a detail band per row of DataSource (DataMember table), the detail
    /// report bands, report footer; subreports follow the band that holds them; top margin and page header top every page.</summary>
    public void CreateDocument()
    {
      Pages.Clear();
      var e = new PrintEventArgs();
      BeforePrint?.Invoke(this, e);
      if (e.Cancel) return;
      new Layout(this).Report(this, DataSource);
    }

    class Layout
    {
      readonly XtraReport root;
      Page page;
      float y;
      public Layout(XtraReport root) { this.root = root; }

      static DataTable Table(object source, string member)
      {
        if (source is DataSet set) return string.IsNullOrEmpty(member) ? set.Tables.Cast<DataTable>().FirstOrDefault() : set.Tables[member];
        return source as DataTable;
      }

      public void Report(XtraReportBase report, object source)
      {
        source = report.DataSource ?? source;
        var data = Table(source, report.DataMember);
        DataRow first = data?.Rows.Cast<DataRow>().FirstOrDefault();
        Place(report.Bands[BandKind.ReportHeader], first, source);
        var header = report.Bands[BandKind.GroupHeader];
        if (header != null) Place(header, first, source);
        foreach (DataRow row in data?.Rows.Count > 0 ? data.Rows.Cast<DataRow>() : new DataRow[] { null })
          if (row != null || report == root || !(report is DetailReportBand)) Place(report.Bands[BandKind.Detail], row, source);
        foreach (var detail in report.Bands.OfType<XtraReportBase>()) Report(detail, source);
        Place(report.Bands[BandKind.GroupFooter], first, source);
        Place(report.Bands[BandKind.ReportFooter], first, source);
      }

      void Place(Band band, DataRow row, object source)
      {
        if (band == null || !band.Visible) return;
        float height = band.HeightF * band.Scale;
        if (page == null || (y > 0 && y + height > PrintingSystemBase.PageHeight - 2 * PrintingSystemBase.Margin)) NewPage(row);
        band.Render(page, new PointF(0, y), row);
        y += height;
        foreach (var sub in band.Controls.OfType<XRSubreport>().Where(c => c.Visible && c.ReportSource != null).OrderBy(c => c.LocationF.Y))
          Report(sub.ReportSource, source);
      }

      void NewPage(DataRow row)
      {
        page = new Page { Index = root.Pages.Count };
        root.Pages.Add(page);
        y = 0;
        foreach (var kind in new[] { BandKind.TopMargin, BandKind.PageHeader })
        {
          var band = root.Bands[kind];
          if (band == null || !band.Visible) continue;
          band.Render(page, new PointF(0, y), row);
          y += band.HeightF * band.Scale;
        }
        var bottom = root.Bands[BandKind.BottomMargin];
        if (bottom != null && bottom.Visible) bottom.Render(page, new PointF(0, PrintingSystemBase.PageHeight - 2 * PrintingSystemBase.Margin), row);
      }
    }

    void Export(string fileName, Action<Stream> export)
    {
      using (var file = File.Create(fileName)) export(file);
    }

    public void ExportToPdf(Stream stream) { PrintingSystem.WritePdf(stream, Watermark); }
    public void ExportToPdf(string fileName) { Export(fileName, ExportToPdf); }

    public void ExportToHtml(string fileName)
    {
      File.WriteAllText(fileName, "<html><head><meta charset=\"utf-8\"></head><body>" + string.Concat(Pages.Select(p =>
        "<div style=\"page-break-after:always\">" + string.Concat(p.Texts.Select(t => "<p>" + System.Net.WebUtility.HtmlEncode(t.Key) + "</p>")) + "</div>")) + "</body></html>");
    }

    public void ExportToRtf(string fileName)
    {
      Func<string, string> rtf = s => string.Concat(s.Select(c => c == '\n' ? "\\line " : c > 127 || c == '\\' || c == '{' || c == '}' ? "\\u" + (short)c + "?" : c.ToString()));
      File.WriteAllText(fileName, "{\\rtf1\\ansi " + string.Join("\\page ", Pages.Select(p => string.Concat(p.Texts.Select(t => rtf(t.Key) + "\\par ")))) + "}");
    }

    public void ExportToXlsx(string fileName) { throw new NotSupportedException("Экспорт в Excel не поддерживается"); }
    public void ExportToXls(string fileName) { throw new NotSupportedException("Экспорт в Excel не поддерживается"); }

    public void Print() { PrintingSystem.Print(null, Watermark); }
    public void Print(string printerName) { PrintingSystem.Print(printerName, Watermark); }

    public DialogResult PrintDialog()
    {
      using (var dialog = new PrintDialog())
      {
        var result = dialog.ShowDialog();
        if (result == DialogResult.OK) Print(dialog.PrinterSettings.PrinterName);
        return result;
      }
    }
  }
}
