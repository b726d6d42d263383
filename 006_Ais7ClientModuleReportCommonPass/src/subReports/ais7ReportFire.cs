/*
 * Lists the fire-fighting water supply systems of one structure for the passport. A query reads
 * the structure's I_S_FIRE records with their type names, and each record becomes a FireRow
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
    /// Подотчет "Системы противопожарного водоснабжения (50)" для паспорта ТСП
    /// </summary>
    public class ais7ReportFire : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportFire";
        /// <summary>
        /// Исполнение отчета
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase db;
            db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Filtered on rParams.SingleIsso and ordered by N. The type name comes through a left
            // outer join, so a record with no matching type remains, with DBNull in that column.
            DataTable tabFire = db.ExecSQLReader(@"select I_S_FIRE_50.N as I_S_FIRE_50_N,I_S_FIRE_C_S_FIRE_S_S_FIRE.N_S_FIRE as I_S_FIRE_C_S_FIRE_S_S_FIRE_N_S_FIRE,I_S_FIRE_50.PRIM as I_S_FIRE_50_PRIM,I_S_FIRE_50.C_ISSO as I_S_FIRE_50_C_ISSO from I_S_FIRE I_S_FIRE_50 left outer join S_S_FIRE I_S_FIRE_C_S_FIRE_S_S_FIRE on (I_S_FIRE_C_S_FIRE_S_S_FIRE.C_S_FIRE = I_S_FIRE_50.C_S_FIRE)where I_S_FIRE_50.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 1 ");
            ais7ReportDataSetPasport dsReports = new ais7ReportDataSetPasport();

            // The counter is local, so each call numbers from 1. Rows are labelled by position,
            // "1.", "2.", and so on, rather than by the stored N.
            short i = 0;
            foreach (DataRow dr in tabFire.Rows)
            {
                ais7ReportDataSetPasport.FireRow newRow = dsReports.Fire.NewFireRow();
                newRow.N = (++i).ToString() + ".";
                // Convert.ToString turns a DBNull type or note into an empty string.
                newRow.FType = Convert.ToString(dr["I_S_FIRE_C_S_FIRE_S_S_FIRE_N_S_FIRE"]);
                newRow.FExtra = Convert.ToString(dr["I_S_FIRE_50_PRIM"]);
                dsReports.Fire.Rows.Add(newRow);
            }
            return base.Execute(rParams.Clone(dsReports));
        }
    }
}
