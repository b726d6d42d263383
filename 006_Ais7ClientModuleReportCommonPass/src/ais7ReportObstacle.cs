/*
 * Builds the obstacle section of a structure passport report for one structure code. Execute runs
 * a single SQL query that joins I_PREP to several lookup tables and turns each result row into one
 * row in each of five tables of an ais7ReportDataSetPasport. Each source row produces a common
 * Obstacle row and four type-specific rows, and only the type-specific row matching C_TYPPREP
 * receives values. The first result row is mapped before the loop and the remaining rows inside
 * it, with the counter n numbering rows in order. The report object is stored in rParams, and
 * base.Execute receives a clone of rParams carrying the filled data set.
 */
using System;
using System.Linq;
using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportObstacle:ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return @"ais7XtraReportObstacle"; }
        }

        /// <summary>
        /// If the query returns no rows, this returns a bare ais7XtraReportObstacle without calling
        /// base.Execute; otherwise it returns whatever base.Execute produces from the filled data
        /// set.
        /// </summary>
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            var tDB = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // rParams.SingleIsso is formatted straight into the where clause. All lookups are left
            // outer joins, so a missing lookup row gives DBNull in its name column, which
            // Convert.ToString later turns into an empty string. Sorting by STAT_PREP descending
            // and then N_PREP decides which record lands in row 0 and is labelled as the main
            // entry.
            var tData = tDB.ExecSQLReader(String.Format(@"select V_PREP_59.C_TYPPREP, V_PREP_59.N_PREP as V_PREP_59_N_PREP,V_PREP_C_TYPPREP_S_TYPPREP.N_TYPPREP as V_PREP_C_TYPPREP_S_TYPPREP_N_TYPPREP,V_PREP_59.NAMEPREP as V_PREP_59_NAMEPREP,V_PREP_59.PRIM as V_PREP_59_PRIM,V_PREP_59.B_REK as V_PREP_59_B_REK,V_PREP_59.H_REK as V_PREP_59_H_REK,V_PREP_59.V_REK as V_PREP_59_V_REK,V_PREP_PV_NAPR_S_NAPR.N_NAPR as V_PREP_PV_NAPR_S_NAPR_N_NAPR,V_PREP_59.SHIP as V_PREP_59_SHIP,V_PREP_59.LEDOXOD as V_PREP_59_LEDOXOD,V_PREP_59.PV_NALED as V_PREP_59_PV_NALED,V_PREP_PV_GRUNTV_S_GRUNTV.N_GRUNTV as V_PREP_PV_GRUNTV_S_GRUNTV_N_GRUNTV,V_PREP_PV_KATVS_S_KATVS.N_KATVS as V_PREP_PV_KATVS_S_KATVS_N_KATVS,V_PREP_VV_NAPR_S_NAPR.N_NAPR as V_PREP_VV_NAPR_S_NAPR_N_NAPR,V_PREP_59.VV_NALED as V_PREP_59_VV_NALED,V_PREP_VV_GRUNTV_S_GRUNTV.N_GRUNTV as V_PREP_VV_GRUNTV_S_GRUNTV_N_GRUNTV,V_PREP_VV_KATVS_S_KATVS.N_KATVS as V_PREP_VV_KATVS_S_KATVS_N_KATVS,V_PREP_C_KAT_S_KAT.N_KAT as V_PREP_C_KAT_S_KAT_N_KAT,V_PREP_59.B_GAB as V_PREP_59_B_GAB,V_PREP_59.AD_OPOR as V_PREP_59_AD_OPOR,V_PREP_C_TYPOG_S_TYPOG.N_TYPOG as V_PREP_C_TYPOG_S_TYPOG_N_TYPOG,V_PREP_C_KGY_S_KGY.N_KGY as V_PREP_C_KGY_S_KGY_N_KGY,V_PREP_59.AD_HOTV as V_PREP_59_AD_HOTV,V_PREP_59.K_PUT as V_PREP_59_K_PUT,V_PREP_59.GD_OPOR as V_PREP_59_GD_OPOR,V_PREP_59.ELECTR as V_PREP_59_ELECTR,V_PREP_59.GD_HOTV as V_PREP_59_GD_HOTV,V_PREP_59.C_ISSO as V_PREP_59_C_ISSO,V_PREP_59.STAT_PREP as V_PREP_59_STAT_PREP from I_PREP V_PREP_59 left outer join S_TYPPREP V_PREP_C_TYPPREP_S_TYPPREP on (V_PREP_C_TYPPREP_S_TYPPREP.C_TYPPREP = V_PREP_59.C_TYPPREP)left outer join S_NAPR V_PREP_PV_NAPR_S_NAPR on (V_PREP_PV_NAPR_S_NAPR.C_NAPR = V_PREP_59.PV_NAPR)left outer join S_GRUNTV V_PREP_PV_GRUNTV_S_GRUNTV on (V_PREP_PV_GRUNTV_S_GRUNTV.C_GRUNTV = V_PREP_59.PV_GRUNTV)left outer join S_KATVS V_PREP_PV_KATVS_S_KATVS on (V_PREP_PV_KATVS_S_KATVS.C_KATVS = V_PREP_59.PV_KATVS)left outer join S_NAPR V_PREP_VV_NAPR_S_NAPR on (V_PREP_VV_NAPR_S_NAPR.C_NAPR = V_PREP_59.VV_NAPR)left outer join S_GRUNTV V_PREP_VV_GRUNTV_S_GRUNTV on (V_PREP_VV_GRUNTV_S_GRUNTV.C_GRUNTV = V_PREP_59.VV_GRUNTV)left outer join S_KATVS V_PREP_VV_KATVS_S_KATVS on (V_PREP_VV_KATVS_S_KATVS.C_KATVS = V_PREP_59.VV_KATVS)left outer join S_KAT V_PREP_C_KAT_S_KAT on (V_PREP_C_KAT_S_KAT.C_KAT = V_PREP_59.C_KAT)left outer join S_TYPOG V_PREP_C_TYPOG_S_TYPOG on (V_PREP_C_TYPOG_S_TYPOG.C_TYPOG = V_PREP_59.C_TYPOG)left outer join S_KGY V_PREP_C_KGY_S_KGY on (V_PREP_C_KGY_S_KGY.C_KGY = V_PREP_59.C_KGY)where V_PREP_59.C_ISSO = {0}   order by  V_PREP_59_STAT_PREP desc, V_PREP_59_N_PREP", rParams.SingleIsso));

            var tDataSet = new ais7ReportDataSetPasport(); ;

