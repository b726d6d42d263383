/*
 * Builds the driveway-fence table of the passport for one structure. A single query joins each
 * driveway section with its position name and with the type and material names of the left and
 * right fences. The loop copies every result row into the DrivewaySafe table of a new
 * ais7ReportDataSetPasport, merging each side's type and material into one text cell and copying
 * the numeric fence sizes unchanged. The filled dataset is then passed to the base Execute through
 * rParams.Clone.
 */
using System;
using System.Data;
using AisDatabaseCore;
using AisIssoCore;
using AisModuleCore;
using AisSysUtils;
using DevExpress.Utils;
using DevExpress.XtraReports.UI;
using Ais7ReportCore;
using Ais7Utils;

namespace Ais7ClientModuleReportCommon.Passport.subReports
{
    /// <summary>
    /// Подотчет "Характеризующая таблица ограждений проездов" для паспорта ТСП
    /// </summary>
    public class ais7ReportDrivewaySafe : ais7ReportBase
    {
        /// <summary>
        /// Overrides the base report-type name with the name of this subreport's layout.
        /// </summary>
        protected override string myReportTypeName => "ais7XtraReportDrivewaySafe";
        /// <summary>
        /// Исполнение отчета
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase db;
            db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Rows are limited to the structure in rParams.SingleIsso, whose text form is spliced
            // into the WHERE clause, and are sorted by position name and then by the W_PROEZD
            // column. Every lookup is a left outer join, so a missing reference gives DBNull
            // instead of dropping the row.
            DataTable tabDrivewaySafe = db.ExecSQLReader(@"select N_WHE, I_PROEZD_TO_W_PROEZD_I_PROEZD.W_PROEZD as I_PROEZD_TO_W_PROEZD_I_PROEZD_W_PROEZD,I_PROEZD_TO_21.N_YCH_PROEZD as I_PROEZD_TO_21_N_YCH_PROEZD,I_PROEZD_TO_C_TYPOG_L_S_TYPOG.N_TYPOG as I_PROEZD_TO_C_TYPOG_L_S_TYPOG_N_TYPOG,I_PROEZD_TO_C_WHE_L_S_WHE_OB.N_WHE_OB as I_PROEZD_TO_C_WHE_L_S_WHE_OB_N_WHE_OB,I_PROEZD_TO_21.B_OGR_L as I_PROEZD_TO_21_B_OGR_L,I_PROEZD_TO_21.H_OGR_L as I_PROEZD_TO_21_H_OGR_L,I_PROEZD_TO_21.M_OGR_L as I_PROEZD_TO_21_M_OGR_L,I_PROEZD_TO_C_TYPOG_R_S_TYPOG.N_TYPOG as I_PROEZD_TO_C_TYPOG_R_S_TYPOG_N_TYPOG,I_PROEZD_TO_C_WHE_R_S_WHE_OB.N_WHE_OB as I_PROEZD_TO_C_WHE_R_S_WHE_OB_N_WHE_OB,I_PROEZD_TO_21.B_OGR_R as I_PROEZD_TO_21_B_OGR_R,I_PROEZD_TO_21.H_OGR_R as I_PROEZD_TO_21_H_OGR_R,I_PROEZD_TO_21.M_OGR_R as I_PROEZD_TO_21_M_OGR_R,I_PROEZD_TO_W_PROEZD_I_PROEZD.W_PROEZD as I_PROEZD_TO_C_ISSO_I_PROEZD_W_PROEZD from I_PROEZD_TO I_PROEZD_TO_21 left outer join s_whe on s_whe.c_whe = w_proezd left outer join I_PROEZD I_PROEZD_TO_W_PROEZD_I_PROEZD on (I_PROEZD_TO_W_PROEZD_I_PROEZD.W_PROEZD = I_PROEZD_TO_21.W_PROEZD and I_PROEZD_TO_W_PROEZD_I_PROEZD.C_ISSO = I_PROEZD_TO_21.C_ISSO)left outer join S_TYPOG I_PROEZD_TO_C_TYPOG_L_S_TYPOG on (I_PROEZD_TO_C_TYPOG_L_S_TYPOG.C_TYPOG = I_PROEZD_TO_21.C_TYPOG_L)left outer join S_WHE_OB I_PROEZD_TO_C_WHE_L_S_WHE_OB on (I_PROEZD_TO_C_WHE_L_S_WHE_OB.C_WHE_OB = I_PROEZD_TO_21.C_WHE_L)left outer join S_TYPOG I_PROEZD_TO_C_TYPOG_R_S_TYPOG on (I_PROEZD_TO_C_TYPOG_R_S_TYPOG.C_TYPOG = I_PROEZD_TO_21.C_TYPOG_R)left outer join S_WHE_OB I_PROEZD_TO_C_WHE_R_S_WHE_OB on (I_PROEZD_TO_C_WHE_R_S_WHE_OB.C_WHE_OB = I_PROEZD_TO_21.C_WHE_R)where I_PROEZD_TO_21.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 1,2 ");
            ais7ReportDataSetPasport dsReports = new ais7ReportDataSetPasport();


