/*
 * Lists the utility lines carried by the structure. Every I_COMMUN record of rParams.SingleIsso,
 * sorted by N and with its type name joined from S_TYP_COM, becomes a Communications row. The base
 * Execute then builds the report from that dataset.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Ais7ReportCore;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using AisModuleCore;
using AisDatabaseCore;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportCommunications : ais7ReportBase
    {
        protected override string myReportTypeName { get { return "ais7XtraReportCommunications"; } }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase logic = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            DataTable passport = logic.ExecSQLReader(string.Format("select N, I_COMMUN_C_TYP_COM_S_TYP_COM.N_TYP_COM as I_COMMUN_C_TYP_COM_S_TYP_COM_N_TYP_COM,I_COMMUN_44.W_COM as I_COMMUN_44_W_COM,I_COMMUN_44.C_ISSO as I_COMMUN_44_C_ISSO from I_COMMUN I_COMMUN_44 left outer join S_TYP_COM I_COMMUN_C_TYP_COM_S_TYP_COM on (I_COMMUN_C_TYP_COM_S_TYP_COM.C_TYP_COM = I_COMMUN_44.C_TYP_COM)where I_COMMUN_44.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + " order by 1 "));

            ais7ReportDataSetPasport dataSet = new ais7ReportDataSetPasport();

            // The row label is a display string, not the stored N. The counter produces "1.",
            // "2.", "3." in query order, so gaps in the stored numbers never show.
            short i = 0;
            foreach (DataRow dr in passport.Rows)
            {
                var newRow = dataSet.Communications.NewCommunicationsRow();
                newRow.N = (++i).ToString() + ".";
                // A type code with no S_TYP_COM match yields DBNull, which Convert.ToString turns
                // into an empty string. The W_COM text is handled the same way.
                newRow.CommType = Convert.ToString(dr["I_COMMUN_C_TYP_COM_S_TYP_COM_N_TYP_COM"]);
                newRow.CommExtra = Convert.ToString(dr["I_COMMUN_44_W_COM"]);
                dataSet.Communications.Rows.Add(newRow);
            }
            return base.Execute(rParams.Clone(dataSet));
        }
    }
}
