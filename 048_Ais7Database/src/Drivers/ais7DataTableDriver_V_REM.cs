/*
 * Sorts rows by DATAR, regardless of the table passed in.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_V_REM : ais7DataTableDriver
    {
        public override string SortOrder(ais7DbTable table)
        {
            return "DATAR";
        }

    }
}
