/*
 * Keeps the inherited volume and applies only when the object has an I_SMOTR row with C_SMOTR 10.
 */
namespace Ais7Price
{
    using AisIssoEnum;
    using System;

    internal class ais7RemWorkVolume_200_ : ais7RemWorkVolume
    {
        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_SMOTR where C_SMOTR = 10 and C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
