/*
 * Only change from the base driver: N_PREP as the secondary key name.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_V_PREP : ais7DataTableDriver
    {
        public override string SecondaryKeyName
        {
            get { return "N_PREP"; }
        }
    }
}
