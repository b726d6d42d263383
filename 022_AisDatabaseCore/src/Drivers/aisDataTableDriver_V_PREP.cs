using AisDatabaseCore.dbObjects;

namespace AisDatabaseCore.Drivers
{
    /// <summary>
    /// Таблица: v_prep. Драйвер для получения считываемого файла подготовки
    /// </summary>
    public class aisDataTableDriver_V_PREP : aisDataTableDriver
    {

        /// <summary>
        /// Вторичный ключ таблицы
        /// </summary>
        public override string SecondaryKeyName => "N_PREP";

    }
}
