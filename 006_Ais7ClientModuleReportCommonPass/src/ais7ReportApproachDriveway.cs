/*
 * Lists the driveway rows of one approach of a structure. The approach number goes into the
 * report's ApproachN parameter and back out into the query. That query joins I_PODXOD_PROEZD to
 * lookups for the position (s_whe), the surface material, and the left and right barrier type and
 * fencing. Each result row becomes one Approach row of a new dataset, with the left and right
 * sides each folded into a single text. The dataset is bound to a locally created
 * ais7XtraReportApproachDriveway and rendered, without going through the base Execute.
 */
using Ais7ReportCore;
using System;
using System.Data;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportApproachDriveway : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportApproachDriveway";

        public XtraReport Execute(ais7ReportParams rParams, int approach)
        {
            ais7XtraReportApproachDriveway report = new ais7XtraReportApproachDriveway();
            report.Parameters["ApproachN"].Value = approach;

            AisDatabaseCore.IaisDatabase database = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            // The s_whe join uses the unqualified w_proezd and supplies n_whe, the position name,
            // which is also the first column and so the sort key of order by 1. Every lookup is a
            // left join, so a driveway with a missing code still appears, and the unmatched name
            // comes back as DBNull.
            DataTable dt = database.ExecSQLReader(string.Format("select n_whe, I_PODXOD_PROEZD_56.W_PROEZD as I_PODXOD_PROEZD_56_W_PROEZD,I_PODXOD_PROEZD_56.N_POLOS as I_PODXOD_PROEZD_56_N_POLOS,I_PODXOD_PROEZD_56.B_PODXOD as I_PODXOD_PROEZD_56_B_PODXOD,I_PODXOD_PROEZD_C_DOPOK_S_MATIZD.N_MATIZD as I_PODXOD_PROEZD_C_DOPOK_S_MATIZD_N_MATIZD,I_PODXOD_PROEZD_56.Y_PODXOD as I_PODXOD_PROEZD_56_Y_PODXOD,I_PODXOD_PROEZD_56.PRIM as I_PODXOD_PROEZD_56_PRIM,I_PODXOD_PROEZD_56.C_ISSO as I_PODXOD_PROEZD_56_C_ISSO,I_PODXOD_PROEZD_56.N_PODXOD as I_PODXOD_PROEZD_56_N_PODXOD, I_PODXOD_PROEZD_C_WHE_L_S_WHE_OB.N_WHE_OB as I_PODXOD_PROEZD_C_WHE_L_S_WHE_OB_N_WHE_OB,I_PODXOD_PROEZD_C_TYPOG_R_S_TYPOG.N_TYPOG as I_PODXOD_PROEZD_C_TYPOG_R_S_TYPOG_N_TYPOG,I_PODXOD_PROEZD_C_WHE_R_S_WHE_OB.N_WHE_OB as I_PODXOD_PROEZD_C_WHE_R_S_WHE_OB_N_WHE_OB,I_PODXOD_PROEZD_C_TYPOG_L_S_TYPOG.N_TYPOG as I_PODXOD_PROEZD_C_TYPOG_L_S_TYPOG_N_TYPOG from I_PODXOD_PROEZD I_PODXOD_PROEZD_56 left outer join s_whe on s_whe.c_whe = w_proezd left outer join S_MATIZD I_PODXOD_PROEZD_C_DOPOK_S_MATIZD on (I_PODXOD_PROEZD_C_DOPOK_S_MATIZD.C_MATIZD = I_PODXOD_PROEZD_56.C_DOPOK)" +
                                                                "left outer join S_WHE_OB I_PODXOD_PROEZD_C_WHE_L_S_WHE_OB on (I_PODXOD_PROEZD_C_WHE_L_S_WHE_OB.C_WHE_OB = I_PODXOD_PROEZD_56.C_WHE_L)" +
                                                                "left outer join S_TYPOG I_PODXOD_PROEZD_C_TYPOG_R_S_TYPOG on (I_PODXOD_PROEZD_C_TYPOG_R_S_TYPOG.C_TYPOG = I_PODXOD_PROEZD_56.C_TYPOG_R)" +
                                                                "left outer join S_WHE_OB I_PODXOD_PROEZD_C_WHE_R_S_WHE_OB on (I_PODXOD_PROEZD_C_WHE_R_S_WHE_OB.C_WHE_OB = I_PODXOD_PROEZD_56.C_WHE_R)" +
                                                                "left outer join S_TYPOG I_PODXOD_PROEZD_C_TYPOG_L_S_TYPOG on (I_PODXOD_PROEZD_C_TYPOG_L_S_TYPOG.C_TYPOG = I_PODXOD_PROEZD_56.C_TYPOG_L)" +
                                                                "where I_PODXOD_PROEZD_56.C_ISSO =  " + Convert.ToString(rParams.SingleIsso) +
                                                                " and  I_PODXOD_PROEZD_56.N_PODXOD = " + Convert.ToString(report.Parameters["ApproachN"].Value) +  
                                                                " order by 1 "));
            ais7ReportDataSetPasport ds = new ais7ReportDataSetPasport();
            
            // There is no early return here: with no matching rows the report is still bound to an
            // empty dataset and rendered.
            foreach (DataRow r in dt.Rows)
            {
                ais7ReportDataSetPasport.ApproachRow row = ds.Approach.NewApproachRow();
                row.A22Pos = Convert.ToString(r["n_whe"]);
                row.A23NLines = Convert.ToString(r["I_PODXOD_PROEZD_56_N_POLOS"]);
                // Width is copied through the indexer, so a DBNull value stays null rather than
                // passing through a typed setter.
                row["A24Width"] = r["I_PODXOD_PROEZD_56_B_PODXOD"];
                row.A25Mat = Convert.ToString(r["I_PODXOD_PROEZD_C_DOPOK_S_MATIZD_N_MATIZD"]);
                row.A26Slope = Convert.ToString(r["I_PODXOD_PROEZD_56_Y_PODXOD"]);
                // The left-side text is the barrier type, then " / " and the fencing name when
                // that is present. Convert.ToString maps a DBNull lookup to "". So type "A" with
                // fencing "B" gives "A / B", "A" alone gives "A", and fencing "B" alone gives " /
                // B".
                row.A27Left = (Convert.ToString(r["I_PODXOD_PROEZD_C_TYPOG_L_S_TYPOG_N_TYPOG"]) != "" ? Convert.ToString(r["I_PODXOD_PROEZD_C_TYPOG_L_S_TYPOG_N_TYPOG"]) : "")
                                + (Convert.ToString(r["I_PODXOD_PROEZD_C_WHE_L_S_WHE_OB_N_WHE_OB"]) !=""  ? " / "+ Convert.ToString(r["I_PODXOD_PROEZD_C_WHE_L_S_WHE_OB_N_WHE_OB"]) : "");
                 
                // The right side follows the same rule with the right-hand type and fencing
                // columns.
                row.A28Right = (Convert.ToString(r["I_PODXOD_PROEZD_C_TYPOG_R_S_TYPOG_N_TYPOG"]) !="" ?Convert.ToString(r["I_PODXOD_PROEZD_C_TYPOG_R_S_TYPOG_N_TYPOG"]) : "") 
                    + (Convert.ToString(r["I_PODXOD_PROEZD_C_WHE_R_S_WHE_OB_N_WHE_OB"]) != "" ? " / " +Convert.ToString(r["I_PODXOD_PROEZD_C_WHE_R_S_WHE_OB_N_WHE_OB"]) : "");
                
                ds.Approach.Rows.Add(row);

            }

                report.DataSource = ds;
            report.CreateDocument();
            return report;
        }

    }
}
