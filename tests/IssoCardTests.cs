using System.Linq;
using Ais7IssoManagement.IssoCheck;
using Ais7Sequrity;
using AisIssoManagementUI.IssoCheck;
using AisModuleCore;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Части карточки сооружения (018/028), которые работают без открытой карточки: ее открытие требует доступа к
  /// сооружению, а без ключа системы сервер в нем отказывает (SecurityTests.IssoAccessDeniedWithoutKeyAndDuringRestore)
  /// </summary>
  public class IssoCardTests : IClassFixture<DatabaseFixture>
  {
    public IssoCardTests(DatabaseFixture fixture)
    {
      var app = aisAppCoordinator.Instance;
      if (!app.IsModuleStarted<Ais7Admin.ais7CommandManager>()) app.AddModule(new Ais7Admin.ais7CommandManager());
      if (!app.IsModuleStarted<ais7ConnectedUsersData>())
      {
        var users = new ais7ConnectedUsersData();
        app.AddModule(users);
        users.Start(new aisModuleParams());
      }
      if (!app.IsModuleTypeLoaded(typeof(IaisSequrity))) app.AddModule(new aisSequrityServerModule());
    }

    /// <summary>
    /// Список предупреждений карточки (aisWarningUI над проверками ais7Warning) показывает предупреждение для данных,
    /// которые его вызывают: у сооружения 1400 (db/14_card.sql) нет основного препятствия
    /// </summary>
    [Fact]
    public void WarningsListShowsWarningForStructureData()
    {
      var warnings = new aisWarningUI(new ais7Warning(1400));
      Assert.True(warnings.Refresh());
      var list = warnings.Messages("I_PREP");
      Assert.Contains(list, m => m.Text.Contains("не установлено ни одного препятствия"));
      using (var form = warnings.CreateForm())
      {
        var view = form.Controls.OfType<System.Windows.Forms.ListView>().Single();
        var all = warnings.Messages(null);
        Assert.Equal(all.Count, view.Items.Count);
        Assert.Contains(view.Items.Cast<System.Windows.Forms.ListViewItem>(), i => i.SubItems[1].Text == list[0].Text);
      }
    }
  }
}
