/*
 * Prepares the FootSlope section: Execute reads the I_SXOD rows of one structure with their type
 * and two material names and copies each into a FootSlope row. In that row, SlopeSpecial reads
 * "отсутстуют" when none of N_ZG, N_LIFT and N_PANDUS is true; otherwise it lists one label per
 * true flag, for example N_ZG and N_PANDUS true give "защитная галерея;\nпандусы для колясок;".
 * Non-empty notes are gathered into the Extra parameter of a separately created
 * ais7XtraReportFootSlope. That object is stored in rParams under PRM0, then the parameters are
 * cloned with the dataset and passed to ais7ReportBase.Execute.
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
    public class ais7ReportFootSlope : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportFootSlope";
            }
        }

        /// <summary>
        /// Выполнить печать
        /// </summary>
        /// <param name="rParams"></param>
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase _db = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // S_MATIZD is joined twice, by C_MSXOD for the construction material and by C_MST for
            // the step material. Order by 1 sorts by N_SXOD.
            System.Data.DataTable _rdr = _db.ExecSQLReader(string.Format("select I_SXOD_35.N_SXOD as I_SXOD_35_N_SXOD,I_SXOD_35.L_SXOD as I_SXOD_35_L_SXOD,I_SXOD_35.B_SXOD as I_SXOD_35_B_SXOD,I_SXOD_C_SXOD_S_SXOD.N_SXOD as I_SXOD_C_SXOD_S_SXOD_N_SXOD,I_SXOD_C_MSXOD_S_MATIZD.N_MATIZD as I_SXOD_C_MSXOD_S_MATIZD_N_MATIZD,I_SXOD_C_MST_S_MATIZD.N_MATIZD as I_SXOD_C_MST_S_MATIZD_N_MATIZD,I_SXOD_35.N_ZG as I_SXOD_35_N_ZG,I_SXOD_35.N_LIFT as I_SXOD_35_N_LIFT,I_SXOD_35.N_PANDUS as I_SXOD_35_N_PANDUS,I_SXOD_35.PRIM as I_SXOD_35_PRIM,I_SXOD_35.C_ISSO as I_SXOD_35_C_ISSO from I_SXOD I_SXOD_35 left outer join S_SXOD I_SXOD_C_SXOD_S_SXOD on (I_SXOD_C_SXOD_S_SXOD.C_SXOD = I_SXOD_35.C_SXOD)"
                                                          + "left outer join S_MATIZD I_SXOD_C_MSXOD_S_MATIZD on (I_SXOD_C_MSXOD_S_MATIZD.C_MATIZD = I_SXOD_35.C_MSXOD)"
                                                          + "left outer join S_MATIZD I_SXOD_C_MST_S_MATIZD on (I_SXOD_C_MST_S_MATIZD.C_MATIZD = I_SXOD_35.C_MST)"
                                                          + "where I_SXOD_35.C_ISSO =  " + Convert.ToString(rParams.SingleIsso) + " order by 1 "));

            //а это набор данных для припечатки
            ais7ReportDataSetPasport dataSetPasport = new ais7ReportDataSetPasport();
            // This report instance only collects the note text here; it is handed over through
            // rParams after the loop.
            ais7XtraReportFootSlope rep = new ais7XtraReportFootSlope();
            // Starting from an empty string leaves Extra empty when no row has a note, and gives
            // the += appends below a string to extend.
            rep.Parameters["Extra"].Value = "";
            // Set on the first note, so the "Примечания:" header is written once, ahead of all
            // notes.
            bool _hasNote = false;
            foreach (System.Data.DataRow dr in _rdr.Rows)
            {
                //заполняем его данными из таблицы
                ais7ReportDataSetPasport.FootSlopeRow dr1 = dataSetPasport.FootSlope.NewFootSlopeRow();
                // Convert.ToInt16 throws on a NULL N_SXOD, because DBNull cannot be converted to a
                // number.
                dr1.SlopeN = System.Convert.ToInt16(dr["I_SXOD_35_N_SXOD"]); //Номер
                // Length and width are copied raw through the indexer, so NULL values stay DBNull.
                dr1["SlopeLength"] = dr["I_SXOD_35_L_SXOD"]; //Длина 
                dr1["SlopeWidth"] = dr["I_SXOD_35_B_SXOD"];// "Ширина
                dr1.SlopeConstr = System.Convert.ToString(dr["I_SXOD_C_SXOD_S_SXOD_N_SXOD"]); //"Тип конструкции"
                dr1.SlopeConstrMat = System.Convert.ToString(dr["I_SXOD_C_MSXOD_S_MATIZD_N_MATIZD"]);//Материал конструкции
                dr1.SlopeStepsMat = System.Convert.ToString(dr["I_SXOD_C_MST_S_MATIZD_N_MATIZD"]);//Материал ступеней
                // спец. обустройства
                dr1.SlopeSpecial = ((dr["I_SXOD_35_N_ZG"] == DBNull.Value || ((bool)dr["I_SXOD_35_N_ZG"] == false)) && (dr["I_SXOD_35_N_LIFT"] == DBNull.Value
                                     || ((bool)dr["I_SXOD_35_N_LIFT"] == false)) && (dr["I_SXOD_35_N_PANDUS"] == DBNull.Value || ((bool)dr["I_SXOD_35_N_PANDUS"] == false)))
                                     ? "отсутстуют" :
                                     ((dr["I_SXOD_35_N_ZG"] != DBNull.Value && ((bool)dr["I_SXOD_35_N_ZG"] == true)) ? "защитная галерея;\n" : "")
                                     + ((dr["I_SXOD_35_N_LIFT"] != DBNull.Value && ((bool)dr["I_SXOD_35_N_LIFT"] == true)) ? "спец. подъемные обустройства;\n" : "")
                                     + ((dr["I_SXOD_35_N_PANDUS"] != DBNull.Value && ((bool)dr["I_SXOD_35_N_PANDUS"] == true)) ? "пандусы для колясок;" : "");

                // Only rows with a non-empty PRIM add a line; a NULL PRIM converts to an empty
                // string and is skipped. For example, descent 1 with note "a" and descent 2
                // without one give Extra = "Примечания:\nСход № 1 - a\n".
                if (Convert.ToString(dr["I_SXOD_35_PRIM"]) != "")
                {
                    if (!_hasNote)
                    {
                        rep.Parameters["Extra"].Value += "Примечания:\n";
                        _hasNote = true;
                    }
                    rep.Parameters["Extra"].Value += "Сход № " + Convert.ToString(dr["I_SXOD_35_N_SXOD"]) + " - " + Convert.ToString(dr["I_SXOD_35_PRIM"]) + "\n";
                }

                // наполняем отчет
                dataSetPasport.FootSlope.Rows.Add(dr1);
            }

            // The filled report object is stored in rParams before Clone is called on it below.
            rParams[ais7ReportExParam.PRM0] = rep;
            //прицепляем его к Ркпорт-данным
            return base.Execute(rParams.Clone(dataSetPasport));
        }
    }
}
