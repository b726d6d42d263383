/*
 * Adds a dictionary extension that treats a null reference and an empty dictionary the same way.
 */
using System.Collections.Generic;

namespace TorvoTra.CheckPoint
{
    internal static class DictionaryExtentions
    {
        public static bool IsNullOrEmpty<TKey, TValue>(this Dictionary<TKey, TValue> dict)
        {
            return dict == null || dict.Count == 0;
        }
    }
}
