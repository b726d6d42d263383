/*
 * Produces the maintenance work norms table for one structure and one period. The caller's period
 * is stored in the report's "pd" parameter. That value filters the i_rem_plan rows by work type
 * code c_typrem and also selects the "Period" caption. Each enabled row becomes a NormWorks row
 * with a running number and twelve n columns in which zero or null shows as "-". The prepared
 * ais7XtraReportNormWorks instance is put into rParams under ReportExternalParams before
 * base.Execute receives the clone that carries the dataset.
 */
using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;
using DevExpress.XtraReports.UI;
using System;
using System.Data;

namespace Ais7ClientModuleReportCommon.Passport
{
    /// <summary>
    /// Нормы работ по содержанию
    /// </summary>
    public class ais7ReportNormWorks : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportNormWorks"; }
        }

        /// <summary>
        /// выполнить отчет
        /// </summary>
        /// <param name="rParams"></param>
        /// <returns></returns>
        public XtraReport Execute(ais7ReportParams rParams, int period)
        {
            var rep = new ais7XtraReportNormWorks();
            // Set first, because both the SQL filter and the caption below read the value back
            // from this parameter.
            rep.Parameters["pd"].Value = period;

            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            
            // For unit code 7 the volume is rounded to a whole number, so 12.6 becomes 13. Other
            // units keep vol as stored.
            var resultBlocks = db.ExecSQLReader(string.Format(@"select i_rem_plan.c_rem, n_rem, sn_unit_dime, case when ind_unit <> 7 then vol else round(vol::numeric, 0) end as vol, s_rem.c_typrem, n1, n2, n3, n4, n5, n6, n7, n8, n9, n10, n11, n12, enabled from i_rem_plan left outer join s_rem on i_rem_plan.c_rem = s_rem.c_rem left outer join s_unit_dimension on s_unit_dimension.c_unit_dimen = s_rem.ind_unit where c_isso = {0} and s_rem.c_typrem = {1} order by 1 ", rParams.SingleIsso, rep.Parameters["pd"].Value));

            var reportDataSet = new ais7ReportDataSetPasport();

            // Only a period of 5 gets the spring-summer-autumn caption. Every other value gets the
            // winter caption.
            rep.Parameters["Period"].Value = (Convert.ToInt32(rep.Parameters["pd"].Value) == 5) ? "Весенне-летне-осеннее содержание" : "Зимнее содержание";

            // i counts only rows that are actually added to the table.
            short i = 0;
            foreach (DataRow bRow in resultBlocks.Rows)
            {
                var dRow = reportDataSet.NormWorks.NewNormWorksRow();
                // The number is assigned before the enabled check. A skipped row leaves i
                // unchanged, so rows that are enabled, disabled and enabled come out as "1." and
                // "2.".
                dRow.NWN = (i + 1) + ".";
                dRow.NWWorkType = Convert.ToString(bRow["n_rem"]);
                dRow.NWUnits = Convert.ToString(bRow["sn_unit_dime"]);
                dRow["NWVol"] = bRow["vol"];

                // The column receives either the original number or the string "-", so its type
                // must accept both. Zero and DBNull both print as a dash.
                dRow["NW1"] = (bRow["n1"] != DBNull.Value && Convert.ToInt32(bRow["n1"]) != 0) ? bRow["n1"] : "-";
                dRow["NW2"] = (bRow["n2"] != DBNull.Value && Convert.ToInt32(bRow["n2"]) != 0) ? bRow["n2"] : "-";
                dRow["NW3"] = (bRow["n3"] != DBNull.Value && Convert.ToInt32(bRow["n3"]) != 0) ? bRow["n3"] : "-";
                dRow["NW4"] = (bRow["n4"] != DBNull.Value && Convert.ToInt32(bRow["n4"]) != 0) ? bRow["n4"] : "-";
                dRow["NW5"] = (bRow["n5"] != DBNull.Value && Convert.ToInt32(bRow["n5"]) != 0) ? bRow["n5"] : "-";
                dRow["NW6"] = (bRow["n6"] != DBNull.Value && Convert.ToInt32(bRow["n6"]) != 0) ? bRow["n6"] : "-";
                dRow["NW7"] = (bRow["n7"] != DBNull.Value && Convert.ToInt32(bRow["n7"]) != 0) ? bRow["n7"] : "-";
                dRow["NW8"] = (bRow["n8"] != DBNull.Value && Convert.ToInt32(bRow["n8"]) != 0) ? bRow["n8"] : "-";
                dRow["NW9"] = (bRow["n9"] != DBNull.Value && Convert.ToInt32(bRow["n9"]) != 0) ? bRow["n9"] : "-";
                dRow["NW10"] = (bRow["n10"] != DBNull.Value && Convert.ToInt32(bRow["n10"]) != 0) ? bRow["n10"] : "-";
                dRow["NW11"] = (bRow["n11"] != DBNull.Value && Convert.ToInt32(bRow["n11"]) != 0) ? bRow["n11"] : "-";
                dRow["NW12"] = (bRow["n12"] != DBNull.Value && Convert.ToInt32(bRow["n12"]) != 0) ? bRow["n12"] : "-";

                // Convert.ToBoolean throws on DBNull, so every returned row needs a non-null
                // enabled value.
                if (Convert.ToBoolean(bRow["enabled"])) { reportDataSet.NormWorks.Rows.Add(dRow); i++; }
            }

            // Placed in rParams before base.Execute is called, so the configured report with its
            // pd and Period values travels with the parameters.
            rParams[ais7ReportExParam.ReportExternalParams] = rep;

            var result = base.Execute(rParams.Clone(reportDataSet));

            return result;
        }
    }
}
