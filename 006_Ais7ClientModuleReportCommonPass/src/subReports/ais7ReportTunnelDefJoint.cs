/*
 * Collects the deformation joints recorded for one structure into the TunnelDefJoint table and
 * hands the dataset to the base report. Joint type names are resolved through a left join to
 * S_TYPDSH. Rows come in the order of the first selected column, N.
 */
namespace Ais7ClientModuleReportCommon.Passport.subReports
{
    using Ais7ReportCore;
    using AisDatabaseCore;
    using AisModuleCore;
    using DevExpress.XtraReports.UI;
    using System;
    using System.Data;

    public class ais7ReportTunnelDefJoint : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportTunnelDefJoint";
            }
        }

        public override XtraReport Execute(ais7ReportParams rParams)
        {
            var module = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            string str1 = string.Format(
                "select I_DSH_TON_37.N as I_DSH_TON_37_N," +
                    "I_DSH_TON_C_TYPDSH_S_TYPDSH.N_TYPDSH as I_DSH_TON_C_TYPDSH_S_TYPDSH_N_TYPDSH," +
                    "I_DSH_TON_37.K_DSH as I_DSH_TON_37_K_DSH," +
                    "I_DSH_TON_37.W_SH as I_DSH_TON_37_W_SH," +
                    "I_DSH_TON_37.PRIM as I_DSH_TON_37_PRIM," +
                    "I_DSH_TON_37.C_ISSO as I_DSH_TON_37_C_ISSO " +
                "from I_DSH_TON I_DSH_TON_37 " +
                    "left outer join S_TYPDSH I_DSH_TON_C_TYPDSH_S_TYPDSH " +
                        "on (I_DSH_TON_C_TYPDSH_S_TYPDSH.C_TYPDSH = I_DSH_TON_37.C_TYPDSH)" +
                "where I_DSH_TON_37.C_ISSO = " +
                Convert.ToString(rParams.SingleIsso) +
                " order by 1 ");
            var ds_ReportDataSet = new ais7ReportDataSetPasport();
            // Row counter: rows are numbered 1., 2., and so on in query order; the stored N is not
            // displayed.
            var index = (short)0;
            foreach (DataRow r in module.ExecSQLReader(str1).Rows)
            {
                var tunnelDefJointRow = ds_ReportDataSet.TunnelDefJoint.NewTunnelDefJointRow();
                tunnelDefJointRow.N = (++index).ToString() + ".";
                tunnelDefJointRow.TDType = r["I_DSH_TON_C_TYPDSH_S_TYPDSH_N_TYPDSH"].ToString();
                // The joint count is copied through the indexer, so a null stays null.
                tunnelDefJointRow["TDN"] = r["I_DSH_TON_37_K_DSH"];
                tunnelDefJointRow.TDLocation = r["I_DSH_TON_37_W_SH"].ToString();
                tunnelDefJointRow.TDExtra = r["I_DSH_TON_37_PRIM"].ToString();
                ds_ReportDataSet.TunnelDefJoint.Rows.Add(tunnelDefJointRow);
            }

            // With no joints the table stays empty, and the base report still runs.
            return base.Execute(rParams.Clone(ds_ReportDataSet));
        }
    }
}
