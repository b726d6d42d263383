/*
 * Lists the inspection facilities of one structure. I_SMOTR rows for rParams.SingleIsso are read
 * with their type name from S_SMOTR and sorted by the n column. Each row becomes an OperatingStuff
 * row, numbered from "1." in query order. The filled dataset is passed to base.Execute through
 * rParams.Clone.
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
    /// Информация о мосте
    /// </summary>
    public class ais7ReportOperatingStuff : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportOperatingStuff"; }
        }

        /// <summary>
        /// выполнить отчет
        /// </summary>
        /// <param name="rParams"></param>
        /// <returns></returns>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // "order by 1" sorts on n, the first selected column. The value of n itself is not
            // copied into the report.
            var resultBlocks = db.ExecSQLReader(string.Format(@"select n, I_SMOTR_C_SMOTR_S_SMOTR.N_SMOTR as I_SMOTR_C_SMOTR_S_SMOTR_N_SMOTR,I_SMOTR_43.W_SMOTR as I_SMOTR_43_W_SMOTR,I_SMOTR_43.C_ISSO as I_SMOTR_43_C_ISSO from I_SMOTR I_SMOTR_43 left outer join S_SMOTR I_SMOTR_C_SMOTR_S_SMOTR on (I_SMOTR_C_SMOTR_S_SMOTR.C_SMOTR = I_SMOTR_43.C_SMOTR)where I_SMOTR_43.C_ISSO = {0} order by 1 ", rParams.SingleIsso));

            var reportDataSet = new ais7ReportDataSetPasport();
            short i =0;
            foreach (DataRow bRow in resultBlocks.Rows)
            {
                var dRow = reportDataSet.OperatingStuff.NewOperatingStuffRow();
                // The number follows the sorted position, not the stored n, so gaps in n do not
                // show.
                dRow.N =  ++i + ".";
                // When the type code has no match in S_SMOTR, the name is DBNull and
                // Convert.ToString yields an empty string.
                dRow.OType = Convert.ToString(bRow["I_SMOTR_C_SMOTR_S_SMOTR_N_SMOTR"]);
                dRow.OExtra = Convert.ToString(bRow["I_SMOTR_43_W_SMOTR"]);

                reportDataSet.OperatingStuff.Rows.Add(dRow);
            }

            return base.Execute(rParams.Clone(reportDataSet));
        }
    }
}
