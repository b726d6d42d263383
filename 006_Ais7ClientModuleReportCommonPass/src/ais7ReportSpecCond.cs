/*
 * Fills the SpecCond table of the passport data set with the special-condition rows recorded for
 * one structure, rParams.SingleIsso. It then passes a copy of the parameters carrying that data
 * set to base.Execute.
 */
using AisDatabaseCore;
using AisModuleCore;
using Ais7ReportCore;
using System;
using DevExpress.XtraReports.UI;
using System.Data;

namespace Ais7ClientModuleReportCommon.Passport
{
    public class ais7ReportSpecCond : ais7ReportBase
    {
        #region Implementation of ais7ReportBase

        protected override string myReportTypeName => "ais7XtraReportSpecCond";

        /// <summary>
        /// получение и подготовка данных, заполнение внутреннего ds...
        /// </summary>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            IaisDatabase myDB = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // The lookup name N_OS_YSL is selected under the alias I_OS_YSL_10_C_OS_YSL, which the
            // loop reads into Param. "order by 1" sorts by the code c_os_ysl.
            DataTable tabSpecCond = myDB.ExecSQLReader("select i_os_ysl_10.c_os_ysl, " +
                " N_OS_YSL as I_OS_YSL_10_C_OS_YSL,I_OS_YSL_10.PRIM as I_OS_YSL_10_PRIM" +
                " from I_OS_YSL I_OS_YSL_10  left outer join s_os_ysl on s_os_ysl.c_os_ysl = " +
                " i_os_ysl_10.c_os_ysl" +
                " where I_OS_YSL_10.C_ISSO = " + Convert.ToString(rParams.SingleIsso) + @" order by 1 ");
            ais7ReportDataSetPasport DSPasport = new ais7ReportDataSetPasport();
            short iNumber = 0;
            foreach (DataRow tmpRow in tabSpecCond.Rows)
            {
                ais7ReportDataSetPasport.SpecCondRow row = DSPasport.SpecCond.NewSpecCondRow();
                // Rows are numbered by position ("1.", "2." and so on), not by any stored value.
                // An empty result leaves the table empty.
                row.N = ++iNumber + ".";
                row.Param = Convert.ToString(tmpRow["I_OS_YSL_10_C_OS_YSL"]);
                row.Extra = Convert.ToString(tmpRow["I_OS_YSL_10_PRIM"]);
                DSPasport.SpecCond.Rows.Add(row);
            }
            return base.Execute(rParams.Clone(DSPasport));
        }
        #endregion
    }
}
