using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ais7Admin;
using Ais7ClientModuleAdmin.Forms;
using Ais7UI.Forms;
using AisClient;
using AisIssoManagementUI.IssoTree;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList.Nodes;
using IAis7Connect;
using Xunit;

namespace AisTests
{
  /// <summary>
  /// Модуль администрирования (001) в главном окне клиента, открытом за проверкой лицензии (как Program.Open)
  /// </summary>
  public class AdminWindowTests : IClassFixture<RunningServer>
  {
    static RibbonPage adminPage => aisUICoordinator.Instance.ApplicationRibbon.Pages.GetPageByText("Администрирование");

    static BarItem item(BarItemLinkCollection links, string caption) => links.Single(l => l.Item.Caption == caption).Item;

    static void click(BarItem item) =>
      typeof(BarItem).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { null });

    static T open<T>(string caption) where T : Form
    {
      click(item(adminPage.Groups.GetGroupByText("Основные функции").ItemLinks, caption));
      return aisUICoordinator.Instance.ApplicationForm.MdiChildren.OfType<T>().Single(f => f.Visible);
    }

    static void openMain() => Program.Open(new aisDbSet { Id = 1, Name = "Тестовая база 1" }).Show();

    /// <summary>
    /// Клиент допущен к базе 1 сервером и открывает главное окно
    /// </summary>
    static IaisClientStart connect()
    {
      var start = aisBinding.GetChannel<IaisClientStart>();
      Assert.NotEqual(Guid.Empty, start.CheckUser(1));
      openMain();
      return start;
    }

    /// <summary>
    /// Модальные окна закрываются, пока идет шаг; найденный текст окна с заголовком caption запоминается
    /// </summary>
    static string whileClosingDialogs(string caption, Action step)
    {
      string shown = null;
      var timer = new Timer { Interval = 100 };
      timer.Tick += delegate
      {
        foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
        {
          if (f is ais7FormInputText input) input.Value = "Проверка связи";
          if (f.Text == caption)
            shown = string.Join(" ", f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
              .Where(fi => fi.FieldType == typeof(string)).Select(fi => (string)fi.GetValue(f)));
          f.DialogResult = DialogResult.OK;
        }
      };
      timer.Start();
      try { step(); } finally { timer.Stop(); }
      return shown;
    }

    [Fact]
    public void ConnectedUsersListsClientAndItShowsMessageSent()
    {
      ClientTests.inClientDomain(domain => Assert.Contains("Проверка связи", (string)domain.GetData("shown")), () =>
      {
        var start = connect();
        var form = open<FrmAis7ConnectedUsers>("Подключенные пользователи");
        TreeListNode self = form.treeListConnectedUsers.Nodes.Single(n => n.GetValue(0).ToString().EndsWith(Environment.UserName));
        self.Selected = true;
        var send = item(adminPage.Groups.GetGroupByText("Управление пользователями").ItemLinks, "Отправить сообщение");
        whileClosingDialogs(null, () => click(send));
        AppDomain.CurrentDomain.SetData("shown", whileClosingDialogs("Сообщение с сервера", () => Program.Poll(start, 1)));
        form.Close();
        start.Disconnect(1);
      });
    }

    [Fact]
    public void ConnectedUsersEndsClientSession()
    {
      ClientTests.inClientDomain(null, () =>
      {
        var start = connect();
        var main = aisUICoordinator.Instance.ApplicationForm;
        var form = open<FrmAis7ConnectedUsers>("Подключенные пользователи");
        form.treeListConnectedUsers.Nodes.Single(n => n.GetValue(0).ToString().EndsWith(Environment.UserName)).Selected = true;
        click(item(adminPage.Groups.GetGroupByText("Управление пользователями").ItemLinks, "Завершить сеанс"));
        // клиент соглашается завершить работу: главное окно закрыто
        whileClosingDialogs(null, () => Program.Poll(start, 1));
        Assert.True(main.IsDisposed);
        start.Disconnect(1);
      });
    }

    [Fact]
    public void RoleRightGivenOnUsersScreenIsReadBackAfterReopening()
    {
      ClientTests.inClientDomain(null, () =>
      {
        openMain();
        string[] fieldAccess(FrmAis7Security f)
        {
          f.treeListAdmin.FocusedNode = f.treeListAdmin.Nodes.SelectMany(n => n.Nodes).Single(n => n.GetValue(0).ToString() == "Инженер первого района");
          f.treeListIsso.FocusedNode = f.treeListIsso.Nodes[0];
          return f.treeListColumns.Nodes.Select(n => (string)n.GetValue(1)).Distinct().ToArray();
        }
        void applyToFields(FrmAis7Security f, string access)
        {
          var templates = (PopupMenu)((BarButtonItem)item(adminPage.Groups.GetGroupByText("Права доступа").ItemLinks, "Шаблоны прав доступа")).DropDownControl;
          var toFields = (PopupMenu)((BarButtonItem)item(templates.ItemLinks, "Применить тип доступа ко всем полям таблицы")).DropDownControl;
          click(item(toFields.ItemLinks, access));
        }

        var form = open<FrmAis7Security>("Управление безопасностью");
        Assert.Equal(new[] { "Не заданы" }, fieldAccess(form));
        applyToFields(form, "Запись");
        Assert.Equal(new[] { "Запись" }, fieldAccess(form));
        form.Close();

        form = open<FrmAis7Security>("Управление безопасностью");
        try
        {
          Assert.Equal(new[] { "Запись" }, fieldAccess(form));
        }
        finally
        {
          applyToFields(form, "Не заданы");
          form.Close();
        }
      });
    }
  }
}
