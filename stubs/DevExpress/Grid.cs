// Stand-in for DevExpress XtraGrid: a GridControl is a DataGridView showing its DataSource,
// its GridView wraps the grid's columns and raises CustomDrawCell from cell formatting (XtraVerticalGrid: VerticalGrid.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
  public class GridControl : DataGridView
  {
    public void BeginInit() => ((ISupportInitialize)this).BeginInit();
    public void EndInit() => ((ISupportInitialize)this).EndInit();
    public GridControl()
    {
      AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      AllowUserToAddRows = false;
      MainView = new GridView(this);
      Views.Add(MainView);
    }

    BaseView mainView;
    /// <summary>A view set as the main one takes the place of the previous main view among Views</summary>
    public BaseView MainView
    {
      get => mainView;
      set { int i = Views.IndexOf(mainView); if (i >= 0 && value != null) Views[i] = value; mainView = value; if (value != null) value.GridControl = this; }
    }
    public BaseView FocusedView => MainView;
    public BaseView DefaultView => MainView;
    /// <summary>The record navigator under the grid (not shown)</summary>
    public Control EmbeddedNavigator { get; } = new Control();
    /// <summary>Shows the bound list again</summary>
    public void RefreshDataSource() { (DataSource as BindingSource)?.ResetBindings(false); Refresh(); }
    public BaseViewCollection Views { get; } = new BaseViewCollection();

    protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
    {
      base.OnCellFormatting(e);
      if (e.RowIndex >= 0 && e.ColumnIndex >= 0) (MainView as GridView)?.FormatCell(e);
    }

    /// <summary>A view left without columns takes the columns of the new data source (populated, as the view does)</summary>
    protected override void OnDataSourceChanged(EventArgs e)
    {
      if (Columns.Count == 0) AutoGenerateColumns = true;
      (MainView as GridView)?.ApplySort();
      // a binding source's rows made anew (its filter set from elsewhere) keep the column filters too
      if (DataSource is BindingSource source)
        source.ListChanged += (s, a) => { if (a.ListChangedType == ListChangedType.Reset) (MainView as GridView)?.FilterBoundRows(); };
      base.OnDataSourceChanged(e);
    }

    /// <summary>Rows bound anew (another list set as the source) are filtered by the view's column filters</summary>
    protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
    {
      base.OnDataBindingComplete(e);
      (MainView as GridView)?.FilterBoundRows();
    }

    /// <summary>While set, the grid shows no binding context: Mono then lets the row at the list's position be hidden</summary>
    internal bool unbound;
    public override BindingContext BindingContext { get => unbound ? null : base.BindingContext; set => base.BindingContext = value; }

    protected override void OnSelectionChanged(EventArgs e)
    {
      base.OnSelectionChanged(e);
      (MainView as GridView)?.RaiseSelectionChanged();
    }

    protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
    {
      if (MainView is GridView v && (v.OptionsBehavior.ReadOnly || !v.OptionsBehavior.Editable || !v.RaiseShowingEditor())) e.Cancel = true;
      base.OnCellBeginEdit(e);
    }

    protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
    {
      base.OnEditingControlShowing(e);
      (MainView as GridView)?.RaiseShownEditor();
    }

    public void BeginUpdate() => SuspendLayout();
    public void EndUpdate() => ResumeLayout();
    /// <summary>The views of the grid, the main one first (no detail views here: the same collection as Views)</summary>
    public BaseViewCollection ViewCollection => Views;

    protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
    {
      base.OnCellMouseClick(e);
      if (e.RowIndex >= 0 && e.ColumnIndex >= 0) (MainView as GridView)?.RaiseRowCellClick(e);
    }

    protected override void OnCellMouseDoubleClick(DataGridViewCellMouseEventArgs e)
    {
      base.OnCellMouseDoubleClick(e);
      if (e.RowIndex >= 0 && e.ColumnIndex >= 0) (MainView as GridView)?.RaiseRowCellClick(new DataGridViewCellMouseEventArgs(e.ColumnIndex, e.RowIndex, e.X, e.Y, new MouseEventArgs(e.Button, 2, e.X, e.Y, e.Delta)));
    }

    /// <summary>A bound row leaving the list moves the current cell before the rows follow the list: the view's focus
    /// change is told when the current cell stands on a bound row again</summary>
    protected override void OnCurrentCellChanged(EventArgs e)
    {
      base.OnCurrentCellChanged(e);
      if (DataSource == null || CurrentCell == null || Rows[CurrentCell.RowIndex].DataBoundItem != null)
        (MainView as GridView)?.RaiseFocusedRowChanged();
    }

    /// <summary>A double click on a column header opens the drop-down of the column clicked first: Mono raises no
    /// ColumnHeaderMouseDoubleClick, only the control's MouseDoubleClick, after the first click's sort has scrolled the grid</summary>
    int headerClicked = -1;
    protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
    {
      headerClicked = e.ColumnIndex;
      base.OnColumnHeaderMouseClick(e);
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      base.OnMouseDoubleClick(e);
      if (HitTest(e.X, e.Y).Type == DataGridViewHitTestType.ColumnHeader && headerClicked >= 0 && MainView is GridView v) v.ShowFilterPopup(v.Wrap(Columns[headerClicked]));
    }
  }

  public class BaseViewCollection : Collection<BaseView>
  {
    /// <summary>A view already held (the main view added again by the designer code) is not added twice</summary>
    protected override void InsertItem(int index, BaseView item) { if (!Contains(item)) base.InsertItem(index, item); }
    public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
  }
}

