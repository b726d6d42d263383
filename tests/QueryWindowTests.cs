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
    /// Нажатие кнопки ленты там, где она показана
    /// </summary>
    static void click(BarItem item)
    {
      var link = aisUICoordinator.Instance.ApplicationRibbon.Pages.Cast<RibbonPage>().SelectMany(p => p.Groups.Cast<RibbonPageGroup>())
        .SelectMany(g => g.ItemLinks).Last(l => l.Item == item);
      ((ToolStripItem)typeof(BarItemLink).GetField("View", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(link)).PerformClick();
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
    /// Поля таблицы i_isso в запрос, как двойным щелчком в списке полей
    /// </summary>
    static void addFields(ais7ClientModuleQuery module, params string[] names)
    {
      var tables = field<TreeList>(module, "TablesTreeList");
      tables.FocusedNode = tables.Nodes.Single(n => ((aisIssoTreeNodeUI)n.GetValue(0)).NodeTable.Name.ToLower() == "i_isso");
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
        addFields(module, "c_isso", "name_isso");
        var result = run(module);
        var expected = sql("select c_isso, name_isso from i_isso where c_database = 1 order by c_isso");
        Assert.Equal(expected.Rows.Cast<DataRow>().Select(r => r["c_isso"] + " " + r["name_isso"]),
          result.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]).OrderBy(s => int.Parse(s.Split(' ')[0])));
        Assert.Equal(expected.Rows.Count, field<GridControl>(module, "resultGrid").Rows.Count);
        module.ModuleForm.Close();
      });
    }
  }
}
