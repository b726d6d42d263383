using System.Data;
using System.Linq;
using System.Net;
using Ais7IssoList;
using Ais7Sequrity;
using AisConfig;
using AisIssoCore.DefectsTree;
using AisModuleCore;
using AisShortIssoView;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Список ИССО (009) по фильтрам ленты и краткая форма ИССО с ведомостью дефектов (037, 027 aisIssoDefect)
  /// </summary>
  public class IssoListTests : IClassFixture<DatabaseFixture>
  {
    readonly DatabaseFixture f;
    public IssoListTests(DatabaseFixture fixture) => f = fixture;

    // фильтры ленты списка: только мосты, все материалы, участок дороги km
    class bridgesList : ais7IssoList
    {
      public string km = "", shownKm;
      public override bool getBBridgeValue => true;
      public override bool getBTrubaValue => false;
      public override bool getBHumanValue => false;
      public override bool getBWallValue => false;
      public override bool getBLosValue => false;
      public override bool getBOtherValue => false;
      public override bool getBSteelValue => true;
      public override bool getBbBetonValue => true;
      public override bool getBStoneValue => true;
      public override bool getBOtherMatValue => true;
      public override string getCbUprValue => null;
      public override string getCbRegionValue => null;
      public override string getCbStateValue => null;
      public override string getCbRaValue => null;
      public override string getCbDorValue => null;
      public override string getCbOrgValue => null;
      public override string getTbWIssoValue => km;
      public override void SetEditValueTbWIsso(string value) => shownKm = value;
      public override void SetForeColorTbWIsso(string foreColor) { }
      public override void UpdateCheckedState(string nameItem, bool valueItem) { }
      public override bool SkipUpdate { get; set; }
      public override void UpdateFilter() { }
      public override int getDatabaseId() => 1;
      public override string getFilterUPR() => "";
      public override string makeSQL(IssoListType listType) => makeSQL("", listType);
    }

    [Fact]
    public void ListRowsFollowFiltersForUserListType()
    {
      var list = new bridgesList();
      DataTable rows = f.Client.ExecSQLReader(list.makeSQL(Ais7Utils.DefaultConfigValue.ListType) + " order by c_isso");
      Assert.Equal(new[] { 1, 2 }, rows.Rows.Cast<DataRow>().Select(r => (int)r["c_isso"]));
      Assert.Equal("Предаварийное", rows.Rows[0]["otc_exp"]);
      Assert.Equal("р. Тестовая", rows.Rows[0]["nameprep"]);

      list.km = "15-";
      rows = f.Client.ExecSQLReader(list.makeSQL(IssoListType.SIMPLELIST));
      Assert.Equal(new[] { 2 }, rows.Rows.Cast<DataRow>().Select(r => (int)r["c_isso"]));
      Assert.Equal("15 - ..", list.shownKm);
    }

    [Fact]
    public void ShortViewShowsIssoAndItsOpenDefects()
    {
      var app = aisAppCoordinator.Instance;
      if (!app.IsModuleTypeLoaded(typeof(IaisSequrity))) app.AddModule(new aisSequrityServerModule());
      if (!app.IsModuleStarted<Ais7Admin.ais7CommandManager>()) app.AddModule(new Ais7Admin.ais7CommandManager());
      if (!app.IsModuleStarted<ais7ConnectedUsersData>())
      {
        var users = new ais7ConnectedUsersData();
        app.AddModule(users);
        users.Start(new aisModuleParams());
      }
      if (!app.IsModuleTypeLoaded(typeof(aisIssoDefectsTree))) app.AddMouleType(typeof(aisIssoDefectsTree));

      // текст ячеек кодируется HtmlEncode (на Mono кириллица - сущностями &#...;)
      string html = WebUtility.HtmlDecode(new aisIssoShortView(1, aisSViewConfig.Default()).Html());
      Assert.Contains("через р. Тестовую", html);
      Assert.Contains("<td>1/1</td><td>Пролетные строения №2, Балки, у опоры 2</td><td>Трещины в бетоне</td>" +
        "<td>Ширина раскрытия трещин: 0.3</td><td>Б2/3 Д2 Р1</td><td>Инъецирование трещин (1.5 м)</td>", html);
      Assert.DoesNotContain("Разрушение защитного слоя", html);
    }
  }
}
