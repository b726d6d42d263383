// Stand-in for DevExpress XtraGrid and XtraVerticalGrid: a GridControl is a DataGridView showing its DataSource,
// its GridView wraps the grid's columns and raises CustomDrawCell from cell formatting; a PropertyGridControl hosts a PropertyGrid.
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
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
  public class GridControl : DataGridView
  {
    public GridControl()
    {
      AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      AllowUserToAddRows = false;
      MainView = new GridView(this);
      Views.Add(MainView);
    }

    BaseView mainView;
    public BaseView MainView { get => mainView; set { mainView = value; if (value != null) value.GridControl = this; } }
    public Collection<BaseView> Views { get; } = new Collection<BaseView>();

    protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
    {
      base.OnCellFormatting(e);
      if (e.RowIndex >= 0 && e.ColumnIndex >= 0) (MainView as GridView)?.FormatCell(e);
    }

    protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
    {
      if (MainView is GridView v && (v.OptionsBehavior.ReadOnly || !v.OptionsBehavior.Editable)) e.Cancel = true;
      base.OnCellBeginEdit(e);
    }

    protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
    {
      base.OnEditingControlShowing(e);
      (MainView as GridView)?.RaiseShownEditor();
    }

    public void BeginUpdate() => SuspendLayout();
    public void EndUpdate() => ResumeLayout();
    public BaseViewCollection ViewCollection { get; } = new BaseViewCollection();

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

    protected override void OnCurrentCellChanged(EventArgs e)
    {
      base.OnCurrentCellChanged(e);
      (MainView as GridView)?.RaiseFocusedRowChanged();
    }
  }

  public class BaseViewCollection : Collection<BaseView>
  {
    public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
  }
}

namespace DevExpress.XtraGrid.Views.Base
{
  public class BaseView : Component
  {
    public GridControl GridControl { get; set; }
  }

  public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
  public class RowCellCustomDrawEventArgs : EventArgs
  {
    public RowCellCustomDrawEventArgs(GridColumn column, int rowHandle, AppearanceObject appearance) { Column = column; RowHandle = rowHandle; Appearance = appearance; }
    public GridColumn Column { get; }
    public int RowHandle { get; }
    public AppearanceObject Appearance { get; }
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

    public GridView(GridControl grid) { GridControl = grid; OptionsView = new GridOptionsView(this); }

    public GridViewAppearances Appearance { get; } = new GridViewAppearances();
    public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
    public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
    public GridOptionsView OptionsView { get; }
    public BaseEdit ActiveEditor => null;

    internal IEnumerable<GridColumn> AllColumns
    {
      get { foreach (DataGridViewColumn c in GridControl.Columns) yield return Wrap(c); }
    }

    internal GridColumn Wrap(DataGridViewColumn c)
    {
      if (!columns.TryGetValue(c, out var column)) columns[c] = column = new GridColumn(c);
      return column;
    }

    public event EventHandler ShownEditor;
    public event DragObjectOverEventHandler DragObjectOver;
    public event RowCellCustomDrawEventHandler CustomDrawCell;

    internal void RaiseShownEditor() => ShownEditor?.Invoke(this, EventArgs.Empty);

    public bool IsRowSelected(int rowHandle) => rowHandle >= 0 && rowHandle < GridControl.Rows.Count && GridControl.Rows[rowHandle].Selected;

    public GridHitInfo CalcHitInfo(Point pt) => new GridHitInfo { InColumnPanel = GridControl.HitTest(pt.X, pt.Y).Type == DataGridViewHitTestType.ColumnHeader };

    /// <summary>Selected rows take the FocusedRow colours; CustomDrawCell handlers may colour any cell.</summary>
    internal void FormatCell(DataGridViewCellFormattingEventArgs e)
    {
      var selected = Appearance.FocusedRow;
      if (selected.Options.UseBackColor) e.CellStyle.SelectionBackColor = selected.BackColor;
      if (selected.Options.UseForeColor) e.CellStyle.SelectionForeColor = selected.ForeColor;
      var appearance = new AppearanceObject();
      CustomDrawCell?.Invoke(this, new RowCellCustomDrawEventArgs(Wrap(GridControl.Columns[e.ColumnIndex]), e.RowIndex, appearance));
      if (appearance.Options.UseBackColor) e.CellStyle.BackColor = appearance.BackColor;
      if (appearance.Options.UseForeColor) e.CellStyle.ForeColor = appearance.ForeColor;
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
        var column = GridControl.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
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
    public Dictionary<GridColumn, object> ActiveFilter { get; } = new Dictionary<GridColumn, object>();

    public bool ActiveFilterEnabled
    {
      get => activeFilterEnabled;
      set
      {
        activeFilterEnabled = value;
        if (GridControl.DataSource is DataTable table)
          table.DefaultView.RowFilter = value ? string.Join(" AND ", ActiveFilter.Values.Select(v => "(" + v + ")")) : "";
        ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
      }
    }
    bool activeFilterEnabled;
  }

