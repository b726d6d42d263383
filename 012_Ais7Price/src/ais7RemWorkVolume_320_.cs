/*
 * Uses the object's I_OPORA row count as the volume and always applies, so a count of 0 is still
 * returned.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_320_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            return Convert.ToDouble(database.ExecSQLScalar("select count(*) from I_OPORA where C_ISSO = " + cIsso.ToString()));
        }

        public override bool IsNesessary(int cIsso)
        {
            return true;
        }
    }
}
