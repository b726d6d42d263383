using System.Collections.Generic;
using System.Linq;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;

namespace Ais7ImportExportCore
{
  internal static class ais7ImportExportExtensions
  {
    /// <summary>
    /// Значение в виде литерала SQL
    /// </summary>
    public static string ValueToSQLString(this object value) => aisDbDataTypeEnumerator.ValueToSQLString(value);
  }
}
