/*
 * Builds the passport table of pedestrian sidewalks for one structure. A query reads the
 * structure's I_TON_TROT records and resolves the position and surface-material codes to names
 * through left joins. Each record is copied into the Pedestrian table of a new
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
    /// Подотчет "Характеризующая таблица планировки и благоустройства пешеходных тротуаров, входящих в территорию формирования комфортной городской среды (36)" для паспорта ТСП
    /// </summary>
    public class ais7ReportPedestrian : ais7ReportBase
    {
        protected override string myReportTypeName => "ais7XtraReportPedestrian";
        /// <summary>
        /// Исполнение отчета
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase db;
            db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Filtered on rParams.SingleIsso and ordered by the record number N. Position names
            // come from S_WHE through W_TROT and material names from S_MATIZD through C_MATTR; an
            // unmatched code gives DBNull.
            DataTable tabPedestrian = db.ExecSQLReader(@"select I_TON_TROT_36.N as I_TON_TROT_36_N,I_TON_TROT_W_TROT_S_WHE.N_WHE as I_TON_TROT_W_TROT_S_WHE_N_WHE,I_TON_TROT_36.L_TROT as I_TON_TROT_36_L_TROT,I_TON_TROT_36.B_TR as I_TON_TROT_36_B_TR,I_TON_TROT_C_MATTR_S_MATIZD.N_MATIZD as I_TON_TROT_C_MATTR_S_MATIZD_N_MATIZD,I_TON_TROT_36.PRIM as I_TON_TROT_36_PRIM,I_TON_TROT_36.C_ISSO as I_TON_TROT_36_C_ISSO from I_TON_TROT I_TON_TROT_36 left outer join S_WHE I_TON_TROT_W_TROT_S_WHE on (I_TON_TROT_W_TROT_S_WHE.C_WHE = I_TON_TROT_36.W_TROT)left outer join S_MATIZD I_TON_TROT_C_MATTR_S_MATIZD on (I_TON_TROT_C_MATTR_S_MATIZD.C_MATIZD = I_TON_TROT_36.C_MATTR)where I_TON_TROT_36.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 1 ");
            ais7ReportDataSetPasport dsReports = new ais7ReportDataSetPasport();


            foreach (DataRow dr in tabPedestrian.Rows)
            {
                ais7ReportDataSetPasport.PedestrianRow newRow = dsReports.Pedestrian.NewPedestrianRow();
                // Convert.ToInt16 throws when N is DBNull or outside the Int16 range.
                newRow.P01N = Convert.ToInt16(dr["I_TON_TROT_36_N"]);
                // A DBNull position name becomes an empty string through ToString.
                newRow.P02Pos = dr["I_TON_TROT_W_TROT_S_WHE_N_WHE"].ToString();
                // Length and width are assigned through the indexer so that a DBNull from the
                // query is stored unchanged.
                newRow["P03Length"] = dr["I_TON_TROT_36_L_TROT"];
                newRow["P04Width"] = dr["I_TON_TROT_36_B_TR"];
                // A missing material name or note prints as an empty cell, since DBNull.ToString()
                // returns an empty string.
                newRow.P05Mat = dr["I_TON_TROT_C_MATTR_S_MATIZD_N_MATIZD"].ToString();
                newRow.P06Extra = dr["I_TON_TROT_36_PRIM"].ToString();
                dsReports.Pedestrian.Rows.Add(newRow);
            }
            return base.Execute(rParams.Clone(dsReports));
        }
    }
}
