/*
 * Supplies two lookup-table drivers, both derived from ais7DataTableDriver_S, that replace the
 * base SELECT with a query of their own. The S_ZNAK driver picks its query from
 * aisAppCoordinator.Instance.DatabaseId and falls back to the base query when that id is zero. The
 * S_CLCPARAM driver always returns a fixed query that joins each parameter to its parent S_CLC
 * row.
 */
using AisModuleCore;
using Ais7Database;
using Ais7Database.Drivers;

namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_S_ZNAK : ais7DataTableDriver_S
    {
        public ais7DataTableDriver_S_ZNAK()
            : base()
        {
            idColumn = 0;
            valueColumn = 2;
        }
        public override aisSQL GetSql()
        {
            aisSQL tempSql;
            if (aisAppCoordinator.Instance.DatabaseId != 0)
            {
                tempSql = new aisSQL();
                // The || concatenation becomes null when name is null, so coalesce then shows
                // n_gost alone instead of "n_gost (name)".
                tempSql.select = "c_znak, coalesce(n_gost||' ('||name||')', n_gost)";
                tempSql.from = "s_znak";
                tempSql.order = "c_group, ord";
            }
            else
                tempSql = base.GetSql();

            return tempSql;
        }
    }

    public class ais7DataTableDriver_S_CLCPARAM : ais7DataTableDriver_S
    {
        public ais7DataTableDriver_S_CLCPARAM()
            : base()
        {
            idColumn = 0;
            valueColumn = 2;
        }
        public override aisSQL GetSql()
        {           
            // The query uses + concatenation, so a null N_clcparam makes ' - ' + N_clcparam null
            // and the fixed " - нет сведений" suffix is used instead; no order clause is set.
            return new aisSQL()
            {
                select = "C_CLCPARAM, s_clc.N_CLC + coalesce(' - ' + N_clcparam, ' - нет сведений')",
                from = "S_CLCPARAM left outer join S_CLC on " +
                       "S_CLC.C_CLC = S_CLCPARAM.C_CLC"
            };
         }
    }

}//Ais7Database.Drivers
