/*
 * Builds three DevExpress reports for a single structure, the rParams.SingleIsso code, from its
 * maintenance plan in i_rem_plan. ais7ReportCalculation produces the estimate. It writes one Total
 * row per enabled plan item, with cost components and cycles from the price module, plus TotalSub
 * rows that break each item into resources, and it sums the components into report parameters.
 * ais7ReportObligatory produces the list of work by embedding two ais7ReportObligatorySub reports
 * as its Summer and Winter subreport sources, each filtered by a work type code set through
 * SetPeriod before Execute. Each Execute fills an ais7DataSetReportNormWorks, stores its report in
 * rParams and ends with the base Execute.
 */
using System;
using System.Linq;
using System.Data;

using DevExpress.XtraReports.UI;
using AisDatabaseCore;
using Ais7ReportCore;
using AisModuleCore;
using Ais7Price;
using AisSysUtils;
using AisIssoCore;
using Ais7ClientModuleReport.DataSets;
using System.Windows.Forms;


namespace Ais7ClientModuleReportCommon.RegulWorks
{
    [aisReport("Смета", reportType:aisReportType.Xtra, ReportGroup = ais7ReportGroup.Default, Order = 10)]
    public class ais7ReportCalculation : ais7ReportBase
    {
        protected override string myReportTypeName { get { return "ais7XtraReportCalculation";}}

