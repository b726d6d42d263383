using System.Configuration;

namespace AisClientModuleIssoView.ais7GridControl
{
    /// <summary>
    /// Настройки Ais7HorizontalGrid/Ais7VerticalGrid
    /// </summary>
    public class ais7VGridControlConfig : ConfigurationSection
    {
        /// <summary>
        /// Создает экземпляр класса ais7VGridControlConfig
        /// </summary>
        public ais7VGridControlConfig()
        {
            this.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
        }

        /// <summary>
        /// Ширина колонки заголовков
        /// </summary>
        [ConfigurationProperty("titleWidth", DefaultValue = -1, IsRequired = true)]
        public int HeaderWidth
        {
            get { return ((int)(this["titleWidth"])); }
            set { this["titleWidth"] = value; }
        }

        /// <summary>
        /// Ширина колонки данных
        /// </summary>
        [ConfigurationProperty("dataWidth", DefaultValue = -1, IsRequired = true)]
        public int DataColumnWidth
        {
            get { return ((int)(this["dataWidth"])); }
            set { this["dataWidth"] = value; }
        }
    }
}
