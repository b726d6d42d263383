using AisModuleCore;

namespace AisDatabaseCore.Drivers
{
    /// <summary>
    /// Драйвер. I_TABLE
    /// </summary>
    public class aisDataTableDriver_I_TABLE : aisDataTableDriver
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public aisDataTableDriver_I_TABLE() { }

        /// <inheritdoc />
        public override bool SkipExportData => true;
    }
}
