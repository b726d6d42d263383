/*
 * Keeps the inherited volume and applies only when I_OP_CH has a row whose C_TYPOPCH is 45, 50,
 * 55, 60, 70 or 80.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_210_ : ais7RemWorkVolume
    {
        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_OP_CH where C_TYPOPCH in (45, 50, 55, 60, 70, 80) and C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
