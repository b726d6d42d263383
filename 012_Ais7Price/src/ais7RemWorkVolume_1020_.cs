/*
 * Takes its volume from ais7RemWorkVolume_30_ and applies only when the object has I_MP_TROT rows.
 */
namespace Ais7Price
{
    using System;

    internal class ais7RemWorkVolume_1020_ : ais7RemWorkVolume_30_
    {
        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_MP_TROT where C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
