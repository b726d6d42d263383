/*
 * Lists the Driveways of one structure. Execute selects every I_PROEZD record with C_ISSO equal to
 * rParams.SingleIsso and resolves its placement, direction and speed names through three left
 * joins. It writes one numbered row per record into a new passport dataset, which reaches
 * ais7ReportBase.Execute inside a clone of the parameters.
 */
using System;
using System.Linq;

#region AIS UsingList

using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;
#endregion

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportDriveways : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportDriveways";
            }
        }

        /// <summary>
        /// Выполнить печать
        /// </summary>
        /// <param name="rParams"></param>
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase _db = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // W_PROEZD is selected first, so order by 1 sorts driveways by placement code and the
            // sequence numbers follow that order. s_whe is matched by W_PROEZD for the placement
            // name, and S_WHE_SPEED by W_SPEED for the speed text.
            System.Data.DataTable _rdr = _db.ExecSQLReader(string.Format("select I_PROEZD_21.W_PROEZD, s_whe.N_WHE as s_whe_N_WHE, S_WHE_SPEED.N_WHE as S_WHE_SPEED_N_WHE, I_PROEZD_21.W_PROEZD as I_PROEZD_21_W_PROEZD,"
                                                          + "I_PROEZD_C_NAPRAV_S_NAPRAV.N_NAPRAV as I_PROEZD_C_NAPRAV_S_NAPRAV_N_NAPRAV,I_PROEZD_21.INT_SYT as I_PROEZD_21_INT_SYT,I_PROEZD_21.INT_CH as I_PROEZD_21_INT_CH,"
                                                          + "I_PROEZD_21.PRIM as I_PROEZD_21_PRIM,I_PROEZD_21.C_ISSO as I_PROEZD_21_C_ISSO from I_PROEZD I_PROEZD_21"
                                                          + " left outer join S_NAPRAV I_PROEZD_C_NAPRAV_S_NAPRAV on (I_PROEZD_C_NAPRAV_S_NAPRAV.C_NAPRAV = I_PROEZD_21.C_NAPRAV)"
                                                          + " left outer join s_whe on (s_whe.c_whe = I_PROEZD_21.w_proezd)"
                                                          + " left outer join S_WHE_SPEED on (I_PROEZD_21.W_SPEED = S_WHE_SPEED.C_WHE) "
                                                          + "where I_PROEZD_21.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + " order by 1 "));

            //а это набор данных для припечатки
            ais7ReportDataSetPasport dataSetPasport = new ais7ReportDataSetPasport();
            // Sequence counter. D1N takes the short value itself, giving 1, 2, 3 without the
            // trailing dot used in the Docs and Fixed lists.
            short _n = 0;
            foreach (System.Data.DataRow dr in _rdr.Rows)
            {
                //заполняем его данными из таблицы
                ais7ReportDataSetPasport.DrivewaysRow dr1 = dataSetPasport.Driveways.NewDrivewaysRow();
                // Numbering counts rows as added, so it has no gaps even if W_PROEZD values repeat
                // or skip.
                dr1.D1N = (++_n); //Номер по порядку
                dr1.D2Pos = System.Convert.ToString(dr["s_whe_N_WHE"]);//Расположение
                dr1.D3Direction = System.Convert.ToString(dr["I_PROEZD_C_NAPRAV_S_NAPRAV_N_NAPRAV"]);//Тип направления
                // The day and peak-hour intensities go through the indexer, so a NULL count stays
                // DBNull instead of being converted.
                dr1["D4Intense"] = dr["I_PROEZD_21_INT_SYT"];//Интенсивность транспортного потока сутки
                dr1["D5Intense"] = dr["I_PROEZD_21_INT_CH"];//Интенсивность транспортного потока в час пик 
                // ToString on DBNull returns an empty string, so a driveway with no S_WHE_SPEED
                // match prints nothing here.
                dr1.D7HasSpeed = dr["S_WHE_SPEED_N_WHE"].ToString();
                dr1.D6Extra = System.Convert.ToString(dr["I_PROEZD_21_PRIM"]); //Примечание 

                // наполняем отчет
                dataSetPasport.Driveways.Rows.Add(dr1);
            }

            //прицепляем его к Ркпорт-данным
            return base.Execute(rParams.Clone(dataSetPasport));
        }
    }
}
