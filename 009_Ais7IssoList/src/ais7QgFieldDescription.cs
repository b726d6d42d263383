using AisDatabaseCore.Drivers;

namespace Ais7IssoList
{
    public partial class ais7QgFieldDescription
    {
        /// <summary>
        /// Колонка списка: поле columnName таблицы sourceTable (null - вычисляемое поле), отображаемое через driver (null - через
        /// драйвер поля таблицы, как в запросной подсистеме, а без него - как есть)
        /// </summary>
        public ais7QgFieldDescription(string sourceTable, string columnName, ais7DataColumnDriver driver)
        {
            if (sourceTable != null) SourceTable = sourceTable;
            ColumnName = columnName;
            dbColumnDriver = driver ?? (sourceTable != null ? ais7DataColumnDriver.Create(sourceTable, columnName) : null);
        }
    }
}
