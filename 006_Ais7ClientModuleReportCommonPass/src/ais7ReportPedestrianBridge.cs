/*
 * Builds the data for a pedestrian bridge's passport sheet from one structure's database record.
 * Execute reads the bridge row for rParams.SingleIsso, joined with the load-class and condition
 * lookups, and copies each field into a single PedestrianBridge row of a new
 * ais7ReportDataSetPasport. It then creates the matching XtraReport layout, stores it in the
 * parameters, and hands a clone of the parameters carrying the dataset to the base Execute. The
 * layout must be stored before base.Execute is called, because it travels only through that
 * parameter entry.
 */
using System;
using System.Data;
using AisModuleCore;
using AisDatabaseCore;
using Ais7ReportCore;
using Ais7ClientModuleReportCommon.Passport.mainPages;

namespace Ais7ClientModuleReportCommon.Passport
{
    /// <summary>
    /// Formirovanie othetna vedomosti dlya pehehodnih most
    /// </summary>
    public class ais7ReportPedestrianBridge : ais7ReportBase
    {
        /// <summary>
        /// myReportTypeName property
        /// </summary>
        protected override string myReportTypeName
        {
            get
            {
                // Matches the ais7XtraReportPedestrianBridge class that Execute instantiates, so
                // the two must be renamed together.
                return "ais7XtraReportPedestrianBridge";
            }
        }
        /// <summary>
        /// Execute report data formation
        /// </summary>
        /// <param name="rParams">ais7ReportParams class</param>
        /// <returns>XtraReport report</returns>
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase db;
            DataTable t_passp;
            ais7ReportDataSetPasport ds_PropPasp;

            db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            {
                // The structure code is put straight into the SQL text, and left outer joins keep
                // the bridge row even when its load class or condition code has no lookup entry.
                // The lookup columns then come back as DBNull.
                t_passp = db.ExecSQLReader($@"select I_PE_M_19.CXEMA as I_PE_M_19_CXEMA,I_PE_M_19.L_PM as I_PE_M_19_L_PM,I_PE_M_19.H_PEM as I_PE_M_19_H_PEM,I_PE_M_19.YGOL as I_PE_M_19_YGOL,I_PE_M_19.YGABH as I_PE_M_19_YGABH,I_PE_M_19.GABH as I_PE_M_19_GABH,I_PE_M_C_RNNM_S_RNNM.N_RNNM as I_PE_M_C_RNNM_S_RNNM_N_RNNM,I_PE_M_19.N_SXOD as I_PE_M_19_N_SXOD,I_PE_M_19.N_VODOTV as I_PE_M_19_N_VODOTV,I_PE_M_19.N_REG_S as I_PE_M_19_N_REG_S,I_PE_M_19.N_SMOTR as I_PE_M_19_N_SMOTR,I_PE_M_19.N_YKR as I_PE_M_19_N_YKR,I_PE_M_19.N_COMMUN as I_PE_M_19_N_COMMUN,I_PE_M_19.N_SEISM as I_PE_M_19_N_SEISM,I_PE_M_19.N_SVET as I_PE_M_19_N_SVET,I_PE_M_19.N_SVENT as I_PE_M_19_N_SVENT,I_PE_M_19.N_SFIRE as I_PE_M_19_N_SFIRE,I_PE_M_19.PRIM as I_PE_M_19_PRIM,I_PE_M_19.N_DOCUM as I_PE_M_19_N_DOCUM, I_PE_M_19.C_ISSO as I_PE_M_19_C_ISSO, N_PG from I_PE_M I_PE_M_19 left outer join S_RNNM I_PE_M_C_RNNM_S_RNNM on (I_PE_M_C_RNNM_S_RNNM.C_RNNM = I_PE_M_19.C_RNNM)left outer join S_PG on (S_PG.C_PG = I_PE_M_19.C_PG)where I_PE_M_19.C_ISSO = {Convert.ToString(rParams.SingleIsso)}");

                ds_PropPasp = new ais7ReportDataSetPasport();


                // Only the first row is used. If no bridge record exists for the code, the
                // sheet is left empty.
                if (t_passp.Rows.Count > 0)
                {
                DataRow row = t_passp.Rows[0];
                ais7ReportDataSetPasport.PedestrianBridgeRow r = ds_PropPasp.PedestrianBridge.NewPedestrianBridgeRow();

                // Convert.ToString turns DBNull into an empty string, so text fields never hold
                // null.
                r.PB1WideScheme = Convert.ToString(row["I_PE_M_19_CXEMA"]);
                // Numeric columns go through the untyped indexer so that a DBNull value from the
                // database is stored as is, instead of being converted.
                r["PB2FullLength"] = row["I_PE_M_19_L_PM"];
                r["PB3UnderBridge"] = row["I_PE_M_19_H_PEM"];
                r.PB4Cos = Convert.ToString(row["I_PE_M_19_YGOL"]);
                // Every equipment flag passes through BooleanValue with the same marker text
                // "есть", so all of these fields share one rule.
                r.PB6HasLimit = BooleanValue(row["I_PE_M_19_YGABH"], "есть");
                r["PB7Limit"] = row["I_PE_M_19_GABH"];
                r.PB8Load = Convert.ToString(row["I_PE_M_C_RNNM_S_RNNM_N_RNNM"]);
                r["PB9TechCond"] = row["N_PG"];
                r.PB10Stairs = BooleanValue(row["I_PE_M_19_N_SXOD"], "есть");
                r.PB11Flush = BooleanValue(row["I_PE_M_19_N_VODOTV"], "есть");
                r.PB12RegConstr = BooleanValue(row["I_PE_M_19_N_REG_S"], "есть");
                r.PB13Oper = BooleanValue(row["I_PE_M_19_N_SMOTR"], "есть");
                r.PB14Strength = BooleanValue(row["I_PE_M_19_N_YKR"], "есть");
                r.PB15Communications = BooleanValue(row["I_PE_M_19_N_COMMUN"], "есть");
                r.PB16Antiseysmic = BooleanValue(row["I_PE_M_19_N_SEISM"], "есть");
                r.PB17Light = BooleanValue(row["I_PE_M_19_N_SVET"], "есть");
                r.PB18Vents = BooleanValue(row["I_PE_M_19_N_SVENT"], "есть");
                r.PB19Fire = BooleanValue(row["I_PE_M_19_N_SFIRE"], "есть");
                r.PB20Extra = Convert.ToString(row["I_PE_M_19_PRIM"]);
                r.PB19Docs = BooleanValue(row["I_PE_M_19_N_DOCUM"], "есть");

                ds_PropPasp.PedestrianBridge.Rows.Add(r);
                }
            }

            ais7XtraReportPedestrianBridge xtraReport = new ais7XtraReportPedestrianBridge();
            // The sheet header shows the structure code as fixed text built from the same
            // SingleIsso value used in the query.
            xtraReport.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();

            rParams[ais7ReportExParam.EXR_REPORT_NO_SINGLE_SHEET] = xtraReport;


            // The dataset reaches the base class only through this clone. rParams itself still
            // holds the layout under the parameter key.
            return base.Execute(rParams.Clone(ds_PropPasp));
        }
    }
}
