/*
 * Lists how a query column is shown: hidden, shown as a plain value or through a reference, or
 * aggregated. The second DescriptionEx string is the SQL aggregate name, empty for the
 * non-aggregate options.
 */
using AisSysUtils;

namespace AisQueryCore
{
	public enum aisQueryColumnOptions
    {
        [DescriptionEx("[не отображать]", "")]
        OptionHide,
        [DescriptionEx("Отображать значение", "")]
        OptionView,
        [DescriptionEx("Отображать через справочник", "")]
        OptionViewRef,
        [DescriptionEx("Сумма (summ)", "sum")]
        OptionSum,
        [DescriptionEx("Среднее (avg)", "avg")]
        OptionAvg,
        [DescriptionEx("Минимальное (min)", "min")]
        OptionMin,
        [DescriptionEx("Максимальное (max)", "max")]
        OptionMax,
        [DescriptionEx("Количество (count)", "count")]
        OptionCount
    }
}
