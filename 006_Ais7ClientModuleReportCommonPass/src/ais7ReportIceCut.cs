/*
 * Builds the ice-cutter list for one structure. I_LEDOREZ rows for rParams.SingleIsso are read
 * with type and material names from left-joined lookups, sorted by the n column, and each row is
 * copied into an IceCut row. Every field has a DBNull guard, so missing values become 0 or an
 * empty string rather than nulls. The dataset then goes to base.Execute through rParams.Clone.
 */
using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;
using DevExpress.XtraReports.UI;
using System;
using System.Data;

namespace Ais7ClientModuleReportCommon.Passport
{
    // Информация о мосте.
    public class ais7ReportIceCut : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportIceCut"; }
        }

        public override XtraReport Execute(ais7ReportParams rParams)
        {
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // "order by 1" refers to the first selected column, n. The row number shown in the
            // report comes from N_OP, not from n.
            var resultBlocks = db.ExecSQLReader(string.Format(@"select n, I_LEDOREZ_46.N_OP as I_LEDOREZ_46_N_OP,I_LEDOREZ_C_ALK_S_ALK.N_ALK as I_LEDOREZ_C_ALK_S_ALK_N_ALK,I_LEDOREZ_C_MATLED_S_MATIZD.N_MATIZD as I_LEDOREZ_C_MATLED_S_MATIZD_N_MATIZD,I_LEDOREZ_46.RPIM as I_LEDOREZ_46_RPIM,I_LEDOREZ_46.C_ISSO as I_LEDOREZ_46_C_ISSO from I_LEDOREZ I_LEDOREZ_46 left outer join S_ALK I_LEDOREZ_C_ALK_S_ALK on (I_LEDOREZ_C_ALK_S_ALK.C_ALK = I_LEDOREZ_46.C_ALK)left outer join S_MATIZD I_LEDOREZ_C_MATLED_S_MATIZD on (I_LEDOREZ_C_MATLED_S_MATIZD.C_MATIZD = I_LEDOREZ_46.C_MATLED)where I_LEDOREZ_46.C_ISSO = {0} order by 1 ", rParams.SingleIsso));

            var reportDataSet = new ais7ReportDataSetPasport();
            foreach (DataRow bRow in resultBlocks.Rows)
            {
                var dRow = reportDataSet.IceCut.NewIceCutRow();
                // A null N_OP gives 0. Convert.ToInt16 throws if N_OP falls outside -32768..32767.
                dRow.N = bRow["I_LEDOREZ_46_N_OP"] != DBNull.Value ? Convert.ToInt16(bRow["I_LEDOREZ_46_N_OP"]) : (Int16)0;
                // The type name is DBNull when C_ALK has no match in S_ALK, and the type then
                // prints as an empty string.
                dRow.ICType = bRow["I_LEDOREZ_C_ALK_S_ALK_N_ALK"] != DBNull.Value ? Convert.ToString(bRow["I_LEDOREZ_C_ALK_S_ALK_N_ALK"]) : "";
                dRow.ICMat = bRow["I_LEDOREZ_C_MATLED_S_MATIZD_N_MATIZD"] != DBNull.Value ? Convert.ToString(bRow["I_LEDOREZ_C_MATLED_S_MATIZD_N_MATIZD"]) : "";
                dRow.ICExtra = bRow["I_LEDOREZ_46_RPIM"] != DBNull.Value ? Convert.ToString(bRow["I_LEDOREZ_46_RPIM"]) : "";

                reportDataSet.IceCut.Rows.Add(dRow);
            }

            return base.Execute(rParams.Clone(reportDataSet));
        }
    }
}
