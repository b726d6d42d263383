using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Ais7ClientModuleReport.DataSets;
using Ais7ClientModuleReportCommon.Passport;
using Ais7ClientModuleReportCommon.RegulWorks;
using Ais7Price;
using Ais7ClientModuleReportCommon.SingleIsso;
using Ais7ReportCore;
using Ais7Sequrity;
using Ais7Utils;
using AisIssoCore.DefectsTree;
using AisModuleCore;
using DevExpress.XtraReports.UI;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Отчеты 006 по группам, как их запускает модуль просмотра (019 StartReport): параметры по ИССО, Execute, экспорт в PDF
  /// </summary>
  public class ReportSetTests : IClassFixture<DatabaseFixture>
  {
    readonly DatabaseFixture f;
    public ReportSetTests(DatabaseFixture fixture)
    {
      f = fixture;
      // модули клиента, которые читают ведомость дефектов (как в IssoListTests)
      var app = aisAppCoordinator.Instance;
      if (!app.IsModuleTypeLoaded(typeof(IaisSequrity))) app.AddModule(new aisSequrityServerModule());
      if (!app.IsModuleTypeLoaded(typeof(aisIssoDefectsTree))) app.AddMouleType(typeof(aisIssoDefectsTree));
      // цены работ (012) - модуль клиента: проверка таблиц при загрузке
      if (!app.IsModuleTypeLoaded(typeof(aisResourcePrice)))
      {
        Assert.Equal(aisModuleInitResult.Success, new aisResourcePrice().Init());
        app.AddMouleType(typeof(aisResourcePrice));
      }
      // ключ (без него - водяной знак на каждой странице) и организация ключа оценки состояния - модули администрирования
      if (!app.IsModuleTypeLoaded(typeof(Ais7Admin.WCF.Iais7Admin))) app.AddModule(new Ais7Admin.ServerModules.ais7AdminServer());
      if (!app.IsModuleTypeLoaded(typeof(Ais7Admin.ClientModules.ais7Admin))) app.AddModule(new Ais7Admin.ClientModules.ais7Admin());
    }

    internal static string pdfText(string s) => "<" + string.Concat(s.Select(c => ((int)c).ToString("X4"))) + ">";

    internal static string pdf(XtraReport report)
    {
      using (var stream = new MemoryStream())
      {
        report.ExportToPdf(stream);
        return Encoding.GetEncoding(28591).GetString(stream.ToArray());
      }
    }

    // как StartReport для отчета по перечню ИССО: параметры, выбранные пользователем, и копия на каждое ИССО
    static ais7ReportParams forIsso(int cIsso, params ais7ListItem[] chosen) => new ais7ReportParams(new[] { cIsso }) { Parameters = chosen }.Clone(cIsso);

    [Fact]
    public void SingleIssoReportsShowDefectsAndPhotosOfTheStructure()
    {
      string name = f.Client.ExecSQLScalar("select IssoDescr(1)").ToString();
      string defects = pdf(new ais7ReportDefectList().Execute(forIsso(1)));
      Assert.Contains(pdfText(name), defects);
      Assert.Contains(pdfText("Трещины в бетоне"), defects);
      Assert.DoesNotContain(pdfText("Разрушение защитного слоя"), defects);

      string photos = pdf(new ais7ReportFoto().Execute(forIsso(1)));
      Assert.Contains(pdfText("Общий вид с верхового фасада - " + new System.DateTime(2024, 5, 14).ToShortDateString()), photos);
      Assert.DoesNotContain(pdfText("Снятый кадр"), photos);
    }

    [Fact]
    public void PassportJoinsChosenPartsAndPagesOfStructureGroup()
    {
      var report = new aisReportPassport();
      XtraReport passport = report.Execute(forIsso(1, new ais7ListItem((int)enumReportParams.Фотографии_сооружения, ""), new ais7ListItem((int)enumReportParams.Содержание, "")));
      string text = pdf(passport);
      Assert.Contains(pdfText("Содержание"), text);
      Assert.Contains(pdfText("Код сооружения: 1"), text);
      // содержание - первой страницей, за ним фотографии
      Assert.Contains(pdfText("Общий вид с верхового фасада - " + new System.DateTime(2024, 5, 14).ToShortDateString()), text.Substring(text.IndexOf(pdfText("Содержание"))));

      // мост (группа 70): страницы с данными сооружения 1 - общие сведения, опоры, препятствие, оценка состояния
      var main = new ais7ListItem((int)enumReportParams.Паспорт, "");
      string bridge = pdf(new aisReportPassport().Execute(forIsso(1, main)));
      foreach (var shown in new[] { "через р. Тестовую", "Опоры моста", "р. Тестовая", "Раздел \"Оценка технического состояния\"" })
        Assert.Contains(pdfText(shown), bridge);
      // труба (группа 80): ее участок
      Assert.Contains(pdfText("Участок конструкции № 1"), pdf(new aisReportPassport().Execute(forIsso(2, main))));
      // у группы конструкций сооружения 1400 нет страниц паспорта: отчета нет (ветвь default кода)
      Assert.Null(new aisReportPassport().Execute(forIsso(1400, main)));
    }

    [Fact]
    public void PassportObstacleIsTheMainOne()
    {
      // как присоединяет препятствие страница общих сведений паспорта (ais7ReportCommonData): по номеру IssoNPrep (db/38)
      const string sql = "select coalesce(nameprep, '') from i_isso left join i_prep on i_prep.c_isso = i_isso.c_isso and i_prep.n_prep = issonprep(i_isso.c_isso) where i_isso.c_isso = {0}";
      f.Client.ExecSQL("insert into i_prep (c_isso, n_prep, nameprep, stat_prep) values (1, 2, 'Проверочная дорога', false), (5, 3, 'Овраг', null)");
      try
      {
        Assert.Equal("р. Тестовая", f.Client.ExecSQLScalar(string.Format(sql, 1)));
        // без основного - первое по номеру, без препятствий - пусто
        Assert.Equal("Овраг", f.Client.ExecSQLScalar(string.Format(sql, 5)));
        Assert.Equal("", f.Client.ExecSQLScalar(string.Format(sql, 2)));
      }
      finally
      {
        f.Client.ExecSQL("delete from i_prep where (c_isso, n_prep) in ((1, 2), (5, 3))");
      }
    }

    [Fact]
    public void PassportSpanGroupNamesTheSpanNumbers()
    {
      // пролетные строения 1, 2 сооружения 5 (db/16_calc.sql) и такое же, как 2-е, строение 4 (3-е удалено)
      f.Client.ExecSQL("insert into i_ps (c_isso, n_ps, n_pl) values (5, 4, 1)");
      try
      {
        var data = (ais7ReportDataSetPasport)new Ais7ClientModuleReportCommon.Passport.mainPages.ais7ReportSpan().Execute(forIsso(5)).DataSource;
        Assert.Contains("Группа параметров \"Пролетные строения №2, 4\"", data.PS.Rows.Cast<ais7ReportDataSetPasport.PSRow>().Select(r => r.Info));
      }
      finally
      {
        f.Client.ExecSQL("delete from i_ps where c_isso = 5 and n_ps = 4");
      }
    }

    [Fact]
    public void ReportsForOneStructureAreOfferedOnlyWithStructuresSelected()
    {
      // отчеты ищутся в загруженных сборках: клиент загружает сборку набора отчетов при старте (LoadModuleTypes)
      System.Reflection.Assembly.Load("Ais7ClientModuleReportCommon");
      string passport = typeof(aisReportPassport).FullName, defectList = typeof(ais7ReportDefectList).FullName;
      Assert.Contains(ais7ReportBase.GetReports(true), r => r.ReportTypeAsStr == passport);
      Assert.Contains(ais7ReportBase.GetReports(true), r => r.ReportTypeAsStr == defectList);
      Assert.DoesNotContain(ais7ReportBase.GetReports(false), r => r.ReportTypeAsStr == passport);
    }
  
    [Fact]
    public void EstimateCostsPlannedWorksWithHierarchyPrices()
    {
      var data = (ais7DataSetReportNormWorks)new ais7ReportCalculation().Execute(forIsso(1)).DataSource;
      var work = data.Total.Rows.Cast<ais7DataSetReportNormWorks.TotalRow>().Single();
      Assert.Equal("Очистка деформационных швов", work.TName);
      Assert.Equal(2, work.TCycles);
      Assert.Equal(6681.6, work.TSum, 3);
      // ресурсы работы (объем 20 на 10 м, 2 цикла): цены России с коэффициентом 1,2 региона 1; у мастики - своя цена района 1
      var res = data.TotalSub.Rows.Cast<ais7DataSetReportNormWorks.TotalSubRow>().ToDictionary(r => r.TName);
      Assert.Equal(100 * 1.2 * 2 * 20 * 2 / 10, res["Рабочий 3 разряда"].TWorker, 3);
      Assert.Equal(300 * 1.2 * 0.5 * 20 * 0.5 * 2 / 10, res["Автогидроподъемник"].TDriver, 3);
      Assert.Equal((1000 - 300) * 1.2 * 0.5 * 20 * 2 / 10, res["Автогидроподъемник"].TMech, 3);
      Assert.Equal(60 * 3 * 20 * 2 / 10, res["Мастика герметизирующая"].TMat, 3);
    }

    [Fact]
    public void PrecachedPricesStayWithinTheirDatabase()
    {
      // у района 1 в базе 30 своя цена рабочего; в базе 1 ее нет - цена России с коэффициентом 1,2 региона 1
      var item = new aisResourcePrice().GetItem4Isso(1);
      item.ClearCache();
      f.Client.ExecSQL("insert into s_res_price values (30, 4, 1, 1001, '2024-01-01', null, 999, null)");
      try
      {
        item.PrecachePrices();
        Assert.Equal(100 * 1.2, item.GetPrice(1001, ais7ResourcePriceType.price1, out _), 3);
      }
      finally
      {
        f.Client.ExecSQL("delete from s_res_price where c_database = 30");
      }
    }

    [Fact]
    public void ExtendedPassportWizardBuildsFromTheChosenParts()
    {
      // мастер - как его открывает Execute (окно-владелец у координатора клиента, в домене тестов его нет); состав по умолчанию
      using (var wizard = new ais7FormPassportCustomize(1, new ais7ReportDefFoto()) { cIsso = 1, passport = new aisReportPassportCustom() })
      {
        string error = null;
        var timer = new Timer { Interval = 100 };
        timer.Tick += delegate
        {
          foreach (var form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToArray())
          {
            error = form.Text + string.Concat(form.Controls.Cast<Control>().Select(c => c.Text));
            form.Close();
          }
        };
        wizard.Show();
        timer.Start();
        try { wizard.AcceptButton.PerformClick(); } finally { timer.Stop(); }
        Assert.True(error == null, error);
        Assert.Equal(DialogResult.OK, wizard.DialogResult);
        // снятые с паспорта фотографии не предлагаются
        Assert.Equal(new[] { "Общий вид с верхового фасада" }, wizard.Photo.Rows.Cast<System.Data.DataRow>().Select(r => r["TITR"]).Distinct());
        // страницы паспорта моста 1
        Assert.Contains(pdfText("через р. Тестовую"), pdf(wizard.FinalReport));
      }
    }

    [Fact]
    public void TechnicalConditionReportRatesStructureByItsDefects()
    {
      // 028: оценка технического состояния моста 5 (расчеты 027 по db/16_calc.sql)
      var report = new AisIssoManagementUI.Report.ais7ReportIssoOtc().Execute(forIsso(5));
      var data = (AisIssoManagementUI.Report.ais7DataSetOtc)report.DataSource;
      Assert.NotEmpty(data.DataTableOtcDetail.Rows);
      Assert.Contains(pdfText("Код сооружения: 5"), pdf(report));
    }
  }
}
