/*
 * Sorts rows by god, then god_end, then cid; the constructor adds nothing to the base setup.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_SORG : ais7DataTableDriver
    {
        public ais7DataTableDriver_I_SORG()
        {

        }

        public override string SortOrder(ais7DbTable table)
        {
            return "god, god_end, cid";
        }
    }
}