// The report is created before the empty check so the same instance can be returned when there is
// no data.
ais7XtraReportObstacle x = new ais7XtraReportObstacle();

if (tData.Rows.Count == 0)
            {
                return x;
            }

// Row 0 is mapped here outside the loop because it gets its own Info label; the loop below starts
// at index 1.
var tDataRow0 = tData.Rows[0];
            // Running row number: each source row gets N equal to its position (0, 1, 2, …), and n
            // is incremented after each one.
            short n = 0;

            // Default value used when C_TYPPREP matches none of the four codes below, so such a
            // row gets O26N "3.".
            int Istochnik = 3;

            // All five rows are created for every source row, even though at most one
            // type-specific row is filled. The three untouched ones are still added later with
            // their table defaults and without N set.
            var tObstacleRow = tDataSet.Obstacle.NewObstacleRow();
            var tObstaclePeriodicFlowRow = tDataSet.ObstaclePeriodicFlow.NewObstaclePeriodicFlowRow();
            var tObstacleRailRow = tDataSet.ObstacleRailRoad.NewObstacleRailRoadRow();
            var tObstacleRoadRow = tDataSet.ObstacleRoad.NewObstacleRoadRow();
            var tObstacleConstFlowRow = tDataSet.ObstacleConstFlow.NewObstacleConstFlowRow();

            tObstacleRow["O1Type"] = Convert.ToString(tDataRow0["V_PREP_C_TYPPREP_S_TYPPREP_N_TYPPREP"]);
            tObstacleRow["O2Name"] = Convert.ToString(tDataRow0["V_PREP_59_NAMEPREP"]);
            tObstacleRow["O26Extra"] = Convert.ToString(tDataRow0["V_PREP_59_PRIM"]);
            
            tObstacleRow["N"] = n;
            tObstacleRow["Info"] = "Основное препятствие";

            // Convert.ToInt32 throws on a DBNull type code, so every selected record needs
            // C_TYPPREP set. The four checks are separate ifs, but because the codes differ, at
            // most one branch runs.
            if (Convert.ToInt32(tDataRow0["C_TYPPREP"]) == 10) {
                Istochnik = 12;

                // Numeric fields are copied as raw objects, so DBNull stays DBNull. Name fields
                // from lookups go through Convert.ToString and become "" when empty.
                tObstacleConstFlowRow["O3MirrorWidth"] = tDataRow0["V_PREP_59_B_REK"];
                tObstacleConstFlowRow["O4Depth"] = tDataRow0["V_PREP_59_H_REK"];
                tObstacleConstFlowRow["O5FlowSpeed"] = tDataRow0["V_PREP_59_V_REK"];
                tObstacleConstFlowRow["O6FlowDir"] = Convert.ToString(tDataRow0["V_PREP_PV_NAPR_S_NAPR_N_NAPR"]);
                // The flag columns take the result of the base helper BooleanValue applied to the
                // stored value with the same literal for all four flags.
                tObstacleConstFlowRow["O7HasShipping"] = BooleanValue(tDataRow0["V_PREP_59_SHIP"], "есть");
                tObstacleConstFlowRow["O8HasIceflow"] = BooleanValue(tDataRow0["V_PREP_59_LEDOXOD"], "есть");
                tObstacleConstFlowRow["O9HasIce"] = BooleanValue(tDataRow0["V_PREP_59_PV_NALED"], "есть");
                tObstacleConstFlowRow["O10BottomType"] = Convert.ToString(tDataRow0["V_PREP_PV_GRUNTV_S_GRUNTV_N_GRUNTV"]);
                tObstacleConstFlowRow["O11Cat"] = Convert.ToString(tDataRow0["V_PREP_PV_KATVS_S_KATVS_N_KATVS"]);

               
                                tObstacleConstFlowRow["N"] = n;
            }
            // A C_TYPPREP of 30 fills only the periodic-flow row and sets Istochnik to 7, the same
            // value code 60 sets.
            if (Convert.ToInt32(tDataRow0["C_TYPPREP"]) == 30)
            {
                Istochnik = 7;
                tObstaclePeriodicFlowRow["O12FlowDir"] = Convert.ToString(tDataRow0["V_PREP_VV_NAPR_S_NAPR_N_NAPR"]);
                tObstaclePeriodicFlowRow["O13HasIce"] = BooleanValue(tDataRow0["V_PREP_59_VV_NALED"], "есть");
                tObstaclePeriodicFlowRow["O14BottomType"] = Convert.ToString(tDataRow0["V_PREP_VV_GRUNTV_S_GRUNTV_N_GRUNTV"]);
                tObstaclePeriodicFlowRow["O15Cat"] = Convert.ToString(tDataRow0["V_PREP_VV_KATVS_S_KATVS_N_KATVS"]);

                tObstaclePeriodicFlowRow["N"] = n;
            }
            // Here O21MinHeight is converted to a string, while the rail branch copies
            // O25MinHeight as a raw value.
            if (Convert.ToInt32(tDataRow0["C_TYPPREP"]) == 50)
            {
                Istochnik = 9;
                tObstacleRoadRow["O16Cat"] = Convert.ToString(tDataRow0["V_PREP_C_KAT_S_KAT_N_KAT"]);
                tObstacleRoadRow["O17Width"] = tDataRow0["V_PREP_59_B_GAB"];
                tObstacleRoadRow["O18MinDist"] = tDataRow0["V_PREP_59_AD_OPOR"];
                tObstacleRoadRow["O19FenceConstr"] = Convert.ToString(tDataRow0["V_PREP_C_TYPOG_S_TYPOG_N_TYPOG"]);
                tObstacleRoadRow["O20Control"] = Convert.ToString(tDataRow0["V_PREP_C_KGY_S_KGY_N_KGY"]);
                tObstacleRoadRow["O21MinHeight"] = Convert.ToString(tDataRow0["V_PREP_59_AD_HOTV"]);

                tObstacleRoadRow["N"] = n;
            }
            if (Convert.ToInt32(tDataRow0["C_TYPPREP"]) == 60)
            {
                Istochnik = 7;
                tObstacleRailRow["O22NRail"] = Convert.ToString(tDataRow0["V_PREP_59_K_PUT"]);
                tObstacleRailRow["O23MinDist"] = tDataRow0["V_PREP_59_GD_OPOR"];
                tObstacleRailRow["O24HasElectr"] = BooleanValue(tDataRow0["V_PREP_59_ELECTR"], "есть");
                tObstacleRailRow["O25MinHeight"] = tDataRow0["V_PREP_59_GD_HOTV"];

                tObstacleRailRow["N"] = n;
            }
            // The number chosen above is written with a trailing dot. For example, C_TYPPREP 50
            // gives "9.", 10 gives "12.", and an unmatched code such as 20 keeps the default and
            // gives "3.".
            tObstacleRow["O26N"] = Convert.ToString(Istochnik) + ".";
            n++;

            // All five rows are added, so each table gains exactly one row per source row and the
            // tables stay the same length.
            tDataSet.Obstacle.Rows.Add(tObstacleRow);
            tDataSet.ObstacleConstFlow.Rows.Add(tObstacleConstFlowRow);
            tDataSet.ObstaclePeriodicFlow.Rows.Add(tObstaclePeriodicFlowRow);
            tDataSet.ObstacleRailRoad.Rows.Add(tObstacleRailRow);
            tDataSet.ObstacleRoad.Rows.Add(tObstacleRoadRow);


            // Repeats the mapping above for the remaining rows. For a result of three rows, i runs
            // 1 and 2, and those rows get N = 1 and 2.
            for (int i = 1; i < tData.Rows.Count; i++)
            {
                tDataRow0 = tData.Rows[i];
                // Resetting is required because Istochnik is shared across iterations. Without it,
                // an unmatched type would inherit the previous row's number instead of 3.
                Istochnik = 3;

                // Fresh rows are created on each pass; reusing the previous objects would add the
                // same DataRow twice, which ADO.NET rejects.
                tObstacleRow = tDataSet.Obstacle.NewObstacleRow();
                tObstaclePeriodicFlowRow = tDataSet.ObstaclePeriodicFlow.NewObstaclePeriodicFlowRow();
                tObstacleRailRow = tDataSet.ObstacleRailRoad.NewObstacleRailRoadRow();
                tObstacleRoadRow = tDataSet.ObstacleRoad.NewObstacleRoadRow();
                tObstacleConstFlowRow = tDataSet.ObstacleConstFlow.NewObstacleConstFlowRow();

                tObstacleRow["O1Type"] = Convert.ToString(tDataRow0["V_PREP_C_TYPPREP_S_TYPPREP_N_TYPPREP"]);
                tObstacleRow["O2Name"] = Convert.ToString(tDataRow0["V_PREP_59_NAMEPREP"]);
                tObstacleRow["O26Extra"] = Convert.ToString(tDataRow0["V_PREP_59_PRIM"]);
                tObstacleRow["N"] = n;
                
                // Only the second record (i == 1) carries the label that opens the list of other
                // obstacles. Later rows get an empty Info, so the label appears once.
                if (i == 1)
                    tObstacleRow["Info"] = "Прочие препятствия";
                else
                    tObstacleRow["Info"] = "";

                if (Convert.ToInt32(tDataRow0["C_TYPPREP"]) == 10)
                {
                    Istochnik = 12;
                    tObstacleConstFlowRow["O3MirrorWidth"] = tDataRow0["V_PREP_59_B_REK"];
                    tObstacleConstFlowRow["O4Depth"] = tDataRow0["V_PREP_59_H_REK"];
                    tObstacleConstFlowRow["O5FlowSpeed"] = tDataRow0["V_PREP_59_V_REK"];
                    tObstacleConstFlowRow["O6FlowDir"] = Convert.ToString(tDataRow0["V_PREP_PV_NAPR_S_NAPR_N_NAPR"]);
                    tObstacleConstFlowRow["O7HasShipping"] = BooleanValue(tDataRow0["V_PREP_59_SHIP"], "есть");
                    tObstacleConstFlowRow["O8HasIceflow"] = BooleanValue(tDataRow0["V_PREP_59_LEDOXOD"], "есть");
                    tObstacleConstFlowRow["O9HasIce"] = BooleanValue(tDataRow0["V_PREP_59_PV_NALED"], "есть");
                    tObstacleConstFlowRow["O10BottomType"] = Convert.ToString(tDataRow0["V_PREP_PV_GRUNTV_S_GRUNTV_N_GRUNTV"]);
                    tObstacleConstFlowRow["O11Cat"] = Convert.ToString(tDataRow0["V_PREP_PV_KATVS_S_KATVS_N_KATVS"]);

                    tObstacleConstFlowRow["N"] = n;
                }
                if (Convert.ToInt32(tDataRow0["C_TYPPREP"]) == 30)
                {
                    Istochnik = 7;
                    tObstaclePeriodicFlowRow["O12FlowDir"] = Convert.ToString(tDataRow0["V_PREP_VV_NAPR_S_NAPR_N_NAPR"]);
                    tObstaclePeriodicFlowRow["O13HasIce"] = BooleanValue(tDataRow0["V_PREP_59_VV_NALED"], "есть");
                    tObstaclePeriodicFlowRow["O14BottomType"] = Convert.ToString(tDataRow0["V_PREP_VV_GRUNTV_S_GRUNTV_N_GRUNTV"]);
                    tObstaclePeriodicFlowRow["O15Cat"] = Convert.ToString(tDataRow0["V_PREP_VV_KATVS_S_KATVS_N_KATVS"]);

                    tObstaclePeriodicFlowRow["N"] = n;
                }
                if (Convert.ToInt32(tDataRow0["C_TYPPREP"]) == 50)
                {
                    Istochnik = 9;
                    tObstacleRoadRow["O16Cat"] = Convert.ToString(tDataRow0["V_PREP_C_KAT_S_KAT_N_KAT"]);
                    tObstacleRoadRow["O17Width"] = tDataRow0["V_PREP_59_B_GAB"];
                    tObstacleRoadRow["O18MinDist"] = tDataRow0["V_PREP_59_AD_OPOR"];
                    tObstacleRoadRow["O19FenceConstr"] = Convert.ToString(tDataRow0["V_PREP_C_TYPOG_S_TYPOG_N_TYPOG"]);
                    tObstacleRoadRow["O20Control"] = Convert.ToString(tDataRow0["V_PREP_C_KGY_S_KGY_N_KGY"]);
                    tObstacleRoadRow["O21MinHeight"] = Convert.ToString(tDataRow0["V_PREP_59_AD_HOTV"]);

                    tObstacleRoadRow["N"] = n;
                }
                if (Convert.ToInt32(tDataRow0["C_TYPPREP"]) == 60)
                {
                    Istochnik = 7;
                    tObstacleRailRow["O22NRail"] = Convert.ToString(tDataRow0["V_PREP_59_K_PUT"]);
                    tObstacleRailRow["O23MinDist"] = tDataRow0["V_PREP_59_GD_OPOR"];
                    tObstacleRailRow["O24HasElectr"] = BooleanValue(tDataRow0["V_PREP_59_ELECTR"], "есть");
                    tObstacleRailRow["O25MinHeight"] = tDataRow0["V_PREP_59_GD_HOTV"];

                    tObstacleRailRow["N"] = n;
                }
                tObstacleRow["O26N"] = Convert.ToString(Istochnik) + ".";
                n++;

                tDataSet.Obstacle.Rows.Add(tObstacleRow);
                tDataSet.ObstacleConstFlow.Rows.Add(tObstacleConstFlowRow);
                tDataSet.ObstaclePeriodicFlow.Rows.Add(tObstaclePeriodicFlowRow);
                tDataSet.ObstacleRailRoad.Rows.Add(tObstacleRailRow);
                tDataSet.ObstacleRoad.Rows.Add(tObstacleRoadRow);
            }
            // Puts the structure code into the report's IssoInfo format text, so the printed
            // header shows which structure the data belongs to.
            x.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso;
            // The report instance is placed into rParams under reportVar before the clone is
            // built, and base.Execute then runs on a clone of rParams that carries the filled data
            // set.
            rParams[ais7ReportExParam.reportVar] = x;
            return base.Execute(rParams.Clone(tDataSet));
        }
    }
}
