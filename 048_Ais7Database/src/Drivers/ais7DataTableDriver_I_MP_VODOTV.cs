/*
 * Free keys depend on the Y_mp_vodotv flag of the i_mp row the filter picks. A true flag gives
 * null, a false or DBNull flag gives an empty array, and an empty filter defers to the base
 * driver.
 */
using AisDatabaseCore;
using System;
using System.Linq;

namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_MP_VODOTV : ais7DataTableDriver
    {
        public override int[] FreeKeys(int cIsso, string filter)
        {
            if (string.IsNullOrEmpty(filter)) return base.FreeKeys(cIsso, filter);

            var dbase = AisModuleCore.aisAppCoordinator.Instance.GetModule<Iais7Database>();

            // The filter is inserted as-is as the where clause, and ExecSQLScalar reads back a
            // single value.
            string sql = string.Format("select Y_mp_vodotv from i_mp where {0}", filter);

            object val = dbase.ExecSQLScalar(sql);

            if (val != DBNull.Value && Convert.ToBoolean(val)) return null;

            return new int[] { };
        }
    }
}
