/*
 * Computes a length plus 12 times the largest B_mp plus 50, with the length from I_ADP or I_PE_M
 * chosen by the code GetCGrConstr returns. The work always applies.
 */
namespace Ais7Price
{
    using AisIssoCore;
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_340_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            switch (new AisIssoCore.aisIssoManagement().GetCGrConstr(cIsso))
            {
                case 70:
                    // A missing I_mp row leaves the width at 0, so the factor is 50. For example,
                    // length 18 and width 10 give 30 × 60 = 1800.
                    return Convert.ToDouble(database.ExecSQLScalar(string.Format(@"select (coalesce(L_MOST, 0)+12) * (coalesce(MAX(B_mp), 0) + 50)
                        from I_ADP left outer join I_mp on (I_mp.C_ISSO = I_ADP.C_ISSO) 
                            where I_ADP.C_ISSO = {0} group by L_MOST ", cIsso)));


                case 100:
                    return Convert.ToDouble(database.ExecSQLScalar(string.Format(@"select (coalesce(L_PM, 0)+12) * (coalesce(MAX(B_mp), 0) + 50) 
                        from I_PE_M left outer join I_mp on (I_mp.C_ISSO = I_PE_M.C_ISSO) 
                            where I_PE_M.C_ISSO = {0} group by L_PM ", cIsso)));
            }
            return base.Calculate(cIsso);
        }

        public override bool IsNesessary(int cIsso)
        {
            return true;
        }
    }
}
