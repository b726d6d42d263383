/*
 * Exchanges I_REM_PLAN rows for each ISSO, sorted by ord whatever table is passed, with CopyAll
 * turned on.
 */
using AisModuleCore;
using AisDatabaseCore.Drivers;
using AisDatabaseCore.dbObjects;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_REM_PLAN: aisDataTableDriver
    {
        public override bool ExportImport4EachIsso => true;

        public override string SortOrder(aisDbTable table)
        {
            return "ord";
        }

        public override bool CopyAll => true;
    }
}