namespace DevExpress.XtraGrid.Views.Base
{
  public class BaseView : Component
  {
    public GridControl GridControl { get; set; }
    /// <summary>The view's named appearances ("Row" colours the rows' cells)</summary>
    public BaseViewAppearanceCollection Appearance { get; } = new BaseViewAppearanceCollection();
  }

  public class BaseViewAppearanceCollection
  {
    readonly Dictionary<string, AppearanceObject> items = new Dictionary<string, AppearanceObject>();
    public AppearanceObject GetAppearance(string name) => items.TryGetValue(name, out var a) ? a : items[name] = new AppearanceObject();
  }

  public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
  public class RowCellCustomDrawEventArgs : EventArgs
  {
    public RowCellCustomDrawEventArgs(GridColumn column, int rowHandle, AppearanceObject appearance) { Column = column; RowHandle = rowHandle; Appearance = appearance; }
    public GridColumn Column { get; }
    public int RowHandle { get; }
    public AppearanceObject Appearance { get; }
    public string DisplayText { get; set; }
    public bool Handled { get; set; }
    /// <summary>The cell is drawn by the DataGridView: a handler's own drawing goes to a scratch surface, not shown.</summary>
    public Graphics Graphics => scratch;
    static readonly Graphics scratch = Graphics.FromImage(new Bitmap(1, 1));
    public Rectangle Bounds => Rectangle.Empty;
  }

  public class DropInfo { public bool Valid { get; set; } = true; }

  public delegate void DragObjectOverEventHandler(object sender, DragObjectOverEventArgs e);
  public class DragObjectOverEventArgs : EventArgs
  {
    public object DragObject { get; set; }
    public DropInfo DropInfo { get; } = new DropInfo();
  }
}

namespace DevExpress.XtraGrid.Views.Grid
{
  public enum GridState { Normal, Editing }

