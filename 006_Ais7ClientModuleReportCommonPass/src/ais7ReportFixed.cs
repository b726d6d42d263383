/*
 * Collects the Fixed list for one structure. Execute reads V_REM rows with C_ISSO equal to
 * rParams.SingleIsso and resolves the repair type plus the C_ORGPROR and C_ORGREM organizations.
 * It turns each row into a numbered Fixed row of a passport dataset and passes that dataset to
 * ais7ReportBase.Execute in a clone of the parameters.
 */
using System;
using System.Linq;
#region AIS UsingList

using DevExpress.XtraPrinting;
using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;

#endregion

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportFixed : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get
            {
                return "ais7XtraReportFixed";
            }
        }

        /// <summary>
        /// Выполнить печать
        /// </summary>
        /// <param name="rParams"></param>
        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase _db = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // S_SORG is joined twice under separate aliases, by C_ORGPROR and by C_ORGREM, so each
            // organization name lands in its own column. The embedded \r\n breaks only lay out the
            // SQL text, and order by 1 sorts by N.
            System.Data.DataTable _rdr = _db.ExecSQLReader(string.Format("select N, \r\n"
                + "                I_REM_62.DATAR as I_REM_62_DATAR,\r\n"
                + "                I_REM_C_TYPREM_S_TYPREM.N_TYPREM as I_REM_C_TYPREM_S_TYPREM_N_TYPREM,\r\n"
                + "                I_REM_62.REMONT as I_REM_62_REMONT,\r\n"
                + "                I_REM_C_ORGPROR_S_SORG.SNAM as I_REM_C_ORGPROR_S_SORG_SNAM,\r\n"
                + "                I_REM_C_ORGREM_S_SORG.SNAM as I_REM_C_ORGREM_S_SORG_SNAM,\r\n"
                + "                I_REM_62.C_ISSO as I_REM_62_C_ISSO \r\n"
                + "                from V_REM I_REM_62 \r\n"
                + "                left outer join S_TYPREM I_REM_C_TYPREM_S_TYPREM on (I_REM_C_TYPREM_S_TYPREM.C_TYPREM = I_REM_62.C_TYPREM)\r\n"
                + "                left outer join S_SORG I_REM_C_ORGPROR_S_SORG on (I_REM_C_ORGPROR_S_SORG.KOR = I_REM_62.C_ORGPROR)\r\n"
                + "                left outer join S_SORG I_REM_C_ORGREM_S_SORG on (I_REM_C_ORGREM_S_SORG.KOR = I_REM_62.C_ORGREM)\r\n"
                + "                where I_REM_62.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + " order by 1 "));

            //а это набор данных для припечатки
            ais7ReportDataSetPasport dataSetPasport = new ais7ReportDataSetPasport();
            // The printed numbers come from this counter, not from N, so they run "1.", "2.", "3."
            // without gaps even when N skips values.
            short _n = 0;
            foreach (System.Data.DataRow dr in _rdr.Rows)
            {
                //заполняем его данными из таблицы
                ais7ReportDataSetPasport.FixedRow dr1 = dataSetPasport.Fixed.NewFixedRow();
                dr1.N = (++_n).ToString() + "."; //Номер по порядку
                // DATAR is stored as text exactly as Convert.ToString renders it; a NULL becomes
                // an empty string.
                dr1.FixYear = System.Convert.ToString(dr["I_REM_62_DATAR"]);
                // The type, description and organization columns come from left joins, so an
                // unmatched code arrives as DBNull.
                dr1.FixType = System.Convert.ToString(dr["I_REM_C_TYPREM_S_TYPREM_N_TYPREM"]);
                dr1.FixDescr = System.Convert.ToString(dr["I_REM_62_REMONT"]);
                // Both organization cells fall back to "[нет данных]" when the join found no
                // S_SORG row or the name is NULL, rather than staying empty.
                dr1.FixProjOrg = dr["I_REM_C_ORGPROR_S_SORG_SNAM"] != DBNull.Value ? System.Convert.ToString(dr["I_REM_C_ORGPROR_S_SORG_SNAM"]) : "[нет данных]";//Проектная организация
                dr1.FixOrg = dr["I_REM_C_ORGREM_S_SORG_SNAM"] != DBNull.Value ? System.Convert.ToString(dr["I_REM_C_ORGREM_S_SORG_SNAM"]) : "[нет данных]";// Организация выполнившая ремонт

                // наполняем отчет
                dataSetPasport.Fixed.Rows.Add(dr1);
            }

            //прицепляем его к Ркпорт-данным
            return base.Execute(rParams.Clone(dataSetPasport));
        }
    }
}
