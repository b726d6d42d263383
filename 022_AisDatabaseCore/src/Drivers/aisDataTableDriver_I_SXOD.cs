using AisDatabaseCore.dbObjects;
using AisModuleCore;
using System.Linq;

namespace AisDatabaseCore.Drivers
{
    /// <summary>
    /// Таблица: I_SXOD. Драйвер для получения многостраничного РИМа
    /// </summary>
    public class aisDataTableDriver_I_SXOD : aisDataTableDriver
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public aisDataTableDriver_I_SXOD()
        {
            idColumn = 1;
            valueColumn = 1;
        }

        /// <inheritdoc />
        public override string SecondaryKeyName => "N_SXOD";

        /// <inheritdoc />
        public override aisSQL GetSql() =>
        new aisSQL() { select = "n_sxod, n_sxod", from = "i_sxod", order = "1" };
    }
}