  public class GridColumnCollection : IEnumerable<GridColumn>
  {
    readonly GridView view;
    internal GridColumnCollection(GridView view) { this.view = view; }

    /// <summary>The column of that field (or name)</summary>
    public GridColumn this[string fieldName] =>
      this.FirstOrDefault(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase) || c.Name == fieldName);

    /// <summary>A new column: once columns are added, the grid shows only its own columns</summary>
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

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
  public class GridHitInfo { public bool InColumnPanel { get; internal set; } }
}

namespace DevExpress.XtraGrid.Columns
{
  public enum FilterPopupMode { Default, List, CheckedList, DateSmart, Date, DateAlt }

  public class OptionsColumnFilter { public FilterPopupMode FilterPopupMode { get; set; } }

  /// <summary>A grid column: the DataGridView column bound to FieldName.</summary>
  public class GridColumn
  {
    readonly DataGridViewColumn column;
    internal GridColumn(DataGridViewColumn column) { this.column = column; }

    public string FieldName { get => column.DataPropertyName; set => column.DataPropertyName = value; }
    public int Width { get => column.Width; set => column.Width = value; }
    public bool ReadOnly => column.ReadOnly;
    public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
    public string Name => column.Name;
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

namespace DevExpress.XtraVerticalGrid
{
  public class VGridOptionsView { public int MinRowAutoHeight { get; set; } }

  public class VGridAppearanceCollection
  {
    public AppearanceObject HorzLine { get; } = new AppearanceObject();
    public AppearanceObject VertLine { get; } = new AppearanceObject();
    public AppearanceObject BandBorder { get; } = new AppearanceObject();
    public AppearanceObject Category { get; } = new AppearanceObject();
    public AppearanceObject FocusedCell { get; } = new AppearanceObject();
    public AppearanceObject FocusedRow { get; } = new AppearanceObject();
    public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
    public AppearanceObject FocusedRecord { get; } = new AppearanceObject();
    public AppearanceObject ReadOnlyRow { get; } = new AppearanceObject();
  }

  /// <summary>A vertical grid (rows of one or more records); holds its settings, shows no rows of its own yet.</summary>
  public class VGridControl : Panel
  {
    public VGridOptionsView OptionsView { get; } = new VGridOptionsView();
    public VGridAppearanceCollection Appearance { get; } = new VGridAppearanceCollection();
    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    public BaseEdit ActiveEditor => null;
    public int FocusedRecord { get; set; }
    public virtual int RecordCount => 0;
    public event EventHandler ShownEditor;
    public event Events.CustomDrawRowValueCellEventHandler CustomDrawRowValueCell;
  }

  /// <summary>Shows the properties of SelectedObject in a PropertyGrid.</summary>
  public class PropertyGridControl : VGridControl
  {
    readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };
    public PropertyGridControl() { Controls.Add(grid); }
    public object SelectedObject { get => grid.SelectedObject; set => grid.SelectedObject = value; }
    public override int RecordCount => grid.SelectedObject == null ? 0 : 1;
  }
}

namespace DevExpress.XtraVerticalGrid.Rows
{
  public class RowProperties { public bool? ReadOnly { get; set; } }
  public class BaseRow { public RowProperties Properties { get; } = new RowProperties(); }
}

namespace DevExpress.XtraVerticalGrid.Events
{
  public delegate void CustomDrawRowValueCellEventHandler(object sender, CustomDrawRowValueCellEventArgs e);
  public class CustomDrawRowValueCellEventArgs : EventArgs
  {
    public CustomDrawRowValueCellEventArgs(Rows.BaseRow row, int recordIndex, AppearanceObject appearance) { Row = row; RecordIndex = recordIndex; Appearance = appearance; }
    public Rows.BaseRow Row { get; }
    public int RecordIndex { get; }
    public AppearanceObject Appearance { get; }
  }
}

namespace DevExpress.XtraGrid.Views.Base
{
  public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);
  public class RowCellClickEventArgs : MouseEventArgs
  {
    public RowCellClickEventArgs(MouseEventArgs e, int rowHandle, GridColumn column) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { RowHandle = rowHandle; Column = column; }
    public int RowHandle { get; }
    public GridColumn Column { get; }
  }

  public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
  public class FocusedRowChangedEventArgs : EventArgs
  {
    public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
    public int PrevFocusedRowHandle { get; }
    public int FocusedRowHandle { get; }
  }
}