        public override XtraReport Execute(ais7ReportParams rParams)
        {
            int issoKod = rParams.SingleIsso;

            // Reuses a report already placed in rParams under the Report key and otherwise creates
            // a new one; the cast throws if that entry holds a different report type.
            ais7XtraReportCalculation report = (rParams[ais7ReportExParam.Report] == null) ? new ais7XtraReportCalculation() :
                (ais7XtraReportCalculation)rParams[ais7ReportExParam.Report];

            // Lets the Windows Forms message queue run before the database and price work below.
            Application.DoEvents();

            aisResourcePrice priceManager = aisAppCoordinator.Instance.GetModule<aisResourcePrice>();

            // Price tree item for this structure: GetCycle on it gives the per-month cycles of a
            // work item, and it is passed to GetResPrice for the resource breakdown.
            aisPriceTreeIssoItem priceItem = priceManager.GetItem4Isso(issoKod);

            int grConstr = new aisIssoManagement().GetCGrConstr(issoKod);

            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            report.Parameters["nameIsso"].Value = db.ExecSQLScalar(string.Format("select IssoDescr({0})", issoKod));

            // Plan items for the structure joined with the work directory s_rem and its unit;
            // s_rem.c_rem is selected again as s_rem_c_rem and is the key for the work price and
            // resource lookup below.
            DataTable plan = db.ExecSQLReader(string.Format(
            @"select  c_isso, i_rem_plan.c_rem, N_REM, SN_UNIT_DIME, shifr, s_rem.c_rem as s_rem_c_rem, ind_value,vol, n1,n2,n3,n4,n5,n6,n7,n8,n9,n10,n11,n12, p1, p2, p3, p4, p6, p7, p8, p9, p10, enabled 
                from i_rem_plan 
                    left outer join s_rem on i_rem_plan.c_rem = s_rem.c_rem 
                    left outer join s_unit_dimension on s_unit_dimension.c_unit_dimen = s_rem.ind_unit where c_isso =  " + Convert.ToString(issoKod)
                ));

            ais7DataSetReportNormWorks reportData = new ais7DataSetReportNormWorks();

            // Unit names in code order; the row position is used below as a 1-based index taken
            // from a resource's param value.
            DataTable unitName = db.ExecSQLReader("select SN_UNIT_DIME from S_UNIT_DIMENSION order by C_UNIT_DIMEN");

            // Running totals of the p columns across enabled items; p5 is never read.
            double Sum_p1 = 0, Sum_p2 = 0, Sum_p3 = 0, Sum_p4 = 0, Sum_p6 = 0, Sum_p7 = 0, Sum_p8 = 0, Sum_p9 = 0;
            double Sum_p10 = 0;
            double Straight = 0;
            // N counts only enabled items, so the labels stay consecutive when disabled rows are
            // skipped.
            short N = 1;
            foreach (DataRow r in plan.Rows)
            {

                if (!Convert.ToBoolean(r["enabled"])) continue;


                ais7DataSetReportNormWorks.TotalRow row = reportData.Total.NewTotalRow();


                row.TN = N.ToString() + ".";

                row.TReason = Convert.ToString(r["shifr"]);
                row.TName = Convert.ToString(r["N_REM"]);
                row.TUnit = Convert.ToString(r["SN_UNIT_DIME"]);
                row["TVolume"] = r["vol"];
                // Cycles are the item's cycle from the price tree summed over all months.
                row.TCycles = priceItem.GetCycle(Convert.ToInt32(r["c_rem"])).Sum();
                // ind_value divides every resource volume and cost figure in the breakdown below,
                // so those figures scale with vol / ind_value and cycles / ind_value.
                double cifValue = RealValue(r["ind_value"]);
                double vol = RealValue(r["vol"]);

                // итоги
                Sum_p1 += (row.TWorker = RealValue(r["p1"]));
                // Like p1 above, each assignment stores the component in the row and adds the same
                // value to its running total: p2 driver, p4 mechanisms, p3 materials, p9
                // transport.
                Sum_p2 += (row.TDriver = RealValue(r["p2"]));
                Sum_p4 += (row.TMech = RealValue(r["p4"]));
                Sum_p3 += (row.TMat = RealValue(r["p3"]));
                Sum_p9 += (row.TTransport = RealValue(r["p9"]));

                // p6, p7 and p8 go to payments, income and tax and do not enter Straight.
                Sum_p6 += (row.TPayments = RealValue(r["p6"]));
                Sum_p7 += (row.TIncome = RealValue(r["p7"]));
                Sum_p8 += (row.TTax = RealValue(r["p8"]));


                // TSum takes p10 as stored in the plan; it is not recomputed from the other
                // components.
                Sum_p10 += (row.TSum = RealValue(r["p10"]));


                // Детализация работ

                double cVolume = RealValue(r["vol"]);

                // Work price for this item at its planned volume; GetResPrice on it returns the
                // cost components of one resource.
                aisRemWorkPrice remPrice = aisRemWorkPriceCalculate.CalculateRabPrice(issoKod, Convert.ToInt32(r["s_rem_c_rem"]), cVolume);

                // One row per resource of the work item, from the price module's volume data
                // filtered by the item's s_rem code.
                foreach (DataRow rr in priceManager.RemVolumeData(aisAppCoordinator.Instance.DatabaseId,"c_rem=" + r["s_rem_c_rem"].ToString()))
                {
                    int resC = Convert.ToInt32(rr["C_RES"]);
                    double volume = Convert.ToDouble(rr["VOL"]);
                    // A null param gives density 0.
                    double density = rr["param"] != DBNull.Value ? Convert.ToDouble(rr["param"]) : 0.0;


                    aisRemRabPriceItem[] res = remPrice.GetResPrice(priceItem, resC, volume, density);

                    ais7DataSetReportNormWorks.TotalSubRow subrow = reportData.TotalSub.NewTotalSubRow();

                    // Sub rows carry the same TN label as their item.
                    subrow.TN = N.ToString() + ".";
                    subrow.TName = rr["n_res"].ToString();

                    // The resource code range picks the unit: below 2000 man-hours, 2000 to 3999
                    // machine-hours, and otherwise param is read as a 1-based row in unitName, so
                    // param 3 takes the third unit name.
                    if (resC < 2000) subrow.TUnit = "чел/ч";
                    else if (resC < 4000) subrow.TUnit = "маш/ч";
                    else subrow.TUnit = unitName.Rows[base.IntValue(rr["param"]) - 1]["SN_UNIT_DIME"].ToString();

                    // Norm volume scaled by plan volume over ind_value: volume 2, vol 50 and
                    // ind_value 100 give 1.
                    subrow.TVolume = volume * vol / cifValue;


                    // Only p1, p2, p4 and p3 entries are placed, each scaled by the item's cycles
                    // over ind_value: value 10, 4 cycles and ind_value 2 give 20. A later entry of
                    // the same kind overwrites an earlier one.
                    for (int i=0; i< res.Count() ; i++)
                    {
                        switch (res[i].fValue)
                        {
                            case ais7PriceFormulaValue.p1: subrow.TWorker = res[i].Value * row.TCycles / cifValue; break;
                            case ais7PriceFormulaValue.p2: subrow.TDriver = res[i].Value * row.TCycles / cifValue; break;
                            case ais7PriceFormulaValue.p4: subrow.TMech = res[i].Value * row.TCycles / cifValue; break;
                            case ais7PriceFormulaValue.p3: subrow.TMat = res[i].Value * row.TCycles / cifValue; break;
                        }
                    }
                    reportData.TotalSub.Rows.Add(subrow);
                }
                N++;
                reportData.Total.Rows.Add(row);
            }
            // Straight starts at 0, so this is the total of the direct components p1 to p4.
            Straight += Sum_p1 + Sum_p2 + Sum_p3 + Sum_p4;
            report.Parameters["TotalDriver"].Value = Sum_p2;
            report.Parameters["TotalIncome"].Value = Sum_p7;
            report.Parameters["TotalMat"].Value = Sum_p3;
            report.Parameters["TotalMech"].Value = Sum_p4;
            report.Parameters["TotalStraight"].Value = Straight;
            report.Parameters["TotalPayment"].Value = Sum_p6;
            report.Parameters["Total"].Value = Sum_p10;
            report.Parameters["TotalTax"].Value = Sum_p8;
            report.Parameters["TotalTransport"].Value = Sum_p9;
            report.Parameters["TotalWorker"].Value = Sum_p1;



            report.IssoInfo.Format = "Код сооружения: " + issoKod.ToString();

            report.DataSource = reportData;

            rParams[ais7ReportExParam.Report] = report;

            // The filled report is stored in rParams before the base Execute, which receives a
            // clone made with reportData.
            return base.Execute(rParams.Clone(reportData));

        }
    }



