/*
 * Fills the Automatics table for one structure, rParams.SingleIsso, from I_S_AVT, with each
 * C_S_AVT code replaced by its S_S_AVT name. A copy of the parameters carrying the data set is
 * then passed to base.Execute.
 */
using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;
using System;
using DevExpress.XtraReports.UI;
using System.Data;

namespace Ais7ClientModuleReportCommon.Passport.subReports
{
    public class ais7ReportAutomatics : ais7ReportBase
    {
        #region Implementation of ais7ReportBase

        protected override string myReportTypeName => "ais7XtraReportAutomatics";

        /// <summary>
        /// получение и подготовка данных, заполнение внутреннего ds...
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase myDB = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // "order by 1" sorts by I_S_AVT_52.N, but that value is not copied; the loop below
            // numbers the rows itself.
            DataTable tabAutomatics = myDB.ExecSQLReader("select I_S_AVT_52.N as I_S_AVT_52_N,I_S_AVT_C_S_AVT_S_S_AVT.N_S_AVT as I_S_AVT_C_S_AVT_S_S_AVT_N_S_AVT,I_S_AVT_52.PRIM as I_S_AVT_52_PRIM,I_S_AVT_52.C_ISSO as I_S_AVT_52_C_ISSO from I_S_AVT I_S_AVT_52 left outer join S_S_AVT I_S_AVT_C_S_AVT_S_S_AVT on (I_S_AVT_C_S_AVT_S_S_AVT.C_S_AVT = I_S_AVT_52.C_S_AVT)where I_S_AVT_52.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 1 ");
            ais7ReportDataSetPasport DSPasport = new ais7ReportDataSetPasport();
            short iNumber = 0;
            foreach (DataRow tmpRow in tabAutomatics.Rows)
            {
                ais7ReportDataSetPasport.AutomaticsRow row = DSPasport.Automatics.NewAutomaticsRow();
                // Numbering runs "1.", "2." and so on in query order. A missing lookup name or
                // PRIM becomes an empty string through Convert.ToString.
                row.N = ++iNumber + ".";
                row.AType = Convert.ToString(tmpRow["I_S_AVT_C_S_AVT_S_S_AVT_N_S_AVT"]);
                row.AExtra = Convert.ToString(tmpRow["I_S_AVT_52_PRIM"]);
                DSPasport.Automatics.Rows.Add(row);
            }

            return base.Execute(rParams.Clone(DSPasport));
        }
        #endregion
    }
}
