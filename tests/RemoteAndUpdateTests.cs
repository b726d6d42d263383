using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Ais7Admin;
using Ais7Database;
using AisDatabaseCore;
using AisModuleCore;
using IAis7Connect;
using IAis7WCFUpdateConnect;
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
    // база db/load.sh, строка как от сервера (ais7AdminClient.GetConnectionString)
    static readonly string connectString = aisDatabaseConfig.ConnectionFromValues("127.0.0.1", 5432, "ais7", "ais", "ais");
    static readonly Assembly client = typeof(ais7ScriptInfo).Assembly;
    readonly aisDatabase462 db = aisDatabase462.FromConnectionString(connectString);
    readonly string folder = Path.Combine(Path.GetTempPath(), "upd" + Guid.NewGuid().ToString("N"));

    public UpdateClientTests()
    {
      if (aisAppCoordinator.Instance == null) aisAppCoordinator.Init();
      if (!aisAppCoordinator.Instance.IsModuleTypeLoaded(typeof(IaisSystemId))) aisAppCoordinator.Instance.AddModule(new AisSystemID.aisSystemID());
      Directory.CreateDirectory(Path.Combine(folder, "scripts"));
    }

    public void Dispose() => Directory.Delete(folder, true);

    string param(int id) => db.ExecSQLReader(new aisDbSettings(0), "select value from sys_param where id = @id",
      new[] { new aisDbParam { PName = "id", PType = aisDbDataType.db_integer, PValue = id } }).Select().FirstOrDefault()?[0].ToString();

    // шаги программы после проверки ключа (ключа нет - ключ 0): скрипты новее версии БД от сервиса обновлений,
    // выполнение в одной транзакции и новая версия в sys_param 1
    Version runScripts()
    {
      var service = new webServer(folder);
      service.Start(int.Parse(ConfigurationManager.AppSettings["Portal"].Split(':')[1]));
      try
      {
        object inter = Activator.CreateInstance(client.GetType("AisUpdateClient.aisUpdateApiClient"), 0L);
        var program = client.GetType("AisUpdateClient.Program");
        program.GetField("inter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, inter);
        var start = new Version(param(1));
        var scripts = inter.GetType().GetMethod("LoadScriptsEx").Invoke(inter, new object[] { start });
        return (Version)program.GetMethod("RunScripts", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { start, connectString, 0L, scripts });
      }
      finally
      {
        service.Stop();
      }
    }

    [Fact]
    public void NewerScriptIsAppliedAndRaisesDatabaseVersion()
    {
      string version = param(1);
      File.WriteAllText(Path.Combine(folder, "scripts", "7.14.1.sql"), "insert into sys_param values (77, 'обновление')");
      try
      {
        Assert.Equal(new Version(7, 14, 1), runScripts());
        Assert.Equal("7.14.1", param(1));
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
    public void FailedScriptRollsBackAllAndKeepsVersion()
    {
      string version = param(1);
      File.WriteAllText(Path.Combine(folder, "scripts", "7.14.1.sql"), "insert into sys_param values (78, 'обновление')");
      File.WriteAllText(Path.Combine(folder, "scripts", "7.14.2.sql"), "insert into no_such_table values (1)");
      try
      {
        var ex = Assert.Throws<TargetInvocationException>(() => runScripts());
        Assert.StartsWith("Не удалось закончить транзакцию", ex.InnerException.Message);
        Assert.Equal(version, param(1));
        Assert.Null(param(78));
      }
      finally
      {
        db.ExecSQL(new aisDbSettings(0), "delete from sys_param where id = 78");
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
