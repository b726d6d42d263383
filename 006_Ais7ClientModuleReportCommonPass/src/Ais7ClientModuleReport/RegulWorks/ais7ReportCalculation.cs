/*
 * Builds the printed reports for a structure's regular maintenance plan: a cost estimate, a list
 * of required upkeep works split into a warm-season and a winter part, and a spread of money
 * across the months. Each report class reads plan rows from i_rem_plan joined to the work and unit
 * catalogs, fills tables of the typed ais7DataSetReportNormWorks, and puts the filled DevExpress
 * report into the InnerResult parameter. It then calls the base Execute with a clone of the
 * parameters that carries that dataset. ais7ReportObligatory drives two ais7ReportObligatorySub
 * instances and embeds their output as subreports.
 */
using Ais7ClientModuleReport.DataSets;
using Ais7Price;
using Ais7ReportCore;
using AisDatabaseCore;
using AisIssoCore;
using AisModuleCore;
using AisSysUtils;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Ais7ClientModuleReport.RegulWorks
{
    /// <summary>
    /// The attribute gives the report caption, that it works on structures, its group and its place
    /// (10) among the listed reports.
    /// </summary>
    [ais7ReportAttribute("Смета", ais7ReportType.Isso, ReportGroup = ais7ReportGroup.AvailableForIsso, Order = 10)]
    public class ais7ReportCalculation : ais7ReportBase
    {

        #region Конструктор

        public ais7ReportCalculation()
        {
            myReportType = typeof(ais7XtraReportCalculation);
        }
        #endregion

        #region Методы

        public override DevExpress.XtraReports.UI.XtraReport Execute(Ais7ReportCore.ais7ReportParams rParams)
        {
            int isso = rParams.SingleIsso;
            // A report already held in InnerResult is reused and filled again; otherwise a fresh
            // one is made.
            ais7XtraReportCalculation result = rParams[ais7ReportExParam.InnerResult] == null
                ? new ais7XtraReportCalculation()
                : (ais7XtraReportCalculation)rParams[ais7ReportExParam.InnerResult];
            // Lets the WinForms message loop handle pending events before the database queries
            // below.
            Application.DoEvents();
            // 2. получить данные для отчета

            // данные таблицы
            aisResourcePrice price = aisAppCoordinator.Instance.GetModule<aisResourcePrice>();
            aisPriceTreeIssoItem issoPrice = price.GetItem4Isso(isso);

            //выясняем код габаритной группы
            aisIssoManagement Isso_Management = new aisIssoManagement();
            int t_GrDim = Isso_Management.GetCGrConstr(isso);

            Iais7Database db = aisAppCoordinator.Instance.GetModule<Iais7Database>();

            // The report title is the text returned by the database function IssoDescr for this
            // structure code.
            result.Parameters["nameIsso"].Value = db.ExecSQLScalar("select IssoDescr(" + isso.ToString() + ")");

            // Plan rows of the structure with the work name, the cipher and the unit from the
            // catalogs; enabled is checked per row in the loop, not in the query.
            DataTable rem = db.ExecSQLReader(string.Format("select  c_isso, i_rem_plan.c_rem, N_REM, SN_UNIT_DIME, shifr, s_rem.c_rem as s_rem_c_rem, ind_value,vol, n1,n2,n3,n4,n5,n6,n7,n8,n9,n10,n11,n12, p1, p2, p3, p4, p6, p7, p8, p9, p10, enabled from i_rem_plan left outer join s_rem on i_rem_plan.c_rem = s_rem.c_rem  left outer join s_unit_dimension on s_unit_dimension.c_unit_dimen = s_rem.ind_unit where c_isso =  " + Convert.ToString(isso)));
            ais7DataSetReportNormWorks dataSet = new global::Ais7ClientModuleReport.DataSets.ais7DataSetReportNormWorks();

            // Unit names ordered by code, so a 1-based unit index can be used as a row position in
            // the resource loop.
            DataTable resUnits = db.ExecSQLReader("select SN_UNIT_DIME from S_UNIT_DIMENSION order by C_UNIT_DIMEN");

            double TotalWorker = 0;
            double TotalDriver = 0;
            double TotalMech = 0;
            double TotalMat = 0;
            double TotalTransport = 0;
            double TotalTax = 0;
            double TotalPayment = 0;
            double TotalIncome = 0;
            double TotalCost = 0;
            double TotalStraight = 0;

            // Running number shown as "1.", "2.", …; it grows only for enabled rows, because
            // disabled ones skip the increment.
            Int16 i = 1;
            foreach (DataRow rw in rem.Rows)
            {
                // A disabled plan row yields no main row and no resource rows.
                if (!Convert.ToBoolean(rw["enabled"])) continue;

                ais7DataSetReportNormWorks.TotalRow row = dataSet.Total.NewTotalRow();
                row.TN = i.ToString() + ".";
                row.TReason = Convert.ToString(rw["shifr"]);
                row.TName = Convert.ToString(rw["N_REM"]);
                row.TUnit = Convert.ToString(rw["SN_UNIT_DIME"]);
                row["TVolume"] = rw["vol"];
                // Total repetitions of the work over the year, summed from the cycle that the
                // structure's price item holds for this work code.
                row.TCycles = issoPrice.GetCycle(Convert.ToInt32(rw["c_rem"])).Sum();
                // Each price column of the plan row (p1 workers, p2 drivers, p4 machinery, p3
                // materials, p9 transport, p6 payments, p7 income, p8 tax, p10 total) is stored on
                // the row and added to its grand total in one step.
                TotalWorker += row.TWorker = RealValue(rw["p1"]);
                TotalDriver += row.TDriver = RealValue(rw["p2"]);
                TotalMech += row.TMech = RealValue(rw["p4"]);
                TotalMat += row.TMat = RealValue(rw["p3"]);
                TotalTransport += row.TTransport = RealValue(rw["p9"]);
                TotalPayment += row.TPayments = RealValue(rw["p6"]);
                TotalIncome += row.TIncome = RealValue(rw["p7"]);
                TotalTax += row.TTax = RealValue(rw["p8"]);
                TotalCost += row.TSum = RealValue(rw["p10"]);

                //////////////////////////////////////формирование вложенной таблицы///////////////////////////////////////
                double v = RealValue(rw["vol"]);

                // Prices the work for this structure from the catalog work code given by the join
                // and the plan volume; the result is asked below for the price of each resource.
                aisRemWorkPrice rempr = aisRemWorkPriceCalculate.CalculateRabPrice(isso, Convert.ToInt32(rw["s_rem_c_rem"]), v);
                // Each resource that the catalog lists for this work becomes one nested row.
                foreach (DataRow res in price.RemVolumeData(aisAppCoordinator.Instance.DatabaseId, "c_rem=" + rw["s_rem_c_rem"].ToString()))
                {
                    int code = Convert.ToInt32(res["C_RES"]);
                    double vol = Convert.ToDouble(res["VOL"]);
                    // A missing param counts as 0.0 when pricing the resource.
                    double param = res["param"] != DBNull.Value ? Convert.ToDouble(res["param"]) : 0.0;
                    aisRemRabPriceItem[] prices = rempr.GetResPrice(issoPrice, code, vol, param);

                    ais7DataSetReportNormWorks.TotalSubRow subrow = dataSet.TotalSub.NewTotalSubRow();
                    // The nested row gets the same number text as its parent row, which is what
                    // ties the two tables together in the report.
                    subrow.TN = i.ToString() + ".";
                    subrow.TName = res["n_res"].ToString();
                    // The resource code picks the unit: below 2000 man-hours, 2000 to 3999
                    // machine-hours, otherwise param is a 1-based position in resUnits, so code
                    // 4500 with param 3 takes the third unit name.
                    subrow.TUnit = code < 2000 ? "чел/ч" : code < 4000 ? "маш/ч" : resUnits.Rows[IntValue(res["param"]) - 1]["SN_UNIT_DIME"].ToString();
                    // The catalog volume is per ind_value units of work, so it is scaled to the
                    // plan volume: 2 × 50 / 100 = 1 for vol 2, plan volume 50 and ind_value 100.
                    subrow.TVolume = vol * v / RealValue(rw["ind_value"]);

                    for (int xx = 0; xx < prices.Count(); xx++)
                    {
                        // Only worker, driver, machinery and material prices fill a cell; each is
                        // a unit price times the yearly cycles divided by ind_value, and other
                        // price kinds are ignored.
                        switch (prices[xx].fValue)
                        {
                            case ais7PriceFormulaValue.WorkerCost:
                                subrow.TWorker = prices[xx].Value * row.TCycles / RealValue(rw["ind_value"]);
                                break;
                            case ais7PriceFormulaValue.DriverCost:
                                subrow.TDriver = prices[xx].Value * row.TCycles / RealValue(rw["ind_value"]);
                                break;
                            case ais7PriceFormulaValue.MechanicsCost:
                                subrow.TMech = prices[xx].Value * row.TCycles / RealValue(rw["ind_value"]);
                                break;
                            case ais7PriceFormulaValue.MaterialCost:
                                subrow.TMat = prices[xx].Value * row.TCycles / RealValue(rw["ind_value"]);
                                break;
                        }
                    }
                    dataSet.TotalSub.Rows.Add(subrow);
                }
                // The counter moves on only after all nested rows of this work have taken the
                // current number.
                i++;
                /////////////////////////////////конец вложенной таблицы/////////////////////////////////////////

                dataSet.Total.Rows.Add(row);
            }
            // Direct costs are the sum of labour, driver, material and machinery totals;
            // transport, payments, income and tax stay out of it.
            TotalStraight += TotalWorker + TotalDriver + TotalMat + TotalMech;

            result.Parameters["TotalDriver"].Value = TotalDriver;
            result.Parameters["TotalIncome"].Value = TotalIncome;
            result.Parameters["TotalMat"].Value = TotalMat;
            result.Parameters["TotalMech"].Value = TotalMech;
            result.Parameters["TotalStraight"].Value = TotalStraight;
            result.Parameters["TotalPayment"].Value = TotalPayment;
            result.Parameters["Total"].Value = TotalCost;
            result.Parameters["TotalTax"].Value = TotalTax;
            result.Parameters["TotalTransport"].Value = TotalTransport;
            result.Parameters["TotalWorker"].Value = TotalWorker;
            // The format text of the info field is the structure code.
            result.IssoInfo.Format = "Код сооружения: " + isso.ToString();

            result.DataSource = dataSet;
            rParams[ais7ReportExParam.InnerResult] = result;

            return base.Execute(rParams.Clone(dataSet));
        }
        #endregion
    }

    /// <summary>
    /// Lists the works of the required upkeep for one structure, as report 20 of the group open for
    /// a structure.
    /// </summary>
    [ais7ReportAttribute("Перечень работ нормативного содержания сооружения", ais7ReportType.Isso, ReportGroup = ais7ReportGroup.AvailableForIsso, Order = 20)]
    public class ais7ReportObligatory : ais7ReportBase
    {
        #region Конструктор

        public ais7ReportObligatory()
        {
            myReportType = typeof(ais7XtraReportObligatory);
        }
        #endregion

        #region Методы

        /// <summary>
        /// The works come from two subreports, one for c_typrem 5 and one for c_typrem 7; this
        /// report gets only the title and an empty dataset.
        /// </summary>
        public override DevExpress.XtraReports.UI.XtraReport Execute(Ais7ReportCore.ais7ReportParams rParams)
        {
            Iais7Database db = aisAppCoordinator.Instance.GetModule<Iais7Database>();
            ais7XtraReportObligatory report = new ais7XtraReportObligatory();
            report.Parameters["nameIsso"].Value = db.ExecSQLScalar("select IssoDescr(" + rParams.SingleIsso.ToString() + ")");

            ais7ReportObligatorySub subReport = new ais7ReportObligatorySub();
            // The period has to be set before Execute, because the sub query and its heading read
            // it from the report parameter.
            subReport.SetPeriod(5);
            report.Summer.ReportSource = subReport.Execute(rParams);

            // A new sub instance is needed for the winter part, since every instance owns its own
            // report, and reusing it would overwrite the summer report's period.
            subReport = new ais7ReportObligatorySub();
            subReport.SetPeriod(7);
            report.Winter.ReportSource = subReport.Execute(rParams);

            rParams[ais7ReportExParam.InnerResult] = report;

            return base.Execute(rParams.Clone(new ais7DataSetReportNormWorks()));
        }
        #endregion
    }

    /// <summary>
    /// Builds the list of required works of one type of upkeep for one structure; SetPeriod selects
    /// the type and must run before Execute.
    /// </summary>
    internal class ais7ReportObligatorySub : ais7ReportBase
    {
        #region Поля

        /// <summary>
        /// Each instance creates one report object, filled by SetPeriod and Execute and then handed
        /// to the caller.
        /// </summary>
        ais7XtraReportObligatorySub report = new ais7XtraReportObligatorySub();
        #endregion

        #region Конструктор

        public ais7ReportObligatorySub()
        {
            myReportType = typeof(ais7XtraReportObligatorySub);
        }
        #endregion

        #region Методы

        /// <summary>
        /// N is a s_rem.c_typrem value; 5 gives the warm-season heading and any other value the
        /// winter heading.
        /// </summary>
        public void SetPeriod(int N)
        {
            report.Parameters["PeriodN"].Value = N;
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(Ais7ReportCore.ais7ReportParams rParams)
        {
            Iais7Database db = aisAppCoordinator.Instance.GetModule<Iais7Database>();

            // Plan rows of the structure whose work has the upkeep type held in PeriodN.
            DataTable data = db.ExecSQLReader(string.Format("select  c_isso, N_REM, SN_UNIT_DIME, enabled, vol, P10, n1, n2, n3, n4, n5, n6, n7, n8, n9, n10, n11, n12 from i_rem_plan left outer join s_rem on i_rem_plan.c_rem = s_rem.c_rem  left outer join s_unit_dimension on s_unit_dimension.c_unit_dimen = s_rem.ind_unit where c_isso =  " + Convert.ToString(rParams.SingleIsso) + " and s_rem.c_typrem = " + Convert.ToString(report.Parameters["PeriodN"].Value)));
            ais7DataSetReportNormWorks dataSet = new global::Ais7ClientModuleReport.DataSets.ais7DataSetReportNormWorks();

            report.Parameters["Period"].Value = Convert.ToInt32(report.Parameters["PeriodN"].Value) == 5
                ? "Весенне-летне-осеннее содержание"
                : "Зимнее содержание";

            // Rows are numbered by the enabled rows only, so the numbers have no gaps.
            short i = 0;
            foreach (DataRow rw in data.Rows)
            {
                ais7DataSetReportNormWorks.ObligatoryRow obligatoryRow = dataSet.Obligatory.NewObligatoryRow();
                obligatoryRow.N = (i + 1).ToString() + ".";
                obligatoryRow.WorkName = Convert.ToString(rw["n_rem"]);
                obligatoryRow.Units = Convert.ToString(rw["sn_unit_dime"]);
                obligatoryRow["YearVolume"] = rw["vol"];
                obligatoryRow["Cost"] = rw["p10"];
                // The yearly cycle count is the sum of the twelve monthly counts n1 to n12 read
                // through IntValue.
                obligatoryRow.YearCycle =
                    IntValue(rw["n1"]) +
                    IntValue(rw["n2"]) +
                    IntValue(rw["n3"]) +
                    IntValue(rw["n4"]) +
                    IntValue(rw["n5"]) +
                    IntValue(rw["n6"]) +
                    IntValue(rw["n7"]) +
                    IntValue(rw["n8"]) +
                    IntValue(rw["n9"]) +
                    IntValue(rw["n10"]) +
                    IntValue(rw["n11"]) +
                    IntValue(rw["n12"]);
                // A row is made for every plan row but is added and counted only when enabled.
                if (Convert.ToBoolean(rw["enabled"]))
                {
                    dataSet.Obligatory.Rows.Add(obligatoryRow);
                    i++;
                }
            }

            report.DataSource = dataSet;
            rParams[ais7ReportExParam.InnerResult] = report;
            return base.Execute(rParams.Clone(dataSet));
        }
        #endregion
    }

    /// <summary>
    /// The spending report works on a list of structures and is in the group not open for a single
    /// structure.
    /// </summary>
    [ais7ReportAttribute("Распределение денежных средств на нормативное содержание", ais7ReportType.Isso, ais7ReportGroup.notAvailableForIsso, Order = 30)]
    public class ais7ReportSpending : ais7ReportBase
    {
        #region Конструктор

        public ais7ReportSpending()
        {
            myReportType = typeof(ais7XtraReportSpending);
        }
        #endregion

        #region Методы

        /// <summary>
        /// For each structure the total cost of its enabled works is spread over the twelve months
        /// in proportion to how often works recur in each month.
        /// </summary>
        public override DevExpress.XtraReports.UI.XtraReport Execute(Ais7ReportCore.ais7ReportParams rParams)
        {
            ais7XtraReportSpending result = new ais7XtraReportSpending();
            Iais7Database db = aisAppCoordinator.Instance.GetModule<Iais7Database>();
            ais7DataSetReportNormWorks report = new ais7DataSetReportNormWorks();

            // One row per selected structure with road, region, type and description; the I_PREP
            // join keeps rows with STAT_PREP true, and the I_SORG join keeps the open record of
            // organisation type 2 with the latest GOD, whose S_SORG name fills SOperating. Rows
            // are ordered by road and then by W_ISSO.
            DataTable issos = db.ExecSQLReader(string.Format(@"select I_ISSO.c_isso, N_TYPISSO, N_OBL, N_DOR, W_ISSO, NAMEPREP, NAME, IssoDescr(I_ISSO.C_ISSO) as descr 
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
                                    order by n_dor, w_isso", rParams.IssoList.ToListStr()));

            aisResourcePrice price = aisAppCoordinator.Instance.GetModule<aisResourcePrice>();
            aisIssoManagement Isso_Management = new aisIssoManagement();

            foreach (DataRow iss in issos.Rows)
            {
                aisPriceTreeIssoItem issoPrice = price.GetItem4Isso((int)iss["c_isso"]);

                //выясняем код габаритной группы
                int t_GrDim = Isso_Management.GetCGrConstr((int)iss["c_isso"]);

                // Monthly cycle counts and the cost total start again for each structure.
                int[] cycles = new int[12];
                double TotalPayment = 0;
                DataTable rem = db.ExecSQLReader(string.Format("select c_rem, p10 from i_rem_plan where enabled = true and c_isso = " + iss["c_isso"].ToString()));
                foreach (DataRow rw in rem.Rows)
                {
                    // Adds the work's cycle for each month to the structure's month counts.
                    aisIssoCycle cycle = issoPrice.GetCycle((int)rw["c_rem"]);
                    for(int i = 0; i < 12; i++)
                        cycles[i] += cycle[i];
                    // A missing p10 counts as 0.0.
                    TotalPayment += rw["p10"] == DBNull.Value ? 0.0 : Convert.ToDouble(rw["p10"]);
                }
                ais7DataSetReportNormWorks.SpendingRow row = report.Spending.NewSpendingRow();
                row.SRoadName = iss["descr"].ToString();
                row.SOperating = iss["NAME"].ToString();
                // Month columns S01 to S12 get total × month cycles ÷ all cycles; a total of 1200
                // with 2, 1 and 1 cycles in January to March and none elsewhere gives 600, 300 and
                // 300, and zero cycles in all months leave every month cell DBNull.
                for (int i = 1; i <= 12; i++)
                    row["S" + (i < 10 ? "0" + i.ToString() : i.ToString())] = cycles.Sum() == 0 ? DBNull.Value : (object)(TotalPayment * cycles[i - 1] / cycles.Sum());
                // The total is written even when no month has cycles.
                row["STotal"] = TotalPayment;
                report.Spending.Rows.Add(row);
            }
            result.DataSource = report;

            rParams[ais7ReportExParam.InnerResult] = result;
            return base.Execute(rParams.Clone(report));
        }
        #endregion
    }
}
