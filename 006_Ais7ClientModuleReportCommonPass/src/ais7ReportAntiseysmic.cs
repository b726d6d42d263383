/*
 * Builds the antiseismic-measures section of a passport report for one structure. A single query
 * joins the I_SEISM rows of the structure given by rParams.SingleIsso to the S_SEISM lookup. Each
 * result row becomes a numbered Antiseysmic row of a fresh typed dataset. The base class's Execute
 * then receives that dataset through rParams.Clone(ds).
 */
using Ais7ReportCore;
using System;
using System.Data;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportAntiseysmic : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportAntiseysmic";

        public override XtraReport Execute(ais7ReportParams rParams)
        {
            AisDatabaseCore.IaisDatabase database = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            // The left join keeps entries whose code has no lookup match; their type name arrives
            // as DBNull, which Convert.ToString turns into an empty string. Order by 1 sorts by
            // that name.
            DataTable dt = database.ExecSQLReader(string.Format("select I_SEISM_C_SEISM_S_SEISM.N_SEISM as I_SEISM_C_SEISM_S_SEISM_N_SEISM,I_SEISM_42.W_SEISM as I_SEISM_42_W_SEISM,I_SEISM_42.C_ISSO as I_SEISM_42_C_ISSO from   I_SEISM I_SEISM_42 left outer join S_SEISM I_SEISM_C_SEISM_S_SEISM on (I_SEISM_C_SEISM_S_SEISM.C_SEISM = I_SEISM_42.C_SEISM)" +
                                                                "where I_SEISM_42.C_ISSO = " + Convert.ToString(rParams.SingleIsso) +
                                                                " order by 1 "));
            ais7ReportDataSetPasport ds = new ais7ReportDataSetPasport();
            short n = 0;
            foreach (DataRow r in dt.Rows)
            {
                ais7ReportDataSetPasport.AntiseysmicRow row = ds.Antiseysmic.NewAntiseysmicRow();
                // Pre-increment numbers the rows from one in sorted order: the first row gets
                // "1.", the second "2.".
                row.N = (++n).ToString() + ".";                          
                row.AType = Convert.ToString(r["I_SEISM_C_SEISM_S_SEISM_N_SEISM"]);  
                row.AExtra = Convert.ToString(r["I_SEISM_42_W_SEISM"]);
                ds.Antiseysmic.Rows.Add(row);
            }

            return base.Execute(rParams.Clone(ds));
        }
        
    }

}
