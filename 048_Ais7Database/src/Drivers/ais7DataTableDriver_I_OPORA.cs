/*
 * Lookup driver over i_opora that selects n twice, ordered by the first column, with idColumn and
 * valueColumn both set to 1.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_OPORA : ais7DataTableDriver
    {
        public ais7DataTableDriver_I_OPORA()
        {
            idColumn = 1;
            valueColumn = 1;
        }

        public override aisSQL GetSql()
        {
            return new aisSQL()
            {
                select = "n, n",
                from = "i_opora",
                order = "1"
            };
        }
    }
}
