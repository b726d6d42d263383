/*
 * Lists the book documents of one structure. aisKnigaItems loads the items for rParams.SingleIsso,
 * and every file, taken in ascending data_kn order, becomes a numbered ISSObook row. The row's
 * chapter is the path of the folder that holds the file. The filled dataset is passed to
 * base.Execute through rParams.Clone.
 */
using AisDatabaseCore;
using AisKniga;
using AisModuleCore;
using Ais7ReportCore;
using DevExpress.XtraReports.UI;
using System;

using System.Linq;

namespace Ais7ClientModuleReportCommon.Passport
{
    /// <summary>
    /// Информация о мосте
    /// </summary>
    public class ais7ReportISSOBook : ais7ReportBase
    {
        protected override string myReportTypeName
        {
            get { return "ais7XtraReportISSOBook"; }
        }

        /// <summary>
        /// выполнить отчет
        /// </summary>
        /// <param name="rParams"></param>
        /// <returns></returns>
        public override XtraReport Execute(ais7ReportParams rParams)
        {
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            var knigi = new aisKnigaItems();
            knigi.Load(rParams.SingleIsso);
            
            var reportDataSet = new ais7ReportDataSetPasport();

            short i = 0;
            // OrderBy sorts ascending by data_kn and is stable, so files with the same date keep
            // their order from AllFiles.
            foreach (var f in knigi.AllFiles.OrderBy(n => n.data_kn))
            {
                var dRow = reportDataSet.ISSObook.NewISSObookRow();
                var folder = knigi.LocateFolder(f.folder);
                // When LocateFolder returns null, the chapter is left as an empty string instead
                // of failing on Path.
                var chapter = folder != null ? folder.Path(knigi) : "";

                // The pre-increment numbers rows from 1, giving "1.", "2." and so on.
                dRow.N = (++i).ToString() + ".";
                dRow.Chapter = chapter;
                dRow["Created"] = f.data_kn;
                dRow.Descr = Convert.ToString(f.descrip);

                reportDataSet.ISSObook.Rows.Add(dRow);
            }

            var result = base.Execute(rParams.Clone(reportDataSet));

            return result;
        }
    }
}
