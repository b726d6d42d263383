/*
 * Exchanges I_KNIGA rows for each ISSO, with DOCU as a document column typed by FILETYPE, and sets
 * the sync read limit to 10 rows.
 */
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_KNIGA : aisDataTableDriver
    {
        public override bool ExportImport4EachIsso => true;
        public override int SyncMaxReadRowsCount
        {
            get
            {
                return 10;
            }
        }
        public aisDataTableDriver_I_KNIGA()
        {
        }


        public override ais7BinaryDataInfo[] BinaryData => new ais7BinaryDataInfo[]
            {
                    new ais7BinaryDataInfo() { DataType = ais7BinaryDataType.Document, Column = "DOCU", ExtColumn = "FILETYPE"  }
            };
    }
}
