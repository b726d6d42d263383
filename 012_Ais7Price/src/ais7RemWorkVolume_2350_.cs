/*
 * Keeps the inherited volume and applies only when an I_MP_PROEZD row has C_TYPOG_L or C_TYPOG_R
 * equal to 10 or 15.
 */
namespace Ais7Price
{
    using AisIssoCore;
    using AisIssoEnum;
    using System;
    using System.Linq;

    internal class ais7RemWorkVolume_2350_ : ais7RemWorkVolume
    {       
        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_MP_PROEZD where (C_TYPOG_L in (10, 15) or C_TYPOG_R in (10, 15)) and C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
