/*
 * Lists the strengthening records of one structure, rParams.SingleIsso, into the Strength table,
 * with each C_TYPUO code shown by its S_MATIZD material name. A copy of the parameters carrying
 * the data set is then passed to base.Execute.
 */
using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;
using System;
using DevExpress.XtraReports.UI;
using System.Data;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportStrength : ais7ReportBase
    {
        #region Implementation of ais7ReportBase

        protected override string myReportTypeName => "ais7XtraReportStrength";
        /// <summary>
        /// получение и подготовка данных, заполнение внутреннего ds...
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase myDB = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // "order by 1" sorts by the n column. The left outer join keeps rows whose code has no
            // material entry, and Convert.ToString turns that DBNull name into an empty string.
            DataTable tabStrength = myDB.ExecSQLReader("select n, " +
                " I_YKR_C_TYPUO_S_MATIZD.N_MATIZD as I_YKR_C_TYPUO_S_MATIZD_N_MATIZD,I_YKR_48.W_YKR" +
                " as I_YKR_48_W_YKR,I_YKR_48.C_ISSO as I_YKR_48_C_ISSO from I_YKR I_YKR_48 " +
                " left outer join S_MATIZD I_YKR_C_TYPUO_S_MATIZD on" +
                " (I_YKR_C_TYPUO_S_MATIZD.C_MATIZD = I_YKR_48.C_TYPUO)" +
                " where I_YKR_48.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 1 ");
            ais7ReportDataSetPasport DSPasport = new ais7ReportDataSetPasport();
            short iNumber = 0;
            foreach (DataRow tmpRow in tabStrength.Rows)
            {
                ais7ReportDataSetPasport.StrengthRow row = DSPasport.Strength.NewStrengthRow();
                // The displayed number counts rows in query order, so it reads "1.", "2." and so
                // on even when the stored n values have gaps.
                row.N = ++iNumber + ".";
                row.SType = Convert.ToString(tmpRow["I_YKR_C_TYPUO_S_MATIZD_N_MATIZD"]);
                row.SExtra = Convert.ToString(tmpRow["I_YKR_48_W_YKR"]);
                DSPasport.Strength.Rows.Add(row);
            }
            return base.Execute(rParams.Clone(DSPasport));
        }
        #endregion
    }
}