  public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);
  public class RowCellClickEventArgs : MouseEventArgs
  {
    public RowCellClickEventArgs(MouseEventArgs e, int rowHandle, GridColumn column) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { RowHandle = rowHandle; Column = column; }
    public int RowHandle { get; }
    public GridColumn Column { get; }
  }

  public class GridViewAppearances
  {
    public AppearanceObject FocusedRow { get; } = new AppearanceObject();
    public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
    public AppearanceObject FocusedCell { get; } = new AppearanceObject();
    public AppearanceObject SelectedRow { get; } = new AppearanceObject();
    public AppearanceObject HorzLine { get; } = new AppearanceObject();
    public AppearanceObject VertLine { get; } = new AppearanceObject();
  }

  public class GridOptionsMenu { public bool EnableColumnMenu { get; set; } = true; }
  public class GridOptionsSelection { public bool MultiSelect { get; set; } }

  public class GridOptionsBehavior
  {
    public bool ReadOnly { get; set; }
    public bool Editable { get; set; } = true;
  }

  public class GridOptionsView
  {
    readonly GridView view;
    internal GridOptionsView(GridView view) { this.view = view; }
    public bool ShowGroupPanel { get; set; }
    /// <summary>When cell buttons show (the cell's editor opens on editing only)</summary>
    public ShowButtonModeEnum ShowButtonMode { get; set; }
    public bool ColumnAutoWidth
    {
      get => view.GridControl.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill;
      set => view.GridControl.AutoSizeColumnsMode = value ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
    }
  }

  /// <summary>The rows-and-columns view of a GridControl: columns are the grid's columns.</summary>
  public class GridView : BaseView
  {
    readonly Dictionary<DataGridViewColumn, GridColumn> columns = new Dictionary<DataGridViewColumn, GridColumn>();

    public GridView(GridControl grid) { GridControl = grid; OptionsView = new GridOptionsView(this); ActiveFilter.Changed += (s, e) => ActiveFilterEnabled = true; }
    public int DetailHeight { get; set; }
    public int FixedLineWidth { get; set; }

    public GridViewAppearances Appearance { get; } = new GridViewAppearances();
    public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
    public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
    public GridOptionsView OptionsView { get; }
    public BaseEdit ActiveEditor => null;

    internal IEnumerable<GridColumn> AllColumns
    {
      get { foreach (DataGridViewColumn c in GridControl.Columns) yield return Wrap(c); }
    }

    internal void Register(GridColumn column) => columns[column.column] = column;

    internal GridColumn Wrap(DataGridViewColumn c)
    {
      if (!columns.TryGetValue(c, out var column)) columns[c] = column = new GridColumn(c);
      return column;
    }

    public event EventHandler ShownEditor;
    /// <summary>Asked before a cell's editor opens; a handler may cancel it</summary>
    public event CancelEventHandler ShowingEditor;
    public event CustomRowCellEditEventHandler CustomRowCellEdit;
    public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
    public event DevExpress.Data.SelectionChangedEventHandler SelectionChanged;
    /// <summary>Asked for each shown cell's text (ListSourceRowIndex: the row in the bound list)</summary>
    public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
    /// <summary>The columns with a sort order, by SortIndex</summary>
    /// <summary>The sorted columns, in order (changing it sorts the columns)</summary>
    public GridColumnSortInfoCollection SortInfo => new GridColumnSortInfoCollection(this);
    public GridColumn[] SortedColumns => AllColumns.Where(c => c.SortIndex >= 0 && c.SortOrder != DevExpress.Data.ColumnSortOrder.None).OrderBy(c => c.SortIndex).ToArray();
    /// <summary>Orders the bound table's view by SortedColumns</summary>
    internal void ApplySort()
    {
      if (GridControl?.DataSource is DataTable table)
        table.DefaultView.Sort = string.Join(", ", SortedColumns.Where(c => table.Columns.Contains(c.FieldName))
          .Select(c => "[" + c.FieldName + "]" + (c.SortOrder == DevExpress.Data.ColumnSortOrder.Descending ? " DESC" : "")));
    }
    public event KeyPressEventHandler KeyPress { add => GridControl.KeyPress += value; remove => GridControl.KeyPress -= value; }
    public event KeyEventHandler KeyUp { add => GridControl.KeyUp += value; remove => GridControl.KeyUp -= value; }
    public event MouseEventHandler MouseDown { add => GridControl.MouseDown += value; remove => GridControl.MouseDown -= value; }
    public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle
    {
      get => GridControl.BorderStyle == System.Windows.Forms.BorderStyle.None ? DevExpress.XtraEditors.Controls.BorderStyles.NoBorder : DevExpress.XtraEditors.Controls.BorderStyles.Default;
      set { if (GridControl != null) GridControl.BorderStyle = value == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
    }
    public bool IsEditing => GridControl.IsCurrentCellInEditMode;
    public GridColumn FocusedColumn
    {
      get => GridControl.CurrentCell == null ? null : Wrap(GridControl.Columns[GridControl.CurrentCell.ColumnIndex]);
      set { int r = GridControl.CurrentCell?.RowIndex ?? -1; if (value != null && r >= 0) GridControl.CurrentCell = GridControl.Rows[r].Cells[value.column.Index]; }
    }
    public void CloseEditor() => GridControl.EndEdit();
    public GridState State => IsEditing ? GridState.Editing : GridState.Normal;
    public void Invalidate() => GridControl.Invalidate();
    public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < GridControl.Rows.Count ? GridControl.Rows[rowHandle].DataBoundItem : null;
    /// <summary>The row of a data source item: rows keep the order of the bound list</summary>
    public int GetRowHandle(int dataSourceIndex) => dataSourceIndex;
    /// <summary>Copies the selected cells to the clipboard as text</summary>
    public void CopyToClipboard() { var data = GridControl.GetClipboardContent(); if (data != null) Clipboard.SetDataObject(data); }
    public int[] GetSelectedRows() => GridControl.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
    public int SelectedRowsCount => GridControl.SelectedRows.Count;
    public void SelectRow(int rowHandle) { if (rowHandle >= 0 && rowHandle < GridControl.Rows.Count) GridControl.Rows[rowHandle].Selected = true; }
    public void InvertRowSelection(int rowHandle) { if (rowHandle >= 0 && rowHandle < GridControl.Rows.Count) GridControl.Rows[rowHandle].Selected ^= true; }
    public void ClearSelection() => GridControl.ClearSelection();
    public void SelectAll() => GridControl.SelectAll();
    public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
    public int RowHeight { get => GridControl.RowTemplate.Height; set { if (value > 0) GridControl.RowTemplate.Height = value; } }
    public object GetFocusedRow() => FocusedRowHandle >= 0 && FocusedRowHandle < GridControl.Rows.Count ? GridControl.Rows[FocusedRowHandle].DataBoundItem : null;

    internal bool RaiseShowingEditor()
    {
      var e = new CancelEventArgs();
      ShowingEditor?.Invoke(this, e);
      return !e.Cancel;
    }
    internal void RaiseSelectionChanged() => SelectionChanged?.Invoke(this, new DevExpress.Data.SelectionChangedEventArgs());

    /// <summary>The repository item that shows the cell (CustomRowCellEdit may replace the column's own).</summary>
    internal RepositoryItem CellEdit(int rowHandle, GridColumn column, bool forEditing)
    {
      var e = new CustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit);
      CustomRowCellEdit?.Invoke(this, e);
      if (forEditing) CustomRowCellEditForEditing?.Invoke(this, e);
      return e.RepositoryItem;
    }
    /// <summary>Key of DragObjectOver's handlers in Events</summary>
    static readonly object dragObjectOver = new object();
    public event DragObjectOverEventHandler DragObjectOver { add => Events.AddHandler(dragObjectOver, value); remove => Events.RemoveHandler(dragObjectOver, value); }
    public event RowCellCustomDrawEventHandler CustomDrawCell;

    internal void RaiseShownEditor() => ShownEditor?.Invoke(this, EventArgs.Empty);

    public bool IsRowSelected(int rowHandle) => rowHandle >= 0 && rowHandle < GridControl.Rows.Count && GridControl.Rows[rowHandle].Selected;

    /// <summary>A mouse button released over the grid; the view is the sender</summary>
    public event MouseEventHandler MouseUp
    {
      add { mouseUp += value; if (!mouseUpHooked && GridControl != null) { GridControl.MouseUp += (s, e) => mouseUp?.Invoke(this, e); mouseUpHooked = true; } }
      remove { mouseUp -= value; }
    }
    MouseEventHandler mouseUp;
    bool mouseUpHooked;

    public GridHitInfo CalcHitInfo(Point pt)
    {
      var hit = GridControl.HitTest(pt.X, pt.Y);
      var type = hit.Type;
      return new GridHitInfo
      {
        InColumnPanel = type == DataGridViewHitTestType.ColumnHeader,
        InColumn = type == DataGridViewHitTestType.ColumnHeader && hit.ColumnIndex >= 0,
        InRow = type == DataGridViewHitTestType.Cell || type == DataGridViewHitTestType.RowHeader,
        InRowCell = type == DataGridViewHitTestType.Cell,
        HitTest = type == DataGridViewHitTestType.ColumnHeader && hit.ColumnIndex >= 0 ? GridHitTest.Column : type == DataGridViewHitTestType.Cell ? GridHitTest.RowCell : GridHitTest.None,
        Column = hit.ColumnIndex >= 0 ? Wrap(GridControl.Columns[hit.ColumnIndex]) : null
      };
    }

    /// <summary>The bound list: a table is seen through its default view (the rows in the grid's order)</summary>
    public object DataSource => GridControl.DataSource is DataTable table ? table.DefaultView : GridControl.DataSource;

    public event FilterPopupListBoxEventHandler ShowFilterPopupListBox;
    public event FilterPopupCheckedListBoxEventHandler ShowFilterPopupCheckedListBox;

    /// <summary>The column's filter drop-down: "(Все)" and the column's distinct values (a checked list in the CheckedList
    /// mode); handlers may change the items; the chosen values filter the rows through ActiveFilter.</summary>
    public void ShowFilterPopup(GridColumn column)
    {
      var table = FilterTable();
      if (table == null || !table.Columns.Contains(column.FieldName)) return;
      string field = "[" + column.FieldName.Replace("]", "\\]") + "]";
      var values = table.Rows.Cast<DataRow>().Select(r => r[column.FieldName]).Where(v => v != DBNull.Value).Distinct().OrderBy(v => v).ToList();
      var menu = new FilterPopupMenu();
      if (column.OptionsFilter.FilterPopupMode == FilterPopupMode.CheckedList)
      {
        var e = new FilterPopupCheckedListBoxEventArgs(column, new RepositoryItemCheckedComboBoxEdit());
        foreach (var v in values) e.CheckedComboBox.Items.Add(new FilterItem(DisplayText(column, column.ColumnEdit, -1, v), v));
        ShowFilterPopupCheckedListBox?.Invoke(this, e);
        // the values that the column's filter lets through stand checked
        foreach (var it in e.CheckedComboBox.Items)
        {
          var value = (it.Value as FilterItem)?.Value ?? it.Value;
          menu.Items.Add(new ToolStripMenuItem(Convert.ToString(it.Value)) { CheckOnClick = true, Tag = value,
            Checked = ActiveFilter.TryGetValue(column, out var f) && table.Select("(" + f + ") AND " + field + " = " + FilterLiteral(value)).Length > 0 });
        }
        menu.Closing += (s, a) => a.Cancel = a.CloseReason == ToolStripDropDownCloseReason.ItemClicked;
        // Mono hides the drop-down on an item click without Closing: the checked values filter the rows when it hides
        menu.VisibleChanged += (s, a) =>
        {
          if (menu.Visible) return;
          var chosen = menu.Items.OfType<ToolStripMenuItem>().Where(i => i.Checked).Select(i => FilterLiteral(i.Tag)).ToArray();
          SetColumnFilter(column, chosen.Length == 0 ? null : field + " IN (" + string.Join(", ", chosen) + ")");
        };
      }
      else
      {
        var e = new FilterPopupListBoxEventArgs(column, new RepositoryItemComboBox());
        e.ComboBox.Items.Add(new FilterItem("(Все)", new ColumnFilterInfo()));
        foreach (var v in values) e.ComboBox.Items.Add(new FilterItem(DisplayText(column, column.ColumnEdit, -1, v), v));
        ShowFilterPopupListBox?.Invoke(this, e);
        foreach (var it in e.ComboBox.Items)
        {
          var value = it is FilterItem f ? f.Value : it;
          menu.Items.Add(Convert.ToString(it)).Click += (s, a) =>
            SetColumnFilter(column, value is ColumnFilterInfo info ? info.FilterString : field + " = " + FilterLiteral(value));
        }
      }
      menu.Show(GridControl, GridControl.PointToClient(Cursor.Position));
    }

    /// <summary>The rows that column filters choose from: the bound table, the table behind a binding source, or a table of
    /// the bound list's items (a row an item, in the list's order, a column a property)</summary>
    DataTable FilterTable()
    {
      var source = GridControl.DataSource is BindingSource bs ? bs.List : GridControl.DataSource;
      if (source is DataTable || source is DataView) return source as DataTable ?? ((DataView)source).Table;
      if (!(source is IList list)) return null;
      var table = new DataTable();
      var properties = ListBindingHelper.GetListItemProperties(list).Cast<PropertyDescriptor>().ToArray();
      foreach (var p in properties) table.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
      foreach (var item in list) table.Rows.Add(properties.Select(p => p.GetValue(item) ?? DBNull.Value).ToArray());
      return table;
    }

    static string FilterLiteral(object value) =>
      value is string || value is char ? "'" + Convert.ToString(value).Replace("'", "''") + "'"
      : value is DateTime d ? "#" + d.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "#"
      : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);

    void SetColumnFilter(GridColumn column, string filter)
    {
      if (string.IsNullOrEmpty(filter)) ActiveFilter.Remove(column); else ActiveFilter.Set(column, filter);
      ActiveFilterEnabled = true;
    }

    /// <summary>Selected rows take the FocusedRow colours; CustomDrawCell handlers may colour any cell.</summary>
    internal void FormatCell(DataGridViewCellFormattingEventArgs e)
    {
      var selected = Appearance.FocusedRow;
      if (selected.Options.UseBackColor) e.CellStyle.SelectionBackColor = selected.BackColor;
      if (selected.Options.UseForeColor) e.CellStyle.SelectionForeColor = selected.ForeColor;
      var row = ((BaseView)this).Appearance.GetAppearance("Row");
      if (!row.BackColor.IsEmpty) e.CellStyle.BackColor = row.BackColor;
      var appearance = new AppearanceObject();
      var column = Wrap(GridControl.Columns[e.ColumnIndex]);
      var edit = CellEdit(e.RowIndex, column, false);
      var args = new RowCellCustomDrawEventArgs(column, e.RowIndex, appearance) { DisplayText = DisplayText(column, edit, e.RowIndex, e.Value) };
      CustomDrawCell?.Invoke(this, args);
      if (edit != null || args.DisplayText != Convert.ToString(e.Value)) { e.Value = args.DisplayText; e.FormattingApplied = true; }
      if (appearance.Options.UseBackColor) e.CellStyle.BackColor = appearance.BackColor;
      if (appearance.Options.UseForeColor) e.CellStyle.ForeColor = appearance.ForeColor;
    }

    /// <summary>The text that the column's cells show for the value: its repository item's, then CustomColumnDisplayText's
    /// (a filter drop-down asks it for no row: ListSourceRowIndex -1)</summary>
    string DisplayText(GridColumn column, RepositoryItem edit, int row, object value)
    {
      var text = new CustomColumnDisplayTextEventArgs(column, row, value) { DisplayText = edit != null ? edit.GetDisplayText(null, value) : Convert.ToString(value) };
      CustomColumnDisplayText?.Invoke(this, text);
      return text.DisplayText;
    }

    public GridView() : this(null) { }
    public string Name { get; set; }
    public GridColumnCollection Columns => new GridColumnCollection(this);
    public int RowCount => GridControl.Rows.Count;
    public event FocusedRowChangedEventHandler FocusedRowChanged;
    public event RowCellClickEventHandler RowCellClick;
    internal void RaiseRowCellClick(DataGridViewCellMouseEventArgs e) =>
      RowCellClick?.Invoke(this, new RowCellClickEventArgs(e, e.RowIndex, Wrap(GridControl.Columns[e.ColumnIndex])));
    public event EventHandler ColumnFilterChanged;
    int prevFocused = -1;

    internal void RaiseFocusedRowChanged()
    {
      int prev = prevFocused;
      prevFocused = FocusedRowHandle;
      if (prev != prevFocused) FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, prevFocused));
    }

    public int FocusedRowHandle
    {
      get => GridControl.CurrentCell?.RowIndex ?? -1;
      set
      {
        var column = GridControl.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault(); // GetFirstColumn(Visible) finds none under Mono
        if (value >= 0 && value < GridControl.Rows.Count && column != null) GridControl.CurrentCell = GridControl.Rows[value].Cells[column.Index];
      }
    }

    public int TopRowIndex
    {
      get => GridControl.FirstDisplayedScrollingRowIndex;
      set { if (value >= 0 && value < GridControl.Rows.Count) GridControl.FirstDisplayedScrollingRowIndex = value; }
    }

    public DataRow GetDataRow(int rowHandle) =>
      rowHandle >= 0 && rowHandle < GridControl.Rows.Count ? (GridControl.Rows[rowHandle].DataBoundItem as DataRowView)?.Row : null;

    public DataRow GetFocusedDataRow() => GetDataRow(FocusedRowHandle);

    /// <summary>The first row whose field holds the value, or -1.</summary>
    public int LocateByValue(string fieldName, object value)
    {
      for (int i = 0; i < GridControl.Rows.Count; i++)
      {
        var row = GetDataRow(i);
        if (row != null && Convert.ToString(row[fieldName]) == Convert.ToString(value)) return i;
      }
      return -1;
    }

    /// <summary>Column filters: each info is a row filter expression; enabled, they filter the bound table's view.</summary>
    public ViewFilter ActiveFilter { get; } = new ViewFilter();

    public bool ActiveFilterEnabled
    {
      get => activeFilterEnabled;
      set
      {
        activeFilterEnabled = value;
        FilterRows();
        ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
      }
    }
    bool activeFilterEnabled, filtering;
    string ownFilter, sourceFilter;

    /// <summary>Rows bound anew keep the column filters that stand set</summary>
    internal void FilterBoundRows()
    {
      if (activeFilterEnabled && !ActiveFilter.IsEmpty && !filtering) FilterRows();
    }

    void FilterRows()
    {
      filtering = true;
      string filter = activeFilterEnabled ? string.Join(" AND ", ActiveFilter.Values.Select(v => "(" + v + ")")) : "";
      if (GridControl.DataSource is DataTable table)
        table.DefaultView.RowFilter = filter;
      else if (GridControl.DataSource is BindingSource source && source.SupportsFiltering)
      {
        // a filter that the source has from elsewhere (the rows of a parent record) stays beside the columns'; read from the
        // list, which holds it while the source's setter (that stores it after) resets the rows
        string listFilter = ((IBindingListView)source.List).Filter;
        if (listFilter != sourceFilter) ownFilter = listFilter;
        source.Filter = sourceFilter = string.Join(" AND ", new[] { ownFilter, filter }.Where(f => !string.IsNullOrEmpty(f)).Select(f => "(" + f + ")"));
      }
      else if (FilterTable() is DataTable items)
      {
        // a list that can't filter itself: its items' rows left out are hidden, once the focus is on a row shown (with no
        // row left, on none)
        var shown = new HashSet<int>(items.Select(filter).Select(items.Rows.IndexOf));
        var list = GridControl.BindingContext[GridControl.DataSource];
        foreach (DataGridViewRow row in GridControl.Rows) if (shown.Contains(row.Index)) row.Visible = true;
        if (shown.Count == 0) GridControl.CurrentCell = null;
        else if (GridControl.CurrentCell == null || !shown.Contains(list.Position)) FocusedRowHandle = shown.Min();
        GridControl.unbound = true;
        foreach (DataGridViewRow row in GridControl.Rows) row.Visible = shown.Contains(row.Index);
        GridControl.unbound = false;
      }
      filtering = false;
    }
  }

  /// <summary>Column filters by column; a filter asked for a column without one is null</summary>
  public class ViewFilter : Dictionary<GridColumn, object>
  {
    public bool IsEmpty => Count == 0;
    public new ViewColumnFilterInfo this[GridColumn column] => ContainsKey(column) ? new ViewColumnFilterInfo(this, column) : null;
    public new void Add(GridColumn column, object info) { base.Add(column, info); Changed?.Invoke(this, EventArgs.Empty); }
    public new void Clear() { base.Clear(); Changed?.Invoke(this, EventArgs.Empty); }
    internal void Set(GridColumn column, object info) { base[column] = info; Changed?.Invoke(this, EventArgs.Empty); }
    public event EventHandler Changed;
  }

  /// <summary>The filter of one column in a view's filters</summary>
  public class ViewColumnFilterInfo
  {
    readonly ViewFilter owner;
    readonly GridColumn column;
    internal ViewColumnFilterInfo(ViewFilter owner, GridColumn column) { this.owner = owner; this.column = column; }
    public object Filter { get => ((Dictionary<GridColumn, object>)owner)[column]; set => owner.Set(column, value); }
  }

  public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
  public class CustomColumnDisplayTextEventArgs : EventArgs
  {
    public CustomColumnDisplayTextEventArgs(GridColumn column, int listSourceRowIndex, object value) { Column = column; ListSourceRowIndex = listSourceRowIndex; Value = value; }
    public GridColumn Column { get; }
    public int ListSourceRowIndex { get; }
    public object Value { get; }
    public string DisplayText { get; set; }
  }

  public class GridColumnCollection : IEnumerable<GridColumn>
  {
    readonly GridView view;
    internal GridColumnCollection(GridView view) { this.view = view; }

    /// <summary>The column of that field (or name)</summary>
    public GridColumn this[string fieldName] =>
      this.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase) || c.Name == fieldName);
    /// <summary>The column at that position in the grid's column list</summary>
    public GridColumn this[int index] => view.Wrap(view.GridControl.Columns[index]);

    /// <summary>A new column: once columns are added, the grid shows only its own columns</summary>
    /// <summary>Adds the column: once columns are added, the grid shows only its own columns</summary>
    public void Add(GridColumn column) => Insert(view.GridControl.Columns.Count, column);
    public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }

    public void Insert(int index, GridColumn column)
    {
      view.GridControl.AutoGenerateColumns = false;
      view.GridControl.Columns.Insert(Math.Max(0, Math.Min(index, view.GridControl.Columns.Count)), column.column);
      view.Register(column);
    }

    public void Clear()
    {
      view.GridControl.AutoGenerateColumns = false;
      view.GridControl.Columns.Clear();
    }

    public int Count => view.GridControl.Columns.Count;

    public GridColumn Add()
    {
      view.GridControl.AutoGenerateColumns = false;
      var column = new DataGridViewTextBoxColumn();
      view.GridControl.Columns.Add(column);
      return view.Wrap(column);
    }

    public IEnumerator<GridColumn> GetEnumerator() => view.AllColumns.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}

