/*
 * Adds no members, so all of its behaviour comes from its base driver.
 */
namespace AisDatabaseCore.Drivers
{
    public class ais7DataColumnDriver_V_ISSO_C_DOR : ais7DataColumnDriver_I_ISSO_C_DOR
    {

    }
}