    [aisReport("Перечень работ нормативного содержания сооружения", reportType: aisReportType.Xtra, ReportGroup = ais7ReportGroup.Default, Order = 20)]
    public class ais7ReportObligatory : ais7ReportBase
    {
        protected override string myReportTypeName { get { return "ais7XtraReportObligatory"; } }

        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            ais7XtraReportObligatory report = new ais7XtraReportObligatory();

            report.Parameters["nameIsso"].Value = db.ExecSQLScalar(string.Format("select IssoDescr({0})", rParams.SingleIsso));
            // Each period gets a fresh sub instance because each instance owns one report.
            // SetPeriod must come before Execute, since Execute reads PeriodN for its filter.
            ais7ReportObligatorySub subreport = new ais7ReportObligatorySub();
            subreport.SetPeriod(5); report.Summer.ReportSource = subreport.Execute(rParams);
            subreport = new ais7ReportObligatorySub();
            subreport.SetPeriod(7); report.Winter.ReportSource = subreport.Execute(rParams);

            rParams[ais7ReportExParam.Report] = report;

            // The main report gets an empty data set; its content comes from the two subreports.
            return base.Execute(rParams.Clone(new ais7DataSetReportNormWorks()));
        }
    }

    class ais7ReportObligatorySub : ais7ReportBase
    {
        /// <summary>
        /// Created with the instance, so SetPeriod, Execute and the returned report all use this
        /// one object.
        /// </summary>
        private ais7XtraReportObligatorySub report = new ais7XtraReportObligatorySub();

        protected override string myReportTypeName { get { return "ais7XtraReportObligatorySub"; } }


        public void SetPeriod(int N)
        {
            report.Parameters["PeriodN"].Value = N;
        }

        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();


            // PeriodN filters on s_rem.c_typrem. This query has no enabled filter; enabled is
            // checked in the loop instead.
            DataTable plan = db.ExecSQLReader(string.Format(
    @"select  c_isso, N_REM, SN_UNIT_DIME, enabled, vol, P10, n1, n2, n3, n4, n5, n6, n7, n8, n9, n10, n11, n12 
        from i_rem_plan 
            left outer join s_rem on i_rem_plan.c_rem = s_rem.c_rem 
            left outer join s_unit_dimension on s_unit_dimension.c_unit_dimen = s_rem.ind_unit 
        where c_isso =  " + Convert.ToString(rParams.SingleIsso) + " and s_rem.c_typrem = " + Convert.ToString(report.Parameters["PeriodN"].Value)
            ));
            ais7DataSetReportNormWorks reportData = new ais7DataSetReportNormWorks();


            // Only 5 gives the spring-summer-autumn title; every other period is labelled winter.
            report.Parameters["Period"].Value = (Convert.ToInt32(report.Parameters["PeriodN"].Value) == 5) ? "Весенне-летне-осеннее содержание" : "Зимнее содержание"; 

            short N = 0;
            foreach (DataRow r in plan.Rows)
            {
                ais7DataSetReportNormWorks.ObligatoryRow o_row = reportData.Obligatory.NewObligatoryRow();
                // N counts added rows, so the label is the row's position among enabled rows.
                o_row.N = (N + 1).ToString() + ".";
                o_row.WorkName = Convert.ToString(r["n_rem"]);
                o_row.Units = Convert.ToString(r["sn_unit_dime"]);
                o_row["YearVolume"] = r["vol"];
                o_row["Cost"] = r["p10"];
                // The yearly cycle is the sum of the twelve monthly counts n1 to n12.
                o_row.YearCycle = base.IntValue(r["n1"]) + base.IntValue(r["n2"]) + base.IntValue(r["n3"]) +
                                 base.IntValue(r["n4"]) + base.IntValue(r["n5"]) + base.IntValue(r["n6"]) +
                                 base.IntValue(r["n7"]) + base.IntValue(r["n8"]) + base.IntValue(r["n9"]) +
                                 base.IntValue(r["n10"]) + base.IntValue(r["n11"]) + base.IntValue(r["n12"]);
                // The row is built for every plan item but added only when enabled, and only then
                // does N advance.
                if (Convert.ToBoolean(r["enabled"])) { reportData.Obligatory.Rows.Add(o_row); N++; }
            }


            report.DataSource = reportData;

            rParams[ais7ReportExParam.Report] = report;

            return base.Execute(rParams.Clone(reportData));
        }

    }
}
