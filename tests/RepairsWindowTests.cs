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
    /// закрываются кнопкой OK; диалог, который dialog заполняет сам (ответ true), не закрывается
    /// </summary>
    static void inMainWindow(Action step, Func<Form, bool> dialog = null)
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
              if (dialog != null && dialog(form)) return;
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

    /// <summary>
    /// Ремонтные работы: к дефекту сооружения работа 502 добавляется из каталога работ (объем - из описания дефекта) и
    /// кнопкой "Выполнить" отмечается выполненной (ais7FormRemontExec). Дата раньше последнего описания устраняемого
    /// дефекта не принимается; принятая записывается работе и дефекту, который она устраняет
    /// </summary>
    [Fact]
    public void RepairWorkMarkedDoneFixesItsDefect()
    {
      ClientTests.inClientDomain(null, () =>
      {
        IaisDatabase db = null;
        object early = null;
        int attempts = 0;
        inMainWindow(() =>
        {
          db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
          db.ExecSQL("delete from i_def_rem where c_isso = 2700; delete from i_remont where c_isso = 2700; delete from i_def_mod where c_isso = 2700; delete from i_defect where c_isso = 2700");
          db.ExecSQL("insert into i_defect (c_isso, n_def, c_gr_constr, c_defect, date) values (2700, 1, 110, 1, '2025-03-01')");
          db.ExecSQL("insert into i_def_mod (c_isso, n_def, date, l_def, c_rem, v_rem) values (2700, 1, '2025-03-01', 'у опоры 1', 502, 2)");
          var form = (aisIssoViewForm)IssoCardWindowTests.open(2700, true).ModuleForm;
          try
          {
            var rem = section(form, "i_remont");
            ((DevExpress.XtraGrid.Views.Grid.GridView)field<DevExpress.XtraGrid.GridControl>(rem, "gridDefects").MainView).FocusedRowHandle = 0;
            typeof(BarItem).GetMethod("OnClick", any).Invoke(field<BarButtonItem>(rem, "bNewRow"), new object[] { null });
            var grid = field<DevExpress.XtraGrid.GridControl>(rem, "gridRemonts");
            Assert.Equal(1, grid.Rows.Count);
            ((DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView).FocusedRowHandle = 0;
            var exec = field<BarButtonItem>(rem, "bExec");
            Assert.Equal("Выполнить", exec.Caption);
            typeof(BarItem).GetMethod("OnClick", any).Invoke(exec, new object[] { null });
            Assert.Equal(0, grid.Rows.Count);
          }
          finally
          {
            form.Close();
          }
        }, f =>
        {
          if (!(f is AisClientModuleIssoView.Forms.ais7FormRemontExec)) return false;
          // форма занята своим сообщением или уже закрывается
          if (!f.Visible || f.DialogResult != DialogResult.None || Application.OpenForms.Cast<Form>().Any(o => o.Modal && o != f)) return true;
          if (++attempts == 2)
            early = db.ExecSQLScalar("select datef from i_remont where c_isso = 2700");
          var date = f.Controls.OfType<DateTimePicker>().Single();
          date.Value = attempts == 1 ? new DateTime(2025, 2, 1) : new DateTime(2025, 6, 10);
          f.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "ОК").PerformClick();
          return true;
        });
        // ранняя дата не закрыла форму и ничего не записала
        Assert.Equal(2, attempts);
        Assert.Equal(DBNull.Value, early);
        var row = db.ExecSQLReader("select vol, datef from i_remont where c_isso = 2700").Rows.Cast<DataRow>().Single();
        Assert.Equal(2.0, Convert.ToDouble(row["vol"]));
        Assert.Equal(new DateTime(2025, 6, 10), Convert.ToDateTime(row["datef"]));
        Assert.Equal(new DateTime(2025, 6, 10), db.ExecSQLScalar<DateTime>("select datef from i_defect where c_isso = 2700 and n_def = 1"));
        db.ExecSQL("delete from i_def_rem where c_isso = 2700; delete from i_remont where c_isso = 2700; delete from i_def_mod where c_isso = 2700; delete from i_defect where c_isso = 2700");
      });
    }

    /// <summary>
    /// Работа, дефект которой ждет еще одной невыполненной работы, не устраняет ни одного дефекта: пользователь
    /// подтверждает выполнение, дата записывается только работе, дефект и вторая работа остаются открытыми
    /// </summary>
    [Fact]
    public void RepairWorkWhoseDefectAwaitsAnotherWorkFixesNothing()
    {
      ClientTests.inClientDomain(null, () =>
      {
        IaisDatabase db = null;
        var asked = new System.Collections.Generic.List<string>();
        inMainWindow(() =>
        {
          db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
          db.ExecSQL("delete from i_def_rem where c_isso = 2700; delete from i_remont where c_isso = 2700; delete from i_def_mod where c_isso = 2700; delete from i_defect where c_isso = 2700");
          db.ExecSQL("insert into i_defect (c_isso, n_def, c_gr_constr, c_defect, date) values (2700, 1, 110, 1, '2025-03-01')");
          db.ExecSQL("insert into i_def_mod (c_isso, n_def, date, l_def, c_rem, v_rem) values (2700, 1, '2025-03-01', 'у опоры 1', 502, 2)");
          db.ExecSQL("insert into i_remont (c_isso, n_rem, c_rem, vol) values (2700, 1, 502, 2), (2700, 2, 1, 1)");
          db.ExecSQL("insert into i_def_rem values (2700, 1, 1), (2700, 2, 1)");
          var form = (aisIssoViewForm)IssoCardWindowTests.open(2700, true).ModuleForm;
          try
          {
            var rem = section(form, "i_remont");
            var grid = field<DevExpress.XtraGrid.GridControl>(rem, "gridRemonts");
            ((DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView).FocusedRowHandle = 0;
            typeof(BarItem).GetMethod("OnClick", any).Invoke(field<BarButtonItem>(rem, "bExec"), new object[] { null });
            Assert.Equal(1, grid.Rows.Count);
          }
          finally
          {
            form.Close();
          }
        }, f =>
        {
          asked.Add(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string ?? f.Text);
          return false;
        });
        Assert.Contains("При выполнении выбраных Вами ремонтных работ не будет устранено ни одного дефекта. Продолжить?", asked);
        Assert.Equal(new object[] { DateTime.Today, DBNull.Value },
          db.ExecSQLReader("select datef from i_remont where c_isso = 2700 order by n_rem").Rows.Cast<DataRow>().Select(r => r[0]));
        Assert.Equal(DBNull.Value, db.ExecSQLScalar("select datef from i_defect where c_isso = 2700 and n_def = 1"));
        db.ExecSQL("delete from i_def_rem where c_isso = 2700; delete from i_remont where c_isso = 2700; delete from i_def_mod where c_isso = 2700; delete from i_defect where c_isso = 2700");
      });
    }

    /// <summary>
    /// Фильтр дефектов по конструкции: дефект, выбранный в отобранном списке, остается выбранным после обновления списка
    /// (дефект другой конструкции перед ним не сдвигает выбор)
    /// </summary>
    [Fact]
    public void FocusedDefectKeptUnderConstructionFilter()
    {
      ClientTests.inClientDomain(null, () => inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL("delete from i_def_rem where c_isso = 2700; delete from i_remont where c_isso = 2700; delete from i_def_mod where c_isso = 2700; delete from i_defect where c_isso = 2700");
        db.ExecSQL("insert into i_defect (c_isso, n_def, c_gr_constr, c_defect, date) values (2700, 1, 12, 1, '2025-03-01'), (2700, 2, 110, 1, '2025-03-01'), (2700, 3, 110, 1, '2025-03-01'), (2700, 4, 110, 1, '2025-03-01')");
        db.ExecSQL("insert into i_def_mod (c_isso, n_def, date, l_def) select c_isso, n_def, date, 'у опоры 1' from i_defect where c_isso = 2700");
        var form = (aisIssoViewForm)IssoCardWindowTests.open(2700, true).ModuleForm;
        try
        {
          var rem = section(form, "i_remont");
          var view = (DevExpress.XtraGrid.Views.Grid.GridView)field<DevExpress.XtraGrid.GridControl>(rem, "gridDefects").MainView;
          // только пролетные строения (100): дефекты 2, 3, 4; выбран дефект 3
          field<Ais7UI.ClientInterface.ais7RibbonListFilter>(rem, "defectFilter").SelectItems(100);
          view.FocusedRowHandle = 1;
          Assert.Equal(3, ((ais7DefectRowInTable)view.GetFocusedRow()).NDef);
          typeof(BarItem).GetMethod("OnClick", any).Invoke(field<BarButtonItem>(rem, "bFilterLinkOff"), new object[] { null });
          Assert.Equal(3, ((ais7DefectRowInTable)view.GetFocusedRow()).NDef);
        }
        finally
        {
          form.Close();
          db.ExecSQL("delete from i_def_mod where c_isso = 2700; delete from i_defect where c_isso = 2700");
        }
      }));
    }

    /// <summary>
    /// Объем работы, сохраненный кнопкой "Сохранить", остается после отмены последующих правок и нового сохранения
    /// </summary>
    [Fact]
    public void RepairWorkSavedVolumeSurvivesCancel()
    {
      ClientTests.inClientDomain(null, () => inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL("delete from i_def_rem where c_isso = 2700; delete from i_remont where c_isso = 2700");
        db.ExecSQL("insert into i_remont (c_isso, n_rem, c_rem, vol) values (2700, 1, 502, 2)");
        var form = (aisIssoViewForm)IssoCardWindowTests.open(2700, true).ModuleForm;
        try
        {
          var rem = section(form, "i_remont");
          field<DataSet>(rem, "myDataSet").Tables["I_REMONT"].Rows[0]["vol"] = 5;
          Assert.True(rem.DoSaveAll());
          typeof(BarItem).GetMethod("OnClick", any).Invoke(field<BarButtonItem>(rem, "bUndoChanges"), new object[] { null });
          Assert.True(rem.DoSaveAll());
          Assert.Equal(5.0, Convert.ToDouble(db.ExecSQLScalar("select vol from i_remont where c_isso = 2700")));
        }
        finally
        {
          form.Close();
          db.ExecSQL("delete from i_remont where c_isso = 2700");
        }
      }));
    }

    /// <summary>
    /// Отмена выполнения: среди выполненных работ (фильтр "Выполненные") кнопка "Отменить" снимает дату выполнения с
    /// работы и восстанавливает дефект, который она устранила
    /// </summary>
    [Fact]
    public void RepairWorkUndoneRestoresItsDefect()
    {
      ClientTests.inClientDomain(null, () => inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL("delete from i_def_rem where c_isso = 2700; delete from i_remont where c_isso = 2700; delete from i_def_mod where c_isso = 2700; delete from i_defect where c_isso = 2700");
        db.ExecSQL("insert into i_defect (c_isso, n_def, c_gr_constr, c_defect, date, datef) values (2700, 1, 110, 1, '2025-03-01', '2025-06-10')");
        db.ExecSQL("insert into i_def_mod (c_isso, n_def, date, l_def, c_rem, v_rem) values (2700, 1, '2025-03-01', 'у опоры 1', 502, 2)");
        db.ExecSQL("insert into i_remont (c_isso, n_rem, c_rem, vol, datef) values (2700, 1, 502, 2, '2025-06-10')");
        db.ExecSQL("insert into i_def_rem values (2700, 1, 1)");
        var form = (aisIssoViewForm)IssoCardWindowTests.open(2700, true).ModuleForm;
        try
        {
          var rem = section(form, "i_remont");
          var grid = field<DevExpress.XtraGrid.GridControl>(rem, "gridRemonts");
          Assert.Equal(0, grid.Rows.Count);
          field<Ais7UI.ClientInterface.ais7RibbonListFilter>(rem, "remontFilter").SelectItems(3);
          Assert.Equal(1, grid.Rows.Count);
          ((DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView).FocusedRowHandle = 0;
          var exec = field<BarButtonItem>(rem, "bExec");
          Assert.Equal("Отменить", exec.Caption);
          typeof(BarItem).GetMethod("OnClick", any).Invoke(exec, new object[] { null });
          Assert.Equal(0, grid.Rows.Count);
          Assert.Equal(DBNull.Value, db.ExecSQLScalar("select datef from i_remont where c_isso = 2700 and n_rem = 1"));
          Assert.Equal(DBNull.Value, db.ExecSQLScalar("select datef from i_defect where c_isso = 2700 and n_def = 1"));
        }
        finally
        {
          form.Close();
          db.ExecSQL("delete from i_def_rem where c_isso = 2700; delete from i_remont where c_isso = 2700; delete from i_def_mod where c_isso = 2700; delete from i_defect where c_isso = 2700");
        }
      }));
    }
  }
}
