/*
 * Carries resolved overhead, profit and main formula strings together with VAT, transport and
 * coefficient values.
 */
namespace Ais7Price
{
    public class ais7FormulaString
    {
        public string nakl = ""; public string prib = ""; 
        public string main = "";
        public double NDS = 0;
        public double Transport = 0;
        public double K = 1;
        public ais7FormulaString() { }
    }
}
