using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Ais7Admin;
using Ais7Admin.WCF;
using Ais7ClientModuleCallback;
using Ais7UserConfig;
using Ais7Utils;
using AisClient;
using AisModuleCore;
using AisModuleCoreUI;
using IAis7Connect;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Клиент (057 и его модули). Каждый тест - в своем домене, устроенном как процесс программы: свой координатор,
  /// исполняемая сборка (по ее имени aisConfig хранит настройки пользователя), сборки из папки тестов (ее Ais*.dll
  /// просматривает LoadModuleTypes)
  /// </summary>
  public class ClientTests
  {
    static readonly string binDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin"));
    static readonly Lazy<string> hostExe = new Lazy<string>(() =>
    {
      string dir = Path.Combine(Path.GetTempPath(), "AisClientTests");
      Directory.CreateDirectory(dir);
      var name = new AssemblyName("AisClientTestHost");
      var asm = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, dir);
      var type = asm.DefineDynamicModule(name.Name, name.Name + ".exe").DefineType("Program");
      var main = type.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), Type.EmptyTypes);
      main.GetILGenerator().Emit(OpCodes.Ret);
      type.CreateType();
      asm.SetEntryPoint(main);
      asm.Save(name.Name + ".exe");
      return Path.Combine(dir, name.Name + ".exe");
    });

    /// <summary>
    /// Один домен на все тесты клиента: WinForms под Mono не переживает выгрузку домена
    /// </summary>
    static readonly Lazy<AppDomain> clientDomain = new Lazy<AppDomain>(() =>
    {
      var setup = AppDomain.CurrentDomain.SetupInformation;
      setup.ShadowCopyFiles = "false";
      var domain = AppDomain.CreateDomain("client", null, setup);
      domain.ExecuteAssembly(hostExe.Value);
      domain.DoCallBack(() =>
      {
        aisUICoordinator.Init();
        aisUICoordinator.Instance.AppType = aisApplicationType.ABDM;
      });
      return domain;
    });

    internal static void inClientDomain(Action<AppDomain> test, params CrossAppDomainDelegate[] steps)
    {
      foreach (var step in steps)
      {
        clientDomain.Value.DoCallBack(noWinFormsContext);
        clientDomain.Value.DoCallBack(step);
      }
      test?.Invoke(clientDomain.Value);
    }

    /// <summary>
    /// Под Mono в домене, не первом в процессе, завершение запроса WCF, отправленное в контекст синхронизации WinForms
    /// ожидающего потока, теряется, и вызов ждет вечно: окна домена создаются без этого контекста (настройка - своя у потока)
    /// </summary>
    static void noWinFormsContext()
    {
      WindowsFormsSynchronizationContext.AutoInstall = false;
      if (SynchronizationContext.Current is WindowsFormsSynchronizationContext)
        SynchronizationContext.SetSynchronizationContext(null);
    }

    /// <summary>
    /// Шаг в потоке окна, как в программе: у потока контекст синхронизации WinForms (его ставит первое окно потока)
    /// </summary>
    internal static void onWindowThread(Action step)
    {
      Exception error = null;
      var thread = new Thread(() =>
      {
        WindowsFormsSynchronizationContext.AutoInstall = true;
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        try { step(); }
        catch (Exception ex) { error = ex; }
      }) { IsBackground = true };
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
      if (!thread.Join(TimeSpan.FromMinutes(2))) throw new TimeoutException("шаг в потоке окна не закончился за 2 минуты");
      if (error != null) throw new Exception(error.ToString());
    }

    /// <summary>
    /// Программа из bin/ (как в README); вывод собирается в output
    /// </summary>
    internal static Process run(string exe, StringBuilder output)
    {
      var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(binDir, exe) + "\"")
      {
        UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
        WorkingDirectory = binDir
      };
      psi.EnvironmentVariables["MONO_IOMAP"] = "all";
      var p = new Process { StartInfo = psi };
      p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
      p.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
      p.Start();
      p.BeginOutputReadLine();
      p.BeginErrorReadLine();
      return p;
    }

    internal static bool waitFor(StringBuilder output, string text)
    {
      for (int i = 0; i < 1200; i++, Thread.Sleep(100))
        lock (output)
          if (output.ToString().Contains(text)) return true;
      return false;
    }

    [Fact]
    public void StartRegistersModulesAndTheirRibbonItems()
    {
      // модули читают базу при создании: окно открывается, когда сервер уже принял пользователя
      withServer(() => inClientDomain(null, () =>
      {
        using (var form = Program.Open(new aisDbSet { Id = 1, Name = "Тестовая база 1" }))
        {
          var app = aisUICoordinator.Instance;
          Assert.Same(form, app.ApplicationForm);
          Assert.Contains("Тестовая база 1", form.Text);
          Assert.Equal(1, app.DatabaseId);
          Assert.NotNull(app.ApplicationRibbon.Pages.GetPageByText("Главная").Groups.GetGroupByText("Основные подсистемы"));
          Assert.True(app.IsModuleTypeLoaded(typeof(ais7UserSettingsModule)));
          Assert.True(app.IsModuleTypeLoaded(typeof(ais7ClientModuleCallback)));
          Assert.Contains(app.ApplicationRibbon.PageHeaderItemLinks, l => l.Item.Caption == "Настройки");
        }
      }));
    }

    /// <summary>
    /// Главное окно на базе 30 открывается из потока окна, как на базе 1: ответ сервера на запрос этого потока (модулей
    /// от 003 до цен 012 при открытии, запроса, который сервер выполняет полсекунды, после) не ждет его контекста синхронизации
    /// </summary>
    [Fact]
    public void MainWindowOnDatabase30OpensOnWindowThread()
    {
      withServer(() => inClientDomain(null, () => onWindowThread(() =>
      {
        using (Program.Open(new aisDbSet { Id = 30, Name = "База 30" }))
        {
          Assert.Null(SynchronizationContext.Current);
          Assert.True(aisUICoordinator.Instance.IsModuleTypeLoaded(typeof(Ais7Price.aisResourcePrice)));
          Assert.Equal(30, aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLScalar<int>("select c_database from i_isso, pg_sleep(0.5) where c_isso = 2700"));
        }
      })));
    }

    /// <summary>
    /// Карточка моста 1400 с препятствиями (водоток с уровнем высоких вод и железная дорога) открывается из потока окна
    /// после Program.Open: окна карточки не возвращают потоку контекст синхронизации WinForms
    /// </summary>
    [Fact]
    public void CardWithObstaclesOpensOnWindowThread()
    {
      withServer(() => inClientDomain(null, () => onWindowThread(() => IssoCardWindowTests.inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
        db.ExecSQL("delete from i_prep where c_isso = 1400; insert into i_prep (c_isso, n_prep, c_typprep, nameprep) values " +
          "(1400, 1, 10, 'р. Высокая'), (1400, 2, 60, 'ж.-д. ветка'); insert into i_prep_vv values (1400, 1, 1, 2020, 104.5)");
        try
        {
          using (var main = Program.Open(new aisDbSet { Id = 1, Name = "Тестовая база 1" }))
          {
            main.Show();
            var form = (AisClientModuleIssoView.aisIssoViewForm)IssoCardWindowTests.open(1400, true).ModuleForm;
            var part = Assert.IsType<AisClientModuleIssoView.aisIssoPartObject_I_PREP>(IssoCardWindowTests.part(form, "i_prep"));
            Assert.Equal(2, ((System.Data.DataSet)part.rootGrid.DataSource.DataSource).Tables[part.rootGrid.DataSource.DataMember].Rows.Count);
            Assert.Null(SynchronizationContext.Current);
            form.Close();
          }
        }
        finally
        {
          db.ExecSQL("delete from i_prep where c_isso = 1400");
        }
      }))));
    }

    static void withServer(Action test)
    {
      var output = new StringBuilder();
      using (var server = serverOnTestPort(output))
        try
        {
          Assert.True(waitFor(output, "Сервер запущен"), output.ToString());
          test();
        }
        finally
        {
          server.Kill();
        }
    }

    [Fact]
    public void SettingsDialogSavesChangedValue()
    {
      // второй шаг - как после перезапуска: настройки читаются заново
      // диалог открывается из главного окна: модули окна получают изменение настроек
      withServer(() => inClientDomain(domain => Assert.Equal(domain.GetData("changed"), domain.GetData("reloaded")), () =>
      {
        var main = Program.Open(new aisDbSet { Id = 1, Name = "Тестовая база 1" });
        main.Show();
        var settings = new ais7UserSettings();
        settings.Load();
        bool changed = !(bool)settings[ais7UserSettings.Param.UseColorInList];
        using (var form = new ais7FormUserSettings(settings))
        {
          var tree = (DevExpress.XtraTreeList.TreeList)typeof(ais7FormUserSettings).GetField("treeListSettings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
          tree.Nodes.SelectMany(root => root.Nodes).Single(n => (ais7UserSettings.Param)n.GetValue(2) == ais7UserSettings.Param.UseColorInList).SetValue(1, changed);
          var apply = (Button)typeof(ais7FormUserSettings).GetField("buttonApply", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
          form.Show();
          apply.Enabled = true;
          apply.PerformClick();
          Assert.Equal(DialogResult.OK, form.DialogResult);
        }
        main.Close();
        AppDomain.CurrentDomain.SetData("changed", changed);
      }, () =>
      {
        var reloaded = new ais7UserSettings();
        reloaded.Load();
        AppDomain.CurrentDomain.SetData("reloaded", reloaded[ais7UserSettings.Param.UseColorInList]);
      }));
    }

    [Fact]
    public void ServerMessageReachesCallback()
    {
      var output = new StringBuilder();
      using (var server = run("AisServerService.exe", output))
        try
        {
          Assert.True(waitFor(output, "Сервер запущен"), output.ToString());
          inClientDomain(null, () =>
          {
            int port = int.Parse(ConfigurationManager.OpenExeConfiguration(Path.Combine(binDir, "AisServerService.exe")).AppSettings.Settings["port"].Value);
            var start = aisBinding.Connect<IaisClientStart>("127.0.0.1", port);
            Assert.NotEqual(Guid.Empty, start.CheckUser(1));
            var form = Program.Open(new aisDbSet { Id = 1, Name = "Тестовая база 1" });
            form.Show();

            // администратор завершает работу клиента (как users kick): опрос передает сообщение модулю 050, окно закрывается
            var admin = aisBinding.Connect<Iais7Admin>("127.0.0.1", port);
            admin.DoMessage(admin.GetConnectedUsers().Select(u => u.moduleId).ToList(), new aisMessage4User((int)ais7ModuleMessageId.ClosingClientMessage, ""));
            Program.Poll(start, 1);
            Assert.True(form.IsDisposed);
            start.Disconnect(1);
          });
        }
        finally
        {
          server.Kill();
        }
    }

    /// <summary>
    /// Сервер из bin/ на порту клиентского домена (настройка тестов): ссылки на файлы bin/ и своя настройка
    /// </summary>
    internal static Process serverOnTestPort(StringBuilder output)
    {
      string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AisServerOnTestPort");
      if (Directory.Exists(dir)) Directory.Delete(dir, true);
      Process.Start("cp", $"-rs \"{binDir}\" \"{dir}\"").WaitForExit();
      string config = Path.Combine(dir, "AisServerService.exe.config");
      string text = File.ReadAllText(Path.Combine(binDir, "AisServerService.exe.config"));
      File.Delete(config);
      File.Delete(Path.Combine(dir, "AisServerService.exe"));
      File.Copy(Path.Combine(binDir, "AisServerService.exe"), Path.Combine(dir, "AisServerService.exe"));
      File.WriteAllText(config, text.Replace("key=\"port\" value=\"9991\"", "key=\"port\" value=\"" + ConfigurationManager.AppSettings["port"].Trim() + "\""));
      return run(Path.Combine(dir, "AisServerService.exe"), output);
    }

    /// <summary>
    /// Запуск клиента (Program.Main) при сервере на порту тестов, код выхода - 1: в модальных окнах нажимается клавиша key
    /// (Keys.None и то, что не закрыли 10 нажатий, - кнопка OK); возвращает журнал клиента
    /// </summary>
    static string start(Keys key)
    {
      var output = new StringBuilder();
      using (var server = serverOnTestPort(output))
        try
        {
          Assert.True(waitFor(output, "Сервер запущен"), output.ToString());
          clientDomain.Value.SetData("key", key);
          string log = null;
          inClientDomain(domain => log = (string)domain.GetData("log"), () =>
          {
            var log = new StringWriter();
            var console = Console.Out;
            var pressed = (Keys)AppDomain.CurrentDomain.GetData("key");
            bool done = false;
            new Thread(() =>
            {
              for (int presses = 0; !done; Thread.Sleep(500))
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                  bool ok = pressed == Keys.None || presses++ > 10;
                  form.BeginInvoke(new Action(() =>
                  {
                    if (ok) form.DialogResult = DialogResult.OK;
                    else typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { pressed });
                  }));
                }
            }) { IsBackground = true }.Start();
            Console.SetOut(log);
            try
            {
              Assert.Equal(1, Program.Main(new string[0]));
            }
            finally
            {
              done = true;
              Console.SetOut(console);
            }
            AppDomain.CurrentDomain.SetData("log", log.ToString());
          });
          return log;
        }
        finally
        {
          server.Kill();
        }
    }

    [Fact]
    public void StartEndsWithLicenceRefusal()
    {
      // выбор базы и сообщение об ошибке закрываются кнопкой OK
      string log = start(Keys.None);
      Assert.True(log.Contains("Слот лицензии"), log);
    }

    [Fact]
    public void StartEndsWhenDatabaseChoiceIsCancelled()
    {
      // Escape в выборе базы: база не выбрана, пользователь не проверяется
      string log = start(Keys.Escape);
      Assert.False(log.Contains("Слот лицензии"), log);
    }

    [Fact]
    public void StartWithServerDownSaysSoAndEnds()
    {
      var output = new StringBuilder();
      using (var client = run("AisClient.exe", output))
        try
        {
          Assert.True(waitFor(output, "недоступен"), output.ToString());
        }
        finally
        {
          if (!client.HasExited) client.Kill();
        }
    }
  }
}
