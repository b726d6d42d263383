/*
 * Keeps the inherited volume and applies only when I_PODXOD_VODOTV has a row with C_VODOTV 20, 70,
 * 80 or 90.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_180_ : ais7RemWorkVolume
    {
        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_PODXOD_VODOTV where C_VODOTV in (20, 70, 80, 90) and C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
