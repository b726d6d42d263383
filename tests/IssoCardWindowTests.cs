using System;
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
    /// Главное окно (как Program.Open) и закрытие модальных сообщений кнопкой OK на время шага
    /// </summary>
    internal static void inMainWindow(Action step)
    {
      bool done = false;
      new Thread(() =>
      {
        while (!done)
        {
          Thread.Sleep(300);
          foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
            form.BeginInvoke(new Action(() => form.DialogResult = DialogResult.OK));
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
    /// Раздел дерева карточки в общем редакторе (как выбор узла дерева при "Все группы параметров")
    /// </summary>
    static ais7VGridControl section(aisIssoViewForm form, string table)
    {
      field<DevExpress.XtraBars.BarCheckItem>(form, "allItemsCItem").Checked = true;
      var tree = field<DevExpress.XtraTreeList.TreeList>(form, "trList");
      tree.FocusedNode = tree.LocateNode(n => ((aisIssoTreeNodeUI)n.GetValue(0)).NodeTable.Name == table);
      Assert.Equal(table, form.focusedObject.Object.NodeTable.Name);
      return (ais7VGridControl)form.focusedObject.rootGrid;
    }

    /// <summary>
    /// Общий редактор раздела: запись добавляется, ее значение меняется и сохраняется (UpdateData), после повторного открытия
    /// карточки оно показано; запись удаляется
    /// </summary>
    [Fact]
    public void SectionValueSavedShownOnReopenAndRowDeleted()
    {
      ClientTests.inClientDomain(null, () => inMainWindow(() =>
      {
        var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        db.ExecSQL("delete from i_prep where c_isso = 1400");
        var form = (aisIssoViewForm)open(1400, true).ModuleForm;
        var grid = section(form, "i_prep");
        Assert.NotNull(grid.DoAddNew());
        Assert.Equal(1L, Convert.ToInt64(db.ExecSQLScalar("select count(*) from i_prep where c_isso = 1400")));
        grid.FocusedRecord["nameprep"] = "р. Проверочная";
        Assert.True(grid.DoSave());
        form.Close();

        form = (aisIssoViewForm)open(1400, true).ModuleForm;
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
  }
}
