/*
 * Lists the road signs of one approach of a structure. The approach number passes through the
 * report's ApproachN parameter into the query on I_PODXOD_ZNAK, which is left-joined to S_ZNAK for
 * each sign's standard number and name. Each result row becomes a numbered Approach row. The
 * dataset is then bound to a locally created ais7XtraReportApproachSign and rendered.
 */
using Ais7ReportCore;
using System;
using System.Data;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportApproachSign : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportApproachSign";

        public XtraReport Execute(ais7ReportParams rParams, int approach)
        {
            ais7XtraReportApproachSign report = new ais7XtraReportApproachSign();
            report.Parameters["ApproachN"].Value = approach;

            AisDatabaseCore.IaisDatabase database = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            // The name column is selected without a table prefix and keeps its plain name in the
            // result; order by 1 sorts by the standard number.
            DataTable dt = database.ExecSQLReader(string.Format("select I_PODXOD_ZNAK_C_ZNAK_S_ZNAK.N_GOST as I_PODXOD_ZNAK_C_ZNAK_S_ZNAK_N_GOST, name, I_PODXOD_ZNAK_58.INFO_Z as I_PODXOD_ZNAK_58_INFO_Z,I_PODXOD_ZNAK_58.C_ISSO as I_PODXOD_ZNAK_58_C_ISSO,I_PODXOD_ZNAK_58.N_PODXOD as I_PODXOD_ZNAK_58_N_PODXOD from I_PODXOD_ZNAK I_PODXOD_ZNAK_58 left outer join S_ZNAK I_PODXOD_ZNAK_C_ZNAK_S_ZNAK on (I_PODXOD_ZNAK_C_ZNAK_S_ZNAK.C_ZNAK = I_PODXOD_ZNAK_58.C_ZNAK)" +
                                                                "where I_PODXOD_ZNAK_58.C_ISSO = " + Convert.ToString(rParams.SingleIsso) +
                                                                " and I_PODXOD_ZNAK_58.N_PODXOD = " + Convert.ToString(report.Parameters["ApproachN"].Value) +
                                                                 " order by 1 "));
            ais7ReportDataSetPasport ds = new ais7ReportDataSetPasport();

            short n = 0;
            foreach (DataRow r in dt.Rows)
            {
                ais7ReportDataSetPasport.ApproachRow row = ds.Approach.NewApproachRow();
                row.A51N = (++n).ToString() + ".";
                // The sign text is the number, " - ", then the name. With no lookup match both
                // parts are empty, leaving just " - ".
                row.A52Sign = Convert.ToString(r["I_PODXOD_ZNAK_C_ZNAK_S_ZNAK_N_GOST"]) + " - "+Convert.ToString(r["name"]);
                row.A53SignInfo = Convert.ToString(r["I_PODXOD_ZNAK_58_INFO_Z"]);
                ds.Approach.Rows.Add(row);

            }
                report.DataSource = ds;
            report.CreateDocument();
            return report;
        }

    }
}
