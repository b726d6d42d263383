/*
 * Takes its volume from ais7RemWorkVolume_1140_ but applies only when I_SMOTR has a C_SMOTR 10 row
 * and RAST is null or below 0.0001.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_1150_ : ais7RemWorkVolume_1140_
    {
        public override bool IsNesessary(int cIsso)
        {
            return ((Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_SMOTR where C_SMOTR = 10 and C_ISSO = " + cIsso.ToString())) > 0) && (Convert.ToDouble(database.ExecSQLScalar("select coalesce(RAST, 0) from I_ISSO where C_ISSO = " + cIsso.ToString())) < 0.0001));
        }
    }
}
