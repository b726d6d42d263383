// Stand-in for DevExpress XtraBars and XtraBars.Ribbon: bar items become tool strip items; a ribbon is a tab per page,
// each holding one ToolStrip with the page's groups; bars of a BarManager are ToolStrips docked on its form.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
  public enum BarButtonStyle { Default, DropDown, Check, CheckDropDown }
  public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
  public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
  [Flags] public enum BarCanDockStyle { Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
  public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

  public class BarShortcut
  {
    public BarShortcut(Keys key) { Key = key; }
    public Keys Key { get; }
  }

  public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
  public class ItemClickEventArgs : EventArgs
  {
    public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
    public BarItem Item { get; }
    public BarItemLink Link { get; }
  }

  /// <summary>A command; each place that shows it (a link) gets its own tool strip item, kept in step with it.</summary>
  public class BarItem : Component
  {
    string caption = "", hint;
    Image glyph, largeGlyph, glyphDisabled;
    internal readonly List<ToolStripItem> views = new List<ToolStripItem>();

    public string Caption { get => caption; set { caption = value; Refresh(); } }
    public string Hint { get => hint; set { hint = value; Refresh(); } }
    public Image Glyph { get => glyph; set { glyph = value; Refresh(); } }
    public Image LargeGlyph { get => largeGlyph; set { largeGlyph = value; Refresh(); } }
    /// <summary>The image shown while the item is disabled (Glyph when none)</summary>
    public Image GlyphDisabled { get => glyphDisabled; set { glyphDisabled = value; Refresh(); } }
    public BarShortcut ItemShortcut { get; set; }
    public object Tag { get; set; }
    public int Id { get; set; }
    public string Name { get; set; }
    public AppearanceObject Appearance { get; } = new AppearanceObject();
    public Font Font => Appearance.Font;
    /// <summary>The size of the item as first shown</summary>
    public Size Size => views.Count > 0 ? views[0].Size : Size.Empty;

    public event ItemClickEventHandler ItemClick;
    internal void OnClick(BarItemLink link) => ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));

    /// <summary>Makes a tool strip item showing this item (for a menu when inMenu).</summary>
    internal ToolStripItem CreateView(BarItemLink link, bool inMenu)
    {
      var view = CreateViewCore(link, inMenu);
      view.Tag = this;
      if (link != null) link.View = view;
      view.Visible = visibility != BarItemVisibility.Never;
      views.Add(view);
      UpdateView(view);
      return view;
    }

    internal virtual ToolStripItem CreateViewCore(BarItemLink link, bool inMenu)
    {
      var view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
      view.Click += (s, e) => OnClick(link);
      return view;
    }

    internal virtual void UpdateView(ToolStripItem view)
    {
      view.Text = caption;
      view.ToolTipText = hint ?? caption;
      bool large = !(view is ToolStripMenuItem) && largeGlyph != null;
      view.Image = !enabled && glyphDisabled != null ? glyphDisabled : large ? largeGlyph : glyph;
      view.ImageScaling = large ? ToolStripItemImageScaling.None : ToolStripItemImageScaling.SizeToFit;
      view.TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
    }

    void Refresh() { foreach (var v in views) UpdateView(v); }

    /// <summary>Forgets the views among these strip items (the strip is being rebuilt).</summary>
    internal static void Forget(IEnumerable<ToolStripItem> items)
    {
      foreach (var v in items) (v.Tag as BarItem)?.views.Remove(v);
    }

    bool enabled = true;
    public bool Enabled { get => enabled; set { enabled = value; foreach (var v in views) v.Enabled = value; Refresh(); } }
    BarItemVisibility visibility;
    public BarItemVisibility Visibility { get => visibility; set { visibility = value; foreach (var v in views) v.Visible = value != BarItemVisibility.Never; } }
    public BarItemPaintStyle PaintStyle { get; set; }
    /// <summary>The bar manager that holds the item (ribbon items have none)</summary>
    public BarManager Manager { get; set; }
  }

  public class BarBaseButtonItem : BarItem { }

  /// <summary>A button; with ButtonStyle DropDown and a DropDownControl it gets an arrow that opens the menu or panel.</summary>
  public class BarButtonItem : BarBaseButtonItem
  {
    public BarButtonStyle ButtonStyle { get; set; }
    public bool DropDownEnabled { get; set; } = true;
    public object DropDownControl { get; set; }
    bool down;
    /// <summary>Pressed state of a Check-style button; DownChanged follows each change</summary>
    public bool Down
    {
      get => down;
      set
      {
        if (down == value) return;
        down = value;
        foreach (var v in views) if (v is ToolStripButton b) b.Checked = value;
        DownChanged?.Invoke(this, new ItemClickEventArgs(this, null));
      }
    }
    public event ItemClickEventHandler DownChanged;

    internal override ToolStripItem CreateViewCore(BarItemLink link, bool inMenu)
    {
      if (ButtonStyle == BarButtonStyle.Check && !inMenu)
      {
        var check = new ToolStripButton { Checked = down };
        check.Click += (s, e) => { Down = !Down; OnClick(link); };
        return check;
      }
      if (ButtonStyle != BarButtonStyle.DropDown || DropDownControl == null) return base.CreateViewCore(link, inMenu);
      ToolStripDropDownItem view;
      if (inMenu) view = new ToolStripMenuItem();
      else
      {
        var split = new SplitButton();
        split.ButtonClick += (s, e) => OnClick(link);
        view = split;
      }
      if (DropDownControl is PopupMenu menu) menu.Attach(view);
      else if (DropDownControl is PopupControlContainer panel) view.DropDownItems.Add(new ToolStripControlHost(panel) { AutoSize = false, Size = panel.Size });
      return view;
    }
  }

  /// <summary>A split button whose arrow opens its drop-down also on a lower row of the strip's overflow (Mono places that
  /// arrow at the overflow's top, where no click reaches it); an item chosen there closes the overflow too</summary>
  class SplitButton : ToolStripSplitButton
  {
    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (IsOnOverflow && e.X >= DropDownButtonBounds.X && !DropDown.Visible) ShowDropDown(); else base.OnMouseDown(e);
    }

    protected override void OnDropDownItemClicked(ToolStripItemClickedEventArgs e)
    {
      base.OnDropDownItemClicked(e);
      if (IsOnOverflow) (GetCurrentParent() as ToolStripDropDown)?.Close();
    }
  }

  /// <summary>A button that stays pressed after a click.</summary>
  public class BarCheckItem : BarBaseButtonItem
  {
    internal override ToolStripItem CreateViewCore(BarItemLink link, bool inMenu)
    {
      var view = base.CreateViewCore(link, inMenu);
      if (view is ToolStripButton b) { b.CheckOnClick = true; b.Checked = isChecked; b.CheckedChanged += (s, e) => Checked = b.Checked; }
      if (view is ToolStripMenuItem m) { m.CheckOnClick = true; m.Checked = isChecked; m.CheckedChanged += (s, e) => Checked = m.Checked; }
      return view;
    }

    bool isChecked;
    /// <summary>Raised when Checked changes</summary>
    public event ItemClickEventHandler CheckedChanged;
    public bool Checked
    {
      get => isChecked;
      set
      {
        bool changed = isChecked != value;
        isChecked = value;
        if (changed) CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
        foreach (var v in views) { if (v is ToolStripButton b) b.Checked = value; if (v is ToolStripMenuItem m) m.Checked = value; }
      }
    }
  }

  /// <summary>A group of items shown side by side: a drop-down holding its links.</summary>
  public class BarButtonGroup : BarItem
  {
    public BarButtonGroup() { ItemLinks = new BarItemLinkCollection(); }
    public BarItemLinkCollection ItemLinks { get; }

    internal override ToolStripItem CreateViewCore(BarItemLink link, bool inMenu)
    {
      var view = new ToolStripDropDownButton(Caption);
      ItemLinks.Fill(view.DropDownItems, true);
      return view;
    }
  }

  public class BarStaticItem : BarItem
  {
    public StringAlignment TextAlignment { get; set; }

    internal override ToolStripItem CreateViewCore(BarItemLink link, bool inMenu)
    {
      var view = new ToolStripLabel();
      view.Click += (s, e) => OnClick(link);
      return view;
    }
  }

  /// <summary>An editor (made from Edit) on a bar; its value is EditValue.</summary>
  public class BarEditItem : BarItem
  {
    object editValue;

    public RepositoryItem Edit { get; set; }
    public int Width { get; set; } = 100;
    public event EventHandler EditValueChanged;

    public object EditValue
    {
      get => editValue;
      set
      {
        if (Equals(editValue, value)) return;
        editValue = value;
        foreach (var host in views.OfType<ToolStripControlHost>())
          host.Control.Controls.OfType<BaseEdit>().First().LoadValue(value);
        EditValueChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    internal override ToolStripItem CreateViewCore(BarItemLink link, bool inMenu)
    {
      var editor = (Edit ?? new RepositoryItemTextEdit()).CreateEditor();
      editor.LoadValue(editValue);
      editor.EditValueChanged += (s, e) => EditValue = editor.EditValue;
      var label = new Label { Text = Caption, AutoSize = true, Dock = DockStyle.Left, TextAlign = ContentAlignment.MiddleLeft };
      editor.Dock = DockStyle.Fill;
      var panel = new Panel { Height = editor.Height, Width = Width };
      panel.Controls.Add(editor);
      panel.Controls.Add(label);
      return new ToolStripControlHost(panel) { AutoSize = false, Size = panel.Size };
    }

    internal override void UpdateView(ToolStripItem view)
    {
      view.ToolTipText = Hint ?? Caption;
      var host = (ToolStripControlHost)view;
      host.Control.Controls.OfType<Label>().First().Text = Caption;
      host.Control.MinimumSize = new Size(Width + TextRenderer.MeasureText(Caption, host.Control.Font).Width, host.Control.Height);
      host.Size = host.Control.MinimumSize;
    }
  }

  public class BarItemLink
  {
    internal BarItemLink(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
    internal static BarItemLink For(BarItem item, bool beginGroup) => item is BarButtonItem ? new BarButtonItemLink(item, beginGroup) : new BarItemLink(item, beginGroup);
    public BarItem Item { get; }
    public bool BeginGroup { get; set; }
    internal ToolStripItem View;
    /// <summary>Where the link is shown, in the coordinates of its form</summary>
    public Rectangle Bounds
    {
      get
      {
        var owner = View?.Owner;
        var form = owner?.FindForm();
        if (owner == null || form == null) return Rectangle.Empty;
        return new Rectangle(form.PointToClient(owner.PointToScreen(View.Bounds.Location)), View.Bounds.Size);
      }
    }
    /// <summary>A point given in the coordinates of the link's form, on the screen</summary>
    public Point LinkPointToScreen(Point p) => View?.Owner?.FindForm()?.PointToScreen(p) ?? p;
  }

  public class BarButtonItemLink : BarItemLink
  {
    internal BarButtonItemLink(BarItem item, bool beginGroup) : base(item, beginGroup) { }
  }

  public class BarItemLinkCollection : OwnedCollection<BarItemLink>
  {
    public BarItemLink Add(BarItem item) { var link = BarItemLink.For(item, false); Add(link); return link; }
    public BarItemLink Insert(int index, BarItem item) { var link = BarItemLink.For(item, false); Insert(index, link); return link; }

    /// <summary>Puts one view per link into the strip items, a separator before each group start.</summary>
    internal void Fill(ToolStripItemCollection target, bool inMenu)
    {
      foreach (var link in this)
      {
        if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
        target.Add(link.Item.CreateView(link, inMenu));
      }
    }

    public BarItemLink Add(BarItem item, bool beginGroup) { var link = BarItemLink.For(item, beginGroup); Add(link); return link; }
    public BarItemLink Add(BarItem item, bool beginGroup, string keyTip, string dropDownKeyTip, bool userDefine) => Add(item, beginGroup);
    public void AddRange(BarItem[] items) { foreach (var item in items) Add(item); }
  }

  public class BarItems : Collection<BarItem> { }

  /// <summary>A menu of bar items, shown as the drop-down of the buttons it is attached to.</summary>
  public class PopupMenu : Component
  {
    readonly List<ToolStripDropDownItem> owners = new List<ToolStripDropDownItem>();

    public PopupMenu() { ItemLinks = new BarItemLinkCollection { Changed = Refill }; }
    public BarItemLinkCollection ItemLinks { get; }
    public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
    /// <summary>Raised before the items are shown (the owner's drop-down opens, ShowPopup)</summary>
    public event CancelEventHandler BeforePopup;
    /// <summary>Shows the menu's items as a context menu at a screen point</summary>
    public void ShowPopup(BarManager manager, Point screenPoint)
    {
      BeforePopup?.Invoke(this, new CancelEventArgs());
      var menu = new ContextMenuStrip();
      ItemLinks.Fill(menu.Items, true);
      menu.Closed += (s, e) => BarItem.Forget(menu.Items.Cast<ToolStripItem>());
      menu.Show(screenPoint);
    }
    public void BeginInit() { }
    public void EndInit() { }

    internal void Attach(ToolStripDropDownItem owner)
    {
      owners.Add(owner);
      Fill(owner);
      owner.DropDownOpening += (s, e) => BeforePopup?.Invoke(this, new CancelEventArgs());
    }

    void Refill() { foreach (var o in owners) Fill(o); }

    void Fill(ToolStripDropDownItem owner)
    {
      BarItem.Forget(owner.DropDownItems.Cast<ToolStripItem>());
      owner.DropDownItems.Clear();
      ItemLinks.Fill(owner.DropDownItems, true);
    }
  }

  /// <summary>A panel shown as a button's drop-down.</summary>
  public class PopupControlContainer : Panel
  {
    public PopupControlContainer() { BorderStyle = BorderStyle.FixedSingle; }
    public void HidePopup() { (Parent as ToolStripDropDown)?.Close(); }
  }

  public class BarOptions
  {
    public bool AllowQuickCustomization { get; set; } = true;
    public bool DrawDragBorder { get; set; } = true;
    public bool UseWholeRow { get; set; }
  }

  public class LinkPersistInfo
  {
    public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
    public BarItem Item { get; }
    public bool BeginGroup { get; }
  }

  public class LinksInfo : OwnedCollection<LinkPersistInfo> { }

  /// <summary>A bar: a ToolStrip docked on the manager's form at DockStyle.</summary>
  public class Bar : Component
  {
    readonly BarManager manager;
    internal readonly ToolStrip strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
    bool visible = true;
    BarDockStyle dockStyle = BarDockStyle.Top;

    public Bar(BarManager manager)
    {
      this.manager = manager;
      manager.bars.Add(this);
      LinksPersistInfo = new LinksInfo { Changed = Rebuild };
    }

    public string BarName { get; set; }
    public string Text { get => strip.Text; set => strip.Text = value; }
    public BarCanDockStyle CanDockStyle { get; set; }
    public int DockCol { get; set; }
    public int DockRow { get; set; }
    public BarDockStyle DockStyle { get => dockStyle; set { dockStyle = value; Attach(); } }
    public BarOptions OptionsBar { get; } = new BarOptions();
    public bool Visible { get => visible; set { visible = value; Attach(); } }
    public LinksInfo LinksPersistInfo { get; }

    void Rebuild()
    {
      BarItem.Forget(strip.Items.Cast<ToolStripItem>());
      strip.Items.Clear();
      var links = new BarItemLinkCollection();
      foreach (var info in LinksPersistInfo) links.Add(new BarItemLink(info.Item, info.BeginGroup));
      links.Fill(strip.Items, false);
    }

    internal void Attach()
    {
      strip.Dock = dockStyle == BarDockStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom : System.Windows.Forms.DockStyle.Top;
      strip.Visible = visible;
      if (manager.Form != null && strip.Parent != manager.Form) manager.Form.Controls.Add(strip);
    }
  }

  public class BarDockControl : Control { }

  /// <summary>Owns bars and items; the bars show on Form.</summary>
  public class BarManager : Component, ISupportInitialize
  {
    internal readonly List<Bar> bars = new List<Bar>();
    Control form;

    public BarManager() { }
    public BarManager(IContainer container) { container.Add(this); }

    public BarItems Items { get; } = new BarItems();
    public Collection<RepositoryItem> RepositoryItems { get; } = new Collection<RepositoryItem>();
    public Collection<BarDockControl> DockControls { get; } = new Collection<BarDockControl>();
    public int MaxItemId { get; set; }
    public Bar StatusBar { get; set; }
    public Bar MainMenu { get; set; }
    public Control Form { get => form; set { form = value; foreach (var b in bars) b.Attach(); } }

    public void BeginInit() { }
    public void EndInit() { foreach (var b in bars) b.Attach(); }
  }
}

namespace DevExpress.XtraBars.Ribbon
{
  /// <summary>
  /// The ribbon: a control docked at the top, one tab per page; each tab holds a ToolStrip listing the page's groups
  /// (caption, then the items of the group); PageHeaderItemLinks sit on a strip above the tabs.
  /// </summary>
  public class RibbonControl : Panel
  {
    internal readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
    readonly ToolStrip header = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Visible = false };

    public RibbonControl()
    {
      Dock = DockStyle.Top;
      Height = 96;
      Controls.Add(tabs);
      Controls.Add(header);
      Pages = new RibbonPageCollection(this);
      PageHeaderItemLinks = new BarItemLinkCollection { Changed = RebuildHeader };
      Toolbar = new RibbonQuickAccessToolbar(new BarItemLinkCollection { Changed = RebuildHeader });
      tabs.SelectedIndexChanged += (s, e) => SelectedPageChanged?.Invoke(this, EventArgs.Empty);
    }

    public RibbonPageCollection Pages { get; }
    public BarItems Items { get; } = new BarItems();
    public BarItemLinkCollection PageHeaderItemLinks { get; }
    /// <summary>The quick access toolbar: its links sit at the left of the strip above the tabs</summary>
    public RibbonQuickAccessToolbar Toolbar { get; }
    public event EventHandler SelectedPageChanged;

    public RibbonPage SelectedPage
    {
      get => Pages.FirstOrDefault(p => p.tab == tabs.SelectedTab);
      set { if (value != null && Pages.Contains(value)) tabs.SelectedTab = value.tab; }
    }

    void RebuildHeader()
    {
      BarItem.Forget(header.Items.Cast<ToolStripItem>());
      header.Items.Clear();
      Toolbar?.ItemLinks.Fill(header.Items, false);
      int left = header.Items.Count;
      PageHeaderItemLinks.Fill(header.Items, false);
      for (int i = left; i < header.Items.Count; i++) header.Items[i].Alignment = ToolStripItemAlignment.Right;
      header.Visible = header.Items.Count > 0;
    }
  }

  public class RibbonQuickAccessToolbar
  {
    internal RibbonQuickAccessToolbar(BarItemLinkCollection links) { ItemLinks = links; }
    public BarItemLinkCollection ItemLinks { get; }
  }

  public class RibbonPageCollection : Collection<RibbonPage>
  {
    readonly RibbonControl ribbon;
    internal RibbonPageCollection(RibbonControl ribbon) { this.ribbon = ribbon; }

    public RibbonPage GetPageByText(string text) => this.FirstOrDefault(p => p.Text == text);

    protected override void InsertItem(int index, RibbonPage page)
    {
      base.InsertItem(index, page);
      page.Ribbon = ribbon;
      ribbon.tabs.TabPages.Insert(index, page.tab);
    }

    protected override void RemoveItem(int index)
    {
      var page = this[index];
      base.RemoveItem(index);
      page.Ribbon = null;
      ribbon.tabs.TabPages.Remove(page.tab);
    }
  }

  public class RibbonPage : Component
  {
    internal readonly TabPage tab = new TabPage();
    readonly ToolStrip strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, ImageScalingSize = new Size(32, 32) };

    public RibbonPage() { tab.Controls.Add(strip); Groups = new RibbonPageGroupCollection(this); }
    public RibbonPage(string text) : this() { Text = text; }

    public string Text { get => tab.Text; set => tab.Text = value; }
    public string Name { get => tab.Name; set => tab.Name = value; }
    public object Tag { get; set; }
    public RibbonControl Ribbon { get; internal set; }
    public RibbonPageGroupCollection Groups { get; }

    internal void Rebuild()
    {
      BarItem.Forget(strip.Items.Cast<ToolStripItem>());
      strip.Items.Clear();
      foreach (var group in Groups.Where(g => g.Visible))
      {
        if (strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
        strip.Items.Add(new ToolStripLabel(group.Text) { ForeColor = SystemColors.GrayText });
        group.ItemLinks.Fill(strip.Items, false);
      }
    }
  }

  public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
  {
    readonly RibbonPage page;
    internal RibbonPageGroupCollection(RibbonPage page) { this.page = page; }

    public RibbonPageGroup GetGroupByText(string text) => this.FirstOrDefault(g => g.Text == text);
    public RibbonPageGroup this[string name] => this.FirstOrDefault(g => g.Name == name);

    protected override void InsertItem(int index, RibbonPageGroup group) { base.InsertItem(index, group); group.Page = page; page.Rebuild(); }
    protected override void RemoveItem(int index) { this[index].Page = null; base.RemoveItem(index); page.Rebuild(); }
  }

  public class RibbonPageGroup : Component
  {
    string text = "";

    public RibbonPageGroup() { ItemLinks = new BarItemLinkCollection { Changed = () => Page?.Rebuild() }; }
    public RibbonPageGroup(string text) : this() { this.text = text; }

    public string Text { get => text; set { text = value; Page?.Rebuild(); } }
    public string Name { get; set; }
    public bool ShowCaptionButton { get; set; } = true;
    bool visible = true;
    /// <summary>A hidden group is left off its page</summary>
    public bool Visible { get => visible; set { visible = value; Page?.Rebuild(); } }
    public BarItemLinkCollection ItemLinks { get; }
    public RibbonPage Page { get; internal set; }
    public RibbonControl Ribbon => Page?.Ribbon;
  }
}
