/*
 * Names N_YCH_PROEZD as the secondary key of the I_PROEZD_TO driver.
 */
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_PROEZD_TO : aisDataTableDriver
    {

        public override string SecondaryKeyName
        {
            get { return "N_YCH_PROEZD"; }
        }

    }
}
