/*
 * Lookup driver over i_prep that selects n_prep twice, ordered by the first column, with both
 * column indexes set to 1 and N_PREP as the secondary key.
 */
using System.Linq;

namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_PREP : ais7DataTableDriver
    {
        public override string SecondaryKeyName
        {
            get { return "N_PREP"; }
        }

        public ais7DataTableDriver_I_PREP()
        {
            idColumn = 1;
            valueColumn = 1;
        }

        public override aisSQL GetSql()
        {
            return new aisSQL()
            {
                select = "n_prep, n_prep",
                from = "i_prep",
                order = "1"
            };
        }

    }
}
