// Stand-in for DevExpress XtraGrid's banded views (DevExpress.XtraGrid.Views.BandedGrid): an AdvBandedGridView is a
// GridView (Grid.cs) whose columns are grouped into bands; the DataGridView shows the band's caption above the captions of
// its columns (header row of two lines), a band fixed to the left freezes its columns, a band's width is the sum of its
// columns' widths. Column widths changed by the user raise ColumnWidthChanged and the band's BandWidthChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.Base
{
  public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

  public delegate void ColumnEventHandler(object sender, ColumnEventArgs e);
  public class ColumnEventArgs : EventArgs
  {
    public ColumnEventArgs(GridColumn column) { Column = column; }
    public GridColumn Column { get; }
  }
}

namespace DevExpress.XtraGrid.Columns
{
  public enum FixedStyle { None, Left, Right }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
  /// <summary>A column of a banded view: the band it stands in</summary>
  public class BandedGridColumn : GridColumn
  {
    internal BandedGridColumn(DataGridViewColumn column) : base(column) { }
    public BandedGridColumn() { }
    public GridBand OwnerBand { get; internal set; }
  }

  public delegate void BandEventHandler(object sender, BandEventArgs e);
  public class BandEventArgs : EventArgs
  {
    public BandEventArgs(GridBand band) { Band = band; }
    public GridBand Band { get; }
  }

  public class OptionsCustomization
  {
    readonly AdvBandedGridView view;
    internal OptionsCustomization(AdvBandedGridView view) { this.view = view; }
    public bool AllowChangeBandParent { get; set; } = true;
    public bool AllowChangeColumnParent { get; set; } = true;
    /// <summary>The user drags column headers to reorder them</summary>
    public bool AllowColumnMoving { get => view.GridControl.AllowUserToOrderColumns; set => view.GridControl.AllowUserToOrderColumns = value; }
  }

  /// <summary>A band: a caption over a group of columns</summary>
  public class GridBand
  {
    internal readonly AdvBandedGridView view;
    internal GridBand(AdvBandedGridView view) { this.view = view; Columns = new GridBandColumnCollection(this); }
    public string Caption { get => caption; set { caption = value; view.GridControl?.Invalidate(); } }
    string caption = "";
    public GridBandColumnCollection Columns { get; }

    /// <summary>A band fixed to the left keeps its columns in view (frozen)</summary>
    public FixedStyle Fixed { get => fixedStyle; set { fixedStyle = value; foreach (var c in Columns) c.column.Frozen = value == FixedStyle.Left; } }
    FixedStyle fixedStyle;

    /// <summary>The sum of the visible columns' widths; a new width is shared out in proportion to them</summary>
    public int Width
    {
      get => Columns.Where(c => c.Visible).Sum(c => c.Width);
      set
      {
        var shown = Columns.Where(c => c.Visible).ToList();
        int old = Width;
        if (shown.Count == 0 || value <= 0 || old == value) return;
        int left = value;
        for (int i = 0; i < shown.Count; i++)
        {
          int w = i == shown.Count - 1 ? left : Math.Max(1, shown[i].Width * value / old);
          left -= w;
          shown[i].Width = Math.Max(1, w);
        }
      }
    }
  }

  /// <summary>The columns of one band; a column taken out of its band leaves the grid (a column without a band isn't shown)</summary>
  public class GridBandColumnCollection : IEnumerable<BandedGridColumn>
  {
    readonly GridBand band;
    readonly List<BandedGridColumn> items = new List<BandedGridColumn>();
    internal GridBandColumnCollection(GridBand band) { this.band = band; }
    public int Count => items.Count;
    public BandedGridColumn this[int index] => items[index];

    public void Add(BandedGridColumn column)
    {
      column.OwnerBand?.Columns.items.Remove(column);
      items.Add(column);
      column.OwnerBand = band;
      column.column.Frozen = band.Fixed == FixedStyle.Left;
    }

    public void Clear()
    {
      foreach (var c in items)
      {
        c.OwnerBand = null;
        c.column.DataGridView?.Columns.Remove(c.column);
      }
      items.Clear();
    }

