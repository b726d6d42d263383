/*
 * Fills the driveway table of the technical-parameters section for one structure. Rows of
 * I_MP_PROEZD with the given C_ISSO are read together with their position name from s_whe. They
 * are copied one by one into BPDriveways rows of a new dataset, which is passed to the base
 * Execute through rParams.Clone(ds).
 */
using Ais7ReportCore;
using System;
using System.Data;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace Ais7ClientModuleReportCommon.Passport
{
	/// <summary>
	///  Класс ais7ReportBPDriveways,  который отражает отчет Б. Технические параметры. Проезжие части.
	/// </summary>
    public class ais7ReportBPDriveways : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportBPDriveways";

        public override XtraReport Execute(ais7ReportParams rParams)
        {
            AisDatabaseCore.IaisDatabase database = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            // Order by 2,3 sorts by N_PS and then by the W_PROEZD code, so rows sharing an N_PS
            // stay together.
            DataTable dt = database.ExecSQLReader(string.Format("select n_whe, I_MP_PROEZD_26.N_PS as I_MP_PROEZD_26_N_PS,I_MP_PROEZD_26.W_PROEZD as I_MP_PROEZD_26_W_PROEZD,I_MP_PROEZD_26.B_GAB as I_MP_PROEZD_26_B_GAB,I_MP_PROEZD_26.B_LP as I_MP_PROEZD_26_B_LP,I_MP_PROEZD_26.B_PB as I_MP_PROEZD_26_B_PB,I_MP_PROEZD_26.B_RP as I_MP_PROEZD_26_B_RP,I_MP_PROEZD_26.PRIM as I_MP_PROEZD_26_PRIM,I_MP_PROEZD_26.C_ISSO as I_MP_PROEZD_26_C_ISSO from  I_MP_PROEZD I_MP_PROEZD_26 left outer join s_whe on s_whe.c_whe = w_proezd " +
                                                                "where I_MP_PROEZD_26.C_ISSO = " + Convert.ToString(rParams.SingleIsso) +
                                                                " order by 2,3 "));
            ais7ReportDataSetPasport ds = new ais7ReportDataSetPasport();
            foreach (DataRow r in dt.Rows)
            {
                ais7ReportDataSetPasport.BPDrivewaysRow row = ds.BPDriveways.NewBPDrivewaysRow();
				// Convert.ToInt16 throws if N_PS is DBNull or outside the short range, which ends
				// the whole report.
				row.BPDN = Convert.ToInt16(r["I_MP_PROEZD_26_N_PS"]);
                row.BPDDrivePos = Convert.ToString(r["n_whe"]);
                // The four widths go through the column indexer, so DBNull values are kept as null
                // instead of passing through a typed setter.
                row["BPDdriveWdth"] = r["I_MP_PROEZD_26_B_GAB"];
                row["BPDleftWdth"] = r["I_MP_PROEZD_26_B_LP"];  
                row["BPDrightWdth"] = r["I_MP_PROEZD_26_B_PB"];
                row["BPDAreaWidth"] = r["I_MP_PROEZD_26_B_RP"];
                row.BPDExtra = Convert.ToString(r["I_MP_PROEZD_26_PRIM"]);
                ds.BPDriveways.Rows.Add(row);
            }

            return base.Execute(rParams.Clone(ds));
        }
    }
}
