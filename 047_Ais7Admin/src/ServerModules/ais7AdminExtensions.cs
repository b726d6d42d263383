using System.Collections.Generic;

namespace Ais7Admin.ServerModules
{
	internal static class ais7AdminExtensions
	{
		/// <summary>
		/// Список значений через запятую (дни запуска задачи планировщика)
		/// </summary>
		public static string ToListStr<T>(this IEnumerable<T> list) => string.Join(",", list);
	}
}
