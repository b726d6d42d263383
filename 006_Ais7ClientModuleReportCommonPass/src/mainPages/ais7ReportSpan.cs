/*
 * Builds the span section of a passport for one structure code. Span rows are read with their
 * lookup names and a count of related I_R_PS rows. Spans that match in every column except the
 * span number are then merged into one group, so identical spans are printed once under a heading
 * that lists their numbers. Each group gets one row in each of the PS, ConcreteSpan and Overplate
 * tables of a new dataset, plus one or more MovableSpan rows. The dataset is passed to the base
 * report together with a span header report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AisClientModuleReportCore;
using AisDatabaseCore;
using AisIssoCore;
using AisIssoCore.PS;
using AisModuleCore;
using Ais7ReportCore;


namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    /// <summary>
    /// Родительский отчет раздела 2.пролетное строение
    /// </summary>
    public class ais7ReportSpan : ais7ReportBase
    {
        #region реализация абстрактных методов и свойств

        /// <summary>
        /// Переопределение имени отчета
        /// </summary>
        protected override string myReportTypeName { get { return "ais7XtraReportSpan"; } }

        /// <summary>
        /// Формирование отчета
        /// </summary>
        /// <param name="rParams">Параметры отчета</param>
        /// <returns>Отформатированный родительский отчет</returns>
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            // The database module comes from the application coordinator and serves both queries
            // below.
            IaisDatabase dbSource = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Returns one row per I_PS span of the structure, with codes replaced by lookup names
            // through left joins, so a missing lookup gives NULL instead of dropping the span.
            // Grouping by every selected column lets COUNT(I_R_PS.C_ISSO) count the I_R_PS rows
            // matching each span's C_ISSO and N_PS, giving 0 when there are none. Rows come
            // ordered by N_PS, so the number lists built below are ascending.
            System.Data.DataTable SourceTable = dbSource.ExecSQLReader(String.Format(
                "select I_PS_24.N_PL as I_PS_24_N_PL,I_PS_C_SISTPS_S_SISTPS.N_SISTPS as I_PS_C_SISTPS_S_SISTPS_N_SISTPS,I_PS_C_TYPPS_S_TYPPS.N_TYPPS as I_PS_C_TYPPS_S_TYPPS_N_TYPPS,I_PS_C_MPSBM_S_MATIZD.N_MATIZD as I_PS_C_MPSBM_S_MATIZD_N_MATIZD,I_PS_C_TYPPRCH_S_TYPPRCH.N_TYPPRCH as I_PS_C_TYPPRCH_S_TYPPRCH_N_TYPPRCH,I_PS_C_TYPEZD_S_TYPEZD.N_TYPEZD as I_PS_C_TYPEZD_S_TYPEZD_N_TYPEZD,I_PS_C_TYPPRO_S_TYPPRO.I_TYPPRO as I_PS_C_TYPPRO_S_TYPPRO_I_TYPPRO,I_PS_C_RNNM_S_RNNM.N_RNNM as I_PS_C_RNNM_S_RNNM_N_RNNM,I_PS_24.GOD_P as I_PS_24_GOD_P,I_PS_24.GOD_Y as I_PS_24_GOD_Y,I_PS_24.LSXEMA_PS as I_PS_24_LSXEMA_PS,I_PS_24.L_PS as I_PS_24_L_PS,I_PS_24.B_PS as I_PS_24_B_PS,I_PS_C_POKPS_S_POKPS.N_POKPS as I_PS_C_POKPS_S_POKPS_N_POKPS,I_PS_C_SOEDMM_S_SOEDMM.N_SOEDMM as I_PS_C_SOEDMM_S_SOEDMM_N_SOEDMM,I_PS_24.K_GBAL as I_PS_24_K_GBAL,I_PS_24.H_GB1 as I_PS_24_H_GB1,I_PS_24.PRIM as I_PS_24_PRIM,I_PS_24.L_RPS as I_PS_24_L_RPS,I_PS_24.PSXEMA_PS as I_PS_24_PSXEMA_PS,I_PS_24.H_PLIT as I_PS_24_H_PLIT,I_PS_24.B_REB as I_PS_24_B_REB,I_PS_24.K_POP as I_PS_24_K_POP,I_PS_24.H_POP as I_PS_24_H_POP,I_PS_24.B_POP as I_PS_24_B_POP,I_PS_24.C_ISSO as I_PS_24_C_ISSO,I_PS_24.N_PS as I_PS_24_N_PS, "+
                "I_PS_24.C_TYPPS,  I_PS_24.C_TYPEZD, "+
                " I_PS_24.C_MPSBM, I_PS_24.C_SISTPS, "+
                "COUNT(I_R_PS.C_ISSO) as r_ps_count, " +
                "I_PS_24.N_OVER_PLATE as I_PS_28_N_OVER_PLATE, I_PS_24.OVER_PLATE_WIDTH as I_PS_28_OVER_PLATE_WIDTH, I_PS_24.OVER_PLATE_WORK as I_PS_28_OVER_PLATE_WORK " +
                "from I_PS I_PS_24 left outer join "+
                "I_R_PS on (I_R_PS.C_ISSO=I_PS_24.C_ISSO and i_r_ps.n_ps=i_ps_24.n_ps)"+
                "left outer join S_SISTPS I_PS_C_SISTPS_S_SISTPS on (I_PS_C_SISTPS_S_SISTPS.C_SISTPS = I_PS_24.C_SISTPS)"+
                "left outer join S_TYPPS I_PS_C_TYPPS_S_TYPPS on (I_PS_C_TYPPS_S_TYPPS.C_TYPPS = I_PS_24.C_TYPPS)"+
                "left outer join S_MATIZD I_PS_C_MPSBM_S_MATIZD on (I_PS_C_MPSBM_S_MATIZD.C_MATIZD = I_PS_24.C_MPSBM)"+
                "left outer join S_TYPPRCH I_PS_C_TYPPRCH_S_TYPPRCH on (I_PS_C_TYPPRCH_S_TYPPRCH.C_TYPPRCH = I_PS_24.C_TYPPRCH)"+
                "left outer join S_TYPEZD I_PS_C_TYPEZD_S_TYPEZD on (I_PS_C_TYPEZD_S_TYPEZD.C_TYPEZD = I_PS_24.C_TYPEZD)"+
                "left outer join S_TYPPRO I_PS_C_TYPPRO_S_TYPPRO on (I_PS_C_TYPPRO_S_TYPPRO.C_TYPPRO = I_PS_24.C_TYPPRO)"+
                "left outer join S_RNNM I_PS_C_RNNM_S_RNNM on (I_PS_C_RNNM_S_RNNM.C_RNNM = I_PS_24.C_RNNM)"+
                "left outer join S_POKPS I_PS_C_POKPS_S_POKPS on (I_PS_C_POKPS_S_POKPS.C_POKPS = I_PS_24.C_POKPS)"+
                "left outer join S_SOEDMM I_PS_C_SOEDMM_S_SOEDMM on (I_PS_C_SOEDMM_S_SOEDMM.C_SOEDMM = I_PS_24.C_SOEDMM)"+
                "where I_PS_24.C_ISSO =  "+Convert.ToString(rParams.SingleIsso)+
                    " group by I_PS_24.N_PL,I_PS_C_SISTPS_S_SISTPS.N_SISTPS,I_PS_C_TYPPS_S_TYPPS.N_TYPPS,I_PS_C_MPSBM_S_MATIZD.N_MATIZD, I_PS_C_TYPPRCH_S_TYPPRCH.N_TYPPRCH,I_PS_C_TYPEZD_S_TYPEZD.N_TYPEZD,I_PS_C_TYPPRO_S_TYPPRO.I_TYPPRO, I_PS_C_RNNM_S_RNNM.N_RNNM ,I_PS_24.GOD_P,I_PS_24.GOD_Y,I_PS_24.LSXEMA_PS,I_PS_24.L_PS,I_PS_24.B_PS, I_PS_C_POKPS_S_POKPS.N_POKPS,I_PS_C_SOEDMM_S_SOEDMM.N_SOEDMM,I_PS_24.K_GBAL,I_PS_24.H_GB1,I_PS_24.PRIM , I_PS_24.L_RPS ,I_PS_24.PSXEMA_PS,I_PS_24.H_PLIT,I_PS_24.B_REB,I_PS_24.K_POP,I_PS_24.H_POP,I_PS_24.B_POP, I_PS_24.C_ISSO,I_PS_24.N_PS,I_PS_24.C_TYPPS,I_PS_24.C_TYPEZD,I_PS_24.C_MPSBM,I_PS_24.C_SISTPS, I_PS_24.N_OVER_PLATE, I_PS_24.OVER_PLATE_WIDTH, I_PS_24.OVER_PLATE_WORK " +
                " order by I_PS_24_N_PS", new object[0]));

            ais7ReportDataSetPasport newSourceSet = new  ais7ReportDataSetPasport();
            // Each inner list holds the N_PS numbers of one group of identical spans, in query
            // order.
            List<List<int>> equal = new List<List<int>>();
            // indexIsUsed[j] becomes true once row j joins a group, so each row ends up in exactly
            // one group.
            bool[] indexIsUsed = new bool[SourceTable.Rows.Count];
            for (int i = 0; i < SourceTable.Rows.Count; i++)
            {
                indexIsUsed[i] = false;
            }
            // For row i, the inner loop scans rows i to the end and collects every ungrouped row
            // that matches row i in all columns but I_PS_24_N_PS. Row i always matches itself, so
            // an ungrouped row opens a new group with its own number first, and an already grouped
            // row yields an empty list that is skipped. Example: if spans 1, 2 and 3 are equal and
            // span 4 differs, equal = [[1, 2, 3], [4]].
            for (int i = 0; i < SourceTable.Rows.Count; i++)
            {
                List<int> sameAs = new List<int>();
                for (int j = i; j < SourceTable.Rows.Count; j++)
                {
                    bool eq = true;
                    DataRow view = SourceTable.Rows[j];
                    // Values are compared with object.Equals, so two DBNull values count as equal.
                    // The loop checks every column without stopping at the first mismatch.
                    // r_ps_count takes part in the comparison, so spans with different numbers of
                    // I_R_PS rows stay in separate groups.
                    for (int k = 0; k < SourceTable.Columns.Count; k++)
                    {
                        DataRow looked = SourceTable.Rows[i];

                        // The exclusion compares DataColumn objects, so a difference only in
                        // I_PS_24_N_PS does not break equality.
                        if (!looked[SourceTable.Columns[k].ToString()].
                            Equals(view[SourceTable.Columns[k].ToString()]))
                            if (!SourceTable.Columns[k].Equals(SourceTable.Columns["I_PS_24_N_PS"]))
                                eq = false;
                    }

                    if (!indexIsUsed[j] && eq)
                    {
                        indexIsUsed[j] = true;
                        sameAs.Add(Convert.ToInt32(view["I_PS_24_N_PS"]));
                    }
                }

                if (sameAs.Count > 0)
                    equal.Add(sameAs);
            }

            for (int i = 0; i < equal.Count; i++)
            {
                // The group's first span number picks the representative row whose values fill
                // every report row for the group, since the other members differ from it only in
                // their number.
                DataRow currRepRow = SourceTable.Select("I_PS_24_N_PS = " + Convert.ToString(equal[i][0]))[0];
                ais7ReportDataSetPasport.PSRow PSRow = newSourceSet.PS.NewPSRow();
                ais7ReportDataSetPasport.ConcreteSpanRow ConcreteSpanRow = newSourceSet.ConcreteSpan.NewConcreteSpanRow();
                ais7ReportDataSetPasport.OverplateRow OverlpatePowRow = newSourceSet.Overplate.NewOverplateRow();

                #region составление заголовка

                // The heading starts in the singular form for a one-span group and in the plural
                // otherwise; the numbers are appended below.
                PSRow.Info =
                    equal[i].Count == 1 ? "Пролетное строение № " : "Пролетные строения №";

                // More than three numbers in an unbroken run are shortened to first...last, e.g.
                // [4, 5, 6, 7] gives 4...7. Any other list of more than three is joined with ", ",
                // e.g. [1, 3, 5, 7] gives 1, 3, 5, 7.
                if (equal[i].Count > 3)
                {
                    bool isSeq = true;
                    // Stops at the first neighbouring pair that does not differ by exactly one.
                    for (int j = 0; j+1 < equal[i].Count; j++)
                    {
                        if (equal[i][j] + 1 != equal[i][j + 1])
                        {
                            isSeq = false;
                            break;
                        }
                    }

                    if (isSeq)
                    {
                        PSRow.Info +=
                            Convert.ToString(equal[i][0]) + "..." + Convert.ToString(equal[i][(equal[i].Count - 1)]);

                    }
                    else
                    {
                        for (int j = 0; j + 1 < equal[i].Count; j++)
                        {
                            PSRow.Info +=
                                Convert.ToString(equal[i][j]) + ", ";
                        }
                        PSRow.Info +=
                                Convert.ToString(equal[i][(equal[i].Count - 1)]);
                    }
                    

                }
                else
                {
                    // Lists of up to three numbers are always written out in full, even when
                    // consecutive, e.g. [1, 2, 3] gives 1, 2, 3.
                    for (int j = 0; j + 1 < equal[i].Count; j++)
                    {
                        PSRow.Info +=
                            Convert.ToString(equal[i][j]) + ", ";
                    }
                    PSRow.Info +=
                        Convert.ToString(equal[i][(equal[i].Count - 1)]);
                }

                // The final text puts the heading inside quotes, e.g. Группа параметров "Пролетные
                // строения №4...7".
                PSRow.Info =
                    "Группа параметров \"" + PSRow.Info + "\"";
                #endregion

                #region Общие параметры пролетного строения
                // Names and text values go through Convert.ToString, which turns DBNull into an
                // empty string.
                PSRow.PS1N = Convert.ToString(currRepRow["I_PS_24_N_PL"]);
                PSRow.PS2Static = Convert.ToString(
                    currRepRow["I_PS_C_SISTPS_S_SISTPS_N_SISTPS"]);
                PSRow.PS3TypeMain = Convert.ToString(
                    currRepRow["I_PS_C_TYPPS_S_TYPPS_N_TYPPS"]);
                PSRow.PS4Mat = Convert.ToString(
                    currRepRow["I_PS_C_MPSBM_S_MATIZD_N_MATIZD"]);
                PSRow.PS5ConstrType = Convert.ToString(
                    currRepRow["I_PS_C_TYPPRCH_S_TYPPRCH_N_TYPPRCH"]);
                PSRow.PS6DriveLevel = Convert.ToString(
                    currRepRow["I_PS_C_TYPEZD_S_TYPEZD_N_TYPEZD"]);
                PSRow.PS7TypeProj = Convert.ToString(
                    currRepRow["I_PS_C_TYPPRO_S_TYPPRO_I_TYPPRO"]);
                PSRow.PS8CalcLoad = Convert.ToString(
                    currRepRow["I_PS_C_RNNM_S_RNNM_N_RNNM"]);
                PSRow.PS9YearMade = Convert.ToString(currRepRow["I_PS_24_GOD_P"]);
                PSRow.PS10YearSet = Convert.ToString(currRepRow["I_PS_24_GOD_Y"]);
                PSRow.PS11LongScheme = Convert.ToString(
                    currRepRow["I_PS_24_LSXEMA_PS"]);
                // Length and width are copied through the row indexer as raw objects, so a DBNull
                // from the query is stored as it is instead of being converted.
                PSRow["PS12FullLength"] = currRepRow["I_PS_24_L_PS"];
                PSRow["PS13FullWidth"] = currRepRow["I_PS_24_B_PS"];
                PSRow.PS14WideUnite = Convert.ToString(
                    currRepRow["I_PS_C_POKPS_S_POKPS_N_POKPS"]);
                PSRow.PS15LongUnite = Convert.ToString(
                    currRepRow["I_PS_C_SOEDMM_S_SOEDMM_N_SOEDMM"]);
                PSRow.PS16NMainConstr = Convert.ToString(currRepRow["I_PS_24_K_GBAL"]);
                PSRow["PS17HMainConstr"] = currRepRow["I_PS_24_H_GB1"];
                PSRow.PS18Extra = Convert.ToString(currRepRow["I_PS_24_PRIM"]);
                // N = i is the group index; the ConcreteSpan, Overplate and MovableSpan rows
                // filled for this group carry the same value.
                PSRow.N = i;

                // The detector built from the representative row decides whether the concrete-span
                // fields and the overplate fields are filled. The ConcreteSpan and Overplate rows
                // are added for every group either way.
                var psTypeDetector = aisIssoPsDetector.Create(currRepRow);
                #endregion
                #region Железобетонное пролетное строение

                if (psTypeDetector.IsItGBPS)
                {
                    ConcreteSpanRow.N = i;
                    ConcreteSpanRow["CS19Calc"] = currRepRow["I_PS_24_L_RPS"];
                    ConcreteSpanRow.CS20WideScheme = Convert.ToString(
                        currRepRow["I_PS_24_PSXEMA_PS"]);
                    ConcreteSpanRow["CS21PlateWidth"] = currRepRow["I_PS_24_H_PLIT"];
                    ConcreteSpanRow["CS22EdgeWidth"] = currRepRow["I_PS_24_B_REB"];
                    ConcreteSpanRow.CS23NWide = Convert.ToString(
                        currRepRow["I_PS_24_K_POP"]);
                    ConcreteSpanRow["CS24HWide"] = currRepRow["I_PS_24_H_POP"];
                    ConcreteSpanRow["CS25WWide"] = currRepRow["I_PS_24_B_POP"];
                }
                #endregion

                // startID is the next item number for the rows that follow and restarts for each
                // group: 19, or 26 when IsItGBPS holds. The overplate takes three numbers and each
                // movable span row takes four. Example: with IsItGBPS, CanHavePlate and two I_R_PS
                // rows, the overplate gets 26. 27. 28. and the movable rows get 29.–32. and
                // 33.–36.
                int startID = 19;

                if (psTypeDetector.IsItGBPS)
                    startID = 26;

                #region проезжая чать

                if(psTypeDetector.CanHavePlate)
                {
                    // Labels are a number followed by a dot, e.g. "26."; startID++ hands out the
                    // current value before advancing it.
                    OverlpatePowRow.ID1 = String.Format("{0}.", startID++);
                    OverlpatePowRow.ID2 = String.Format("{0}.", startID++);
                    OverlpatePowRow.ID3 = String.Format("{0}.", startID++);
                    OverlpatePowRow.Include = BooleanValue(
                        currRepRow["I_PS_28_OVER_PLATE_WORK"], "да");
                    OverlpatePowRow.HasOverplate = BooleanValue(
                        currRepRow["I_PS_28_N_OVER_PLATE"], "есть");
                    OverlpatePowRow.Width = RealValue(
                        currRepRow["I_PS_28_OVER_PLATE_WIDTH"]);
                    OverlpatePowRow.N = i;
                }
                #endregion

                #region Искуственные препятствия

                // r_ps_count from the main query decides whether the second query runs; when it is
                // 0, a single empty MovableSpan row is added instead.
                if (Convert.ToInt16(currRepRow["r_ps_count"]) > 0)
                {
                    // Reads the I_R_PS rows and their lookup names for the representative span
                    // only, matched on structure code and its N_PS; the other members of the group
                    // are not queried.
                    DataTable TableR_PS = dbSource.ExecSQLReader(String.Format(
                  "select I_R_PS_32.N_PR as I_R_PS_32_N_PR,I_R_PS_C_RAZVPS_S_RAZVPS.N_RAZVPS as I_R_PS_C_RAZVPS_S_RAZVPS_N_RAZVPS,I_R_PS_C_RAZVMEX_S_RAZVMEX.N_RAZVMEX as I_R_PS_C_RAZVMEX_S_RAZVMEX_N_RAZVMEX,I_R_PS_32.PRIM as I_R_PS_32_PRIM,I_R_PS_32.C_ISSO as I_R_PS_32_C_ISSO,I_R_PS_32.N_PS as I_R_PS_32_N_PS from I_R_PS I_R_PS_32 left outer join S_RAZVPS I_R_PS_C_RAZVPS_S_RAZVPS on (I_R_PS_C_RAZVPS_S_RAZVPS.C_RAZVPS = I_R_PS_32.C_RAZVPS)left outer join S_RAZVMEX I_R_PS_C_RAZVMEX_S_RAZVMEX on (I_R_PS_C_RAZVMEX_S_RAZVMEX.C_RAZVMEX = I_R_PS_32.C_RAZVMEX)where I_R_PS_32.C_ISSO = " +
                  Convert.ToString(rParams.SingleIsso) + " and I_R_PS_32.N_PS = " +
                       Convert.ToString(currRepRow["I_PS_24_N_PS"]), new object[0]));
                    foreach(DataRow rw in TableR_PS.Rows)
                    {
                        ais7ReportDataSetPasport.MovableSpanRow MovableSpanRow = newSourceSet.MovableSpan.NewMovableSpanRow();
                        MovableSpanRow.N = i;
                        MovableSpanRow.MS26N = Convert.ToString(rw["I_R_PS_32_N_PR"]);
                        MovableSpanRow.MS27Constr = Convert.ToString(rw["I_R_PS_C_RAZVPS_S_RAZVPS_N_RAZVPS"]);
                        MovableSpanRow.MS28Mech = Convert.ToString(rw["I_R_PS_C_RAZVMEX_S_RAZVMEX_N_RAZVMEX"]);
                        MovableSpanRow.MS29Extra = Convert.ToString(rw["I_R_PS_32_PRIM"]);
                        // Each movable row continues the numbering after the overplate labels, or
                        // from the starting value when there are none, taking four numbers per
                        // row.
                        MovableSpanRow.Span1 = Convert.ToString(startID++) + ".";
                        MovableSpanRow.Span2 = Convert.ToString(startID++) + ".";
                        MovableSpanRow.Span3 = Convert.ToString(startID++) + ".";
                        MovableSpanRow.Span4 = Convert.ToString(startID++) + ".";
                        newSourceSet.MovableSpan.Rows.Add(MovableSpanRow);
                    }
                }
                else
                    newSourceSet.MovableSpan.Rows.Add(newSourceSet.MovableSpan.NewMovableSpanRow());
                #endregion

                // These rows are added after the movable spans: exactly one PS, one ConcreteSpan
                // and one Overplate row per group, in group order.
                newSourceSet.ConcreteSpan.Rows.Add(ConcreteSpanRow);
                newSourceSet.Overplate.Rows.Add(OverlpatePowRow);
                newSourceSet.PS.Rows.Add(PSRow);
            }

            var sourceReport = new ais7XtraReportSpan();
            sourceReport.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
            
            // The header report is stored on rParams itself, while the base Execute receives a
            // clone that carries the new dataset.
            rParams[ais7ReportExParam.Header] = sourceReport;
            return base.Execute(rParams.Clone(newSourceSet));
        }

        /// <summary>
        /// Converts a database value to short and maps DBNull to -1, e.g. 5 gives 5 and NULL gives
        /// -1. Other values go through Convert.ToInt16, which throws for values outside the short
        /// range.
        /// </summary>
        private short GetVal(object ob)
        {
            if (ob == DBNull.Value)
                return -1;
            else
                return Convert.ToInt16(ob);
        }

        #endregion
    }
}
