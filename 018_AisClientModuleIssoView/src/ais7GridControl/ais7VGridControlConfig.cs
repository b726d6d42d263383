/*
 * Stores grid layout settings in an application configuration section: header and data widths,
 * whether the table is shown vertically, and a text list of horizontal-grid columns. RecordWidth
 * reads and writes the same "dataWidth" attribute as DataColumnWidth. WriteColumns packs each
 * named GridView column into Columns, and ReadColumns parses that text back onto a grid's columns
 * by field name.
 */
using System.Configuration;

namespace AisClientModuleIssoView.ais7GridControl
{
    /// <summary>
    /// Настройки Ais7HorizontalGrid/Ais7VerticalGrid
    /// </summary>
    public class ais7GridControlConfig : ConfigurationSection
    {
        /// <summary>
        /// Создает экземпляр класса ais7GridControlConfig
        /// </summary>
        public ais7GridControlConfig()
        {
            // MachineToLocalUser lets the section be defined down to the local-user level, so each
            // user can keep their own layout.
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
    
        /// <summary>
        /// Ширина записи (столбца данных) вертикальной сетки
        /// </summary>
        public int RecordWidth
        {
            // Shares storage with DataColumnWidth, so setting either one changes both.
            get { return DataColumnWidth; }
            set { DataColumnWidth = value; }
        }

        /// <summary>
        /// Вертикальный вид таблицы
        /// </summary>
        [ConfigurationProperty("vertical", DefaultValue = true)]
        public bool ViewInVertical
        {
            get { return ((bool)(this["vertical"])); }
            set { this["vertical"] = value; }
        }

        /// <summary>
        /// Столбцы горизонтальной сетки: "поле:позиция:ширина;..."
        /// </summary>
        [ConfigurationProperty("columns", DefaultValue = "")]
        public string Columns
        {
            get { return ((string)(this["columns"])); }
            set { this["columns"] = value; }
        }

        /// <summary>
        /// Запоминает положение и ширину столбцов сетки
        /// </summary>
        public void WriteColumns(DevExpress.XtraGrid.GridControl grid)
        {
            var view = grid.MainView as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null) return;
            var items = new System.Collections.Generic.List<string>();
            foreach (DevExpress.XtraGrid.Columns.GridColumn c in view.Columns)
                if (!string.IsNullOrEmpty(c.FieldName)) items.Add(c.FieldName + ":" + c.VisibleIndex + ":" + c.Width);
            // No named columns gives "", which ReadColumns treats as nothing saved.
            Columns = string.Join(";", items);
        }

        /// <summary>
        /// Восстанавливает положение и ширину столбцов сетки
        /// </summary>
        public void ReadColumns(DevExpress.XtraGrid.GridControl grid)
        {
            var view = grid.MainView as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null || string.IsNullOrEmpty(Columns)) return;
            foreach (string item in Columns.Split(';'))
            {
                var parts = item.Split(':');
                int index, width;
                // An entry without exactly three parts or naming an absent field gives null and is
                // skipped, as is a non-numeric index or width.
                var column = parts.Length == 3 ? view.Columns[parts[0]] : null;
                if (column == null || !int.TryParse(parts[1], out index) || !int.TryParse(parts[2], out width)) continue;
                // A saved index of -1 keeps a hidden column hidden.
                column.VisibleIndex = index;
                // A width of zero or less leaves the current width unchanged.
                if (width > 0) column.Width = width;
            }
        }
}
}
