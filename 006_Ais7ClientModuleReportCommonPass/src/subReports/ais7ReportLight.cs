/*
 * Lists the lighting devices that give visual guidance at one structure, for the passport. A query
 * reads the structure's I_S_SVET records with their type names, and each record becomes a LightRow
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
    /// Подотчет "Осветительные приборы для создания зрительных ориентиров (48)" для паспорта ТСП
    /// </summary>
    public class ais7ReportLight : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportLight";

        /// <summary>
        /// Исполнение отчета
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase db;
            db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Filtered on rParams.SingleIsso and ordered by N. The type name comes through a left
            // outer join, so a record with no matching type remains, with DBNull in that column.
            DataTable tabLight = db.ExecSQLReader(@"select I_S_SVET_48.N as I_S_SVET_48_N,I_S_SVET_C_S_SVET_S_S_SVET.N_S_SVET as I_S_SVET_C_S_SVET_S_S_SVET_N_S_SVET,I_S_SVET_48.PRIM as I_S_SVET_48_PRIM,I_S_SVET_48.C_ISSO as I_S_SVET_48_C_ISSO from I_S_SVET I_S_SVET_48 left outer join S_S_SVET I_S_SVET_C_S_SVET_S_S_SVET on (I_S_SVET_C_S_SVET_S_S_SVET.C_S_SVET = I_S_SVET_48.C_S_SVET)where I_S_SVET_48.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 1 ");
            ais7ReportDataSetPasport dsReports = new ais7ReportDataSetPasport();

            // The counter is local, so numbering starts at 1 on each call. A row is labelled by
            // its position, for example "4." for the fourth row, not by the stored N.
            short i = 0;
            foreach (DataRow dr in tabLight.Rows)
            {
                ais7ReportDataSetPasport.LightRow newRow = dsReports.Light.NewLightRow();
                newRow.N = (++i).ToString() + ".";
                // Convert.ToString turns a DBNull type or note into an empty string.
                newRow.LType = Convert.ToString(dr["I_S_SVET_C_S_SVET_S_S_SVET_N_S_SVET"]);
                newRow.LExtra = Convert.ToString(dr["I_S_SVET_48_PRIM"]);
                dsReports.Light.Rows.Add(newRow);
            }
            return base.Execute(rParams.Clone(dsReports));
        }
    }
}
