/*
 * Builds the spending distribution report for every structure in rParams.IssoList. Each structure
 * gets one Spending row whose plan cost is spread over the twelve months by how many work cycles
 * fall in each month. One query fetches the structures with their description and operating
 * organisation, ordered by road and then w_isso. The loop then reads each structure's enabled plan
 * items and their cycles from the price tree.
 */
using System;
using System.Linq;

using DevExpress.XtraReports.UI;
using AisDatabaseCore;
using Ais7ReportCore;
using AisModuleCore;
using Ais7Price;
using AisSysUtils;
using AisIssoCore;
using Ais7ClientModuleReport.DataSets;
using System.Data;
using System.Windows.Forms;

namespace Ais7ClientModuleReportCommon.RegulWorks
{
    [aisReport("Распределение денежных средств на нормативное содержание", aisReportType.Xtra, ais7ReportGroup.ObligatoryWork, Order = 30)]
    public class ais7ReportSpending : ais7ReportBase
    {
        protected override string myReportTypeName { get { return "ais7XtraReportSpending"; } }

        public override XtraReport Execute(ais7ReportParams rParams)
        {
            ais7XtraReportSpending report = new ais7XtraReportSpending();

            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            ais7DataSetReportNormWorks reportData = new ais7DataSetReportNormWorks();

            // The operating organisation comes from the I_SORG link of type 2 with no end year and
            // the latest GOD for that structure.
            DataTable issos = db.ExecSQLReader(string.Format(
@"select I_ISSO.c_isso, N_TYPISSO, N_OBL, N_DOR, W_ISSO, NAMEPREP, NAME, IssoDescr(I_ISSO.C_ISSO) as descr 
    from I_ISSO 
        left outer join S_TYPISSO on (S_TYPISSO.C_TYPISSO = I_ISSO.C_TYPISSO) 
        left outer join S_RA on (S_RA.KRA = I_ISSO.KRA)
        left outer join S_REGION on (S_REGION.C_OBL = S_RA.C_OBL) 
        left outer join S_DOR on (S_DOR.C_DOR = I_ISSO.C_DOR) 
        left outer join I_PREP on (I_PREP.C_ISSO = I_ISSO.C_ISSO and I_PREP.STAT_PREP = true) 
        left outer join I_SORG on (I_SORG.C_ISSO = I_ISSO.C_ISSO and I_SORG.C_TYP_ORG = 2 
            and I_SORG.GOD_END is null and I_SORG.GOD = (select MAX(GOD) from I_SORG where C_TYP_ORG = 2 and GOD_END is null  and C_ISSO = I_ISSO.C_ISSO))
        left outer join S_SORG on (S_SORG.KOR = I_SORG.C_ORG) 
    where I_ISSO.C_ISSO in ({0}) 
    order by n_dor, w_isso", rParams.IssoList.ToListStr() ));


            aisResourcePrice priceManager = aisAppCoordinator.Instance.GetModule<aisResourcePrice>();

            aisIssoManagement isoManager = new aisIssoManagement();
            
            foreach (DataRow issoR in issos.Rows)
            {
                aisPriceTreeIssoItem priceItem = priceManager.GetItem4Isso((int)issoR["c_isso"]);

                int grConstr = isoManager.GetCGrConstr((int)issoR["c_isso"]);

                DataTable plan = db.ExecSQLReader(string.Format(
                    @"select c_rem, p10 from i_rem_plan where enabled = true and c_isso = " + issoR["c_isso"]?.ToString()
                    ));

                // months collects the cycle count per month across all enabled items.
                int[] months = new int[12];
                double totalsum = 0;

                foreach (DataRow r in plan.Rows)
                {
                    aisIssoCycle cycle = priceItem.GetCycle((int)r["c_rem"]);

                    for (int i = 0; i < 12; i++) months[i] += cycle[i];

                    // A null p10 adds nothing to totalsum.
                    totalsum += r["p10"] == DBNull.Value ? 0.0 : Convert.ToDouble(r["p10"]);
                }

                ais7DataSetReportNormWorks.SpendingRow sRow = reportData.Spending.NewSpendingRow();
                sRow.SRoadName = issoR["descr"].ToString();
                sRow.SOperating = issoR["NAME"].ToString();
                // Columns S01 to S12 get totalsum times the month's share of all cycles: a total
                // of 1200 with 4 cycles, one of them in March, puts 300 in S03. With no cycles
                // every month is left null, while STotal still gets the sum.
                for (int i = 1; i <= 12; i++) sRow["S" + (i < 10 ? "0" + i.ToString() : i.ToString())] = 
                        months.Sum()==0 ? DBNull.Value : (object)(totalsum * months[i - 1] / months.Sum());
                sRow["STotal"] = totalsum;
                reportData.Spending.Rows.Add(sRow);
            }

            report.DataSource = reportData;
            rParams[ais7ReportExParam.Report] = report;

            return base.Execute(rParams.Clone(reportData));
        }
    }
}
