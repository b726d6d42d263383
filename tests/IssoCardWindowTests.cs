using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ais7Admin;
using AisClient;
using AisClientModuleIssoView;
using AisDatabaseCore;
using AisModuleCore;
using AisModuleCoreUI;
using AisIssoManagementUI.IssoTree;
using AisClientModuleIssoView.ais7GridControl;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Карточка сооружения (018) в главном окне клиента. Ее запуск (aisClientModuleIssoView.Start) спрашивает доступ к
  /// сооружению, а без ключа системы сервер в нем отказывает: тесты начинают за этой проверкой - с того, что Start вызывает
  /// после нее (Open), как это делает aisAppCoordinator.GetModule с прошедшим проверку модулем. Сообщения об ограничении
  /// редактирования разделов (та же проверка) закрываются кнопкой OK.
  /// </summary>
  public class IssoCardWindowTests : IClassFixture<RunningServer>
  {
    const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    internal static aisClientModuleIssoView open(int cIsso, bool full)
    {
      var module = new aisClientModuleIssoView();
      var mParams = new aisModuleParams(aisModuleParamKey.CIsso, cIsso);
      mParams.Add(new aisModuleParam(aisModuleParamKey.showSingleIssoView, full));
      typeof(aisClientModuleIssoView).GetProperty("CIsso").SetValue(module, cIsso);
      Assert.True((bool)typeof(aisClientModuleIssoView).GetMethod("Open", any).Invoke(module, new object[] { mParams, null }));
      aisUICoordinator.Instance.AddModule(module);
      module.Activate();
      return module;
    }

    /// <summary>
    /// Главное окно (как Program.Open) и закрытие модальных сообщений кнопкой OK на время шага; диалог, который dialog
    /// заполняет сам (ответ true), не закрывается
    /// </summary>
    internal static void inMainWindow(Action step, Func<Form, bool> dialog = null)
    {
      bool done = false;
      new Thread(() =>
      {
        while (!done)
        {
          Thread.Sleep(300);
          foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
            form.BeginInvoke(new Action(() => { if (dialog == null || !dialog(form)) form.DialogResult = DialogResult.OK; }));
        }
      }) { IsBackground = true }.Start();
      try
      {
        if (aisUICoordinator.Instance.ApplicationForm == null)
          Program.Open(new aisDbSet { Id = 1, Name = "Тестовая база 1" }).Show();
        step();
      }
      catch (Exception ex)
      {
        // ошибка службы (FaultException) не переходит в домен тестов под Mono: ее текст
        throw new Exception(ex.ToString());
      }
      finally
      {
        done = true;
      }
    }

    static T field<T>(object o, string name) => (T)o.GetType().GetField(name, any).GetValue(o);

    /// <summary>
    /// Карточка открывается в полном виде (дерево разделов и редактор раздела) с заголовком IssoDescrUser и
    /// переключается в краткий вид (HTML 037)
    /// </summary>
    [Fact]
    public void CardOpensWithTitleAndSwitchesView()
    {
      ClientTests.inClientDomain(null, () => inMainWindow(() =>
      {
        var module = open(1400, true);
        var form = Assert.IsType<aisIssoViewForm>(module.ModuleForm);
        string descr = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select IssoDescrUser(1400)").ToString();
        Assert.Contains("карточка", descr);
        Assert.Equal(descr + " (Код ИССО: 1400)", form.IssoName);
        Assert.True(field<DevExpress.XtraTreeList.TreeList>(form, "trList").Nodes.Count > 0);
        Assert.NotNull(form.focusedObject);

        // кнопка "Вид представления" закрывает карточку и открывает сооружение с параметрами другого вида
        form.Close();
        Assert.False(aisAppCoordinator.Instance.IsModuleStarted<aisClientModuleIssoView>(new aisModuleParams(aisModuleParamKey.CIsso, 1400)));
        var shortView = open(1400, false);
        Assert.Equal("aisIssoViewShortForm", shortView.ModuleForm.GetType().Name);
        Assert.Equal(descr + " (Код ИССО: 1400)", ((aisIssoViewFormBase)shortView.ModuleForm).IssoName);
        shortView.ModuleForm.Close();
      }));
    }
    /// <summary>
    /// Дерево карточки моста 1: разделы, скрытые (Visible = false) составом типа или пустые, не показаны вместе с подчиненными
    /// и не выбираются щелчком там, где шла бы их строка; "Все группы параметров" возвращает пустые разделы на их места.
    /// Фильтр колонки в табличном виде раздела "Опоры" и в списке мест дефектов: выбранное значение оставляет свои строки,
    /// снятая отметка или "(Все)" - все; два фильтра без общей строки не оставляют ни одной. Фильтр дефектов на ленте
    /// открывается стрелкой из переполнения ленты, его пункт перезагружает список, и фильтр колонки остается в силе; так же
    /// у дочерней таблицы (уровни высоких вод моста 1400) после выбора другого препятствия и после снятия и установки фильтра
    /// раздела при том же препятствии
    /// </summary>
    [Fact]
    public void HiddenSectionsNeitherShownNorChosen()
    {
      ClientTests.inClientDomain(null, () => inMainWindow(() =>
      {
        var form = (aisIssoViewForm)open(1, true).ModuleForm;
        var tree = field<DevExpress.XtraTreeList.TreeList>(form, "trList");
        var all = new List<TreeListNode>();
        tree.LocateNode(n => { all.Add(n); return false; });
        bool shown(TreeListNode n) => n == null || n.Visible && shown(n.ParentNode);
        IEnumerable<TreeNode> rows() { for (var n = ((TreeView)tree).Nodes[0]; n != null; n = n.NextVisibleNode) yield return n; }
        Assert.Equal(all.Where(shown), rows());
        // щелчок под строкой, за которой шел бы первый скрытый раздел
        var before = all[all.FindIndex(n => !n.Visible) - 1];
        before.EnsureVisible();
        typeof(Control).GetMethod("OnMouseDown", any).Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 1, tree.Width / 2, before.Bounds.Bottom + 1, 0) });
        Application.DoEvents();
        Assert.Contains(tree.FocusedNode, all.Where(shown));
        field<DevExpress.XtraBars.BarCheckItem>(form, "allItemsCItem").Checked = true;
        Assert.Equal(all.Where(shown), rows());
        var supports = section(form, "i_opora");
        supports.DoFlipGrid();
        filterKeeps(((Ais7UI.ais7FlipGrid)typeof(ais7VGridControl).GetField("grid", any).GetValue(supports)).HorizontalGrid, "nazv", "О-2", "О-2");
        var defects = part(form, "i_defect");
        var grid = field<DevExpress.XtraGrid.GridControl>(defects, "mainGrid");
        filterKeeps(grid, "NDefect", "Трещины в бетоне", "(Все)");
        chooseFilter(grid, "SConstruction", "Пролетные строения №1");
        chooseFilter(grid, "NDefect", "Трещины в бетоне");
        Assert.Empty(shownRows(grid, "NDefect"));
        chooseFilter(grid, "NDefect", "(Все)");
        Assert.Equal(new[] { "Разрушение защитного слоя" }, shownRows(grid, "NDefect"));

        // стрелка фильтра ленты в переполнении ленты (ниже его первого ряда) открывает список
        var filter = field<Ais7UI.ClientInterface.ais7RibbonListFilter>(defects, "defectsFilter");
        var split = aisUICoordinator.Instance.ApplicationRibbon.Pages.SelectMany(p => ((ToolStrip)typeof(DevExpress.XtraBars.Ribbon.RibbonPage).GetField("strip", any).GetValue(p)).Items.OfType<ToolStripSplitButton>()).Single(i => i.Tag == filter);
        var overflow = split.Owner.OverflowButton.DropDown;
        split.Owner.OverflowButton.ShowDropDown();
        Assert.True(split.IsOnOverflow && split.Bounds.Y > split.Height);
        var arrow = new MouseEventArgs(MouseButtons.Left, 1, split.Bounds.Right - 3, split.Bounds.Bottom - 3, 0);
        foreach (var handler in new[] { "OnMouseMove", "OnMouseDown" }) typeof(ToolStrip).GetMethod(handler, any).Invoke(overflow, new object[] { arrow });
        Assert.True(split.DropDown.Visible);
        // пункт на конструкцию (пролетные строения обоих дефектов) оставляет неустраненный дефект 1, скрытый фильтром колонки;
        // "Все дефекты" возвращает дефект 2
        Assert.Equal(new[] { "Пролетные строения" }, split.DropDownItems.Cast<ToolStripItem>().Skip(1).Select(i => i.Text));
        split.DropDownItems[1].PerformClick();
        Assert.False(overflow.Visible);
        Assert.Empty(shownRows(grid, "NDefect"));
        split.DropDownItems[0].PerformClick();
        Assert.Equal(new[] { "Разрушение защитного слоя" }, shownRows(grid, "NDefect"));
        chooseFilter(grid, "SConstruction", "(Все)");
        Assert.Equal(2, shownRows(grid, "NDefect").Length);
        form.Close();

        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL("delete from i_prep where c_isso = 1400; insert into i_prep (c_isso, n_prep, nameprep) values (1400, 1, 'р. Высокая'), (1400, 2, 'ручей'); " +
          "insert into i_prep_vv values (1400, 1, 1, 2019, 104.5), (1400, 1, 2, 2020, 105), (1400, 2, 1, 2019, 3)");
        try
        {
          form = (aisIssoViewForm)open(1400, true).ModuleForm;
          var obstacles = part(form, "i_prep");
          var menu = (ContextMenuStrip)typeof(aisIssoPartObject).GetField("filterMenu", any).GetValue(obstacles);
          var levels = field<ais7VGridControls>(obstacles, "GridList").OfType<ais7VGridControl>().Single(g => g.TableObject.NodeTable.Name == "i_prep_vv");
          levels.DoFlipGrid();
          var table = ((Ais7UI.ais7FlipGrid)typeof(ais7VGridControl).GetField("grid", any).GetValue(levels)).HorizontalGrid;
          menu.Items[1].PerformClick();
          chooseFilter(table, "god", "2019.00");
          Assert.Equal(new[] { "104.5" }, shownRows(table, "uvv"));
          menu.Items[2].PerformClick();
          menu.Items[1].PerformClick();
          Assert.Equal(new[] { "104.5" }, shownRows(table, "uvv"));
          // фильтр раздела снят и поставлен вновь при той же записи препятствия
          menu.Items[0].PerformClick();
          Assert.Equal(new[] { "104.5", "3" }, shownRows(table, "uvv"));
          menu.Items[1].PerformClick();
          Assert.Equal(new[] { "104.5" }, shownRows(table, "uvv"));
          form.Close();
        }
        finally
        {
          db.ExecSQL("delete from i_prep where c_isso = 1400");
        }
      }));
    }

    /// <summary>
    /// Выбор в выпадающем списке фильтра колонки (его открывает двойной щелчок по заголовку): значение оставляет свои строки,
    /// второй выбор (clear) возвращает все
    /// </summary>
    static void filterKeeps(DevExpress.XtraGrid.GridControl grid, string fieldName, string value, string clear)
    {
      var all = shownRows(grid, fieldName);
      Assert.Contains(all, v => v != value);
      chooseFilter(grid, fieldName, value);
      Assert.Equal(new[] { value }, shownRows(grid, fieldName));
      chooseFilter(grid, fieldName, clear);
      Assert.Equal(all, shownRows(grid, fieldName));
    }

    static DevExpress.XtraGrid.Columns.GridColumn column(DevExpress.XtraGrid.GridControl grid, string fieldName) =>
      ((DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView).Columns[fieldName];

    static string[] shownRows(DevExpress.XtraGrid.GridControl grid, string fieldName) =>
      grid.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => Convert.ToString(r.Cells[column(grid, fieldName).AbsoluteIndex].Value)).ToArray();

    static void chooseFilter(DevExpress.XtraGrid.GridControl grid, string fieldName, string text)
    {
      ((DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView).ShowFilterPopup(column(grid, fieldName));
      var item = IssoListWindowTests.shownMenu().Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
      item.PerformClick();
      item.Owner.Hide();
    }
    /// <summary>
    /// Раздел дерева карточки в общем редакторе (как выбор узла дерева при "Все группы параметров")
    /// </summary>
    internal static aisIssoPartObject part(aisIssoViewForm form, string table)
    {
      field<DevExpress.XtraBars.BarCheckItem>(form, "allItemsCItem").Checked = true;
      var tree = field<DevExpress.XtraTreeList.TreeList>(form, "trList");
      tree.FocusedNode = tree.LocateNode(n => ((aisIssoTreeNodeUI)n.GetValue(0)).NodeTable.Name == table);
      Assert.Equal(table, form.focusedObject.Object.NodeTable.Name);
      return form.focusedObject;
    }

    static ais7VGridControl section(aisIssoViewForm form, string table) => (ais7VGridControl)part(form, table).rootGrid;

    /// <summary>
    /// Общий редактор раздела: запись добавляется, ее значение меняется и сохраняется (UpdateData), после повторного открытия
    /// карточки оно показано; запись удаляется. Так же сохраняется и показано наименование в разделе самого сооружения (v_isso)
    /// </summary>
    [Fact]
    public void SectionValueSavedShownOnReopenAndRowDeleted()
    {
      ClientTests.inClientDomain(null, () => inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL("delete from i_prep where c_isso = 1400");
        var form = (aisIssoViewForm)open(1400, true).ModuleForm;
        var main = section(form, "v_isso");
        string name = main.FocusedRecord["name_isso"].ToString();
        main.FocusedRecord["name_isso"] = name + " (изм.)";
        Assert.True(main.DoSave());
        var grid = section(form, "i_prep");
        Assert.NotNull(grid.DoAddNew());
        Assert.Equal(1L, Convert.ToInt64(db.ExecSQLScalar("select count(*) from i_prep where c_isso = 1400")));
        grid.FocusedRecord["nameprep"] = "р. Проверочная";
        Assert.True(grid.DoSave());
        form.Close();

        form = (aisIssoViewForm)open(1400, true).ModuleForm;
        main = section(form, "v_isso");
        Assert.Equal(name + " (изм.)", main.FocusedRecord["name_isso"]);
        main.FocusedRecord["name_isso"] = name;
        Assert.True(main.DoSave());
        grid = section(form, "i_prep");
        var row = ((DataSet)grid.DataSource.DataSource).Tables[grid.DataSource.DataMember].Rows.Cast<DataRow>().Single();
        Assert.Equal("р. Проверочная", row["nameprep"]);
        grid.FocusedRecord = row;
        grid.DoDelete();
        Assert.Equal(0L, Convert.ToInt64(db.ExecSQLScalar("select count(*) from i_prep where c_isso = 1400")));
        form.Close();
      }));
    }
    /// <summary>
    /// Буфер обмена карточки (018 ais7ClientModuleClipboard): запись раздела копируется и вставляется новой записью
    /// </summary>
    [Fact]
    public void RecordCopiedAndPastedAsNew()
    {
      ClientTests.inClientDomain(null, () => inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL("delete from i_prep where c_isso = 1400; insert into i_prep (c_isso, n_prep, nameprep) values (1400, 1, 'ручей')");
        var form = (aisIssoViewForm)open(1400, true).ModuleForm;
        var grid = section(form, "i_prep");
        grid.FocusedRecord = ((DataSet)grid.DataSource.DataSource).Tables[grid.DataSource.DataMember].Rows[0];
        typeof(aisIssoViewForm).GetMethod("DoCopy", any).Invoke(form, null);
        Assert.True(aisAppCoordinator.Instance.GetModule<Ais7ClientModuleClipboard.ais7ClientModuleClipboard>().IsDataSet);
        typeof(aisIssoViewForm).GetMethod("DoPaste", any).Invoke(form, new object[] { false });
        var rows = db.ExecSQLReader("select n_prep, nameprep from i_prep where c_isso = 1400 order by n_prep").Rows.Cast<DataRow>().ToArray();
        Assert.Equal(new[] { "ручей", "ручей" }, rows.Select(r => r["nameprep"].ToString()));
        Assert.Equal(2, Convert.ToInt32(rows[1]["n_prep"]));
        form.Close();
        db.ExecSQL("delete from i_prep where c_isso = 1400");
      }));
    }
    /// <summary>
    /// "Информация о сооружении" карточки: диалог Ais7IssoInfoView перечисляет дефекты сооружения (мост 5 из db/16_calc)
    /// </summary>
    [Fact]
    public void InfoDialogListsStructureDefects()
    {
      ClientTests.inClientDomain(null, () => inMainWindow(() =>
      {
        var module = open(5, true);
        using (var info = new Ais7IssoInfoView.ais7IssoInfoView(module, module.CIsso))
        {
          long defects = Convert.ToInt64(aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select count(*) from i_defect where c_isso = 5"));
          Assert.True(defects > 0);
          Assert.Equal(defects, info.DefectList.Items.Count);
          Assert.StartsWith(((aisIssoViewFormBase)module.ModuleForm).IssoName.Replace(" (Код ИССО: 5)", ""), info.IssoLabel.Text);
        }
        module.ModuleForm.Close();
      }));
    }
  
    /// <summary>
    /// Мастер нового дефекта (ais7FormNewDefect) из раздела дефектов карточки: конструкция и дефект выбраны в дереве 027,
    /// доля засоренных трубок 70 % попадает в диапазон 50-100 (db/25_card_jobs): дефект записан в I_DEFECT с категориями
    /// этого диапазона, описан в I_DEF_MOD/I_DEF_DESCR и показан в списке дефектов раздела
    /// </summary>
    static bool filled;
    static string wizardError;

    [Fact]
    public void DefectAddedThroughWizard()
    {
      const string clean = "delete from i_def_descr where c_isso = 5 and date = '2025-03-01'; delete from i_def_mod where c_isso = 5 and date = '2025-03-01'; " +
        "delete from i_defect where c_isso = 5 and date = '2025-03-01'";
      ClientTests.inClientDomain(null, () => inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL(clean);
        filled = false;
        wizardError = null;
        // ошибка в обработке сообщения окна раздела или мастера закрыла бы все приложение (Application.Exit): ее текст
        string windowError = "";
        System.Threading.ThreadExceptionEventHandler onError = (s, e) => windowError += e.Exception;
        Application.ThreadException += onError;
        var form = (aisIssoViewForm)open(5, true).ModuleForm;
        var defects = part(form, "i_defect");
        typeof(aisIssoPartObject_I_DEFECT).GetMethod("AddNewDefect", any).Invoke(defects, null);
        Application.ThreadException -= onError;
        Assert.True(windowError == "", windowError);
        Assert.True(filled);
        Assert.True(wizardError == null, wizardError);
        var row = db.ExecSQLReader("select n_def, c_gr_constr, b, d, r from i_defect where c_isso = 5 and c_defect = 3 and date = '2025-03-01'").Rows.Cast<DataRow>().Single();
        Assert.Equal(new[] { 76, 2, 3, 2 }, new[] { "c_gr_constr", "b", "d", "r" }.Select(c => Convert.ToInt32(row[c])));
        Assert.Equal(2L, Convert.ToInt64(db.ExecSQLScalar("select count(*) from i_def_descr where c_isso = 5 and date = '2025-03-01'")));
        var shown = (System.Collections.Generic.List<ais7DefectRowInTable>)field<DevExpress.XtraGrid.GridControl>(defects, "mainGrid").DataSource;
        Assert.Contains(shown, d => d.NDef == Convert.ToInt16(row["n_def"]) && d.CDefect == 3);
        form.Close();
        db.ExecSQL(clean);
      }, dialog =>
      {
        var wizard = dialog as AisClientModuleIssoView.Forms.ais7FormNewDefect;
        if (wizard == null) return false;
        if (filled) return true;
        filled = true;
        try
        {
          var constr = field<DevExpress.XtraTreeList.TreeList>(wizard, "treeListGrConstr");
          constr.FocusedNode = constr.LocateNode(n => n.GetValue(0) is AisIssoCore.DefectsTree.aisIssoDefectsTreeNode g && g.CGrConstr == 76);
          var list = field<DevExpress.XtraTreeList.TreeList>(wizard, "listBoxControlDefects");
          list.FocusedNode = list.LocateNode(n => n.GetValue(0) is AisIssoCore.DefectsTree.aisDefectItem d && d.cDefect == 3);
          var values = field<DevExpress.XtraTreeList.TreeList>(wizard, "treeListDefParams");
          values.FocusedNode = values.Nodes[1].Nodes[0];
          values.FocusedColumn = field<DevExpress.XtraTreeList.Columns.TreeListColumn>(wizard, "treeListColumnValue");
          values.ShowEditor();
          values.ActiveEditor.EditValue = 70m;
          field<DevExpress.XtraEditors.DateEdit>(wizard, "deDefect").DateTime = new DateTime(2025, 3, 1);
          field<DevExpress.XtraEditors.SimpleButton>(wizard, "buttonCreate").PerformClick();
        }
        catch (Exception ex) { wizardError = ex.ToString(); wizard.Close(); }
        return true;
      }));
    }
}
}
