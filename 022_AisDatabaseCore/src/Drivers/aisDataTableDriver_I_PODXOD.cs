/*
 * Keys I_PODXOD rows on n_podxod at index 1 for both id and value, names n_podxod as the secondary
 * key and lists rows by it in order.
 */
using System.Linq;

using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_PODXOD : aisDataTableDriver
    {
        public aisDataTableDriver_I_PODXOD()
        {
            idColumn = 1;
            valueColumn = 1;
        }

        public override string SecondaryKeyName
        {
            get { return "N_PODXOD"; }
        }

        public override aisSQL GetSql()
        {

            return new aisSQL()
            {
                select = "n_podxod, n_podxod",
                from = "i_podxod",
                order = "1"
            };
        }
    }
}
