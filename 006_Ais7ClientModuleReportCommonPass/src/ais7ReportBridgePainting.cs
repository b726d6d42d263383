/*
 * Fills the roadway table of the passport report. The structure's I_MP records are joined with the
 * coating type, material and waterproofing type directories, sorted by N_PS, and copied one by one
 * into BridgePainting rows. The base Execute then builds the report from the new dataset. The
 * query has no second sort key, so rows that share an N_PS come back in no defined order among
 * themselves.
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
    public class ais7ReportBridgePainting : ais7ReportBase
    {
        protected override string myReportTypeName { get { return "ais7XtraReportBridgePainting"; } }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase logic = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            DataTable passport = logic.ExecSQLReader(string.Format("select I_MP_25.N_PS as I_MP_25_N_PS, I_MP_25.B_MP as I_MP_25_B_MP,I_MP_C_TYPOD_S_TYPOD.N_TYPOD as I_MP_C_TYPOD_S_TYPOD_N_TYPOD,I_MP_25.H_OD as I_MP_25_H_OD,I_MP_C_TYPPMP_S_MATIZD.N_MATIZD as I_MP_C_TYPPMP_S_MATIZD_N_MATIZD,I_MP_25.H_DOP as I_MP_25_H_DOP,I_MP_C_TYPIZOL_S_TYPIZOL.N_TYPIZOL as I_MP_C_TYPIZOL_S_TYPIZOL_N_TYPIZOL,I_MP_25.MATIZOL as I_MP_25_MATIZOL,I_MP_25.Y_MP_TROT as I_MP_25_Y_MP_TROT,I_MP_25.Y_MP_VODOTV as I_MP_25_Y_MP_VODOTV, I_MP_25.PRIM as I_MP_25_PRIM from   I_MP I_MP_25 left outer join S_TYPOD I_MP_C_TYPOD_S_TYPOD on (I_MP_C_TYPOD_S_TYPOD.C_TYPOD = I_MP_25.C_TYPOD)left outer join S_MATIZD I_MP_C_TYPPMP_S_MATIZD on (I_MP_C_TYPPMP_S_MATIZD.C_MATIZD = I_MP_25.C_TYPPMP)left outer join S_TYPIZOL I_MP_C_TYPIZOL_S_TYPIZOL on (I_MP_C_TYPIZOL_S_TYPIZOL.C_TYPIZOL = I_MP_25.C_TYPIZOL)where I_MP_25.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + " order by 1 "));

            ais7ReportDataSetPasport dataSet = new ais7ReportDataSetPasport();
            foreach (DataRow dr in passport.Rows)
            {
                var newRow = dataSet.BridgePainting.NewBridgePaintingRow();
                // N_PS fills BPN. A DBNull or an out-of-short value makes Convert.ToInt16 throw,
                // which stops the whole report.
                newRow.BPN = Convert.ToInt16(dr["I_MP_25_N_PS"]);
                // The numeric widths B_MP, H_OD and H_DOP are set through the indexer, so a
                // missing value stays DBNull in the dataset rather than becoming zero.
                newRow["BPWidth"] = dr["I_MP_25_B_MP"];
                newRow.BPClothType = Convert.ToString(dr["I_MP_C_TYPOD_S_TYPOD_N_TYPOD"]);
                newRow["BPClothWidth"] = dr["I_MP_25_H_OD"];
                newRow.BPRoadMat = Convert.ToString(dr["I_MP_C_TYPPMP_S_MATIZD_N_MATIZD"]);
                newRow["BPExtraWidth"] = dr["I_MP_25_H_DOP"];
                newRow.BPHydroType = Convert.ToString(dr["I_MP_C_TYPIZOL_S_TYPIZOL_N_TYPIZOL"]);
                // MATIZOL is read directly from I_MP as text, while the waterproofing type just
                // above is a joined directory name.
                newRow.BPHydroMat = Convert.ToString(dr["I_MP_25_MATIZOL"]);
                // The flag columns Y_MP_TROT and Y_MP_VODOTV each go to BooleanValue with the same
                // literal "есть".
                newRow.BPHasPath = BooleanValue(dr["I_MP_25_Y_MP_TROT"], "есть");
                newRow.BPHasHydro = BooleanValue(dr["I_MP_25_Y_MP_VODOTV"], "есть");
                newRow.BPExtra = Convert.ToString(dr["I_MP_25_PRIM"]);

                dataSet.BridgePainting.Rows.Add(newRow);
            }
            return base.Execute(rParams.Clone(dataSet));
        }
    }
}
