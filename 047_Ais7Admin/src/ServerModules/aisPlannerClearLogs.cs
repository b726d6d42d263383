/*
 * Planner task, run by default at hour 6, that removes old log files by calling ClearLogFiles with
 * argument 6.
 */
using AisLog;
using System;

namespace Ais7Admin.ServerModules
{

	class aisPlannerClearLogs : aisPlanner
	{
		public override string PlannerName => "ClearLogs";
		//^ Имя задачи
		public override string PlannerCaption => "Удаление старых лог файлов";
		protected override Int16 defaultHour => 6;

		public override void Execute()
		{
			aisLogger.ClearLogFiles(6);
		}
	}
}
