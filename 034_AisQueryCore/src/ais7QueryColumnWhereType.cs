/*
 * Lists the comparison kinds a query column filter can use, from equality and ranges to like, in,
 * null checks and between. Each value carries a Description attribute holding a readable caption
 * with the matching SQL operator in parentheses.
 */
using AisDatabaseCore;
using AisIssoCore.IssoTree;
using System.ComponentModel;

namespace AisQueryCore
{
    public enum ais7QueryColumnWhereType
    {
        [Description("Равно (=)")]
        WhereEq,
        [Description("Больше (>)")]
        WhereHi,
        [Description("Меньше (<)")]
        WhereLo,
        [Description("Больше или равно (>=)")]
        WhereHiOrEq,
        [Description("Меньше или равно (<=)")]
        WhereLoOrEq,
        [Description("Не равно (<>)")]
        WhereNotEq,
        [Description("Фрагмент строки (like)")]
        WhereLike,
        [Description("Принадлежит списку (in)")]
        WhereIn,
        [Description("Не принадлежит списку (not in)")]
        WhereNotIn,
        [Description("Пустое значение (is null)")]
        WhereNull,
        [Description("Не пустое значение (is not null)")]
        WhereNotNull,
        [Description("Находится в диапазоне (between)")]
        WhereBetween
    }
}
