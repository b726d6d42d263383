using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AisClientModuleIssoView;
using AisClientModuleIssoView.ais7GridControl;
using AisClientModuleIssoView.Forms;
using AisDatabaseCore;
using AisModuleCore;
using AisSysUtils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Разделы карточки со своими редакторами (018): материалы и изделия, учетные сведения, препятствия, пролетные строения
  /// (db/32_card_sections.sql; мост 1400 из 14_card, мост 5 из 16_calc/20_pc). Карточка открывается за проверкой доступа,
  /// как в IssoCardWindowTests; кнопки разделов без ключа системы закрыты, тесты делают то, что делают их обработчики.
  /// </summary>
  public class IssoSectionsWindowTests : IClassFixture<RunningServer>
  {
    const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    static T field<T>(Type type, object o, string name) => (T)type.GetField(name, any).GetValue(o);

    static IaisDatabase db => aisAppCoordinator.Instance.GetModule<IaisDatabase>();

    static DataTable rows(ais7VGridControlBase grid) => ((DataSet)grid.DataSource.DataSource).Tables[grid.DataSource.DataMember];

    static bool filled;
    static string dialogError;
    static int[] proezd;

    /// <summary>
    /// Материал добавляется через форму новой записи (aisFormNewMatidz): выбрано мостовое полотно пролета 1, запись раздела
    /// получает конструкцию и материал гидроизоляции из I_MP и сохраняется; мостовое полотно на проездах предлагает свои
    /// экземпляры (номер N)
    /// </summary>
    [Fact]
    public void MaterialAddedThroughFormIsSaved()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        filled = false;
        dialogError = null;
        db.ExecSQL("delete from i_matizd where c_isso = 1400; insert into i_mp_proezd (c_isso, n_ps, w_proezd, n) values (1400, 1, 1, 1)");
        var form = (aisIssoViewForm)IssoCardWindowTests.open(1400, true).ModuleForm;
        var part = Assert.IsType<aisIssoPartObject_I_MATIZD>(IssoCardWindowTests.part(form, "i_matizd"));
        part.rootGrid.DoAddNew();
        Assert.True(filled);
        Assert.True(dialogError == null, dialogError);
        Assert.Equal(new[] { 1 }, proezd);
        var row = db.ExecSQLReader("select n, c_gr_constr, n_constr, wp_material from i_matizd where c_isso = 1400").Rows.Cast<DataRow>().Single();
        Assert.Equal(new object[] { 1, 921, 1, "Техноэластмост" },
          new object[] { Convert.ToInt32(row["n"]), Convert.ToInt32(row["c_gr_constr"]), Convert.ToInt32(row["n_constr"]), row["wp_material"] });
        Assert.Equal(1, rows(part.rootGrid).Rows.Count);
        form.Close();
        db.ExecSQL("delete from i_matizd where c_isso = 1400; delete from i_mp_proezd where c_isso = 1400");
      }, dialog =>
      {
        var f = dialog as aisFormNewMatidz;
        if (f == null) return false;
        if (filled) return true;
        filled = true;
        try
        {
          var constr = field<ComboBox>(typeof(aisFormNewMatidz), f, "cbConstr");
          var n = field<ComboBox>(typeof(aisFormNewMatidz), f, "cbConstrN");
          constr.SelectedItem = constr.Items.Cast<aisListItem<int>>().Single(i => i.Id == 73);
          proezd = n.Items.Cast<DataRowView>().Select(r => Convert.ToInt32(r["id"])).ToArray();
          constr.SelectedItem = constr.Items.Cast<aisListItem<int>>().Single(i => i.Id == 921);
          n.SelectedIndex = 0;
          field<Button>(typeof(aisFormNewMatidz), f, "ok").PerformClick();
        }
        catch (Exception ex) { dialogError = ex.ToString(); f.Close(); }
        return true;
      }));
    }

    /// <summary>
    /// Учетные сведения: дерево показывает учетное значение рядом со значением из данных сооружения; учетный номер
    /// записывается в I_META (строки у сооружения еще нет) и показан после повторного открытия карточки
    /// </summary>
    [Fact]
    public void MetaValueSavedBesideDataValue()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        db.ExecSQL("delete from i_meta where c_isso = 1400");
        string name = db.ExecSQLScalar("select name_isso from i_isso where c_isso = 1400").ToString();
        var form = (aisIssoViewForm)IssoCardWindowTests.open(1400, true).ModuleForm;
        var part = Assert.IsType<aisIssoPartObject_V_META>(IssoCardWindowTests.part(form, "v_meta"));
        TreeListNode node(string caption) => field<TreeList>(typeof(aisIssoPartObject_I_META), part, "treeParams").Nodes.Cast<TreeListNode>()
          .Single(n => n.GetValue(0).ToString() == caption);
        Assert.Equal(name, node("Наименование").GetValue(2));
        rows(part.rootGrid).Rows[0]["nn"] = "ИН-1400";
        Assert.True(part.DoSaveAll());
        Assert.Equal("ИН-1400", db.ExecSQLScalar("select nn from i_meta where c_isso = 1400"));
        form.Close();

        form = (aisIssoViewForm)IssoCardWindowTests.open(1400, true).ModuleForm;
        part = Assert.IsType<aisIssoPartObject_V_META>(IssoCardWindowTests.part(form, "v_meta"));
        Assert.Equal("ИН-1400", node("Учетный номер").GetValue(1));
        form.Close();
        db.ExecSQL("delete from i_meta where c_isso = 1400");
      }));
    }

    /// <summary>
    /// Препятствия: поля типов препятствий сооружения раскрыты (водоток и периодический водоток), уровни высоких вод
    /// добавляются только к водотоку; у моста типа "Мост" раздел в составе типа, уровень добавляется к его водотоку и сохраняется
    /// </summary>
    [Fact]
    public void ObstacleTypesOpenTheirFieldsAndWaterLevelsOnlyForWatercourse()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        db.ExecSQL("delete from i_prep where c_isso = 1400; insert into i_prep (c_isso, n_prep, c_typprep, nameprep) values " +
          "(1400, 1, 10, 'р. Высокая'), (1400, 2, 30, 'лог Сухой'); insert into i_prep_vv values (1400, 1, 1, 2020, 104.5)");
        var form = (aisIssoViewForm)IssoCardWindowTests.open(1400, true).ModuleForm;
        var part = Assert.IsType<aisIssoPartObject_I_PREP>(IssoCardWindowTests.part(form, "i_prep"));
        var grid = (ais7VGridControl)part.rootGrid;
        Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(1, 4).Select(i => grid.VerticalGrid.Rows[i].Expanded));

        var levels = field<ais7VGridControls>(typeof(aisIssoPartObject), part, "GridList")[1];
        Assert.Equal("i_prep_vv", levels.TableObject.NodeTable.Name);
        bool canAdd(int nPrep)
        {
          grid.FocusedRecord = rows(grid).Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["n_prep"]) == nPrep);
          var args = new ais7CanAddOrDeleteArgs(true);
          field<ais7CanAddOrDeleteHandler>(typeof(ais7VGridControlBase), levels, "CanAddNewRow")(levels, args);
          return args.CanAddOrDelete;
        }
        Assert.True(canAdd(1));
        Assert.False(canAdd(2));
        form.Close();
        db.ExecSQL("delete from i_prep where c_isso = 1400");

        // мост 1 (тип "Мост", db/11_isso_list): препятствия в составе его типа - раздел показан и открыт с уровнями высоких вод;
        // поля типов его водотока разбираются без ошибок (их пишет консоль), уровень добавляется и сохраняется
        db.ExecSQL("delete from i_prep_vv where c_isso = 1");
        var console = Console.Out;
        var output = new System.IO.StringWriter();
        Console.SetOut(output);
        form = (aisIssoViewForm)IssoCardWindowTests.open(1, true).ModuleForm;
        part = Assert.IsType<aisIssoPartObject_I_PREP>(IssoCardWindowTests.part(form, "i_prep"));
        Application.DoEvents();
        Console.SetOut(console);
        Assert.DoesNotContain("was not present", output.ToString());
        Assert.True(field<TreeList>(typeof(aisIssoViewForm), form, "trList").FocusedNode.Visible);
        grid = (ais7VGridControl)part.rootGrid;
        levels = field<ais7VGridControls>(typeof(aisIssoPartObject), part, "GridList")[1];
        Assert.Equal("i_prep_vv", levels.TableObject.NodeTable.Name);
        Assert.True(canAdd(1));
        // фильтр уровней по водотоку (меню "Фильтр" раздела), затем новая запись
        field<ContextMenuStrip>(typeof(aisIssoPartObject), part, "filterMenu").Items.Cast<ToolStripItem>().Single(i => i.Tag == grid.FocusedRecord).PerformClick();
        Assert.NotNull(levels.DoAddNew());
        rows(levels).Rows.Cast<DataRow>().Single()["uvv"] = 101.5;
        Assert.True(part.DoSaveAll());
        Assert.Equal(101.5, Convert.ToDouble(db.ExecSQLScalar("select uvv from i_prep_vv where c_isso = 1 and n_prep = 1")));
        form.Close();
        db.ExecSQL("delete from i_prep_vv where c_isso = 1");
      }, dialog =>
      {
        // номер новой записи уровня
        if (dialog is Ais7UI.Forms.ais7AddRecordForm add)
          ((DevExpress.XtraVerticalGrid.Rows.CategoryRow)add.vGridControlData.Rows[0]).ChildRows[0].Properties.Value = 1;
        return false;
      }));
    }

    /// <summary>
    /// Флажок "Основное" препятствия (i_prep.stat_prep, ячейка с немедленной записью): отметка пишется в запись раздела
    /// новым значением
    /// </summary>
    [Fact]
    public void ObstacleMainFlagTickedIsWritten()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        db.ExecSQL("delete from i_prep where c_isso = 1400; insert into i_prep (c_isso, n_prep, c_typprep, nameprep) values (1400, 1, 10, 'р. Высокая')");
        var form = (aisIssoViewForm)IssoCardWindowTests.open(1400, true).ModuleForm;
        var grid = (ais7VGridControl)IssoCardWindowTests.part(form, "i_prep").rootGrid;
        grid.VerticalGrid.GetRowByFieldName("stat_prep").Properties.RowEdit.CreateEditor().EditValue = true;
        Assert.Equal(true, grid.FocusedRecord["stat_prep"]);
        form.Close();
        db.ExecSQL("delete from i_prep where c_isso = 1400");
      }));
    }

    /// <summary>
    /// Пролетные строения: конструктор поперечной компоновки открывается для пролета 1 моста 5 (как кнопка "Расширенные
    /// сведения" с правом редактирования), его результат сохраняется разделом в I_PS.PS_DATA; после повторного открытия
    /// кнопка раздела (без права редактирования) открывает конструктор с сохраненной схемой
    /// </summary>
    [Fact]
    public void SpanDesignerResultSavedAndReopened()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        filled = false;
        dialogError = null;
        db.ExecSQL("update i_ps set ps_data = null where c_isso = 5 and n_ps = 1");
        try
        {
          var form = (aisIssoViewForm)IssoCardWindowTests.open(5, true).ModuleForm;
          var part = Assert.IsType<aisIssoPartObject_I_PS>(IssoCardWindowTests.part(form, "i_ps"));
          part.rootGrid.FocusedRecord = rows(part.rootGrid).Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["n_ps"]) == 1);
          Assert.True(new AisClientModuleIssoView.SubModules.ais7ClientModuleGbPsCalculate().RunDesigner(part.rootGrid.FocusedRecord,
            AisClientModuleIssoView.SubModules.ais7ClientModuleGbPsCalculate.DesignerMode.New));
          Assert.True(dialogError == null, dialogError);
          Assert.True(part.rootGrid.DoSave());
          var saved = (byte[])db.ExecSQLScalar("select ps_data from i_ps where c_isso = 5 and n_ps = 1");
          var scheme = Assert.IsType<TorvoTra.PsModels.ais7GbBeamSxema>(TorvoTra.PsModels.ais7BeamSxema.FromMemoryStream(new System.IO.MemoryStream(saved), 5, 1));
          Assert.Equal(6, scheme.Балки.Length);
          form.Close();

          filled = false;
          form = (aisIssoViewForm)IssoCardWindowTests.open(5, true).ModuleForm;
          part = Assert.IsType<aisIssoPartObject_I_PS>(IssoCardWindowTests.part(form, "i_ps"));
          part.rootGrid.FocusedRecord = rows(part.rootGrid).Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["n_ps"]) == 1);
          var bNew = field<DevExpress.XtraBars.BarButtonItem>(typeof(aisIssoPartObject_I_PS), part, "bNew");
          typeof(DevExpress.XtraBars.BarItem).GetMethod("OnClick", any).Invoke(bNew, new object[] { null });
          Assert.True(filled);
          Assert.True(dialogError == null, dialogError);
          form.Close();
        }
        finally
        {
          db.ExecSQL("update i_ps set ps_data = null where c_isso = 5 and n_ps = 1");
        }
      }, dialog =>
      {
        var f = dialog as ais7FormEditBeam;
        if (f == null) return false;
        if (filled) return true;
        filled = true;
        try
        {
          var create = field<DevExpress.XtraEditors.SimpleButton>(typeof(ais7FormEditBeam), f, "buttonCreate");
          if (create.Visible)
            create.PerformClick();
          else
          {
            // открыт только для просмотра: схема пролета из записи
            var beams = field<object>(typeof(ais7FormEditBeam), f, "beamSxemaToEdit") as TorvoTra.PsModels.ais7GbBeamSxema;
            if (beams?.Балки.Length != 6) dialogError = "в конструкторе нет сохраненной схемы";
            f.DialogResult = DialogResult.Cancel;
          }
        }
        catch (Exception ex) { dialogError = ex.ToString(); f.Close(); }
        return true;
      }));
    }

    /// <summary>
    /// Дефекты моста 1 (db/11_isso_list): у дефекта 1 показаны значения его описаний (I_DEF_DESCR) в том виде, что пишет мастер
    /// </summary>
    [Fact]
    public void DefectDescriptionValuesShown()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        var form = (aisIssoViewForm)IssoCardWindowTests.open(1, true).ModuleForm;
        var tree = field<TreeList>(typeof(aisIssoPartObject_I_DEFECT), IssoCardWindowTests.part(form, "i_defect"), "treeDefModInfo");
        Assert.Equal(new object[] { 0.2, 0.3 }, tree.Nodes.SelectMany(n => n.Nodes).Select(n => n.GetValue(1)));
        form.Close();
      }));
    }

    /// <summary>
    /// Выполнение плана содержания моста 1: раздел открывается и показывает работы плана и строки оценки выполнения
    /// </summary>
    [Fact]
    public void RemPlanExecShowsRows()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        // оценки работ за два периода, обход (исполнитель 1) - только за ранний
        const string clean = "delete from i_rem_plan_items where c_isso = 1; delete from i_rem_plan_exec where c_isso = 1";
        db.ExecSQL(clean + "; insert into i_rem_plan_items (c_isso, period, c_rem) values (1, '2025-04-15', 1), (1, '2025-01-10', 1); " +
          "insert into i_rem_plan_exec (c_isso, period, performer) values (1, '2025-01-10', 1)");
        var form = (aisIssoViewForm)IssoCardWindowTests.open(1, true).ModuleForm;
        var tree = field<TreeList>(typeof(aisIssoPartObject_I_REM_PLAN_EXEC), IssoCardWindowTests.part(form, "i_rem_plan_exec"), "tree");
        Assert.Equal(new[] { "Регламентная работа", "Оценка выполнения работ по содержанию" }, tree.Nodes.Select(n => n.GetValue(1)));
        // исполнитель - под своим периодом (столбцы периодов от позднего)
        var executor = tree.Nodes[1].Nodes[0];
        Assert.Equal(new object[] { null, 1 }, new[] { executor.GetValue(3), executor.GetValue(4) });
        form.Close();
        db.ExecSQL(clean);
      }));
    }

    /// <summary>
    /// Результаты расчетов моста 1: раздел открывается (параметры расчета в списке поля C_CLCPARAM - наименования, сложенные
    /// "+") и показывает свою запись
    /// </summary>
    [Fact]
    public void CalculationResultsShown()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        db.ExecSQL("delete from i_isso_clc where c_isso = 1; insert into i_isso_clc (c_isso, c_clcparam, data_otc, def_type, c_gr_constr, n_constr, value_1) " +
          "values (1, 20, '2020-05-01', 0, 70, 0, 60)");
        var form = (aisIssoViewForm)IssoCardWindowTests.open(1, true).ModuleForm;
        Assert.Equal(60.0, Convert.ToDouble(rows(IssoCardWindowTests.part(form, "i_isso_clc").rootGrid).Rows.Cast<DataRow>().Single()["value_1"]));
        form.Close();
        db.ExecSQL("delete from i_isso_clc where c_isso = 1");
      }));
    }

    /// <summary>
    /// Состав сооружения (s_cnct) на карточках моста 1 (группа 70), моста 1400 и трубы 2 (группа 80, ее предупреждения
    /// считает issolengthinplan): каждый раздел, что состав не скрывает, открывается выбором в дереве без ошибки; разделы
    /// мостового перехода, что предлагает карточка, в составе, каждый по разу и без разделов тоннеля, а у скрытых разделов
    /// мостов нет записей сооружения (состав трубы - само сооружение и дефекты)
    /// </summary>
    [Fact]
    public void SectionsOfMakeUpOpen()
    {
      ClientTests.inClientDomain(null, () => IssoCardWindowTests.inMainWindow(() =>
      {
        string windowError = "";
        System.Threading.ThreadExceptionEventHandler onError = (s, e) => windowError += e.Exception;
        Application.ThreadException += onError;
        var shown = new System.Collections.Generic.List<string>();
        var errors = new System.Collections.Generic.List<string>();
        foreach (int cIsso in new[] { 1, 1400, 2 })
        {
          var form = (aisIssoViewForm)IssoCardWindowTests.open(cIsso, true).ModuleForm;
          var tree = field<TreeList>(typeof(aisIssoViewForm), form, "trList");
          var nodes = AisIssoManagementUI.IssoTree.aisIssoTreeUI.TableList((AisIssoManagementUI.IssoTree.aisIssoTreeNodeUI)tree.Nodes[0].GetValue(0));
          var inViews = nodes.SelectMany(n => n.TreeNode.ChildrenInView).ToList();
          foreach (var node in nodes)
          {
            string name = node.NodeTable.Name;
            if (node.DisabledInTree)
            {
              if (cIsso != 2 && !inViews.Contains(node.TreeNode) && node.NodeTable["c_isso"] != null && Convert.ToInt64(db.ExecSQLReader($"select count(*) from {name} where c_isso = @c_isso",
                new[] { new aisDbParam { PName = "c_isso", PType = aisDbDataType.db_integer, PValue = cIsso } }).Rows[0][0]) > 0)
                errors.Add($"{cIsso} {name}: скрыт с записями");
              continue;
            }
            if (cIsso == 1) shown.Add(name);
            try
            {
              tree.FocusedNode = node.myNode;
              Application.DoEvents();
              if (form.focusedObject?.Object.NodeTable.Name != name) errors.Add($"{cIsso} {name}: не открыт");
            }
            catch (Exception ex) { errors.Add($"{cIsso} {name}: {ex}"); }
            if (windowError != "") { errors.Add($"{cIsso} {name}: {windowError}"); windowError = ""; }
          }
          form.Close();
        }
        Application.ThreadException -= onError;
        Assert.True(errors.Count == 0, string.Join("\n", errors));
        Assert.Empty(new[] { "i_adp", "i_foto", "i_sxema", "i_kniga", "i_remont", "i_rem_plan", "i_rem_plan_exec", "i_isso_clc", "i_matizd", "v_meta",
          "i_concrete", "i_sfcurve", "i_opora", "i_proezd", "i_rem2_items" }.Except(shown));
        Assert.Empty(shown.GroupBy(n => n).Where(g => g.Count() > 1).Select(g => g.Key)
          .Concat(shown.Intersect(new[] { "i_dsh_ton", "i_s_upcon", "i_s_svet", "i_s_fire", "i_s_vent", "i_s_avt" })));
      }));
    }
  }
}
