using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ais7Admin;
using AisClient;
using AisClientModuleIssoView;
using AisClientModuleIssoView.ais7GridControl;
using AisDatabaseCore;
using AisDatabaseUI.Drivers.CatalogForms;
using AisIssoManagementUI.IssoTree;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraBars;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Ремонты и содержание в карточке сооружения (018) с ценами работ (012): мост 2700 базы 30 (db/27_repairs.sql), где
  /// стоимость работ считается по индексам цен. Карточка открывается за проверкой доступа, как в IssoCardWindowTests.
  /// </summary>
  public class RepairsWindowTests : IClassFixture<RunningServer>
  {
    const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    static T field<T>(object o, string name) => (T)o.GetType().GetField(name, any).GetValue(o);

    /// <summary>
    /// Главное окно (как Program.Open) на время шага: в каталоге работ отмечается работа 502, остальные модальные окна
    /// закрываются кнопкой OK
    /// </summary>
    static void inMainWindow(Action step)
    {
      bool done = false;
      new Thread(() =>
      {
        while (!done)
        {
          Thread.Sleep(100);
          foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
            form.BeginInvoke(new Action(() =>
            {
              (form as aisCatalogFormRem)?.Select(502);
              form.DialogResult = DialogResult.OK;
            }));
        }
      }) { IsBackground = true }.Start();
      int database = aisAppCoordinator.Instance.DatabaseId;
      try
      {
        if (aisUICoordinator.Instance.ApplicationForm == null)
          Program.Open(new aisDbSet { Id = 1, Name = "Тестовая база 1" }).Show();
        // пользователь работает в базе 30
        aisAppCoordinator.Instance.DatabaseId = 30;
        step();
      }
      catch (Exception ex)
      {
        throw new Exception(ex.ToString());
      }
      finally
      {
        aisAppCoordinator.Instance.DatabaseId = database;
        done = true;
      }
    }

    static aisIssoPartObject section(aisIssoViewForm form, string table)
    {
      // события открытия карточки (ее первый раздел) обрабатываются до выбора раздела, как до щелчка пользователя
      Application.DoEvents();
      field<BarCheckItem>(form, "allItemsCItem").Checked = true;
      var tree = field<DevExpress.XtraTreeList.TreeList>(form, "trList");
      tree.FocusedNode = tree.LocateNode(n => ((aisIssoTreeNodeUI)n.GetValue(0)).NodeTable.Name == table);
      Assert.Equal(table, form.focusedObject.Object.NodeTable.Name);
      return form.focusedObject;
    }

    /// <summary>
    /// План работ по уходу: работа добавляется из каталога работ с цикличностью сооружения (fn_GetRemCycle), после ввода
    /// объема кнопка "Пересчитать стоимости работ" считает ее стоимость по цене зоны, приведенной индексами к текущему году
    /// </summary>
    [Fact]
    public void PlanWorkAddedAndItsCostRecalculatedByIndexPrices()
    {
      ClientTests.inClientDomain(null, () => inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL("delete from i_rem_plan where c_isso = 2700");
        var form = (aisIssoViewForm)IssoCardWindowTests.open(2700, true).ModuleForm;
        try
        {
          var plan = section(form, "i_rem_plan");
          var grid = (ais7VGridControl)plan.rootGrid;
          grid.DoAddNew();
          var row = db.ExecSQLReader("select * from i_rem_plan where c_isso = 2700").Rows.Cast<DataRow>().Single();
          Assert.Equal(502, Convert.ToInt32(row["c_rem"]));
          Assert.Equal(new[] { 0, 0, 0, 1, 0, 0, 1, 0, 0, 1, 0, 0 },
            Enumerable.Range(1, 12).Select(i => row["n" + i] == DBNull.Value ? 0 : Convert.ToInt32(row["n" + i])));

          grid.FocusedRecord = ((DataSet)grid.DataSource.DataSource).Tables[grid.DataSource.DataMember].Rows.Cast<DataRow>().Single();
          grid.FocusedRecord["vol"] = 4;
          Assert.True(grid.DoSave());
          typeof(BarItem).GetMethod("OnClick", any).Invoke(field<BarButtonItem>(plan, "bRecalc"), new object[] { null });

          // цена 2024 года 150 за единицу; индексы: 2025 - 1,1 (зона), дальше 1,05 в год; объем 4 на 3 цикла
          double index = 1.1 * Math.Pow(1.05, DateTime.Today.Year - 2025);
          Assert.Equal(150 * index * 4 * 3, Convert.ToDouble(db.ExecSQLScalar("select p10 from i_rem_plan where c_isso = 2700 and c_rem = 502")), 2);
        }
        finally
        {
          form.Close();
          db.ExecSQL("delete from i_rem_plan where c_isso = 2700");
        }
      }));
    }
  }
}
