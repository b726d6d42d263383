/*
 * Overrides FreeKeys only to call the base version, so its results match the base driver.
 */
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_MP_YKL : aisDataTableDriver
    {
        public override int[] FreeKeys(int cIsso, string filter)
        {
            return base.FreeKeys(cIsso, filter);
        }
    }
}
