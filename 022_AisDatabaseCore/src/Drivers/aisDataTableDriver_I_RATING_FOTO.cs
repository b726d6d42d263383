/*
 * Exchanges I_RATING_FOTO rows for each ISSO, with FOTO as an image column.
 */
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_RATING_FOTO : aisDataTableDriver
    {
        public override bool ExportImport4EachIsso => true;


        
        public override ais7BinaryDataInfo[] BinaryData => new ais7BinaryDataInfo[]
            {
                    new ais7BinaryDataInfo() { DataType = ais7BinaryDataType.Image, Column = "FOTO" }
            };
    }
}
