/*
 * Represents one markup scheme read from a database row, with separate overhead, profit and
 * coefficient values for summer and winter. GetFormula picks the seasonal set and expands
 * placeholders, so the main formula holds the overhead and profit text directly.
 */
using System;
using System.Data;

namespace Ais7Price
{
    public class ais7Nakrutka
    {
        /// <summary>
        /// Each access builds a new instance with id -1 and empty formulas.
        /// </summary>
        public static ais7Nakrutka Default { get { return new ais7Nakrutka() { name = "Схема по умолчанию" }; } }
        public Int16 id = -1;
        public string name = "";
        string naklL = ""; 
        string naklZ = ""; 
        string pribL = "";
        string pribZ = "";
        /// <summary>
        /// The coefficients stay 1 when the row leaves K_L or K_Z null.
        /// </summary>
        double kL = 1, kZ = 1;
        double nds = 0; double transport = 0;
        string main = "";
        private ais7Nakrutka() {  }
        public ais7Nakrutka(DataRow row)
        {
            id = Convert.ToInt16(row["C_NAKRUTKA"]);
            name = row["N_NAKRUTKA"].ToString();
            naklL = row["NAKL_L"].ToString();
            naklZ = row["NAKL_Z"].ToString();
            pribL = row["PRIB_L"].ToString();
            pribZ = row["PRIB_Z"].ToString();
            main = row["MAIN"].ToString();
            if (!row.IsNull("K_L"))
                kL = Convert.ToDouble(row["K_L"]);
            if (!row.IsNull("K_Z"))
                kZ = Convert.ToDouble(row["K_Z"]);
            // NDS is converted through Int16, so it is held as a whole number.
            if (!row.IsNull("NDS"))
                nds = Convert.ToInt16(row["NDS"]);
            if (!row.IsNull("TRANSPORT"))
                transport = Convert.ToDouble(row["TRANSPORT"]);
        }
        /// <summary>
        /// Replaces the profit placeholder inside the overhead text, then the overhead placeholder
        /// inside the profit text using the already-expanded overhead. This resolves one level of
        /// cross-reference. The coefficient placeholder becomes the seasonal K as text, main is
        /// expanded last from the finished pieces, and all three strings are lowercased.
        /// </summary>
        public ais7FormulaString GetFormula(bool is4Winter)
        {
            ais7FormulaString res = new ais7FormulaString();
            res.nakl = naklL; res.prib = pribL; res.K = kL;
            res.NDS = nds; res.Transport = transport;
            if (is4Winter)
            {
                res.nakl = naklZ;
                res.prib = pribZ;
                res.K = kZ;
            }
            res.main = main;
            res.nakl = res.nakl.Replace(ais7PriceFormula.GetSValue(ais7PriceFormulaValue.Prib), res.prib);
            res.prib = res.prib.Replace(ais7PriceFormula.GetSValue(ais7PriceFormulaValue.Nakl), res.nakl);
            res.nakl = res.nakl.Replace(ais7PriceFormula.GetSValue(ais7PriceFormulaValue.kSl), res.K.ToString());
            res.prib = res.prib.Replace(ais7PriceFormula.GetSValue(ais7PriceFormulaValue.kSl), res.K.ToString());

            res.main = res.main.Replace(ais7PriceFormula.GetSValue(ais7PriceFormulaValue.Nakl), res.nakl);
            res.main = res.main.Replace(ais7PriceFormula.GetSValue(ais7PriceFormulaValue.Prib), res.prib);
            res.main = res.main.Replace(ais7PriceFormula.GetSValue(ais7PriceFormulaValue.kSl), res.K.ToString());

            res.main = res.main.ToLower();
            res.nakl = res.nakl.ToLower();
            res.prib = res.prib.ToLower();
            return res;
        }

        /// <summary>
        /// Two schemes are equal when their ids match, regardless of name or formulas.
        /// </summary>
        public override bool Equals(object obj)
        {
            ais7Nakrutka other = obj as ais7Nakrutka;
            return other != null && other.id == id;
        }
        public override string ToString()
        {
            return name;
        }
        public override int GetHashCode()
        {
            return id.GetHashCode();
        }
    }
}
