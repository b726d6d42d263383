// Stand-in for DevExpress.Data (part of the DevExpress stand-in library): the grid's selection event.
using System;

namespace DevExpress.Data
{
  public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
  public class SelectionChangedEventArgs : EventArgs { }
}

namespace DevExpress.Data
{
  public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.XtraGrid
{
  public enum ColumnSortMode { Default, Value, DisplayText, Custom }
}
