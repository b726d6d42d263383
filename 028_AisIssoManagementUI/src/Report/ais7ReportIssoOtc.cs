/*
 * Builds the single-structure report of its calculated indicators. It loads the calculation
 * objects for the structure given in the parameters, runs each one, and has each write its rows
 * into the detail table of a fresh data set under a Roman-numeral section label. The layout is
 * then adjusted if the main section has no rows. Finally the filled report is stored in the
 * parameters and passed to the base Execute together with the data set.
 */
using System.Collections.Generic;
using System.Linq;
using Ais7ReportCore;
using AisModuleCore;
using AisDatabaseCore;
using AisModuleCoreUI;
using DevExpress.XtraReports.UI;
using AisIssoCore;
using AisIssoCore.IssoOTC;
using System.Drawing;
using AisIssoManagementUI.Report;

namespace AisIssoManagementUI.Report
{
    public class ais7ReportIssoOtc : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportIssoOtc"; }
        }

        public ais7ReportIssoOtc() : base()
        {
        }

        public override DevExpress.XtraReports.UI.XtraReport Execute(ais7ReportParams rParams)
        {
            ais7XtraReportIssoOtc issoOtcReport = new ais7XtraReportIssoOtc();

            // Получим данные об объекте
            IEnumerable<ais7IssoCalculate> IssoOtcs = ais7IssoCalculate.GetObjects(rParams.SingleIsso, false);
            ais7IssoCalculate[] objOtcIssoCalculate = IssoOtcs.ToArray();

            ///данные для отчета
            ais7DataSetOtc ds = new ais7DataSetOtc();

            // Section labels are handed out in the order of the calculation objects, so the first
            // object gets "I.", the second "II.", and so on up to "VIII.".
            string[] romanIndex = new string[] { "I.", "II.", "III.", "IV.", "V.", "VI.", "VII.", "VIII." };
            short k = 0;

            foreach (ais7IssoCalculate issoOtcCalculate in objOtcIssoCalculate)
            {                               
                // Each object is executed before MakeReport, so its report rows come from a fresh
                // calculation.
                issoOtcCalculate.Execute();        
                issoOtcCalculate.MakeReport(ds.DataTableOtcDetail, romanIndex[k++]);
            }

            // корректировка в случае отсутствия данных по основному разделу 
            if (ds.DataTableOtcMain.Rows.Count == 0)
            {
                // With no rows in the main section, the main table is removed from the header and
                // the detail table is moved to where it stood. The header is then cut down to end
                // at the detail table: a main table at Y = 40 and a detail table 120 high give a
                // height of 160.
                PointF p = issoOtcReport.xrTableMain.LocationF;
                issoOtcReport.ReportHeader.Controls.Remove(issoOtcReport.xrTableMain);
                issoOtcReport.xrTableDetail.LocationF = p;
                issoOtcReport.ReportHeader.HeightF = p.Y + issoOtcReport.xrTableDetail.HeightF;
            }

            // Заполняем дополнительные параметры для отчета
            issoOtcReport.IssoInfo.Format = "Код сооружения: " + rParams.SingleIsso.ToString();

            // Передаём в Query заполненный отчет
            rParams[0] = issoOtcReport;

            // The filled report goes into slot 0 of the parameters, and a clone built with the
            // data set is what the base receives.
            return base.Execute(rParams.Clone(ds));
        }
    }
}
