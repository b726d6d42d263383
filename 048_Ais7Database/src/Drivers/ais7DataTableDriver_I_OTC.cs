/*
 * Only change from the base driver: DATA_OTC as the secondary key name.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_OTC : ais7DataTableDriver
    {
        public override string SecondaryKeyName
        {
            get { return "DATA_OTC"; }
        }
    }
}
