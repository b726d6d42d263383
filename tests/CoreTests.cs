using System;
using AisConfig;
using AisModuleCore;
using Xunit;

// модули и координатор - общие для процесса: тесты идут по одному
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AisTests
{
  public class ConfigTests
  {
    [Fact]
    public void KeyValueReadsConfigThenSectionThenDefault()
    {
      Assert.Equal("9995", aisConfig.keyValue("port"));
      Assert.Equal("127.0.0.1", aisConfig.keyValue("DbConnect_Main.dbHost"));
      Assert.Equal("9992", aisConfig.keyValue("MasterPort"));
      Assert.Null(aisConfig.keyValue("noSuchKey"));
    }
  }

  public class AppCoordinatorTests
  {
    [Fact]
    public void ModuleOfUnresolvedTypeIsNull()
    {
      if (aisAppCoordinator.Instance == null) aisAppCoordinator.Init();
      // модуля видео в поставке нет
      Assert.Null(aisAppCoordinator.Instance.GetModule(aisModuleEnum.Video));
    }

    [Fact]
    public void AppTypeNoneIsNotServer()
    {
      if (aisAppCoordinator.Instance == null) aisAppCoordinator.Init();
      var was = aisAppCoordinator.Instance.AppType;
      // "нет доступа" - тип приложения по умолчанию ключа appType
      aisAppCoordinator.Instance.AppType = (aisApplicationType)Enum.Parse(typeof(aisApplicationType), aisConfig.keyValue("appType"), true);
      try { Assert.False(aisAppCoordinator.Instance.IsServer); }
      finally { aisAppCoordinator.Instance.AppType = was; }
    }

    class NotStoredModule : aisModule { public override bool StoreItInCollection() => false; }

    [Fact]
    public void StartedModuleNotStoredIsReturned()
    {
      if (aisAppCoordinator.Instance == null) aisAppCoordinator.Init();
      aisAppCoordinator.Instance.AddMouleType(typeof(NotStoredModule));
      Assert.NotNull(aisAppCoordinator.Instance.GetModule<NotStoredModule>());
      Assert.False(aisAppCoordinator.Instance.IsModuleStarted<NotStoredModule>());
    }
  }
}
