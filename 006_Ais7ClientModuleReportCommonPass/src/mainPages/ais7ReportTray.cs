/*
 * Builds the tray section of a passport for one structure code. A single query reads the
 * structure's I_LOTOK row, with each code column replaced by its lookup name through left joins.
 * The first result row is copied field by field into one BasicTube row of a new dataset. A header
 * report showing the structure code is set on rParams, and the dataset reaches the base report
 * through a params clone.
 */
using System;
using System.Data;
using AisClientModuleReportCore;
using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    /// <summary>
    /// Родительский отчет раздела 1.лоток
    /// </summary>
    public class ais7ReportTray : ais7ReportBase
    {
        #region реализация абстрактных методов и свойств

        /// <summary>
        /// Переопределение имени отчета
        /// </summary>
        protected override string myReportTypeName { get { return "ais7XtraReportTray"; } }

        /// <summary>
        /// Формирование отчета
        /// </summary>
        /// <param name="rParams">Параметры отчета</param>
        /// <returns>Отформатированный родительский отчет</returns>
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase dbSource = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Left joins keep the tray row when a lookup code has no match, giving NULL for that
            // name. S_TYPO, S_MATIZD and S_ORKOPO are joined several times under different
            // aliases, once per code column, so each column gets its own name. At least one row is
            // expected: Rows[0] on an empty result throws IndexOutOfRangeException, and any rows
            // after the first are ignored.
            DataRow copyTable = dbSource.ExecSQLReader(
                string.Format(
                    "select I_LOTOK_13.C_ISSO as I_LOTOK_13_C_ISSO,I_LOTOK_C_TYPCROSS_S_TYPCROSS.N_TYPCROSS as I_LOTOK_C_TYPCROSS_S_TYPCROSS_N_TYPCROSS,I_LOTOK_13.YGOL_LT as I_LOTOK_13_YGOL_LT,I_LOTOK_13.L_LT as I_LOTOK_13_L_LT,I_LOTOK_13.H_ZAS as I_LOTOK_13_H_ZAS,I_LOTOK_C_HRT_S_HRT.N_HRT as I_LOTOK_C_HRT_S_HRT_N_HRT,I_LOTOK_C_RNNM_S_RNNM.N_RNNM as I_LOTOK_C_RNNM_S_RNNM_N_RNNM,I_LOTOK_13.NAGR_O as I_LOTOK_13_NAGR_O, " +
                    "I_LOTOK_C_TYPOGN_S_TYPO.N_TYPO as I_LOTOK_C_TYPOGN_S_TYPO_N_TYPO,I_LOTOK_C_MATOGN_S_MATIZD.N_MATIZD as I_LOTOK_C_MATOGN_S_MATIZD_N_MATIZD,I_LOTOK_C_TYPCONFON_S_ORKOPO.N_ORKOPO as I_LOTOK_C_TYPCONFON_S_ORKOPO_N_ORKOPO,I_LOTOK_C_MATFON_S_MATIZD.N_MATIZD as I_LOTOK_C_MATFON_S_MATIZD_N_MATIZD,I_LOTOK_C_TYPOGK_S_TYPO.N_TYPO as I_LOTOK_C_TYPOGK_S_TYPO_N_TYPO,I_LOTOK_C_MATOGK_S_MATIZD.N_MATIZD as I_LOTOK_C_MATOGK_S_MATIZD_N_MATIZD,I_LOTOK_C_TYPCONFOK_S_ORKOPO.N_ORKOPO as I_LOTOK_C_TYPCONFOK_S_ORKOPO_N_ORKOPO,I_LOTOK_C_MATFOK_S_MATIZD.N_MATIZD as I_LOTOK_C_MATFOK_S_MATIZD_N_MATIZD,I_LOTOK_13.N_SEISM as I_LOTOK_13_N_SEISM,I_LOTOK_13.N_SMOTR as I_LOTOK_13_N_SMOTR,I_LOTOK_13.N_COMMUN as I_LOTOK_13_N_COMMUN,I_LOTOK_13.N_REG_S as I_LOTOK_13_N_REG_S,I_LOTOK_13.N_YKR as I_LOTOK_13_N_YKR,I_LOTOK_13.N_DOCUM as I_LOTOK_13_N_DOCUM,I_LOTOK_13.PRIM as I_LOTOK_13_PRIM from I_LOTOK I_LOTOK_13 left outer join S_TYPCROSS I_LOTOK_C_TYPCROSS_S_TYPCROSS on (I_LOTOK_C_TYPCROSS_S_TYPCROSS.C_TYPCROSS = I_LOTOK_13.C_TYPCROSS)left outer join S_HRT I_LOTOK_C_HRT_S_HRT on (I_LOTOK_C_HRT_S_HRT.C_HRT = I_LOTOK_13.C_HRT)left outer join S_RNNM I_LOTOK_C_RNNM_S_RNNM on (I_LOTOK_C_RNNM_S_RNNM.C_RNNM = I_LOTOK_13.C_RNNM)left outer join S_TYPO I_LOTOK_C_TYPOGN_S_TYPO on (I_LOTOK_C_TYPOGN_S_TYPO.C_TYPO = I_LOTOK_13.C_TYPOGN)left outer join S_MATIZD I_LOTOK_C_MATOGN_S_MATIZD on (I_LOTOK_C_MATOGN_S_MATIZD.C_MATIZD = I_LOTOK_13.C_MATOGN)left outer join S_ORKOPO I_LOTOK_C_TYPCONFON_S_ORKOPO on (I_LOTOK_C_TYPCONFON_S_ORKOPO.C_ORKOPO = I_LOTOK_13.C_TYPCONFON)left outer join S_MATIZD I_LOTOK_C_MATFON_S_MATIZD on (I_LOTOK_C_MATFON_S_MATIZD.C_MATIZD = I_LOTOK_13.C_MATFON)left outer join S_TYPO I_LOTOK_C_TYPOGK_S_TYPO on (I_LOTOK_C_TYPOGK_S_TYPO.C_TYPO = I_LOTOK_13.C_TYPOGK)left outer join S_MATIZD I_LOTOK_C_MATOGK_S_MATIZD on (I_LOTOK_C_MATOGK_S_MATIZD.C_MATIZD = I_LOTOK_13.C_MATOGK)left outer join S_ORKOPO I_LOTOK_C_TYPCONFOK_S_ORKOPO on (I_LOTOK_C_TYPCONFOK_S_ORKOPO.C_ORKOPO = I_LOTOK_13.C_TYPCONFOK)left outer join S_MATIZD I_LOTOK_C_MATFOK_S_MATIZD on (I_LOTOK_C_MATFOK_S_MATIZD.C_MATIZD = I_LOTOK_13.C_MATFOK)where I_LOTOK_13.C_ISSO = " +
                     Convert.ToString(rParams.SingleIsso) + "", new object[0])).Rows[0];
            ais7ReportDataSetPasport newSourceSet = new ais7ReportDataSetPasport();
            ais7ReportDataSetPasport.BasicTubeRow BasicTubeRow = newSourceSet.BasicTube.NewBasicTubeRow();
            // Text fields use ToString, so a DBNull value becomes an empty string.
            BasicTubeRow.BT1Type = copyTable["I_LOTOK_C_TYPCROSS_S_TYPCROSS_N_TYPCROSS"].ToString();
            // Numeric values are copied as raw objects through the indexer, so DBNull is kept as
            // it is.
            BasicTubeRow["BT2Cos"] = copyTable["I_LOTOK_13_YGOL_LT"];
            BasicTubeRow["BT3FullLength"] = copyTable["I_LOTOK_13_L_LT"];
            BasicTubeRow["BT5FillingHeight"] = copyTable["I_LOTOK_13_H_ZAS"];
            BasicTubeRow.BT7Timing = copyTable["I_LOTOK_C_HRT_S_HRT_N_HRT"].ToString();
            BasicTubeRow.BT8ProjLoad = copyTable["I_LOTOK_C_RNNM_S_RNNM_N_RNNM"].ToString();
            // DBNull gives an empty string. Otherwise RealValue's result is formatted with two
            // decimals under the current culture, e.g. 12.5 becomes 12.50, or 12,50 where the
            // decimal separator is a comma.
            BasicTubeRow.BT9TechLift = (copyTable["I_LOTOK_13_NAGR_O"] == System.DBNull.Value)
                ? ""
                : RealValue(copyTable["I_LOTOK_13_NAGR_O"]).ToString("F2");
            BasicTubeRow.BT10InputConstr = copyTable["I_LOTOK_C_TYPOGN_S_TYPO_N_TYPO"].ToString();
            BasicTubeRow.BT11InputMat = copyTable["I_LOTOK_C_MATOGN_S_MATIZD_N_MATIZD"].ToString();
            BasicTubeRow.BT12InputBaseConstr = copyTable["I_LOTOK_C_TYPCONFON_S_ORKOPO_N_ORKOPO"].ToString();
            BasicTubeRow.BT13InputBaseMat = copyTable["I_LOTOK_C_MATFON_S_MATIZD_N_MATIZD"].ToString();
            BasicTubeRow.BT15OutputConstr = copyTable["I_LOTOK_C_TYPOGK_S_TYPO_N_TYPO"].ToString();
            BasicTubeRow.BT16OutputMat = copyTable["I_LOTOK_C_MATOGK_S_MATIZD_N_MATIZD"].ToString();
            BasicTubeRow.BT17OutputBaseConstr = copyTable["I_LOTOK_C_TYPCONFOK_S_ORKOPO_N_ORKOPO"].ToString();
            BasicTubeRow.BT18OutputBaseMat = copyTable["I_LOTOK_C_MATFOK_S_MATIZD_N_MATIZD"].ToString();
            // All six flag columns pass through BooleanValue with the same text argument.
            BasicTubeRow.BT20HasAntiseysmic = BooleanValue(copyTable["I_LOTOK_13_N_SEISM"], "есть");
            BasicTubeRow.BT21HasOperating = BooleanValue(copyTable["I_LOTOK_13_N_SMOTR"], "есть");
            BasicTubeRow.BT22HasComm = BooleanValue(copyTable["I_LOTOK_13_N_COMMUN"], "есть");
            BasicTubeRow.BT23HasRegConstr = BooleanValue(copyTable["I_LOTOK_13_N_REG_S"], "есть");
            BasicTubeRow.BT24HasStrength = BooleanValue(copyTable["I_LOTOK_13_N_YKR"], "есть");
            BasicTubeRow.BT25HasTechDocs = BooleanValue(copyTable["I_LOTOK_13_N_DOCUM"], "есть");
            BasicTubeRow.BT26Extra = copyTable["I_LOTOK_13_PRIM"].ToString();
            // Exactly one BasicTube row is added, so the section always shows a single tray.
            newSourceSet.BasicTube.Rows.Add(BasicTubeRow);
            var sourceReport = new ais7XtraReportTray();
            sourceReport.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();
            // The header is set on the caller's rParams object rather than on the clone, and the
            // base Execute then receives a clone that carries the new dataset.
            rParams[ais7ReportExParam.Header] = sourceReport;
            return base.Execute(rParams.Clone(newSourceSet));
        }

        #endregion
    }

}
