using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraPrinting.Control;
using DevExpress.XtraTab;
using Ais7ReportCore;
using AisModuleCoreUI;

namespace AisClientModuleReportCore.Forms
{
    /// <summary>
    /// Окно предварительного просмотра: вкладка на каждый отчетный документ
    /// </summary>
    public class ais7FormReportPreview : ais7ClientModuleForm
    {
        /// <summary>
        /// Вкладка документа: отчет и его страницы
        /// </summary>
        public class reportPage : XtraTabPage
        {
            public ais7ReportBase Report { get; }
            public PrintControl PControl { get; }

            public reportPage(ais7ReportBase report)
            {
                Report = report;
                Text = report.Title;
                PControl = new PrintControl { Dock = DockStyle.Fill, PrintingSystem = report.ResultReport.PrintingSystem };
                Controls.Add(PControl);
            }
        }

        public XtraTabControl xtraTabControl = new XtraTabControl { Dock = DockStyle.Fill };

        /// <summary>
        /// navButtons - кнопки перехода на первую, предыдущую, следующую и последнюю страницу
        /// </summary>
        public ais7FormReportPreview(ais7ClientModuleReport module, BarButtonItem[] navButtons) : base(module)
        {
            Controls.Add(xtraTabControl);
            // форматы экспорта - по отчету активной вкладки
            xtraTabControl.SelectedIndexChanged += (s, e) => { if (xtraTabControl.SelectedTabPage is reportPage page) module.SetExportTypes(page.Report.ExportTypes); };

            System.Func<int, int, int>[] moves = { (i, n) => 0, (i, n) => i - 1, (i, n) => i + 1, (i, n) => n - 1 };
            for (int i = 0; i < navButtons.Length; i++)
            {
                var move = moves[i];
                navButtons[i].ItemClick += (s, e) =>
                {
                    if (xtraTabControl.SelectedTabPage is reportPage page)
                        page.PControl.SelectedPageIndex = move(page.PControl.SelectedPageIndex, page.Report.ResultReport.Pages.Count);
                };
            }
        }

        public void AddReport(ais7ReportBase report)
        {
            var page = new reportPage(report);
            xtraTabControl.TabPages.Add(page);
            xtraTabControl.SelectedTabPage = page;
        }

        public void RemoveActiveReport()
        {
            var page = xtraTabControl.SelectedTabPage as reportPage;
            if (page == null) return;
            xtraTabControl.TabPages.Remove(page);
            page.Report.Dispose();
            page.Dispose();
        }

        public int ReportCount => xtraTabControl.TabPages.Count;

        public string ActiveReportName => xtraTabControl.SelectedTabPage?.Text;
    }
}
