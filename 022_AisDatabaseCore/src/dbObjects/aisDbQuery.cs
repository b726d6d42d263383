using System.Collections.Generic;

namespace AisDatabaseCore.dbObjects
{
    /// <summary>
    /// Класс запроса к базе данных
    /// </summary>
    public class aisDbQuery
    {
        /// <summary>
        /// Колонки, которые попадают на выборку
        /// </summary>
        public List<aisDbQueryColumn> Columns { get; protected set; } = new List<aisDbQueryColumn>();

        /// <summary>
        /// Таблица входит в состав запроса
        /// </summary>
        protected bool IsTableInQuery(string tableName)
        {
            foreach (aisDbQueryColumn k in Columns)
                if (k.TableName == tableName) return true;
            return false;
        }

        /// <summary>
        /// Колонка входит в состав запроса
        /// </summary>
        protected bool IsColumnInQuery(string tableName, string columnName)
        {
            foreach (aisDbQueryColumn k in Columns)
                if (k.TableName == tableName && k.ColumnName == columnName) return true;
            return false;
        }

        /// <summary>
        /// Добавляет к запросу поле таблицы
        /// </summary>
        public void AddQueryField(string tableName, string columnName)
        {
            if (IsTableInQuery(tableName))
            {
                if (!IsColumnInQuery(tableName, columnName))
                    Columns.Add(new aisDbQueryColumn(tableName, columnName));
            }
            else if (Columns.Count == 0)
                Columns.Add(new aisDbQueryColumn(tableName, columnName));
            else
            {
                AddQueryTable(tableName, false);
                Columns.Add(new aisDbQueryColumn(tableName, columnName));
            }
        }

        /// <summary>
        /// Добавляет к запросу таблицу
        /// </summary>
        private void AddQueryTable(string tableName, bool allColumns)
        {
        }

        /// <summary>
        /// Добавляет к запросу таблицу
        /// </summary>
        public void AddQueryTable(string tableName) => AddQueryTable(tableName, true);
    }

    /// <summary>
    /// Колонка, на выборке
    /// </summary>
    public class aisDbQueryColumn
    {
        /// <summary>
        /// Имя таблицы, к которой относится колонка
        /// </summary>
        public string TableName { get; protected set; }

        /// <summary>
        /// Имя колонки
        /// </summary>
        public string ColumnName { get; protected set; }

        /// <summary>
        /// Конструктов
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        public aisDbQueryColumn(string tableName, string columnName)
        {
            TableName = tableName;
            ColumnName = columnName;
        }
    }
}
