/*
 * Lists the general landscaping devices of one structure for the passport. A query reads the
 * structure's I_S_UPCON records with their type names, and each record becomes a GroundStuffRow
 * numbered in query order. The base Execute then receives the filled ais7ReportDataSetPasport
 * through rParams.Clone.
 */
using System;
using System.Data;
using AisDatabaseCore;
using AisIssoCore;
using AisModuleCore;
using AisSysUtils;
using DevExpress.Utils;
using DevExpress.XtraReports.UI;
using Ais7ReportCore;
using Ais7Utils;

namespace Ais7ClientModuleReportCommon.Passport.subReports
{
    /// <summary>
    /// Подотчет "Устройства общего благоустройства (47)" для паспорта ТСП
    /// </summary>
    public class ais7ReportGroundStuff : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportGroundStuff";

        /// <summary>
        /// Исполнение отчета
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase db;
            db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Filtered on rParams.SingleIsso and ordered by N. The type name comes through a left
            // outer join, so a record with no matching type remains, with DBNull in that column.
            DataTable tabGroundStuff = db.ExecSQLReader(@"select I_S_UPCON_47.N as I_S_UPCON_47_N,I_S_UPCON_C_S_UPCON_S_S_UPCON.N_S_UPCON as I_S_UPCON_C_S_UPCON_S_S_UPCON_N_S_UPCON,I_S_UPCON_47.PRIM as I_S_UPCON_47_PRIM,I_S_UPCON_47.C_ISSO as I_S_UPCON_47_C_ISSO from I_S_UPCON I_S_UPCON_47 left outer join S_S_UPCON I_S_UPCON_C_S_UPCON_S_S_UPCON on (I_S_UPCON_C_S_UPCON_S_S_UPCON.C_S_UPCON = I_S_UPCON_47.C_S_UPCON)where I_S_UPCON_47.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 1 ");
            ais7ReportDataSetPasport dsReports = new ais7ReportDataSetPasport();

            // The counter is local, so every call numbers from 1. Labels follow row position,
            // "1.", "2.", and so on, not the stored N.
            short i = 0;
            foreach (DataRow dr in tabGroundStuff.Rows)
            {
                ais7ReportDataSetPasport.GroundStuffRow newRow = dsReports.GroundStuff.NewGroundStuffRow();
                newRow.N = (++i).ToString() + ".";
                // Convert.ToString turns a DBNull type or note into an empty string.
                newRow.GSType = Convert.ToString(dr["I_S_UPCON_C_S_UPCON_S_S_UPCON_N_S_UPCON"]);
                newRow.GSExtra = Convert.ToString(dr["I_S_UPCON_47_PRIM"]);
                dsReports.GroundStuff.Rows.Add(newRow);
            }
            return base.Execute(rParams.Clone(dsReports));
        }
    }
}
