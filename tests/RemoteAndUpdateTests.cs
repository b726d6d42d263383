using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using Ais7Admin;
using Ais7Database;
using AisDatabaseCore;
using AisModuleCore;
using IAis7Connect;
using IAis7WCFUpdateConnect;
using AisUpdateClient;
using WebServer;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Программа из bin/ под mono: ввод построчно, вывод копится
  /// </summary>
  class monoProcess : IDisposable
  {
    readonly Process process;
    readonly StringBuilder output = new StringBuilder();

    public monoProcess(string exe)
    {
      string path = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin", exe));
      var psi = new ProcessStartInfo("mono", "\"" + path + "\"")
      {
        UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
        WorkingDirectory = Path.GetDirectoryName(path)
      };
      psi.EnvironmentVariables["MONO_IOMAP"] = "all";
      process = new Process { StartInfo = psi };
      process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
      process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
      process.Start();
      process.BeginOutputReadLine();
      process.BeginErrorReadLine();
    }

    public static int Port(string exe) =>
      int.Parse(ConfigurationManager.OpenExeConfiguration(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin", exe))).AppSettings.Settings["port"].Value);

    public void WriteLine(string line) => process.StandardInput.WriteLine(line);

    public string Output { get { lock (output) return output.ToString(); } }

    public bool HasExited => process.HasExited;

    public bool WaitFor(string text)
    {
      for (int i = 0; i < 1200; i++, Thread.Sleep(100))
        if (Output.Contains(text)) return true;
      return false;
    }

    public void Dispose()
    {
      if (!process.HasExited) process.Kill();
      process.WaitForExit();
      process.Dispose();
    }
  }

  public class RemoteConsoleTests
  {
    [Fact]
    public void CommandRunsOnServerAndAnswerIsPrinted()
    {
      using (var server = new monoProcess("AisServerService.exe"))
      {
        Assert.True(server.WaitFor("Сервер запущен"), server.Output);
        using (var rcon = new monoProcess("AisRCon.exe"))
        {
          rcon.WriteLine("127.0.0.1:" + monoProcess.Port("AisServerService.exe"));
          Assert.True(rcon.WaitFor("Подключено"), rcon.Output);
          rcon.WriteLine("users connected;");
          Assert.True(rcon.WaitFor("Нет подключенных пользователей"), rcon.Output);
        }
      }
    }

    [Fact]
    public void ServerThatIsDownGivesConsoleMessage()
    {
      using (var rcon = new monoProcess("AisRCon.exe"))
      {
        rcon.WriteLine("127.0.0.1:1");
        Assert.True(rcon.WaitFor("Press enter to exit..."), rcon.Output);
        Assert.Contains("Нет связи с сервером 127.0.0.1:1", rcon.Output);
      }
    }
  }

  public class UpdateClientTests : IDisposable
  {
    static readonly Assembly client = typeof(ais7ScriptInfo).Assembly;
    readonly aisDatabase462 db = WebServerTests.database(); // база db/load.sh, с модулем ключа
    readonly string folder = Path.Combine(Path.GetTempPath(), "upd" + Guid.NewGuid().ToString("N"));

    public UpdateClientTests()
    {
      Directory.CreateDirectory(Path.Combine(folder, "scripts"));
    }

    public void Dispose() => Directory.Delete(folder, true);

    string param(int id) => db.ExecSQLReader(new aisDbSettings(0), "select value from sys_param where id = @id",
      new[] { new aisDbParam { PName = "id", PType = aisDbDataType.db_integer, PValue = id } }).Select().FirstOrDefault()?[0].ToString();

    /// <summary>
    /// Шаги LaunchUpdate после проверки ключа (ключа нет - ключ 0), как их вызывает программа, в домене клиента обновления
    /// копии сервера (aisAppCoordinator.AppDir - ее UpdateClient, настройки - его .config); возвращает результат скриптов
    /// </summary>
    public class updateSteps : MarshalByRefObject
    {
      static readonly BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static;
      static object call(string type, string name, params object[] args) => client.GetType("AisUpdateClient." + type).GetMethod(name, flags).Invoke(null, args);
      static object call(object inter, string name, params object[] args) => inter.GetType().GetMethod(name).Invoke(inter, args);

      public bool Run()
      {
        try { return run(); }
        catch (Exception e) { throw new Exception(e.ToString()); } // исключения WCF под Mono не переходят границу домена
      }

      bool run()
      {
        if (aisAppCoordinator.AppDir != AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/')) throw new InvalidOperationException("клиент обновления не из своего каталога: " + aisAppCoordinator.AppDir);
        aisAppCoordinator.Init();
        aisAppCoordinator.Instance.AddModule(new AisSystemID.aisSystemID());
        var program = client.GetType("AisUpdateClient.Program");
        var admin = (Ais7Admin.WCF.ais7AdminClient)program.GetField("adminClient", flags).GetValue(null);
        admin.Start("localhost", Convert.ToInt32(AisConfig.aisConfig.keyValue("aisport")));
        string connect = admin.GetConnectionString();
        var init = new ais7AssemblyData(admin.GetAssemblyes(""), admin.GetAssemblyes(@"\ClnModules"));
        object inter = Activator.CreateInstance(client.GetType("AisUpdateClient.aisUpdateApiClient"), 0L);
        program.GetField("inter", flags).SetValue(null, inter);
        var modules = ((IEnumerable<aisUpdateAssembly>)call(inter, "GetModulesEx", init.JoinedList.AList.Select(i => new aisUpdateAssembly { Name = i.name, VersionStr = i.versionStr }))).ToList();
        string dir = Path.Combine(aisAppCoordinator.AppDir, "..");
        modules.RemoveAll(i => i.Hash != null && i.Another && File.Exists(Path.Combine(dir, i.Name)) && ((byte[])call("Program", "fileHash", Path.Combine(dir, i.Name))).SequenceEqual(i.Hash));
        var start = new Version(aisDatabase462.FromConnectionString(connect).ExecSQLScalar(new aisDbSettings(0), "select value from sys_param where id = 1").ToString());
        var scripts = call(inter, "LoadScriptsEx", start);
        call("Program", "DownloadModules", modules, inter);
        call("aisUpdateClientUtils", "StopServerService", call("Program", "getService"));
        call("Program", "Wait4ServerClosed");
        call("Program", "CreateBackUp");
        bool scriptSuccess = true;
        try { call(inter, "CommitScriptEx", call("Program", "RunScripts", start, connect, 0L, scripts)); }
        catch (TargetInvocationException) { scriptSuccess = false; }
        call("Program", "InstallOtherModules", modules, false);
        if (scriptSuccess && modules.Any(i => i.Main))
        {
          call("Program", "Wait4ServerClosed");
          call("Program", "InstallModules", @"\");
          call("Program", "InstallModules", @"\ClnModules\");
        }
        call("aisUpdateClientUtils", "StartServerService", call("Program", "getService"));
        if (scriptSuccess) call(inter, "CommitUpdateEx");
        return scriptSuccess;
      }

      public void StopServer() => call("aisUpdateClientUtils", "StopServerService", call("Program", "getService"));
    }

    // сервер - копия bin/ на порту тестов, у веб-сервера - сборки Ais* ее каталога, новая сборка AisUpdateProbe 1.0.1.0 и скрипты БД:
    // обновление останавливает сервер, делает резервную копию, выполняет скрипты, ставит сборку и запускает сервер снова
    bool update(string server)
    {
      Directory.CreateDirectory(Path.Combine(folder, "files", "ClnModules"));
      foreach (string file in Directory.GetFiles(server).Where(f => ais7Assembly.IsAisFile(f) && !new[] { ".config", ".log" }.Contains(Path.GetExtension(f).ToLower())))
        File.Copy(file, Path.Combine(folder, "files", Path.GetFileName(file)));
      var probe = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("AisUpdateProbe") { Version = new Version(1, 0, 1, 0) }, AssemblyBuilderAccess.Save, Path.Combine(folder, "files"));
      probe.DefineDynamicModule("AisUpdateProbe", "AisUpdateProbe.dll");
      probe.Save("AisUpdateProbe.dll");
      string config = Path.Combine(server, "UpdateClient", "AisUpdateClient.exe.config"), text = File.ReadAllText(config);
      File.Delete(config); // ссылка на файл bin/
      File.WriteAllText(config, text.Replace("\"9991\"", "\"" + ConfigurationManager.AppSettings["port"].Trim() + "\""));
      var service = new webServer(folder);
      service.Start(int.Parse(ConfigurationManager.AppSettings["Portal"].Split(':')[1]));
      // сборки домена (и этих тестов, иначе под Mono их ссылки берутся из папки тестов) - из каталога клиента обновления
      string tests = Path.Combine(server, "UpdateClient", "AisTests.dll");
      File.Copy(typeof(updateSteps).Assembly.Location, tests);
      var domain = AppDomain.CreateDomain("update", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(config), ConfigurationFile = config });
      var steps = (updateSteps)domain.CreateInstanceFromAndUnwrap(tests, typeof(updateSteps).FullName);
      try
      {
        bool result = steps.Run();
        Assert.NotEmpty(aisBinding.Connect<Ais7Admin.WCF.Iais7Admin>("127.0.0.1", int.Parse(ConfigurationManager.AppSettings["port"].Trim())).ServerVersion(false)); // сервер запущен снова
        Assert.NotEmpty(Directory.GetFiles(Path.Combine(server, "UpdateClient", "backup"), "*.zip"));
        Assert.False(File.Exists(Path.Combine(server, "ais7Database.dll")));
        return result;
      }
      finally
      {
        steps.StopServer();
        service.Stop();
        AppDomain.Unload(domain);
      }
    }

    [Fact]
    public void UpdateInstallsNewerFileRunsScriptAndRestartsServer()
    {
      string version = param(1);
      File.WriteAllText(Path.Combine(folder, "scripts", "1.0.1.0.sql"), "insert into sys_param values (77, 'обновление')");
      File.WriteAllText(Path.Combine(folder, "scripts", "0.9.0.0.sql"), "insert into no_such_table values (1)");
      try
      {
        using (var server = WebServerTests.serverOnClientPort(null, "UpdateServer"))
        {
          Assert.True(server.WaitFor("Сервер запущен"), server.Output);
          string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateServer");
          Assert.True(update(dir));
          Assert.True(server.HasExited); // сервер остановлен и запущен снова
          Assert.Equal(new Version(1, 0, 1, 0), AssemblyName.GetAssemblyName(Path.Combine(dir, "AisUpdateProbe.dll")).Version);
        }
        Assert.Equal("1.0.1.0", param(1));
        Assert.Equal("обновление", param(77));
      }
      finally
      {
        db.ExecSQL(new aisDbSettings(0), "delete from sys_param where id = 77");
        db.ExecSQL(new aisDbSettings(0), "update sys_param set value = @value where id = 1",
          new[] { new aisDbParam { PName = "value", PType = aisDbDataType.db_text, PValue = version } });
      }
    }

    [Fact]
    public void FailedScriptKeepsVersionAndInstallsNothing()
    {
      string version = param(1);
      File.WriteAllText(Path.Combine(folder, "scripts", "1.0.1.0.sql"), "insert into sys_param values (78, 'обновление')");
      File.WriteAllText(Path.Combine(folder, "scripts", "1.0.2.0.sql"), "insert into no_such_table values (1)");
      try
      {
        using (var server = WebServerTests.serverOnClientPort(null, "UpdateServer"))
        {
          Assert.True(server.WaitFor("Сервер запущен"), server.Output);
          string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateServer");
          Assert.False(update(dir));
          Assert.True(server.HasExited);
          Assert.False(File.Exists(Path.Combine(dir, "AisUpdateProbe.dll")));
        }
        Assert.Equal(version, param(1));
        Assert.Null(param(78));
      }
      finally
      {
        db.ExecSQL(new aisDbSettings(0), "delete from sys_param where id = 78");
      }
    }

    // модуль, которого у сервера обновлений нет (ответ без содержимого), пропускается, а не идет в незагруженные
    [Fact]
    public void ModuleWithoutContentIsSkipped()
    {
      var service = new webServer(folder);
      service.Start(int.Parse(ConfigurationManager.AppSettings["Portal"].Split(':')[1]));
      try
      {
        object inter = Activator.CreateInstance(client.GetType("AisUpdateClient.aisUpdateApiClient"), 0L);
        var fails = client.GetType("AisUpdateClient.Program").GetMethod("DownloadModules", BindingFlags.NonPublic | BindingFlags.Static)
          .Invoke(null, new object[] { new List<aisUpdateAssembly> { new aisUpdateAssembly { Name = "AisUpdateProbe.dll", VersionStr = "1.0.1.0" } }, inter });
        Assert.Empty((IEnumerable<aisUpdateAssembly>)fails);
      }
      finally
      {
        service.Stop();
        Directory.Delete(Path.Combine(aisAppCoordinator.AppDir, "update"), true);
      }
    }

    [Fact]
    public void WithoutKeyUpdateIsNotRun()
    {
      using (var update = new monoProcess(Path.Combine("UpdateClient", "AisUpdateClient.exe")))
      {
        Assert.True(update.WaitFor("Обновление не выполнено. См. предыдущие записи"), update.Output);
        Assert.Contains("Ключ системы не найден", update.Output);
        Assert.DoesNotContain("Подключение к серверу обновлений", update.Output);
      }
    }

    // отключение последнего клиента при skipUpdate=false запускает задачу обновления, пока процессы машины завершаются:
    // отключение проходит, клиент обновления запущен из своего каталога и останавливается на проверке ключа
    // (сервер в root/bin: каталог над ним, как корень репозитория над bin/, сборок не содержит)
    [Fact]
    public void LastDisconnectStartsUpdateClientUpToKeyCheck()
    {
      using (var server = WebServerTests.serverOnClientPort(new[] { "skipUpdate=false", "updateTimeout=0" }, Path.Combine("root", "bin")))
      {
        Assert.True(server.WaitFor("Сервер запущен"), server.Output);
        var churn = Enumerable.Range(0, 4).Select(i => Process.Start(new ProcessStartInfo("sh", "-c 'while :; do /bin/true; done'") { UseShellExecute = false })).ToArray();
        try
        {
          var start = aisBinding.Connect<IaisClientStart>("127.0.0.1", int.Parse(ConfigurationManager.AppSettings["port"].Trim()));
          for (int i = 0; i < 20; i++)
          {
            start.CheckUser(1);
            start.Disconnect(1);
          }
        }
        finally
        {
          foreach (var p in churn) p.Kill();
        }
        Assert.True(server.WaitFor("Обновление не выполнено. См. предыдущие записи"), server.Output);
        Assert.Contains("Ключ системы не найден", server.Output);
      }
    }
  }
}
