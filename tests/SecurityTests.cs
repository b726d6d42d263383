using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Ais7Admin;
using Ais7Sequrity;
using AisModuleCore;
using LannoVan.ServerModule;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Подключенные пользователи и команда users (054), права на сооружение и модуль ключа SenseLock (044):
  /// ключа нет, вместо Sense4.dll - заглушка stubs/SenseLock ("устройство не подключено")
  /// </summary>
  public class SecurityTests
  {
    static SecurityTests()
    {
      aisAppCoordinator.Init();
      var app = aisAppCoordinator.Instance;
      if (!app.IsModuleStarted<ais7CommandManager>()) app.AddModule(new ais7CommandManager());
      if (!app.IsModuleStarted<ais7SenseLockKeyManager>()) app.AddModule(new ais7SenseLockKeyManager());
      if (!app.IsModuleStarted<ais7ConnectedUsersData>())
      {
        var users = new ais7ConnectedUsersData();
        app.AddModule(users);
        users.Start(new aisModuleParams());
      }
    }

    static ais7ConnectedUsersData users => aisAppCoordinator.Instance.GetModule<ais7ConnectedUsersData>();

    static string command(string line)
    {
      var old = Console.Out;
      var text = new StringWriter();
      Console.SetOut(text);
      try { aisAppCoordinator.Instance.GetModule<ais7CommandManager>().Process(line); }
      finally { Console.SetOut(old); }
      return text.ToString();
    }

    [Fact]
    public void UsersCommandListsConnectedUser()
    {
      users.Connect("S-1-5-21-7", "ivanov", "10.1.1.7", new ais7UserRoleList(), 1);
      try
      {
        Assert.Contains("ivanov 10.1.1.7", command("users connected -ip"));
      }
      finally
      {
        users.Disconnect("S-1-5-21-7", "10.1.1.7", 1);
      }
      Assert.DoesNotContain("ivanov", command("users connected -ip"));
    }

    [Fact]
    public void UsersSendQueuesMessageAndKickForceDropsSession()
    {
      users.Connect("S-1-5-21-8", "petrov", "10.1.1.8", new ais7UserRoleList(), 1);
      command("users send petrov \"сервер будет остановлен\"");
      Assert.Equal("сервер будет остановлен", users.KeepConnect("S-1-5-21-8", "10.1.1.8", 1).Single().Message);
      Assert.Empty(users.KeepConnect("S-1-5-21-8", "10.1.1.8", 1));

      command("users kick force,petrov");
      Assert.DoesNotContain(users.ConnectedUsers, u => u.userName == "petrov");

      // опрос клиента, пока подключаются другие пользователи, не падает на изменении списка
      var connecting = System.Threading.Tasks.Task.Run(() => { for (int i = 0; i < 200; i++) users.Connect("S-1-5-21-9", "sidorov" + i, "10.1.1." + i, new ais7UserRoleList(), 1); });
      try
      {
        while (!connecting.IsCompleted) users.KeepConnect("S-1-5-21-8", "10.1.1.8", 1);
      }
      finally
      {
        connecting.Wait();
        command("users kick force," + string.Join(",", Enumerable.Range(0, 200).Select(i => "sidorov" + i)));
      }
    }

    [Fact]
    public void IssoAccessDeniedWithoutKeyAndDuringRestore()
    {
      const string noKey = "Лицензионный ключ в системе не обнаружен";
      var sequrity = new aisSequrityServerModule();
      sequrity.AddRule(new issoAccessKey());
      var access = sequrity.GetIssoAccess(1, null);
      Assert.Equal(aisAccess.DENY_NoRenew, access.Item1);
      Assert.Equal(noKey, access.Item2);

      sequrity.LockIssoHRestore(new[] { 1 });
      try
      {
        Assert.Equal(noKey + ", В настоящее время выполняется восстановление данных сооружения", sequrity.GetIssoAccess(1, null).Item2);
        Assert.Equal(noKey, sequrity.GetIssoAccess(2, null).Item2);
      }
      finally
      {
        sequrity.UnLockIssoHRestore(new[] { 1 });
      }
      Assert.Equal(noKey, sequrity.GetIssoAccess(1, null).Item2);
    }

    static bool setGroupLock(issoAccessLockGroup rule, string user, bool state)
    {
      return (bool)typeof(issoAccessLockGroup).GetMethod(state ? "addLock" : "removeLock", BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(rule, new object[] { 1, "I_DEFECT", user, "10.1.1.1" });
    }

    static aisAccess groupAccess(issoAccessLockGroup rule, string user)
    {
      return rule.Match(1, new aisSequrityServerModule.accessParams { groupName = "I_DEFECT", userName = user }).Item1;
    }

    [Fact]
    public void GroupLockReleasedAfterOpenSaveAndClose()
    {
      var rule = new issoAccessLockGroup();
      // открытие, сохранение и отмена ставят блокировку заново, закрытие снимает ее
      Assert.True(setGroupLock(rule, "ivanov", true) && setGroupLock(rule, "ivanov", true) && setGroupLock(rule, "ivanov", true));
      Assert.Equal(aisAccess.DENY_NoRenew, groupAccess(rule, "petrov"));
      Assert.True(setGroupLock(rule, "ivanov", false));
      Assert.Equal(aisAccess.ACCESS, groupAccess(rule, "petrov"));
    }

    [Fact]
    public void ExpiredGroupLockDoesNotHideActiveLockOfAnotherUser()
    {
      var rule = new issoAccessLockGroup();
      Assert.True(setGroupLock(rule, "ivanov", true));
      // блокировка ivanov просрочена (старше 20 минут)
      var entry = ((System.Collections.IList)typeof(issoAccessLockGroup).GetField("inData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rule))[0];
      entry.GetType().GetField("lockDate").SetValue(entry, DateTime.Now.AddMinutes(-21));
      Assert.True(setGroupLock(rule, "sidorov", true));
      Assert.Equal(aisAccess.DENY_NoRenew, groupAccess(rule, "petrov"));
    }
  }
}
