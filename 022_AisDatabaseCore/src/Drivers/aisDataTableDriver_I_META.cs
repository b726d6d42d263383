/*
 * Names the view I_META but always queries v_meta, whatever database id or table flag is passed;
 * V_META inherits both.
 */
using AisModuleCore;
using AisDatabaseCore.Drivers;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_META : aisDataTableDriver
    {
        public aisDataTableDriver_I_META()
        {

        }

        public override string ViewName
        {
            get { return "I_META"; }
        }

        public override string QueryTableName(int databaseId, bool useTableInsteadView)
        {
            return "v_meta";
        }
    }

    public class aisDataTableDriver_V_META : aisDataTableDriver_I_META
    {
    }
}
