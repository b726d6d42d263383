/*
 * Keys I_MP rows on n_ps, listed in order. Free keys for an ISSO are the n_ps values in i_ps that
 * no i_mp row matching the same filter uses yet.
 */
using System;
using System.Linq;

using AisModuleCore;
using System.Data;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_MP : aisDataTableDriver
    {
        public aisDataTableDriver_I_MP()
        {
            idColumn = 1;
            valueColumn = 1;
        }

        public override aisSQL GetSql()
        {

            return new aisSQL()
            {
                select = "n_ps, n_ps",
                from = "i_mp",
                order = "1"
            };
        }

        public override int[] FreeKeys(int cIsso, string filter)
        {
            // Without a filter the base free-key logic applies.
            if (string.IsNullOrEmpty(filter))
                return base.FreeKeys(cIsso, filter);
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // The filter is spliced into both queries, so it must be valid against both i_ps and
            // i_mp; e.g. cIsso 12 and "n_ps > 3" give "... c_isso = 12 and n_ps > 3 and n_ps not
            // in (... c_isso = 12 and n_ps > 3 )".
            string sql = string.Format("select n_ps from i_ps where c_isso = {0} and {1} and n_ps not in (select n_ps from i_mp where c_isso = {0} and {1} )", cIsso, filter);
            DataTable ds = db.ExecSQLReader(sql);

            // No rows gives an empty array.
            int[] value = new int[ds.Rows.Count];
            for (int i = 0; i < ds.Rows.Count; i++)
                value[i] = System.Convert.ToInt32(ds.Rows[i]["n_ps"]);
            return value;
        }

        public override string SecondaryKeyName
        {
            get { return "N_PS"; }
        }

    }
}
