using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace Ais7Database.Drivers
{
    public class ais7BinaryDataDriver
    {
        /// <summary>
        /// Возвращает или устанваливает имя таблицы или представления с бинарными данными
        /// </summary>
        public string TableName { get; protected set; }

        /// <summary>
        /// Возвращает или устанавливает имя колонки с бинарными данными
        /// </summary>
        public string ColumnName { get; protected set; }

        /// <summary>
        /// Защищенный конструктор
        /// </summary>
        /// <param name="tName">Имя таблицы или представления</param>
        /// <param name="cName">Имя колонки</param>
        protected ais7BinaryDataDriver(string tName, string cName)
        {
            this.TableName = tName;
            this.ColumnName = cName;
        }

        /// <summary>
        /// Фабрика объектов драйверов
        /// </summary>
        /// <param name="tName">Имя таблицы или представления</param>
        /// <param name="cName">Имя колонки</param>
        /// <returns>Драйвер данных</returns>
        public static ais7BinaryDataDriver Create(string tName, string cName)
        {
            string driverName = string.Format("{0}_{1}_{2}", typeof(ais7BinaryDataDriver).ToString(), tName.ToUpper(), cName.ToUpper());
            Type driverType = Type.GetType(driverName);
            if (driverType != null)
                return (ais7BinaryDataDriver)Activator.CreateInstance(driverType, tName, cName);
            else
                return new ais7BinaryDataDriver(tName, cName);
        }

        /// <summary>
        /// Виртуальная функция сравнения двух объектов DataRow
        /// </summary>
        /// <param name="row1">Первый объект для сравнения</param>
        /// <param name="row2">Второй объект для сравнения (может быть пустым)</param>
        /// <returns>Список отличий</returns>
        public virtual ais7BinaryDataDifference[] Compare( DataRow row1, DataRow row2)
        {
            List<ais7BinaryDataDifference> list = new List<ais7BinaryDataDifference>();
            byte[] data1, data2;

            if (row2 != null)
            {
                if (row2[ColumnName] != DBNull.Value)
                    data2 = (byte[])row2[ColumnName];
                else
                    data2 = new byte[1];
            }
            else
                data2 = new byte[1];

            if (row1 != null)
            {
                if (row1[ColumnName] != DBNull.Value)
                    data1 = (byte[])row1[ColumnName];
                else
                    data1 = new byte[1];
            }
            else
                data1 = new byte[1];



            if (!data1.SequenceEqual(data2))
                list.Add(new ais7BinaryDataDifference("Расширенные сведения", ColumnName, data1, data2));

            return list.ToArray();
        }

    }

    public class ais7BinaryDataDifference
    {
        /// <summary>
        /// Возвращает пользовательское наименование отличия
        /// </summary>
        public string Caption { get; protected set; }

        /// <summary>
        /// Возвращает имя поля, которое приянто для сохранения данного
        /// отличия в БД
        /// </summary>
        public string FieldName { get; protected set; }

        /// <summary>
        /// Возвращает значение первого набора данных
        /// </summary>
        public Object Value1 { get; protected set; }

        /// <summary>
        /// Возвращает значение второго набора данных
        /// </summary>
        public Object Value2 { get; protected set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="caption">Пользовательское имя поля</param>
        /// <param name="fieldName">Имя поля в базе данных</param>
        /// <param name="v1">Объект первого набора данных</param>
        /// <param name="v2">Объект второго набора данных</param>
        public ais7BinaryDataDifference( string caption, string fieldName, object v1, object v2)
        {
            Caption = caption;
            FieldName = fieldName;
            Value1 = v1;
            Value2 = v2;
        }
    }

    public class ais7BinaryDataInfo
    {
        /// <summary>
        /// Возвращает или устанавливает тип данных
        /// </summary>
        public ais7BinaryDataType DataType { get; internal set; }

        /// <summary>
        /// Возвращает или устанавливает колонку данных
        /// </summary>
        public string Column { get; internal set; }

        /// <summary>
        /// Возвращает или устанавливает колонку расширения
        /// </summary>
        public string ExtColumn { get; internal set; }

        /// <summary>
        /// Возвращает или устанавливает поток данных
        /// </summary>
        public MemoryStream Data { get; protected set; }

        /// <summary>
        /// Возвращает или устанавливает расширение
        /// </summary>
        public string Extension { get; protected set; }

        /// <summary>
        /// Загрузка данных из объекта DataRow
        /// </summary>
        /// <param name="row">Объект из которого следует загрузить</param>
        /// <returns>Индикатор успешного выполнения операции</returns>
        public bool Load(DataRow row)
        {
            if( row.Table.Columns[Column] != null && row[Column] != DBNull.Value)
                Data = new MemoryStream((byte[])row[Column]);
            else
                return false;

            if (ExtColumn != null)
            {
                if (row.Table.Columns[ExtColumn] != null && row[ExtColumn] != DBNull.Value)
                    Extension = row[ExtColumn].ToString();
                else
                    return false;
            }

            return true;
        }
    }
}
