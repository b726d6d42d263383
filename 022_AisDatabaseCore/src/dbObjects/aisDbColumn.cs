using AisDatabaseCore.Drivers;
using AisModuleCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;

namespace AisDatabaseCore.dbObjects
{
    /// <summary>
    /// Поле объекта БД
    /// </summary>
    [DataContract]
    public class aisDbColumn : aisDbObject
    {

        #region Properties

        /// <summary>
        /// Поле выгружается в файл экспорта: все поля таблицы, кроме вычисляемых полей представления
        /// </summary>
        public bool NecessaryInExport => !(this is aisDbVColumn v && v.CalculateColumn);

        /// <summary>
        /// Тип данных
        /// </summary>
        [DataMember]
        public aisDbDataType DataType { get; protected set; }

        /// <inheritdoc />
        protected override AisModuleCore.aisAccess getAccess()
        {
            if (base.Name.Equals("C_DATABASE", StringComparison.InvariantCultureIgnoreCase))
                return AisModuleCore.aisAccess.ApplicationRead;
            return base.getAccess();
        }

        /// <summary>
        /// Порядок поля в таблице
        /// </summary>
        [DataMember]
        public int Index { get; internal set; }

        /// <summary>
        /// Порядок поля в первичном ключе
        /// </summary>
        public int KeyIndex => (Owner as dbObjects.aisDbTable)?.PrimaryKeys.ToList().IndexOf(Name) ?? Index;

        /// <summary>
        /// Поле является бинарным
        /// </summary>
        public bool IsBinary { get { return DataType == aisDbDataType.db_bytea; } }

        /// <summary>
        /// Тип данных в системе
        /// </summary>
        public Type SysDataType => aisDbDataTypeEnumerator.ToSystemType(DataType);

        /// <summary>
        /// Размер поля (если это строковый тип)
        /// </summary>
        [DataMember]
        public long Size { get; protected set; }

        /// <summary>
        /// Значение по умолчанию
        /// </summary>
        [DataMember]
        public string Default { get; protected set; }

        /// <summary>
        /// Значение по умолчанию в типизированном формате
        /// </summary>
        public object DefValue
        {
            get
            {
                if (Default == null || Default.Length == 0) return null;
                //Вычищаем лишние скобки заключающие значение по умолчанию
                string defaultValue = Default;
                while (defaultValue.IndexOf('(') != -1)
                    defaultValue = defaultValue.Remove(defaultValue.IndexOf('('), 1);

                while (defaultValue.IndexOf(')') != -1)
                    defaultValue = defaultValue.Remove(defaultValue.IndexOf(')'), 1);

                return aisDbDataTypeEnumerator.Parse(DataType, defaultValue);
            }

        }

        /// <summary>
        /// Является ключевым полем
        /// </summary>
        [DataMember]
        public bool PrimaryKey { get; protected set; }

        /// <summary>
        /// Значения в поле не могут быть пустыми
        /// </summary>
        [DataMember]
        public bool NotNull { get; protected set; }

        /// <summary>
        /// Категория(только) для клиентского приложения
        /// </summary>
        [DataMember]
        public string Category { get; protected set; }

        /// <summary>
        /// Описание (только) для клиентского приложения
        /// </summary>
        [DataMember]
        public string Description { get; protected set; }

        /// <summary>
        /// Формат (только) для клиентского приложения
        /// </summary>
        [DataMember]
        public string Format { get; protected set; }

        /// <summary>
        /// Скрыто
        /// </summary>
        [DataMember]
        public bool Hidden { get; protected set; } = false;

        /// <summary>
        /// Минимальное значение
        /// </summary>
        [DataMember]
        public double MinV { get; protected set; }

        /// <summary>
        /// Максимальное значение
        /// </summary>
        [DataMember]
        public double MaxV { get; protected set; }

        /// <summary>
        /// Только для чтения
        /// </summary>
        [DataMember]
        public bool ReadOnly { get; protected set; }

        /// <summary>
        /// Видно признак в программе. Если True - то отображается, если false - нет
        /// </summary>
        [DataMember]
        public bool Visible { get; protected set; }

        /// <summary>
        /// Значение Идентитали поля
        /// </summary>
        [DataMember]
        public int IdentitySeed { get; protected set; }

