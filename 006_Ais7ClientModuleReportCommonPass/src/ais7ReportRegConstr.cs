/*
 * Lists the regulation structures of one structure. I_REG_S rows for rParams.SingleIsso are read
 * with the type name from S_TYPREGS and the material name from S_MATIZD, ordered by n. Each row
 * becomes a RegConstr row, numbered "1.", "2." in that order. Missing lookups or notes print as
 * empty text because every value passes through Convert.ToString. The dataset is handed to
 * base.Execute through rParams.Clone.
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
    /// Регуляционные сооружения
    /// </summary>
    public class ais7ReportRegConstr : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportRegConstr"; }
        }

        /// <summary>
        /// выполнить отчет
        /// </summary>
        /// <param name="rParams"></param>
        /// <returns></returns>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // The material comes from joining C_MREGS to S_MATIZD, the same material table that
            // the ice-cutter report reaches through C_MATLED.
            var resultBlocks = db.ExecSQLReader(string.Format(@"select n, I_REG_S_C_TYPREGS_S_TYPREGS.N_TYPREGS as I_REG_S_C_TYPREGS_S_TYPREGS_N_TYPREGS,I_REG_S_C_MREGS_S_MATIZD.N_MATIZD as I_REG_S_C_MREGS_S_MATIZD_N_MATIZD,I_REG_S_47.PRIM as I_REG_S_47_PRIM,I_REG_S_47.C_ISSO as I_REG_S_47_C_ISSO from I_REG_S I_REG_S_47 left outer join S_TYPREGS I_REG_S_C_TYPREGS_S_TYPREGS on (I_REG_S_C_TYPREGS_S_TYPREGS.C_TYPREGS = I_REG_S_47.C_TYPREGS)left outer join S_MATIZD I_REG_S_C_MREGS_S_MATIZD on (I_REG_S_C_MREGS_S_MATIZD.C_MATIZD = I_REG_S_47.C_MREGS)where I_REG_S_47.C_ISSO = {0} order by 1 ", rParams.SingleIsso));

            var reportDataSet = new ais7ReportDataSetPasport();
            short i = 0;
            foreach (DataRow bRow in resultBlocks.Rows)
            {
                var dRow = reportDataSet.RegConstr.NewRegConstrRow();
                // Numbering follows the position in the sorted result and does not depend on the
                // stored n values.
                dRow.N = ++i + ".";
                dRow.RCType = Convert.ToString(bRow["I_REG_S_C_TYPREGS_S_TYPREGS_N_TYPREGS"]);
                dRow.RCMat = Convert.ToString(bRow["I_REG_S_C_MREGS_S_MATIZD_N_MATIZD"]);
                dRow.RCExtra = Convert.ToString(bRow["I_REG_S_47_PRIM"]);

                reportDataSet.RegConstr.Rows.Add(dRow);
            }

            return base.Execute(rParams.Clone(reportDataSet));
        }
    }
}
