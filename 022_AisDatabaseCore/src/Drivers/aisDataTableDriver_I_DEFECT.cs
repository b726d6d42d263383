/*
 * Sets column 1 as both id and value for the I_DEFECT view driver and names N_DEF as its secondary
 * key. The _USER subclass inherits all of it.
 */
using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_DEFECT : aisDataTableDriver
    {
        public aisDataTableDriver_I_DEFECT()
        {
            idColumn = 1;
            valueColumn = 1;
        }

        public override string SecondaryKeyName
        {
            get { return "N_DEF"; }
        }

        public override string ViewName
        {
            get { return "I_DEFECT"; }
        }

    }

    public class aisDataTableDriver_I_DEFECT_USER : aisDataTableDriver_I_DEFECT
    {
    }
}
