// Stand-in for DevExpress XtraVerticalGrid: a VGridControl shows its rows (fields) down and its records across in a
// DataGridView (first column: the row captions, then one column per record of DataSource); a cell is edited in the
// editor that the row's RepositoryItem makes, and the value is written back to the record (or to the row's Value when
// the grid has no data source). A PropertyGridControl hosts a PropertyGrid.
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
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
  public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowForFocusedRecord, ShowOnlyInEditor }
  public enum LayoutViewStyle { SingleRecordView, MultiRecordView, BandsView }

  public class VGridOptionsView
  {
    public int MinRowAutoHeight { get; set; }
    public bool AutoScaleBands { get; set; }
    public int FixedLineWidth { get; set; }
  }

  public class VGridOptionsBehavior
  {
    public bool ShowEditorOnMouseUp { get; set; }
    public bool Editable { get; set; } = true;
    /// <summary>Kept only: rows stay in the order they were added</summary>
    public PropertySort PropertySort { get; set; }
  }

  public enum PropertySort { NoSort, Alphabetical, Categorized, CategorizedAlphabetical }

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

  public class VGridRepositoryItems : Collection<RepositoryItem>
  {
    public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
  }

  /// <summary>The top rows of a grid (or the child rows of a row); changes redraw the grid.</summary>
  public class VGridRows : IEnumerable<BaseRow>
  {
    readonly List<BaseRow> list = new List<BaseRow>();
    readonly BaseRow owner;
    internal VGridControlBase Grid;

    internal VGridRows(VGridControlBase grid, BaseRow owner) { Grid = grid; this.owner = owner; }

    public int Count => list.Count;
    public BaseRow this[int index] => list[index];
    public BaseRow this[string name] => list.FirstOrDefault(r => r.Name == name);

    public void Add(BaseRow row) { Insert(row, list.Count); }
    public void AddRange(BaseRow[] rows) { foreach (var r in rows) Add(r); }
    public void Insert(BaseRow row, int index)
    {
      row.ParentRow = owner;
      row.Grid = Grid;
      list.Insert(Math.Max(0, Math.Min(index, list.Count)), row);
      Grid?.RowsChanged();
    }
    public void RemoveAt(int index) { list.RemoveAt(index); Grid?.RowsChanged(); }
    public void Remove(BaseRow row) { list.Remove(row); Grid?.RowsChanged(); }
    public void Clear() { list.Clear(); Grid?.RowsChanged(); }
    public int IndexOf(BaseRow row) => list.IndexOf(row);
    public bool HasVisibleItems => list.Any(r => r.Visible);
    public IEnumerator<BaseRow> GetEnumerator() => list.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    internal IEnumerable<BaseRow> Items => list;
  }

  /// <summary>
  /// Rows down, records across: column 0 holds the captions, column 1+i the record i of the data source.
  /// </summary>
  public class VGridControlBase : Panel, ISupportInitialize
  {
    internal readonly DataGridView view = new DataGridView
    {
      Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
      ColumnHeadersVisible = false, AutoGenerateColumns = false, SelectionMode = DataGridViewSelectionMode.CellSelect,
      MultiSelect = false, EditMode = DataGridViewEditMode.EditProgrammatically, BackgroundColor = SystemColors.Window
    };
    readonly List<BaseRow> shown = new List<BaseRow>();
    object dataSource;
    CurrencyManager manager;
    int updateCount, focusedRecord;
    BaseEdit activeEditor;
    BaseRow editorRow;
    int editorRecord;
    int rowHeaderWidth = 150, recordWidth = 150;

    public VGridControlBase()
    {
      Rows = new VGridRows(this, null);
      Controls.Add(view);
      view.CellFormatting += (s, e) => FormatCell(e);
      view.CurrentCellChanged += (s, e) => OnCurrentCellChanged();
      view.CellDoubleClick += (s, e) => ShowEditor();
      view.KeyDown += (s, e) => { if (e.KeyCode == Keys.F2 || e.KeyCode == Keys.Enter) { ShowEditor(); e.Handled = true; } };
      view.Scroll += (s, e) => CloseEditor();
    }

    public VGridRows Rows { get; }
    public VGridRepositoryItems RepositoryItems { get; } = new VGridRepositoryItems();
    public VGridOptionsView OptionsView { get; } = new VGridOptionsView();
    public VGridOptionsBehavior OptionsBehavior { get; } = new VGridOptionsBehavior();
    public VGridAppearanceCollection Appearance { get; } = new VGridAppearanceCollection();
    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    public ShowButtonModeEnum ShowButtonMode { get; set; }
    public LayoutViewStyle LayoutStyle { get; set; }
    public int BandsInterval { get; set; }
    public int RowHeaderWidth { get => rowHeaderWidth; set { rowHeaderWidth = value; Rebuild(); } }
    public int RecordWidth { get => recordWidth; set { recordWidth = value; Rebuild(); } }
    public BaseEdit ActiveEditor => activeEditor;

    public event EventHandler ShownEditor;
    public event CancelEventHandler ShowingEditor;
    public event BaseContainerValidateEditorEventHandler ValidatingEditor;
    public event CustomDrawRowValueCellEventHandler CustomDrawRowValueCell;
    public event CustomDrawRowHeaderCellEventHandler CustomDrawRowHeaderCell;
    public event GetCustomRowCellEditEventHandler CustomRecordCellEdit;
    public event GetCustomRowCellEditEventHandler CustomRecordCellEditForEditing;
    public event IndexChangedEventHandler FocusedRecordChanged;
    public event FocusedRowChangedEventHandler FocusedRowChanged;
    public event CellValueChangedEventHandler CellValueChanged;

    public void BeginInit() { }
    public void EndInit() { Rebuild(); }
    public void BeginUpdate() { updateCount++; }
    public void EndUpdate() { if (--updateCount <= 0) { updateCount = 0; Rebuild(); } }
    public void BeginDataUpdate() => BeginUpdate();
    public void EndDataUpdate() => EndUpdate();

    /// <summary>A BindingSource, DataTable, DataView or list; its items are the records.</summary>
    public object DataSource
    {
      get => dataSource;
      set
      {
        if (manager != null) { manager.ListChanged -= OnListChanged; manager.PositionChanged -= OnPositionChanged; }
        dataSource = value;
        manager = value == null ? null : value is BindingSource bs ? bs.CurrencyManager : (CurrencyManager)(BindingContext ?? (BindingContext = new BindingContext()))[value, DataMember ?? ""];
        if (manager != null) { manager.ListChanged += OnListChanged; manager.PositionChanged += OnPositionChanged; }
        Rebuild();
      }
    }
    public string DataMember { get; set; }

    void OnListChanged(object sender, ListChangedEventArgs e) => Rebuild();
    void OnPositionChanged(object sender, EventArgs e) { if (manager.Position >= 0) FocusedRecord = manager.Position; }

    IList Records => manager?.List;
    public virtual int RecordCount => Records?.Count ?? 0;
    public object GetRecordObject(int record) => record >= 0 && record < RecordCount ? Records[record] : null;

    public int FocusedRecord
    {
      get => focusedRecord;
      set
      {
        if (value == focusedRecord && (RecordCount == 0 || view.CurrentCell?.ColumnIndex == value + 1)) return;
        CloseEditor();
        int old = focusedRecord;
        focusedRecord = value;
        if (manager != null && value >= 0 && value < RecordCount && manager.Position != value) manager.Position = value;
        SelectCell(FocusedRow, value);
        if (old != value) FocusedRecordChanged?.Invoke(this, new IndexChangedEventArgs(value, old));
        view.Invalidate();
      }
    }

    /// <summary>The first row (at any depth) bound to the field, or null</summary>
    public BaseRow GetRowByFieldName(string fieldName)
    {
      BaseRow find(VGridRows rows)
      {
        foreach (var r in rows) { if (r.Properties.FieldName == fieldName) return r; var c = find(r.ChildRows); if (c != null) return c; }
        return null;
      }
      return find(Rows);
    }

    public BaseRow FocusedRow
    {
      get { int r = view.CurrentCell?.RowIndex ?? -1; return r >= 0 && r < shown.Count ? shown[r] : shown.FirstOrDefault(x => x is EditorRow); }
      set { SelectCell(value, focusedRecord); }
    }

    void SelectCell(BaseRow row, int record)
    {
      int r = row == null ? -1 : shown.IndexOf(row);
      // Mono's DataGridView fails scrolling to a cell while no row is displayed (a grid of no height): no cell is chosen then
      if (r >= 0 && record >= 0 && record + 1 < view.ColumnCount && view.Rows[r].Visible && view.DisplayedRowCount(false) > 0) view.CurrentCell = view.Rows[r].Cells[record + 1];
    }

    void OnCurrentCellChanged()
    {
      var cell = view.CurrentCell;
      if (cell == null) return;
      if (cell.ColumnIndex >= 1 && cell.ColumnIndex - 1 != focusedRecord) FocusedRecord = cell.ColumnIndex - 1;
      FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(FocusedRow, null));
    }

    internal void RowsChanged() { if (updateCount == 0) Rebuild(); }

    IEnumerable<BaseRow> Flatten(IEnumerable<BaseRow> rows)
    {
      foreach (var r in rows)
      {
        yield return r;
        foreach (var c in Flatten(r.ChildRows.Items)) yield return c;
      }
    }

    /// <summary>Lays out one line per row and one column per record.</summary>
    public void Rebuild()
    {
      if (updateCount > 0) return;
      CloseEditor();
      shown.Clear();
      shown.AddRange(Flatten(Rows.Items));
      view.Rows.Clear();
      view.Columns.Clear();
      // widths below the column's minimum (a grid not laid out yet) are raised to it
      view.Columns.Add(new DataGridViewTextBoxColumn { Width = Math.Max(rowHeaderWidth, 5), ReadOnly = true, SortMode = DataGridViewColumnSortMode.NotSortable });
      int records = Math.Max(dataSource == null ? 1 : RecordCount, 0);
      for (int i = 0; i < records; i++)
        view.Columns.Add(new DataGridViewTextBoxColumn { Width = Math.Max(recordWidth, 5), SortMode = DataGridViewColumnSortMode.NotSortable });
      foreach (var row in shown)
      {
        int i = view.Rows.Add();
        view.Rows[i].Visible = row.IsShown;
        if (row.Height > 0) view.Rows[i].Height = row.Height;
        if (row is CategoryRow) view.Rows[i].DefaultCellStyle.Font = new Font(view.Font, FontStyle.Bold);
      }
      if (focusedRecord >= records) focusedRecord = Math.Max(0, records - 1);
      SelectCell(shown.FirstOrDefault(r => r is EditorRow && r.IsShown), focusedRecord);
    }

    /// <summary>The value of a row for a record: the record's field, or the row's own Value when unbound.</summary>
    public object GetCellValue(BaseRow row, int record)
    {
      string field = row.Properties.FieldName;
      if (dataSource == null || string.IsNullOrEmpty(field)) return row.Properties.Value;
      var item = GetRecordObject(record);
      if (item == null) return null;
      var prop = manager.GetItemProperties().Find(field, true);
      return prop?.GetValue(item);
    }

    public object GetCellValue(BaseRow row, int record, int cellIndex) => GetCellValue(row, record);

    public void SetCellValue(BaseRow row, int record, object value)
    {
      string field = row.Properties.FieldName;
      if (dataSource == null || string.IsNullOrEmpty(field)) row.Properties.value = value;
      else
      {
        var item = GetRecordObject(record);
        var prop = item == null ? null : manager.GetItemProperties().Find(field, true);
        if (prop == null) return;
        if (value == null || (value is string s && s == "" && prop.PropertyType != typeof(string))) value = DBNull.Value;
        if (value != DBNull.Value && item is DataRowView)
        {
          var type = (item as DataRowView).Row.Table.Columns[field].DataType;
          if (!type.IsInstanceOfType(value)) value = Convert.ChangeType(value, type);
        }
        prop.SetValue(item, value);
        if (item is DataRowView drv && drv.IsEdit) drv.EndEdit();
      }
      CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(row, record, value));
      view.InvalidateColumn(record + 1);
    }

    RepositoryItem EditorOf(BaseRow row, int record, GetCustomRowCellEditEventHandler handler)
    {
      var e = new GetCustomRowCellEditEventArgs(row, record, row.Properties.RowEdit);
      handler?.Invoke(this, e);
      return e.RepositoryItem;
    }

    void FormatCell(DataGridViewCellFormattingEventArgs e)
    {
      if (e.RowIndex < 0 || e.RowIndex >= shown.Count) return;
      var row = shown[e.RowIndex];
      if (e.ColumnIndex == 0)
      {
        e.Value = row.Properties.Caption;
        var header = new CustomDrawRowHeaderCellEventArgs(row, new AppearanceObject(), view.CurrentCell?.RowIndex == e.RowIndex);
        CustomDrawRowHeaderCell?.Invoke(this, header);
        if (header.Appearance.Options.UseBackColor) e.CellStyle.BackColor = header.Appearance.BackColor;
        e.FormattingApplied = true;
        return;
      }
      if (row is CategoryRow) { e.Value = ""; e.CellStyle.BackColor = SystemColors.Control; e.FormattingApplied = true; return; }
      int record = e.ColumnIndex - 1;
      object value = GetCellValue(row, record);
      var edit = EditorOf(row, record, CustomRecordCellEdit);
      string text = edit != null ? edit.GetDisplayText(null, value) : (value == null || value is DBNull ? "" : value.ToString());
      var args = new CustomDrawRowValueCellEventArgs(row, record, new AppearanceObject()) { CellText = text, CellValue = value };
      CustomDrawRowValueCell?.Invoke(this, args);
      e.Value = args.CellText;
      if (args.Appearance.Options.UseBackColor) e.CellStyle.BackColor = args.Appearance.BackColor;
      if (args.Appearance.Options.UseForeColor) e.CellStyle.ForeColor = args.Appearance.ForeColor;
      e.FormattingApplied = true;
    }

    /// <summary>Opens the editor of the focused cell (unless the row is read-only or a handler cancels).</summary>
    public void ShowEditor()
    {
      var row = FocusedRow;
      var cell = view.CurrentCell;
      if (row == null || row is CategoryRow || cell == null || cell.ColumnIndex < 1) return;
      if (row.Properties.ReadOnly == true || !OptionsBehavior.Editable) return;
      var cancel = new CancelEventArgs();
      ShowingEditor?.Invoke(this, cancel);
      if (cancel.Cancel) return;
      CloseEditor();
      int record = cell.ColumnIndex - 1;
      var item = EditorOf(row, record, CustomRecordCellEditForEditing) ?? EditorOf(row, record, CustomRecordCellEdit) ?? new RepositoryItemTextEdit();
      if (item.ReadOnly) return;
      var editor = item.CreateEditor();
      editor.EditValue = GetCellValue(row, record);
      editor.Bounds = view.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
      view.Controls.Add(editor);
      activeEditor = editor; editorRow = row; editorRecord = record;
      editor.Leave += (s, e) => CloseEditor();
      editor.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) CloseEditor(); else if (e.KeyCode == Keys.Escape) { activeEditor = null; view.Controls.Remove(editor); } };
      editor.Focus();
      ShownEditor?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Writes the open editor's value to the cell and closes it.</summary>
    public bool PostEditor()
    {
      if (activeEditor == null) return true;
      var e = new BaseContainerValidateEditorEventArgs(activeEditor.EditValue);
      ValidatingEditor?.Invoke(this, e);
      if (!e.Valid) return false;
      SetCellValue(editorRow, editorRecord, e.Value);
      return true;
    }

    public void CloseEditor()
    {
      var editor = activeEditor;
      if (editor == null) return;
      PostEditor();
      activeEditor = null;
      view.Controls.Remove(editor);
      editor.Dispose();
    }

    public void UpdateFocusedRecord() => PostEditor();

    public override void Refresh() { base.Refresh(); view.Invalidate(); }
  }

  public class VGridControl : VGridControlBase { }

  /// <summary>Shows the properties of SelectedObject in a PropertyGrid.</summary>
  public class PropertyGridControl : VGridControl
  {
    readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };
    public PropertyGridControl() { Controls.Clear(); Controls.Add(grid); }
    public object SelectedObject { get => grid.SelectedObject; set => grid.SelectedObject = value; }
    public override int RecordCount => grid.SelectedObject == null ? 0 : 1;
    public System.Windows.Forms.PropertySort PropertySort { get => grid.PropertySort; set => grid.PropertySort = value; }
    /// <summary>Kept only: the PropertyGrid shows the browsable properties of the object</summary>
    public bool AutoGenerateRows { get; set; } = true;
  }
}

