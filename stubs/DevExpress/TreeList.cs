// Stand-in for DevExpress XtraTreeList: a TreeView whose nodes carry one value per column, drawn side by side
// (the first column after the tree indent); a click on an editable cell opens the repository item's editor over it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
  public class TreeListAppearanceCollection
  {
    public AppearanceObject FixedLine { get; } = new AppearanceObject();
    public AppearanceObject FocusedRow { get; } = new AppearanceObject();
    public AppearanceObject SelectedRow { get; } = new AppearanceObject();
    public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
    public AppearanceObject FocusedCell { get; } = new AppearanceObject();
    public AppearanceObject HorzLine { get; } = new AppearanceObject();
    public AppearanceObject VertLine { get; } = new AppearanceObject();
  }

  public class TreeListOptionsView
  {
    readonly TreeList tree;
    internal TreeListOptionsView(TreeList tree) { this.tree = tree; }
    public bool ShowIndicator { get; set; } = true;
    public bool ShowRoot { get => tree.ShowRootLines; set => tree.ShowRootLines = value; }
    public bool ShowColumns { get; set; } = true;
    public bool ShowHorzLines { get; set; } = true;
    public bool ShowVertLines { get; set; } = true;
    public bool ShowCheckBoxes { get => tree.CheckBoxes; set => tree.CheckBoxes = value; }
    public bool ShowPreview { get; set; }
    public bool ShowIndentAsRowStyle { get; set; }
    public bool AutoWidth { get; set; } = true;
  }

  public class TreeListOptionsSelection
  {
    public bool MultiSelect { get; set; }
    public bool InvertSelection { get; set; }
    public bool UseIndicatorForSelection { get; set; }
  }

  public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);
  public class GetCustomNodeCellEditEventArgs : EventArgs
  {
    public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column, RepositoryItem item) { Node = node; Column = column; RepositoryItem = item; }
    public TreeListNode Node { get; }
    public TreeListColumn Column { get; }
    public RepositoryItem RepositoryItem { get; set; }
  }

  public class DropInfo { public bool Valid { get; set; } = true; }

  public delegate void DragObjectOverEventHandler(object sender, DragObjectOverEventArgs e);
  public class DragObjectOverEventArgs : EventArgs
  {
    public object DragObject { get; set; }
    public DropInfo DropInfo { get; } = new DropInfo();
  }

  public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

  public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
  public class PopupMenuShowingEventArgs : EventArgs
  {
    public PopupMenuShowingEventArgs(Point point) { Point = point; }
    public Point Point { get; }
    public bool Allow { get; set; } = true;
    public DevExpress.Utils.Menu.DXPopupMenu Menu { get; } = new DevExpress.Utils.Menu.DXPopupMenu();
  }

  public class TreeListHitInfo
  {
    public TreeListNode Node { get; internal set; }
    public TreeListColumn Column { get; internal set; }
  }

  public class TreeList : TreeView, ISupportInitialize
  {
    readonly HashSet<TreeListNode> selection = new HashSet<TreeListNode>();
    TreeListNode editNode;
    TreeListColumn editColumn;
    bool posting;

    public TreeList()
    {
      DrawMode = TreeViewDrawMode.OwnerDrawText;
      HideSelection = false;
      FullRowSelect = true;
      ItemHeight = 22;
      Columns = new TreeListColumnCollection(this);
      Nodes = new TreeListNodes(this, null);
      OptionsView = new TreeListOptionsView(this);
    }

    public new TreeListNodes Nodes { get; }
    internal TreeNodeCollection BaseNodes => base.Nodes;
    public TreeListColumnCollection Columns { get; }
    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
    public TreeListOptionsView OptionsView { get; }
    public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
    public int FixedLineWidth { get; set; }
    public int MinWidth { get; set; }
    public int TreeLevelWidth { get => Indent; set => Indent = value; }
    /// <summary>The selected node; once the window is closed (TreeView drops its selection), the last focused node still in the tree.</summary>
    public TreeListNode FocusedNode { get => SelectedNode as TreeListNode ?? (!IsHandleCreated && focusedNode?.TreeView == this ? focusedNode : null); set => SelectedNode = value; }
    public void SetFocusedNode(TreeListNode node) => FocusedNode = node;
    TreeListColumn focusedColumn;
    public TreeListColumn FocusedColumn
    {
      get => focusedColumn;
      set { var old = focusedColumn; focusedColumn = value; if (old != value) FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(value, old)); }
    }
    public event FocusedColumnChangedEventHandler FocusedColumnChanged;
    /// <summary>A node was expanded or collapsed</summary>
    public new event NodeEventHandler AfterExpand;
    public new event NodeEventHandler AfterCollapse;
    protected override void OnAfterExpand(TreeViewEventArgs e) { base.OnAfterExpand(e); if (e.Node is TreeListNode n) AfterExpand?.Invoke(this, new NodeEventArgs(n)); }
    protected override void OnAfterCollapse(TreeViewEventArgs e) { base.OnAfterCollapse(e); if (e.Node is TreeListNode n) AfterCollapse?.Invoke(this, new NodeEventArgs(n)); }
    /// <summary>Checks the value of the open editor before it is written; an invalid value stays in the editor</summary>
    public event DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler ValidatingEditor;
    /// <summary>Asked before another node takes the focus; a handler may refuse it</summary>
    public event BeforeFocusNodeEventHandler BeforeFocusNode;
    /// <summary>Asked before the user checks or unchecks a node; a handler may refuse it</summary>
    public event CheckNodeEventHandler BeforeCheckNode;
    /// <summary>Lets handlers replace the value shown in a cell</summary>
    public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;

    protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
    {
      var args = new BeforeFocusNodeEventArgs(SelectedNode as TreeListNode, e.Node as TreeListNode);
      BeforeFocusNode?.Invoke(this, args);
      e.Cancel = !args.CanFocus;
      base.OnBeforeSelect(e);
    }

    protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
    {
      if (e.Action != TreeViewAction.Unknown && e.Node is TreeListNode node)
      {
        var args = new CheckNodeEventArgs(node, node.Checked ? CheckState.Checked : CheckState.Unchecked);
        BeforeCheckNode?.Invoke(this, args);
        e.Cancel = !args.CanCheck;
      }
      base.OnBeforeCheck(e);
    }
    public BaseEdit ActiveEditor { get; private set; }

    public event EventHandler ShownEditor;
    public event CancelEventHandler ShowingEditor;
    int nextId;
    object dataSource;

    /// <summary>A list: one root node per item, the column values read from the item's properties (FieldName).</summary>
    public object DataSource
    {
      get => dataSource;
      set
      {
        dataSource = value;
        Nodes.Clear();
        if (value is System.Collections.IEnumerable list)
          foreach (var item in list)
            AppendNode(Columns.Select(c => item.GetType().GetProperty(c.FieldName ?? "")?.GetValue(item)).ToArray(), null);
      }
    }
    public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
    public event GetCustomNodeCellEditEventHandler CustomNodeCellEditForEditing;
    public event DragObjectOverEventHandler DragObjectOver;
    public event PopupMenuShowingEventHandler PopupMenuShowing;

    public void BeginInit() { }
    public void EndInit() { }
    public ShowButtonModeEnum ShowButtonMode { get; set; }
    public string KeyFieldName { get; set; } = "";
    public string ParentFieldName { get; set; } = "";
    public void CheckAll() { foreach (var n in Nodes) n.CheckAll(); }

    /// <summary>Adds a node; nodeData is an array with one value per column (by column index).</summary>
    public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
    {
      var node = new TreeListNode(nodeData as object[] ?? new[] { nodeData }) { Id = nextId++, TreeList = this, ParentNode = parentNode };
      (parentNode?.Nodes ?? Nodes).Append(node);
      node.RefreshText();
      return node;
    }

    /// <summary>Appends under the node of that Id (-1: at the root)</summary>
    public TreeListNode AppendNode(object nodeData, int parentNodeId) => AppendNode(nodeData, parentNodeId < 0 ? null : LocateNode(n => n.Id == parentNodeId));
    public TreeListNode AppendNode(object nodeData, int parentNodeId, int imageIndex, int selectImageIndex, int stateImageIndex) => AppendNode(nodeData, parentNodeId);

    /// <summary>Moves the node to that place among its siblings.</summary>
    public void SetNodeIndex(TreeListNode node, int index) => (node.ParentNode?.Nodes ?? Nodes).Move(node, index);

    /// <summary>The first node (depth first) that the predicate accepts, or null.</summary>
    public TreeListNode LocateNode(Predicate<TreeListNode> match) => Locate(Nodes, match);
    static TreeListNode Locate(TreeListNodes nodes, Predicate<TreeListNode> match)
    {
      foreach (var n in nodes)
      {
        if (match(n)) return n;
        var found = Locate(n.Nodes, match);
        if (found != null) return found;
      }
      return null;
    }

    internal IEnumerable<TreeListColumn> VisibleColumns => Columns.Where(c => c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex);

    internal bool IsSelected(TreeListNode node) => selection.Contains(node) || SelectedNode == node;

    internal void Select(TreeListNode node, bool selected)
    {
      if (selected) selection.Add(node); else selection.Remove(node);
      Invalidate();
    }

    /// <summary>The text shown for a cell: CustomNodeCellEdit may name the repository item that formats it.</summary>
    internal string CellText(TreeListNode node, TreeListColumn column)
    {
      var value = node.GetValue(column);
      if (GetNodeDisplayValue != null)
      {
        var shown = new GetNodeDisplayValueEventArgs(node, column, value);
        GetNodeDisplayValue(this, shown);
        value = shown.Value;
      }
      var e = new GetCustomNodeCellEditEventArgs(node, column, column.ColumnEdit);
      CustomNodeCellEdit?.Invoke(this, e);
      var draw = new CustomDrawNodeCellEventArgs(node, column, value, e.RepositoryItem != null ? e.RepositoryItem.GetDisplayText(null, value) : Convert.ToString(value));
      CustomDrawNodeCell?.Invoke(this, draw);
      return draw.CellText;
    }

    /// <summary>Left edges of the visible columns; the first starts where the node's text starts. With AutoWidth the
    /// columns share the tree's width in the ratio of their widths.</summary>
    IEnumerable<(TreeListColumn column, Rectangle bounds)> Cells(TreeListNode node)
    {
      int x = 0, total = VisibleColumns.Sum(c => c.Width);
      foreach (var c in VisibleColumns)
      {
        int left = x == 0 ? node.Bounds.X : x;
        x += OptionsView.AutoWidth && total > 0 ? c.Width * ClientSize.Width / total : c.Width;
        yield return (c, new Rectangle(left, node.Bounds.Y, Math.Max(x - left, 0), node.Bounds.Height));
      }
    }

    protected override void OnDrawNode(DrawTreeNodeEventArgs e)
    {
      var node = e.Node as TreeListNode;
      if (node == null || Columns.Count == 0 || e.Bounds.IsEmpty) { e.DrawDefault = true; base.OnDrawNode(e); return; }
      bool selected = IsSelected(node);
      var row = Appearance.FocusedRow;
      var back = selected ? (row.Options.UseBackColor ? row.BackColor : SystemColors.Highlight) : BackColor;
      var fore = selected ? (row.Options.UseForeColor ? row.ForeColor : SystemColors.HighlightText) : ForeColor;
      using (var brush = new SolidBrush(back))
        e.Graphics.FillRectangle(brush, new Rectangle(e.Bounds.X, e.Bounds.Y, ClientSize.Width - e.Bounds.X, e.Bounds.Height));
      foreach (var (column, bounds) in Cells(node))
      {
        var style = new GetCustomNodeCellStyleEventArgs(node, column, Font);
        NodeCellStyle?.Invoke(this, style);
        TextRenderer.DrawText(e.Graphics, CellText(node, column), style.Appearance.Font, bounds, fore,
          TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
      }
      base.OnDrawNode(e);
    }

    TreeListNode NodeAtY(int y)
    {
      for (var n = TopNode; n != null; n = n.NextVisibleNode)
        if (n.Bounds.Top <= y && y < n.Bounds.Bottom) return n as TreeListNode;
      return null;
    }

    public TreeListHitInfo CalcHitInfo(Point pt)
    {
      var node = NodeAtY(pt.Y);
      return new TreeListHitInfo { Node = node, Column = node == null ? null : Cells(node).FirstOrDefault(c => c.bounds.Left <= pt.X && pt.X < c.bounds.Right).column };
    }

    protected override void OnAfterSelect(TreeViewEventArgs e)
    {
      if (!OptionsSelection.MultiSelect || (ModifierKeys & Keys.Control) == 0) selection.Clear();
      if (e.Node is TreeListNode node) selection.Add(node);
      Invalidate();
      base.OnAfterSelect(e);
      FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(focusedNode, e.Node as TreeListNode));
      if (e.Node is TreeListNode focused) AfterFocusNode?.Invoke(this, new NodeEventArgs(focused));
      focusedNode = e.Node as TreeListNode;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      var hit = CalcHitInfo(e.Location);
      if (e.Button == MouseButtons.Right && PopupMenuShowing != null)
      {
        // меню по правой кнопке: пункты добавляет обработчик
        var args = new PopupMenuShowingEventArgs(e.Location);
        PopupMenuShowing(this, args);
        if (args.Allow && args.Menu.Items.Count > 0)
        {
          var menu = new ContextMenuStrip();
          foreach (var item in args.Menu.Items) menu.Items.Add(item.Caption, null, (s, a) => item.RaiseClick());
          menu.Show(this, e.Location);
        }
      }
      if (hit.Node == null || e.Button != MouseButtons.Left) return;
      if (OptionsSelection.MultiSelect && (ModifierKeys & Keys.Control) != 0 && hit.Node == SelectedNode)
        Select(hit.Node, !selection.Contains(hit.Node));
      SelectedNode = hit.Node;
      if (hit.Column != null) FocusedColumn = hit.Column;
      // after the TreeView has taken the focus for this click
      if (hit.Column != null && e.X >= hit.Node.Bounds.X) BeginInvoke((Action)(() => ShowEditor(hit.Node, hit.Column)));
    }

    /// <summary>Opens the editor of the focused cell.</summary>
    public void ShowEditor() { if (FocusedNode != null && FocusedColumn != null) ShowEditor(FocusedNode, FocusedColumn); }

    /// <summary>Opens the editor of the cell (CustomNodeCellEdit, then CustomNodeCellEditForEditing pick it) over the cell.</summary>
    void ShowEditor(TreeListNode node, TreeListColumn column)
    {
      EndEdit(ActiveEditor, true);
      if (!OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly) return;
      var showing = new CancelEventArgs();
      ShowingEditor?.Invoke(this, showing);
      if (showing.Cancel) return;
      var e = new GetCustomNodeCellEditEventArgs(node, column, column.ColumnEdit ?? new RepositoryItemTextEdit());
      CustomNodeCellEdit?.Invoke(this, e);
      CustomNodeCellEditForEditing?.Invoke(this, e);
      if (e.RepositoryItem == null || e.RepositoryItem.ReadOnly) return;
      var editor = e.RepositoryItem.CreateEditor();
      editor.Bind(e.RepositoryItem);
      editNode = node;
      editColumn = column;
      editor.Bounds = Cells(node).First(c => c.column == column).bounds;
      Controls.Add(editor);
      editor.LoadValue(node.GetValue(column));
      ActiveEditor = editor;
      editor.Focus();
      editor.Leave += (s, a) => EndEdit(editor, true);
      editor.KeyDown += (s, a) =>
      {
        if (a.KeyCode != Keys.Enter && a.KeyCode != Keys.Escape) return;
        EndEdit(editor, a.KeyCode == Keys.Enter);
        Focus();
      };
      ShownEditor?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Writes the open editor's value into its cell.</summary>
    public void PostEditor()
    {
      if (ActiveEditor == null || posting) return;
      posting = true;
      try
      {
        ActiveEditor.DoValidate();
        var check = new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs(ActiveEditor.EditValue);
        ValidatingEditor?.Invoke(this, check);
        if (!check.Valid) return;
        editNode.SetValue(editColumn, check.Value);
        CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(editNode, editColumn, ActiveEditor.EditValue));
      }
      finally { posting = false; }
    }

    /// <summary>Closes the editor (posting its value first when post); it is removed once its own events are done.</summary>
    void EndEdit(BaseEdit editor, bool post)
    {
      if (editor == null || ActiveEditor != editor) return;
      if (post) PostEditor();
      ActiveEditor = null;
      BeginInvoke((Action)(() => { Controls.Remove(editor); editor.Dispose(); }));
    }

    internal void Removed(TreeListNode node)
    {
      selection.Remove(node);
      if (editNode == node) EndEdit(ActiveEditor, false);
    }

    public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
    public TreeListViewInfo ViewInfo => new TreeListViewInfo(this);

    /// <summary>Raised when the user (not the code) checks or unchecks a node.</summary>
    public event NodeEventHandler AfterCheckNode;

    protected override void OnAfterCheck(TreeViewEventArgs e)
    {
      base.OnAfterCheck(e);
      if (e.Action != TreeViewAction.Unknown && e.Node is TreeListNode node) AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
    }
    public new XtraEditors.Controls.BorderStyles BorderStyle
    {
      get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? XtraEditors.Controls.BorderStyles.NoBorder : XtraEditors.Controls.BorderStyles.Default;
      set => base.BorderStyle = value == XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
    }
    public Rectangle CustomizationFormBounds { get; set; }
    /// <summary>A cell's value was changed in its editor</summary>
    public event CellValueChangedEventHandler CellValueChanged;
    /// <summary>Lets handlers replace the text shown in a cell</summary>
    public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
    /// <summary>Lets handlers set a cell's appearance (its font) before it is drawn</summary>
    public event GetCustomNodeCellStyleEventHandler NodeCellStyle;

    TreeListNode focusedNode;
    public event FocusedNodeChangedEventHandler FocusedNodeChanged;
    public event NodeEventHandler AfterFocusNode;
    public event CustomDrawNodeCheckBoxEventHandler CustomDrawNodeCheckBox;
    public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

    /// <summary>Asks FilterNode which nodes to show (when EnableFiltering); a hidden node leaves the tree with its children.</summary>
    public event FilterNodeEventHandler FilterNode;

    public void FilterNodes()
    {
      if (OptionsBehavior.EnableFiltering) Filter(Nodes);
      Invalidate();
    }

    void Filter(TreeListNodes nodes)
    {
      foreach (var node in nodes)
      {
        Filter(node.Nodes);
        var e = new FilterNodeEventArgs(node);
        FilterNode?.Invoke(this, e);
        if (!e.Handled) node.Visible = true;
      }
    }
  }

  public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);
  public class FocusedColumnChangedEventArgs : EventArgs
  {
    public FocusedColumnChangedEventArgs(TreeListColumn column, TreeListColumn oldColumn) { Column = column; OldColumn = oldColumn; }
    public TreeListColumn Column { get; }
    public TreeListColumn OldColumn { get; }
  }

  public delegate void BeforeFocusNodeEventHandler(object sender, BeforeFocusNodeEventArgs e);
  public class BeforeFocusNodeEventArgs : NodeEventArgs
  {
    public BeforeFocusNodeEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
    public TreeListNode OldNode { get; }
    public bool CanFocus { get; set; } = true;
  }

  public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);
  public class CheckNodeEventArgs : NodeEventArgs
  {
    public CheckNodeEventArgs(TreeListNode node, CheckState state) : base(node) { PrevState = state; State = state == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked; }
    public CheckState PrevState { get; }
    public CheckState State { get; set; }
    public bool CanCheck { get; set; } = true;
  }

  public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);
  public class GetNodeDisplayValueEventArgs : NodeEventArgs
  {
    public GetNodeDisplayValueEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
    public TreeListColumn Column { get; }
    public object Value { get; set; }
  }

  public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
  public class FocusedNodeChangedEventArgs : NodeEventArgs
  {
    public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
    public TreeListNode OldNode { get; }
  }

  public delegate void CustomDrawNodeCheckBoxEventHandler(object sender, CustomDrawNodeCheckBoxEventArgs e);

  public delegate void FilterNodeEventHandler(object sender, FilterNodeEventArgs e);
  public class FilterNodeEventArgs : NodeEventArgs
  {
    public FilterNodeEventArgs(TreeListNode node) : base(node) { }
    public bool Handled { get; set; }
  }

  public class TreeListOptionsBehavior
  {
    public bool Editable { get; set; } = true;
    public bool PopulateServiceColumns { get; set; }
    public bool EnableFiltering { get; set; }
  }

  public delegate void NodeEventHandler(object sender, NodeEventArgs e);
  public class NodeEventArgs : EventArgs
  {
    public NodeEventArgs(TreeListNode node) { Node = node; }
    public TreeListNode Node { get; }
  }

  public class CustomDrawNodeCheckBoxEventArgs : EventArgs
  {
    public TreeListNode Node { get; set; }
    public Rectangle Bounds { get; set; }
    public Graphics Graphics { get; set; }
    public bool Handled { get; set; }
  }

  public class TreeListViewInfo
  {
    internal TreeListViewInfo(TreeList tree) { RC = new TreeListResourceCache { LevelWidth = tree.Indent, TreeLineBrush = SystemBrushes.ControlDark }; }
    public TreeListResourceCache RC { get; }
  }

  public class TreeListResourceCache
  {
    public int LevelWidth { get; set; }
    public Brush TreeLineBrush { get; set; }
  }
}

