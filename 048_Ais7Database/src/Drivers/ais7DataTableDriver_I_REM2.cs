/*
 * Only change from the base driver: ID as the secondary key name.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_REM2 : ais7DataTableDriver
    {
        public override string SecondaryKeyName
        {
            get
            {
                return "ID";
            }
        }
    }
}
