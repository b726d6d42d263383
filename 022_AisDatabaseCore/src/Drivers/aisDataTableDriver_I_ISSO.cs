/*
 * Keys ISSO rows on c_isso at index 0 for both id and value. Rows are read from fn_isso_ex for the
 * given database unless the plain table is asked for, and V_ISSO inherits all of it.
 */
using System.Linq;

using AisModuleCore;
using AisDatabaseCore.Drivers;

namespace AisDatabaseCore.Drivers
{
    public class aisDataTableDriver_I_ISSO : aisDataTableDriver
    {
        public aisDataTableDriver_I_ISSO()
        {
            idColumn = 0;
            valueColumn = 0;
        }

        public override aisSQL GetSql()
        {

            return new aisSQL() { select = "c_isso, c_isso", from = "i_isso", order="1" };
        }

        public override string QueryTableName(int databaseId, bool useTableInsteadView)
        {
            // Example: databaseId 3 gives "fn_isso_ex(3, null)"; with the flag set it is "i_isso".
            return useTableInsteadView ? "i_isso" :string.Format("fn_isso_ex({0}, null)", databaseId);
        }
    }

    public class aisDataTableDriver_V_ISSO : aisDataTableDriver_I_ISSO
    {
    }
}
