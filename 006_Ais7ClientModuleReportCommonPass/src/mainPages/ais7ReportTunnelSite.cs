/*
 * Builds the tunnel-section page of a passport report for one structure. Execute queries I_YCH_TO
 * with its lookup tables for rParams.SingleIsso and turns every result row into a TunnelSite row
 * of a new ais7ReportDataSetPasport. It then creates ais7XtraReportTunnelSite, stores it in
 * rParams and passes a clone carrying the dataset to base.Execute.
 */
using System;
using System.Data;
using System.Linq;

namespace Ais7ClientModuleReportCommon.Passport.mainPages {
    public class ais7ReportTunnelSite : Ais7ReportCore.ais7ReportBase {
        /// <summary>
        /// Matches the name of the report class that Execute creates.
        /// </summary>
        protected override string myReportTypeName {
            get {
                return "ais7XtraReportTunnelSite";
            }
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(Ais7ReportCore.ais7ReportParams rParams) {
            var db = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            var dt = db.ExecSQLReader(string.Format(C01SQL, Convert.ToString(rParams.SingleIsso)));

            //create report dataset
            ais7ReportDataSetPasport ds = new ais7ReportDataSetPasport();

            // AsEnumerable is the System.Data DataTable extension; the query has no order by, so
            // sections are added in the order the database returns them, and an empty result
            // leaves the table empty.
            foreach (var dr in dt.AsEnumerable()) {
                ais7ReportDataSetPasport.TunnelSiteRow r = ds.TunnelSite.NewTunnelSiteRow();
                // The section number is inserted into a fixed heading, so N = 2 gives a heading
                // containing "№2."; a NULL number formats as an empty string and leaves that spot
                // blank.
                r.TSInfo = string.Format("Группа параметров «Участок тоннеля №{0}.»", dr[colN]);
                r.TS01Grounds = dr[colC_GRUNT_N_GRUNT].ToString();
                // The water and lining flags use the base-class BooleanValue helper with the same
                // literal second argument as the other passport pages.
                r.TS02WaterGrounds = BooleanValue(dr[colN_VODA], "есть");
                // Length, height, width and ring count go through the indexer as raw objects, so a
                // NULL stays DBNull instead of reaching a typed setter.
                r["TS03Length"] = dr[colL_YCHT];
                r.TS04CutForm = dr[colC_FPS_N_FPS].ToString();
                r["TS05Height"] = dr[colH_OTVT];
                r["TS06Width"] = dr[colB_OTVT];
                r.TS07HasLining = BooleanValue(dr[colN_OBDEL], "есть");
                r.TS08LiningType = dr[colC_TYPOBDEL_N_TYPOBDEL].ToString();
                r.TS09LiningMat = dr[colC_MATO_N_MATIZD].ToString();
                r["TS10NRings"] = dr[colK_KOL];
                r.TS11HydroType = dr[colC_TYPGI_N_TYPGI].ToString();
                // The insulation material is a plain column of I_YCH_TO, not a lookup name, unlike
                // the lining material above.
                r.TS12HydroMat = dr[colMATIZOL].ToString();
                r.TS13Extra = dr[colPRIM].ToString();
                ds.TunnelSite.Rows.Add(r);
            }

            ais7XtraReportTunnelSite xtraReportTunnelSite = new ais7XtraReportTunnelSite();
            xtraReportTunnelSite.IssoInfo.Format = "Код сооружения: " + System.Convert.ToString(rParams.SingleIsso);
            
            // The report is stored in the caller's rParams before cloning, so the caller's object
            // is changed and the clone already holds the report.
            rParams[Ais7ReportCore.ais7ReportExParam.XtraReportObject] = xtraReportTunnelSite;
            Ais7ReportCore.ais7ReportParams newReportParams = rParams.Clone(ds);

            return base.Execute(newReportParams);
        }

        /// <summary>
        /// The column aliases in this query are the names the col* constants below look up, so both
        /// must change together.
        /// </summary>
        private const string C01SQL = @"select I_YCH_TO_14.N as I_YCH_TO_14_N,I_YCH_TO_C_GRUNT_S_GRUNT.N_GRUNT as I_YCH_TO_C_GRUNT_S_GRUNT_N_GRUNT,I_YCH_TO_14.N_VODA as I_YCH_TO_14_N_VODA,I_YCH_TO_14.L_YCHT as I_YCH_TO_14_L_YCHT,I_YCH_TO_C_FPS_S_FPS.N_FPS as I_YCH_TO_C_FPS_S_FPS_N_FPS,I_YCH_TO_14.H_OTVT as I_YCH_TO_14_H_OTVT,I_YCH_TO_14.B_OTVT as I_YCH_TO_14_B_OTVT,I_YCH_TO_14.N_OBDEL as I_YCH_TO_14_N_OBDEL,I_YCH_TO_C_MATO_S_MATIZD.N_MATIZD as I_YCH_TO_C_MATO_S_MATIZD_N_MATIZD,I_YCH_TO_C_TYPOBDEL_S_TYPOBDEL.N_TYPOBDEL as I_YCH_TO_C_TYPOBDEL_S_TYPOBDEL_N_TYPOBDEL,I_YCH_TO_14.K_KOL as I_YCH_TO_14_K_KOL,I_YCH_TO_C_TYPGI_S_TYPGI.N_TYPGI as I_YCH_TO_C_TYPGI_S_TYPGI_N_TYPGI,I_YCH_TO_14.MATIZOL as I_YCH_TO_14_MATIZOL,I_YCH_TO_14.PRIM as I_YCH_TO_14_PRIM,I_YCH_TO_14.C_ISSO as I_YCH_TO_14_C_ISSO from I_YCH_TO I_YCH_TO_14 left outer join S_GRUNT I_YCH_TO_C_GRUNT_S_GRUNT on (I_YCH_TO_C_GRUNT_S_GRUNT.C_GRUNT = I_YCH_TO_14.C_GRUNT)left outer join S_FPS I_YCH_TO_C_FPS_S_FPS on (I_YCH_TO_C_FPS_S_FPS.C_FPS = I_YCH_TO_14.C_FPS)left outer join S_MATIZD I_YCH_TO_C_MATO_S_MATIZD on (I_YCH_TO_C_MATO_S_MATIZD.C_MATIZD = I_YCH_TO_14.C_MATO)left outer join S_TYPOBDEL I_YCH_TO_C_TYPOBDEL_S_TYPOBDEL on (I_YCH_TO_C_TYPOBDEL_S_TYPOBDEL.C_TYPOBDEL = I_YCH_TO_14.C_TYPOBDEL)left outer join S_TYPGI I_YCH_TO_C_TYPGI_S_TYPGI on (I_YCH_TO_C_TYPGI_S_TYPGI.C_TYPGI = I_YCH_TO_14.C_TYPGI)where I_YCH_TO_14.C_ISSO = {0}";

        private const string colN = @"I_YCH_TO_14_N";
        private const string colC_GRUNT_N_GRUNT = @"I_YCH_TO_C_GRUNT_S_GRUNT_N_GRUNT";
        private const string colN_VODA = @"I_YCH_TO_14_N_VODA";
        private const string colL_YCHT = @"I_YCH_TO_14_L_YCHT";
        private const string colC_FPS_N_FPS = @"I_YCH_TO_C_FPS_S_FPS_N_FPS";
        private const string colH_OTVT = @"I_YCH_TO_14_H_OTVT";
        private const string colB_OTVT = @"I_YCH_TO_14_B_OTVT";
        private const string colN_OBDEL = @"I_YCH_TO_14_N_OBDEL";
        private const string colC_MATO_N_MATIZD = @"I_YCH_TO_C_MATO_S_MATIZD_N_MATIZD";
        private const string colC_TYPOBDEL_N_TYPOBDEL = @"I_YCH_TO_C_TYPOBDEL_S_TYPOBDEL_N_TYPOBDEL";
        private const string colK_KOL = @"I_YCH_TO_14_K_KOL";
        private const string colC_TYPGI_N_TYPGI = @"I_YCH_TO_C_TYPGI_S_TYPGI_N_TYPGI";
        private const string colMATIZOL = @"I_YCH_TO_14_MATIZOL";
        private const string colPRIM = @"I_YCH_TO_14_PRIM";
    }
}
