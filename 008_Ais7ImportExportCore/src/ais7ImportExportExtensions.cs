using System.Collections.Generic;
using System.Linq;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;

namespace Ais7ImportExportCore
{
  internal static class ais7ImportExportExtensions
  {
    /// <summary>
    /// Список значений через запятую (для условия "in (...)")
    /// </summary>
    public static string ToListStr<T>(this IEnumerable<T> list)
    {
      return string.Join(",", list);
    }

    /// <summary>
    /// Делит массив на части не длиннее size (экспорт по группам ИССО)
    /// </summary>
    public static IEnumerable<T[]> Split<T>(this T[] source, int size)
    {
      for (int i = 0; i < source.Length; i += size)
        yield return source.Skip(i).Take(size).ToArray();
    }

    /// <summary>
    /// Значение в виде литерала SQL
    /// </summary>
    public static string ValueToSQLString(this object value) => aisDbDataTypeEnumerator.ValueToSQLString(value);

    extension(aisDbColumn column)
    {
      /// <summary>
      /// Поле выгружается в файл экспорта: все поля таблицы, кроме вычисляемых полей представления
      /// </summary>
      public bool NecessaryInExport => !(column is aisDbVColumn v && v.CalculateColumn);
    }
  }
}
