/*
 * Adds twice a length times the largest B_LTR to 24 times that width, with the length from I_ADP
 * or I_PE_M chosen by the code GetCGrConstr returns. The work applies only when I_MP_TROT has
 * rows.
 */
namespace Ais7Price
{
    using AisIssoCore;
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_30_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            switch (new AisIssoCore.aisIssoManagement().GetCGrConstr(cIsso))
            {
                case 70:
                    // Without I_MP_TROT rows the width is 0 in the first term and 0.75 in the
                    // second, leaving 18. For example, length 20 and width 2 give 80 + 48 = 128.
                    return Convert.ToDouble(database.ExecSQLScalar(string.Format("select 2 * L_MOST * coalesce(MAX(B_LTR), 0) + 4*6*coalesce(MAX(B_LTR), 0.75) from I_ADP left outer join I_MP_TROT on I_MP_TROT.C_ISSO = I_ADP.C_ISSO where I_ADP.C_ISSO = {0} group by L_MOST", cIsso)));

                case 100:
                    return Convert.ToDouble(database.ExecSQLScalar(string.Format("select 2 * L_PM * coalesce(MAX(B_LTR), 0) +  4 * 6 * coalesce(MAX(B_LTR), 0.75) from I_PE_M left outer join I_MP_TROT on I_MP_TROT.C_ISSO = I_PE_M.C_ISSO where I_PE_M.C_ISSO = {0} group by L_PM", cIsso)));
            }
            return base.Calculate(cIsso);
        }

        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_MP_TROT where C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
