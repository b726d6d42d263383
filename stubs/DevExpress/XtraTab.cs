// Stand-in for DevExpress XtraTab: a tab control of System.Windows.Forms.
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
  public class XtraTabPage : TabPage { }

  public class XtraTabControl : TabControl
  {
    public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set => SelectedTab = value; }
    public TabHeaderLocation HeaderLocation
    {
      get => (TabHeaderLocation)Alignment;
      set => Alignment = (TabAlignment)value;
    }
  }

  public enum TabHeaderLocation { Top = TabAlignment.Top, Bottom = TabAlignment.Bottom, Left = TabAlignment.Left, Right = TabAlignment.Right }
}
