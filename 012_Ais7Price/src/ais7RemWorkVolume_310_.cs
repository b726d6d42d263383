/*
 * Uses the ais7RemWorkVolume_300_ sum of K_OPCH with the same check that I_OP_CH has rows.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_310_ : ais7RemWorkVolume_300_
    {
        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_OP_CH where C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
