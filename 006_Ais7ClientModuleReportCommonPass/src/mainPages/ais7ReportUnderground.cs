/*
 * Builds the underground-passage page of a passport report for one structure. Execute runs one
 * query over I_P_PER with two lookup joins and copies the first result row into a single
 * Underground row of a new ais7ReportDataSetPasport. It then creates ais7XtraReportUnderground,
 * stores it in rParams and passes a clone carrying the dataset to base.Execute. Column aliases are
 * written inline both in the query and in the row reads, so the two places must change together.
 */
using System.Linq;

namespace Ais7ClientModuleReportCommon.Passport.mainPages {
    public class ais7ReportUnderground : Ais7ReportCore.ais7ReportBase {
        protected override string myReportTypeName {
            get {
                return "ais7XtraReportUnderground";
            }
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(Ais7ReportCore.ais7ReportParams rParams) {
            var db = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            // The structure code is appended as text to the end of the where clause; the query has
            // no order by.
            var dt = db.ExecSQLReader(@"select I_P_PER_18.C_ISSO as I_P_PER_18_C_ISSO, I_P_PER_18.L_PER as I_P_PER_18_L_PER, I_P_PER_18.B_PER as I_P_PER_18_B_PER, I_P_PER_18.H_PER as I_P_PER_18_H_PER, I_P_PER_18.N_VXOD as I_P_PER_18_N_VXOD, I_P_PER_C_RNNM_S_RNNM.N_RNNM as I_P_PER_C_RNNM_S_RNNM_N_RNNM,I_P_PER_C_PG_S_PG.N_PG as I_P_PER_C_PG_S_PG_N_PG,I_P_PER_18.N_VODOTV as I_P_PER_18_N_VODOTV, I_P_PER_18.N_SMOTR as I_P_PER_18_N_SMOTR, I_P_PER_18.N_YKR as I_P_PER_18_N_YKR, I_P_PER_18.N_COMMUN as I_P_PER_18_N_COMMUN, I_P_PER_18.N_SEISM as I_P_PER_18_N_SEISM, I_P_PER_18.N_SVET as I_P_PER_18_N_SVET, I_P_PER_18.N_SELSNAB as I_P_PER_18_N_SELSNAB, I_P_PER_18.N_SVENT as I_P_PER_18_N_SVENT, I_P_PER_18.N_SFIRE as I_P_PER_18_N_SFIRE, I_P_PER_18.N_ESXOD as I_P_PER_18_N_ESXOD, I_P_PER_18.N_DOCUM as I_P_PER_18_N_DOCUM, I_P_PER_18.PRIM as I_P_PER_18_PRIM from I_P_PER I_P_PER_18 left outer join S_RNNM I_P_PER_C_RNNM_S_RNNM on (I_P_PER_C_RNNM_S_RNNM.C_RNNM = I_P_PER_18.C_RNNM) left outer join S_PG I_P_PER_C_PG_S_PG on(I_P_PER_C_PG_S_PG.C_PG = I_P_PER_18.C_PG) where I_P_PER_18.C_ISSO = " + rParams.SingleIsso.ToString());
            // The code expects at least one row: Rows[0] on an empty result throws
            // IndexOutOfRangeException, so no report is produced; when several rows match, only
            // the first is used.
            var row = dt.Rows[0];

            //create report dataset
            ais7ReportDataSetPasport ds = new ais7ReportDataSetPasport();
            
            //fill report dataset
            ais7ReportDataSetPasport.UndergroundRow r = ds.Underground.NewUndergroundRow();
            // Dimensions and entrance count are assigned as raw objects through the indexer, so a
            // NULL stays DBNull instead of reaching a typed setter.
            r["U1Length"] = row["I_P_PER_18_L_PER"];
            r["U2Width"] = row["I_P_PER_18_B_PER"];
            r["U3Height"] = row["I_P_PER_18_H_PER"];
            r["U4EnterNumber"] = row["I_P_PER_18_N_VXOD"];
            // Each flag goes through the base-class BooleanValue helper with the same literal
            // second argument as the other passport pages.
            r.U5HasFlush = BooleanValue(row["I_P_PER_18_N_VODOTV"], "есть");
            r.U6HasAntiSeysmic = BooleanValue(row["I_P_PER_18_N_SEISM"], "есть");
            r.U7HasOperating = BooleanValue(row["I_P_PER_18_N_SMOTR"], "есть");
            r.U8HasComm = BooleanValue(row["I_P_PER_18_N_COMMUN"], "есть");
            r.U9HasStrength = BooleanValue(row["I_P_PER_18_N_YKR"], "есть");
            r.U10HasLight = BooleanValue(row["I_P_PER_18_N_SVET"], "есть");
            r.U11HasBattery = BooleanValue(row["I_P_PER_18_N_SELSNAB"], "есть");
            r.U12HasFire = BooleanValue(row["I_P_PER_18_N_SFIRE"], "есть");
            r.U13HasVents = BooleanValue(row["I_P_PER_18_N_SVENT"], "есть");
            r.U14HasEscalator = BooleanValue(row["I_P_PER_18_N_ESXOD"], "есть");
            r.U15HasTechDocs = BooleanValue(row["I_P_PER_18_N_DOCUM"], "есть");
            r.U16Extra = row["I_P_PER_18_PRIM"].ToString();
            // Both load texts come from left outer joins on S_RNNM and S_PG, so an unmatched code
            // gives an empty string.
            r.U17ProjectLoad = row["I_P_PER_C_RNNM_S_RNNM_N_RNNM"].ToString();
            r.U18Load = row["I_P_PER_C_PG_S_PG_N_PG"].ToString();
            ds.Underground.AddUndergroundRow(r);

            //set report
            ais7XtraReportUnderground xtraReportUnderground = new ais7XtraReportUnderground();
            xtraReportUnderground.IssoInfo.Format = "Код сооружения: "+rParams.SingleIsso.ToString();
            
            //run report
            rParams[Ais7ReportCore.ais7ReportExParam.XtraReportObject] = xtraReportUnderground;
            // The report object was written into the caller's rParams just above, which changes
            // the caller's object before the clone carrying the dataset is made.
            Ais7ReportCore.ais7ReportParams newReportParams = rParams.Clone(ds);
            return base.Execute(newReportParams);
        }       
    }
}
