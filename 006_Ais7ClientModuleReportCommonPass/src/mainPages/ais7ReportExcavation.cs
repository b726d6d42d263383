/*
 * Fills the auxiliary-excavation section of a structure passport. It reads every I_TON_STVOL
 * record of the structure rParams.SingleIsso, with lookup names resolved through left joins, and
 * turns each record into one Excavation row of a new passport data set. That data set and a
 * prepared ais7XtraReportExcavation layout then go to the base report run. The layout must be
 * stored in rParams before that call.
 */
using System.Data;
using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    public class ais7ReportExcavation : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportExcavation"; }
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase aisDatabase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Left outer joins keep excavations whose lookup codes are empty or unmatched; their
            // name columns then come back as DBNull, which ToString turns into an empty string.
            // The format string has no placeholders, so the structure code is simply appended as
            // text.
            DataTable dtIsso = aisDatabase.ExecSQLReader(
                string.Format(
                    "select I_TON_STVOL_38.N as I_TON_STVOL_38_N,I_TON_STVOL_C_TYPSTVOL_S_TYPSTVOL.N_TYPSTVOL as I_TON_STVOL_C_TYPSTVOL_S_TYPSTVOL_N_TYPSTVOL,I_TON_STVOL_C_STVOL_S_STVOL.N_STVOL" +
                    " as I_TON_STVOL_C_STVOL_S_STVOL_N_STVOL,I_TON_STVOL_38.W_STVOL as I_TON_STVOL_38_W_STVOL,I_TON_STVOL_38.L_STVOL as I_TON_STVOL_38_L_STVOL,I_TON_STVOL_C_FPS_S_FPS.N_FPS" +
                    " as I_TON_STVOL_C_FPS_S_FPS_N_FPS,I_TON_STVOL_38.H_OTV as I_TON_STVOL_38_H_OTV,I_TON_STVOL_38.B_OTV as I_TON_STVOL_38_B_OTV,I_TON_STVOL_38.N_OBDEL as I_TON_STVOL_38_N_OBDEL" +
                    ",I_TON_STVOL_C_TYPOBDEL_S_TYPOBDEL.N_TYPOBDEL as I_TON_STVOL_C_TYPOBDEL_S_TYPOBDEL_N_TYPOBDEL,I_TON_STVOL_C_MATO_S_MATIZD.N_MATIZD as" +
                    " I_TON_STVOL_C_MATO_S_MATIZD_N_MATIZD,I_TON_STVOL_C_TYPGI_S_TYPGI.N_TYPGI as I_TON_STVOL_C_TYPGI_S_TYPGI_N_TYPGI,I_TON_STVOL_38.MATIZOL as I_TON_STVOL_38_MATIZOL," +
                    "I_TON_STVOL_38.PRIM as I_TON_STVOL_38_PRIM,I_TON_STVOL_38.C_ISSO as I_TON_STVOL_38_C_ISSO " +
                    "from I_TON_STVOL I_TON_STVOL_38 left outer join S_TYPSTVOL I_TON_STVOL_C_TYPSTVOL_S_TYPSTVOL on (I_TON_STVOL_C_TYPSTVOL_S_TYPSTVOL.C_TYPSTVOL = I_TON_STVOL_38.C_TYPSTVOL)" +
                    "left outer join S_STVOL I_TON_STVOL_C_STVOL_S_STVOL on (I_TON_STVOL_C_STVOL_S_STVOL.C_STVOL = I_TON_STVOL_38.C_STVOL)" +
                    "left outer join S_FPS I_TON_STVOL_C_FPS_S_FPS on (I_TON_STVOL_C_FPS_S_FPS.C_FPS = I_TON_STVOL_38.C_FPS)" +
                    "left outer join S_TYPOBDEL I_TON_STVOL_C_TYPOBDEL_S_TYPOBDEL on (I_TON_STVOL_C_TYPOBDEL_S_TYPOBDEL.C_TYPOBDEL = I_TON_STVOL_38.C_TYPOBDEL)" +
                    "left outer join S_MATIZD I_TON_STVOL_C_MATO_S_MATIZD on (I_TON_STVOL_C_MATO_S_MATIZD.C_MATIZD = I_TON_STVOL_38.C_MATO)" +
                    "left outer join S_TYPGI I_TON_STVOL_C_TYPGI_S_TYPGI on (I_TON_STVOL_C_TYPGI_S_TYPGI.C_TYPGI = I_TON_STVOL_38.C_TYPGI)" +
                    "where I_TON_STVOL_38.C_ISSO = " + System.Convert.ToString(rParams.SingleIsso)));
            
            ais7ReportDataSetPasport c = new ais7ReportDataSetPasport();

            // Each record gives exactly one row; no matching records leave the Excavation table
            // empty, and the report is still built.
            foreach (DataRow dr in dtIsso.Rows)
            {
                var newRow = c.Excavation.NewExcavationRow();

                // The heading embeds the record's N value, so N = 2 yields the group heading
                // numbered 2.
                newRow.EInfo = string.Format("Группа параметров «Вспомогательная выработка №{0}.»", dr["I_TON_STVOL_38_N"]);

                newRow.E01Type = dr["I_TON_STVOL_C_TYPSTVOL_S_TYPSTVOL_N_TYPSTVOL"].ToString();
                newRow.E02Purpose = dr["I_TON_STVOL_C_STVOL_S_STVOL_N_STVOL"].ToString();
                newRow.E03Pos = dr["I_TON_STVOL_38_W_STVOL"].ToString();
                // Numeric columns go through the untyped indexer, so a DBNull from the query is
                // stored as DBNull instead of going through a typed setter. Height and width below
                // are handled the same way.
                newRow["E04Length"] = dr["I_TON_STVOL_38_L_STVOL"];
                newRow.E05CutForm = dr["I_TON_STVOL_C_FPS_S_FPS_N_FPS"].ToString();
                newRow["E06Height"] = dr["I_TON_STVOL_38_H_OTV"];
                newRow["E07Width"] = dr["I_TON_STVOL_38_B_OTV"];
                // The lining flag is passed, with its raw query value and the label "есть", to the
                // base BooleanValue helper.
                newRow.E08HasLining = BooleanValue(dr["I_TON_STVOL_38_N_OBDEL"], "есть");
                newRow.E09LiningType = dr["I_TON_STVOL_C_TYPOBDEL_S_TYPOBDEL_N_TYPOBDEL"].ToString();
                newRow.E10LiningMat = dr["I_TON_STVOL_C_MATO_S_MATIZD_N_MATIZD"].ToString();
                newRow.E11HydroType = dr["I_TON_STVOL_C_TYPGI_S_TYPGI_N_TYPGI"].ToString();
                newRow.E12HydroMat = dr["I_TON_STVOL_38_MATIZOL"].ToString();
                newRow.E13Extra = dr["I_TON_STVOL_38_PRIM"].ToString();

                c.Excavation.Rows.Add(newRow);
            }
            

            var xtraReportExcavation = new ais7XtraReportExcavation();
            xtraReportExcavation.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();


            // The layout is stored under XtraReportIsso before base.Execute runs on the clone made
            // with the filled data set c.
            rParams[ais7ReportExParam.XtraReportIsso] = xtraReportExcavation;

            return base.Execute(rParams.Clone(c));
        }
    }
}
