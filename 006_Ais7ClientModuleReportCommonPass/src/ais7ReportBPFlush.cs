/*
 * Holds two report builders of the technical-parameters section. Each one runs through the base
 * Execute with a freshly filled typed dataset handed over by rParams.Clone(ds). ais7ReportBPFlush
 * reads the drainage entries of the structure given by rParams.SingleIsso, with their S_VODOTV
 * type names, into BPFlush rows. ais7ReportBPSafe reads the same I_MP_PROEZD table as the driveway
 * report, this time with left and right barrier data, into BPSafe rows. Neither keeps state
 * between calls; each Execute issues one query and builds one dataset.
 */
using Ais7ReportCore;
using System;
using System.Data;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace Ais7ClientModuleReportCommon.Passport
{
	/// <summary>
	///  Класс ais7ReportBPFlush,  который отражает отчет Б. Технические параметры. Водоотвод.
	/// </summary>
    public class ais7ReportBPFlush : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportBPFlush";

        public override XtraReport Execute(ais7ReportParams rParams)
        {
            AisDatabaseCore.IaisDatabase database = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            DataTable dt = database.ExecSQLReader(string.Format("select I_MP_VODOTV_C_VODOTV_S_VODOTV.N_VODOTV as I_MP_VODOTV_C_VODOTV_S_VODOTV_N_VODOTV,I_MP_VODOTV_29.VODOOTV as I_MP_VODOTV_29_VODOOTV,I_MP_VODOTV_29.N_PS as I_MP_VODOTV_29_N_PS,I_MP_VODOTV_29.C_ISSO as I_MP_VODOTV_29_C_ISSO from  I_MP_VODOTV I_MP_VODOTV_29 left outer join S_VODOTV I_MP_VODOTV_C_VODOTV_S_VODOTV on (I_MP_VODOTV_C_VODOTV_S_VODOTV.C_VODOTV = I_MP_VODOTV_29.C_VODOTV)" +
                                                                "where I_MP_VODOTV_29.C_ISSO = " + Convert.ToString(rParams.SingleIsso)+ 
																" order by I_MP_VODOTV_29_N_PS, 1 ")); 
            ais7ReportDataSetPasport ds = new ais7ReportDataSetPasport();
            foreach (DataRow r in dt.Rows)
            {
                ais7ReportDataSetPasport.BPFlushRow row = ds.BPFlush.NewBPFlushRow();  
				// Convert.ToInt16 throws when N_PS is DBNull or outside the short range, aborting
				// the report.
				row.N = Convert.ToInt16(r["I_MP_VODOTV_29_N_PS"]);
				row.Type = Convert.ToString(r["I_MP_VODOTV_C_VODOTV_S_VODOTV_N_VODOTV"]);
                row.Extra = Convert.ToString(r["I_MP_VODOTV_29_VODOOTV"]);

                ds.BPFlush.Rows.Add(row);
            }

            return base.Execute(rParams.Clone(ds));
        }
    }

	/// <summary>
	///  Класс ais7ReportBPSafe,  который отражает отчет Б. Технические параметры. Безопасность пешеходных зон.
	/// </summary>
    public class ais7ReportBPSafe : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportBPSafe";
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            AisDatabaseCore.IaisDatabase database = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            // The raw W_PROEZD column is selected under its own name, while n_whe from s_whe takes
            // the alias I_MP_PROEZD_26_W_PROEZD. The row below therefore reads the position name,
            // not the code. Order by 1,2 sorts by N_PS, then by the W_PROEZD code.
            DataTable dt = database.ExecSQLReader(string.Format("select I_MP_PROEZD_26.N_PS as I_MP_PROEZD_26_N_PS, I_MP_PROEZD_26.W_PROEZD, n_whe as I_MP_PROEZD_26_W_PROEZD,I_MP_PROEZD_C_TYPOG_L_S_TYPOG.N_TYPOG as I_MP_PROEZD_C_TYPOG_L_S_TYPOG_N_TYPOG,I_MP_PROEZD_C_WHE_L_S_WHE_OB.N_WHE_OB as I_MP_PROEZD_C_WHE_L_S_WHE_OB_N_WHE_OB,I_MP_PROEZD_26.B_OGR_L as I_MP_PROEZD_26_B_OGR_L,I_MP_PROEZD_26.H_OGR_L as I_MP_PROEZD_26_H_OGR_L,I_MP_PROEZD_26.M_OGR_L as I_MP_PROEZD_26_M_OGR_L,I_MP_PROEZD_C_TYPOG_R_S_TYPOG.N_TYPOG as I_MP_PROEZD_C_TYPOG_R_S_TYPOG_N_TYPOG,I_MP_PROEZD_C_WHE_R_S_WHE_OB.N_WHE_OB as I_MP_PROEZD_C_WHE_R_S_WHE_OB_N_WHE_OB,I_MP_PROEZD_26.B_OGR_R as I_MP_PROEZD_26_B_OGR_R,I_MP_PROEZD_26.H_OGR_R as I_MP_PROEZD_26_H_OGR_R,I_MP_PROEZD_26.M_OGR_R as I_MP_PROEZD_26_M_OGR_R,I_MP_PROEZD_26.C_ISSO as I_MP_PROEZD_26_C_ISSO from I_MP_PROEZD I_MP_PROEZD_26 left outer join s_whe on s_whe.c_whe=i_mp_proezd_26.w_proezd left outer join S_TYPOG I_MP_PROEZD_C_TYPOG_L_S_TYPOG on (I_MP_PROEZD_C_TYPOG_L_S_TYPOG.C_TYPOG = I_MP_PROEZD_26.C_TYPOG_L)" +
                                                                "left outer join S_WHE_OB I_MP_PROEZD_C_WHE_L_S_WHE_OB on (I_MP_PROEZD_C_WHE_L_S_WHE_OB.C_WHE_OB = I_MP_PROEZD_26.C_WHE_L)" +
                                                                "left outer join S_TYPOG I_MP_PROEZD_C_TYPOG_R_S_TYPOG on (I_MP_PROEZD_C_TYPOG_R_S_TYPOG.C_TYPOG = I_MP_PROEZD_26.C_TYPOG_R)" +
                                                                "left outer join S_WHE_OB I_MP_PROEZD_C_WHE_R_S_WHE_OB on (I_MP_PROEZD_C_WHE_R_S_WHE_OB.C_WHE_OB = I_MP_PROEZD_26.C_WHE_R)" +
                                                                "where I_MP_PROEZD_26.C_ISSO = " + Convert.ToString(rParams.SingleIsso) +
                                                                " order by 1,2 "));
            ais7ReportDataSetPasport ds = new ais7ReportDataSetPasport();
            foreach (DataRow r in dt.Rows)
            {
                ais7ReportDataSetPasport.BPSafeRow row = ds.BPSafe.NewBPSafeRow();
				row.BPSN = Convert.ToInt16(r["I_MP_PROEZD_26_N_PS"]);
				row.BPSpos = Convert.ToString(r["I_MP_PROEZD_26_W_PROEZD"]);
                // When both lookups are empty (DBNull or no match), the cell is empty. Otherwise
                // the parts are joined with " / " even when one of them is empty, so type "A" with
                // no fencing shows "A / ".
                if (Convert.ToString(r["I_MP_PROEZD_C_TYPOG_L_S_TYPOG_N_TYPOG"]) == "" && Convert.ToString(r["I_MP_PROEZD_C_WHE_L_S_WHE_OB_N_WHE_OB"]) == "")
                    row.BPSleftConstr = "";
                else row.BPSleftConstr = Convert.ToString(r["I_MP_PROEZD_C_TYPOG_L_S_TYPOG_N_TYPOG"]) + " / " + Convert.ToString(r["I_MP_PROEZD_C_WHE_L_S_WHE_OB_N_WHE_OB"]);
                // Width and height go through the indexer, so DBNull stays null; the energy column
                // is turned into text instead.
                row["BPSLeftWidth"] = r["I_MP_PROEZD_26_B_OGR_L"];
                row["BPSLeftHeight"] = r["I_MP_PROEZD_26_H_OGR_L"];
                row.BPSLeftEnergy = Convert.ToString(r["I_MP_PROEZD_26_M_OGR_L"]);
                // The right side applies the same empty-or-joined rule to the right-hand columns.
                if (Convert.ToString(r["I_MP_PROEZD_C_TYPOG_R_S_TYPOG_N_TYPOG"]) == "" && Convert.ToString(r["I_MP_PROEZD_C_WHE_R_S_WHE_OB_N_WHE_OB"]) == "")
                    row.BPSRightConstr = "";
                else row.BPSRightConstr = Convert.ToString(r["I_MP_PROEZD_C_TYPOG_R_S_TYPOG_N_TYPOG"]) + " / " + Convert.ToString(r["I_MP_PROEZD_C_WHE_R_S_WHE_OB_N_WHE_OB"]);
                row["BPSRightWidth"] = r["I_MP_PROEZD_26_B_OGR_R"];
                row["BPSRightHeight"] = r["I_MP_PROEZD_26_H_OGR_R"];
                row.BPSRightEnergy = Convert.ToString(r["I_MP_PROEZD_26_M_OGR_R"]);

                ds.BPSafe.Rows.Add(row);
            }

            return base.Execute(rParams.Clone(ds));
        }

    }

}
