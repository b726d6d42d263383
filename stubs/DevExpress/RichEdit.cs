// Stand-in for DevExpress XtraRichEdit: the rich text editor is a WinForms RichTextBox; a click on a link raises HyperlinkClick.
using System;
using System.Windows.Forms;
using DevExpress.XtraRichEdit;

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
