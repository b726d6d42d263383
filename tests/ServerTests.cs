using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Ais7Admin;
using Ais7Admin.WCF;
using AisDatabaseCore;
using AisDatabaseCore.WCF;
using AisModuleCore;
using IAis7Connect;
using Xunit;

namespace AisTests
{
  public class CommandManagerTests
  {
    [Fact]
    public void LineSplitsIntoCommandAndArguments()
    {
      var cm = new ais7CommandManager();
      string[] got = null;
      cm.Register("users", new ais7CCMD { cmd = a => got = a, description = "Управление пользователями" });
      cm.Process("USERS send all \"hello world\"");
      Assert.Equal(new[] { "send", "all", "hello world" }, got);
    }

    [Fact]
    public void UnknownCommandListsKnownOnes()
    {
      var cm = new ais7CommandManager();
      bool called = false;
      cm.Register("IMPORT", new ais7CCMD { cmd = a => called = true, description = "Импорт файла данных" });
      var output = new StringWriter();
      var old = Console.Out;
      Console.SetOut(output);
      try { cm.Process("nosuch IMPORT"); }
      finally { Console.SetOut(old); }
      Assert.False(called);
      Assert.Contains("nosuch", output.ToString());
      Assert.Contains("IMPORT\tИмпорт файла данных", output.ToString());
    }
  }

  public class ServerTests
  {
    // bin/AisServerService.exe, запущенный как в README; нужна база db/load.sh
    [Fact]
    public void StartedServerAnswersDatabaseAdminAndConsole()
    {
      string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin", "AisServerService.exe"));
      int port = int.Parse(ConfigurationManager.OpenExeConfiguration(exe).AppSettings.Settings["port"].Value);
      var psi = new ProcessStartInfo("mono", "\"" + exe + "\"")
      {
        UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
        WorkingDirectory = Path.GetDirectoryName(exe)
      };
      psi.EnvironmentVariables["MONO_IOMAP"] = "all";
      var output = new StringBuilder();
      Func<string, bool> waitFor = text =>
      {
        for (int i = 0; i < 1200; i++, Thread.Sleep(100))
          lock (output)
            if (output.ToString().Contains(text)) return true;
        return false;
      };
      using (var server = new Process { StartInfo = psi })
      {
        server.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        server.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        server.Start();
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        try
        {
          Assert.True(waitFor("Сервер запущен"), output.ToString());
          if (aisAppCoordinator.Instance == null) aisAppCoordinator.Init();

          var db = aisBinding.Connect<Iais7WcfDatabase>("127.0.0.1", port);
          Assert.Equal("Тестовая база 1", db.ExecSQLScalar(new aisDbSettings(0), "select n_database from sys_database where c_database = 1"));
          string message;
          Assert.Contains(aisBinding.Connect<IaisClientStart>("127.0.0.1", port).GetConnectList(out message), i => i.Id == 2 && i.Name == "Тестовая база 2");

          var admin = aisBinding.Connect<Iais7Admin>("127.0.0.1", port);
          Assert.Equal(typeof(aisDbSet).Assembly.GetName().Version.ToString(), admin.ServerVersion(false).Single());
          Assert.Equal(0, admin.GetKeyID()); // ключа системы нет
          Assert.False(admin.AmIAdmin());   // вызов без удостоверения Windows
          string probe = Path.Combine(Path.GetDirectoryName(exe), "ClnModules", "AisClnProbe.dll"); // каталог ClnModules создает сборка сервера
          File.WriteAllBytes(probe, new byte[0]);
          try { Assert.Contains(admin.GetClientModules(), m => m.EndsWith("AisClnProbe.dll")); } // имя Ais*.dll, как в Windows
          finally { File.Delete(probe); }
          Assert.Contains(admin.GetAssemblyes("").AList, a => a.name == "AisModuleCore.dll"); // сборки Ais*.dll, как их сравнивает клиент обновления
          Assert.DoesNotContain("Object reference not set", output.ToString());

          server.StandardInput.WriteLine("nosuch");
          Assert.True(waitFor("EXPORT\t"), output.ToString());
          Assert.Contains("IMPORT\t", output.ToString());
        }
        finally
        {
          server.Kill();
        }
      }
    }
  }
}
