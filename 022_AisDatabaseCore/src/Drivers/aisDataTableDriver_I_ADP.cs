/*
 * Gives the I_ADP driver, and through inheritance V_ADP, the view name I_ADP.
 */
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_ADP : aisDataTableDriver
    {
        public override string ViewName
        {
            get { return "I_ADP"; }
        }
    }

    public class aisDataTableDriver_V_ADP : aisDataTableDriver_I_ADP
    {
    }
}
