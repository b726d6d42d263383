using System;

namespace Ais7IssoManagement
{
    internal static class aisIssoExtensions
    {
        /// <summary>
        /// Дата в интервале [from, to] включительно
        /// </summary>
        public static bool Between(this DateTime value, DateTime from, DateTime to) => value >= from && value <= to;
    }
}