namespace DevExpress.XtraGrid.Views.Grid
{
  public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);
  public class CustomRowCellEditEventArgs : EventArgs
  {
    public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, DevExpress.XtraEditors.Repository.RepositoryItem item) { RowHandle = rowHandle; Column = column; RepositoryItem = item; }
    public int RowHandle { get; }
    public GridColumn Column { get; }
    public DevExpress.XtraEditors.Repository.RepositoryItem RepositoryItem { get; set; }
  }
}

namespace DevExpress.XtraGrid.Views.Grid
{
  /// <summary>An entry of a column's filter drop-down: the shown text and the value it filters by</summary>
  public class FilterItem
  {
    public FilterItem(string text, object value) { Text = text; Value = value; }
    public string Text { get; set; }
    public object Value { get; set; }
    public override string ToString() => Text;
  }

  /// <summary>A column's filter drop-down: Return checks or unchecks the selected value of a checked list, which stays open to
  /// the keys (Mono's item click lets the keys go: Escape and a click outside would leave it open)</summary>
  class FilterPopupMenu : ContextMenuStrip
  {
    protected override bool ProcessDialogKey(Keys keyData)
    {
      var item = Items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Selected && i.CheckOnClick);
      if (keyData != Keys.Return || item == null) return base.ProcessDialogKey(keyData);
      item.Checked = !item.Checked;
      return true;
    }
  }

  public delegate void FilterPopupListBoxEventHandler(object sender, FilterPopupListBoxEventArgs e);
  public class FilterPopupListBoxEventArgs : EventArgs
  {
    public FilterPopupListBoxEventArgs(GridColumn column, RepositoryItemComboBox comboBox) { Column = column; ComboBox = comboBox; }
    public GridColumn Column { get; }
    public RepositoryItemComboBox ComboBox { get; }
  }

  public delegate void FilterPopupCheckedListBoxEventHandler(object sender, FilterPopupCheckedListBoxEventArgs e);
  public class FilterPopupCheckedListBoxEventArgs : EventArgs
  {
    public FilterPopupCheckedListBoxEventArgs(GridColumn column, RepositoryItemCheckedComboBoxEdit checkedComboBox) { Column = column; CheckedComboBox = checkedComboBox; }
    public GridColumn Column { get; }
    public RepositoryItemCheckedComboBoxEdit CheckedComboBox { get; }
  }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
  public class GridHitInfo
  {
    public bool InColumnPanel { get; internal set; }
    public bool InRow { get; internal set; }
    public bool InColumn { get; internal set; }
    public bool InDataRow => InRow;
    public bool InRowCell { get; internal set; }
    public GridColumn Column { get; internal set; }
    public GridHitTest HitTest { get; internal set; }
  }
  public enum GridHitTest { None, Column, RowCell }
}