namespace DevExpress.XtraVerticalGrid.Rows
{
  public class RowProperties
  {
    internal object value;
    internal BaseRow Row;
    public RowProperties() { }
    public RowProperties(string fieldName) { FieldName = fieldName; }
    public bool? ReadOnly { get; set; } = false;
    public string FieldName { get; set; } = "";
    public string Caption { get; set; } = "";
    public RepositoryItem RowEdit { get; set; }
    public object Value { get => value; set { this.value = value; Row?.Grid?.Invalidate(true); } }
    public int ImageIndex { get; set; } = -1;
  }

  public class BaseRow
  {
    bool visible = true;
    internal VGridControlBase grid;

    public BaseRow() { ChildRows = new VGridRows(null, this); Properties = new RowProperties { Row = this }; }

    public RowProperties Properties { get; }
    public VGridRows ChildRows { get; }
    public BaseRow ParentRow { get; internal set; }
    /// <summary>Depth of the row: 0 at the top</summary>
    public int Level => ParentRow == null ? 0 : ParentRow.Level + 1;
    public AppearanceObject Appearance { get; } = new AppearanceObject();
    public string Name { get; set; }
    public object Tag { get; set; }
    public int Height { get; set; }
    public bool Expanded { get; set; } = true;
    /// <summary>A disabled row is shown but not edited</summary>
    public bool Enabled { get => Properties.ReadOnly != true; set => Properties.ReadOnly = !value; }
    public bool Visible { get => visible; set { visible = value; Grid?.RowsChanged(); } }
    internal bool IsShown => visible && (ParentRow == null || ParentRow.IsShown);
    public int Index => ParentRow != null ? ParentRow.ChildRows.IndexOf(this) : Grid?.Rows.IndexOf(this) ?? -1;
    public VGridControlBase Grid
    {
      get => grid;
      internal set { grid = value; ChildRows.Grid = value; foreach (BaseRow r in ChildRows) r.Grid = value; }
    }
  }

