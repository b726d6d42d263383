using System;
using System.Data;
using AisIssoCore.ColumnsRule;
using AisIssoCore.IssoOb;
using AisIssoEnum;
using TorvoTra.CheckPoint;
using Xunit;

namespace AisTests
{
  public class IssoCoreTests
  {
    [Fact]
    public void XFactorTablesInterpolateBetweenNodesAndHoldEndValues()
    {
      // узел таблицы формулы 5.12: ξ = 0.67, μ = 0.5
      Assert.Equal(8.0, X_factor.Get_ε(0.5, 0.67), 6);
      // середина ячейки по ξ и μ: (8.41 + 6.25 + 10.8 + 8.0) / 4
      Assert.Equal(8.365, X_factor.Get_ε(0.45, 0.335), 6);
      // за пределами таблицы 5.40 - значение крайней точки
      Assert.Equal(1.65, X_factor.Get_χ_X4(20.0, RibJoinType.Weld), 6);
    }

    /// <summary>
    /// Правила зависимых полей (027): пустой тип опоры вместо 20 предлагает очистить размеры насадки, смена типа опорной
    /// части между кодами выше 20 оставляет ее расширенные параметры
    /// </summary>
    [Fact]
    public void ColumnsRulesAskToClearOnlyInapplicableFields()
    {
      var t = new DataTable();
      foreach (var c in new[] { "c_typogop", "c_typopch" })
        t.Columns.Add(c, typeof(short));
      foreach (var c in new[] { "rigel_x", "rigel_y", "c_constopch", "c_typpro", "marka" })
        t.Columns.Add(c);
      var row = t.Rows.Add((short)20, (short)30, "1", null, "1", null, null);
      Assert.True(new aisColumnsRule_I_OPORA().IsNeedClear(row, "c_typogop", DBNull.Value));
      Assert.False(new aisColumnsRule_I_OP_CH().IsNeedClear(row, "c_typopch", (short)40));
      Assert.True(new aisColumnsRule_I_OP_CH().IsNeedClear(row, "c_typopch", (short)10));
    }

    /// <summary>
    /// Высота ограждения (027 ais7IssoOb): тротуар уже 0.75 м - не служебный проход, требуется высота как без тротуара
    /// </summary>
    [Fact]
    public void BarrierHeightWithNarrowSidewalkIsAsWithoutSidewalk()
    {
      Assert.Equal(1.1, ais7IssoOb.GetObHeight(ais7UsLevel.У4, ais7EnumWheOb.DOUBLE_WIDE_WHEEL, 0.6), 6);
      Assert.Equal(0.9, ais7IssoOb.GetObHeight(ais7UsLevel.У4, ais7EnumWheOb.DOUBLE_WIDE_WHEEL, 0.8), 6);
    }
  }
}
