/*
 * Lists the ventilation systems of one structure into the Vents table, in the order of the first
 * selected column, and runs the base report on that dataset. Type names are resolved by a left
 * join to S_S_VENT.
 */
namespace Ais7ClientModuleReportCommon.Passport.subReports
{
    using Ais7ReportCore;
    using AisDatabaseCore;
    using AisModuleCore;
    using DevExpress.XtraReports.UI;
    using System;
    using System.Data;

    public class ais7ReportVents : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportVents";
            }
        }

        public override XtraReport Execute(ais7ReportParams rParams)
        {
            var module = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            string str1 = string.Format(
                "select I_S_VENT_51.N as I_S_VENT_51_N,I_S_VENT_C_S_VENT_S_S_VENT.N_S_VENT as I_S_VENT_C_S_VENT_S_S_VENT_N_S_VENT,I_S_VENT_51.PRIM as I_S_VENT_51_PRIM,I_S_VENT_51.C_ISSO as I_S_VENT_51_C_ISSO from I_S_VENT I_S_VENT_51 left outer join " +
                    "S_S_VENT I_S_VENT_C_S_VENT_S_S_VENT on (I_S_VENT_C_S_VENT_S_S_VENT.C_S_VENT = I_S_VENT_51.C_S_VENT)" +
                "where I_S_VENT_51.C_ISSO = " +
                Convert.ToString(rParams.SingleIsso) +
                " order by 1 ");
            var ds_ReportDataSet = new ais7ReportDataSetPasport();
            // This counter numbers rows 1., 2., and so on in query order; the stored N is not
            // shown.
            var index = (short)0;
            foreach (DataRow r in module.ExecSQLReader(str1).Rows)
            {
                var ventsRow = ds_ReportDataSet.Vents.NewVentsRow();
                ventsRow.N = (++index).ToString() + ".";
                // Convert.ToString turns a missing type or note into empty text.
                ventsRow.VType = Convert.ToString(r["I_S_VENT_C_S_VENT_S_S_VENT_N_S_VENT"]);
                ventsRow.VExtra = Convert.ToString(r["I_S_VENT_51_PRIM"]);
                ds_ReportDataSet.Vents.Rows.Add(ventsRow);
            }
            // An empty result leaves the table empty, but the report still runs.
            return base.Execute(rParams.Clone(ds_ReportDataSet));
        }
    }
}
