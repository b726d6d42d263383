/*
 * Returns the object's largest B_PS times 6 times 2, or 0 without I_PS rows, and always applies.
 * For example, width 10 gives 120.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_360_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            return Convert.ToDouble(database.ExecSQLScalar("select coalesce(MAX(B_PS),0) * 6 * 2 from I_PS where C_ISSO = " + cIsso.ToString()));
        }

        public override bool IsNesessary(int cIsso)
        {
            return true;
        }
    }
}
