using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ais7Admin;
using Ais7ClientModuleIssoList;
using Ais7ClientModuleQuery;
using Ais7ClientModuleQuery.Forms;
using Ais7UserConfig;
using AisClient;
using AisDatabaseCore;
using AisIssoCore.IssoTree;
using AisIssoManagementUI.IssoTree;
using AisModuleCore;
using AisModuleCoreUI;
using AisQueryCore;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using IAis7Connect;
using Xunit;

namespace AisTests
{
  public class QueryWhereTests
  {
    [Fact]
    public void BetweenOnNumericColumnOrdersValues()
    {
      // столбец numeric дает значения decimal; введено 10;3
      var where = new aisQueryItemWhereItem(null, ais7QueryColumnWhereType.WhereBetween);
      where.AddValue(10m);
      where.AddValue(3m);
      Func<decimal, string> sqlText = v => aisDbDataTypeEnumerator.ValueToSQLString(aisDbDataType.db_numeric, v);
      Assert.Equal("l_ps between " + sqlText(3m) + " and " + sqlText(10m), where.WhereClause("l_ps", aisDbDataType.db_numeric));
    }
  }

  /// <summary>
  /// Запросная подсистема (005 на 034) в главном окне клиента: запрос строится из дерева таблиц, как двойным щелчком по полю,
  /// кнопки ленты нажимаются; выбор файла в диалоге заменяет то, что делается с выбранным файлом
  /// </summary>
  public class QueryWindowTests : IClassFixture<RunningServer>
  {
    static T field<T>(object o, string name) =>
      (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(o);

    static void call(object o, string name, params object[] args) =>
      o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

    /// <summary>
    /// Нажатие кнопки ленты там, где она показана (у кнопки с выпадающим меню - на ее основную часть)
    /// </summary>
    static void click(BarItem item)
    {
      var link = aisUICoordinator.Instance.ApplicationRibbon.Pages.Cast<RibbonPage>().SelectMany(p => p.Groups.Cast<RibbonPageGroup>())
        .SelectMany(g => g.ItemLinks).Last(l => l.Item == item);
      var view = (ToolStripItem)typeof(BarItemLink).GetField("View", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(link);
      if (view is ToolStripSplitButton split) split.PerformButtonClick(); else view.PerformClick();
    }

    /// <summary>
    /// Пока идет шаг, окна сообщений и другие модальные окна получают ответ answer; их тексты собираются в shown
    /// </summary>
    static void answering(DialogResult answer, List<string> shown, Action step)
    {
      bool done = false;
      var thread = new Thread(() =>
      {
        while (!done)
        {
          Thread.Sleep(300);
          foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
            form.BeginInvoke(new Action(() =>
            {
              if (form.DialogResult != DialogResult.None) return;
              lock (shown) shown.Add(string.Join(" ", new[] { form.Text }.Concat(form.Controls.Cast<Control>().Select(c => c.Text))));
              form.DialogResult = answer;
            }));
        }
      }) { IsBackground = true };
      thread.Start();
      try { step(); }
      finally { done = true; thread.Join(); }
    }

    static DataTable sql(string text) => aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(text);

    /// <summary>
    /// Главное окно (как Program.Open после допуска) и модуль, открытый его кнопкой
    /// </summary>
    static ais7ClientModuleQuery open()
    {
      Program.Open(new aisDbSet { Id = 1, Name = "Тестовая база 1" }).Show();
      var button = aisUICoordinator.Instance.ApplicationRibbon.Pages[0].Groups["mainPageGroup"].ItemLinks.Single(l => l.Item.Caption == "Запросная подсистема").Item;
      click(button);
      return aisAppCoordinator.Instance.Modules.OfType<ais7ClientModuleQuery>().Last();
    }

    /// <summary>
    /// Поля таблицы сооружений в запрос, как двойным щелчком в списке полей
    /// </summary>
    static void addFields(ais7ClientModuleQuery module, params string[] names)
    {
      var tables = field<TreeList>(module, "TablesTreeList");
      // корень дерева - таблица сооружений (группа 10: v_isso над i_isso)
      tables.FocusedNode = tables.Nodes[0];
      var columns = field<TreeList>(module, "columns");
      foreach (string name in names)
      {
        columns.FocusedNode = columns.Nodes.Single(n => ((aisIssoTreeColumn)n.GetValue(0)).Column.Name.ToLower() == name);
        call(module, "columns_MouseDoubleClick", columns, null);
      }
    }

    static DataTable run(ais7ClientModuleQuery module)
    {
      var shown = new List<string>();
      answering(DialogResult.OK, shown, () => click(field<BarButtonItem>(module, "bSQL")));
      Assert.Empty(shown);
      return field<DataTable>(module, "resultTable");
    }

    [Fact]
    public void QueryOverIssoReturnsItsRows()
    {
      ClientTests.inClientDomain(null, () =>
      {
        var module = open();
        addFields(module, "c_isso", "name_isso", "otc_exp");
        var result = run(module);
        var expected = sql("select c_isso, name_isso from i_isso where c_database = 1 order by c_isso");
        Assert.Equal(expected.Rows.Cast<DataRow>().Select(r => r["c_isso"] + " " + r["name_isso"]),
          result.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]).OrderBy(s => int.Parse(s.Split(' ')[0])));
        var grid = field<GridControl>(module, "resultGrid");
        Assert.Equal(expected.Rows.Count, grid.Rows.Count);
        // список фильтра оценки показывает ее значения, как ячейки (по справочнику, не коды)
        ((GridView)grid.MainView).ShowFilterPopup(((GridView)grid.MainView).Columns[2]);
        var menu = IssoListWindowTests.shownMenu();
        Assert.Equal(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[2].FormattedValue.ToString()).Distinct().OrderBy(s => s),
          menu.Items.Cast<ToolStripItem>().Select(i => i.Text).OrderBy(s => s));
        menu.Close();
        module.ModuleForm.Close();
      });
    }

