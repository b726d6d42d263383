/*
 * Keeps the inherited volume and applies only when I_MP_VODOTV has a row with C_VODOTV 10 or 20.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_50_ : ais7RemWorkVolume
    {
        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_MP_VODOTV where C_VODOTV in (10, 20) and C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
