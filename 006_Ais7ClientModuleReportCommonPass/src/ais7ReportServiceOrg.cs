/*
 * Lists the organisations that have served one structure. I_SORG rows for rParams.SingleIsso are
 * read with the organisation type and short name from lookups, sorted by type name and then by
 * start date. Each row becomes a ServiceOrg row. The period text is built from the start date and
 * an optional end date, and an organisation with no name match gets a placeholder. The dataset
 * goes to base.Execute through rParams.Clone.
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
    /// Отчет об обслуживающих организациях
    /// </summary>
    public class ais7ReportServiceOrg : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportServiceOrg"; }
        }

        /// <summary>
        /// выполнить отчет
        /// </summary>
        /// <param name="rParams"></param>
        /// <returns></returns>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // S_SORG is matched on its KOR column against C_ORG. The ORDER BY uses the select
            // aliases, so rows are grouped by type name and then sorted by start year column GOD.
            var resultBlocks = db.ExecSQLReader(string.Format(@"select I_SORG_C_TYP_ORG_S_TYP_ORG.N_TYP_ORG as I_SORG_C_TYP_ORG_S_TYP_ORG_N_TYP_ORG,
                 I_SORG_C_ORG_S_SORG.SNAM as I_SORG_C_ORG_S_SORG_SNAM, I_SORG_11.GOD as I_SORG_11_GOD,
                I_SORG_11.GOD_END as I_SORG_11_GOD_END, I_SORG_11.PRIM as I_SORG_11_PRIM 
                from I_SORG I_SORG_11 left outer join S_TYP_ORG I_SORG_C_TYP_ORG_S_TYP_ORG on (I_SORG_C_TYP_ORG_S_TYP_ORG.C_TYP_ORG = I_SORG_11.C_TYP_ORG) 
                left outer join S_SORG I_SORG_C_ORG_S_SORG on (I_SORG_C_ORG_S_SORG.KOR = I_SORG_11.C_ORG) 
                where I_SORG_11.C_ISSO = {0} order by I_SORG_C_TYP_ORG_S_TYP_ORG_N_TYP_ORG, I_SORG_11_GOD  ", rParams.SingleIsso));

            var reportDataSet = new ais7ReportDataSetPasport();
            short i =0 ;
            foreach (DataRow bRow in resultBlocks.Rows)
            {
                var dRow = reportDataSet.ServiceOrg.NewServiceOrgRow();
                // Numbers follow the type-then-date order of the query.
                dRow.N = ++i + ".";
                // A null name, which the left join produces when C_ORG has no match in S_SORG, is
                // shown as "[нет данных]".
                dRow.OrgName = bRow["I_SORG_C_ORG_S_SORG_SNAM"] != DBNull.Value ? Convert.ToString(bRow["I_SORG_C_ORG_S_SORG_SNAM"]) : "[нет данных]";
                dRow.OrgType = Convert.ToString(bRow["I_SORG_C_TYP_ORG_S_TYP_ORG_N_TYP_ORG"]);
                // GOD is cast to DateTime directly, so it must not be null. Dates use the current
                // culture's short format, for example "01.03.2010 - 31.12.2015" under Russian
                // culture, or just "01.03.2010" when there is no end date.
                dRow.OrgPeriod = ((DateTime)(bRow["I_SORG_11_GOD"])).Date.ToShortDateString() 
                    + (bRow["I_SORG_11_GOD_END"] != DBNull.Value ? (" - " + ((DateTime)(bRow["I_SORG_11_GOD_END"])).Date.ToShortDateString()) : "");
                dRow.OrgExtra = Convert.ToString(bRow["I_SORG_11_PRIM"]);

                reportDataSet.ServiceOrg.Rows.Add(dRow);
            }

            return base.Execute(rParams.Clone(reportDataSet));
        }
    }
}
