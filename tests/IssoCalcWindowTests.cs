using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AisClientModuleIssoView;
using AisClientModuleIssoView.ais7GridControl;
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
        Func<string, string> shown = name => shownCalc(summary, name);
        // расчет идет в отдельном потоке и обновляет сводку через очередь окна
        const string kat = "Общая оценка (категория) технического состояния";
        for (int i = 0; i < 100 && shown(kat) != "Хорошее"; i++)
        {
          Application.DoEvents();
          Thread.Sleep(100);
        }
        Assert.Equal("Хорошее", shown(kat)); // показана общая оценка (настройка по умолчанию)
        form.Close();
      }));
    }

    // текст ячейки сводки результатов расчетов (028 ais7IssoCalculateData) в столбце расчетных величин
    static string shownCalc(TreeList summary, string name)
    {
      var node = summary.LocateNode(n => n.ParentNode != null && n.GetValue(0).ToString() == name);
      var calc = summary.Columns.Single(c => c.Caption == "Значения, полученные по расчетным величинам");
      return (string)typeof(TreeList).GetMethod("CellText", any).Invoke(summary, new object[] { node, calc });
    }

    const string speedOgrDef = "Безопасная скорость по состоянию конструкций ограждений";
    static string formSpeedShown;
    static bool newOtcShown;

    /// <summary>
    /// Раздел оценок состояния (I_OTC) карточки моста №5: без ключа системы новая запись не добавляется; за этой проверкой
    /// (AddNewOtc) форма ais7FormNewOtc выполняет расчеты и показывает в сводке безопасную скорость по ограждению,
    /// сниженную его дефектом Б1 до 90 км/ч (GetV_p3), и предлагает оценку по ОДМ; запись оценки и результаты расчетов
    /// пишутся на ее дату и показаны в сводке раздела
    /// </summary>
    [Fact]
    public void OtcSectionMakesRatingWithSafeSpeed()
    {
      const string clean = "delete from i_isso_clc where c_isso = 5; delete from i_otc where c_isso = 5";
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL(clean);
        formSpeedShown = null;
        var form = (aisIssoViewForm)IssoCardWindowTests.open(5, true).ModuleForm;
        try
        {
          focus(form, "i_otc");
          var section = Assert.IsType<aisIssoPartObject_I_OTC>(form.focusedObject);
          typeof(aisIssoPartObject_I_OTC).GetMethod("rootGrid_BeforeAddNewRecord", any).Invoke(section, new object[] { null, new ais7BeforeEventArgs() });
          Assert.Equal(0L, Convert.ToInt64(db.ExecSQLScalar("select count(*) from i_otc where c_isso = 5")));

          string user = (string)typeof(aisIssoPartObject_I_OTC).GetMethod("getUserName", any).Invoke(section, null);
          long key = aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.ais7AdminClient>().GetKeyID();
          typeof(aisIssoPartObject_I_OTC).GetMethod("AddNewOtc", any).Invoke(section, new object[] { user, key });
          Assert.Equal("90", formSpeedShown);
          var otc = db.ExecSQLReader("select otc_exp, c_typobsl, name_exp from i_otc where c_isso = 5 and data_otc = '2025-03-02'").Rows.Cast<DataRow>().Single();
          Assert.Equal(2, Convert.ToInt32(otc["otc_exp"])); // категория по ОДМ (IssoCalcTests)
          Assert.Equal(user, otc["name_exp"]);
          Func<int, double> saved = param => Convert.ToDouble(db.ExecSQLScalar("select value_1 from i_isso_clc where c_isso = 5 and " +
            "data_otc = '2025-03-02' and def_type = 0 and c_clcparam = " + param));
          Assert.Equal(90, saved(35)); // SpeedOgrDef
          Assert.Equal(30, saved(20)); // Speed: перелом профиля Б3
          var summary = (TreeList)((DevExpress.XtraTab.XtraTabPage)typeof(aisIssoPartObject_I_OTC).GetField("pSummary", any).GetValue(section)).Controls[0];
          Assert.Equal("90", shownCalc(summary, speedOgrDef));
        }
        finally
        {
          form.Close();
          db.ExecSQL(clean);
        }
      }, dialog =>
      {
        var newOtc = dialog as AisClientModuleIssoView.Forms.ais7FormNewOtc;
        if (newOtc == null) return false;
        var results = newOtc.Controls.OfType<DevExpress.XtraTab.XtraTabControl>().Single();
        formSpeedShown = shownCalc((TreeList)results.TabPages[0].Controls[0], speedOgrDef);
        newOtc.Controls.OfType<TableLayoutPanel>().Single().Controls.OfType<DateTimePicker>().Single().Value = new DateTime(2025, 3, 2);
        return false;
      }));
    }

    /// <summary>
    /// Расчет, который не может быть выполнен (у моста №5 не осталось проездов: безопасная скорость по габариту), не дает
    /// добавить запись оценки: форма не открывается, записи и результатов расчетов нет
    /// </summary>
    [Fact]
    public void OtcRecordRefusedWhenCalculationFails()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL("delete from i_isso_clc where c_isso = 5; delete from i_otc where c_isso = 5; update i_proezd set c_naprav = c_naprav + 100 where c_isso = 5");
        newOtcShown = false;
        var form = (aisIssoViewForm)IssoCardWindowTests.open(5, true).ModuleForm;
        try
        {
          focus(form, "i_otc");
          typeof(aisIssoPartObject_I_OTC).GetMethod("AddNewOtc", any).Invoke(form.focusedObject, new object[] { "PortalUser:0", 0L });
          Assert.False(newOtcShown);
          Assert.Equal(0L, Convert.ToInt64(db.ExecSQLScalar("select (select count(*) from i_otc where c_isso = 5) + (select count(*) from i_isso_clc where c_isso = 5)")));
          // проверка актуальности без записей оценки проходит без ошибки
          typeof(aisIssoPartObject_I_OTC).GetMethod("checkIsActual", any).Invoke(form.focusedObject, null);
        }
        finally
        {
          form.Close();
          db.ExecSQL("update i_proezd set c_naprav = c_naprav - 100 where c_isso = 5");
        }
      }, dialog =>
      {
        newOtcShown |= dialog is AisClientModuleIssoView.Forms.ais7FormNewOtc;
        return false;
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
