/*
 * Builds the bridge-on-road section of the passport report for one structure. A single query reads
 * the V_ADP record for rParams.SingleIsso, left-joined to five lookup tables that supply names,
 * and the first returned row is copied into one HighwaBridgeWay row of a new
 * ais7ReportDataSetPasport. Lookup names and free text go through Convert.ToString, yes/no columns
 * go through the inherited BooleanValue helper, and numeric values are copied raw through the
 * indexer. The filled dataset is then handed to base.Execute through rParams.Clone, and this
 * happens even when no row was found.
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
    /// Информация о мосте
    /// </summary>
    public class ais7ReportHighwayBridgeWay : ais7ReportBase
    {
        /// <summary>
        /// Report type name that this class returns to the base class for this report.
        /// </summary>
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportHighwayBridgeWay"; }
        }

        /// <summary>
        /// выполнить отчет
        /// </summary>
        /// <param name="rParams"></param>
        /// <returns></returns>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // The left outer joins keep the V_ADP row even when a coded field has no matching
            // lookup entry; in that case the name column comes back as DBNull. The structure id is
            // put into the SQL text by string.Format.
            var resultBlocks = db.ExecSQLReader(string.Format(@"select I_ADP_12.CXEMA as I_ADP_12_CXEMA, I_ADP_12.L_MOST as I_ADP_12_L_MOST, I_ADP_12.H_M as I_ADP_12_H_M, I_ADP_C_TYPPLAN_S_TYPPLAN.N_TYPPLAN as I_ADP_C_TYPPLAN_S_TYPPLAN_N_TYPPLAN, I_ADP_C_TYPUKL_S_TYPUKL.N_TYPUKL as I_ADP_C_TYPUKL_S_TYPUKL_N_TYPUKL, I_ADP_12.YGOL as I_ADP_12_YGOL, I_ADP_12.K_POLOS as I_ADP_12_K_POLOS, I_ADP_12.YGABH as I_ADP_12_YGABH, I_ADP_12.GABH as I_ADP_12_GABH, I_ADP_C_RNNM_S_RNNM.N_RNNM as I_ADP_C_RNNM_S_RNNM_N_RNNM, I_ADP_12.UROVEN as I_ADP_12_UROVEN, I_ADP_C_GRDU_S_GRDU.N_GRDU as I_ADP_C_GRDU_S_GRDU_N_GRDU, I_ADP_C_SPEED_S_SPEED.N_SPEED as I_ADP_C_SPEED_S_SPEED_N_SPEED, I_ADP_12.N_D_SH as I_ADP_12_N_D_SH, I_ADP_12.N_SXOD as I_ADP_12_N_SXOD, I_ADP_12.N_R_PS as I_ADP_12_N_R_PS, I_ADP_12.N_SEISM as I_ADP_12_N_SEISM, I_ADP_12.N_SMOTR as I_ADP_12_N_SMOTR, I_ADP_12.N_COMMUN as I_ADP_12_N_COMMUN, I_ADP_12.N_GD_P as I_ADP_12_N_GD_P, I_ADP_12.N_LEDOREZ as I_ADP_12_N_LEDOREZ, I_ADP_12.N_REG_S as I_ADP_12_N_REG_S, I_ADP_12.N_YKR as I_ADP_12_N_YKR, I_ADP_12.N_SVET as I_ADP_12_N_SVET, I_ADP_12.N_DOCUM as I_ADP_12_N_DOCUM, I_ADP_12.SPEED as I_ADP_12_SPEED, I_ADP_12.SPEED_CLC as I_ADP_12_SPEED_CLC, I_ADP_12.K_AK as I_ADP_12_K_AK, I_ADP_12.K_AK_CLC as I_ADP_12_K_AK_CLC, I_ADP_12.K_NK as I_ADP_12_K_NK, I_ADP_12.K_NK_CLC as I_ADP_12_K_NK_CLC, I_ADP_12.K_N3 as I_ADP_12_K_N3, I_ADP_12.K_N3_CLC as I_ADP_12_K_N3_CLC, I_ADP_12.K as I_ADP_12_K, I_ADP_12.K_CLC as I_ADP_12_K_CLC, I_ADP_12.PRIM as I_ADP_12_PRIM, I_ADP_12.C_ISSO as I_ADP_12_C_ISSO from V_ADP I_ADP_12 left outer join S_TYPPLAN I_ADP_C_TYPPLAN_S_TYPPLAN on (I_ADP_C_TYPPLAN_S_TYPPLAN.C_TYPPLAN = I_ADP_12.C_TYPPLAN) left outer join S_TYPUKL I_ADP_C_TYPUKL_S_TYPUKL on (I_ADP_C_TYPUKL_S_TYPUKL.C_TYPUKL = I_ADP_12.C_TYPUKL) left outer join S_RNNM I_ADP_C_RNNM_S_RNNM on (I_ADP_C_RNNM_S_RNNM.C_RNNM = I_ADP_12.C_RNNM) left outer join S_GRDU I_ADP_C_GRDU_S_GRDU on (I_ADP_C_GRDU_S_GRDU.C_GRDU = I_ADP_12.C_GRDU) left outer join S_SPEED I_ADP_C_SPEED_S_SPEED on (I_ADP_C_SPEED_S_SPEED.C_SPEED = I_ADP_12.C_SPEED) where I_ADP_12.C_ISSO = {0}", rParams.SingleIsso));

            ais7ReportDataSetPasport reportDataSet = new ais7ReportDataSetPasport();
            // With zero rows the table stays empty and the report is still built. With more than
            // one row, only the first is used.
            if (resultBlocks.Rows.Count > 0)
            {
                DataRow bRow = resultBlocks.Rows[0];

                // NewHighwaBridgeWayRow only creates a detached row, which joins the table only
                // after Rows.Add below.
                ais7ReportDataSetPasport.HighwaBridgeWayRow dRow = reportDataSet.HighwaBridgeWay.NewHighwaBridgeWayRow();
                // Convert.ToString turns DBNull into an empty string, so a missing scheme or
                // lookup name prints blank.
                dRow.HB1LongScheme = Convert.ToString(bRow["I_ADP_12_CXEMA"]);
                // Assigned through the untyped indexer, so a DBNull from the query is stored as it
                // is instead of being converted to a typed value.
                dRow["HB2FullLength"] = bRow["I_ADP_12_L_MOST"];
                dRow["HB3UnderBridge"] = bRow["I_ADP_12_H_M"];
                dRow.HB4PlanPos = Convert.ToString(bRow["I_ADP_C_TYPPLAN_S_TYPPLAN_N_TYPPLAN"]);
                dRow.HB5ProfilePos = Convert.ToString(bRow["I_ADP_C_TYPUKL_S_TYPUKL_N_TYPUKL"]);
                dRow["HB6BridgeCos"] = bRow["I_ADP_12_YGOL"];
                dRow["HB7TrafficLane"] = bRow["I_ADP_12_K_POLOS"];
                // BooleanValue receives the raw column together with the marker word "есть". Every
                // flag below uses the same pair.
                dRow.HB8HasHeightLimit = BooleanValue(bRow["I_ADP_12_YGABH"], "есть");
                dRow["HB9HeightLimit"] = bRow["I_ADP_12_GABH"];
                dRow.HB10ProjLoad = Convert.ToString(bRow["I_ADP_C_RNNM_S_RNNM_N_RNNM"]);
                dRow.HB11IssoAboveRoad = BooleanValue(bRow["I_ADP_12_UROVEN"], "есть");
                dRow.HB12RoadCond = Convert.ToString(bRow["I_ADP_C_GRDU_S_GRDU_N_GRDU"]);
                dRow["HB13CalcSpeed"] = bRow["I_ADP_C_SPEED_S_SPEED_N_SPEED"];

                // Two fields share the HB14 prefix, HB14DefJoint and HB14StepSlope, so field-name
                // numbers do not map one-to-one to columns.
                dRow.HB14DefJoint = BooleanValue(bRow["I_ADP_12_N_D_SH"], "есть");
                dRow.HB14StepSlope = BooleanValue(bRow["I_ADP_12_N_SXOD"], "есть");
                dRow.HB15HoldConstr = BooleanValue(bRow["I_ADP_12_N_REG_S"], "есть");
                dRow.HB16OperatingStuff = BooleanValue(bRow["I_ADP_12_N_SMOTR"], "есть");
                dRow.HB17Strengthening = BooleanValue(bRow["I_ADP_12_N_YKR"], "есть");
                dRow.HB18Communication = BooleanValue(bRow["I_ADP_12_N_COMMUN"], "есть");

                dRow.HB19AntiSeysmic = BooleanValue(bRow["I_ADP_12_N_SEISM"], "есть");
                dRow.HB20IceCrack = BooleanValue(bRow["I_ADP_12_N_LEDOREZ"], "есть");
                dRow.HB21RailWays = BooleanValue(bRow["I_ADP_12_N_GD_P"], "есть");
                dRow.HB22Movable = BooleanValue(bRow["I_ADP_12_N_R_PS"], "есть");
                dRow.HB23ElectroLight = BooleanValue(bRow["I_ADP_12_N_SVET"], "есть");
                dRow.HB24TechDocs = BooleanValue(bRow["I_ADP_12_N_DOCUM"], "есть");

                dRow.HB25Extra = Convert.ToString(bRow["I_ADP_12_PRIM"]);

                // Each calculated _CLC column is paired with the column of the same name without
                // the suffix. The pair fills the Calc and Exp fields of one numbered group.
                dRow["HB26CalcSpeedLim"] = bRow["I_ADP_12_SPEED_CLC"];
                dRow["HB26ExpSpeedLim"] = bRow["I_ADP_12_SPEED"];

                dRow["HB28CalcAK"] = bRow["I_ADP_12_K_AK_CLC"];
                dRow["HB28ExpAK"] = bRow["I_ADP_12_K_AK"];

                dRow["HB29CalcHK"] = bRow["I_ADP_12_K_NK_CLC"];
                dRow["HB29ExpHK"] = bRow["I_ADP_12_K_NK"];

                dRow["HB30CalcCat"] = bRow["I_ADP_12_K_N3_CLC"];
                dRow["HB30ExpCat"] = bRow["I_ADP_12_K_N3"];

                dRow["HB31CalcFlowKoef"] = bRow["I_ADP_12_K_CLC"];
                dRow["HB31ExpFlowKoef"] = bRow["I_ADP_12_K"];

                // The row is added only after all fields are set, and this is the only Add, so the
                // table holds at most one row.
                reportDataSet.HighwaBridgeWay.Rows.Add(dRow);
            }

            // Reached on both paths, so an empty dataset still produces a report.
            return base.Execute(rParams.Clone(reportDataSet));
        }
    }
}
