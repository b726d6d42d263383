using System.Windows.Forms;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraBars;

namespace Ais7UserConfig
{
    public partial class ais7UserSettingsModule
    {
        /// <summary>
        /// Пункт "Настройки" в заголовке ленты главного окна
        /// </summary>
        public override aisModuleInitResult Init()
        {
            var ribbon = aisUICoordinator.Instance?.ApplicationRibbon;
            if (ribbon != null)
            {
                var item = new BarButtonItem { Caption = "Настройки", Hint = "Настройки пользователя" };
                item.ItemClick += settingsItemClick;
                ribbon.Items.Add(item);
                ribbon.PageHeaderItemLinks.Add(item);
            }
            return aisModuleInitResult.Success;
        }

        /// <summary>
        /// Диалог настроек пользователя; примененные настройки передаются клиенту базы данных
        /// </summary>
        public void DoSettings()
        {
            var settings = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings;
            using (var form = new ais7FormUserSettings(settings))
                if (form.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                    aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDbClientWDbSettings>().UseDbSettings(settings.ToDbSettings());
        }
    }
}
