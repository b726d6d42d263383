/*
 * Driver for i_proezd, whose w_proezd codes are joined to s_whe to show n_whe names. It limits the
 * codes offered to I_MP_PROEZD to those that table does not yet use for the ISSO. It reports no
 * free keys once certain code combinations exist for an ISSO.
 */
using AisDatabaseCore;
using System;
using System.Data;
using System.Linq;

namespace Ais7Database.Drivers
{
    public class ais7DataTableDriver_I_PROEZD : ais7DataTableDriver
    {
        public ais7DataTableDriver_I_PROEZD()
        {
            idColumn = 1;
            valueColumn = 1;
        }

        public override string SecondaryKeyName
        {
            get { return "W_PROEZD"; }
        }

        public override aisSQL GetSql()
        {
            return new aisSQL()
            {
                select = "w_proezd, n_whe",
                from = "i_proezd left outer join s_whe on w_proezd=c_whe",
                order = "1"
            };
        }

        public override string GetDataFilter(string dataTableName, int grConstr, string columnName, int cIsso, string filter)
        {
            string wherePart = filter;
            // A non-empty filter becomes a where clause; an empty one leaves the innermost select
            // unrestricted, so every w_proezd already in i_mp_proezd is excluded.
            if (wherePart != "") wherePart = " where " + wherePart;

            // The table name must match I_MP_PROEZD exactly, case included; any other name goes to
            // the base driver.
            if (dataTableName == "I_MP_PROEZD")
                return string.Format("w_proezd in (select w_proezd from i_proezd where c_isso={0} and w_proezd not in (select w_proezd from i_mp_proezd {1}))",
                                    cIsso, wherePart);

            return base.GetDataFilter(dataTableName, grConstr, columnName, cIsso, filter);
        }

        public override int[] FreeKeys(int cIsso, string filter)
        {
            DataTable dt = AisModuleCore.aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLReader("select w_proezd from i_proezd where c_isso = " + cIsso.ToString());

            // Example: codes {20} leave the base keys, while {10}, or {20, 30} together, return an
            // empty array.
            if (dt.Select("w_proezd=" + 10.ToString()).Length > 0 ||
                (dt.Select("w_proezd=" + 20.ToString()).Length > 0 &&
                dt.Select("w_proezd=" + 30.ToString()).Length > 0)) return new int[] { };

            return base.FreeKeys(cIsso, filter);
        }

        public override System.Data.DataTable GetLookUpData(string column, string filter)
        {
            // Column names are compared lower-cased. For w_proezd, the lookup lists only s_whe
            // entries whose code appears in i_proezd rows matching the filter.
            switch (column.ToLower())
            {
                case "w_proezd":
                    {
                        return AisModuleCore.aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLReader(
                            @"select c_whe, n_whe from s_whe
                            where c_whe in (select W_PROEZD from i_proezd where " + filter + ")");
                    }
                default:
                    return base.GetLookUpData(column, filter);

            }
        }
    }
}
