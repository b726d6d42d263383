/*
 * Adds no members, so it shares I_OTC's DATA_OTC secondary key name.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_V_OTC : ais7DataTableDriver_I_OTC
    {
    }
}
