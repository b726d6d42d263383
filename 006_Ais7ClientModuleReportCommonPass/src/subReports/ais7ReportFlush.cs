/*
 * Lists the drainage systems of one structure for the passport. A query reads the structure's
 * I_VODOTV records with their type names, and each record becomes a FlushRow numbered in query
 * order. The base Execute then receives the filled ais7ReportDataSetPasport through rParams.Clone.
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
    /// Подотчет "Системы водоотвода (39)" для паспорта ТСП
    /// </summary>
    public class ais7ReportFlush : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportFlush";
        /// <summary>
        /// Исполнение отчета
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase db;
            db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Filtered on rParams.SingleIsso and ordered by N. The type name comes through a left
            // outer join, so records with no matching type remain, with DBNull there.
            DataTable tabFlush = db.ExecSQLReader(@"select I_VODOTV_39.N as I_VODOTV_39_N,I_VODOTV_C_VODOTV_S_VODOTV.N_VODOTV as I_VODOTV_C_VODOTV_S_VODOTV_N_VODOTV,I_VODOTV_39.VODOOTV as I_VODOTV_39_VODOOTV, I_VODOTV_39.C_ISSO as I_VODOTV_39_C_ISSO from I_VODOTV I_VODOTV_39 left outer join S_VODOTV I_VODOTV_C_VODOTV_S_VODOTV on (I_VODOTV_C_VODOTV_S_VODOTV.C_VODOTV = I_VODOTV_39.C_VODOTV)where I_VODOTV_39.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 1 ");
            ais7ReportDataSetPasport dsReports = new ais7ReportDataSetPasport();

            // The counter is local, so numbering restarts at 1 on each call. The label is the
            // row's position plus a dot, for example "2.", not the stored N.
            short i = 0;
            foreach (DataRow dr in tabFlush.Rows)
            {
                ais7ReportDataSetPasport.FlushRow newRow = dsReports.Flush.NewFlushRow();
                newRow.N = (++i).ToString() + ".";
                newRow.FType = Convert.ToString(dr["I_VODOTV_C_VODOTV_S_VODOTV_N_VODOTV"]);
                // The extra column is filled from VODOOTV rather than from a PRIM note; a DBNull
                // value becomes an empty string.
                newRow.FExtra = Convert.ToString(dr["I_VODOTV_39_VODOOTV"]);
                dsReports.Flush.Rows.Add(newRow);
            }
            return base.Execute(rParams.Clone(dsReports));
        }
    }
}
