using System;
using System.Data;
using MimeBex;
using Xunit;

namespace AisTests
{
  public class MimeBexTests
  {
    [Fact]
    public void DataTableRoundTripKeepsTypesValuesAndNulls()
    {
      var dt = new DataTable("i_test");
      foreach (var t in new[] { typeof(int), typeof(string), typeof(double), typeof(DateTime), typeof(bool), typeof(byte[]), typeof(decimal), typeof(Guid), typeof(long), typeof(short), typeof(ulong) })
        dt.Columns.Add("c_" + t.Name.Replace("[]", "s"), t);
      dt.Rows.Add(1, "Мост через р. Волга", 12.5, new DateTime(2021, 3, 4, 5, 6, 7, 890), true, new byte[] { 0, 1, 255 }, 123.456m, Guid.NewGuid(), 1L << 40, (short)-7, ulong.MaxValue);
      dt.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
      dt.Rows.Add(-2, "", -0.25, DateTime.MinValue, false, new byte[0], -1m, Guid.Empty, -1L, short.MaxValue, 0UL);

      var back = new aisBinaryIStream(aisBinaryOStream.SerializeDataTable(dt)).ReadDataTable();

      Assert.Equal(dt.TableName, back.TableName);
      Assert.Equal(dt.Columns.Count, back.Columns.Count);
      for (int c = 0; c < dt.Columns.Count; c++)
      {
        Assert.Equal(dt.Columns[c].ColumnName, back.Columns[c].ColumnName);
        Assert.Equal(dt.Columns[c].DataType, back.Columns[c].DataType);
      }
      Assert.Equal(dt.Rows.Count, back.Rows.Count);
      for (int r = 0; r < dt.Rows.Count; r++)
        Assert.Equal(dt.Rows[r].ItemArray, back.Rows[r].ItemArray);

      // таблица в столбце таблицы
      var outer = new DataTable("o");
      outer.Columns.Add("t", typeof(DataTable));
      outer.Rows.Add(dt);
      var inner = (DataTable)new aisBinaryIStream(aisBinaryOStream.SerializeDataTable(outer)).ReadDataTable().Rows[0][0];
      Assert.Equal(dt.Rows[0].ItemArray, inner.Rows[0].ItemArray);
    }

    [Fact]
    public void UnsupportedColumnTypeIsRefused()
    {
      var dt = new DataTable("t");
      dt.Columns.Add("c", typeof(char));
      dt.Rows.Add('x');
      var e = Assert.Throws<NotImplementedException>(() => aisBinaryOStream.SerializeDataTable(dt));
      Assert.Contains("System.Char", e.Message);
    }
  }
}
