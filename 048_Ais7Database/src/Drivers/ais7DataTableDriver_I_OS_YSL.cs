/*
 * Sets CopyAll to true; all other behaviour comes from the base driver.
 */
namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_OS_YSL : ais7DataTableDriver
    {
        public override bool CopyAll { get { return true; } }
    }
}
