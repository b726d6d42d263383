using System.Collections.Generic;

namespace AisClientModules
{
    internal static class aisListExtensions
    {
        /// <summary>
        /// Значения через запятую (список для SQL "in (...)")
        /// </summary>
        public static string ToListStr<T>(this IEnumerable<T> list) => string.Join(",", list);
    }
}
