/*
 * Sets the I_ISSO_CLC driver and its _USER subclass to per-ISSO exchange, with an export ISSO
 * count of 200, a sync read limit of 2000 rows and DATA_OTC as the secondary key.
 */
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_ISSO_CLC : aisDataTableDriver
    {

        public override bool ExportImport4EachIsso => true;
        public override int ExportIssoCount => 200;

        public override int SyncMaxReadRowsCount
        {
            get
            {
                return 2000;
            }
        }

        public override string SecondaryKeyName
        {
            get { return "DATA_OTC"; }
        }
        
        
    }

    public class aisDataTableDriver_I_ISSO_CLC_USER : aisDataTableDriver_I_ISSO_CLC
    {
    }
}
