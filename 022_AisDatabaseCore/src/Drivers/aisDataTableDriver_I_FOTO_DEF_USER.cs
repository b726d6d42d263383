/*
 * Inherits every setting of the I_FOTO_DEF driver without change.
 */
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_FOTO_DEF_USER : aisDataTableDriver_I_FOTO_DEF
    {
    }
}
