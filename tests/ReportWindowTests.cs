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
using Ais7ClientModuleIssoList;
using Ais7IssoList;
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
          ClientTests.inClientDomain(domain =>
          {
            Assert.True(domain.GetData("error") == null, (string)domain.GetData("error"));
            Assert.Equal("Ведомость дефектов ИССО", domain.GetData("preview"));
          }, () => IssoListWindowTests.guard(() =>
          {
            // активное окно - фотографии сооружения 1: по нему и строится список
            FotoTests.open(1, ais7FotoView.Foto);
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
            AppDomain.CurrentDomain.SetData("preview", page.Report.Name);

            // список сооружений, выбраны 1 и 2: по документу на каждое выбранное сооружение, с его данными
            var issoList = aisAppCoordinator.Instance.GetModule<ais7ClientModuleIssoList>(new aisModuleParams(aisModuleParamKey.startOption, ais7IssoList.DefaultStartOption));
            IssoListWindowTests.select(IssoListWindowTests.view(issoList), 1, 2);
            foreach (var report in new[] { new[] { "Паспорт ИССО", "Опоры моста" }, new[] { "Ведомость дефектов ИССО", "Трещины в бетоне" }, new[] { "Фотографии ИССО", "Общий вид с верхового фасада - " + new DateTime(2024, 5, 14).ToShortDateString() },
              new[] { "Фотографии дефектов ИССО", "Дефект №1 (" + new DateTime(2024, 6, 1).ToShortDateString() + "). Трещины в бетоне." }, new[] { "Смета", "Очистка деформационных швов" } })
            {
              // окно списка - снова активное (просмотр открылся поверх)
              issoList.Activate();
              Assert.Equal(new[] { 1, 2 }, app.ActiveIssoList.OrderBy(c => c));
              int before = preview.ReportCount;
              run(button, report[0]);
              var pages = preview.xtraTabControl.TabPages.Cast<ais7FormReportPreview.reportPage>().Skip(before).ToArray();
              Assert.Equal(new[] { report[0] + " (Код ИССО: 1)", report[0] + " (Код ИССО: 2)" }, pages.Select(p => p.Text));
              string[] text = pages.Select(p => ReportSetTests.pdf(p.Report.ResultReport)).ToArray();
              Assert.Contains(ReportSetTests.pdfText("Код сооружения: 1"), text[0]);
              Assert.Contains(ReportSetTests.pdfText("Код сооружения: 2"), text[1]);
              Assert.Contains(ReportSetTests.pdfText(report[1]), text[0]);
              Assert.DoesNotContain(ReportSetTests.pdfText(report[1]), text[1]);
            }

            // база 2: путепровод 3 и мост 1400 (его группа без страниц паспорта) - паспорт только путепровода, клиент работает
            issoList.Terminate();
            AisClient.Program.Open(new Ais7Admin.aisDbSet { Id = 2, Name = "Тестовая база 2" }).Show();
            issoList = aisAppCoordinator.Instance.GetModule<ais7ClientModuleIssoList>(new aisModuleParams(aisModuleParamKey.startOption, ais7IssoList.DefaultStartOption));
            IssoListWindowTests.select(IssoListWindowTests.view(issoList), 3, 1400);
            int count = preview.ReportCount;
            run(button, "Паспорт ИССО");
            Assert.Equal(new[] { "Паспорт ИССО (Код ИССО: 3)" }, preview.xtraTabControl.TabPages.Cast<ais7FormReportPreview.reportPage>().Skip(count).Select(p => p.Text));
          }));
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