        /// <summary>
        /// Значение инкремента Идентичтаета
        /// </summary>
        [DataMember]
        public int IdentityIncrement { get; protected set; }


        /// <summary>
        /// Видно признак в гриде - Если белый плюс - значит никогда не показывается
        /// </summary>
        public bool VisibleInGrid
        {
            get
            {
                if (Name == "c_isso") return false;
                else return visibleInGrid;
            }
            set { visibleInGrid = value; }
        }
        
        [DataMember]
        protected bool visibleInGrid;

        /// <summary>
        /// Ссылка на внешний ключ, которая содержит текущее поле
        /// </summary>
        public aisDbReference ColumnReference
        {
            get
            {
                if (this.Owner != null)
                {
                    foreach (aisDbReference reference in (Owner as dbObjects.aisDbTable).References)
                        if (reference.isColumnInKey(this.Name)) return reference;
                }
                return null;
            }
        }

        /// <summary>
        /// Драйвер, который содержит текущее поле
        /// </summary>
        public ais7DataColumnDriver ColumnDriver => Owner != null ?
                        ais7DataColumnDriver.Create((Owner as aisDbObject).Name, this.Name) : null;


        /// <summary>
        /// Таблица, на которую ссылается внешний ключ текущего поля (или поле через VIEW)
        /// </summary>
        public string RefTable
        {
            get
            {
                aisDbReference tmpRef = this.ColumnDriver != null && ColumnDriver.ViewReference != null ?
                                            this.ColumnDriver.ViewReference : ColumnReference;
                return tmpRef?.RefTableName;
            }
        }


        /// <summary>
        /// Колонка, на которую ссылается внешний ключ текущего поля (или поле через VIEW)
        /// </summary>
        public string RefColumn
        {
            get
            {
                aisDbReference tmpRef = this.ColumnDriver != null && ColumnDriver.ViewReference != null ?
                                            this.ColumnDriver.ViewReference : ColumnReference;
                return tmpRef?.RefColumnName(this.Name);
            }
            
        }

        #endregion
        #region Methods

