/*
 * Builds the passport table of longitudinal and cross slopes at the underground-parking entrance
 * for one structure. One query reads the structure's I_TON_YKL records together with the
 * cross-slope type name. The loop copies each record into the DrivewaySlope table of a new
 * ais7ReportDataSetPasport, and the base Execute then receives the dataset through rParams.Clone.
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
    /// Подотчет "Характеризующая таблица уклонов, продольных (в створе проезжей части) участков автомобильных дорог при въезде/выезде из подземного паркинга (9)" для паспорта ТСП
    /// </summary>
    public class ais7ReportDrivewaySlope : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportDrivewaySlope";
        /// <summary>
        /// Исполнение отчета
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase db;
            db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Filtered on rParams.SingleIsso and ordered by the record number N, the first select
            // column. The type name comes through a left outer join, so an unknown C_POPTYPYKL
            // gives DBNull.
            DataTable tabDrivewaySlope = db.ExecSQLReader(@"select I_TON_YKL_35.N as I_TON_YKL_35_N,I_TON_YKL_35.L_PRTYPYKL as I_TON_YKL_35_L_PRTYPYKL,I_TON_YKL_35.PRYKL as I_TON_YKL_35_PRYKL,I_TON_YKL_35.PRYKL_MAX as I_TON_YKL_35_PRYKL_MAX,I_TON_YKL_C_POPTYPYKL_S_TYPYKL.N_TYPYKL as I_TON_YKL_C_POPTYPYKL_S_TYPYKL_N_TYPYKL,I_TON_YKL_35.POPYKL as I_TON_YKL_35_POPYKL,I_TON_YKL_35.PRIM as I_TON_YKL_35_PRIM,I_TON_YKL_35.C_ISSO as I_TON_YKL_35_C_ISSO from I_TON_YKL I_TON_YKL_35 left outer join S_TYPYKL I_TON_YKL_C_POPTYPYKL_S_TYPYKL on (I_TON_YKL_C_POPTYPYKL_S_TYPYKL.C_TYPYKL = I_TON_YKL_35.C_POPTYPYKL)where I_TON_YKL_35.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 1 ");
            ais7ReportDataSetPasport dsReports = new ais7ReportDataSetPasport();


            foreach (DataRow dr in tabDrivewaySlope.Rows)
            {
                ais7ReportDataSetPasport.DrivewaySlopeRow newRow = dsReports.DrivewaySlope.NewDrivewaySlopeRow();
                // Convert.ToInt16 throws on a DBNull N or on an N outside the Int16 range.
                newRow.DS01N = Convert.ToInt16(dr["I_TON_YKL_35_N"]);
                // The length and slope values go through the indexer so that a DBNull is stored
                // unchanged, not forced through a typed numeric property.
                newRow["DS02Length"] = dr["I_TON_YKL_35_L_PRTYPYKL"];
                newRow["DS03MainSlope"] = dr["I_TON_YKL_35_PRYKL"];
                newRow["DS04MaxSlope"] = dr["I_TON_YKL_35_PRYKL_MAX"];
                // DBNull.ToString() yields an empty string, so a missing type name or note prints
                // as a blank cell.
                newRow.DS05SlopeType = dr["I_TON_YKL_C_POPTYPYKL_S_TYPYKL_N_TYPYKL"].ToString();
                newRow["DS06CrossSlope"] = dr["I_TON_YKL_35_POPYKL"];
                newRow.DS07Extra = dr["I_TON_YKL_35_PRIM"].ToString();
                dsReports.DrivewaySlope.Rows.Add(newRow);
            }
            return base.Execute(rParams.Clone(dsReports));
        }
    }
}
