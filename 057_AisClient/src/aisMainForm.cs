using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace AisClient
{
    /// <summary>
    /// Главное окно клиента: MDI-контейнер с лентой "ribbonControl"; выбор страницы модуля выводит вперед его окно
    /// </summary>
    public class aisMainForm : XtraForm
    {
        public aisMainForm()
        {
            IsMdiContainer = true;
            Bounds = Screen.PrimaryScreen.WorkingArea;
            WindowState = FormWindowState.Maximized;
            Text = string.Format("{0} - {1}", aisAppCoordinator.Instance.AppName, aisAppCoordinator.Instance.DatabaseName);

            var ribbon = new RibbonControl { Name = "ribbonControl" };
            var page = new RibbonPage("Главная");
            page.Groups.Add(new RibbonPageGroup("Основные подсистемы") { Name = "mainPageGroup", ShowCaptionButton = false });
            ribbon.Pages.Add(page);
            ribbon.SelectedPageChanged += (s, e) => (ribbon.SelectedPage?.Tag as aisClientInterfaceModule)?.Activate();
            Controls.Add(ribbon);
        }
    }
}
