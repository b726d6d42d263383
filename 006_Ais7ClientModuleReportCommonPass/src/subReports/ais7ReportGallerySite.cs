/*
 * Builds the passport table of gallery sections for one structure. A query reads the structure's
 * I_YCH_GAL records and resolves three material codes and one insulation-type code to names
 * through left joins. Each record is copied into the GallerySite table of a new
 * ais7ReportDataSetPasport, and the base Execute receives the dataset through rParams.Clone.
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
    /// Подотчет "Участки галереи" для паспорта ТСП
    /// </summary>
    public class ais7ReportGallerySite : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportGallerySite";
        /// <summary>
        /// Исполнение отчета
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase db;
            db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // S_MATIZD is joined three times under separate aliases, for C_MATSTEN1, C_MATSTEN2
            // and C_MATPER, so each material name gets its own column. Rows are filtered on
            // rParams.SingleIsso and ordered by the second select column, GOD_P, so sections
            // appear by year rather than by N.
            DataTable tabGallerySite = db.ExecSQLReader(@"select I_YCH_GAL_16.N as I_YCH_GAL_16_N,I_YCH_GAL_16.GOD_P as I_YCH_GAL_16_GOD_P,I_YCH_GAL_16.L_YCH_GAL as I_YCH_GAL_16_L_YCH_GAL,I_YCH_GAL_16.H_OTVT as I_YCH_GAL_16_H_OTVT,I_YCH_GAL_16.B_OTVT as I_YCH_GAL_16_B_OTVT,I_YCH_GAL_C_MATSTEN1_S_MATIZD.N_MATIZD as I_YCH_GAL_C_MATSTEN1_S_MATIZD_N_MATIZD,I_YCH_GAL_C_MATSTEN2_S_MATIZD.N_MATIZD as I_YCH_GAL_C_MATSTEN2_S_MATIZD_N_MATIZD,I_YCH_GAL_C_MATPER_S_MATIZD.N_MATIZD as I_YCH_GAL_C_MATPER_S_MATIZD_N_MATIZD,I_YCH_GAL_C_TYPIZOL_S_TYPIZOL.N_TYPIZOL as I_YCH_GAL_C_TYPIZOL_S_TYPIZOL_N_TYPIZOL,I_YCH_GAL_16.MATIZOL as I_YCH_GAL_16_MATIZOL,I_YCH_GAL_16.PRIM as I_YCH_GAL_16_PRIM from I_YCH_GAL I_YCH_GAL_16 left outer join S_MATIZD I_YCH_GAL_C_MATSTEN1_S_MATIZD on (I_YCH_GAL_C_MATSTEN1_S_MATIZD.C_MATIZD = I_YCH_GAL_16.C_MATSTEN1)left outer join S_MATIZD I_YCH_GAL_C_MATSTEN2_S_MATIZD on (I_YCH_GAL_C_MATSTEN2_S_MATIZD.C_MATIZD = I_YCH_GAL_16.C_MATSTEN2)left outer join S_MATIZD I_YCH_GAL_C_MATPER_S_MATIZD on (I_YCH_GAL_C_MATPER_S_MATIZD.C_MATIZD = I_YCH_GAL_16.C_MATPER)left outer join S_TYPIZOL I_YCH_GAL_C_TYPIZOL_S_TYPIZOL on (I_YCH_GAL_C_TYPIZOL_S_TYPIZOL.C_TYPIZOL = I_YCH_GAL_16.C_TYPIZOL)where C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 2 ");
            ais7ReportDataSetPasport dsReports = new ais7ReportDataSetPasport();


            foreach (DataRow dr in tabGallerySite.Rows)
            {
                ais7ReportDataSetPasport.GallerySiteRow newRow = dsReports.GallerySite.NewGallerySiteRow();
                // Convert.ToInt16 throws when N is DBNull or outside the Int16 range.
                newRow.GS01N = Convert.ToInt16(dr["I_YCH_GAL_16_N"]);
                // The year and the three size values go through the indexer so that a DBNull is
                // stored unchanged.
                newRow["GS02Year"] = dr["I_YCH_GAL_16_GOD_P"];
                newRow["GS03Length"] = dr["I_YCH_GAL_16_L_YCH_GAL"];
                newRow["GS04Height"] = dr["I_YCH_GAL_16_H_OTVT"];
                newRow["GS05Width"] = dr["I_YCH_GAL_16_B_OTVT"];
                // Each name comes from a left join, so an unmatched code is DBNull, which ToString
                // turns into an empty cell; the same applies to the insulation fields and the
                // note.
                newRow.GS06MatSlope = dr["I_YCH_GAL_C_MATSTEN1_S_MATIZD_N_MATIZD"].ToString();
                newRow.GS07MatFence = dr["I_YCH_GAL_C_MATSTEN2_S_MATIZD_N_MATIZD"].ToString();
                newRow.GS08MatOverlap = dr["I_YCH_GAL_C_MATPER_S_MATIZD_N_MATIZD"].ToString();
                newRow.GS09HydroType = dr["I_YCH_GAL_C_TYPIZOL_S_TYPIZOL_N_TYPIZOL"].ToString();
                newRow.GS10HydroMat = dr["I_YCH_GAL_16_MATIZOL"].ToString();
                newRow.GS11Extra = dr["I_YCH_GAL_16_PRIM"].ToString();
                dsReports.GallerySite.Rows.Add(newRow);
            }
            return base.Execute(rParams.Clone(dsReports));
        }
    }
}
