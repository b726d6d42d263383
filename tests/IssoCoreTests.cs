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
  }
}
