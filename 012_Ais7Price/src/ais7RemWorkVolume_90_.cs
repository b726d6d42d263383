/*
 * Gives twice a length read from I_ADP or I_PE_M, chosen by the code GetCGrConstr returns, with a
 * null length taken as 0. The work applies only when I_MP_TROT has rows.
 */
namespace Ais7Price
{
    using AisIssoCore;
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_90_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            switch (new AisIssoCore.aisIssoManagement().GetCGrConstr(cIsso))
            {
                case 70:
                    return Convert.ToDouble(database.ExecSQLScalar(string.Format("select 2 * coalesce(L_MOST, 0) from I_ADP where C_ISSO = {0} ", cIsso)));

                case 100:
                    return Convert.ToDouble(database.ExecSQLScalar(string.Format("select 2 * coalesce(L_PM, 0) from I_PE_M where C_ISSO = {0}", cIsso)));
            }
            // Other codes use the inherited calculation. For example, length 25 under code 70
            // gives 50.
            return base.Calculate(cIsso);
        }

        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_MP_TROT where C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
