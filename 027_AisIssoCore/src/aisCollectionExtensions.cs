using System.Collections.Generic;

namespace AisIssoCore
{
    internal static class aisCollectionExtensions
    {
        /// <summary>
        /// Список значений через запятую (для условия "in (...)")
        /// </summary>
        public static string ToListStr<T>(this IEnumerable<T> list)
        {
            return string.Join(",", list);
        }
    }
}
