/*
 * Builds the tube-sector page of a passport report for one structure, identified by
 * rParams.SingleIsso. Execute runs one joined query over I_YCH_TR and its lookup tables and copies
 * each result row into a TubeSector row of a new ais7ReportDataSetPasport. It then creates the
 * ais7XtraReportTubeSector layout, stores it in the parameters and passes a clone carrying the
 * dataset to base.Execute. The col* constants must match the aliases in C01SQL, because every
 * field is read by its alias name.
 */
using System;
using System.Linq;

namespace Ais7ClientModuleReportCommon.Passport.mainPages {
    public class ais7ReportTubeSector : Ais7ReportCore.ais7ReportBase {
        /// <summary>
        /// The returned name is the same as the name of the report class that Execute creates.
        /// </summary>
        protected override string myReportTypeName {
            get {
                return "ais7XtraReportTubeSector";
            }
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(Ais7ReportCore.ais7ReportParams rParams) {
            var db = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            // SingleIsso is converted to text and placed into the {0} slot of the where clause;
            // the resulting table may be empty.
            var dt = db.ExecSQLReader(string.Format(C01SQL, Convert.ToString(rParams.SingleIsso)));
            
            //create report dataset
            ais7ReportDataSetPasport ds = new ais7ReportDataSetPasport();

            // Rows arrive sorted by section number through the order by clause and are added to
            // TubeSector in that order; with no result rows the table stays empty and the report
            // is still built.
            foreach (System.Data.DataRow dr in dt.Rows) {
                ais7ReportDataSetPasport.TubeSectorRow r = ds.TubeSector.NewTubeSectorRow();
                // The section number is appended to a fixed text prefix, so N = 3 gives a label
                // ending in "№ 3"; a NULL number leaves nothing after the prefix, because
                // DBNull.ToString returns an empty string.
                r.TSN  = @"Участок конструкции № " + dr[colN].ToString();
                r.TS1TypeProj = dr[colC_TYPPRO_I_TYPPRO].ToString();
                // Numeric fields are assigned as raw objects through the string indexer, so a
                // database NULL is stored as DBNull instead of going through a typed setter; text
                // fields use ToString, which turns NULL into an empty string.
                r["TS2YearBuilt"]  = dr[colGOD_P];
                r["TS3Length"]  = dr[colL_YCHTR];
                // Lookup names come from left outer joins, so a sector whose code has no match in
                // the lookup table still appears, with an empty text here.
                r.TS4CutType = dr[colC_FPS_N_FPS].ToString();
                r["TS5Holes"]  = dr[colK_OTVTR];
                r["TS6HoleWidth"] = dr[colB_OTVTR];
                r["TS7HoleHeight"] = dr[colH_OTVTR];
                r.TS8Mat = dr[colC_MATTR_N_MATIZD].ToString();
                r.TS9BaseConstr = dr[colC_TYPCONF_N_ORKOPO].ToString();
                r.TS10BaseMat = dr[colC_MATFTR_N_MATIZD].ToString();
                r.TS11BaseType = dr[colC_OSNOV_N_OSNOV].ToString();
                r.TS12BaseClass = dr[colC_GRUNT_N_GRUNT].ToString();
                r.TS13Extra = dr[colPRIM].ToString();
                ds.TubeSector.Rows.Add(r);
            }

            ais7XtraReportTubeSector xtraReportTubeSector = new ais7XtraReportTubeSector();
            // The header shows a fixed label followed by the structure code.
            xtraReportTubeSector.IssoInfo.Format = "Код сооружения: " + System.Convert.ToString(rParams.SingleIsso);

            // The report instance is written into the caller's rParams before the clone is taken,
            // so the caller's object is changed as a side effect and the clone is made from
            // parameters that already hold the report.
            rParams[Ais7ReportCore.ais7ReportExParam.XtraReportObject] = xtraReportTubeSector;
            Ais7ReportCore.ais7ReportParams newReportParams = rParams.Clone(ds);

            return base.Execute(newReportParams);
        }


        /// <summary>
        /// The aliases in this query are the names the col* constants below look up; renaming one
        /// side without the other makes the DataRow indexer throw ArgumentException for the missing
        /// column.
        /// </summary>
        private const string C01SQL = @"select I_YCH_TR_14.C_ISSO as I_YCH_TR_14_C_ISSO,
                                              I_YCH_TR_14.N as I_YCH_TR_14_N,
                                              I_YCH_TR_C_TYPPRO_S_TYPPRO.I_TYPPRO as I_YCH_TR_C_TYPPRO_S_TYPPRO_I_TYPPRO,
                                              I_YCH_TR_14.GOD_P as I_YCH_TR_14_GOD_P,
                                              I_YCH_TR_14.L_YCHTR as I_YCH_TR_14_L_YCHTR,
                                              I_YCH_TR_C_FPS_S_FPS.N_FPS as I_YCH_TR_C_FPS_S_FPS_N_FPS,
                                              I_YCH_TR_14.K_OTVTR as I_YCH_TR_14_K_OTVTR,
                                              I_YCH_TR_14.B_OTVTR as I_YCH_TR_14_B_OTVTR,
                                              I_YCH_TR_14.H_OTVTR as I_YCH_TR_14_H_OTVTR,
                                              I_YCH_TR_C_MATTR_S_MATIZD.N_MATIZD as I_YCH_TR_C_MATTR_S_MATIZD_N_MATIZD,
                                              I_YCH_TR_C_TYPCONF_S_ORKOPO.N_ORKOPO as I_YCH_TR_C_TYPCONF_S_ORKOPO_N_ORKOPO,
                                              I_YCH_TR_C_MATFTR_S_MATIZD.N_MATIZD as I_YCH_TR_C_MATFTR_S_MATIZD_N_MATIZD,
                                              I_YCH_TR_C_OSNOV_S_OSNOV.N_OSNOV as I_YCH_TR_C_OSNOV_S_OSNOV_N_OSNOV,
                                              I_YCH_TR_C_GRUNT_S_GRUNT.N_GRUNT as I_YCH_TR_C_GRUNT_S_GRUNT_N_GRUNT,
                                              I_YCH_TR_14.PRIM as I_YCH_TR_14_PRIM 
                                      from I_YCH_TR I_YCH_TR_14 left outer join S_TYPPRO I_YCH_TR_C_TYPPRO_S_TYPPRO on (I_YCH_TR_C_TYPPRO_S_TYPPRO.C_TYPPRO = I_YCH_TR_14.C_TYPPRO)left outer join S_FPS I_YCH_TR_C_FPS_S_FPS on (I_YCH_TR_C_FPS_S_FPS.C_FPS = I_YCH_TR_14.C_FPS)left outer join S_MATIZD I_YCH_TR_C_MATTR_S_MATIZD on (I_YCH_TR_C_MATTR_S_MATIZD.C_MATIZD = I_YCH_TR_14.C_MATTR)left outer join S_ORKOPO I_YCH_TR_C_TYPCONF_S_ORKOPO on (I_YCH_TR_C_TYPCONF_S_ORKOPO.C_ORKOPO = I_YCH_TR_14.C_TYPCONF)left outer join S_MATIZD I_YCH_TR_C_MATFTR_S_MATIZD on (I_YCH_TR_C_MATFTR_S_MATIZD.C_MATIZD = I_YCH_TR_14.C_MATFTR)left outer join S_OSNOV I_YCH_TR_C_OSNOV_S_OSNOV on (I_YCH_TR_C_OSNOV_S_OSNOV.C_OSNOV = I_YCH_TR_14.C_OSNOV)left outer join S_GRUNT I_YCH_TR_C_GRUNT_S_GRUNT on (I_YCH_TR_C_GRUNT_S_GRUNT.C_GRUNT = I_YCH_TR_14.C_GRUNT)where I_YCH_TR_14.C_ISSO = {0} order by I_YCH_TR_14_N ";

        private const string colN = @"I_YCH_TR_14_N";
        private const string colC_TYPPRO_I_TYPPRO = @"I_YCH_TR_C_TYPPRO_S_TYPPRO_I_TYPPRO";
        private const string colGOD_P = @"I_YCH_TR_14_GOD_P";
        private const string colL_YCHTR = @"I_YCH_TR_14_L_YCHTR";
        private const string colC_FPS_N_FPS = @"I_YCH_TR_C_FPS_S_FPS_N_FPS";
        private const string colK_OTVTR = @"I_YCH_TR_14_K_OTVTR";
        private const string colB_OTVTR = @"I_YCH_TR_14_B_OTVTR";
        private const string colH_OTVTR = @"I_YCH_TR_14_H_OTVTR";
        private const string colC_MATTR_N_MATIZD = @"I_YCH_TR_C_MATTR_S_MATIZD_N_MATIZD";
        private const string colC_TYPCONF_N_ORKOPO = @"I_YCH_TR_C_TYPCONF_S_ORKOPO_N_ORKOPO";
        private const string colC_MATFTR_N_MATIZD = @"I_YCH_TR_C_MATFTR_S_MATIZD_N_MATIZD";
        private const string colC_OSNOV_N_OSNOV = @"I_YCH_TR_C_OSNOV_S_OSNOV_N_OSNOV";
        private const string colC_GRUNT_N_GRUNT = @"I_YCH_TR_C_GRUNT_S_GRUNT_N_GRUNT";
        private const string colPRIM = @"I_YCH_TR_14_PRIM";
    }
}
