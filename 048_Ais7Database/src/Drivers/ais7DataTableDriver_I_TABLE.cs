/*
 * Only change from the base driver: the table is skipped on data export.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_TABLE : ais7DataTableDriver
    {
        public override bool SkipExportData
        {
            get
            {
                return true;
            }
        }

    }
}
