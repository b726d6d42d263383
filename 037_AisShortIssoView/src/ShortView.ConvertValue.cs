using System;
using AisDatabaseCore.dbObjects;

namespace AisShortIssoView
{
    public partial class aisIssoShortViewObject
    {
        /// <summary>
        /// Текст значения поля для краткой формы: через драйвер поля, для ссылок - наименование из справочника
        /// </summary>
        protected static string ConvertValue(aisDbColumn column, object value)
        {
            if (value == null || value == DBNull.Value) return "";
            if (column.ColumnDriver != null)
                value = column.ColumnDriver.Convert(value);
            else if (column.RefTable != null && (value is short || value is int))
                value = getDbObject.GetReferenceTableValue(column.RefTable, Convert.ToInt32(value));
            if (value is DateTime date) return date.ToShortDateString();
            if (value is bool b) return b ? "Да" : "Нет";
            return value?.ToString() ?? "";
        }
    }
}
