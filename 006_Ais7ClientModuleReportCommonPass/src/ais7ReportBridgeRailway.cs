/*
 * Lists the railways under the structure. The query reads the I_GD_P records of rParams.SingleIsso
 * with three directory names joined in, sorted by the first column, N. Each record is copied into
 * a BridgeRailway row that gets its own running number. The base Execute then builds the report
 * from the filled dataset.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Ais7ReportCore;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using AisModuleCore;
using AisDatabaseCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportBridgeRailway : ais7ReportBase
    {
        protected override string myReportTypeName { get { return "ais7XtraReportBridgeRailway"; } }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase logic = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            DataTable passport = logic.ExecSQLReader(string.Format("select N, I_GD_P_45.N_PL as I_GD_P_45_N_PL,I_GD_P_C_GDP_S_GDP.N_GDP as I_GD_P_C_GDP_S_GDP_N_GDP,I_GD_P_45.NAME_GD as I_GD_P_45_NAME_GD,I_GD_P_45.K_PT as I_GD_P_45_K_PT,I_GD_P_45.ELECTR as I_GD_P_45_ELECTR,I_GD_P_C_TYPGDP_S_TYPGDP.N_TYPGDP as I_GD_P_C_TYPGDP_S_TYPGDP_N_TYPGDP,I_GD_P_45.NEGAB as I_GD_P_45_NEGAB,I_GD_P_C_MPGDP_S_MPGDP.N_MPGDP as I_GD_P_C_MPGDP_S_MPGDP_N_MPGDP,I_GD_P_45.PRIM as I_GD_P_45_PRIM,I_GD_P_45.C_ISSO as I_GD_P_45_C_ISSO from I_GD_P I_GD_P_45 left outer join S_GDP I_GD_P_C_GDP_S_GDP on (I_GD_P_C_GDP_S_GDP.C_GDP = I_GD_P_45.C_GDP)left outer join S_TYPGDP I_GD_P_C_TYPGDP_S_TYPGDP on (I_GD_P_C_TYPGDP_S_TYPGDP.C_TYPGDP = I_GD_P_45.C_TYPGDP)left outer join S_MPGDP I_GD_P_C_MPGDP_S_MPGDP on (I_GD_P_C_MPGDP_S_MPGDP.C_MPGDP = I_GD_P_45.C_MPGDP)where I_GD_P_45.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + " order by 1 "));

            ais7ReportDataSetPasport dataSet = new ais7ReportDataSetPasport();

            // This counter supplies BRN and is independent of the stored N and N_PL. The prefix
            // increment runs before the assignment, so the first row gets 1 and the third gets 3.
            short i = 0;
            foreach (DataRow dr in passport.Rows)
            {
                var newRow = dataSet.BridgeRailway.NewBridgeRailwayRow();
                newRow.BRN = ++i;
                // N_PL must be non-null and within short range, or Convert.ToInt16 throws.
                newRow.BRrailN = Convert.ToInt16(dr["I_GD_P_45_N_PL"]);
                newRow.BRType = Convert.ToString(dr["I_GD_P_C_GDP_S_GDP_N_GDP"]);
                newRow.BRLine = Convert.ToString(dr["I_GD_P_45_NAME_GD"]);
                // K_PT is set through the indexer, so a missing count stays DBNull.
                newRow["BRWaysN"] = dr["I_GD_P_45_K_PT"];
                newRow.BRHasElectr = BooleanValue(dr["I_GD_P_45_ELECTR"], "есть");
                newRow.BRpos = Convert.ToString(dr["I_GD_P_C_TYPGDP_S_TYPGDP_N_TYPGDP"]);
                newRow.BRHasUnsize = BooleanValue(dr["I_GD_P_45_NEGAB"], "есть");
                newRow.BRSupportType = Convert.ToString(dr["I_GD_P_C_MPGDP_S_MPGDP_N_MPGDP"]);
                newRow.BRExtra = Convert.ToString(dr["I_GD_P_45_PRIM"]);

                dataSet.BridgeRailway.Rows.Add(newRow);
            }
            return base.Execute(rParams.Clone(dataSet));
        }
    }
}
