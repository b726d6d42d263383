using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Ais7Admin;
using Ais7Database;
using Ais7UserConfig;
using Ais7Utils;
using AisDatabaseCore;
using AisIssoCore.Notes;
using AisModuleCore;
using DevExpress.XtraEditors.Repository;
using WebServer;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Задания, которым нужен веб-сервер: стенд-ин stubs/WebServer на адресе ключа Portal над копией образца данных (bin/web)
  /// </summary>
  public class WebServerTests
  {
    static readonly string binDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin"));

    internal class webStandIn : IDisposable
    {
      internal readonly string folder = Path.Combine(Path.GetTempPath(), "web" + Guid.NewGuid().ToString("N"));
      readonly webServer server;

      public webStandIn()
      {
        string sample = Path.Combine(binDir, "web");
        foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
        {
          string copy = folder + file.Substring(sample.Length);
          Directory.CreateDirectory(Path.GetDirectoryName(copy));
          File.Copy(file, copy);
        }
        server = new webServer(folder);
        server.Start(int.Parse(ConfigurationManager.AppSettings["Portal"].Split(':')[1]));
      }

      public void Dispose()
      {
        server.Stop();
        Directory.Delete(folder, true);
      }
    }

    // контракты образца (сервер, запущенный при веб-сервере, пишет их в I_SORG)
    static readonly aisDatabase462 db = aisDatabase462.FromConnectionString(aisDatabaseConfig.ConnectionFromValues("127.0.0.1", 5432, "ais7", "ais", "ais"));

    /// <summary>
    /// Модуль БД сервера с модулем ключа, как на сервере: без него каждый запрос с фильтром ролей пользователя оставляет
    /// открытое соединение (aisDatabase462.connection), пока их не останется ни одного
    /// </summary>
    internal static aisDatabase462 database()
    {
      if (aisAppCoordinator.Instance == null) aisAppCoordinator.Init();
      if (!aisAppCoordinator.Instance.IsModuleTypeLoaded(typeof(IaisSystemId))) aisAppCoordinator.Instance.AddModule(new AisSystemID.aisSystemID());
      return db;
    }

    static void dropContracts() => database().ExecSQL(new aisDbSettings(0), "delete from i_sorg where cid in (1201, 1202)");

    [Fact]
    public void TypedIssoContractWritesContractsOfStructures()
    {
      dropContracts();
      Func<DataTable> rows = () => db.ExecSQLReader(new aisDbSettings(0), "select c_isso, c_typ_org, c_org, prim from i_sorg where cid in (1201, 1202) order by c_isso");
      using (var server = new monoProcess("AisServerService.exe"))
        try
        {
          Assert.True(server.WaitFor("Сервер запущен"), server.Output);
          // при запуске сервера веб-сервера нет: обновление контрактов не удалось
          Assert.True(server.WaitFor("ContractsInfo"), server.Output);
          Assert.Empty(rows().Rows);
          using (new webStandIn())
          {
            server.WriteLine("IssoContract");
            DataTable t = rows();
            for (int i = 0; i < 600 && t.Rows.Count < 2; i++, Thread.Sleep(100))
              t = rows();
            Assert.Equal(new object[] { 1, (short)6, 1, "Обследование мостов, контракт № 12-О", 3, (short)2, 2, "Содержание путепроводов, контракт № 12-С" },
              t.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray));
          }
        }
        finally
        {
          dropContracts();
        }
    }

    [Fact]
    public void PostedNoteIsReadBackAndDeleted()
    {
      if (aisAppCoordinator.Instance == null) aisAppCoordinator.Init();
      using (new webStandIn())
      {
        var api = new aisWebApiNotes();
        Guid id = api.SaveNote(new aisNote { CIsso = 3, Public = true, Subject = "Осмотр", NoteText = "Трещина в плите пролета 2" }, "ivanov@example.org", "most-101");
        var note = Assert.Single(api.GetNotes(3, "ivanov", "most-101"));
        Assert.Equal(id, note.Id);
        Assert.Equal("Трещина в плите пролета 2", note.NoteText);
        Assert.Empty(api.GetNotes(4, "ivanov", "most-101"));
        Assert.True(api.DeleteNote(note, "ivanov", "most-101"));
        Assert.Empty(api.GetNotes(3, "ivanov", "most-101"));
      }
    }

    /// <summary>
    /// Копия сервера из bin/ на порту, который читает клиентский домен (tests/App.config): файлы - жесткие ссылки на bin/, свой .config
    /// (в нем и другие ключи settings: "ключ=значение") в каталоге folder тестовой сборки
    /// </summary>
    internal static monoProcess serverOnClientPort(string[] settings = null, string folder = "server")
    {
      string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
      if (Directory.Exists(dir)) Directory.Delete(dir, true);
      Directory.CreateDirectory(Path.GetDirectoryName(dir));
      Process.Start("cp", $"-al \"{binDir}\" \"{dir}\"").WaitForExit();
      string config = Path.Combine(dir, "AisServerService.exe.config"), text = File.ReadAllText(config);
      File.Delete(config);
      foreach (var kv in (settings ?? new string[0]).Append("port=" + ConfigurationManager.AppSettings["port"].Trim()).Select(s => s.Split('=')))
        text = Regex.Replace(text, $"key=\"{kv[0]}\" value=\"[^\"]*\"", $"key=\"{kv[0]}\" value=\"{kv[1]}\"");
      File.WriteAllText(config, text);
      return new monoProcess(Path.Combine(dir, "AisServerService.exe"));
    }

    [Fact]
    public void SettingsDialogListsPortalUsersAndRefusesWrongPassword()
    {
      try
      {
        using (new webStandIn())
        using (var server = serverOnClientPort())
        {
          Assert.True(server.WaitFor("Сервер запущен"), server.Output);
          ClientTests.inClientDomain(null, () =>
          {
            var fields = BindingFlags.NonPublic | BindingFlags.Instance;
            var settings = new ais7UserSettings();
            settings.Load();
            using (AisClient.Program.Open(new aisDbSet { Id = 1, Name = "Тестовая база 1" }))
            using (var form = new ais7FormUserSettings(settings))
            {
              var tree = (DevExpress.XtraTreeList.TreeList)typeof(ais7FormUserSettings).GetField("treeListSettings", fields).GetValue(form);
              var nodes = tree.Nodes.SelectMany(root => root.Nodes).ToDictionary(n => (ais7UserSettings.Param)n.GetValue(2));
              var editor = (RepositoryItemLookUpEdit)nodes[ais7UserSettings.Param.PortalUserId].GetValue(3);
              Assert.False(editor.ReadOnly);
              Assert.Equal(new[] { "[Не сопоставлено]", "Иванов Иван Петрович", "Петрова Анна Сергеевна" }, ((IEnumerable<ais7ListItem>)editor.DataSource).Select(i => i.Name));

              // сообщение об отказе закрывается, его текст запоминается
              string message = null;
              var timer = new System.Windows.Forms.Timer { Interval = 100 };
              timer.Tick += delegate
              {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Text == "Настройки");
                if (box == null) return;
                message = string.Join(" ", box.GetType().GetFields(fields).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)));
                box.Close();
              };
              var apply = (Button)typeof(ais7FormUserSettings).GetField("buttonApply", fields).GetValue(form);
              form.Show();
              timer.Start();
              nodes[ais7UserSettings.Param.PortalUserId].SetValue(1, 101);
              nodes[ais7UserSettings.Param.PortalUserPass].SetValue(1, "неверный");
              apply.Enabled = true;
              apply.PerformClick();
              Assert.Contains("пароль неверен", message);
              Assert.NotEqual(DialogResult.OK, form.DialogResult);

              message = null;
              nodes[ais7UserSettings.Param.PortalUserPass].SetValue(1, "most-101");
              apply.PerformClick();
              timer.Stop();
              Assert.Null(message);
              Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            settings[ais7UserSettings.Param.PortalUserId] = 0;
            settings[ais7UserSettings.Param.PortalUserPass] = "";
            settings.Save();
          });
        }
      }
      finally
      {
        dropContracts();
      }
    }
  }
}
