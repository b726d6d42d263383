/*
 * Two server states, each with a Description attribute holding display text.
 */
using System.ComponentModel;
using AisModuleCore;

namespace Ais7Admin.ServerModules
{
	public enum ais7ServerState
	{
		[Description("Готов к подключениям")]
		Started,
		[Description("Администрирование")]
		Admin
	}


}
