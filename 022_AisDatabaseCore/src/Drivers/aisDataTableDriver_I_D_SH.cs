/*
 * Lists I_D_SH rows by n in ascending order, with id and value both at index 1.
 */
using System.Linq;

using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_D_SH : aisDataTableDriver
    {
        public aisDataTableDriver_I_D_SH()
        {
            idColumn = 1;
            valueColumn = 1;
        }

        public override aisSQL GetSql()
        {

            // Both selected columns are n, so either index reads the same number.
            return new aisSQL()
            {
                select = "n, n",
                from = "i_d_sh",
                order = "1"
            };
        }
    }
}