            foreach (DataRow dr in tabDrivewaySafe.Rows)
            {
                ais7ReportDataSetPasport.DrivewaySafeRow newRow = dsReports.DrivewaySafe.NewDrivewaySafeRow();
                newRow.DS01Pos = dr["N_WHE"].ToString();
                // Convert.ToInt16 throws if the section number is DBNull or outside the Int16
                // range, so every row must carry one.
                newRow.DS02N = Convert.ToInt16(dr["I_PROEZD_TO_21_N_YCH_PROEZD"]);

                // DBNull converts to an empty string, so the cell stays empty only when both names
                // are missing. Otherwise the two are joined with " / ": a type "A" with no
                // material gives "A / ", and a material "B" with no type gives " / B".
                if (Convert.ToString(dr["I_PROEZD_TO_C_TYPOG_L_S_TYPOG_N_TYPOG"]) == "" && Convert.ToString(dr["I_PROEZD_TO_C_WHE_L_S_WHE_OB_N_WHE_OB"]) == "")
                    newRow.DS03LeftConstr = ""; else
                    newRow.DS03LeftConstr = Convert.ToString(dr["I_PROEZD_TO_C_TYPOG_L_S_TYPOG_N_TYPOG"]) + " / " + Convert.ToString(dr["I_PROEZD_TO_C_WHE_L_S_WHE_OB_N_WHE_OB"]);
                
                // Assigned through the indexer so that a DBNull width, height or energy from the
                // query is stored as it is, which a typed value-type property could not accept.
                newRow["DS04LeftWidth"] = dr["I_PROEZD_TO_21_B_OGR_L"];
                newRow["DS05LeftHeight"] = dr["I_PROEZD_TO_21_H_OGR_L"];
                newRow["DS06LeftEnergy"] = dr["I_PROEZD_TO_21_M_OGR_L"];

                // Uses the same rule as the left side: the right cell is empty only when both the
                // fence type and material names are missing.
                if (Convert.ToString(dr["I_PROEZD_TO_C_TYPOG_R_S_TYPOG_N_TYPOG"]) == "" && Convert.ToString(dr["I_PROEZD_TO_C_WHE_R_S_WHE_OB_N_WHE_OB"]) == "")
                    newRow.DS07RightConstr = ""; else
                    newRow.DS07RightConstr = Convert.ToString(dr["I_PROEZD_TO_C_TYPOG_R_S_TYPOG_N_TYPOG"]) + " / " + Convert.ToString(dr["I_PROEZD_TO_C_WHE_R_S_WHE_OB_N_WHE_OB"]);

                newRow["DS08RightWidth"] = dr["I_PROEZD_TO_21_B_OGR_R"];
                newRow["DS09RightHeight"] = dr["I_PROEZD_TO_21_H_OGR_R"];
                newRow["DS10RightEnergy"] = dr["I_PROEZD_TO_21_M_OGR_R"];
                dsReports.DrivewaySafe.Rows.Add(newRow);
            }
            // The dataset is passed on even when the query returned no rows, in which case the
            // DrivewaySafe table is empty.
            return base.Execute(rParams.Clone(dsReports));
        }
    }
}
