using System;
using System.Collections.Generic;

namespace Ais7IssoManagement
{
    internal static class aisIssoExtensions
    {
        /// <summary>
        /// Список значений через запятую (для условия "in (...)")
        /// </summary>
        public static string ToListStr<T>(this IEnumerable<T> list) => string.Join(",", list);

        /// <summary>
        /// Дата в интервале [from, to] включительно
        /// </summary>
        public static bool Between(this DateTime value, DateTime from, DateTime to) => value >= from && value <= to;
    }
}
