/*
 * Sums rigel_x times RIGEL_Y over I_OPORA rows, and applies only when a row exists whose C_MATOP
 * is not 190, 200 or 210.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_160_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            // Nulls inside each product count as 0.
            return Convert.ToDouble(database.ExecSQLScalar(string.Format("select SUM(coalesce(rigel_x,0) * coalesce(RIGEL_Y,0)) from I_OPORA where C_ISSO = {0} ", cIsso)));
        }

        public override bool IsNesessary(int cIsso)
        {
            return Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_OPORA where C_MATOP not in (190, 200, 210) and C_ISSO = " + cIsso.ToString())) > 0;
        }
    }
}
