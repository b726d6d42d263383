/*
 * Multiplies the count of I_D_SH rows with the listed C_TYPSH codes by the largest B_PS, and
 * applies only when such rows exist.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_60_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            // A missing I_PS row leaves B_PS null; coalesce turns it into 0, so the volume is 0.
            return Convert.ToDouble(database.ExecSQLScalar("select count(*) * coalesce(MAX(B_PS),0) from I_D_SH left outer join I_PS on I_PS.C_ISSO = I_D_SH.C_ISSO where C_TYPSH in (50, 70, 80, 85, 90, 100, 110, 115, 120, 121, 125) and I_D_SH.C_ISSO = " + cIsso.ToString()));
        }

        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_D_SH where C_TYPSH in (50, 70, 80, 85, 90, 100, 110, 115, 120, 121, 125) and C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
