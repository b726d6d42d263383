using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ais7ClientModuleIssoList;
using Ais7IssoList;
using Ais7IssoManagement.Requests;
using Ais7UserConfig;
using AisClientModuleIssoView.SubModules;
using AisModuleCore;
using AisModuleCoreUI;
using AisSysUtils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using IAis7Connect;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Заявка на изменение перечня ИССО (018 ais7ClientModuleChangesRequest) из всплывающего меню списка сооружений (004) в
  /// главном окне клиента (база 2): для базы, отличной от 10, заявка уходит в реестр заявок портала (стенд-ин веб-сервера),
  /// изменения перечня читаются обратно через Iais7Request.GetChanges сервера
  /// </summary>
  public class ChangesRequestWindowTests : IClassFixture<RunningServer>
  {
    const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>Тест в домене клиента: его ошибка передается в домен тестов, затем then проверяет домен клиента</summary>
    static void run(CrossAppDomainDelegate test, Action<AppDomain> then = null) =>
      ClientTests.inClientDomain(domain => { Assert.True(domain.GetData("error") == null, (string)domain.GetData("error")); then?.Invoke(domain); }, test);

    static void guard(Action test)
    {
      // журнал клиента - не в вывод хоста тестов
      var console = Console.Out;
      var log = new StringWriter();
      Console.SetOut(log);
      try { test(); AppDomain.CurrentDomain.SetData("error", null); }
      catch (Exception ex) { AppDomain.CurrentDomain.SetData("error", ex + Environment.NewLine + log); }
      finally { Console.SetOut(console); }
    }

    /// <summary>Выполняет действие, закрывая его модальные окна кнопкой OK; возвращает их тексты</summary>
    static List<string> answering(Action job)
    {
      var seen = new List<string>();
      var handled = new HashSet<Form>();
      bool done = false;
      new Thread(() =>
      {
        while (!done)
        {
          Thread.Sleep(300);
          foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !handled.Contains(f)).ToArray())
          {
            handled.Add(form);
            form.BeginInvoke(new Action(() =>
            {
              lock (seen) seen.Add(string.Join(" ", form.GetType().GetFields(any).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(form))));
              form.DialogResult = DialogResult.OK;
            }));
          }
        }
      }) { IsBackground = true }.Start();
      try { job(); }
      finally { done = true; }
      return seen;
    }

    /// <summary>
    /// Список сооружений базы 2 с выделенным сооружением и пункт ("Удалить", "Изменить тип") меню заявки его всплывающего
    /// меню: модуль заявки с этим сооружением в перечне операции
    /// </summary>
    static ais7ClientModuleChangesRequest request(int cIsso, string operation)
    {
      if (!(aisUICoordinator.Instance.ApplicationForm is Form f) || f.IsDisposed)
        AisClient.Program.Open(new Ais7Admin.aisDbSet { Id = 2, Name = "Тестовая база 2" }).Show();
      var list = aisAppCoordinator.Instance.GetModule<ais7ClientModuleIssoList>(new aisModuleParams(aisModuleParamKey.startOption, ais7IssoList.DefaultStartOption));
      var gv = (GridView)IssoListWindowTests.field<GridControl>(list, "grid").MainView;
      gv.FocusedRowHandle = gv.LocateByValue("c_isso", cIsso);
      gv.ClearSelection();
      gv.SelectRow(gv.FocusedRowHandle);
      var popup = IssoListWindowTests.field<ContextMenuStrip>(list, "gridPopup");
      popup.Items.OfType<ToolStripMenuItem>().Where(i => i.Text == "Заявка на изменение типов/перечня ИССО")
        .SelectMany(i => i.DropDownItems.OfType<ToolStripItem>()).First(i => i.Text == operation).PerformClick();
      var module = aisAppCoordinator.Instance.Modules.OfType<ais7ClientModuleChangesRequest>().Last();
      var sent = ((AisClientModuleIssoView.Forms.ais7FormChangesRequest)module.ModuleForm).Send();
      Assert.Equal(new[] { cIsso }, (operation == "Удалить" ? sent.ToDelete.Select(d => d.CIsso) : sent.ToModify.Select(d => d.CIsso)));
      return module;
    }

    static void click(ais7ClientModuleChangesRequest module, string name) =>
      typeof(BarItem).GetMethod("OnClick", any).Invoke(IssoListWindowTests.field<BarButtonItem>(module, name), new object[] { null });

    static void reason(ais7ClientModuleChangesRequest module, ais7IssoModifyRequest.Reason value)
    {
      var item = IssoListWindowTests.field<BarEditItem>(module, "bChangeReasons");
      item.EditValue = ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)item.Edit).Items.Cast<aisListItem<int>>().Single(i => i.Id == (int)value);
    }

    static string document()
    {
      string file = Path.Combine(Path.GetTempPath(), "request_" + Guid.NewGuid().ToString("N") + ".txt");
      File.WriteAllText(file, "Приказ о списании сооружения");
      return file;
    }

    /// <summary>Пользователь портала (образец stubs/WebServer/data/portal/users.json) - в настройках пользователя</summary>
    static void portalUser(int id, string pass)
    {
      var settings = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings;
      settings[ais7UserSettings.Param.PortalUserId] = id;
      settings[ais7UserSettings.Param.PortalUserPass] = pass;
    }

    /// <summary>
    /// Заявка на удаление сооружения 4 с документом и причиной "Списание" отправляется: портал присвоил ей номер, заявка
    /// с документом лежит в его реестре, и сервер (GetChanges) показывает сооружение удаленным в этом году по этой причине
    /// </summary>
    [Fact]
    public void DeleteRequestReachesPortalAndServerListsTheChange()
    {
      using (var web = new WebServerTests.webStandIn())
      {
        run(() => guard(DeleteRequestSentInClient), domain =>
        {
          var stored = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(web.folder, "IssoRequest", (string)domain.GetData("number") + ".json")));
          Assert.Equal(101, (int)stored["UserId"]);
          Assert.Equal("Приказ о списании сооружения", System.Text.Encoding.UTF8.GetString(Convert.FromBase64String((string)stored["Document"])));
        });
      }
    }

    static void DeleteRequestSentInClient()
    {
      var module = request(4, "Удалить");
      portalUser(101, "most-101");
      try
      {
        string doc = document();
        IssoListWindowTests.field<BarEditItem>(module, "bFile").EditValue = doc;
        reason(module, ais7IssoModifyRequest.Reason.WriteOff);
        typeof(ais7ClientModuleChangesRequest).GetMethod("UpdateButtons", any).Invoke(module, null);
        Assert.Empty(module.GetMessages());
        Assert.True(IssoListWindowTests.field<BarButtonItem>(module, "bSend").Enabled);

        var messages = answering(() => click(module, "bSend"));
        var sent = Assert.Single(messages);
        Assert.Contains("Ваша заявка отправлена на портал АИС ИССО, ей присвоен номер №", sent);
        AppDomain.CurrentDomain.SetData("number", sent.Split('№')[1].Split('.')[0]);

        var changes = aisBinding.GetChannel<Iais7Request>().GetChanges(2, DateTime.Now.Year);
        var change = Assert.Single(changes, c => c.CIsso == 4);
        Assert.Equal(-1, change.AddOrRemove);
        Assert.Equal((short)ais7IssoModifyRequest.Reason.WriteOff, change.Reason);
        module.ModuleForm.Close();
      }
      finally { portalUser(0, ""); }
    }

    /// <summary>
    /// Заявка на изменение типа сооружения 3 (путепровод) не отправляется, пока не указаны новый тип, документ и причина
    /// (форма перечисляет недостающее); с причиной "Списание", недопустимой для изменения типа, отправка отказывает, и в
    /// реестре портала заявки нет
    /// </summary>
    [Fact]
    public void TypeChangeRequestRefusedUntilCompleteAndWithWrongReason()
    {
      using (var web = new WebServerTests.webStandIn())
        run(() => guard(TypeChangeRefusedInClient), domain => Assert.False(Directory.Exists(Path.Combine(web.folder, "IssoRequest")) &&
          Directory.GetFiles(Path.Combine(web.folder, "IssoRequest")).Length > 0));
    }

    static void TypeChangeRefusedInClient()
    {
      var module = request(3, "Изменить тип");
      portalUser(101, "most-101");
      try
      {
        Assert.Equal(new[] { "Не выбран документ, подтверждающий заявку", "Не указана причина внесения изменений", "Не указан новый тип сооружения (код ИССО 3)" },
          module.GetMessages());
        Assert.False(IssoListWindowTests.field<BarButtonItem>(module, "bSend").Enabled);

        var form = (AisClientModuleIssoView.Forms.ais7FormChangesRequest)module.ModuleForm;
        ((System.ComponentModel.BindingList<ais7IssoModifyRequest.Modify>)IssoListWindowTests.field<GridControl>(form, "gridModify").DataSource)[0].NewCTypIsso = 1;
        IssoListWindowTests.field<BarEditItem>(module, "bFile").EditValue = document();
        reason(module, ais7IssoModifyRequest.Reason.WriteOff);
        Assert.Empty(module.GetMessages());
        Assert.True(IssoListWindowTests.field<BarButtonItem>(module, "bSend").Enabled);

        var messages = answering(() => click(module, "bSend"));
        Assert.Contains("Указанное значение причины внесения изменений (\"Списание\") не может быть использовано для данного типа заявок (\"Изменить тип\")", Assert.Single(messages));
        module.ModuleForm.Close();
      }
      finally { portalUser(0, ""); }
    }
  }
}
