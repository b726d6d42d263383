/*
 * Marks the table to be skipped on data export, and returns YEAR_BEGIN as its sort order whatever
 * table is passed in.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_PLAN_KAM : ais7DataTableDriver
    {
        #region Override properties

        public override bool SkipExportData
        {
            get
            {
                return true;
            }
        }

        public override string SortOrder(ais7DbTable table)
        {
            return "YEAR_BEGIN";
        }

        #endregion
    }
}
