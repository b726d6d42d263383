/*
 * Defines the modes a catalog form can open in, where several alias names share one numeric value,
 * and the interface through which a caller initializes such a form and reads back the chosen
 * items.
 */
using System.ComponentModel;
using System.Windows.Forms;
namespace AisDatabaseUI.Drivers.CatalogForms
{
    public enum ais7CatalogFormMode
    {
        [Description("Режим отображения по умолчанию")]
        Default = 0,
        /// <summary>
        /// These aliases equal Default, so a switch cannot list them as separate cases, and
        /// ToString on value 0 may return any of these names.
        /// </summary>
        SelectStrictlyOne = Default,
        SELECT = Default,
        Selection = Default,
        [Description("Режим выбора нескольких значений")]
        Multiselect = 1,
        SelectAndInclude = Multiselect,
        Multi = Multiselect,
        RequestList = Multiselect,
        MultiSelectFromList = Multiselect,
        [Description("Выбор прямой ремонтной работы")]
        DirectRemont = 2,
        issoSelectMode = DirectRemont,
        [Description("Выбор ремонтной работы в разделе 'Планирование рем. работ'")]
        RemPlan = 3,
        [Description("Режим 1")]
        Mode1 = 4,
        [Description("Режим 2")]
        Mode2 = 5,
        [Description("Режим 3")]
        Mode3 = 6,
        [Description("Все элементы каталога")]
        AllItems = 7, 
        [Description("Перечень организаций управлений для каталога организаций")]
        UprList = 8
    }

    public interface IaisCatalogForm
    {
        AisSysUtils.aisListItem<int>[] SelectedItems { get; }
        void Init(int curValue, System.Data.DataRow curRow);
        void Init(object[] paramList);
    }
}
