/*
 * Turns on per-ISSO export and import and CopyAll, and sorts rows by ord regardless of the table
 * passed in.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_REM_PLAN : ais7DataTableDriver
    {
        public override bool ExportImport4EachIsso { get { return true; } }

        public override string SortOrder(ais7DbTable table)
        {
            return "ord";
        }

        public override bool CopyAll { get { return true; } }
    }
}