    [Fact]
    public void SecondWindowLeavesFieldsOfTheFirst()
    {
      ClientTests.inClientDomain(null, () =>
      {
        var module = open();
        var tables = field<TreeList>(module, "TablesTreeList");
        // второе окно подсистемы той же кнопкой, в его дереве - другая таблица
        click(aisUICoordinator.Instance.ApplicationRibbon.Pages[0].Groups["mainPageGroup"].ItemLinks.Single(l => l.Item.Caption == "Запросная подсистема").Item);
        var second = aisAppCoordinator.Instance.Modules.OfType<ais7ClientModuleQuery>().Last();
        field<TreeList>(second, "TablesTreeList").FocusedNode = field<TreeList>(second, "TablesTreeList").Nodes[0].Nodes[0];
        tables.FocusedNode = tables.Nodes[0];
        var columns = field<TreeList>(module, "columns");
        columns.FocusedNode = columns.Nodes.Single(n => ((aisIssoTreeColumn)n.GetValue(0)).Column.Name.ToLower() == "name_isso");
        call(module, "columns_MouseDoubleClick", columns, null);
        Assert.Same(((aisIssoTreeNodeUI)tables.Nodes[0].GetValue(0)).TreeNode, field<aisQueryManager>(module, "manager").QueryItems.Single().ParentTable);
        second.ModuleForm.Close();
        module.ModuleForm.Close();
      });
    }

    [Fact]
    public void QuerySavedToFileOpensAgain()
    {
      ClientTests.inClientDomain(null, () =>
      {
        var module = open();
        addFields(module, "c_isso", "name_isso");
        // как после "Сохранить как" с выбранным файлом: его имя в строке состояния, "Сохранить" пишет в него
        string file = Path.Combine(Path.GetTempPath(), "query.asq");
        File.Delete(file);
        field<BarStaticItem>(module, "labelFileName").Caption = file;
        click(field<BarButtonItem>(module, "bSave"));
        Assert.True(File.Exists(file));
        click(field<BarButtonItem>(module, "bClear"));
        Assert.Empty(field<aisQueryManager>(module, "manager").QueryItems);

        // как "Открыть" после выбора файла
        field<aisQueryManager>(module, "manager").FromFile(file);
        call(field<object>(module, "qManager"), "UpdateNodes");
        Assert.Equal(new[] { "c_isso", "name_isso" }, field<aisQueryManager>(module, "manager").QueryItems.Select(i => i.ColumnName));
        Assert.Equal(sql("select count(*) from i_isso where c_database = 1").Rows[0][0].ToString(), run(module).Rows.Count.ToString());
        module.ModuleForm.Close();
      });
    }

    [Fact]
    public void ResultRowsCopiedAndDeleted()
    {
      ClientTests.inClientDomain(null, () =>
      {
        var module = open();
        addFields(module, "c_isso", "name_isso");
        var result = run(module);
        int count = result.Rows.Count;
        var view = (GridView)field<GridControl>(module, "resultGrid").MainView;
        view.ClearSelection();
        view.SelectRow(0);
        view.SelectRow(1);
        var chosen = new[] { result.Rows[0][1].ToString(), result.Rows[1][1].ToString() };
        click(field<BarButtonItem>(module, "bCopyToClpb"));
        Assert.All(chosen, name => Assert.Contains(name, Clipboard.GetText()));

        click(field<BarButtonItem>(module, "bDelete"));
        Assert.Equal(count - 2, result.Rows.Count);
        Assert.DoesNotContain(result.Rows.Cast<DataRow>(), r => chosen.Contains(r[1].ToString()));
        module.ModuleForm.Close();
      });
    }