        /// <summary>
        /// Инициализирует дополнительные параметры поля таблицей
        /// </summary>
        internal void InitAdvancedProps(aisDatabaseStart dbStart)
        {

            MinV = 0;
            MaxV = double.MaxValue;
            if (this.Owner != null)
            {
                string tableName = (Owner as dbObjects.aisDbTable).Name;
                string[] gr_constr = (Owner as dbObjects.aisDbTable).TableType == aisDbObjectType.InformationTable
                    ? new string[] {tableName,tableName.StartsWith("I")?"V"+tableName.Substring(1):tableName} 
                    : new string[] { tableName };
                if (dbStart.Advanced != null && dbStart.Advanced.Rows.Count > 0)
                {
                    DataRow rows = dbStart.Advanced.Select($"column_name = '{Name}' and n_gr_constr in ({String.Join(",", gr_constr.ToList().ConvertAll(i => "'" + i + "'").ToArray())})")
                                                                                    .FirstOrDefault();
                    if (rows != null)
                    {
                        if (rows["visible"] != DBNull.Value)
                            this.Visible = Convert.ToBoolean(rows["visible"]);
                        if (rows["visibleingrid"] != DBNull.Value)
                            this.VisibleInGrid = Convert.ToBoolean(rows["visibleingrid"]);
                        if (rows["readonly"] != DBNull.Value)
                            this.ReadOnly = Convert.ToBoolean(rows["readonly"]);
                        if (rows["descr"] != DBNull.Value)
                            this.Description = Convert.ToString(rows["descr"]);
                        if (rows["category"] != DBNull.Value)
                            this.Category = Convert.ToString(rows["category"]);
                        if (rows["format"] != DBNull.Value)
                            this.Format = Convert.ToString(rows["format"]);
                        if (rows["hidden"] != DBNull.Value)
                            this.Hidden = Convert.ToBoolean(rows["hidden"]);

                        MinV = (rows["min_v"] != DBNull.Value) ? Convert.ToDouble(rows["min_v"]) : 0;

                        MaxV = (rows["max_v"] != DBNull.Value) ? Convert.ToDouble(rows["max_v"]) : Double.MaxValue;
                    }
                }

                var rows1 = dbStart.dbIdentity.Select($"table_name='{(Owner as dbObjects.aisDbTable).Name}' and column_name='{Name}'");
                if (rows1.Length == 1)
                {
                    IdentitySeed = Convert.ToInt32(rows1[0]["Seed"]);
                    IdentityIncrement = Convert.ToInt32(rows1[0]["Increment"]);
                }

            }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Создает новое поле таблицы
        /// </summary>
        /// <param name="owner">Владелец</param>
        /// <param name="name">Имя поля</param>
        /// <param name="description">Описание</param>
        /// <param name="dataType">Тип данных</param>
        /// <param name="size">Размер</param>
        /// <param name="primaryKey">Ключ</param>
        /// <param name="notNull">Не может быть пустым</param>
        public aisDbColumn(IaisDbObject owner, string name, string description, string dataType, Int64 size,
                                bool primaryKey, bool notNull)
            : this(owner, name, description, dataType, size, primaryKey, notNull, null) { }

        /// <summary>
        /// Создает новое поле таблицы
        /// </summary>
        /// <param name="owner">Владелец</param>
        /// <param name="name">Имя поля</param>
        /// <param name="description">Описание</param>
        /// <param name="dataType">Тип данных</param>
        /// <param name="size">Размер</param>
        /// <param name="primaryKey">Ключ</param>
        /// <param name="notNull">Не может быть пустым</param>
        /// <param name="cDefault">Значение по умолчанию</param>
        public aisDbColumn(IaisDbObject owner, string name, string description, string dataType, Int64 size,
                                bool primaryKey, bool notNull, string cDefault)
            : this(owner, name, description, aisDbDataTypeEnumerator.FromString(dataType), size, primaryKey, notNull, cDefault) { }

        /// <summary>
        /// Создает новое поле таблицы
        /// </summary>
        /// <param name="owner">Владелец</param>
        /// <param name="name">Имя поля</param>
        /// <param name="description">Описание</param>
        /// <param name="dataType">Тип данных</param>
        /// <param name="size">Размер</param>
        /// <param name="primaryKey">Ключ</param>
        /// <param name="notNull">Не может быть пустым</param>
        public aisDbColumn(IaisDbObject owner, string name, string description, aisDbDataType dataType, Int64 size,
                                bool primaryKey, bool notNull)
            : this(owner, name, description, dataType, size, primaryKey, notNull, null) { }

        /// <summary>
        /// Создает новое поле таблицы
        /// </summary>
        /// <param name="owner">Владелец</param>
        /// <param name="name">Имя поля</param>
        /// <param name="description">Описание</param>
        /// <param name="dataType">Тип данных</param>
        /// <param name="size">Размер</param>
        /// <param name="primaryKey">Ключ</param>
        /// <param name="notNull">Не может быть пустым</param>
        /// <param name="cDefault">Значение по умолчанию</param>
        public aisDbColumn(IaisDbObject owner, string name, string description, aisDbDataType dataType, Int64 size,
                                bool primaryKey, bool notNull, string cDefault)
            : base(owner, name, description)
        {
            IdentityIncrement = -1;
            IdentitySeed = -1;
            ReadOnly = false;
            Visible = true;
            VisibleInGrid = true;
            DataType = dataType;
            Size = size;
            NotNull = notNull;
            PrimaryKey = primaryKey;
            if (cDefault != null)
                Default = aisDbDataTypeEnumerator.DefaultValue(DataType, cDefault);
            InitAdvancedProps(Database.GetStartInfo());
        }

        #endregion

        /// <summary>
        /// Возвращает строковое значение value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string ValueToString(object value)
        {
            return aisDbDataTypeEnumerator.ValueToSQLString(DataType, value, aisDbValueString.SQLquery);
        }



        #region Compare

        /// <summary>
        /// Сравнение полей (Name, DataType, Size)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (!(obj is dbObjects.aisDbColumn)) return false;
            return (Name.ToLower() == (obj as dbObjects.aisDbColumn).Name.ToLower() &&
                    DataType == (obj as dbObjects.aisDbColumn).DataType &&
                    Size == (obj as dbObjects.aisDbColumn).Size);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return (Name?.ToLower().GetHashCode() ?? 0) ^ DataType.GetHashCode() ^ Size.GetHashCode();
        }

        #endregion

    }
}
