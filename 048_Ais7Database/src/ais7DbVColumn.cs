using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ais7Database
{
    [DataContract]
    public class ais7DbSourceColumn
    {
        [DataMember]
        /// <summary>
        /// Таблица-источник
        /// </summary>
        public AisDatabaseCore.ais7DbObjectName tableName { get; protected set; }

        [DataMember]
        /// <summary>
        /// Столбец таблицы-источника
        /// </summary>
        public string columnName { get; protected set; }

        /// <summary>
        /// Формат: схема.таблица.столбец
        /// </summary>
        /// <param name="value">Определение источника столбца</param>
		public ais7DbSourceColumn(string value)
		{
			var values = value.Split('.');

			switch(values.Length)
			{
				case 2:
					this.tableName = new AisDatabaseCore.ais7DbObjectName(values.First());
					this.columnName = values.Last();
					break;
				case 3:
					this.tableName = new AisDatabaseCore.ais7DbObjectName(string.Format("{0}.{1}", values[0], values[1]));
					this.columnName = values.Last();
					break;
				default:
					this.tableName = AisDatabaseCore.ais7DbObjectName.Empty;
					this.columnName = "";
					break;
			}
		}

        /// <summary>
        /// Определение источника столбца
        /// </summary>
        /// <param name="tableName">Имя таблицы-источника</param>
        /// <param name="columnName">Имя столбца</param>
        public ais7DbSourceColumn(string tableName, string columnName)
		{
			this.tableName = new AisDatabaseCore.ais7DbObjectName(tableName);
			this.columnName = columnName;
		}
    }

    public class ais7DbSourceColumns : List<ais7DbSourceColumn>
    {
		/// <summary>
		/// Получить источник столбца по имени таблицы
		/// </summary>
		/// <param name="tableName">Имя таблицы-источника</param>
		public ais7DbSourceColumn this[string tableName]
		{
			get
			{
				var n = (new AisDatabaseCore.ais7DbObjectName(tableName)).ToString();
				foreach(var i in this)
					if(i.tableName.ToString() == n)
						return i;
				return null;
			}
		}
	}

    [DataContract]
    public class ais7DbVColumn : ais7DbColumn
    {
        [DataMember]
        /// <summary>
        /// Источники столбца
        /// </summary>
        public ais7DbSourceColumns sourceColumns { get; protected set; }

        [DataMember]
        /// <summary>
        /// Имя основной таблицы представления
        /// </summary>
        public string MainViewTableName { get; protected set; }

        [DataMember]
        /// <summary>
        /// Расчётный столбец
        /// </summary>
        public bool Calculated { get; protected set; }

        /// <summary>
        /// Установить в выборку?
        /// </summary>
        public bool CalculateColumn
        {
            get 
			{
				return ((Calculated || sourceColumns == null || sourceColumns.Count == 0 || MainViewTableName == null) || sourceColumns.Any(i => !i.tableName.GetName().ToLower().Contains(MainViewTableName)));
			}
        }

		/// <summary>
		/// Определение столбца
		/// </summary>
		/// <param name="owner">Владелец столбца</param>
		/// <param name="name">Имя столбца</param>
		/// <param name="description">Описание столбца</param>
		/// <param name="dataType">Тип данных</param>
		/// <param name="size">Размер поля</param>
		/// <param name="primaryKey">Часть первичного ключа?</param>
		/// <param name="notNull">Обязательное поле?</param>
		/// <param name="columns">Источники столбца</param>
		/// <param name="mainViewTableName">Имя таблицы-источника представления</param>
		/// <param name="calculated">Расчётный столбец?</param>
		public ais7DbVColumn(object owner, string name, string description, string dataType, long size, bool primaryKey,
            bool notNull, ais7DbSourceColumn[] columns, string mainViewTableName, bool calculated) 
			: base(owner, name, description, dataType, size, primaryKey, notNull)
        {
            sourceColumns = new ais7DbSourceColumns();
            sourceColumns.AddRange(columns);
            MainViewTableName = mainViewTableName.ToLower();
            Calculated = calculated;
        }

		/// <summary>
		/// Определение столбца
		/// </summary>
		/// <param name="owner">Владелец столбца</param>
		/// <param name="name">Имя столбца</param>
		/// <param name="description">Описание столбца</param>
		/// <param name="dataType">Тип данных</param>
		/// <param name="size">Размер поля</param>
		/// <param name="primaryKey">Часть первичного ключа?</param>
		/// <param name="notNull">Обязательное поле?</param>
		/// <param name="columns">Источники столбца</param>
		public ais7DbVColumn(object owner, string name, string description, AisDatabaseCore.aisDbDataType dataType, long size, bool primaryKey,
            bool notNull, ais7DbSourceColumn[] columns) 
			: base(owner, name, description, dataType, size, primaryKey, notNull)
        {
            sourceColumns = new ais7DbSourceColumns();
            sourceColumns.AddRange(columns);
        }
    }
}
