/*
 * Keeps the inherited volume and applies only when an I_D_SH row has C_TYPSH 50, 70, 80, 85, 90,
 * 100, 110 or 115.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_80_ : ais7RemWorkVolume
    {
        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_D_SH where C_TYPSH in (50, 70, 80, 85, 90, 100, 110, 115) and C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