    public IEnumerator<BandedGridColumn> GetEnumerator() => items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  public class GridBandCollection : IEnumerable<GridBand>
  {
    readonly AdvBandedGridView view;
    readonly List<GridBand> items = new List<GridBand>();
    internal GridBandCollection(AdvBandedGridView view) { this.view = view; }
    public int Count => items.Count;
    public GridBand this[int index] => items[index];

    public GridBand Add()
    {
      view.Attach();
      var band = new GridBand(view);
      items.Add(band);
      view.GridControl?.Invalidate();
      return band;
    }

    /// <summary>Removes the band; its columns stay without a band</summary>
    public void RemoveAt(int index)
    {
      foreach (var c in items[index].Columns) c.OwnerBand = null;
      items.RemoveAt(index);
      view.GridControl?.Invalidate();
    }

    public void Clear()
    {
      foreach (var b in items) foreach (var c in b.Columns) c.OwnerBand = null;
      items.Clear();
    }

    public IEnumerator<GridBand> GetEnumerator() => items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  /// <summary>The view's columns: new columns are banded columns</summary>
  public class BandedGridColumnCollection : GridColumnCollection
  {
    readonly AdvBandedGridView view;
    internal BandedGridColumnCollection(AdvBandedGridView view) : base(view) { this.view = view; }

    public new BandedGridColumn Add()
    {
      view.GridControl.AutoGenerateColumns = false;
      var column = new BandedGridColumn(new DataGridViewTextBoxColumn());
      base.Add(column);
      return column;
    }
  }

  public class AdvBandedGridView : GridView
  {
    public AdvBandedGridView() { Bands = new GridBandCollection(this); OptionsCustomization = new OptionsCustomization(this); }
    public GridBandCollection Bands { get; }
    public OptionsCustomization OptionsCustomization { get; }
    public new BandedGridColumnCollection Columns => new BandedGridColumnCollection(this);

    public event ColumnEventHandler ColumnWidthChanged;
    public event BandEventHandler BandWidthChanged;

    public void BeginUpdate() => GridControl.BeginUpdate();
    public void EndUpdate() => GridControl.EndUpdate();
    /// <summary>Ends the cell's edit, handing its value to the bound row</summary>
    public void PostEditor() => GridControl.EndEdit();

    GridControl attached;
    /// <summary>Joins the grid it shows in: a header row of two lines (band caption over column caption)</summary>
    internal void Attach()
    {
      if (GridControl == null || attached == GridControl) return;
      attached = GridControl;
      attached.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      attached.ColumnHeadersHeight = 2 * (attached.Font.Height + 6);
      attached.CellPainting += PaintHeader;
      attached.ColumnWidthChanged += (s, e) =>
      {
        var column = Wrap(e.Column);
        ColumnWidthChanged?.Invoke(this, new ColumnEventArgs(column));
        if (column is BandedGridColumn b && b.OwnerBand != null) BandWidthChanged?.Invoke(this, new BandEventArgs(b.OwnerBand));
      };
    }

    void PaintHeader(object sender, DataGridViewCellPaintingEventArgs e)
    {
      if (e.RowIndex != -1 || e.ColumnIndex < 0 || !(Wrap(GridControl.Columns[e.ColumnIndex]) is BandedGridColumn column) || column.OwnerBand == null)
        return;
      var cell = e.CellBounds;
      int half = cell.Height / 2;
      e.Paint(e.ClipBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
      // the band's caption is centred over all its shown columns: each header cell draws its part of it
      var shown = column.OwnerBand.Columns.Where(c => c.Visible).OrderBy(c => c.column.DisplayIndex).ToList();
      int before = shown.TakeWhile(c => c != column).Sum(c => c.Width);
      var bandRect = new Rectangle(cell.X - before, cell.Y, column.OwnerBand.Width, half);
      var state = e.Graphics.Save();
      e.Graphics.SetClip(new Rectangle(cell.X, cell.Y, cell.Width, half));
      TextRenderer.DrawText(e.Graphics, column.OwnerBand.Caption, e.CellStyle.Font, bandRect, e.CellStyle.ForeColor,
        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
      e.Graphics.Restore(state);
      using (var pen = new Pen(GridControl.GridColor))
        e.Graphics.DrawLine(pen, cell.Left, cell.Top + half, cell.Right, cell.Top + half);
      TextRenderer.DrawText(e.Graphics, column.Caption, e.CellStyle.Font, new Rectangle(cell.X, cell.Y + half, cell.Width, cell.Height - half),
        e.CellStyle.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
      e.Handled = true;
    }
  }
}
