namespace Ais7ClientModuleQuery
{
    /// <summary>
    /// Варианты условий
    /// </summary>
    public enum ais7QueryColumnWhereType
    {
        /// <summary>
        /// Равно (=)
        /// </summary>
        [System.ComponentModel.Description("Равно (=)")]
        WhereEq = 0,
        /// <summary>
        /// Больше (>)
        /// </summary>
        [System.ComponentModel.Description("Больше (>)")]
        WhereHi = 1,
        /// <summary>
        /// Меньше (&lt;)
        /// </summary>
        [System.ComponentModel.Description("Меньше (<)")]
        WhereLo = 2,
        /// <summary>
        /// Больше или равно (>=)
        /// </summary>
        [System.ComponentModel.Description("Больше или равно (>=)")]
        WhereHiOrEq = 3,
        /// <summary>
        /// Меньше или равно (&lt;=)
        /// </summary>
        [System.ComponentModel.Description("Меньше или равно (<=)")]
        WhereLoOrEq = 4,
        /// <summary>
        /// Не равно (&lt;>)
        /// </summary>
        [System.ComponentModel.Description("Не равно (<>)")]
        WhereNotEq = 5,
        /// <summary>
        /// Фрагмент строки (like)
        /// </summary>
        [System.ComponentModel.Description("Фрагмент строки (like)")]
        WhereLike = 6,
        /// <summary>
        /// Принадлежит списку (in)
        /// </summary>
        [System.ComponentModel.Description("Принадлежит списку (in)")]
        WhereIn = 7,
        /// <summary>
        /// Не принадлежит списку (not in)
        /// </summary>
        [System.ComponentModel.Description("Не принадлежит списку (not in)")]
        WhereNotIn = 8,
        /// <summary>
        /// Пустое значение (is null)
        /// </summary>
        [System.ComponentModel.Description("Пустое значение (is null)")]
        WhereNull = 9,
        /// <summary>
        /// Не пустое значение (is not null)
        /// </summary>
        [System.ComponentModel.Description("Не пустое значение (is not null)")]
        WhereNotNull = 10,
        /// <summary>
        /// Находится в диапазоне (between)
        /// </summary>
        [System.ComponentModel.Description("Находится в диапазоне (between)")]
        WhereBetween = 11
    }

    /// <summary>
    /// Варианты вывода столбца
    /// </summary>
    public enum aisQueryColumnOptions
    {
        /// <summary>
        /// Не отображать
        /// </summary>
        [System.ComponentModel.Description("[не отображать]")]
        OptionHide = 0,
        /// <summary>
        /// Отображать значение
        /// </summary>
        [System.ComponentModel.Description("Отображать значение")]
        OptionView = 1,
        /// <summary>
        /// Отображать с учетом внешней ссылки
        /// </summary>
        [System.ComponentModel.Description("Отображать через справочник")]
        OptionViewRef = 2,
        /// <summary>
        /// Сумма (Sum)
        /// </summary>
        [System.ComponentModel.Description("Сумма (summ)")]
        OptionSum = 3,
        /// <summary>
        /// Среднее (avg)
        /// </summary>
        [System.ComponentModel.Description("Среднее (avg)")]
        OptionAvg = 4,
        /// <summary>
        /// Минимальное (min)
        /// </summary>
        [System.ComponentModel.Description("Минимальное (min)")]
        OptionMin = 5,
        /// <summary>
        /// Максимальное (max)
        /// </summary>
        [System.ComponentModel.Description("Максимальное (max)")]
        OptionMax = 6,
        /// <summary>
        /// Количество (count)
        /// </summary>
        [System.ComponentModel.Description("Количество (count)")]
        OptionCount = 7
    }

    /// <summary>
    /// Варианты сортировки
    /// </summary>
    public enum aisQueryColumnSorting
    {
        /// <summary>
        /// Без сортировки
        /// </summary>
        [System.ComponentModel.Description("[без сортировки]")]
        SortNone = 0,
        /// <summary>
        /// По возрастанию
        /// </summary>
        [System.ComponentModel.Description("По возрастанию")]
        SortAsc = 1,
        /// <summary>
        /// По убыванию
        /// </summary>
        [System.ComponentModel.Description("По убыванию")]
        SortDesc = 2
    }

    /// <summary>
    /// Варианты объединения таблиц
    /// </summary>
    public enum aisQueryTableOptions
    {
        /// <summary>
        /// Внешнее объединение
        /// </summary>
        [System.ComponentModel.Description("Внешнее объединение")]
        TableOptionOuterJoin = 0,
        /// <summary>
        /// Внутреннее объединение
        /// </summary>
        [System.ComponentModel.Description("Внутреннее объединение")]
        TableOptionInnerJoin = 1
    }
}
