/*
 * Fixed driver settings: per-ISSO export and import, a SyncMaxReadRowsCount of 10, and one binary
 * column, DOCU, handled as a Document whose file type is read from the FILETYPE column.
 */
using AisDatabaseCore;

namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_KNIGA : ais7DataTableDriver
    {
        public override bool ExportImport4EachIsso { get { return true; } }

        public override int SyncMaxReadRowsCount
        {
            get { return 10; }
        }
        public override ais7BinaryDataInfo[] BinaryData
        {
            get
            {
                // A new array is built on every read of the property.
                return new ais7BinaryDataInfo[] 
                { 
                    new ais7BinaryDataInfo() {Column = "DOCU", DataType=ais7BinaryDataType.Document, ExtColumn= "FILETYPE"}
                };
            }
        }
    }
}