namespace DevExpress.XtraTreeList.Columns
{
  public class TreeListOptionsColumn
  {
    public bool AllowEdit { get; set; } = true;
    public bool ReadOnly { get; set; }
    public bool FixedWidth { get; set; }
    public bool AllowMove { get; set; } = true;
    public bool AllowSize { get; set; } = true;
    public bool AllowSort { get; set; } = true;
  }

  public class TreeListColumn
  {
    int visibleIndex = -1;

    public TreeList TreeList { get; internal set; }
    public string Caption { get; set; } = "";
    public string FieldName { get; set; } = "";
    public string Name { get; set; } = "";
    public int MinWidth { get; set; }
    public int MaxWidth { get; set; }
    public int Width { get; set; } = 75;
    public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
    /// <summary>Visible indexes stay contiguous: a column set past the visible ones becomes the last of them.</summary>
    public int VisibleIndex { get => visibleIndex; set { visibleIndex = value < 0 || TreeList == null ? value : Math.Min(value, TreeList.Columns.Count(c => c != this && c.Visible)); TreeList?.Invalidate(); } }

    public bool Visible
    {
      get => visibleIndex >= 0;
      set
      {
        if (value == Visible) return;
        VisibleIndex = value ? (TreeList?.Columns.Count(c => c.Visible) ?? 0) : -1;
      }
    }

