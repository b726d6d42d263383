/*
 * Narrows the free keys to the w_proezd codes of an ISSO that i_mp_proezd rows matching the
 * caller's filter do not already use.
 */
using System;
using System.Linq;

namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_MP_PROEZD : ais7DataTableDriver
    {
        public override int[] FreeKeys(int cIsso, string filter)
        {
            // Only filters that mention n_ps, checked case-insensitively, take this path; an empty
            // filter or any other filter returns the base result.
            if (string.IsNullOrEmpty(filter) || filter.ToLower().IndexOf("n_ps") == -1) return base.FreeKeys(cIsso, filter);

            var db = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.Iais7Database>();

            // Placeholder {1} is cIsso and {0} is the caller's filter, spliced in verbatim as the
            // subquery's where clause; each returned row becomes one int, in reader order.
            var dt = db.ExecSQLReader(string.Format("select w_proezd from i_proezd where C_ISSO={1} and w_proezd not in (select w_proezd from i_mp_proezd where {0} )", filter, cIsso));

            int[] res = new int[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++) res[i] = Convert.ToInt32(dt.Rows[i]["w_proezd"]);
            return res;
        }
    }
}
