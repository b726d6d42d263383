/*
 * Sums rigel_x times RIGEL_Y over the object's I_OPORA rows, treating nulls as 0 and giving 0 when
 * no rows exist. The work always applies.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_1120_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            return Convert.ToDouble(database.ExecSQLScalar(string.Format("select coalesce(SUM(coalesce(rigel_x,0) * coalesce(RIGEL_Y,0)),0) from I_OPORA where C_ISSO = {0} ", cIsso)));
        }

        public override bool IsNesessary(int cIsso)
        {
            return true;
        }
    }
}
