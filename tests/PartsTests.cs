using Ais7Price;
using Xunit;

namespace AisTests
{
  public class PartsTests
  {
    [Fact]
    public void PriceFormulaEvaluatesSubstitutedValuesAndReportsBrokenFormula()
    {
      // values substituted into a markup formula: either decimal point, negative value, power before product
      Assert.Equal(23.85, ais7PriceFormula.Exec("(100+-50)*0,117+2*3^2"), 6);
      Assert.Null(new ais7PriceFormula(ais7PriceFormula.NaklFormula).CheckFormulaSilent());
      Assert.Equal("Не хватает закрывающей скобки ')'.", new ais7PriceFormula("(ЗпРаб+ЗпМаш").CheckFormulaSilent());
    }
  }
}
