/*
 * Names ID as the secondary key of the I_REM2 driver.
 */
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_REM2 : aisDataTableDriver
    {
        public override string SecondaryKeyName => "ID";
    }
}
