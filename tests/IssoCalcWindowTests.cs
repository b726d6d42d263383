using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AisClientModuleIssoView;
using AisDatabaseCore;
using AisIssoManagementUI.IssoCheck;
using AisIssoManagementUI.IssoTree;
using AisModuleCore;
using Ais7IssoManagement.IssoCheck;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Расчеты сооружения и предупреждения в карточке (018) главного окна: карточка открывается как в IssoCardWindowTests
  /// (за проверкой доступа, с Open модуля)
  /// </summary>
  public class IssoCalcWindowTests : IClassFixture<RunningServer>
  {
    const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    static void focus(aisIssoViewForm form, string table)
    {
      var tree = (TreeList)typeof(aisIssoViewForm).GetField("trList", any).GetValue(form);
      tree.FocusedNode = tree.LocateNode(n => ((aisIssoTreeNodeUI)n.GetValue(0)).NodeTable.Name == table);
      Assert.Equal(table, form.focusedObject.Object.NodeTable.Name);
    }

    /// <summary>
    /// Раздел дефектов карточки моста №5 (db/16_calc) считает оценку состояния по ОДМ и показывает категорию в сводке
    /// результатов (028 ais7IssoCalculateData)
    /// </summary>
    [Fact]
    public void DefectsSectionShowsRating()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        var form = (aisIssoViewForm)IssoCardWindowTests.open(5, true).ModuleForm;
        focus(form, "i_defect");
        var summary = (TreeList)typeof(aisIssoPartObject_I_DEFECT).GetField("issoClcSummaryControl", any).GetValue(form.focusedObject);
        var cellText = typeof(TreeList).GetMethod("CellText", any);
        var calc = summary.Columns.Single(c => c.Caption == "Значения, полученные по расчетным величинам");
        Func<string, string> shown = name =>
        {
          var node = summary.LocateNode(n => n.ParentNode != null && n.GetValue(0).ToString() == name);
          return (string)cellText.Invoke(summary, new object[] { node, calc });
        };
        // расчет идет в отдельном потоке и обновляет сводку через очередь окна
        const string kat = "Общая оценка (категория) технического состояния";
        for (int i = 0; i < 100 && shown(kat) != "Хорошее ..."; i++)
        {
          Application.DoEvents();
          Thread.Sleep(100);
        }
        Assert.Equal("Хорошее ...", shown(kat)); // одна категория при всех видах дефектов
        form.Close();
      }));
    }

    /// <summary>
    /// Список предупреждений карточки показывает предупреждение о единственном проезде не типа "Единый"; "Исправить"
    /// (028 aisWarningFix) делает проезд единым, и предупреждение уходит
    /// </summary>
    [Fact]
    public void WarningFixedFromCardsWarningsList()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL("delete from i_proezd where c_isso = 1400; insert into i_proezd (c_isso, w_proezd, k_polos) values (1400, 1, 2)");
        var form = (aisIssoViewForm)IssoCardWindowTests.open(1400, true).ModuleForm;
        try
        {
          using (var list = form.issoWarnings.CreateForm())
          {
            list.Show();
            var view = list.Controls.OfType<ListView>().Single();
            var item = view.Items.Cast<ListViewItem>().SingleOrDefault(i => i.Tag is ais7WarningCheckerI_PROEZD.ais7WarningItemProezd);
            Assert.True(item != null, string.Join("; ", form.issoWarnings.warningItem.Items.Select(w => w.GrKod + ": " + w.Text)) + " | " + string.Join(",", view.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text)));
            item.Selected = true;
            list.Controls.OfType<Button>().Single(b => b.Text == "Исправить").PerformClick();
            Assert.Equal(10L, Convert.ToInt64(db.ExecSQLScalar("select w_proezd from i_proezd where c_isso = 1400")));
            Assert.DoesNotContain(view.Items.Cast<ListViewItem>(), i => i.Tag is ais7WarningCheckerI_PROEZD.ais7WarningItemProezd);
          }
        }
        finally
        {
          form.Close();
          db.ExecSQL("delete from i_proezd where c_isso = 1400");
        }
      }));
    }
  }
}
