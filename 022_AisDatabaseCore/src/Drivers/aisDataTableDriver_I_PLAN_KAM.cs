/*
 * Skips export of I_PLAN_KAM data and sorts it by YEAR_BEGIN, whatever table is passed.
 */
using AisModuleCore;
using AisDatabaseCore.Drivers;
using AisDatabaseCore.dbObjects;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_PLAN_KAM : aisDataTableDriver
    {
        public override bool SkipExportData => true;
        public override string SortOrder(aisDbTable table)
        {
            return "YEAR_BEGIN";
        }
    }
}
