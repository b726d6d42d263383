/*
 * Overrides two count settings of the base table driver, both set to 200.
 */
namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_KNIGATREE : aisDataTableDriver
    {
        public override int ExportIssoCount => 200;
        public override int SyncMaxReadRowsCount => 200;
    }
}
