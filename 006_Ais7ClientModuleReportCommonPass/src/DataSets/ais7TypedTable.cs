// The table of a typed DataSet: its columns given by name and type, its rows of the DataSet's row class.
using System;
using System.Data;

namespace Ais7ClientModuleReportCommon
{
  public class ais7TypedTable<TRow> : DataTable where TRow : DataRow
  {
    readonly Func<DataRowBuilder, TRow> newRow;

    protected ais7TypedTable(string name, Func<DataRowBuilder, TRow> newRow, params object[] columns) : base(name)
    {
      this.newRow = newRow;
      for (int i = 0; i < columns.Length; i += 2)
        Columns.Add((string)columns[i], (Type)columns[i + 1]);
    }

    public TRow this[int index] => (TRow)Rows[index];
    public int Count => Rows.Count;
    protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => newRow(builder);
    protected override Type GetRowType() => typeof(TRow);
  }

  public static class ais7TypedRow
  {
    /// <summary>Value of a column; the type's default where the row holds none.</summary>
    public static T Value<T>(this DataRow row, string column) => row[column] is T value ? value : default(T);
  }
}
