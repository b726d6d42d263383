/*
 * Sets I_CHECKPOINT rows to be exchanged for each ISSO, names their binary columns and keeps H1 to
 * H3 fixed during exchange.
 */
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_CHECKPOINT : aisDataTableDriver
    {

        public override bool ExportImport4EachIsso => true;

        /// <summary>
        /// DATA is generic binary and PZ is a document typed by FILETYPE; each read builds a new
        /// array.
        /// </summary>
        public override ais7BinaryDataInfo[] BinaryData => new ais7BinaryDataInfo[]
        {
            new ais7BinaryDataInfo() { DataType = ais7BinaryDataType.Other, Column = "DATA"},
            new ais7BinaryDataInfo() { DataType = ais7BinaryDataType.Document, Column = "PZ", ExtColumn = "FILETYPE"}
        };
        public override string[] FixedExportImportColumns => new string[] { "H1", "H2", "H3" };

        public override string ViewName
        {
            get { return "I_CHECKPOINT"; }
        }
    }
}
