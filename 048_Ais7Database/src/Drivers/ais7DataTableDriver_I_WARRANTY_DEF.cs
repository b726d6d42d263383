/*
 * FreeKeys always returns an empty array, ignoring both the ISSO and the filter.
 */
namespace Ais7Database.Drivers
{
    //Гарантии типовые
    public class ais7DataTableDriver_I_WARRANTY_DEF : ais7DataTableDriver
    {
        public override int[] FreeKeys(int cIsso, string filter)
        {
            return new int[] { };
        }
    }
}
