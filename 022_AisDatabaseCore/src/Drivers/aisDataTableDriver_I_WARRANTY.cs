using AisDatabaseCore.dbObjects;

namespace AisDatabaseCore.Drivers
{
    /// <summary>
    /// Таблица: i_warranty. Драйвер для расчета ключа объекта
    /// </summary>
    public class aisDataTableDriver_I_WARRANTY : aisDataTableDriver
    {
        /// <inheritdoc />
        public override string SecondaryKeyName => "N_WARRANTY";
    }
}
