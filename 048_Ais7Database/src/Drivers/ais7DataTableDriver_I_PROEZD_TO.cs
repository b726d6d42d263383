/*
 * Subclass of ais7DataTableDriver that reports N_YCH_PROEZD as its secondary key name.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_PROEZD_TO : ais7DataTableDriver
    {
        public override string SecondaryKeyName
        {
            get { return "N_YCH_PROEZD"; }
        }

    }
}
