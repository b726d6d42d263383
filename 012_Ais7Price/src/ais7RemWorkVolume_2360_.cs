/*
 * Keeps the inherited volume and applies only when an I_MP_PROEZD row has a left or right code of
 * 20, 30, 35 or 40.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_2360_ : ais7RemWorkVolume
    {
        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_MP_PROEZD where (C_TYPOG_L in (20, 30, 35, 40) or C_TYPOG_R in (20, 30, 35, 40)) and C_ISSO = " + cIsso.ToString())) > 0);

        }
    }
}