  public class EditorRow : BaseRow
  {
    public EditorRow() { }
    public EditorRow(string fieldName) { Properties.FieldName = fieldName; }
  }

  public class CategoryRow : BaseRow
  {
    public CategoryRow() { }
    public CategoryRow(string caption) { Properties.Caption = caption; }
  }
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
    public string CellText { get; set; }
    public object CellValue { get; internal set; }
    public bool Handled { get; set; }
    public Graphics Graphics => null;
    public Rectangle Bounds => Rectangle.Empty;
  }

  public delegate void CustomDrawRowHeaderCellEventHandler(object sender, CustomDrawRowHeaderCellEventArgs e);
  public class CustomDrawRowHeaderCellEventArgs : EventArgs
  {
    public CustomDrawRowHeaderCellEventArgs(Rows.BaseRow row, AppearanceObject appearance, bool focused) { Row = row; Appearance = appearance; Focused = focused; }
    public Rows.BaseRow Row { get; }
    public AppearanceObject Appearance { get; }
    public bool Focused { get; }
    public bool Handled { get; set; }
  }

  public delegate void GetCustomRowCellEditEventHandler(object sender, GetCustomRowCellEditEventArgs e);
  public class GetCustomRowCellEditEventArgs : EventArgs
  {
    public GetCustomRowCellEditEventArgs(Rows.BaseRow row, int recordIndex, RepositoryItem item) { Row = row; RecordIndex = recordIndex; RepositoryItem = item; }
    public Rows.BaseRow Row { get; }
    public int RecordIndex { get; }
    public int CellIndex => 0;
    public RepositoryItem RepositoryItem { get; set; }
  }

  public delegate void IndexChangedEventHandler(object sender, IndexChangedEventArgs e);
  public class IndexChangedEventArgs : EventArgs
  {
    public IndexChangedEventArgs(int newIndex, int oldIndex) { NewIndex = newIndex; OldIndex = oldIndex; }
    public int NewIndex { get; }
    public int OldIndex { get; }
  }

  public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
  public class FocusedRowChangedEventArgs : EventArgs
  {
    public FocusedRowChangedEventArgs(Rows.BaseRow row, Rows.BaseRow oldRow) { Row = row; OldRow = oldRow; }
    public Rows.BaseRow Row { get; }
    public Rows.BaseRow OldRow { get; }
  }

  public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
  public class CellValueChangedEventArgs : EventArgs
  {
    public CellValueChangedEventArgs(Rows.BaseRow row, int recordIndex, object value) { Row = row; RecordIndex = recordIndex; Value = value; }
    public Rows.BaseRow Row { get; }
    public int RecordIndex { get; }
    public object Value { get; }
  }
}

namespace DevExpress.XtraEditors.Controls
{
  public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
  public class BaseContainerValidateEditorEventArgs : EventArgs
  {
    public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
    public object Value { get; set; }
    public bool Valid { get; set; } = true;
    public string ErrorText { get; set; }
  }
}
