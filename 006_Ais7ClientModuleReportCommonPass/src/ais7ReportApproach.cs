/*
 * Builds the report for one numbered approach of a structure. Execute stores the approach number
 * in the report's ApproachN parameter and reads it back into the query filter together with
 * rParams.SingleIsso. The query resolves the approach type, support and size names through left
 * joins, and one Approach row is filled from the first result. Unlike the plain Execute override,
 * this overload binds the dataset to its own ais7XtraReportApproach and renders it; only when
 * nothing matches does it fall back to the base Execute.
 */
using Ais7ReportCore;
using System;
using System.Data;
using DevExpress.XtraReports.UI;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportApproach : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportApproach";

        public XtraReport Execute(ais7ReportParams rParams, int approach)
        {
            ais7XtraReportApproach report = new ais7XtraReportApproach();
            report.Parameters["ApproachN"].Value = approach;

            AisDatabaseCore.IaisDatabase database = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            DataTable dt = database.ExecSQLReader(string.Format("select I_PODXOD_C_PODXOD_S_PODXOD.N_PODXOD as I_PODXOD_C_PODXOD_S_PODXOD_N_PODXOD,I_PODXOD_55.H_PODXOD as I_PODXOD_55_H_PODXOD,I_PODXOD_C_SOPR_S_SOPR.N_SOPR as I_PODXOD_C_SOPR_S_SOPR_N_SOPR,I_PODXOD_C_KGY_S_KGY.N_KGY as I_PODXOD_C_KGY_S_KGY_N_KGY,I_PODXOD_55.N_VODOTV as I_PODXOD_55_N_VODOTV,I_PODXOD_55.N_ZNAK as I_PODXOD_55_N_ZNAK,I_PODXOD_55.PRIM as I_PODXOD_55_PRIM,I_PODXOD_55.C_ISSO as I_PODXOD_55_C_ISSO,I_PODXOD_55.N_PODXOD as I_PODXOD_55_N_PODXOD from I_PODXOD I_PODXOD_55 left outer join S_PODXOD I_PODXOD_C_PODXOD_S_PODXOD on (I_PODXOD_C_PODXOD_S_PODXOD.C_PODXOD = I_PODXOD_55.C_PODXOD)" +
                                                                "left outer join S_SOPR I_PODXOD_C_SOPR_S_SOPR on (I_PODXOD_C_SOPR_S_SOPR.C_SOPR = I_PODXOD_55.C_SOPR)" +
                                                                "left outer join S_KGY I_PODXOD_C_KGY_S_KGY on (I_PODXOD_C_KGY_S_KGY.C_KGY = I_PODXOD_55.C_KGY)" +
                                                                "where I_PODXOD_55.C_ISSO = " + Convert.ToString(rParams.SingleIsso) +
                                                                " and I_PODXOD_55.N_PODXOD = " + Convert.ToString(report.Parameters["ApproachN"].Value) +
                                                                " order by 1 "));
            ais7ReportDataSetPasport ds = new ais7ReportDataSetPasport();

            // With no matching approach, the base Execute receives an empty dataset, so the
            // locally created report carrying the ApproachN value is not the one returned.
            if (dt.Rows.Count == 0)
                return base.Execute(rParams.Clone(ds));

            // Only the first row is read; any further rows for the same approach number are
            // ignored.
            DataRow r = dt.Rows[0];
            
            ais7ReportDataSetPasport.ApproachRow row = ds.Approach.NewApproachRow();
            row.A1Type = Convert.ToString(r["I_PODXOD_C_PODXOD_S_PODXOD_N_PODXOD"]);
            // The fill height goes through the column indexer, so a DBNull from the query is
            // stored as-is; a typed value property could not accept it.
            row["A2FillHeight"] = r["I_PODXOD_55_H_PODXOD"];
            row.A3ConstrType = Convert.ToString(r["I_PODXOD_C_SOPR_S_SOPR_N_SOPR"]);
            row.A4SizeType = Convert.ToString(r["I_PODXOD_C_KGY_S_KGY_N_KGY"]);
            // BooleanValue, inherited through ais7ReportBase, is given the raw field and the word
            // "есть"; its result sets the flush flag, and the same call sets the sign flag on the
            // next line.
            row.A6HasFlush = BooleanValue(r["I_PODXOD_55_N_VODOTV"], "есть");
            row.A7HasSign = BooleanValue(r["I_PODXOD_55_N_ZNAK"], "есть");
            row.A8Extra = Convert.ToString(r["I_PODXOD_55_PRIM"]);
            ds.Approach.Rows.Add(row);

            report.DataSource = ds;
            // CreateDocument builds the pages here, so the caller receives a report already laid
            // out from this dataset.
            report.CreateDocument();
            return report;
        }

    }
}
