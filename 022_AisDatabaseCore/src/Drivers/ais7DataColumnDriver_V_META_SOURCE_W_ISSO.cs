/*
 * Keeps the packed-integer formatting of its base driver unchanged, adding no members.
 */
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class ais7DataColumnDriver_V_META_SOURCE_W_ISSO: ais7DataColumnDriver_V_ISSO_W_ISSO
    {
         
    }
}