namespace DevExpress.XtraGrid.Columns
{
  public enum FilterPopupMode { Default, List, CheckedList, DateSmart, Date, DateAlt }


  public class OptionsColumnFilter { public FilterPopupMode FilterPopupMode { get; set; } }

  /// <summary>A column with its sort order</summary>
  public class GridColumnSortInfo
  {
    public GridColumnSortInfo(GridColumn column, DevExpress.Data.ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
    public GridColumn Column { get; }
    public DevExpress.Data.ColumnSortOrder SortOrder { get; }
  }

  /// <summary>The sorted columns of a view, read from and written to its columns</summary>
  public class GridColumnSortInfoCollection
  {
    readonly DevExpress.XtraGrid.Views.Grid.GridView view;
    internal GridColumnSortInfoCollection(DevExpress.XtraGrid.Views.Grid.GridView view) { this.view = view; }
    public int Count => view.SortedColumns.Length;
    public GridColumnSortInfo this[int index] => new GridColumnSortInfo(view.SortedColumns[index], view.SortedColumns[index].SortOrder);
    public void Clear() { foreach (var c in view.SortedColumns) c.SortIndex = -1; }
    public void AddRange(GridColumnSortInfo[] items) { foreach (var i in items) { i.Column.SortIndex = -1; i.Column.SortOrder = i.SortOrder; } }
  }

