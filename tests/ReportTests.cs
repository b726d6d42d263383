using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ais7ReportCore;
using AisClientModuleReportCore;
using AisClientModuleReportCore.Forms;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraReports.UI;
using Xunit;

namespace AisTests
{
  [aisReport("Перечень ИССО", aisReportType.Summary, ais7ReportGroup.Summary)]
  public class issoNamesReport : ais7ReportBase
  {
    protected override string myReportTypeName => "";

    /// <summary>Шаблон: заголовок страницы и строка на каждое название ИССО</summary>
    public static ais7ReportParams Params(DataSet data)
    {
      var template = new XtraReport();
      var header = new PageHeaderBand();
      header.Controls.Add(new XRLabel { Text = "Перечень ИССО" });
      header.Controls.Add(new XRPageInfo { LocationF = new System.Drawing.PointF(600, 0) });
      var detail = new DetailBand();
      var name = new XRLabel();
      name.DataBindings.Add("Text", null, "name_isso");
      detail.Controls.Add(name);
      template.Bands.Add(header);
      template.Bands.Add(detail);
      return new ais7ReportParams(data) { [ais7ReportExParam.XtraReportObject] = template };
    }
  }

  public class ReportTests : IClassFixture<DatabaseFixture>
  {
    readonly DatabaseFixture f;
    public ReportTests(DatabaseFixture fixture) => f = fixture;

    [Fact]
    public void ReportTakesDatabaseRowsAndPageNumberingFromItsParameters()
    {
      var data = new DataSet();
      data.Tables.Add(f.Client.ExecSQLReader("select name_isso from i_isso where name_isso is not null order by c_isso"));
      var rParams = issoNamesReport.Params(data);
      rParams[ais7ReportExParam.PrintPageNumbers] = false;
      rParams[ais7ReportExParam.PageNumberStartFrom] = 3;
      XtraReport report = new issoNamesReport().Execute(rParams);

      Assert.Same(data, report.DataSource);
      var pageInfo = report.Bands[BandKind.PageHeader].Controls.OfType<XRPageInfo>().Single();
      Assert.False(pageInfo.Visible);
      Assert.Equal(3, pageInfo.StartPageNumber);
    }

    /// <summary>
    /// В домене клиента (ClientTests): модуль найден LoadModuleTypes, кнопка "Отчеты" на ленте; отчет открывается вкладкой просмотра
    /// </summary>
    [Fact]
    public void ClientModuleShowsReportsButtonAndPreviewsReport()
    {
      ClientTests.inClientDomain(null, () =>
      {
        var app = aisUICoordinator.Instance;
        app.ApplicationForm = new Form { IsMdiContainer = true };
        app.ApplicationForm.Controls.Add(new RibbonControl { Name = "ribbonControl" });
        app.LoadModuleTypes(typeof(aisClientModule), new List<string> { typeof(ais7ClientModuleReport).Assembly.Location }, false);
        Assert.Contains(app.ApplicationRibbon.Pages.Cast<RibbonPage>().SelectMany(p => p.Groups.Cast<RibbonPageGroup>()).SelectMany(g => g.ItemLinks),
          l => l.Item.Caption == "Отчеты");

        var table = new DataTable();
        table.Columns.Add("name_isso");
        table.Rows.Add("Мост");
        var data = new DataSet();
        data.Tables.Add(table);
        Assert.True(ais7ClientModuleReport.StartReport(new issoNamesReport(), issoNamesReport.Params(data)));
        var preview = (ais7FormReportPreview)app.GetModule<ais7ClientModuleReport>().ModuleForm;
        Assert.Equal(1, preview.ReportCount);
        Assert.Equal("Перечень ИССО", preview.ActiveReportName);
      });
    }
  }
}
