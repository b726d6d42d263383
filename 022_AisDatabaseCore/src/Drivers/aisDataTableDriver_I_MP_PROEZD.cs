/*
 * Finds the w_proezd codes of an ISSO in i_proezd that no i_mp_proezd row matching the filter
 * uses, but only when the filter mentions n_ps.
 */
using System;
using System.Linq;

using AisModuleCore;
using System.Data;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_MP_PROEZD : aisDataTableDriver
    {

        public override int[] FreeKeys(int cIsso, string filter)
        {
            // A missing filter, or one without "n_ps" in any letter case, uses the base free-key
            // logic.
            if (string.IsNullOrEmpty(filter) || filter.ToLower().IndexOf("n_ps") == -1)
                return base.FreeKeys(cIsso, filter);

            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Placeholder {1} is cIsso and {0} is the filter, so the filter limits only the
            // i_mp_proezd subquery.
            string sql = string.Format("select w_proezd from i_proezd where C_ISSO={1} and w_proezd not in (select w_proezd from i_mp_proezd where {0} )", filter, cIsso);
            DataTable ds = db.ExecSQLReader(sql);

            int[] value = new int[ds.Rows.Count];
            for (int i = 0; i < ds.Rows.Count; i++)
                value[i] = System.Convert.ToInt32(ds.Rows[i]["w_proezd"]);
            return value;
        }
    }
}