    public int AbsoluteIndex => TreeList?.Columns.IndexOf(this) ?? -1;
    public DevExpress.Utils.AppearanceObject AppearanceCell { get; } = new DevExpress.Utils.AppearanceObject();
    public DevExpress.Utils.AppearanceObject AppearanceHeader { get; } = new DevExpress.Utils.AppearanceObject();
    public object Tag { get; set; }
    public RepositoryItem ColumnEdit { get; set; }
    public System.Windows.Forms.SortOrder SortOrder { get; set; }
  }

  public class TreeListColumnCollection : Collection<TreeListColumn>
  {
    readonly TreeList tree;
    internal TreeListColumnCollection(TreeList tree) { this.tree = tree; }

    public TreeListColumn Add() { var column = new TreeListColumn(); Add(column); return column; }
    public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }

    protected override void InsertItem(int index, TreeListColumn column)
    {
      base.InsertItem(index, column);
      column.TreeList = tree;
      tree.Invalidate();
    }
  }
}

namespace DevExpress.XtraTreeList.Nodes
{
  /// <summary>A node holding one value per column.</summary>
  public class TreeListNode : TreeNode
  {
    object[] values;

    internal TreeListNode(object[] values) { this.values = values; Nodes = new TreeListNodes(null, this); }

    public new TreeListNodes Nodes { get; }
    internal TreeNodeCollection BaseNodes => base.Nodes;
    /// <summary>The tree and the parent of the node, also while it is hidden (out of the TreeView)</summary>
    public TreeList TreeList { get; internal set; }
    public bool Expanded { get => IsExpanded; set { if (value) Expand(); else Collapse(); } }
    public bool Selected { get => TreeList != null && TreeList.IsSelected(this); set => TreeList?.Select(this, value); }
    public TreeListNode ParentNode { get; internal set; }
    public new int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
    /// <summary>Expands the node and all below it, hidden ones too</summary>
    public new void ExpandAll() { Expanded = true; foreach (var n in Nodes) n.ExpandAll(); }
    public TreeListNode RootNode => ParentNode?.RootNode ?? this;
    public int Id { get; internal set; }
    /// <summary>Checked or not; Indeterminate shows as checked (a TreeView box has two states)</summary>
    public CheckState CheckState
    {
      get => indeterminate ? CheckState.Indeterminate : Checked ? CheckState.Checked : CheckState.Unchecked;
      set { indeterminate = value == CheckState.Indeterminate; Checked = value != CheckState.Unchecked; }
    }
    bool indeterminate;
    public void CheckAll() { Checked = true; foreach (var n in Nodes) n.CheckAll(); }
    public void UncheckAll() { Checked = false; foreach (var n in Nodes) n.UncheckAll(); }

