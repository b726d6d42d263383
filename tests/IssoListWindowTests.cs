using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Ais7Admin;
using Ais7ClientModuleIssoList;
using Ais7IssoList;
using AisClient;
using AisClientModuleIssoView;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Список сооружений и рабочие списки (004) в главном окне клиента (база 2: сооружения 3, 4 на дороге 2, 1900 на дороге 1);
  /// диалоги выбора файла и вопросы отвечаются, как ответил бы пользователь
  /// </summary>
  public class IssoListWindowTests : IClassFixture<RunningServer>
  {
    const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    internal static T field<T>(object o, string name)
    {
      for (var t = o.GetType(); t != null; t = t.BaseType)
        if (t.GetField(name, any) is FieldInfo f) return (T)f.GetValue(o);
      throw new MissingFieldException(o.GetType().Name, name);
    }

    static void call(object o, string name, params object[] args) => o.GetType().GetMethod(name, any).Invoke(o, args);

    static void open()
    {
      if (!(aisUICoordinator.Instance.ApplicationForm is Form f) || f.IsDisposed)
        Program.Open(new aisDbSet { Id = 2, Name = "Тестовая база 2" }).Show();
    }

    static ais7ClientModuleIssoList list()
    {
      open();
      return aisAppCoordinator.Instance.GetModule<ais7ClientModuleIssoList>(new aisModuleParams(aisModuleParamKey.startOption, ais7IssoList.DefaultStartOption));
    }

    internal static GridView view(object module) => (GridView)field<GridControl>(module, "grid").MainView;

    static int[] shown(object module) =>
      ((DataTable)field<GridControl>(module, "grid").DataSource).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["c_isso"])).OrderBy(i => i).ToArray();

    /// <summary>Нажатие кнопки ленты модуля (пункты выпадающего меню "Открыть список" модуль кладет прямо в элементы ленты)</summary>
    static void click(aisClientInterfaceModule module, string caption) =>
      typeof(BarItem).GetMethod("OnClick", any).Invoke(field<List<BarItem>>(module, "barItems").FirstOrDefault(i => i.Caption == caption) ??
        aisUICoordinator.Instance.ApplicationRibbon.Items.Last(i => i.Caption == caption), new object[] { null });

    internal static void select(GridView gv, params int[] cIsso)
    {
      // фокус - первой строке, затем выделение (перевод фокуса выделяет одну строку)
      gv.FocusedRowHandle = gv.LocateByValue("c_isso", cIsso[0]);
      gv.ClearSelection();
      foreach (int c in cIsso) gv.SelectRow(gv.LocateByValue("c_isso", c));
    }

    /// <summary>
    /// Выполняет действие, отвечая на его окна: в диалоге файла - имя файла, на вопрос - "Да", прочие окна закрываются;
    /// возвращает типы показанных окон
    /// </summary>
    static List<string> answering(string file, Action job)
    {
      var seen = new List<string>();
      var handled = new HashSet<Form>();
      bool done = false;
      new Thread(() =>
      {
        while (!done)
        {
          Thread.Sleep(300);
          foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !handled.Contains(f)).ToArray())
          {
            handled.Add(form);
            form.BeginInvoke(new Action(() =>
            {
              var dialog = form.GetType().GetFields(any).Select(f => f.GetValue(form)).OfType<FileDialog>().FirstOrDefault();
              lock (seen) seen.Add(dialog?.GetType().Name ?? form.GetType().Name);
              if (dialog == null)
                form.DialogResult = DialogResult.Yes;
              else
              {
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", any).GetValue(dialog)).Text = file;
                typeof(FileDialog).GetMethod("OnClickOpenSaveButton", any).Invoke(dialog, new object[] { null, EventArgs.Empty });
              }
            }));
          }
        }
      }) { IsBackground = true }.Start();
      try { job(); }
      finally { done = true; }
      return seen;
    }

    /// <summary>Тест в домене клиента: его ошибка передается в домен тестов</summary>
    static void run(CrossAppDomainDelegate test) => ClientTests.inClientDomain(domain => Assert.True(domain.GetData("error") == null, (string)domain.GetData("error")), test);

    internal static void guard(Action test)
    {
      // журнал клиента - не в вывод хоста тестов
      var console = Console.Out;
      var log = new StringWriter();
      Console.SetOut(log);
      try { test(); AppDomain.CurrentDomain.SetData("error", null); }
      catch (Exception ex) { AppDomain.CurrentDomain.SetData("error", ex + Environment.NewLine + log); }
      finally { Console.SetOut(console); }
    }

    [Fact]
    public void ListShowsStructuresAndFiltersByKmAndRoad() => run(() => guard(ListShowsStructuresAndFiltersByKmAndRoadInClient));

    static void ListShowsStructuresAndFiltersByKmAndRoadInClient()
    {
      var module = list();
      Assert.Superset(new HashSet<int> { 3, 4, 1900 }, new HashSet<int>(shown(module)));
      Assert.DoesNotContain(1, shown(module));

      var filters = field<aisIssoListQueryGenerator>(module, "queryGenerator");
      filters.tbWIsso.EditValue = "30-";
      Assert.Contains(4, shown(module));
      Assert.DoesNotContain(3, shown(module));
      Assert.DoesNotContain(1900, shown(module));
      Assert.Equal("30 - ..", filters.tbWIsso.EditValue);

      // пустое поле км - без условия по расположению
      filters.tbWIsso.EditValue = "";
      Assert.Contains(3, shown(module));

      filters.cbDor.SelectItems(1);
      Assert.Equal(new[] { 1900 }, shown(module));
      filters.cbDor.ClearSelection();
      Assert.Contains(4, shown(module));
    }

    [Fact]
    public void WorkListOfTwoRowsSavedOpenedAndExported() => run(() => guard(WorkListOfTwoRowsSavedOpenedAndExportedInClient));

    static void WorkListOfTwoRowsSavedOpenedAndExportedInClient()
    {
      var module = list();
      select(view(module), 3, 4);
      var table = aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>(new aisModuleParams(aisModuleParamKey.ListIsViewedMode, ais7IssoList.DefaultStartOption));
      var work = table.CreateNew("Проверочный " + Guid.NewGuid().ToString("N").Substring(0, 8));
      try
      {
        // "В Рабочий список" списка сооружений: в текущий рабочий список после вопроса
        answering(null, () => call(module, "bToTable_ItemClick", null, null));
        Assert.Equal(new[] { 3, 4 }, shown(table));

        string file = Path.Combine(Path.GetTempPath(), "worklist_" + Guid.NewGuid().ToString("N") + ".txt");
        answering(file, () => click(table, "Сохранить список"));
        Assert.Equal(new[] { "3", "4" }, File.ReadAllLines(file).OrderBy(s => s));

        table.ClearList(work);
        Assert.Empty(shown(table));
        answering(file, () => click(table, "Открыть список"));
        Assert.Equal(new[] { 3, 4 }, shown(table));

        view(table).SelectAll();
        string gpx = Path.ChangeExtension(file, ".gpx");
        answering(gpx, () => click(table, "GPX (GPS eXchange Format)"));
        var points = XDocument.Load(gpx).Descendants().Where(e => e.Name.LocalName == "wpt").ToArray();
        Assert.Equal(new[] { "31+700", "5+000" }, points.Select(p => p.Elements().First(e => e.Name.LocalName == "name").Value).OrderBy(s => s));
        Assert.All(points, p => Assert.StartsWith("55.7", (string)p.Attribute("lat")));
      }
      finally
      {
        aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLReader("delete from s_table where c_table = @c_table returning c_table",
            new[] { new AisDatabaseCore.aisDbParam { PName = "c_table", PType = AisDatabaseCore.aisDbDataType.db_integer, PValue = (int)work.ListID } });
      }
    }

    [Fact]
    public void PopupAsksForCardAndOpensInfoOfFocusedStructure() => run(() => guard(PopupAsksForCardAndOpensInfoOfFocusedStructureInClient));

    static void PopupAsksForCardAndOpensInfoOfFocusedStructureInClient()
    {
      var module = list();
      select(view(module), 4);
      var popup = field<ContextMenuStrip>(module, "gridPopup");
      // карточку открывает запуск ее модуля, а он спрашивает доступ к сооружению: без ключа системы сервер отказывает,
      // сообщение об этом закрывается
      var console = Console.Out;
      var log = new StringWriter();
      Console.SetOut(log);
      List<string> refused;
      try { refused = answering(null, () => popup.Items.Cast<ToolStripItem>().First(i => i.Text == "Открыть сооружение").PerformClick()); }
      finally { Console.SetOut(console); }
      Assert.Contains("MessageBoxForm", refused);
      Assert.True(log.ToString().Contains("Работа с сооружением 4 заблокирована"), log.ToString());
      Assert.DoesNotContain(aisAppCoordinator.Instance.Modules.OfType<aisClientModuleIssoView>(), card => card.CIsso == 4);

      var shownForms = answering(null, () => popup.Items.Cast<ToolStripItem>().First(i => i.Text == "Информация о сооружении").PerformClick());
      Assert.Contains("ais7IssoInfoView", shownForms);
    }
  }
}
