/*
 * Sorts V_REM data by DATAR, whatever table is passed.
 */
using AisModuleCore;
using AisDatabaseCore.Drivers;
using AisDatabaseCore.dbObjects;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_V_REM : aisDataTableDriver
    {
        public override string SortOrder(aisDbTable table)
        {
            return "DATAR";
        }
    }
}
