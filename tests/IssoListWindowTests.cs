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
using Ais7Admin.ClientModules;
using Ais7ClientModuleIssoIssoList;
using Ais7ClientModuleIssoList;
using Ais7IssoList;
using AisClient;
using AisClientModuleIssoView;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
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
      press(field<List<BarItem>>(module, "barItems").FirstOrDefault(i => i.Caption == caption) ?? aisUICoordinator.Instance.ApplicationRibbon.Items.Last(i => i.Caption == caption));

    static void press(BarItem item) => typeof(BarItem).GetMethod("OnClick", any).Invoke(item, new object[] { null });

    internal static void select(GridView gv, params int[] cIsso)
    {
      // фокус - первой строке, затем выделение (перевод фокуса выделяет одну строку)
      gv.FocusedRowHandle = gv.LocateByValue("c_isso", cIsso[0]);
      gv.ClearSelection();
      foreach (int c in cIsso) gv.SelectRow(gv.LocateByValue("c_isso", c));
    }

    /// <summary>
    /// Выполняет действие, отвечая на его окна: в диалоге файла - имя файла, в окне выбора из списка отмечается строка,
    /// содержащая pick, и "ОК", на вопрос - "Да", прочие окна закрываются; возвращает типы показанных окон
    /// </summary>
    static List<string> answering(string file, Action job, string pick = null)
    {
      var seen = new List<string>();
      var handled = new HashSet<Form>();
      bool done = false;
      new Thread(() =>
      {
        while (!done)
        {
          Thread.Sleep(300);
          // окна следующего шага - уже не этого действия
          if (done) break;
          foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !handled.Contains(f)).ToArray())
          {
            handled.Add(form);
            form.BeginInvoke(new Action(() =>
            {
              var dialog = form.GetType().GetFields(any).Select(f => f.GetValue(form)).OfType<FileDialog>().FirstOrDefault();
              lock (seen) seen.Add(dialog?.GetType().Name ?? form.GetType().Name);
              var choice = form.Controls.OfType<CheckedListBox>().FirstOrDefault();
              if (choice != null && pick != null)
              {
                choice.SelectedIndex = choice.Items.Cast<object>().ToList().FindIndex(i => i.ToString().Contains(pick));
                choice.SetItemChecked(choice.SelectedIndex, true);
                form.DialogResult = DialogResult.OK;
              }
              else if (dialog == null)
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
      // заголовки колонок - из описаний полей схемы, местоположение - км+м, как в запросной подсистеме
      var grid = field<GridControl>(module, "grid");
      Assert.DoesNotContain(grid.Columns.Cast<DataGridViewColumn>(), c => c.HeaderText == "[нет сведений]");
      var wIsso = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "w_isso");
      Assert.Equal("5+000", grid.Rows[view(module).LocateByValue("c_isso", 3)].Cells[wIsso.Index].FormattedValue);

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

    /// <summary>Новый рабочий список (текущий), удаляемый после действия</summary>
    static void inWorkList(Action<ais7ClientModuleTable, ais7Table> job)
    {
      var table = aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>(new aisModuleParams(aisModuleParamKey.ListIsViewedMode, ais7IssoList.DefaultStartOption));
      var work = table.CreateNew("Проверочный " + Guid.NewGuid().ToString("N").Substring(0, 8));
      try { job(table, work); }
      finally
      {
        aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLReader("delete from s_table where c_table = @c_table returning c_table",
            new[] { new AisDatabaseCore.aisDbParam { PName = "c_table", PType = AisDatabaseCore.aisDbDataType.db_integer, PValue = (int)work.ListID } });
      }
    }

    /// <summary>
    /// Мышь над строками списка сооружений и рабочего списка: без кнопки и с левой кнопкой, сдвинутой от точки нажатия не
    /// больше чем на 2 точки, перетаскивание не начинается, списки открыты
    /// </summary>
    [Fact]
    public void MouseOverListsStartsNoDrag() => run(() => guard(MouseOverListsStartsNoDragInClient));

    /// <summary>Сооружения рабочего списка, как их хранит база</summary>
    static int[] inList(ais7Table work) =>
      aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLReader("select c_isso from i_isso where " + ais7IssoList.ForTableFilter(work.ListID, 2))
        .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).OrderBy(i => i).ToArray();

    static void MouseOverListsStartsNoDragInClient()
    {
      var lists = new object[] { list(), aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>(new aisModuleParams(aisModuleParamKey.ListIsViewedMode, ais7IssoList.DefaultStartOption)) };
      inWorkList((table, work) =>
      {
        table.AddIssoList(new[] { 3 }, ais7TableAddIssoMode.Add, true);
        foreach (var module in lists)
        {
          var grid = field<GridControl>(module, "grid");
          var cell = grid.GetCellDisplayRectangle(1, 0, false);
          var at = new System.Drawing.Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
          Assert.True(view(module).CalcHitInfo(at).InRow);
          call(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0));
          call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
          call(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, at.X + 1, at.Y + 1, 0));
          call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, at.X + 1, at.Y + 1, 0));
          Assert.False(((aisClientInterfaceModule)module).ModuleForm.IsDisposed);
        }
      });
    }

    /// <summary>
    /// Список ИССО по маршруту: "Добавить дороги" открывает каталог дорог, отмеченная дорога встает в список (с км начала
    /// и конца); участок до 41 км находит ее сооружения (с проездом по ходу км), "В Рабочий список" кладет их в выбранный рабочий список
    /// </summary>
    [Fact]
    public void RouteListOfRoadFromCatalogSentToWorkList() => run(() => guard(RouteListOfRoadFromCatalogSentToWorkListInClient));

    static void RouteListOfRoadFromCatalogSentToWorkListInClient()
    {
      open();
      var route = aisAppCoordinator.Instance.GetModule<ais7ClientModuleIssoFromTrace>();
      var tree = field<DevExpress.XtraTreeList.TreeList>(route, "treeDorList");
      tree.Nodes.Clear();
      Assert.Contains("aisCatalogFormDor", answering(null, () => press(field<BarItem>(route, "bAdd")), "Тестовая дорога вторая"));
      Assert.Equal("Т-2 Тестовая дорога вторая", tree.Nodes.Single().GetValue(0).ToString());
      Assert.Equal("0.000 - 50.000", tree.Nodes.Single().GetValue(1));

      tree.FocusedNode = tree.Nodes[0];
      tree.FocusedColumn = tree.Columns[3];
      tree.ShowEditor();
      ((DevExpress.XtraEditors.SpinEdit)tree.ActiveEditor).Value = 41;
      inWorkList((table, work) =>
      {
        answering(null, () => press(field<BarItem>(route, "bToTable")), work.ListName);
        Assert.Equal(new[] { 5 }, inList(work));
      });
      route.ModuleForm.Close();
    }

    /// <summary>
    /// Канал команд клиента: команду ADDTOLIST регистрирует рабочий список; исполнитель канала (его служба) добавляет
    /// сооружения текущей базы в выбранный список
    /// </summary>
    [Fact]
    public void CommandAddToListFillsChosenWorkList() => run(() => guard(CommandAddToListFillsChosenWorkListInClient));

    static void CommandAddToListFillsChosenWorkListInClient()
    {
      open();
      inWorkList((table, work) =>
      {
        answering(null, () => new ais7CommandExecutor().Execute("ADDTOLIST ADD 3, 4 1"), work.ListName);
        Assert.Equal(new[] { 3, 4 }, inList(work));
      });
    }

    /// <summary>
    /// Команда ADDTOLIST KEEPTHIS для рабочего списка, еще не показанного (вкладка не первая): в списке остаются только
    /// названные сооружения
    /// </summary>
    [Fact]
    public void CommandKeepThisTrimsListNotShownYet() => run(() => guard(CommandKeepThisTrimsListNotShownYetInClient));

    static void CommandKeepThisTrimsListNotShownYetInClient()
    {
      open();
      var db = aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
      // рабочий список читает списки пользователя заново при запуске и показывает первый из них
      if (aisAppCoordinator.Instance.IsModuleStarted<ais7ClientModuleTable>())
        aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>().ModuleForm.Close();
      var lists = new List<Tuple<short, string>>();
      foreach (int n in new[] { -1000, 1000 })
      {
        var name = "Проверочный " + Guid.NewGuid().ToString("N").Substring(0, 8);
        var id = Convert.ToInt16(db.ExecSQLReader("insert into s_table (c_table, n_table, user_id, n, c_database) select coalesce(max(c_table), 0) + 1, @name, @user, @n, 2 from s_table returning c_table",
          new[] { new AisDatabaseCore.aisDbParam { PName = "name", PType = AisDatabaseCore.aisDbDataType.db_text, PValue = name },
            new AisDatabaseCore.aisDbParam { PName = "user", PType = AisDatabaseCore.aisDbDataType.db_text, PValue = aisAppCoordinator.Instance.UserSid },
            new AisDatabaseCore.aisDbParam { PName = "n", PType = AisDatabaseCore.aisDbDataType.db_integer, PValue = n } }).Rows[0][0]);
        lists.Add(Tuple.Create(id, name));
      }
      try
      {
        db.ExecSQL($"insert into i_table (c_table, c_isso) values ({lists[1].Item1}, 3), ({lists[1].Item1}, 4)");
        aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>(new aisModuleParams(aisModuleParamKey.ListIsViewedMode, ais7IssoList.DefaultStartOption));
        answering(null, () => new ais7CommandExecutor().Execute("ADDTOLIST KEEPTHIS 3"), lists[1].Item2);
        Assert.Equal(new object[] { 3 }, db.ExecSQLReader($"select c_isso from i_table where c_table = {lists[1].Item1}").Rows.Cast<DataRow>().Select(r => r[0]));
      }
      finally
      {
        foreach (var work in lists)
          db.ExecSQLReader("delete from s_table where c_table = @c_table returning c_table",
            new[] { new AisDatabaseCore.aisDbParam { PName = "c_table", PType = AisDatabaseCore.aisDbDataType.db_integer, PValue = (int)work.Item1 } });
      }
    }

    /// <summary>
    /// "Отобразить на карте" рабочего списка: сооружение с координатами уходит на страницу карт веб-сервера, ее адрес -
    /// программе, сопоставленной адресам (здесь - своя xdg-open, записывающая адрес); страница называет сооружение и точки
    /// </summary>
    [Fact]
    public void WorkListStructureShownOnMapPage() => run(() => guard(WorkListStructureShownOnMapPageInClient));

    static void WorkListStructureShownOnMapPageInClient()
    {
      open();
      string path = Environment.GetEnvironmentVariable("PATH");
      string dir = Path.Combine(Path.GetTempPath(), "map_opener" + Guid.NewGuid().ToString("N")), opened = Path.Combine(dir, "url");
      Directory.CreateDirectory(dir);
      File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\nprintf '%s' \"$1\" > \"" + opened + "\"\n");
      System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(dir, "xdg-open") + "\"").WaitForExit();
      Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
      try
      {
        using (new WebServerTests.webStandIn())
          inWorkList((table, work) =>
          {
            table.AddIssoList(new[] { 4 }, ais7TableAddIssoMode.Add, true);
            view(table).SelectAll();
            // кнопка - в группе операций страницы рабочего списка; одно сооружение с координатами показывается без вопроса
            var listPage = aisUICoordinator.Instance.ApplicationRibbon.Pages.Cast<RibbonPage>().Last(p => p.Text == "Рабочий список");
            Assert.Empty(answering(null, () => press(listPage.Groups.Cast<RibbonPageGroup>().SelectMany(g => g.ItemLinks).Single(l => l.Item.Caption == "Отобразить на карте").Item)));
            for (var until = DateTime.Now.AddSeconds(20); !File.Exists(opened) && DateTime.Now < until; Thread.Sleep(100)) { }
            string page = System.Net.WebUtility.HtmlDecode(new System.Net.WebClient { Encoding = System.Text.Encoding.UTF8 }.DownloadString(File.ReadAllText(opened)));
            Assert.Contains("Мост через ручей км 31+700", page);
            Assert.Contains("55.75, 37.61", page);
          });
      }
      finally { Environment.SetEnvironmentVariable("PATH", path); }
    }

    /// <summary>
    /// Двойной щелчок по заголовку колонки (под Mono сетка получает его сообщениями мыши) открывает выпадающий список
    /// фильтра колонки с флажками (режим списка по умолчанию); дорога, отмеченная клавишами (Escape закрывает список), оставляет
    /// ее сооружения, снова открытый список показывает ее отмеченной, без отметок - все
    /// </summary>
    [Fact]
    public void HeaderDoubleClickOpensCheckedFilterOfColumn() => run(() => guard(HeaderDoubleClickOpensCheckedFilterOfColumnInClient));

    /// <summary>Открытый выпадающий список (фильтр колонки)</summary>
    internal static ContextMenuStrip shownMenu() =>
      ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
        .Select(w => w.Target).OfType<ContextMenuStrip>().Single(m => m.Visible);

    static void HeaderDoubleClickOpensCheckedFilterOfColumnInClient()
    {
      var grid = field<GridControl>(list(), "grid");
      var column = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "c_dor");
      var header = grid.GetCellDisplayRectangle(column.Index, -1, false);
      Func<ContextMenuStrip> doubleClick = () =>
      {
        foreach (int msg in new[] { 0x201, 0x202, 0x203, 0x202 }) // WM_LBUTTONDOWN, UP, DBLCLK, UP
          typeof(Control).GetMethod("WndProc", any).Invoke(grid, new object[] { Message.Create(grid.Handle, msg, (IntPtr)(msg == 0x202 ? 0 : 1),
            (IntPtr)((header.Y + header.Height / 2) << 16 | (header.X + header.Width / 2))) });
        return shownMenu();
      };
      Func<int[]> rows = () => grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToInt32(((DataRowView)r.DataBoundItem)["c_isso"])).OrderBy(i => i).ToArray();
      var all = rows();
      Func<ToolStripMenuItem> road1 = () => doubleClick().Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Т-1 Тестовая дорога первая");
      // клавишами: вниз - к первой дороге, Enter отмечает ее, Escape закрывает список
      var menu = doubleClick();
      foreach (var key in new[] { Keys.Down, Keys.Return, Keys.Escape })
      {
        var m = Message.Create(menu.Handle, 0x100, (IntPtr)key, IntPtr.Zero); // WM_KEYDOWN
        menu.PreProcessMessage(ref m);
      }
      Assert.False(menu.Visible);
      Assert.Equal(new[] { 1900 }, rows());
      var item = road1();
      Assert.True(item.Checked);
      item.PerformClick();
      item.Owner.Hide(); // щелчок по пункту под Mono прячет список
      Assert.Equal(all, rows());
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
