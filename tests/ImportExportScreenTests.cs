using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ais7Admin;
using Ais7Admin.WCF;
using Ais7ClientModuleImportExport.Forms;
using Ais7ClientModuleIssoList;
using Ais7ImportExportCore.FileContents;
using Ais7IssoList;
using AisClient;
using AisDatabaseCore;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Мастера экспорта и импорта (003) в главном окне клиента (база 1, как Program.Open после допуска); в диалоге файла
  /// отвечается имя файла, в мастере нажимаются кнопки, которые нажал бы пользователь
  /// </summary>
  public class ImportExportWizardTests : IClassFixture<RunningServer>
  {
    const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    readonly monoProcess server;

    public ImportExportWizardTests(RunningServer running) => server = (monoProcess)typeof(RunningServer).GetField("server", any).GetValue(running);

    static T field<T>(object o, string name) => (T)o.GetType().GetField(name, any).GetValue(o);

    static void open()
    {
      if (!(aisUICoordinator.Instance.ApplicationForm is Form f) || f.IsDisposed)
        Program.Open(new aisDbSet { Id = 1, Name = "Тестовая база 1" }).Show();
    }

    static BarItem ribbonItem(string page, string group, string caption) =>
      aisUICoordinator.Instance.ApplicationRibbon.Pages.GetPageByText(page)?.Groups.GetGroupByText(group)?.ItemLinks
        .Select(l => l.Item).FirstOrDefault(i => i.Caption == caption);

    static IEnumerable<Button> buttons(Control c) => c.Controls.Cast<Control>().SelectMany(i => (i is Button b ? new[] { b } : new Button[0]).Concat(buttons(i)));

    /// <summary>Тест в домене клиента: его ошибка (с журналом клиента) передается в домен тестов</summary>
    static void run(CrossAppDomainDelegate test) => ClientTests.inClientDomain(domain => Assert.True(domain.GetData("error") == null, (string)domain.GetData("error")), test);

    static void guard(Action test)
    {
      var console = Console.Out;
      var log = new StringWriter();
      Console.SetOut(log);
      try { test(); AppDomain.CurrentDomain.SetData("error", null); }
      catch (Exception ex) { AppDomain.CurrentDomain.SetData("error", ex + Environment.NewLine + log); }
      finally { Console.SetOut(console); }
    }

    /// <summary>Файл экспорта (путь - один в обоих доменах)</summary>
    static readonly string file = Path.Combine(Path.GetTempPath(), "ImportExportWizardTests.bin");

    /// <summary>Строки таблиц файла у сооружений 1 и 2, как текст, без миниатюр (импорт их сбрасывает)</summary>
    static string[] rows()
    {
      using (var contents = new BinaryFileContents(file))
        return contents.TableNames.SelectMany(t => aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader($"select * from {t} where c_isso in (1, 2)")
          .Rows.Cast<DataRow>().Select(r => t + ": " + string.Join("; ", r.ItemArray.Where((v, i) => r.Table.Columns[i].ColumnName != "preview")))).OrderBy(s => s).ToArray();
    }

    [Fact]
    public void ExportWizardWritesBinFileOfTwoStructuresThatServerImportReadsBack()
    {
      File.Delete(file);
      run(() => guard(() =>
      {
        open();
        // пользователь подключен, как при запуске клиента (Program.Main): его права - на сервере
        Assert.NotEqual(Guid.Empty, IAis7Connect.aisBinding.GetChannel<IaisClientStart>().CheckUser(1));
        var list = aisAppCoordinator.Instance.GetModule<ais7ClientModuleIssoList>(new aisModuleParams(aisModuleParamKey.startOption, ais7IssoList.DefaultStartOption));
        var view = (GridView)field<GridControl>(list, "grid").MainView;
        view.ClearSelection();
        foreach (int c in new[] { 1, 2 }) view.SelectRow(view.LocateByValue("c_isso", c));
        Assert.Equal(new[] { 1, 2 }, aisUICoordinator.Instance.ActiveIssoList.OrderBy(i => i));

        // мастер: "Далее", кнопка выбора файла (в диалоге - имя файла), по окончании экспорта - "Готово"
        bool done = false, chosen = false;
        new Thread(() =>
        {
          while (!done)
          {
            Thread.Sleep(300);
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
              form.BeginInvoke(new Action(() =>
              {
                var dialog = form.GetType().GetFields(any).Select(f => f.GetValue(form)).OfType<FileDialog>().FirstOrDefault();
                if (dialog != null)
                {
                  ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", any).GetValue(dialog)).Text = file;
                  typeof(FileDialog).GetMethod("OnClickOpenSaveButton", any).Invoke(dialog, new object[] { null, EventArgs.Empty });
                }
                else if (form is ais7FormExportWizard && !form.IsDisposed)
                {
                  var next = buttons(form).Where(b => b.Visible && b.Enabled).ToArray();
                  if (next.FirstOrDefault(b => b.Text == "..." && !chosen) is Button select) { chosen = true; select.PerformClick(); }
                  else next.FirstOrDefault(b => b.Text == "Далее >" || b.Text == "Готово")?.PerformClick();
                }
              }));
          }
        }) { IsBackground = true }.Start();
        try { typeof(BarItem).GetMethod("OnClick", any).Invoke(ribbonItem("Главная", "Дополнительные функции", "Экспорт данных"), new object[] { null }); }
        finally { done = true; }

        using (var contents = new BinaryFileContents(file))
          Assert.Equal(new[] { 1, 2 }, contents.header.issolist.OrderBy(i => i));
        string[] before = rows();
        Assert.Contains(before, r => r.StartsWith("i_opora: 1; 2; О-2"));
        using (var contents = new BinaryFileContents(file))
          foreach (string t in contents.TableNames.AsEnumerable().Reverse())
            aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL($"delete from {t} where c_isso in (1, 2)");
        Assert.Empty(rows());
        AppDomain.CurrentDomain.SetData("before", before);
      }));

      // команда сервера IMPORT возвращает удаленные сооружения из файла
      server.WriteLine("IMPORT " + file);
      Assert.True(server.WaitFor($"Импорт файла {Path.GetFileName(file)} завершен"), server.Output);
      run(() => guard(() => Assert.Equal((string[])AppDomain.CurrentDomain.GetData("before"), rows())));
      File.Delete(file);
    }

    [Fact]
    public void ImportWizardWithoutKeyStopsAtKeyCheck()
    {
      run(() => guard(() =>
      {
        open();
        Assert.NotNull(ribbonItem("Главная", "Дополнительные функции", "Экспорт данных"));
        // кнопка мастера импорта - только при ключе системы: с заглушкой ключа его нет, и мастер с ленты не открыть
        Assert.Equal(0, aisAppCoordinator.Instance.GetModule<Iais7Admin>().GetKeyID());
        Assert.Null(ribbonItem("Администрирование", "Дополнительные функции", "Импорт данных"));
      }));
    }
  }
}
