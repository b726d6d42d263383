// Stand-in for DevExpress XtraRichEdit: the rich text editor is a WinForms RichTextBox; a click on a link raises HyperlinkClick.
// The word processor engine RichEditDocumentServer opens a DOCX (a zip with word/document.xml), keeps the text of its
// paragraphs, replaces text in it and exports the text to PDF through the XtraPrinting stand-in's PDF writer (one line of
// text after another, no layout, no images).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit.API.Native
{
  [Flags]
  public enum SearchOptions { None = 0, CaseSensitive = 1, WholeWord = 2 }

  /// <summary>The text of a document, paragraph by paragraph.</summary>
  public class Document
  {
    internal readonly List<string> Paragraphs = new List<string>();

    public string Text => string.Join(Environment.NewLine, Paragraphs);

    /// <summary>Replaces every occurrence of text (ignoring case unless CaseSensitive); returns how many were replaced.</summary>
    public int ReplaceAll(string text, string replaceWith, SearchOptions options)
    {
      var comparison = options.HasFlag(SearchOptions.CaseSensitive) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
      int count = 0;
      for (int i = 0; i < Paragraphs.Count; i++)
        for (int at = Paragraphs[i].IndexOf(text, comparison); at >= 0; at = Paragraphs[i].IndexOf(text, at + replaceWith.Length, comparison))
        {
          Paragraphs[i] = Paragraphs[i].Substring(0, at) + replaceWith + Paragraphs[i].Substring(at + text.Length);
          count++;
        }
      return count;
    }
  }
}

namespace DevExpress.XtraRichEdit
{
  public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);
  public class HyperlinkClickEventArgs : EventArgs
  {
    public HyperlinkClickEventArgs(string link) { Link = link; }
    public string Link { get; }
    public bool Handled { get; set; }
  }

  public class RichEditControl : RichTextBox
  {
    public RichEditControl() { DetectUrls = true; LinkClicked += (s, e) => HyperlinkClick?.Invoke(this, new HyperlinkClickEventArgs(e.LinkText)); }
    public event HyperlinkClickEventHandler HyperlinkClick;
  }

  public class RichEditDocumentServer : IDisposable
  {
    static readonly XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    public Document Document { get; } = new Document();

    public void LoadDocument(string fileName)
    {
      using (var file = File.OpenRead(fileName)) LoadDocument(file);
    }

    /// <summary>Reads the paragraphs of a DOCX: runs' text, tabs and line breaks.</summary>
    public void LoadDocument(Stream stream)
    {
      using (var zip = new ZipArchive(stream, ZipArchiveMode.Read, true))
      {
        var entry = zip.GetEntry("word/document.xml") ?? throw new InvalidDataException("Документ не в формате DOCX");
        using (var xml = entry.Open())
        {
          Document.Paragraphs.Clear();
          foreach (var p in XDocument.Load(xml).Descendants(w + "p"))
            Document.Paragraphs.Add(string.Concat(p.Descendants().Select(e => e.Name == w + "t" ? e.Value : e.Name == w + "tab" ? "\t" : e.Name == w + "br" ? "\n" : "")));
        }
      }
    }

    /// <summary>Writes the paragraphs as lines of text on letter pages (long lines wrapped at spaces).</summary>
    public void ExportToPdf(Stream stream, PdfExportOptions options)
    {
      const int perLine = 95;
      const float lineHeight = 16;
      var system = new PrintingSystemBase();
      Page page = null;
      float y = 0;
      foreach (string paragraph in Document.Paragraphs.SelectMany(p => p.Split('\n')))
      {
        string rest = paragraph;
        do
        {
          int cut = rest.Length <= perLine ? rest.Length : Math.Max(rest.LastIndexOf(' ', perLine), 1);
          if (page == null || y + lineHeight > PrintingSystemBase.PageHeight - 2 * PrintingSystemBase.Margin)
          {
            page = new Page { Index = system.Pages.Count };
            system.Pages.Add(page);
            y = 0;
          }
          if (cut > 0) page.Texts.Add(new KeyValuePair<string, RectangleF>(rest.Substring(0, cut), new RectangleF(0, y, PrintingSystemBase.PageWidth - 2 * PrintingSystemBase.Margin, lineHeight)));
          y += lineHeight;
          rest = rest.Substring(cut).TrimStart(' ');
        } while (rest.Length > 0);
      }
      if (system.Pages.Count == 0) system.Pages.Add(new Page());
      system.WritePdf(stream, null);
    }

    public void Dispose() { }
  }
}

namespace DevExpress.XtraEditors
{
  /// <summary>An editor whose inner control (Controls[0]) is a RichEditControl.</summary>
  public class RichTextEdit : BaseEdit
  {
    internal override Control CreateInnerControl() => new RichEditControl();
    public override string EditorTypeName => "RichTextEdit";
  }
}