  /// <summary>A column filter: a row filter expression (empty: no filter)</summary>
  public class ColumnFilterInfo
  {
    public ColumnFilterInfo() { FilterString = ""; }
    public ColumnFilterInfo(string filterString) { FilterString = filterString; }
    public ColumnFilterInfo(string filterString, string displayText) : this(filterString) { }
    public string FilterString { get; }
    public override string ToString() => FilterString;
  }

  public class OptionsColumn
  {
    readonly DataGridViewColumn column;
    internal OptionsColumn(DataGridViewColumn column) { this.column = column; }
    public bool ReadOnly { get => column.ReadOnly; set => column.ReadOnly = value; }
    public bool AllowEdit { get => !column.ReadOnly; set => column.ReadOnly = !value; }
    public bool AllowShowHide { get; set; } = true;
    public bool AllowMove { get; set; } = true;
    public DefaultBoolean AllowSort { get => column.SortMode == DataGridViewColumnSortMode.NotSortable ? DefaultBoolean.False : DefaultBoolean.True; set => column.SortMode = value == DefaultBoolean.False ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic; }
    public bool AllowSize { get; set; } = true;
  }

  /// <summary>A grid column: the DataGridView column bound to FieldName.</summary>
  public class GridColumn
  {
    internal readonly DataGridViewColumn column;
    internal GridColumn(DataGridViewColumn column) { this.column = column; OptionsColumn = new OptionsColumn(column); }
    /// <summary>A new text column; it joins a grid when added to its view's columns</summary>
    public GridColumn() : this(new DataGridViewTextBoxColumn()) { }
    public OptionsColumn OptionsColumn { get; }
    public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
    public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
    public object Tag { get; set; }
    public bool Visible { get => column.Visible; set => column.Visible = value; }
    public int AbsoluteIndex => column.Index;

