/*
 * Derives free keys from the N_ZNAK value of the i_podxod row that the filter selects: a true
 * value runs the base free-key logic with the same filter, anything else frees no keys.
 */
using System;
using System.Linq;

using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_PODXOD_ZNAK : aisDataTableDriver
    {

        public override int[] FreeKeys(int cIsso, string filter)
        {
            if (string.IsNullOrEmpty(filter))
                return base.FreeKeys(cIsso, filter);

            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            string sql = $"select N_ZNAK from i_podxod where {filter}";

            var dataObj = db.ExecSQLScalar(sql);

            // A nonzero number counts as true; DBNull, zero, false or no row gives an empty array.
            if (dataObj != DBNull.Value && System.Convert.ToBoolean(dataObj))
                return base.FreeKeys(cIsso, filter);

            return new int[0];
        }

	}
}
