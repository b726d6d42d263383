// Stand-in for DevExpress XtraBars.Docking: a dock panel is a Panel docked to a side of its form (an auto-hidden
// panel stays docked and visible here); the dock manager only holds its settings.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
  public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
  public enum DockVisibility { Visible, Hidden, AutoHide }

  public class DockPanelOptions
  {
    public bool AllowDockBottom { get; set; } = true;
    public bool AllowDockFill { get; set; } = true;
    public bool AllowDockLeft { get; set; } = true;
    public bool AllowDockRight { get; set; } = true;
    public bool AllowDockTop { get; set; } = true;
    public bool AllowFloating { get; set; } = true;
    public bool FloatOnDblClick { get; set; } = true;
    public bool ShowCloseButton { get; set; } = true;
    public bool ShowMaximizeButton { get; set; } = true;
    public bool ShowAutoHideButton { get; set; } = true;
  }

  public class ControlContainer : Panel { }
  public class AutoHideContainer : Panel { }

  public class DockPanel : Panel
  {
    DockingStyle dock;
    public DockPanelOptions Options { get; } = new DockPanelOptions();
    public Guid ID { get; set; }
    public Size OriginalSize { get; set; }
    public DockingStyle SavedDock { get; set; }
    public int SavedIndex { get; set; }
    public ControlContainer ControlContainer => Controls.Count > 0 ? Controls[0] as ControlContainer : null;
    public DockVisibility Visibility { get => Visible ? DockVisibility.Visible : DockVisibility.Hidden; set => Visible = value != DockVisibility.Hidden; }
    /// <summary>Closes the panel (hides it)</summary>
    public void Close() => Visibility = DockVisibility.Hidden;
    /// <summary>Slides an auto-hidden panel in at once: here an auto-hidden panel stays shown, so nothing moves</summary>
    public void HideImmediately() { }

    public new DockingStyle Dock
    {
      get => dock;
      set
      {
        dock = value;
        base.Dock = value == DockingStyle.Top ? DockStyle.Top : value == DockingStyle.Bottom ? DockStyle.Bottom : value == DockingStyle.Left ? DockStyle.Left
          : value == DockingStyle.Right ? DockStyle.Right : value == DockingStyle.Fill ? DockStyle.Fill : DockStyle.None;
      }
    }
  }

  public class DockPanelCollection : Collection<DockPanel>
  {
    public void AddRange(DockPanel[] panels) { foreach (var p in panels) Add(p); }
  }

  public class AutoHideContainerCollection : Collection<AutoHideContainer>
  {
    public void AddRange(AutoHideContainer[] containers) { foreach (var c in containers) Add(c); }
  }

  public class StringCollectionEx : Collection<string>
  {
    public void AddRange(string[] items) { foreach (var i in items) Add(i); }
  }

  public class DockManager : Component, ISupportInitialize
  {
    public DockManager() { }
    public DockManager(IContainer container) { container?.Add(this); }
    public DockManager(ContainerControl form) { Form = form; }
    public ContainerControl Form { get; set; }
    public DockPanelCollection RootPanels { get; } = new DockPanelCollection();
    public AutoHideContainerCollection AutoHideContainers { get; } = new AutoHideContainerCollection();
    public StringCollectionEx TopZIndexControls { get; } = new StringCollectionEx();
    public void BeginInit() { }
    public void EndInit() { }

    /// <summary>A new panel docked to the given side of the manager's form</summary>
    public DockPanel AddPanel(DockingStyle style)
    {
      var panel = new DockPanel { Dock = style };
      Form?.Controls.Add(panel);
      RootPanels.Add(panel);
      return panel;
    }
  }
}
