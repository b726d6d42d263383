using System;
using System.Collections.Generic;

namespace AisDatabaseCore
{
  internal static class aisArrayExtensions
  {
    /// <summary>
    /// Делит массив на части не длиннее size (пакетная вставка строк)
    /// </summary>
    public static IEnumerable<T[]> Split<T>(this T[] source, int size)
    {
      for (int i = 0; i < source.Length; i += size)
      {
        var part = new T[Math.Min(size, source.Length - i)];
        Array.Copy(source, i, part, 0, part.Length);
        yield return part;
      }
    }
  }
}
