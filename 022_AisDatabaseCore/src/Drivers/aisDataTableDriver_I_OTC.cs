/*
 * Names DATA_OTC as the secondary key of the I_OTC driver.
 */
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_OTC : aisDataTableDriver
    {
        public override string SecondaryKeyName
        {
            get { return "DATA_OTC"; }
        }

    }
}
