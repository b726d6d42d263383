/*
 * Builds the single-record SpecialBridge section of a structure's passport. Execute reads the
 * I_SDP record for rParams.SingleIsso together with its plan and profile type names. It copies the
 * first row's scheme, dimensions and angle, and passes each presence flag through the inherited
 * BooleanValue helper with the text "есть". The dataset then goes to ais7ReportBase.Execute in a
 * clone of the parameters.
 */
using System;
using System.Linq;

#region AIS UsingList

using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;
#endregion

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportSpecialBridge : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportSpecialBridge";
            }
        }

        /// <summary>
        /// Выполнить печать
        /// </summary>
        /// <param name="rParams"></param>
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase _db = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // The query has no order by, and only the first returned row is used below. If several
            // rows share the same c_isso, the database decides which one is printed.
            System.Data.DataTable _rdr = _db.ExecSQLReader("select I_SDP_5.CXEMA as I_SDP_5_CXEMA, I_SDP_5.L_MOST as I_SDP_5_L_MOST, I_SDP_5.H_M as I_SDP_5_H_M, I_SDP_C_TYPPLAN_S_TYPPLAN.N_TYPPLAN as I_SDP_C_TYPPLAN_S_TYPPLAN_N_TYPPLAN, I_SDP_C_TYPUKL_S_TYPUKL.N_TYPUKL as I_SDP_C_TYPUKL_S_TYPUKL_N_TYPUKL, I_SDP_5.YGOL as I_SDP_5_YGOL, I_SDP_5.N_D_SH as I_SDP_5_N_D_SH, I_SDP_5.N_SXOD as I_SDP_5_N_SXOD, I_SDP_5.N_VODOTV as I_SDP_5_N_VODOTV, I_SDP_5.N_SEISM as I_SDP_5_N_SEISM, I_SDP_5.N_SMOTR as I_SDP_5_N_SMOTR, I_SDP_5.N_COMMUN as I_SDP_5_N_COMMUN, I_SDP_5.N_GD_P as I_SDP_5_N_GD_P, I_SDP_5.N_LEDOREZ as I_SDP_5_N_LEDOREZ, I_SDP_5.N_REG_S as I_SDP_5_N_REG_S, I_SDP_5.N_YKR as I_SDP_5_N_YKR, I_SDP_5.N_SVET as I_SDP_5_N_SVET, I_SDP_5.N_S_FIRE as I_SDP_5_N_S_FIRE, I_SDP_5.N_S_VENT as I_SDP_5_N_S_VENT, I_SDP_5.N_DOCUM as I_SDP_5_N_DOCUM, I_SDP_5.PRIM as I_SDP_5_PRIM from I_SDP I_SDP_5 left outer join S_TYPPLAN I_SDP_C_TYPPLAN_S_TYPPLAN on (I_SDP_C_TYPPLAN_S_TYPPLAN.C_TYPPLAN = I_SDP_5.C_TYPPLAN) left outer join S_TYPUKL I_SDP_C_TYPUKL_S_TYPUKL on (I_SDP_C_TYPUKL_S_TYPUKL.C_TYPUKL = I_SDP_5.C_TYPUKL) where I_SDP_5.c_isso = " + Convert.ToString(rParams.SingleIsso));

            //а это набор данных для припечатки
            ais7ReportDataSetPasport dataSetPasport = new ais7ReportDataSetPasport();

            // With no matching record, the report is still produced, from a dataset whose
            // SpecialBridge table stays empty.
            if (_rdr.Rows.Count == 0)
                return base.Execute(rParams.Clone(dataSetPasport));

            // Any further rows beyond this one are ignored; the section always holds at most one
            // row.
            System.Data.DataRow dr = _rdr.Rows[0];

            //заполняем его данными из таблицы
            ais7ReportDataSetPasport.SpecialBridgeRow dr1 = dataSetPasport.SpecialBridge.NewSpecialBridgeRow();
            dr1.SB01LongScheme = System.Convert.ToString(dr["I_SDP_5_CXEMA"]);
            // Length, height and angle go through the indexer, so NULL values stay DBNull instead
            // of being converted to a typed value.
            dr1["SB02FullLength"] = dr["I_SDP_5_L_MOST"];
            dr1["SB03UnderBridge"] = dr["I_SDP_5_H_M"];
            // Unmatched C_TYPPLAN or C_TYPUKL codes come back from the left joins as NULL and
            // print as empty strings.
            dr1.SB04PlanPos = System.Convert.ToString(dr["I_SDP_C_TYPPLAN_S_TYPPLAN_N_TYPPLAN"]);
            dr1.SB05ProfilePos = System.Convert.ToString(dr["I_SDP_C_TYPUKL_S_TYPUKL_N_TYPUKL"]);
            dr1["SB06BridgeCos"] = dr["I_SDP_5_YGOL"];
            // All fourteen flags below use the same helper with the same "есть" text. BooleanValue
            // comes from the base class, so its handling of false and NULL is defined there.
            dr1.SB07DefJoints = BooleanValue(dr["I_SDP_5_N_D_SH"], "есть");
            dr1.SB08Stairs = BooleanValue(dr["I_SDP_5_N_SXOD"], "есть");
            dr1.SB09Flush = BooleanValue(dr["I_SDP_5_N_VODOTV"], "есть");
            dr1.SB10AntiSeysmic = BooleanValue(dr["I_SDP_5_N_SEISM"], "есть");
            dr1.SB11Operational = BooleanValue(dr["I_SDP_5_N_SMOTR"], "есть");
            dr1.SB12Comm = BooleanValue(dr["I_SDP_5_N_COMMUN"], "есть");
            dr1.SB13Rails = BooleanValue(dr["I_SDP_5_N_GD_P"], "есть");
            dr1.SB14IceCrack = BooleanValue(dr["I_SDP_5_N_LEDOREZ"], "есть");
            dr1.SB15Reg = BooleanValue(dr["I_SDP_5_N_REG_S"], "есть");
            dr1.SB16Strength = BooleanValue(dr["I_SDP_5_N_YKR"], "есть");
            dr1.SB17Lighting = BooleanValue(dr["I_SDP_5_N_SVET"], "есть");
            dr1.SB18Fire = BooleanValue(dr["I_SDP_5_N_S_FIRE"], "есть");
            dr1.SB19Vents = BooleanValue(dr["I_SDP_5_N_S_VENT"], "есть");
            dr1.SB20Docs = BooleanValue(dr["I_SDP_5_N_DOCUM"], "есть");
            // The note is converted with Convert.ToString, so a NULL PRIM prints as an empty
            // string.
            dr1.SB21Extra = System.Convert.ToString(dr["I_SDP_5_PRIM"]);
            // наполняем отчет
            dataSetPasport.SpecialBridge.Rows.Add(dr1);

            //прицепляем его к Ркпорт-данным
            return base.Execute(rParams.Clone(dataSetPasport));
        }
    }
}
