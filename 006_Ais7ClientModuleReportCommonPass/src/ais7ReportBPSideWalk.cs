/*
 * Builds the sidewalk table of a structure's passport report. One SQL query reads every I_MP_TROT
 * record of the single structure in rParams, with the position, type, material and railing names
 * left-joined from their directories. Each result row is then copied into a BPSideWalk row of a
 * new ais7ReportDataSetPasport. The filled dataset goes to the base Execute, which builds the
 * report named by myReportTypeName.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Ais7ReportCore;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using AisModuleCore;
using AisIssoCore;
using AisDatabaseCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportBPSideWalk : ais7ReportBase
    {
        protected override string myReportTypeName { get { return "ais7XtraReportBPSideWalk"; } }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase logic = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // The joins are left outer joins, so a sidewalk whose code has no directory match
            // still appears. Its name column comes back as DBNull, and Convert.ToString turns that
            // into an empty string. Rows are sorted by N_PS, then by N.
            DataTable passport = logic.ExecSQLReader(string.Format("select I_MP_TROT_28.N_PS as I_MP_TROT_28_N_PS, N, I_MP_TROT_W_TROT_S_WHE.N_WHE as I_MP_TROT_W_TROT_S_WHE_N_WHE, I_MP_TROT_C_TYPTROT_S_TYPTROT.N_TYPTROT as I_MP_TROT_C_TYPTROT_S_TYPTROT_N_TYPTROT, I_MP_TROT_28.B_LTR as I_MP_TROT_28_B_LTR,I_MP_TROT_C_TYPPTR_S_MATIZD.N_MATIZD as I_MP_TROT_C_TYPPTR_S_MATIZD_N_MATIZD,I_MP_TROT_C_TIPPERIL_S_FENCE.N_FENSE as I_MP_TROT_C_TIPPERIL_S_FENCE_N_FENSE,I_MP_TROT_28.HPER as I_MP_TROT_28_HPER,I_MP_TROT_28.N_ZG as I_MP_TROT_28_N_ZG,I_MP_TROT_28.PRIM as I_MP_TROT_28_PRIM,I_MP_TROT_28.C_ISSO as I_MP_TROT_28_C_ISSO from I_MP_TROT I_MP_TROT_28 left outer join S_WHE I_MP_TROT_W_TROT_S_WHE on (I_MP_TROT_W_TROT_S_WHE.C_WHE = I_MP_TROT_28.W_TROT)left outer join S_TYPTROT I_MP_TROT_C_TYPTROT_S_TYPTROT on (I_MP_TROT_C_TYPTROT_S_TYPTROT.C_TYPTROT = I_MP_TROT_28.C_TYPTROT)left outer join S_MATIZD I_MP_TROT_C_TYPPTR_S_MATIZD on (I_MP_TROT_C_TYPPTR_S_MATIZD.C_MATIZD = I_MP_TROT_28.C_TYPPTR)left outer join S_FENCE I_MP_TROT_C_TIPPERIL_S_FENCE on (I_MP_TROT_C_TIPPERIL_S_FENCE.C_FENSE = I_MP_TROT_28.C_TIPPERIL)where I_MP_TROT_28.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + " order by 1,2 "));

            ais7ReportDataSetPasport dataSet = new ais7ReportDataSetPasport();
            foreach (DataRow dr in passport.Rows)
            {
                var newRow = dataSet.BPSideWalk.NewBPSideWalkRow();
                // Convert.ToInt16 throws if N_PS is DBNull or above 32767, so every sidewalk
                // record needs a number within short range.
                newRow.N = Convert.ToInt16(dr["I_MP_TROT_28_N_PS"]);
                newRow.BPSPos = Convert.ToString(dr["I_MP_TROT_W_TROT_S_WHE_N_WHE"]);
                newRow.BPSType = Convert.ToString(dr["I_MP_TROT_C_TYPTROT_S_TYPTROT_N_TYPTROT"]);
                // Width is set through the untyped indexer, so a DBNull in the source reaches the
                // row unchanged instead of needing a cast. Railing height below is handled the
                // same way.
                newRow["BPSWidth"] = dr["I_MP_TROT_28_B_LTR"];
                newRow.BPSMat = Convert.ToString(dr["I_MP_TROT_C_TYPPTR_S_MATIZD_N_MATIZD"]);
                newRow.BPSRailingType = Convert.ToString(dr["I_MP_TROT_C_TIPPERIL_S_FENCE_N_FENSE"]);
                newRow["BPSRailingHeight"] = dr["I_MP_TROT_28_HPER"];
                // The N_ZG value goes to BooleanValue together with the literal "есть", the same
                // pattern the other passport tables use for their flag columns.
                newRow.BPSProtect = BooleanValue(dr["I_MP_TROT_28_N_ZG"], "есть");
                newRow.BPSExtra = Convert.ToString(dr["I_MP_TROT_28_PRIM"]);

                dataSet.BPSideWalk.Rows.Add(newRow);
            }
            // The dataset reaches the base report builder through rParams.Clone(dataSet).
            return base.Execute(rParams.Clone(dataSet));
        }
    }
}
