namespace AisDatabaseUI.Drivers.CatalogForms
{
    using AisDatabaseCore.Drivers;
    using AisModuleCore;

    /// <summary>
    /// Каталог дорог (S_DOR) для выбора: дороги драйвера S_DOR (кроме архивных); в режиме выбора нескольких значений отмечаются
    /// </summary>
    [DriverForm(driverType = typeof(aisDataTableDriver_S_DOR))]
    public class aisCatalogFormDor : aisCatalogFormRem
    {
        public aisCatalogFormDor(aisModule module, ais7CatalogFormMode mode) : base(module, mode)
        {
            catalog = "S_DOR";
            Text = "Выбор дорог";
        }
    }
}
