/*
 * Lists the construction sections of one structure's protection, one dataset row per database row,
 * ordered by section number. It then runs the base report on the resulting LOSSite table. An empty
 * result gives an empty table, and the report still runs.
 */
namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    using Ais7ReportCore;
    using AisDatabaseCore;
    using AisModuleCore;
    using DevExpress.XtraReports.UI;
    using System;
    using System.Data;
    using System.Text;

    public class ais7ReportLosSite : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportLosSite";
            }
        }

        public override XtraReport Execute(ais7ReportParams rParams)
        {
            var aisDatabase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            var dataTable = aisDatabase.ExecSQLReader(
                "select I_YCH_LOS_ISSO.C_ISSO as I_YCH_LOS_ISSO_C_ISSO, I_YCH_LOS_ISSO.N as I_YCH_LOS_ISSO_N, I_YCH_LOS_ISSO.GOD as I_YCH_LOS_ISSO_GOD, I_YCH_LOS_ISSO.C_ELEM as I_YCH_LOS_ISSO_C_ELEM, I_YCH_LOS_ISSO.C_MATIZD as I_YCH_LOS_ISSO_C_MATIZD, I_YCH_LOS_ISSO.DOP_INF as I_YCH_LOS_ISSO_DOP_INF from I_YCH_LOS_ISSO where I_YCH_LOS_ISSO.c_isso = " +
                Convert.ToString(rParams.SingleIsso) + " order by I_YCH_LOS_ISSO_N ");
            var ds_ReportDataSet = new ais7ReportDataSetPasport();
            foreach (DataRow r in dataTable.Rows)
            {
                var losSiteRow = ds_ReportDataSet.LOSSite.NewLOSSiteRow();
                // The label is the fixed prefix followed by the section number taken from the row.
                losSiteRow.LSN = new StringBuilder("Участок конструкции № ").Append(r["I_YCH_LOS_ISSO_N"].ToString()).ToString();
                // The year is set through the column indexer, so a database null is stored
                // unchanged instead of passing through the typed setter.
                losSiteRow["LS01God"] = r["I_YCH_LOS_ISSO_GOD"];
                losSiteRow.LS02Elem = r["I_YCH_LOS_ISSO_C_ELEM"].ToString();
                losSiteRow.LS03Matizd = r["I_YCH_LOS_ISSO_C_MATIZD"].ToString();
                losSiteRow.LS04DopInf = r["I_YCH_LOS_ISSO_DOP_INF"].ToString();
                ds_ReportDataSet.LOSSite.Rows.Add(losSiteRow);
            }
            var ret = new ais7XtraReportLosSite();

            ret.IssoInfo.Format = $"Код сооружения: {rParams.SingleIsso}";
            // The report instance is placed in rParams under the Landscape key before cloning, as
            // in the other passport pages.
            rParams[ais7ReportExParam.Landscape] = ret;
            return base.Execute(rParams.Clone(ds_ReportDataSet));
        }
    }
}
