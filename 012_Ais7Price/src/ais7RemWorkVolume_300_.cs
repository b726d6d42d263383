/*
 * Sums K_OPCH over the object's I_OP_CH rows, and applies only when such rows exist.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_300_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            object obj2 = database.ExecSQLScalar("select sum(K_OPCH) from I_OP_CH where C_ISSO = " + cIsso.ToString());
            return ((obj2 == DBNull.Value) ? 0.0 : Convert.ToDouble(obj2));
        }

        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_OP_CH where C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