    int Index(object columnId)
    {
      switch (columnId)
      {
        case int i: return i;
        case TreeListColumn c: return c.AbsoluteIndex;
        case string name: return TreeList?.Columns.ToList().FindIndex(c => c.FieldName == name) ?? -1;
        default: return -1;
      }
    }

    /// <summary>The value of a column given by index, column or field name.</summary>
    public object GetValue(object columnId)
    {
      int i = Index(columnId);
      return i >= 0 && i < values.Length ? values[i] : null;
    }

    public void SetValue(object columnId, object value)
    {
      int i = Index(columnId);
      if (i < 0) return;
      if (i >= values.Length) Array.Resize(ref values, i + 1);
      values[i] = value;
      RefreshText();
      TreeList?.Invalidate();
    }

    internal void RefreshText()
    {
      var tree = TreeList;
      Text = tree == null || tree.Columns.Count == 0 ? Convert.ToString(GetValue(0))
        : string.Join("   ", tree.VisibleColumns.Select(c => tree.CellText(this, c)));
    }

    public bool HasChildren => Nodes.Count > 0;
    bool visible = true;
    /// <summary>A hidden node stays in its Nodes collection but is taken out of the TreeView with its children (put back at its place when shown)</summary>
    public bool Visible { get => visible; set { if (value == visible) return; visible = value; (ParentNode?.Nodes ?? TreeList.Nodes).Show(this); } }
    public string GetDisplayText(object columnId)
    {
      var tree = TreeList;
      var column = columnId as TreeListColumn ?? (columnId is int i && tree != null && i < tree.Columns.Count ? tree.Columns[i] : null);
      return tree != null && column != null ? tree.CellText(this, column) : Convert.ToString(GetValue(columnId));
    }
  }

