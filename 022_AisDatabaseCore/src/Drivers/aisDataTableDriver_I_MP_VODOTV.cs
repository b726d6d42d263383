/*
 * Decides free keys from the Y_mp_vodotv flag of the i_mp row that the filter selects: a true flag
 * returns null, anything else returns an empty array.
 */
using System;
using System.Linq;

using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_MP_VODOTV : aisDataTableDriver
    {

        public override int[] FreeKeys(int cIsso, string filter)
        {
            if (string.IsNullOrEmpty(filter))
                return base.FreeKeys(cIsso, filter);

            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            string sql = $"select Y_mp_vodotv from i_mp where {filter}";

            var dataObj = db.ExecSQLScalar(sql);

            // No row gives a null scalar, which Convert.ToBoolean reads as false, so DBNull, false
            // and no row all end in an empty array.
            if (dataObj != DBNull.Value && System.Convert.ToBoolean(dataObj))
                return null;

            return new int[0];
        }
	}
}
