/*
 * Uses the object's I_PODXOD_ZNAK row count as the volume, and applies only when that count is
 * above zero.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_120_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {            
            // The count is converted to an integer and widened to double on return.
            return Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_PODXOD_ZNAK where C_ISSO = " + cIsso.ToString()));
        }

        public override bool IsNesessary(int cIsso)
        {
            return Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_PODXOD_ZNAK where C_ISSO = " + cIsso.ToString())) > 0;
        }
    }
}
