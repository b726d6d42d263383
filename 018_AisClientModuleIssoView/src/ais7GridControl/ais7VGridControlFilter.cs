using System.Collections.Generic;
using AisDatabaseCore.dbObjects;
using System.Data;

namespace AisClientModuleIssoView.ais7GridControl
{
    /// <summary>
    /// Представляет объект, реализующий фильтр для грида Ais7HorizontalGrid/Ais7VerticalGrid.
    /// Представляет собой коллекцию ais7VGridControlFilterItem.
    /// </summary>
    /// <remarks>
    /// Можно поменять тип параметра clValue с object на string. Но это влой для классов наследников !!!
    /// </remarks>
    public class ais7VGridControlFilter : List<ais7VGridControlFilterItem>
    {
        /// <summary>
        /// Переопределение стандартного метода возвращения текстового описания класса.
        /// Результатом метода является sql-текст фильтра.
        /// </summary>
        /// <returns>sql-текст фильтра</returns>
        public override string ToString()
        {
            if (this.Count == 0) return "";
            string ret = "";
            foreach (ais7VGridControlFilterItem item in this)
                ret = ret + item.clName + "=" + item.clValue.ToString() + " and ";
            return ret.Substring(0, ret.Length - 4);
        }

        /// <summary>
        /// Признак, указывает, включен ли фильтр (есть ли объекты в данной коллекции).
        /// </summary>
        public bool FilterEnabled
        {
            get
            {
                bool ret = false;
                foreach (ais7VGridControlFilterItem item in this)
                    ret = ret || !string.Equals(item.clName, "C_ISSO", System.StringComparison.OrdinalIgnoreCase);
                return ret;
            }
        }

        /// <summary>
        /// Создает фильтр для таблицы по первичным ключам. Существует для совместимости с кодом, использующим прежние версии Ais7FormVerticalGrid.
        /// </summary>
        /// <param name="table">Таблица, способная хранить информацию о полях и первичных ключах</param>
        /// <param name="row">Запись с данными. Из неё берутся значения первичных ключей</param>
        /// <returns></returns>
        public static ais7VGridControlFilter Create(aisDbTable table, DataRow row)
        {
            ais7VGridControlFilter ret = new ais7VGridControlFilter();
            if (row != null)
                foreach (aisDbColumn col in table.Columns)
                    if (col.PrimaryKey)
                        ret.Add(new ais7VGridControlFilterItem(col.Name, row[col.Name]));
            return ret;
        }

        /// <summary>
        /// Фильтр для котировки (совместимость с устаревшим кодом)
        /// </summary>
        /// <param name="cIsso"></param>
        /// <returns></returns>
        public static ais7VGridControlFilter Create(int cIsso)
        {
            ais7VGridControlFilter ret = new ais7VGridControlFilter();
            ret.Add(new ais7VGridControlFilterItem("c_isso", cIsso));
            return ret;
        }
    }


    /// <summary>
    /// Представляет один элемент фильтра для грида Ais7HorizontalGrid/Ais7VerticalGrid.
    /// Используется в классе ais7VGridControlFilter.
    /// </summary>
    public class ais7VGridControlFilterItem
    {
        /// <summary>
        /// Название поля, по которому фильтр.
        /// </summary>
        public string clName { get; protected set; }
        /// <summary>
        /// Значение поля, по которому фильтр.
        /// </summary>
        public object clValue { get; protected set; }
        /// <summary>
        /// Создает экземпляр класса.
        /// </summary>
        /// <param name="clName">Название атрибута, по которому фильтрация</param>
        /// <param name="clValue">Значение атрибута, по которому фильтрация</param>
        public ais7VGridControlFilterItem(string clName, object clValue)
        {
            this.clName = clName;
            this.clValue = clValue;
        }
    }
}
