using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AisDatabaseCore;
using AisModuleCore;

namespace Ais7Admin
{
	/// <summary>
	/// Версии сервера и базы данных
	/// </summary>
	public static class ais7Version
	{
		/// <summary>
		/// Версия базы данных (sys_param, параметр 1)
		/// </summary>
		public static string GetDBVersion() =>
			"Версия базы данных: " + aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select value from sys_param where id = 1");

		/// <summary>
		/// Версия сервера; в полном формате за ней следуют сборки запущенных модулей
		/// </summary>
		public static string[] GetModuleVersion(ais7VersionType type)
		{
			var res = new List<string> { (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString() };
			if (type == ais7VersionType.Full)
				res.AddRange(aisAppCoordinator.Instance.Modules.Select(i => i.GetType().Assembly).Distinct().Select(i => i.GetName().Name + " " + i.GetName().Version));
			return res.ToArray();
		}
	}
}