    public string FieldName { get => column.DataPropertyName; set => column.DataPropertyName = value; }
    public int Width { get => column.Width; set => column.Width = value; }
    public int MinWidth { get => column.MinimumWidth; set => column.MinimumWidth = Math.Max(2, value); }
    public int VisibleWidth => column.Visible ? column.Width : 0;
    int sortIndex = -1;
    DevExpress.Data.ColumnSortOrder sortOrder;
    /// <summary>Place among the sorted columns; -1 drops the column's sort</summary>
    public int SortIndex { get => sortIndex; set { sortIndex = value; if (value < 0) sortOrder = DevExpress.Data.ColumnSortOrder.None; View?.ApplySort(); } }
    public DevExpress.Data.ColumnSortOrder SortOrder { get => sortOrder; set { sortOrder = value; if (value != DevExpress.Data.ColumnSortOrder.None && sortIndex < 0) sortIndex = View?.SortedColumns.Length ?? 0; View?.ApplySort(); } }
    /// <summary>Sorting compares the cell values (the bound view sorts by value whatever the mode)</summary>
    public ColumnSortMode SortMode { get; set; }
    GridView View => (column.DataGridView as GridControl)?.MainView as GridView;
    public bool ReadOnly => column.ReadOnly;
    public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
    public string Name { get => column.Name; set => column.Name = value; }
    public string ToolTip { get => column.ToolTipText; set => column.ToolTipText = value; }
    public string Caption { get => column.HeaderText; set => column.HeaderText = value; }
    public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }

    public int VisibleIndex
    {
      get => column.Visible ? column.DisplayIndex : -1;
      set
      {
        column.Visible = value >= 0;
        if (value >= 0 && column.DataGridView != null) column.DisplayIndex = Math.Min(value, column.DataGridView.Columns.Count - 1);
      }
    }
  }
}

namespace DevExpress.XtraGrid.Views.Base
{
  public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
  public class FocusedRowChangedEventArgs : EventArgs
  {
    public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
    public int PrevFocusedRowHandle { get; }
    public int FocusedRowHandle { get; }
  }
  public class CellValueChangedEventArgs : EventArgs { }
}
