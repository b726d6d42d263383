/*
 * Overrides FreeKeys only to pass every call unchanged to the base driver.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_MP_YKL : ais7DataTableDriver
    {
        public override int[] FreeKeys(int cIsso, string filter)
        {
            return base.FreeKeys(cIsso, filter);
        }
    }
}
