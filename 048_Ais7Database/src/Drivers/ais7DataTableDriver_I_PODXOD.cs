/*
 * Lookup driver over i_podxod that selects n_podxod twice, ordered by the first column, with both
 * column indexes set to 1 and N_PODXOD as the secondary key.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_PODXOD : ais7DataTableDriver
    {
        public ais7DataTableDriver_I_PODXOD()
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
