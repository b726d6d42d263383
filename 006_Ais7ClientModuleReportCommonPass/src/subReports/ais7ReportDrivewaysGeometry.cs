/*
 * Builds the passport table of driveways and their geometry at the underground-parking entrance
 * for one structure. One query reads the structure's I_PROEZD_TO sections with their position
 * names. Each row becomes a DrivewayGeometryRow holding the section number, its length and widths,
 * a pedestrian-path flag and a note. The filled ais7ReportDataSetPasport goes to the base Execute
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
    /// Подотчет "Характеризующая таблица проездов и геометрических параметров автомобильной дороги при въезде/выезде на подземный паркинг (8)" для паспорта ТСП
    /// </summary>
    public class ais7ReportDrivewaysGeometry : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportDrivewaysGeometry";
        /// <summary>
        /// Исполнение отчета
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase db;
            db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Sorted by position name, then by section number, for the structure in
            // rParams.SingleIsso. The position name comes from s_whe through a left join on
            // w_proezd, so it is DBNull when no entry matches.
            DataTable tabDrivewaysGeometry = db.ExecSQLReader(@"select N_WHE, I_PROEZD_TO_21.N_YCH_PROEZD as I_PROEZD_TO_21_N_YCH_PROEZD,I_PROEZD_TO_21.L_PROEZD as I_PROEZD_TO_21_L_PROEZD,I_PROEZD_TO_21.B_PROEZD as I_PROEZD_TO_21_B_PROEZD,I_PROEZD_TO_21.B_LPB as I_PROEZD_TO_21_B_LPB,I_PROEZD_TO_21.B_RPB as I_PROEZD_TO_21_B_RPB,I_PROEZD_TO_21.Y_TROT as I_PROEZD_TO_21_Y_TROT,I_PROEZD_TO_21.PRIM as I_PROEZD_TO_21_PRIM,I_PROEZD_TO_C_ISSO_I_PROEZD.W_PROEZD as I_PROEZD_TO_C_ISSO_I_PROEZD_W_PROEZD from I_PROEZD_TO I_PROEZD_TO_21 left outer join s_whe on s_whe.c_whe = w_proezd left outer join I_PROEZD I_PROEZD_TO_C_ISSO_I_PROEZD on (I_PROEZD_TO_C_ISSO_I_PROEZD.C_ISSO = I_PROEZD_TO_21.C_ISSO)where I_PROEZD_TO_21.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 1,2 ");
            ais7ReportDataSetPasport dsReports = new ais7ReportDataSetPasport();


            foreach (DataRow dr in tabDrivewaysGeometry.Rows)
            {
                ais7ReportDataSetPasport.DrivewayGeometryRow newRow = dsReports.DrivewayGeometry.NewDrivewayGeometryRow();
                // An unmatched position arrives as DBNull, which ToString turns into an empty
                // cell.
                newRow.DG01Pos = dr["N_WHE"].ToString();

                // Convert.ToInt16 throws when the section number is DBNull or does not fit in
                // Int16.
                newRow.DG02N = Convert.ToInt16(dr["I_PROEZD_TO_21_N_YCH_PROEZD"]);
                // The length and three widths are assigned through the indexer so that DBNull
                // values are kept as they are.
                newRow["DG03Length"] = dr["I_PROEZD_TO_21_L_PROEZD"];
                newRow["DG04Width"] = dr["I_PROEZD_TO_21_B_PROEZD"];
                newRow["DG05LeftWidth"] = dr["I_PROEZD_TO_21_B_LPB"];
                newRow["DG06RightWidth"] = dr["I_PROEZD_TO_21_B_RPB"];
                // The flag is computed by the base helper BooleanValue from the raw Y_TROT value
                // and the text "есть"; how the two are mapped is decided in that helper.
                newRow.DG07HasPedestrian = BooleanValue(dr["I_PROEZD_TO_21_Y_TROT"], "есть");
                // A DBNull note becomes an empty string.
                newRow.DG08Extra = dr["I_PROEZD_TO_21_PRIM"].ToString();

                dsReports.DrivewayGeometry.Rows.Add(newRow);
            }
            return base.Execute(rParams.Clone(dsReports));
        }
    }
}
