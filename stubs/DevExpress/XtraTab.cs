// Stand-in for DevExpress XtraTab: a tab control of System.Windows.Forms.
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
  public class XtraTabPage : TabPage
  {
    TabControl home;
    int homeIndex;
    /// <summary>A hidden page leaves its control's tabs (WinForms tabs can't hide) and comes back at its place</summary>
    public bool PageVisible
    {
      get => home == null;
      set
      {
        if (value == PageVisible) return;
        if (!value)
        {
          if (!(Parent is TabControl owner)) return;
          homeIndex = owner.TabPages.IndexOf(this);
          owner.TabPages.Remove(this);
          home = owner;
        }
        else
        {
          var owner = home;
          home = null;
          owner.TabPages.Insert(System.Math.Min(homeIndex, owner.TabPages.Count), this);
        }
      }
    }
    /// <summary>The tab control of the page, hidden or shown</summary>
    public XtraTabControl TabControl => (home ?? Parent) as XtraTabControl;
  }

  /// <summary>The pages of a tab control; Add(text) makes an XtraTabPage.</summary>
  public class XtraTabPageCollection : TabControl.TabPageCollection, System.Collections.Generic.IEnumerable<XtraTabPage>
  {
    public XtraTabPageCollection(TabControl owner) : base(owner) { }
    System.Collections.Generic.IEnumerator<XtraTabPage> System.Collections.Generic.IEnumerable<XtraTabPage>.GetEnumerator()
    { foreach (var p in this) yield return p as XtraTabPage; }
    public new XtraTabPage Add(string text) { var page = new XtraTabPage { Text = text }; base.Add(page); return page; }
    public XtraTabPage Add() => Add("");
  }

  public class XtraTabControl : TabControl, System.ComponentModel.ISupportInitialize
  {
    public void BeginInit() { }
    public void EndInit() { }
    public event TabPageChangingEventHandler SelectedPageChanging;
    public event TabPageChangedEventHandler SelectedPageChanged;
    XtraTabPage prevPage;
    protected override void OnSelecting(TabControlCancelEventArgs e)
    {
      base.OnSelecting(e);
      var args = new TabPageChangingEventArgs(SelectedTabPage, e.TabPage as XtraTabPage);
      SelectedPageChanging?.Invoke(this, args);
      e.Cancel = args.Cancel;
    }
    protected override void OnSelectedIndexChanged(System.EventArgs e)
    {
      base.OnSelectedIndexChanged(e);
      SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prevPage, SelectedTabPage));
      prevPage = SelectedTabPage;
    }
    public XtraTabControl() { TabPages = new XtraTabPageCollection(this); }
    public new XtraTabPageCollection TabPages { get; }
    public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set => SelectedTab = value; }
    public int SelectedTabPageIndex { get => SelectedIndex; set => SelectedIndex = value; }
    public TabHeaderLocation HeaderLocation
    {
      get => (TabHeaderLocation)Alignment;
      set => Alignment = (TabAlignment)value;
    }
    /// <summary>The header's close/page buttons: the WinForms tab control draws none, whatever the mode</summary>
    public TabButtonShowMode HeaderButtonsShowMode { get; set; }
    /// <summary>Borders of the control and of its pages: the WinForms tab control keeps its own</summary>
    public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
    public DevExpress.XtraEditors.Controls.BorderStyles BorderStylePage { get; set; }
    /// <summary>The page whose header holds the point (client coordinates)</summary>
    public XtraTabHitInfo CalcHitInfo(System.Drawing.Point pt)
    {
      for (int i = 0; i < TabCount; i++)
        if (GetTabRect(i).Contains(pt)) return new XtraTabHitInfo { Page = TabPages[i] as XtraTabPage };
      return new XtraTabHitInfo();
    }
  }

  public enum TabButtonShowMode { Default, Always, WhenNeeded, Never }
  public class XtraTabHitInfo { public XtraTabPage Page { get; internal set; } }

  public enum TabHeaderLocation { Top = TabAlignment.Top, Bottom = TabAlignment.Bottom, Left = TabAlignment.Left, Right = TabAlignment.Right }

  public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);
  public class TabPageChangingEventArgs : System.ComponentModel.CancelEventArgs
  {
    public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
    public XtraTabPage PrevPage { get; }
    public XtraTabPage Page { get; }
  }

  public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
  public class TabPageChangedEventArgs : System.EventArgs
  {
    public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
    public XtraTabPage PrevPage { get; }
    public XtraTabPage Page { get; }
  }
}
