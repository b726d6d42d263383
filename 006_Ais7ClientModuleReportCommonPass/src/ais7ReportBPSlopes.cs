/*
 * Reads every I_MP_YKL slope record of the structure in rParams.SingleIsso, sorted by N_PS and
 * then N, with the cross-slope type name joined from S_TYPYKL. Each record is copied into a
 * BPSlopes row of a new passport dataset. The base Execute then turns that dataset into the report
 * named by myReportTypeName.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Ais7ReportCore;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using AisModuleCore;
using AisDatabaseCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportBPSlopes : ais7ReportBase
    {
        protected override string myReportTypeName { get { return "ais7XtraReportBPSlopes"; } }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase logic = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            DataTable passport = logic.ExecSQLReader(string.Format("select I_MP_YKL_27.N_PS as I_MP_YKL_27_N_PS,I_MP_YKL_27.N as I_MP_YKL_27_N,I_MP_YKL_27.C_PRTYPYKL as I_MP_YKL_27_C_PRTYPYKL,I_MP_YKL_27.PRYKL as I_MP_YKL_27_PRYKL,I_MP_YKL_C_POPTYPYKL_S_TYPYKL.N_TYPYKL as I_MP_YKL_C_POPTYPYKL_S_TYPYKL_N_TYPYKL,I_MP_YKL_27.POPYKL as I_MP_YKL_27_POPYKL,I_MP_YKL_27.PRIM as I_MP_YKL_27_PRIM,I_MP_YKL_27.C_ISSO as I_MP_YKL_27_C_ISSO from  I_MP_YKL I_MP_YKL_27 left outer join S_TYPYKL I_MP_YKL_C_POPTYPYKL_S_TYPYKL on (I_MP_YKL_C_POPTYPYKL_S_TYPYKL.C_TYPYKL = I_MP_YKL_27.C_POPTYPYKL)where I_MP_YKL_27.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + " order by 1,2 "));

            ais7ReportDataSetPasport dataSet = new ais7ReportDataSetPasport();
            foreach (DataRow dr in passport.Rows)
            {
                var newRow = dataSet.BPSlopes.NewBPSlopesRow();
                // N_PS fills N and the stored N fills Ncur. Both must be non-null and fit a short,
                // or Convert.ToInt16 throws and no report is produced.
                newRow.N = Convert.ToInt16(dr["I_MP_YKL_27_N_PS"]);
                newRow.Ncur = Convert.ToInt16(dr["I_MP_YKL_27_N"]);
                // The raw C_PRTYPYKL code, not a joined name, is passed to BooleanValue with the
                // literal "есть". Only the cross-slope type is resolved to a name through the
                // join.
                newRow.BPSHasLongSlope = BooleanValue(dr["I_MP_YKL_27_C_PRTYPYKL"], "есть");
                // Both slope values are set through the indexer, so a DBNull is stored as is.
                newRow["BPSLongSlope"] = dr["I_MP_YKL_27_PRYKL"];
                newRow.BPSWideSlopeType = Convert.ToString(dr["I_MP_YKL_C_POPTYPYKL_S_TYPYKL_N_TYPYKL"]);
                newRow["BPSWideSlope"] = dr["I_MP_YKL_27_POPYKL"];
                newRow.Extra = Convert.ToString(dr["I_MP_YKL_27_PRIM"]);

                dataSet.BPSlopes.Rows.Add(newRow);
            }
            return base.Execute(rParams.Clone(dataSet));
        }
    }
}
