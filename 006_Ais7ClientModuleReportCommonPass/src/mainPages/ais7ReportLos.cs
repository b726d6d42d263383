/*
 * Loads the protection record of one structure, identified by rParams.SingleIsso, and copies it
 * into a single LOS row of a new passport dataset. It then runs the base report on a copy of the
 * parameters that carries this dataset.
 */
namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    using Ais7ReportCore;
    using AisDatabaseCore;
    using AisModuleCore;
    using DevExpress.XtraReports.UI;
    using System;

    public class ais7ReportLos : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportLos";
            }
        }

        public override XtraReport Execute(ais7ReportParams rParams)
        {
            var module = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Expects at least one matching row; with none, taking Rows[0] fails. Lookup names
            // come from left joins, so a missing reference reads as empty text.
            var row = module.ExecSQLReader(
                "select I_LOS_ISSO.C_ISSO as I_LOS_ISSO_C_ISSO, S_LOS_ISSO.N_LOS_ISSO as I_LOS_ISSO_C_LOS_ISSO_S_LOS_ISSO_N_LOS_ISSO, S_RLOCATION.N_RLOCATION as I_LOS_ISSO_C_RLOCATION_S_RLOCATION_N_RLOCATION, I_LOS_ISSO.N_REG_S as I_LOS_ISSO_N_REG_S, I_LOS_ISSO.N_YKR as I_LOS_ISSO_N_YKR, I_LOS_ISSO.N_DOCUM as I_LOS_ISSO_N_DOCUM, I_LOS_ISSO.PRIM as I_LOS_ISSO_PRIM from I_LOS_ISSO left outer join S_LOS_ISSO on (S_LOS_ISSO.C_LOS_ISSO = I_LOS_ISSO.C_LOS_ISSO) left outer join S_RLOCATION on (S_RLOCATION.C_RLOCATION = I_LOS_ISSO.C_RLOCATION) where I_LOS_ISSO.C_ISSO = " +
                Convert.ToString(rParams.SingleIsso)
                ).Rows[0];
            var ds_ReportDataSet = new ais7ReportDataSetPasport();
            var losRow = ds_ReportDataSet.LOS.NewLOSRow();
            losRow.L01LosIsso = row["I_LOS_ISSO_C_LOS_ISSO_S_LOS_ISSO_N_LOS_ISSO"].ToString();
            losRow.L02Location = row["I_LOS_ISSO_C_RLOCATION_S_RLOCATION_N_RLOCATION"].ToString();
            // The three flags are turned into text by the base BooleanValue, using the word passed
            // here.
            losRow.L03HasReg = this.BooleanValue(row["I_LOS_ISSO_N_REG_S"], "есть");
            losRow.L04HasYkr = this.BooleanValue(row["I_LOS_ISSO_N_YKR"], "есть");
            losRow.L05HasDocs = this.BooleanValue(row["I_LOS_ISSO_N_DOCUM"], "есть");
            losRow.L06Extra = row["I_LOS_ISSO_PRIM"].ToString();
            ds_ReportDataSet.LOS.Rows.Add(losRow);
            var ret = new ais7XtraReportLos();
            // The header shows the structure code.
            ret.IssoInfo.Format = $"Код сооружения: {rParams.SingleIsso}";
            // The prepared report instance is stored in rParams under the Landscape key before the
            // parameters are cloned with the new dataset.
            rParams[ais7ReportExParam.Landscape] = ret;
            return base.Execute(rParams.Clone(ds_ReportDataSet));
        }
    }
}
