/*
 * Sorts I_SORG data by god, god_end and cid, whatever table is passed.
 */
using AisModuleCore;
using AisDatabaseCore.Drivers;
using AisDatabaseCore.dbObjects;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_SORG : aisDataTableDriver
    {

        public override string SortOrder(aisDbTable table)
        {
            return "god, god_end, cid";
        }
    }
}
