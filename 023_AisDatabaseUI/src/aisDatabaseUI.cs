using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using AisDatabaseUI.Drivers.CatalogForms;
using AisModuleCore;
using AisModuleCoreUI;
using AisSysUtils;

namespace AisDatabaseUI
{
    /// <summary>
    /// Форма каталога для драйвера таблицы
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DriverFormAttribute : Attribute
    {
        public Type driverType;
    }

    /// <summary>
    /// Формы выбора из каталогов: форма ищется по атрибуту DriverForm с типом драйвера таблицы
    /// </summary>
    public class aisDatabaseUI : aisClientModule, IDriverForms
    {
        static Type formType(Type typeDriver) => typeof(aisDatabaseUI).Assembly.GetTypes().FirstOrDefault(t =>
            typeof(IaisCatalogForm).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(DriverFormAttribute), false).Any(a => ((DriverFormAttribute)a).driverType == typeDriver));

        public bool HasForm(Type typeDriver) => formType(typeDriver) != null;

        public aisListItem<int>[] ShowForm(aisModule module, int curValue, DataRow curRow, Type typeDriver) =>
            ShowForm(module, ais7CatalogFormMode.Default, curValue, curRow, typeDriver);

        public aisListItem<int>[] ShowForm(aisModule module, ais7CatalogFormMode mode, int curValue, DataRow curRow, Type typeDriver) =>
            show(module, mode, typeDriver, f => f.Init(curValue, curRow));

        public aisListItem<int>[] ShowForm(aisModule module, ais7CatalogFormMode mode, object[] paramList, Type typeDriver) =>
            show(module, mode, typeDriver, f => f.Init(paramList));

        /// <summary>
        /// Модальный показ формы каталога: выбранные элементы или null при отказе
        /// </summary>
        aisListItem<int>[] show(aisModule module, ais7CatalogFormMode mode, Type typeDriver, Action<IaisCatalogForm> init)
        {
            Type tp = formType(typeDriver);
            if (tp == null)
                return null;
            using (var form = (Form)Activator.CreateInstance(tp, module, mode))
            {
                init((IaisCatalogForm)form);
                return form.ShowDialog(aisUICoordinator.Instance?.ApplicationForm) == DialogResult.OK ? ((IaisCatalogForm)form).SelectedItems : null;
            }
        }
    }
}
