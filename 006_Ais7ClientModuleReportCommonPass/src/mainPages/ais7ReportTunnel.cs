/*
 * Builds the tunnel page of a passport report for one structure. Execute reads V_TONNEL joined
 * with its lookup tables for rParams.SingleIsso and copies only the first result row into a single
 * Tunnel row of a new ais7ReportDataSetPasport. It then creates the ais7XtraReportTunnel layout,
 * stores it in rParams and hands a clone carrying the dataset to base.Execute. Measures go through
 * the string indexer, lookup names and notes through ToString, and each presence flag through the
 * base-class BooleanValue helper. The col* constants must match the aliases in C01SQL.
 */
using System;
using System.Linq;
using Ais7ClientModuleReportCommon.Passport.subReports;

namespace Ais7ClientModuleReportCommon.Passport.mainPages {
    public class ais7ReportTunnel : Ais7ReportCore.ais7ReportBase {
        /// <summary>
        /// Matches the name of the report class that Execute creates.
        /// </summary>
        protected override string myReportTypeName {
            get {
                return "ais7XtraReportTunnel";
            }
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(Ais7ReportCore.ais7ReportParams rParams) {
            var db = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            // Only the Rows collection of the result is kept; SingleIsso is formatted as text into
            // the {0} slot of the where clause.
            var rows = db.ExecSQLReader(string.Format(C01SQL, Convert.ToString(rParams.SingleIsso))).Rows;

            //create report dataset
            ais7ReportDataSetPasport ds = new ais7ReportDataSetPasport();

            // When the query returns nothing, the Tunnel table stays empty but the report is still
            // built and executed; when it returns several rows, every row after the first is
            // ignored.
            if (rows.Count > 0) {
            var dr = rows[0];
            ais7ReportDataSetPasport.TunnelRow r = ds.Tunnel.NewTunnelRow();
            // Gallery length and number of ways are assigned as raw objects through the indexer,
            // so a database NULL stays DBNull in the row instead of reaching a typed setter.
            r["T01GalleryLength"] = dr[colL_TON];
            r["T02Nways"] = dr[colK_POL];
            // Lookup texts come from left outer joins; a missing or unmatched code yields NULL,
            // which ToString turns into an empty string.
            r.TChracteristic = dr[colC_TYPZALOG_N_TYPZALOG].ToString();
            // Every flag in this block is passed to BooleanValue with the same literal second
            // argument, and the result goes to the matching typed property; adding a flag means
            // adding its alias to C01SQL, a col* constant and a line here.
            r.THasConstr = BooleanValue(dr[colN_NK],"есть");
            r.T03ProjLoad = dr[colC_RNNM_N_RNNM].ToString();
            // The accepted load is read straight from the tunnel view, unlike the projected load
            // above, which is a name from the S_RNNM lookup.
            r.TAcceptedLoad = dr[colNAGR_O].ToString();
            r.TSeysm = dr[colC_SEISMRA_N_SEISMRA].ToString();
            r.T04PlanPos = dr[colC_TYPPLAN_N_TYPPLAN].ToString();
            r.T05ProfilePos = dr[colC_TYPUKL_N_TYPUKL].ToString();
            // S_YCH_POD, S_TYPPORT and S_MATIZD are each joined twice under different aliases, one
            // on the ...N code for the entrance and one on the ...K code for the exit, so the two
            // portal groups read different columns and must not be swapped.
            r.T06TenterPortal = dr[colC_YCH_PODN_N_YCH_POD].ToString();
            r.TEntranceConstr = dr[colC_TYPPORTN_N_TYPPORT].ToString();
            r.TEntranceMat = dr[colC_MATPORN_N_MATIZD].ToString();
            r.T07TExitPortal = dr[colC_YCH_PODK_N_YCH_POD].ToString();
            r.TExitConstr = dr[colC_TYPPORTK_N_TYPPORT].ToString();
            r.TExitMat = dr[colC_MATPORK_N_MATIZD].ToString();
            r.T08HasAuxillary = BooleanValue(dr[colN_TON_STVOL], "есть");
            r.T09HasDefect = BooleanValue(dr[colN_DSH_TON], "есть");
            r.T10HasFlush = BooleanValue(dr[colN_VODOTV], "есть");
            r.T11HasAntiseysmic = BooleanValue(dr[colN_SEISM], "есть");
            r.T12HasOperating = BooleanValue(dr[colN_SMOTR], "есть");
            r.T13HasComm = BooleanValue(dr[colN_COMMUN], "есть");
            r.T14HasStrength = BooleanValue(dr[colN_YKR], "есть");
            r.T15HasGroundStuff = BooleanValue(dr[colN_S_UPCON], "есть");
            r.T16HasLight = BooleanValue(dr[colN_S_SVET], "есть");
            r.T17HasElectr = BooleanValue(dr[colN_S_ELSNAB], "есть");
            r.T18HasFire = BooleanValue(dr[colN_S_FIRE], "есть");
            r.T19HasVents = BooleanValue(dr[colN_S_VENT], "есть");
            r.T20HasAuto = BooleanValue(dr[colN_S_AVT], "есть");
            r.T21HasDocs = BooleanValue(dr[colN_DOCUM], "есть");
            r.T22Extra = dr[colPRIM].ToString();
            ds.Tunnel.Rows.Add(r);
            }

            ais7XtraReportTunnel xtraReportTunnel = new ais7XtraReportTunnel();
            // The header shows a fixed label followed by the structure code.
            xtraReportTunnel.IssoInfo.Format = "Код сооружения: " + System.Convert.ToString(rParams.SingleIsso);

            // Setting the report object on rParams before cloning changes the caller's parameters,
            // and the clone is built from parameters that already hold the report.
            rParams[Ais7ReportCore.ais7ReportExParam.XtraReportObject] = xtraReportTunnel;
            Ais7ReportCore.ais7ReportParams newReportParams = rParams.Clone(ds);

            return base.Execute(newReportParams);
        }

        /// <summary>
        /// Unlike the sector query, this one has no order by, so when more than one row matches,
        /// which row is taken as the first depends on the database.
        /// </summary>
        private const string C01SQL = @"select V_TONNEL_13.C_ISSO as V_TONNEL_13_C_ISSO,V_TONNEL_13.L_TON as V_TONNEL_13_L_TON,V_TONNEL_13.K_POL as V_TONNEL_13_K_POL,V_TONNEL_C_TYPZALOG_S_TYPZALOG.N_TYPZALOG as V_TONNEL_C_TYPZALOG_S_TYPZALOG_N_TYPZALOG,V_TONNEL_13.N_NK as V_TONNEL_13_N_NK, V_TONNEL_C_RNNM_S_RNNM.N_RNNM as V_TONNEL_C_RNNM_S_RNNM_N_RNNM, V_TONNEL_13.NAGR_O as V_TONNEL_13_NAGR_O, V_TONNEL_C_SEISMRA_S_SEISMRA.N_SEISMRA as V_TONNEL_C_SEISMRA_S_SEISMRA_N_SEISMRA, V_TONNEL_C_TYPPLAN_S_TYPPLAN.N_TYPPLAN as V_TONNEL_C_TYPPLAN_S_TYPPLAN_N_TYPPLAN, V_TONNEL_C_TYPUKL_S_TYPUKL.N_TYPUKL as V_TONNEL_C_TYPUKL_S_TYPUKL_N_TYPUKL, V_TONNEL_C_YCH_PODN_S_YCH_POD.N_YCH_POD as V_TONNEL_C_YCH_PODN_S_YCH_POD_N_YCH_POD, V_TONNEL_C_TYPPORTN_S_TYPPORT.N_TYPPORT as V_TONNEL_C_TYPPORTN_S_TYPPORT_N_TYPPORT, V_TONNEL_C_MATPORN_S_MATIZD.N_MATIZD as V_TONNEL_C_MATPORN_S_MATIZD_N_MATIZD, V_TONNEL_C_YCH_PODK_S_YCH_POD.N_YCH_POD as V_TONNEL_C_YCH_PODK_S_YCH_POD_N_YCH_POD, V_TONNEL_C_TYPPORTK_S_TYPPORT.N_TYPPORT as V_TONNEL_C_TYPPORTK_S_TYPPORT_N_TYPPORT, V_TONNEL_C_MATPORK_S_MATIZD.N_MATIZD as V_TONNEL_C_MATPORK_S_MATIZD_N_MATIZD, V_TONNEL_13.N_TON_STVOL as V_TONNEL_13_N_TON_STVOL, V_TONNEL_13.N_DSH_TON as V_TONNEL_13_N_DSH_TON, V_TONNEL_13.N_VODOTV as V_TONNEL_13_N_VODOTV, V_TONNEL_13.N_SEISM as V_TONNEL_13_N_SEISM, V_TONNEL_13.N_SMOTR as V_TONNEL_13_N_SMOTR, V_TONNEL_13.N_COMMUN as V_TONNEL_13_N_COMMUN, V_TONNEL_13.N_YKR as V_TONNEL_13_N_YKR, V_TONNEL_13.N_S_UPCON as V_TONNEL_13_N_S_UPCON, V_TONNEL_13.N_S_SVET as V_TONNEL_13_N_S_SVET, V_TONNEL_13.N_S_ELSNAB as V_TONNEL_13_N_S_ELSNAB, V_TONNEL_13.N_S_FIRE as V_TONNEL_13_N_S_FIRE, V_TONNEL_13.N_S_VENT as V_TONNEL_13_N_S_VENT, V_TONNEL_13.N_S_AVT as V_TONNEL_13_N_S_AVT, V_TONNEL_13.N_DOCUM as V_TONNEL_13_N_DOCUM, V_TONNEL_13.PRIM as V_TONNEL_13_PRIM from V_TONNEL V_TONNEL_13 left outer join S_TYPZALOG V_TONNEL_C_TYPZALOG_S_TYPZALOG on (V_TONNEL_C_TYPZALOG_S_TYPZALOG.C_TYPZALOG = V_TONNEL_13.C_TYPZALOG) left outer join S_RNNM V_TONNEL_C_RNNM_S_RNNM on (V_TONNEL_C_RNNM_S_RNNM.C_RNNM = V_TONNEL_13.C_RNNM) left outer join S_SEISMRA V_TONNEL_C_SEISMRA_S_SEISMRA on (V_TONNEL_C_SEISMRA_S_SEISMRA.C_SEISMRA = V_TONNEL_13.C_SEISMRA) left outer join S_TYPPLAN V_TONNEL_C_TYPPLAN_S_TYPPLAN on (V_TONNEL_C_TYPPLAN_S_TYPPLAN.C_TYPPLAN = V_TONNEL_13.C_TYPPLAN) left outer join S_TYPUKL V_TONNEL_C_TYPUKL_S_TYPUKL on (V_TONNEL_C_TYPUKL_S_TYPUKL.C_TYPUKL = V_TONNEL_13.C_TYPUKL) left outer join S_YCH_POD V_TONNEL_C_YCH_PODN_S_YCH_POD on (V_TONNEL_C_YCH_PODN_S_YCH_POD.C_YCH_POD = V_TONNEL_13.C_YCH_PODN) left outer join S_TYPPORT V_TONNEL_C_TYPPORTN_S_TYPPORT on (V_TONNEL_C_TYPPORTN_S_TYPPORT.C_TYPPORT = V_TONNEL_13.C_TYPPORTN) left outer join S_MATIZD V_TONNEL_C_MATPORN_S_MATIZD on (V_TONNEL_C_MATPORN_S_MATIZD.C_MATIZD = V_TONNEL_13.C_MATPORN) left outer join S_YCH_POD V_TONNEL_C_YCH_PODK_S_YCH_POD on (V_TONNEL_C_YCH_PODK_S_YCH_POD.C_YCH_POD = V_TONNEL_13.C_YCH_PODK) left outer join S_TYPPORT V_TONNEL_C_TYPPORTK_S_TYPPORT on (V_TONNEL_C_TYPPORTK_S_TYPPORT.C_TYPPORT = V_TONNEL_13.C_TYPPORTK) left outer join S_MATIZD V_TONNEL_C_MATPORK_S_MATIZD on (V_TONNEL_C_MATPORK_S_MATIZD.C_MATIZD = V_TONNEL_13.C_MATPORK) where V_TONNEL_13.c_isso = {0}";

        /// <summary>
        /// Each constant names one alias from C01SQL; a name absent from the result makes the
        /// DataRow indexer throw ArgumentException.
        /// </summary>
        private const string colL_TON = @"V_TONNEL_13_L_TON";
        private const string colK_POL = @"V_TONNEL_13_K_POL";
        private const string colC_TYPZALOG_N_TYPZALOG = @"V_TONNEL_C_TYPZALOG_S_TYPZALOG_N_TYPZALOG";
        private const string colN_NK = @"V_TONNEL_13_N_NK";
        private const string colC_RNNM_N_RNNM = @"V_TONNEL_C_RNNM_S_RNNM_N_RNNM";
        private const string colNAGR_O = @"V_TONNEL_13_NAGR_O";
        private const string colC_SEISMRA_N_SEISMRA = @"V_TONNEL_C_SEISMRA_S_SEISMRA_N_SEISMRA";
        private const string colC_TYPPLAN_N_TYPPLAN = @"V_TONNEL_C_TYPPLAN_S_TYPPLAN_N_TYPPLAN";
        private const string colC_TYPUKL_N_TYPUKL = @"V_TONNEL_C_TYPUKL_S_TYPUKL_N_TYPUKL";
        private const string colC_YCH_PODN_N_YCH_POD = @"V_TONNEL_C_YCH_PODN_S_YCH_POD_N_YCH_POD";
        private const string colC_TYPPORTN_N_TYPPORT = @"V_TONNEL_C_TYPPORTN_S_TYPPORT_N_TYPPORT";
        private const string colC_MATPORN_N_MATIZD = @"V_TONNEL_C_MATPORN_S_MATIZD_N_MATIZD";
        private const string colC_YCH_PODK_N_YCH_POD = @"V_TONNEL_C_YCH_PODK_S_YCH_POD_N_YCH_POD";
        private const string colC_TYPPORTK_N_TYPPORT = @"V_TONNEL_C_TYPPORTK_S_TYPPORT_N_TYPPORT";
        private const string colC_MATPORK_N_MATIZD = @"V_TONNEL_C_MATPORK_S_MATIZD_N_MATIZD";
        private const string colN_TON_STVOL = @"V_TONNEL_13_N_TON_STVOL";
        private const string colN_DSH_TON = @"V_TONNEL_13_N_DSH_TON";
        private const string colN_VODOTV = @"V_TONNEL_13_N_VODOTV";
        private const string colN_SEISM = @"V_TONNEL_13_N_SEISM";
        private const string colN_SMOTR = @"V_TONNEL_13_N_SMOTR";
        private const string colN_COMMUN = @"V_TONNEL_13_N_COMMUN";
        private const string colN_YKR = @"V_TONNEL_13_N_YKR";
        private const string colN_S_UPCON = @"V_TONNEL_13_N_S_UPCON";
        private const string colN_S_SVET = @"V_TONNEL_13_N_S_SVET";
        private const string colN_S_ELSNAB = @"V_TONNEL_13_N_S_ELSNAB";
        private const string colN_S_FIRE = @"V_TONNEL_13_N_S_FIRE";
        private const string colN_S_VENT = @"V_TONNEL_13_N_S_VENT";
        private const string colN_S_AVT = @"V_TONNEL_13_N_S_AVT";
        private const string colN_DOCUM = @"V_TONNEL_13_N_DOCUM";
        private const string colPRIM = @"V_TONNEL_13_PRIM";

    }
}
