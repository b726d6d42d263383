using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Ais7Utils;
using AisClientModuleReportCore;
using AisClientModuleReportCore.Forms;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraBars;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Кнопка "Отчеты" (019) в главном окне клиента: список отчетов 006 по сооружению активного окна, отчет - в просмотр
  /// </summary>
  public class ReportWindowTests
  {
    [Fact]
    public void ReportsButtonListsStructureReportsAndRunsOneIntoPreview()
    {
      var output = new StringBuilder();
      using (var server = ClientTests.serverOnTestPort(output))
        try
        {
          Assert.True(ClientTests.waitFor(output, "Сервер запущен"), output.ToString());
          ClientTests.inClientDomain(domain => Assert.Equal("Ведомость дефектов ИССО", domain.GetData("preview")), () =>
          {
            // активное окно - фотографии сооружения 1: по нему и строится список
            FotoTests.open(1, ais7FotoView.Foto);
            var app = aisUICoordinator.Instance;
            Assert.Equal(new[] { 1 }, app.ActiveIssoList);
            var button = app.ApplicationRibbon.Pages.GetPageByText("Главная").Groups.GetGroupByText("Основные подсистемы")
              .ItemLinks.Select(l => l.Item).Single(i => i.Caption == "Отчеты");

            string[] listed = null;
            bool done = false;
            new Thread(() =>
            {
              while (!done)
              {
                Thread.Sleep(300);
                var form = Application.OpenForms.OfType<ais7FormReports>().FirstOrDefault(f => f.Modal);
                if (form != null)
                  form.BeginInvoke(new Action(() =>
                  {
                    var list = form.Controls.OfType<ListBox>().Single();
                    listed = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    list.SelectedItem = list.Items.Cast<object>().First(i => i.ToString() == "Ведомость дефектов ИССО");
                    form.DialogResult = DialogResult.OK;
                  }));
              }
            }) { IsBackground = true }.Start();
            try
            {
              typeof(BarItem).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { null });
            }
            finally
            {
              done = true;
            }
            Assert.Contains("Паспорт ИССО", listed);
            Assert.Contains("Фотографии ИССО", listed);
            Assert.Contains("Смета", listed);

            var preview = (ais7FormReportPreview)app.GetModule<ais7ClientModuleReport>().ModuleForm;
            Assert.Equal(1, preview.ReportCount);
            var page = (ais7FormReportPreview.reportPage)preview.xtraTabControl.SelectedTabPage;
            Assert.NotEmpty(page.Report.ResultReport.Pages);
            AppDomain.CurrentDomain.SetData("preview", page.Report.Name);
          });
        }
        finally
        {
          server.Kill();
        }
    }
  }
}
