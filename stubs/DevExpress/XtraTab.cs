// Stand-in for DevExpress XtraTab: a tab control of System.Windows.Forms.
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
  public class XtraTabPage : TabPage { }

  public class XtraTabControl : TabControl
  {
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
    public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set => SelectedTab = value; }
    public TabHeaderLocation HeaderLocation
    {
      get => (TabHeaderLocation)Alignment;
      set => Alignment = (TabAlignment)value;
    }
  }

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
