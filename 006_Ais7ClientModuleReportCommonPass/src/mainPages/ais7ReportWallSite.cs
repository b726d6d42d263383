/*
 * Builds the wall-section report for one structure, one report row per section. Execute queries
 * every I_YCH_PST section of rParams.SingleIsso together with the names of its type, construction,
 * materials, foundation, base and soil class from lookup tables. Each result row is copied into
 * the WallSite table of a new ais7ReportDataSetPasport. The new report object is put into rParams,
 * and the base Execute runs on a clone of rParams that carries this data set.
 */
using Ais7ReportCore;
using AisDatabaseCore;
using AisModuleCore;
using DevExpress.XtraReports.UI;
using System;
using System.Data;
using System.Linq;

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    public class ais7ReportWallSite : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportWallSite";
            }
        }
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase idb = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Left outer joins keep a section even when a lookup code has no match; its name then
            // comes back NULL. Sections come out ordered by number N.
            DataTable ret = idb.ExecSQLReader(@"select I_YCH_PST_21.C_ISSO as I_YCH_PST_21_C_ISSO, I_YCH_PST_21.N as I_YCH_PST_21_N, I_YCH_PST_21.GOD_P as I_YCH_PST_21_GOD_P, I_YCH_PST_21.L_YCHPST as I_YCH_PST_21_L_YCHPST, I_YCH_PST_21.H_YCHPST as I_YCH_PST_21_H_YCHPST, I_YCH_PST_21.F_YCHPST as I_YCH_PST_21_F_YCHPST, I_YCH_PST_C_TYPPST_S_TYPPST.N_TYPPST as I_YCH_PST_C_TYPPST_S_TYPPST_N_TYPPST, I_YCH_PST_C_CONSTRPST_S_CONSTRPST.N_CONSTRPST as I_YCH_PST_C_CONSTRPST_S_CONSTRPST_N_CONSTRPST, I_YCH_PST_C_MATPST_S_MATIZD.N_MATIZD as I_YCH_PST_C_MATPST_S_MATIZD_N_MATIZD, I_YCH_PST_21.N_CONTRFORCE as I_YCH_PST_21_N_CONTRFORCE, I_YCH_PST_21.N_ANKER as I_YCH_PST_21_N_ANKER, I_YCH_PST_21.N_OB as I_YCH_PST_21_N_OB, I_YCH_PST_C_TYPCONF_S_ORKOPO.N_ORKOPO as I_YCH_PST_C_TYPCONF_S_ORKOPO_N_ORKOPO, I_YCH_PST_C_MATFPST_S_MATIZD.N_MATIZD as I_YCH_PST_C_MATFPST_S_MATIZD_N_MATIZD, I_YCH_PST_C_OSNOV_S_OSNOV.N_OSNOV as I_YCH_PST_C_OSNOV_S_OSNOV_N_OSNOV, I_YCH_PST_C_GRUNT_S_GRUNT.N_GRUNT as I_YCH_PST_C_GRUNT_S_GRUNT_N_GRUNT, I_YCH_PST_21.PRIM as I_YCH_PST_21_PRIM from I_YCH_PST I_YCH_PST_21 left outer join S_TYPPST I_YCH_PST_C_TYPPST_S_TYPPST on (I_YCH_PST_C_TYPPST_S_TYPPST.C_TYPPST = I_YCH_PST_21.C_TYPPST) left outer join S_CONSTRPST I_YCH_PST_C_CONSTRPST_S_CONSTRPST on (I_YCH_PST_C_CONSTRPST_S_CONSTRPST.C_CONSTRPST = I_YCH_PST_21.C_CONSTRPST) left outer join S_MATIZD I_YCH_PST_C_MATPST_S_MATIZD on (I_YCH_PST_C_MATPST_S_MATIZD.C_MATIZD = I_YCH_PST_21.C_MATPST) left outer join S_ORKOPO I_YCH_PST_C_TYPCONF_S_ORKOPO on (I_YCH_PST_C_TYPCONF_S_ORKOPO.C_ORKOPO = I_YCH_PST_21.C_TYPCONF) left outer join S_MATIZD I_YCH_PST_C_MATFPST_S_MATIZD on (I_YCH_PST_C_MATFPST_S_MATIZD.C_MATIZD = I_YCH_PST_21.C_MATFPST) left outer join S_OSNOV I_YCH_PST_C_OSNOV_S_OSNOV on (I_YCH_PST_C_OSNOV_S_OSNOV.C_OSNOV = I_YCH_PST_21.C_OSNOV) left outer join S_GRUNT I_YCH_PST_C_GRUNT_S_GRUNT on (I_YCH_PST_C_GRUNT_S_GRUNT.C_GRUNT = I_YCH_PST_21.C_GRUNT) where I_YCH_PST_21.c_isso = " + Convert.ToString(rParams.SingleIsso) + " order by I_YCH_PST_21_N ");

            ais7ReportDataSetPasport ds = new ais7ReportDataSetPasport();

            // With no sections for the structure the table stays empty and the report is still
            // built.
            foreach(DataRow dr in ret.Rows)
            {
                ais7ReportDataSetPasport.WallSiteRow row = ds.WallSite.NewWallSiteRow();
                // Gives a heading such as "Участок конструкции № 3" for section N = 3.
                row.WS01NSite = "Участок конструкции № " + dr["I_YCH_PST_21_N"].ToString();
                // Numeric values go through the column indexer so a DBNull from the query is
                // copied as-is rather than converted.
                row["WS02Year"] = dr["I_YCH_PST_21_GOD_P"];
                row["WS03Length"] = dr["I_YCH_PST_21_L_YCHPST"];
                row["WS04MaxHeight"] = dr["I_YCH_PST_21_H_YCHPST"];
                row["WS05FrontArea"] = dr["I_YCH_PST_21_F_YCHPST"];
                // DBNull.ToString() is the empty string, so an unmatched lookup shows as blank
                // text.
                row.WS06Purpose = dr["I_YCH_PST_C_TYPPST_S_TYPPST_N_TYPPST"].ToString();
                row.WS07ConstrType = dr["I_YCH_PST_C_CONSTRPST_S_CONSTRPST_N_CONSTRPST"].ToString();
                row.WS08Material = dr["I_YCH_PST_C_MATPST_S_MATIZD_N_MATIZD"].ToString();
                // The three yes/no columns are turned into display values by the base helper
                // BooleanValue, given the word "есть".
                row.WS09HasCounterForce = BooleanValue(dr["I_YCH_PST_21_N_CONTRFORCE"], "есть");
                row.WS10HasAnchor = BooleanValue(dr["I_YCH_PST_21_N_ANKER"], "есть");
                row.WS11HasDecoration = BooleanValue(dr["I_YCH_PST_21_N_OB"], "есть");
                row.WS12BasementType = dr["I_YCH_PST_C_TYPCONF_S_ORKOPO_N_ORKOPO"].ToString();
                row.WS13BasementMat = dr["I_YCH_PST_C_MATFPST_S_MATIZD_N_MATIZD"].ToString();
                row.WS14BaseType = dr["I_YCH_PST_C_OSNOV_S_OSNOV_N_OSNOV"].ToString();
                row.WS15GroundClass = dr["I_YCH_PST_C_GRUNT_S_GRUNT_N_GRUNT"].ToString();
                row.WS16Extra = dr["I_YCH_PST_21_PRIM"].ToString();

                ds.WallSite.Rows.Add(row);
            }
            ais7XtraReportWallSite report = new ais7XtraReportWallSite();

            // The caption shows the structure code taken from the parameters.
            report.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();

            // The report object is stored in rParams before the clone is made; the report returned
            // is whatever the base Execute produces from that clone and ds.
            rParams[ais7ReportExParam.XtraReportObject] = report;
            return base.Execute(rParams.Clone(ds));
        }
    }
}