    [Fact]
    public void StructuresSentToWorkList()
    {
      ClientTests.inClientDomain(null, () =>
      {
        var module = open();
        addFields(module, "c_isso", "name_isso");
        var result = run(module);
        ((GridView)field<GridControl>(module, "resultGrid").MainView).SelectAll();
        // сооружения уходят в текущий рабочий список (здесь - новый, удаляемый после проверки)
        var table = aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>();
        var work = table.CreateNew("Запрос " + Guid.NewGuid().ToString("N").Substring(0, 8));
        try
        {
          // "В рабочий список будет отправлено сооружений ... Продолжить?" - Да
          answering(DialogResult.Yes, new List<string>(), () => click(field<BarButtonItem>(module, "bToTable")));
          var sent = ((DataTable)field<GridControl>(table, "grid").DataSource).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["c_isso"]));
          Assert.Equal(result.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).OrderBy(i => i), sent.OrderBy(i => i));
        }
        finally
        {
          aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("delete from s_table where c_table = @c_table returning c_table",
            new[] { new aisDbParam { PName = "c_table", PType = aisDbDataType.db_integer, PValue = (int)work.ListID } });
        }
        module.ModuleForm.Close();
      });
    }

    [Fact]
    public void ChartOfRowsDrawn()
    {
      ClientTests.inClientDomain(null, () =>
      {
        var module = open();
        // w_isso показывается как км+м (строка): числовой столбец - c_isso
        addFields(module, "name_isso", "c_isso");
        var result = run(module);
        // окно мастера, как его открывает кнопка "Сформировать диаграммы": ряд - числовой столбец, аргумент - наименование
        using (var wizard = new FormChartWizard(result))
        {
          wizard.Show();
          field<TreeList>(wizard, "treeListSeries").Nodes[0].Checked = true;
          field<DevExpress.XtraEditors.ComboBoxEdit>(wizard, "comboBoxEditAxisX").SelectedItem = field<DevExpress.XtraEditors.ComboBoxEdit>(wizard, "comboBoxEditAxisX").Properties.Items[0];
          var wizardControl = field<DevExpress.XtraWizard.WizardControl>(wizard, "wizardControl1");
          var next = ((Control)wizardControl).Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().Single(b => b.Text == "Далее >");
          while (wizardControl.SelectedPage != field<DevExpress.XtraWizard.WizardPage>(wizard, "wizardPageSettings"))
            next.PerformClick();
          var chart = field<ChartControl>(wizard, "chartControl1");
          var points = chart.Series.Cast<Series>().Single().Points;
          Assert.Equal(result.Rows.Cast<DataRow>().Select(r => r[0] + " " + Convert.ToDouble(r[1])),
            points.Select(p => p.Argument + " " + p.Values[0]));
          // нарисованная диаграмма - не пустая картинка
          using (var ms = new MemoryStream())
          {
            chart.ExportToImage(ms, System.Drawing.Imaging.ImageFormat.Png);
            ms.Position = 0;
            using (var bmp = new System.Drawing.Bitmap(ms))
              Assert.True(Enumerable.Range(0, bmp.Width).SelectMany(x => Enumerable.Range(0, bmp.Height).Where(y => y % 7 == 0).Select(y => bmp.GetPixel(x, y).ToArgb())).Distinct().Count() > 2);
          }
        }
        module.ModuleForm.Close();
      });
    }

    [Fact]
    public void HiddenModuleRunsSavedQueryFile()
    {
      ClientTests.inClientDomain(null, () =>
      {
        var module = open();
        addFields(module, "c_isso", "name_isso");
        string file = Path.Combine(Path.GetTempPath(), "list.asq");
        field<aisQueryManager>(module, "manager").ToFile(file);
        module.ModuleForm.Close();

        // список сооружений по запросу пользователя (009) берет запрос из файла, названного в настройках
        var settings = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings;
        settings[ais7UserSettings.Param.IssoListQuery] = file;
        var hidden = aisAppCoordinator.Instance.GetModule(aisModuleEnum.UserSelectQuery);
        Assert.IsType<aisHiddenModuleQuery>(hidden);
        var columns = new List<Tuple<string, string, string>>();
        string text = aisHiddenModuleQuery.QueryFromFile(columns);
        Assert.Equal(new[] { "c_isso", "name_isso" }, columns.Select(c => c.Item1.Split('.').Last().ToLower()));
        Assert.Equal(sql("select count(*) from i_isso where c_database = 1").Rows[0][0].ToString(), sql(text).Rows.Count.ToString());
        settings[ais7UserSettings.Param.IssoListQuery] = null;
      });
    }
  }
}
