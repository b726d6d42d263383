/*
 * Lists the drainage entries of one approach of a structure. The approach number is stored in the
 * report's ApproachN parameter and read back into the query on I_PODXOD_VODOTV, which is joined to
 * the S_VODOTV type lookup. Every result row becomes a numbered Approach row. The dataset is bound
 * to a locally built ais7XtraReportApproachFlush, which is rendered and returned directly.
 */
using Ais7ReportCore;
using System;
using System.Data;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportApproachFlush : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportApproachFlush";

        public XtraReport Execute(ais7ReportParams rParams, int approach)
        {
            ais7XtraReportApproachFlush report = new ais7XtraReportApproachFlush();
            report.Parameters["ApproachN"].Value = approach;

            AisDatabaseCore.IaisDatabase database = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            // Order by 1 sorts by the drainage type name. A code absent from S_VODOTV still yields
            // a row, with an empty type after Convert.ToString.
            DataTable dt = database.ExecSQLReader(string.Format("select I_PODXOD_VODOTV_C_VODOTV_S_VODOTV.N_VODOTV as I_PODXOD_VODOTV_C_VODOTV_S_VODOTV_N_VODOTV,I_PODXOD_VODOTV_57.VODOOTV as I_PODXOD_VODOTV_57_VODOOTV,I_PODXOD_VODOTV_57.C_ISSO as I_PODXOD_VODOTV_57_C_ISSO,I_PODXOD_VODOTV_57.N_PODXOD as I_PODXOD_VODOTV_57_N_PODXOD from I_PODXOD_VODOTV I_PODXOD_VODOTV_57 left outer join S_VODOTV I_PODXOD_VODOTV_C_VODOTV_S_VODOTV on (I_PODXOD_VODOTV_C_VODOTV_S_VODOTV.C_VODOTV = I_PODXOD_VODOTV_57.C_VODOTV)" +
                                                                "where I_PODXOD_VODOTV_57.C_ISSO = " + Convert.ToString(rParams.SingleIsso) +
                                                                " and  I_PODXOD_VODOTV_57.N_PODXOD = " + Convert.ToString(report.Parameters["ApproachN"].Value)  +
                                                                " order by 1 "));
            ais7ReportDataSetPasport ds = new ais7ReportDataSetPasport();

            short n = 0;
            foreach (DataRow r in dt.Rows)
            {
                ais7ReportDataSetPasport.ApproachRow row = ds.Approach.NewApproachRow();
                // Numbering starts at one on each call, so rows read "1.", "2." and so on in
                // sorted order.
                row.A41N = (++n).ToString() + ".";
                row.A42Type = Convert.ToString(r["I_PODXOD_VODOTV_C_VODOTV_S_VODOTV_N_VODOTV"]);
                row.A43Extra = Convert.ToString(r["I_PODXOD_VODOTV_57_VODOOTV"]);
                ds.Approach.Rows.Add(row);

            }
        

        // An empty result still produces a rendered report over an empty table.
        report.DataSource = ds;
            report.CreateDocument();
            return report;
        }
    }
}
