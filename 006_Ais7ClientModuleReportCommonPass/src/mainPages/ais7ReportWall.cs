/*
 * Builds the retaining wall passport: Execute reads the single I_PST row of the structure with two
 * location names, copies it into one Wall dataset row, and places the wall report in the
 * parameters before they are cloned with the dataset and passed to the base Execute.
 */
using System;
using Ais7ReportCore;
using AisDatabaseCore;
using AisModuleCore;
using DevExpress.XtraReports.UI;

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
	/// <summary>
	/// Паспорт подпорной стенки
	/// </summary>
	public class ais7ReportWall : ais7ReportBase
	{
		protected override string myReportTypeName => "ais7XtraReportWall";
		
		public override XtraReport Execute(ais7ReportParams rParams)
		{
			var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

			// S_RLOCATION is joined twice under two aliases, once for C_LPST and once for C_HPST,
			// feeding W01LongType and W02HeightType; Rows[0] throws if the structure has no I_PST
			// row.
			var dr = db.ExecSQLReader(string.Format(@"select I_PST_20.C_ISSO as I_PST_20_C_ISSO, I_PST_C_LPST_S_RLOCATION.N_RLOCATION as I_PST_C_LPST_S_RLOCATION_N_RLOCATION, I_PST_C_HPST_S_RLOCATION.N_RLOCATION as I_PST_C_HPST_S_RLOCATION_N_RLOCATION, I_PST_20.N_VODOTV as I_PST_20_N_VODOTV, I_PST_20.N_SEISM as I_PST_20_N_SEISM, I_PST_20.N_SMOTR as I_PST_20_N_SMOTR, I_PST_20.N_COMMUN as I_PST_20_N_COMMUN, I_PST_20.N_REG_S as I_PST_20_N_REG_S, I_PST_20.N_DOCUM as I_PST_20_N_DOCUM, I_PST_20.PRIM as I_PST_20_PRIM from I_PST I_PST_20 left outer join S_RLOCATION I_PST_C_LPST_S_RLOCATION on (I_PST_C_LPST_S_RLOCATION.C_RLOCATION = I_PST_20.C_LPST) left outer join S_RLOCATION I_PST_C_HPST_S_RLOCATION on (I_PST_C_HPST_S_RLOCATION.C_RLOCATION = I_PST_20.C_HPST) where I_PST_20.C_ISSO = {0}", Convert.ToString(rParams.SingleIsso))).Rows[0];

			var ds = new ais7ReportDataSetPasport();
			var newRow = ds.Wall.NewWallRow();
			newRow.W01LongType = dr["I_PST_C_LPST_S_RLOCATION_N_RLOCATION"].ToString();
			newRow.W02HeightType = dr["I_PST_C_HPST_S_RLOCATION_N_RLOCATION"].ToString();
			// Presence flags are formatted by the base BooleanValue with есть as the text; the
			// remark uses ToString, so DBNull becomes an empty string.
			newRow.W03HasFlush = BooleanValue(dr["I_PST_20_N_VODOTV"], "есть");
			newRow.W04HasAntiSeysm = BooleanValue(dr["I_PST_20_N_SEISM"], "есть");
			newRow.W05HasOperating = BooleanValue(dr["I_PST_20_N_SMOTR"], "есть");
			newRow.W06HasComm = BooleanValue(dr["I_PST_20_N_COMMUN"], "есть");
			newRow.W07HasReg = BooleanValue(dr["I_PST_20_N_REG_S"], "есть");
			newRow.W08HasDocs = BooleanValue(dr["I_PST_20_N_DOCUM"], "есть");
			newRow.W09Extra = dr["I_PST_20_PRIM"].ToString();
			ds.Wall.Rows.Add(newRow);
			// Sets the structure caption and places the report in rParams before the base call.
			var rep = new ais7XtraReportWall { IssoInfo = { Format = "Код сооружения: " + rParams.SingleIsso } };
			rParams[ais7ReportExParam.XtraReportObject] = rep;
			return base.Execute(rParams.Clone(ds));
		}
	}
}