  public class TreeListNodes : IEnumerable<TreeListNode>
  {
    readonly TreeList tree;
    readonly TreeListNode owner;
    internal TreeListNodes(TreeList tree, TreeListNode owner) { this.tree = tree; this.owner = owner; }

    // all the nodes in order; the TreeView's collection (Base) holds the visible ones
    readonly List<TreeListNode> list = new List<TreeListNode>();
    TreeNodeCollection Base => owner != null ? owner.BaseNodes : tree.BaseNodes;
    TreeList Tree => tree ?? owner.TreeList;

    public int Count => list.Count;
    public TreeListNode this[int index] => list[index];
    public TreeListNode LastNode => Count == 0 ? null : this[Count - 1];

    public TreeListNode Add(params object[] nodeData) => Tree.AppendNode(nodeData, owner);

    public void RemoveAt(int index) => Remove(this[index]);

    public void Remove(TreeListNode node)
    {
      list.Remove(node);
      if (node.Visible) Base.Remove(node);
      Tree?.Removed(node);
    }

    internal void Append(TreeListNode node)
    {
      list.Add(node);
      Show(node);
    }

    /// <summary>Puts the node into the TreeView after the visible nodes before it, or takes it out when hidden. The focus
    /// leaves a hidden node for its nearest shown parent once the caller is done (Mono would focus each next node in turn,
    /// as a caller hides them one by one).</summary>
    internal void Show(TreeListNode node)
    {
      if (node.Visible) { Base.Insert(list.Take(list.IndexOf(node)).Count(n => n.Visible), node); return; }
      var view = Tree;
      bool focused = false;
      for (var n = view?.SelectedNode as TreeListNode; n != null; n = n.ParentNode) focused |= n == node;
      if (focused) view.SelectedNode = null;
      Base.Remove(node);
      if (focused && view.IsHandleCreated)
        view.BeginInvoke((Action)(() =>
        {
          var parent = node.ParentNode;
          while (parent != null && parent.TreeView == null) parent = parent.ParentNode;
          if (view.SelectedNode == null) view.SelectedNode = parent ?? view.Nodes.FirstOrDefault(n => n.Visible);
        }));
    }

