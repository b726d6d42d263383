using AisDatabaseCore.dbObjects;

namespace AisDatabaseCore.Drivers
{
    /// <summary>
    /// Таблица: V_OTC. Драйвер 
    /// </summary>
    public class aisDataTableDriver_V_OTC : aisDataTableDriver_I_OTC
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public aisDataTableDriver_V_OTC() {}
    }
}
