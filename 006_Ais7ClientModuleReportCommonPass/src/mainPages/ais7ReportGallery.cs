/*
 * Fills the gallery section of a structure passport. It reads the V_GAL record of the structure
 * rParams.SingleIsso, with lookup names from left joins, and copies it into a single Tunnel row of
 * a new passport data set. That data set goes to the base report run, together with an
 * ais7XtraReportGallery layout stored in rParams.
 */
using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;

namespace Ais7ClientModuleReportCommon.Passport.mainPages
{
    public class ais7ReportGallery : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportGallery"; }
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {

            IaisDatabase aisDatabase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // S_YCH_POD is joined twice under two aliases, once on C_YCH_PODN and once on
            // C_YCH_PODK, so the entry and exit portal names come from the same lookup table. Only
            // the first result row is read; if the structure has no V_GAL record, Rows[0] throws
            // instead of giving an empty report.
            var dr = aisDatabase.ExecSQLReader(
                string.Format(
                                "select V_GAL_17.C_ISSO as V_GAL_17_C_ISSO, V_GAL_17.L_GAL as V_GAL_17_L_GAL, V_GAL_17.K_POL as V_GAL_17_K_POL, V_GAL_17.N_NK as V_GAL_17_N_NK, " +
                                "V_GAL_C_RNNM_S_RNNM.N_RNNM as V_GAL_C_RNNM_S_RNNM_N_RNNM, V_GAL_17.NAGR_O as V_GAL_17_NAGR_O, V_GAL_C_TYPPLAN_S_TYPPLAN.N_TYPPLAN as V_GAL_C_TYPPLAN_S_TYPPLAN_N_TYPPLAN, " +
                                "V_GAL_C_TYPUKL_S_TYPUKL.N_TYPUKL as V_GAL_C_TYPUKL_S_TYPUKL_N_TYPUKL, V_GAL_C_YCH_PODN_S_YCH_POD.N_YCH_POD as V_GAL_C_YCH_PODN_S_YCH_POD_N_YCH_POD, " +
                                "V_GAL_C_YCH_PODK_S_YCH_POD.N_YCH_POD as V_GAL_C_YCH_PODK_S_YCH_POD_N_YCH_POD, V_GAL_17.N_VODOTV as V_GAL_17_N_VODOTV, V_GAL_17.N_SEISM as V_GAL_17_N_SEISM, V_GAL_17.N_SMOTR as V_GAL_17_N_SMOTR, " +
                                "V_GAL_17.N_COMMUN as V_GAL_17_N_COMMUN, V_GAL_17.N_YKR as V_GAL_17_N_YKR, V_GAL_17.N_SVET as V_GAL_17_N_SVET, V_GAL_17.N_SELSNAB as V_GAL_17_N_SELSNAB, V_GAL_17.N_S_AVT as V_GAL_17_N_S_AVT, " +
                                "V_GAL_17.N_SFIRE as V_GAL_17_N_SFIRE, V_GAL_17.N_DOCUM as V_GAL_17_N_DOCUM, V_GAL_17.PRIM as V_GAL_17_PRIM from V_GAL V_GAL_17 " +
                                " left outer join S_RNNM V_GAL_C_RNNM_S_RNNM on (V_GAL_C_RNNM_S_RNNM.C_RNNM = V_GAL_17.C_RNNM)" +
                                " left outer join S_TYPPLAN V_GAL_C_TYPPLAN_S_TYPPLAN on (V_GAL_C_TYPPLAN_S_TYPPLAN.C_TYPPLAN = V_GAL_17.C_TYPPLAN)" +
                                " left outer join S_TYPUKL V_GAL_C_TYPUKL_S_TYPUKL on (V_GAL_C_TYPUKL_S_TYPUKL.C_TYPUKL = V_GAL_17.C_TYPUKL)" +
                                " left outer join S_YCH_POD V_GAL_C_YCH_PODN_S_YCH_POD on (V_GAL_C_YCH_PODN_S_YCH_POD.C_YCH_POD = V_GAL_17.C_YCH_PODN)" +
                                " left outer join S_YCH_POD V_GAL_C_YCH_PODK_S_YCH_POD on (V_GAL_C_YCH_PODK_S_YCH_POD.C_YCH_POD = V_GAL_17.C_YCH_PODK) where V_GAL_17.c_isso = " +
                                System.Convert.ToString(rParams.SingleIsso)))
                .Rows[0];

            ais7ReportDataSetPasport c = new ais7ReportDataSetPasport();
            var newRow = c.Tunnel.NewTunnelRow();

            // Length and number of ways go through the untyped indexer, so a DBNull from the query
            // is stored as DBNull instead of passing a typed setter.
            newRow["T01GalleryLength"] = dr["V_GAL_17_L_GAL"];
            newRow["T02Nways"] = dr["V_GAL_17_K_POL"];
            // Each presence flag is passed, with its raw value and the label "есть", to the base
            // BooleanValue helper. Lookup names use ToString, which gives an empty string for a
            // DBNull from an unmatched join.
            newRow.THasConstr = BooleanValue(dr["V_GAL_17_N_NK"], "есть");
            newRow.T03ProjLoad = dr["V_GAL_C_RNNM_S_RNNM_N_RNNM"].ToString();
            newRow.TAcceptedLoad = dr["V_GAL_17_NAGR_O"].ToString();
            newRow.T04PlanPos = dr["V_GAL_C_TYPPLAN_S_TYPPLAN_N_TYPPLAN"].ToString();
            newRow.T05ProfilePos = dr["V_GAL_C_TYPUKL_S_TYPUKL_N_TYPUKL"].ToString();
            newRow.T06TenterPortal = dr["V_GAL_C_YCH_PODN_S_YCH_POD_N_YCH_POD"].ToString();
            newRow.T07TExitPortal = dr["V_GAL_C_YCH_PODK_S_YCH_POD_N_YCH_POD"].ToString();
            newRow.T10HasFlush = BooleanValue(dr["V_GAL_17_N_VODOTV"], "есть");
            newRow.T11HasAntiseysmic = BooleanValue(dr["V_GAL_17_N_SEISM"], "есть");
            newRow.T12HasOperating = BooleanValue(dr["V_GAL_17_N_SMOTR"], "есть");
            newRow.T13HasComm = BooleanValue(dr["V_GAL_17_N_COMMUN"], "есть");
            newRow.T14HasStrength = BooleanValue(dr["V_GAL_17_N_YKR"], "есть");
            newRow.T16HasLight = BooleanValue(dr["V_GAL_17_N_SVET"], "есть");
            newRow.T17HasElectr = BooleanValue(dr["V_GAL_17_N_SELSNAB"], "есть");
            newRow.T18HasFire = BooleanValue(dr["V_GAL_17_N_SFIRE"], "есть");
            // Assignment order does not follow the query: N_S_AVT feeds T20HasAuto, while N_SFIRE
            // feeds T18HasFire.
            newRow.T20HasAuto = BooleanValue(dr["V_GAL_17_N_S_AVT"], "есть");
            newRow.T21HasDocs = BooleanValue(dr["V_GAL_17_N_DOCUM"], "есть");
            newRow.T22Extra = dr["V_GAL_17_PRIM"].ToString();

            // Exactly one row is added, so the gallery section shows a single record.
            c.Tunnel.Rows.Add(newRow);

            var xtraReportGallery = new ais7XtraReportGallery();
            xtraReportGallery.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();

            // The layout is put in rParams before base.Execute runs on the clone holding data set
            // c.
            rParams[ais7ReportExParam.XtraReportIsso] = xtraReportGallery;

            return base.Execute(rParams.Clone(c));
        }
    }
}
