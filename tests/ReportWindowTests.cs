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
          ClientTests.inClientDomain(domain => Assert.Equal("Ведомость дефектов ИССО, Паспорт ИССО", domain.GetData("preview")), () =>
          {
            // активное окно - фотографии сооружения 1: по нему и строится список
            var foto = FotoTests.open(1, ais7FotoView.Foto);
            var app = aisUICoordinator.Instance;
            Assert.Equal(new[] { 1 }, app.ActiveIssoList);
            var button = app.ApplicationRibbon.Pages.GetPageByText("Главная").Groups.GetGroupByText("Основные подсистемы")
              .ItemLinks.Select(l => l.Item).Single(i => i.Caption == "Отчеты");

            string[] listed = run(button, "Ведомость дефектов ИССО");
            Assert.Contains("Паспорт ИССО", listed);
            Assert.Contains("Фотографии ИССО", listed);
            Assert.Contains("Смета", listed);

            var preview = (ais7FormReportPreview)app.GetModule<ais7ClientModuleReport>().ModuleForm;
            Assert.Equal(1, preview.ReportCount);
            var page = (ais7FormReportPreview.reportPage)preview.xtraTabControl.SelectedTabPage;
            Assert.NotEmpty(page.Report.ResultReport.Pages);

            // паспорт моста 1 (снова из окна его фотографий): страницы его группы конструкций с его данными
            foto.ModuleForm.Activate();
            Assert.Equal(new[] { 1 }, app.ActiveIssoList);
            run(button, "Паспорт ИССО");
            Assert.Equal(2, preview.ReportCount);
            var passport = (ais7FormReportPreview.reportPage)preview.xtraTabControl.SelectedTabPage;
            string text = ReportSetTests.pdf(passport.Report.ResultReport);
            foreach (var shown in new[] { "Код сооружения: 1", "через р. Тестовую", "Опоры моста" })
              Assert.Contains(ReportSetTests.pdfText(shown), text);
            AppDomain.CurrentDomain.SetData("preview", page.Report.Name + ", " + passport.Report.Name);
          });
        }
        finally
        {
          server.Kill();
        }
    }

    /// <summary>Кнопка "Отчеты": в открывшемся списке выбирается отчет name, части отчета (если он их спрашивает) - отмеченные
    /// по умолчанию; возвращает строки списка</summary>
    static string[] run(BarItem button, string name)
    {
      string[] listed = null;
      bool done = false;
      new Thread(() =>
      {
        // одно окно выбора на вызов: поток прежнего вызова не отвечает окну следующего
        ais7FormReports form = null;
        while (!done && form == null)
        {
          Thread.Sleep(300);
          form = Application.OpenForms.OfType<ais7FormReports>().FirstOrDefault(f => f.Modal);
        }
        form?.BeginInvoke(new Action(() =>
        {
          var list = form.Controls.OfType<ListBox>().Single();
          listed = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
          list.SelectedItem = list.Items.Cast<object>().First(i => i.ToString() == name);
          form.DialogResult = DialogResult.OK;
        }));
        ais7FormReportParams parts = null;
        while (!done && parts == null)
        {
          Thread.Sleep(300);
          parts = Application.OpenForms.OfType<ais7FormReportParams>().FirstOrDefault(f => f.Modal);
        }
        parts?.BeginInvoke(new Action(() => parts.DialogResult = DialogResult.OK));
      }) { IsBackground = true }.Start();
      try
      {
        typeof(BarItem).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { null });
      }
      finally
      {
        done = true;
      }
      return listed;
    }
  }
}
