using System;
using System.Data;

namespace Ais7Database.Drivers
{
    public abstract class ais7DataColumnDriver
    {
        /// <summary>
        /// Требуемый тип значения
        /// </summary>
        public virtual Type ResultValueType
        {
            get { return null; }
        }

        /// <summary>
        /// Конвертация объекта одного
        /// </summary>
        /// <param name="source">Исходный объект</param>
        public virtual object Convert( object source)
        {
            return source;
        }

        public virtual object Convert( int rowHandle, DataRow row, string cIssoField, object value)
        {
            return Convert( value);
        }

        /// <summary>
        /// Получение описания ссылки на предствление
        /// позволяет использовать ключ ссылки в иерархическом списке
        /// </summary>
        public virtual ais7DbReference ViewReference
        {
            get { return null; }
        }

        /// <summary>
        /// Статическая фабрика драйверов
        /// </summary>
        /// <param name="tableName">Имя таблицы</param>
        /// <param name="columnName">Имя столбца</param>
        /// <returns>Экземпляр драйвера</returns>
        public static ais7DataColumnDriver Create( string tableName, string columnName)
        {
            string driverName = string.Format("{0}_{1}_{2}", typeof(ais7DataColumnDriver).ToString(), tableName.ToUpper(), columnName.ToUpper());
            Type driverType = Type.GetType(driverName, false, true);
            if (driverType != null && driverType.IsSubclassOf(typeof(ais7DataColumnDriver)))
                return (ais7DataColumnDriver)Activator.CreateInstance(driverType);
            else
                return null;
        }

        public static ais7DataColumnDriver Create4Boolean()
        {
            return new ais7DataColumnDriverBoolean();
        }

        /// <summary>
        /// Возвращает строку получения перечня уникальных значений
        /// </summary>
        public virtual String DistinctValuesQuery
        {
            get { return null; }
        }
    }

    public class ais7DataColumnDriverBoolean : ais7DataColumnDriver
    {
        public override Type ResultValueType
        {
            get { return typeof(string); }
        }

        /// <summary>
        /// Метод конвертации
        /// </summary>
        public override object Convert( object source)
        {
            if (source is bool)
                return ((bool)source) ? "да": "нет";
            else
                return (source != null && source != DBNull.Value) ? ((source.ToString().ToLower() == "false") ? "нет" : "да") : "";
        }
    }

    public class ais7DataColumnDriverReference : ais7DataColumnDriver
    {
        /// <summary>
        /// Тип возвращаемого процедурой значения
        /// </summary>
        public override Type ResultValueType
        {
            get { return typeof(string); }
        }

        protected string refTable;
        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7DataColumnDriverReference( string refTable)
        {
            this.refTable = refTable;
        }
        /// <summary>
        /// Метод конвертации
        /// </summary>
        public override object Convert( object source)
        {
            int id;
            return (int.TryParse(source.ToString(), out id)) ?  AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.Iais7Database>().GetReferanceTableValue( refTable, id) : source.ToString();
        }
    }
}
