using System;
using System.Data;
using System.Linq;
using AisModuleCore;

namespace AisIssoCore.DefectsTree
{
    /// <summary>
    /// Дефект ИССО для ведомостей и краткой формы: по последнему описанию развития (I_DEF_MOD, I_DEF_DESCR)
    /// </summary>
    public class aisIssoDefect
    {
        /// <summary>Порядковый номер в ведомости</summary>
        public int Ord { get; private set; }
        public int NDef { get; private set; }
        public string Location { get; private set; }
        public string NDefect { get; private set; }
        public string Params { get; private set; }
        public string Category { get; private set; }
        public string RemontInfo { get; private set; }

        public override string ToString() { return Ord + "/" + NDef; }

        /// <summary>
        /// Дефекты ИССО, отобранные условием filter на I_DEFECT, по порядку конструкций
        /// </summary>
        public static aisIssoDefect[] Create(int cIsso, string filter)
        {
            var tree = aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>();
            var rows = aisIssoDefectsTree.db.ExecSQLReader($@"select I_DEFECT.*, n_defect, l_def, n_rem, v_rem, sn_unit_dime,
                    (select string_agg(n_defparam || ': ' || value, '; ' order by c_defparam) from i_def_descr join s_defparam using (c_defparam)
                        where i_def_descr.c_isso = I_DEFECT.c_isso and i_def_descr.n_def = I_DEFECT.n_def and i_def_descr.date = i_def_mod.date) as params
                from I_DEFECT left join s_defect using (c_defect)
                    left join i_def_mod on i_def_mod.c_isso = I_DEFECT.c_isso and i_def_mod.n_def = I_DEFECT.n_def
                        and i_def_mod.date = (select max(date) from i_def_mod m where m.c_isso = I_DEFECT.c_isso and m.n_def = I_DEFECT.n_def)
                    left join s_rem using (c_rem) left join s_unit_dimension on c_unit_dimen = ind_unit
                where I_DEFECT.c_isso = @c_isso and ({filter}) order by I_DEFECT.c_gr_constr, n_constr, I_DEFECT.n_def", aisIssoDefectsTree.CIssoParam(cIsso)).Rows.Cast<DataRow>();
            return rows.Select((r, i) =>
            {
                int cGrConstr = Convert.ToInt32(r["c_gr_constr"]), nConstr = r["n_constr"] == DBNull.Value ? int.MinValue : Convert.ToInt32(r["n_constr"]);
                string main = tree.GetConstrMainName(cGrConstr, nConstr), full = tree.GetConstrFullName(cGrConstr, nConstr);
                Func<string, string> cat = c => r[c].ToString() == r[c + "1"].ToString() ? r[c].ToString() : r[c] + "/" + r[c + "1"];
                return new aisIssoDefect
                {
                    Ord = i + 1,
                    NDef = Convert.ToInt32(r["n_def"]),
                    Location = (main.StartsWith(full) ? main : main + ", " + full) + (r["l_def"] == DBNull.Value ? "" : ", " + r["l_def"]),
                    NDefect = r["n_defect"].ToString(),
                    Params = r["params"].ToString(),
                    Category = $"Б{cat("b")} Д{cat("d")} Р{cat("r")}" + (true.Equals(r["g"]) || true.Equals(r["g1"]) ? " Г" : ""),
                    RemontInfo = r["n_rem"] == DBNull.Value ? "" : $"{r["n_rem"]} ({r["v_rem"]} {r["sn_unit_dime"]})"
                };
            }).ToArray();
        }
    }
}
