/*
 * Lookup driver over i_sxod that selects n_sxod twice, ordered by the first column, with both
 * column indexes set to 1 and N_SXOD as the secondary key.
 */
using System.Linq;

namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_SXOD : ais7DataTableDriver
    {
        public ais7DataTableDriver_I_SXOD()
        {
            idColumn = 1;
            valueColumn = 1;
        }

        public override string SecondaryKeyName
        {
            get { return "N_SXOD"; }
        }

        public override aisSQL GetSql()
        {
            return new aisSQL()
            {
                select = "n_sxod, n_sxod",
                from = "i_sxod",
                order = "1"
            };
        }
    }
}
