using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace AisClientModuleIssoView.ais7GridControl
{
    /// <summary>
    /// Настройки ленточной сетки "главная-подчиненная" (ais7MasterDetialGridControl): ширина лент и столбцов
    /// </summary>
    public class ais7BandedGridConfig : ConfigurationSection
    {
        public ais7BandedGridConfig()
        {
            this.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
        }

        /// <summary>
        /// Ширина ленты параметров (основной таблицы)
        /// </summary>
        [ConfigurationProperty("mainBandWidth", DefaultValue = 0)]
        public int MainBandWidth
        {
            get { return (int)this["mainBandWidth"]; }
            set { this["mainBandWidth"] = value; }
        }

        /// <summary>
        /// Ширина ленты набора значений (подчиненной таблицы)
        /// </summary>
        [ConfigurationProperty("bandsWidth", DefaultValue = 0)]
        public int BandsWidth
        {
            get { return (int)this["bandsWidth"]; }
            set { this["bandsWidth"] = value; }
        }

        /// <summary>
        /// Ширина столбцов ленты набора значений
        /// </summary>
        public List<int> Columns
        {
            get { return toList((string)this["columns"]); }
            set { this["columns"] = string.Join(";", value); }
        }

        /// <summary>
        /// Ширина столбцов ленты параметров
        /// </summary>
        public List<int> MainColumns
        {
            get { return toList((string)this["mainColumns"]); }
            set { this["mainColumns"] = string.Join(";", value); }
        }

        [ConfigurationProperty("columns", DefaultValue = "")]
        string columns => (string)this["columns"];

        [ConfigurationProperty("mainColumns", DefaultValue = "")]
        string mainColumns => (string)this["mainColumns"];

        static List<int> toList(string value) => value.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
    }
}
