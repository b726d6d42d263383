/*
 * Turns on CopyAll for the I_OS_YSL driver; nothing else changes.
 */
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_OS_YSL : aisDataTableDriver
    {
        public override bool CopyAll => true;
    }
}