    internal void Move(TreeListNode node, int index)
    {
      if (index < 0 || index >= Count || list.IndexOf(node) == index) return;
      list.Remove(node);
      list.Insert(index, node);
      if (!node.Visible) return;
      Base.Remove(node);
      Show(node);
    }

    public TreeListNode FirstNode => Count > 0 ? this[0] : null;

    public IEnumerator<TreeListNode> GetEnumerator() => list.ToList().GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public void Clear()
    {
      foreach (var node in this) Tree?.Removed(node);
      list.Clear();
      Base.Clear();
    }
  }
}

namespace DevExpress.XtraTreeList
{

  public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
  public class CellValueChangedEventArgs : EventArgs
  {
    public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) { Node = node; Column = column; Value = value; }
    public TreeListNode Node { get; }
    public TreeListColumn Column { get; }
    public object Value { get; }
  }

  public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);
  public class GetCustomNodeCellStyleEventArgs : EventArgs
  {
    public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, Font font) { Node = node; Column = column; Appearance.Font = font; }
    public TreeListNode Node { get; }
    public TreeListColumn Column { get; }
    public AppearanceObject Appearance { get; } = new AppearanceObject();
  }

  public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
  public class CustomDrawNodeCellEventArgs : EventArgs
  {
    public CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column, object cellValue, string cellText) { Node = node; Column = column; CellValue = cellValue; CellText = cellText; }
    public TreeListNode Node { get; }
    public TreeListColumn Column { get; }
    public object CellValue { get; }
    public string CellText { get; set; }
    public AppearanceObject Appearance { get; } = new AppearanceObject();
  }
}
