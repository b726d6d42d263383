/*
 * Overrides base-driver settings with fixed values: per-ISSO export and import on, ExportIssoCount
 * 200, SyncMaxReadRowsCount 2000, and DATA_OTC as the secondary key name.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_ISSO_CLC : ais7DataTableDriver
    {
        public override bool ExportImport4EachIsso { get { return true; } }

        public override int ExportIssoCount { get { return 200; } }

        public override int SyncMaxReadRowsCount
        {
            get { return 2000; }
        }

        public override string SecondaryKeyName
        {
            get { return "DATA_OTC"; }
        }
    }

    /// <summary>
    /// Adds no members, so it returns exactly the same settings as its parent.
    /// </summary>
    public class ais7DataTableDriver_I_ISSO_CLC_USER : ais7DataTableDriver_I_ISSO_CLC
    {

    }
}
