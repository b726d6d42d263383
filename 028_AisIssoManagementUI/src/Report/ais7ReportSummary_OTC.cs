/*
 * Builds a summary report over all structures whose type belongs to construction group 70 in the
 * current database. For every structure it finds two category codes, one overall and one for the
 * construction. The codes are computed by the MIIT calculation when the structure has rows in
 * i_otc, and otherwise fall back to code 6. Each code is shown by its name from the S_OTC_EXP
 * list. Alongside the per-structure rows it counts how many structures fall in each category.
 * Those counts fill a totals subreport, which is placed into the main summary report before both
 * go to the base Execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ais7ReportCore;
using System.Windows.Forms;
using System.Data;
using AisModuleCore;
using DevExpress.XtraReports.UI;
using AisIssoManagementUI.Report;
using AisDatabaseCore;
using AisModuleCoreUI;
using AisIssoCore;
using AisIssoCore.IssoOTC;

namespace AisIssoManagementUI.Report
{
    class ais7ReportSummary_OTC : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportSummary_OTC"; }
        }

        public ais7ReportSummary_OTC() : base()
        {
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            AisDatabaseCore.IaisDatabase db = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            // cnt is the number of i_otc rows joined to each structure; zero means the structure
            // has no entries there. Rows are ordered by ord, then road, then position.
            string sql = @"select V_ISSO.C_ISSO, UPR, N_DOR, W_ISSO, NAMEPREP, snam, N_TYPISSO, ord, count(i_otc.c_isso) as cnt from V_ISSO 
                left outer join S_DOR on (S_DOR.C_DOR = V_ISSO.C_DOR)
                left outer join S_SORG on (S_SORG.KOR = V_ISSO.UPR) 
                left outer join S_TYPISSO on (S_TYPISSO.C_TYPISSO = V_ISSO.C_TYPISSO)
                left outer join i_otc on (i_otc.c_isso = V_ISSO.c_isso)
                where V_ISSO.C_TYPISSO in (select C_TYPISSO from S_TYPISSO where C_GR_CONSTR = 70) and c_database =" + AisModuleCore.aisAppCoordinator.Instance.DatabaseId + " group by V_ISSO.C_ISSO, UPR, N_DOR, W_ISSO, NAMEPREP, snam, N_TYPISSO, ord order by ord, n_dor, w_isso "; ;
            DataTable dt = db.ExecSQLReader(sql);

            ais7DataSetOtc ds = new ais7DataSetOtc();

            // таблица справочника экспликации
            DataTable dtExp = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select * from S_OTC_EXP");

            // The progress panel has one step per structure and is advanced once per processed
            // row.
            using (aisProgressPanel p = aisProgressPanel.Start(null, null, true, dt.Rows.Count, 0))
            {
                // подсчет итоговых показателей
                Dictionary<int, int[]> total = new Dictionary<int, int[]>();
                foreach (DataRow exp in dtExp.Rows)
                    total.Add(Convert.ToInt32(exp["C_OTC_EXP"]), new int[2]);

                // для отчета и расчета ОТС перебираем в цикле все объекты
                foreach (DataRow row in dt.Rows)
                {
                    // A cancel from the progress panel aborts the whole report by throwing.
                    if (p.Terminated)
                        throw new aisReportUserCanceledException();

                    // Structures without i_otc rows keep code 6 for both categories. Code 6 must
                    // therefore be present in S_OTC_EXP.
                    int defAll = 6;
                    int defConstr = 6;

                    // тип объекта находится в разделе "Искусственные сооружения через водные преграды и облегающие насыпи". Расчитываем ВТС по МИИТу
                    if (Convert.ToInt32(row["cnt"]) > 0)
                    {
                        ais7IssoOtcMIIT issoOTC = new ais7IssoOtcMIIT(Convert.ToInt32(row["C_ISSO"]));
                        issoOTC.Execute();
                        // Both categories are read as the calculated value of IssoKat and narrowed
                        // through byte before being used as S_OTC_EXP codes.
                        defAll = (byte)issoOTC.IssoKat.AsObject(ais7ICValueType.Value, ais7ICDefValueType.DefAll);
                        defConstr = (byte)issoOTC.IssoKat.AsObject(ais7ICValueType.Value, ais7ICDefValueType.DefConstruct);
                    }

                    // заполнение таблицы отчета
                    ais7DataSetOtc.Summary_OTCRow TotalRow = ds.Summary_OTC.NewSummary_OTCRow();
                    // Each code is looked up in S_OTC_EXP for its display name and used to
                    // increment its counter. For example, defAll = 3 and defConstr = 6 add one to
                    // total[3][0] and one to total[6][1]. Both steps need the code to exist in
                    // S_OTC_EXP.
                    TotalRow.DefAll = dtExp.Select("C_OTC_EXP = " + defAll.ToString())[0]["N_OTC_EXP"].ToString();
                    total[defAll][0]++;
                    TotalRow.DefConstruct = dtExp.Select("C_OTC_EXP = " + defConstr.ToString())[0]["N_OTC_EXP"].ToString();
                    total[defConstr][1]++;
                    TotalRow.Direct = row["snam"].ToString();
                    TotalRow.IssoType = row["N_TYPISSO"].ToString();
                    TotalRow.Road = row["N_DOR"].ToString();
                    // The position is scaled by 1000, so a W_ISSO of 12.345 is stored as 12345.
                    TotalRow.Pos = RealValue(row["W_ISSO"]) * 1000;
                    TotalRow.Obstacle = row["nameprep"].ToString();
                    ds.Summary_OTC.Rows.Add(TotalRow);

                    p.Inc(1);
                }

                // подготовка итогового результата
                ais7XtraReportOTCtotal totalreport = new ais7XtraReportOTCtotal();
                int IssoTotalAll = 0;
                int IssoTotalConstr = 0;

                // One totals row is written per S_OTC_EXP code. Every structure adds exactly one
                // to slot 0 and one to slot 1, so both running sums end up equal to the number of
                // structures queried.
                foreach (KeyValuePair<int, int[]> summary in total)
                {
                    ais7DataSetOtc.Summary_OTC_TotalRow totalRow = ds.Summary_OTC_Total.NewSummary_OTC_TotalRow();
                    totalRow.DefAll = summary.Value[0];
                    IssoTotalAll += summary.Value[0];
                    totalRow.DefConstr = summary.Value[1];
                    IssoTotalConstr += summary.Value[1];
                    totalRow.state = dtExp.Select("C_OTC_EXP = " + summary.Key)[0]["N_OTC_EXP"].ToString();
                    ds.Summary_OTC_Total.Rows.Add(totalRow);
                }

                totalreport.Report.DataSource = ds;
                totalreport.Parameters["parameterTotalAll"].Value = IssoTotalAll;
                totalreport.Parameters["parameterTotalConstr"].Value = IssoTotalConstr;

                // вставка итогов в основной отчет
                ais7XtraReportSummary_OTC report = new ais7XtraReportSummary_OTC();
                // The totals report, bound to the same data set and carrying the two grand totals,
                // is shown as a subreport inside the main summary.
                report.xrSubreport1.ReportSource = totalreport;

                // передаём отчет в Query
                rParams[0] = report;
                return base.Execute(rParams.Clone(ds));
            }
        }
    }
}
