/*
 * Keys I_PREP rows on n_prep at index 1 for both id and value, names n_prep as the secondary key
 * and lists rows by it in order.
 */
using System.Linq;
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_PREP : aisDataTableDriver
    {
        public override string SecondaryKeyName
        {
            get { return "N_PREP"; }
        }

        public aisDataTableDriver_I_PREP()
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
