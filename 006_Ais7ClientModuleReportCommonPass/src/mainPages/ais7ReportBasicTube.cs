/*
 * Builds the pipe passport for one structure. Execute looks up the structure's construction group
 * code, uses it to pick the source view and whether to read the HRT column, reads one row of pipe
 * data with lookup names, and copies it into a single BasicTube dataset row. The same code then
 * chooses which report object goes into the parameters before they are cloned with the dataset and
 * passed to the base Execute. Code 80 reads V_TRUBA with HRT, code 77 reads V_PTT without it, and
 * any other code reads V_PTT with HRT.
 */
using System;
using Ais7ReportCore;
using AisDatabaseCore;
using AisIssoCore;
using AisModuleCore;
using DevExpress.XtraReports.UI;

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
	/// <summary>
	/// Паспорт трубы
	/// </summary>
	public class ais7ReportBasicTube : ais7ReportBase
	{
		/// <summary>
		/// Report type name returned to the base class.
		/// </summary>
		protected override string myReportTypeName => "ais7XtraReportBasicTube";
		
		public override XtraReport Execute(ais7ReportParams rParams)
		{
			var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
			// Construction group code of the structure; 80 and 77 are the only values the code
			// branches on.
			int grConstr = new aisIssoManagement().GetCGrConstr(rParams.SingleIsso);
			// When false, each HRT line of the SQL below gets a leading -- line comment, which
			// drops both the column and its join from the query.
			bool withHrt = grConstr != 77;
			// The interpolated values are the comment marker, the view name (V_TRUBA for group 80,
			// V_PTT otherwise) and the structure code. The crossing type is joined through i_isso
			// rather than the view, and the other joins swap codes for names, giving DBNull where
			// a code has no match. Rows[0] takes the first row and throws if the query returns
			// none.
			var dr = db.ExecSQLReader($@"select
                I_TRUBA_13.C_ISSO as I_TRUBA_13_C_ISSO,
                I_TRUBA_C_TYPCROSS_S_TYPCROSS.N_TYPCROSS as I_TRUBA_C_TYPCROSS_S_TYPCROSS_N_TYPCROSS,
                I_TRUBA_13.YGOL_T as I_TRUBA_13_YGOL_T,
                I_TRUBA_13.L_TR as I_TRUBA_13_L_TR,
                I_TRUBA_13.H_NAS as I_TRUBA_13_H_NAS,
                I_TRUBA_13.H_ZAS as I_TRUBA_13_H_ZAS,
                I_TRUBA_13.Y_TR as I_TRUBA_13_Y_TR,
                {(withHrt ? "" : "--")} I_TRUBA_C_HRT_S_HRT.N_HRT as I_TRUBA_C_HRT_S_HRT_N_HRT,
                I_TRUBA_C_RNNM_S_RNNM.N_RNNM as I_TRUBA_C_RNNM_S_RNNM_N_RNNM,
                I_TRUBA_C_PG_S_PG.N_PG as I_TRUBA_C_PG_S_PG_N_PG,
                I_TRUBA_C_TYPOGN_S_TYPO.N_TYPO as I_TRUBA_C_TYPOGN_S_TYPO_N_TYPO,
                I_TRUBA_C_MATOGN_S_MATIZD.N_MATIZD as I_TRUBA_C_MATOGN_S_MATIZD_N_MATIZD,
                I_TRUBA_C_TYPCONFON_S_ORKOPO.N_ORKOPO as I_TRUBA_C_TYPCONFON_S_ORKOPO_N_ORKOPO,
                I_TRUBA_C_MATFON_S_MATIZD.N_MATIZD as I_TRUBA_C_MATFON_S_MATIZD_N_MATIZD,
                I_TRUBA_C_TYPOZN_S_TYPOZ.N_TYPOZ as I_TRUBA_C_TYPOZN_S_TYPOZ_N_TYPOZ,
                I_TRUBA_C_TYPOGK_S_TYPO.N_TYPO as I_TRUBA_C_TYPOGK_S_TYPO_N_TYPO,
                I_TRUBA_C_MATOGK_S_MATIZD.N_MATIZD as I_TRUBA_C_MATOGK_S_MATIZD_N_MATIZD,
                I_TRUBA_C_TYPCONFOK_S_ORKOPO.N_ORKOPO as I_TRUBA_C_TYPCONFOK_S_ORKOPO_N_ORKOPO,
                I_TRUBA_C_MATFOK_S_MATIZD.N_MATIZD as I_TRUBA_C_MATFOK_S_MATIZD_N_MATIZD,
                I_TRUBA_C_TYPOZK_S_TYPOZ.N_TYPOZ as I_TRUBA_C_TYPOZK_S_TYPOZ_N_TYPOZ,
                I_TRUBA_13.N_SEISM as I_TRUBA_13_N_SEISM,
                I_TRUBA_13.N_SMOTR as I_TRUBA_13_N_SMOTR,
                I_TRUBA_13.N_COMMUN as I_TRUBA_13_N_COMMUN,
                I_TRUBA_13.N_REG_S as I_TRUBA_13_N_REG_S,
                I_TRUBA_13.N_YKR as I_TRUBA_13_N_YKR,
                I_TRUBA_13.N_DOCUM as I_TRUBA_13_N_DOCUM,
                I_TRUBA_13.PRIM as I_TRUBA_13_PRIM from {(grConstr == 80 ? "V_TRUBA" : "V_PTT")} I_TRUBA_13 left outer join i_isso on i_isso.c_isso = I_TRUBA_13.c_isso 
                left outer join S_TYPCROSS I_TRUBA_C_TYPCROSS_S_TYPCROSS on (I_TRUBA_C_TYPCROSS_S_TYPCROSS.C_TYPCROSS = i_isso.C_TYPCROSS)
                {(withHrt ? "" : "--")} left outer join S_HRT I_TRUBA_C_HRT_S_HRT on (I_TRUBA_C_HRT_S_HRT.C_HRT = I_TRUBA_13.C_HRT)
                left outer join S_RNNM I_TRUBA_C_RNNM_S_RNNM on (I_TRUBA_C_RNNM_S_RNNM.C_RNNM = I_TRUBA_13.C_RNNM)
                left outer join S_PG I_TRUBA_C_PG_S_PG on (I_TRUBA_C_PG_S_PG.C_PG = I_TRUBA_13.C_PG)
                left outer join S_TYPO I_TRUBA_C_TYPOGN_S_TYPO on (I_TRUBA_C_TYPOGN_S_TYPO.C_TYPO = I_TRUBA_13.C_TYPOGN)
                left outer join S_MATIZD I_TRUBA_C_MATOGN_S_MATIZD on (I_TRUBA_C_MATOGN_S_MATIZD.C_MATIZD = I_TRUBA_13.C_MATOGN)
                left outer join S_ORKOPO I_TRUBA_C_TYPCONFON_S_ORKOPO on (I_TRUBA_C_TYPCONFON_S_ORKOPO.C_ORKOPO = I_TRUBA_13.C_TYPCONFON)
                left outer join S_MATIZD I_TRUBA_C_MATFON_S_MATIZD on (I_TRUBA_C_MATFON_S_MATIZD.C_MATIZD = I_TRUBA_13.C_MATFON)
                left outer join S_TYPOZ I_TRUBA_C_TYPOZN_S_TYPOZ on (I_TRUBA_C_TYPOZN_S_TYPOZ.C_TYPOZ = I_TRUBA_13.C_TYPOZN)
                left outer join S_TYPO I_TRUBA_C_TYPOGK_S_TYPO on (I_TRUBA_C_TYPOGK_S_TYPO.C_TYPO = I_TRUBA_13.C_TYPOGK)
                left outer join S_MATIZD I_TRUBA_C_MATOGK_S_MATIZD on (I_TRUBA_C_MATOGK_S_MATIZD.C_MATIZD = I_TRUBA_13.C_MATOGK)
                left outer join S_ORKOPO I_TRUBA_C_TYPCONFOK_S_ORKOPO on (I_TRUBA_C_TYPCONFOK_S_ORKOPO.C_ORKOPO = I_TRUBA_13.C_TYPCONFOK)
                left outer join S_MATIZD I_TRUBA_C_MATFOK_S_MATIZD on (I_TRUBA_C_MATFOK_S_MATIZD.C_MATIZD = I_TRUBA_13.C_MATFOK)
                left outer join S_TYPOZ I_TRUBA_C_TYPOZK_S_TYPOZ on (I_TRUBA_C_TYPOZK_S_TYPOZ.C_TYPOZ = I_TRUBA_13.C_TYPOZK)
                where I_TRUBA_13.C_ISSO = {Convert.ToString(rParams.SingleIsso)}").Rows[0];

			var ds = new ais7ReportDataSetPasport();
			// Text fields use ToString, so DBNull becomes an empty string, while numeric fields go
			// through the indexer and keep DBNull.
			var newRow = ds.BasicTube.NewBasicTubeRow();
            newRow.BT1Type = dr["I_TRUBA_C_TYPCROSS_S_TYPCROSS_N_TYPCROSS"].ToString();
            newRow["BT2Cos"] = dr["I_TRUBA_13_YGOL_T"];
            newRow["BT3FullLength"] = dr["I_TRUBA_13_L_TR"];
            newRow["BT4FillHeight"] = dr["I_TRUBA_13_H_NAS"];
            newRow["BT5FillingHeight"] = dr["I_TRUBA_13_H_ZAS"];
            newRow["BT6MainAngle"] = dr["I_TRUBA_13_Y_TR"];
            // The HRT name is copied only for group 80; for 77 the column is not in the result,
            // and for other codes it is selected but not copied.
            if (grConstr == 80) {
                newRow.BT7Timing = dr["I_TRUBA_C_HRT_S_HRT_N_HRT"].ToString();
            }
            newRow.BT8ProjLoad = dr["I_TRUBA_C_RNNM_S_RNNM_N_RNNM"].ToString();
            newRow.BT9TechLift = dr["I_TRUBA_C_PG_S_PG_N_PG"].ToString();
            newRow.BT10InputConstr = dr["I_TRUBA_C_TYPOGN_S_TYPO_N_TYPO"].ToString();
            newRow.BT11InputMat = dr["I_TRUBA_C_MATOGN_S_MATIZD_N_MATIZD"].ToString();
            newRow.BT12InputBaseConstr = dr["I_TRUBA_C_TYPCONFON_S_ORKOPO_N_ORKOPO"].ToString();
            newRow.BT13InputBaseMat = dr["I_TRUBA_C_MATFON_S_MATIZD_N_MATIZD"].ToString();
            newRow.BT14InputType = dr["I_TRUBA_C_TYPOZN_S_TYPOZ_N_TYPOZ"].ToString();
            newRow.BT15OutputConstr = dr["I_TRUBA_C_TYPOGK_S_TYPO_N_TYPO"].ToString();
            newRow.BT16OutputMat = dr["I_TRUBA_C_MATOGK_S_MATIZD_N_MATIZD"].ToString();
            newRow.BT17OutputBaseConstr = dr["I_TRUBA_C_TYPCONFOK_S_ORKOPO_N_ORKOPO"].ToString();
            newRow.BT18OutputBaseMat = dr["I_TRUBA_C_MATFOK_S_MATIZD_N_MATIZD"].ToString();
            newRow.BT19OutputType = dr["I_TRUBA_C_TYPOZK_S_TYPOZ_N_TYPOZ"].ToString();
            // Presence flags are formatted by the base BooleanValue, with есть passed as the text.
            newRow.BT20HasAntiseysmic = BooleanValue(dr["I_TRUBA_13_N_SEISM"], "есть");
            newRow.BT21HasOperating = BooleanValue(dr["I_TRUBA_13_N_SMOTR"], "есть");
            newRow.BT22HasComm = BooleanValue(dr["I_TRUBA_13_N_COMMUN"], "есть");
            newRow.BT23HasRegConstr = BooleanValue(dr["I_TRUBA_13_N_REG_S"], "есть");
            newRow.BT24HasStrength = BooleanValue(dr["I_TRUBA_13_N_YKR"], "есть");
            newRow.BT25HasTechDocs = BooleanValue(dr["I_TRUBA_13_N_DOCUM"], "есть");
            newRow.BT26Extra = dr["I_TRUBA_13_PRIM"].ToString();
            ds.BasicTube.Rows.Add(newRow);

            // The report follows the group: 80 gives the pipe report and 77 the PTT report. For
            // any other code neither branch runs, and rParams keeps whatever report object it
            // already held.
            if (grConstr == 80) {
				var rep = new ais7XtraReportBasicTube { IssoInfo = { Format = "Код сооружения: " + rParams.SingleIsso } };
				rParams[ais7ReportExParam.XtraReportObject] = rep;
            }

            if (grConstr == 77) {
				var rep = new ais7XtraReportBasicPTT { IssoInfo = { Format = "Код сооружения: " + rParams.SingleIsso } };
				rParams[ais7ReportExParam.XtraReportObject] = rep;
			}
			// Hands the one-row dataset to the base class along with the chosen report.
			return base.Execute(rParams.Clone(ds));
		}
	}
}
