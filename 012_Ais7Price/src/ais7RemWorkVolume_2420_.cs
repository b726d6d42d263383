/*
 * Needed for a structure only when I_MP_TROT has at least one row for its C_ISSO whose C_TIPPERIL
 * is 10, 20, 25, 30 or 40.
 */
using AisModuleCore;
using System;
using System.Linq;

namespace Ais7Price
{
    internal class ais7RemWorkVolume_2420_ : ais7RemWorkVolume
    {
        public override bool IsNesessary(int cIsso)
        {
            var cnt = Convert.ToInt32(database.ExecSQLScalar($@"select count(*) from I_MP_TROT where C_TIPPERIL in (10, 20, 25, 30, 40) and C_ISSO = {cIsso}"));

            return cnt > 0;
        }
    }
}
