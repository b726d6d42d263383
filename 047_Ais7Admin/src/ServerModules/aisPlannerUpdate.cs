/*
 * A scheduled task that launches the external update client. Execute first checks the admin
 * server's ServerUpdateLock parameter, then that UpdateClient\AisUpdateClient.exe exists, then a
 * 25-minute guard since the last start. It then gets the connection module and uses reflection to
 * drop its connections before starting the client. It returns quietly if that module or its
 * ClearConnects method is absent. When updateKeepConnects is true, it skips the update while any
 * user is connected.
 */
using AisConfig;
using AisLog;
using AisModuleCore;
using System;
using System.Diagnostics;
using System.IO;

namespace Ais7Admin.ServerModules
{
	/// <summary>
	/// Задача по автоматическому обновлению
	/// </summary>
	class aisPlannerUpdate : aisPlanner
	{
		protected DateTime lastStart = DateTime.MinValue;
		protected TimeSpan delta = TimeSpan.FromMinutes(25);

		public override string PlannerName { get { return "update"; } }

		public override string PlannerCaption { get { return "Автоматическое обновление"; } }

		protected override short defaultHour => 1;

		public override void Execute()
		{
			if (aisAppCoordinator.Instance.GetModule<ais7AdminServer>().GetParam<bool>(ais7AdminServer.ServerParamItem.ServerUpdateLock))
			{
				aisLogger.Write("Запуск подсистемы обновления заблокирован запущенным процессом", aisLogItemType.warning);
			}
			else if (File.Exists(aisAppCoordinator.AppDir + @"\UpdateClient\AisUpdateClient.exe"))
			{

				// Example: a start at 01:10 makes every call before 01:35 return at once.
				// lastStart begins at MinValue, so the first call passes.
				if (DateTime.Now < lastStart.Add(delta))
					return;
				lastStart = DateTime.Now;

				// остановить приём соединений и выкинуть все ранее подключённые пользователи
				var server = aisAppCoordinator.Instance.GetModule(aisModuleEnum.Connect);
				if (server == null || server.GetType().GetMethod("ClearConnects") == null)
					return;

				var keepConnects = false; 
				var val = AisConfig.aisConfig.keyValue("updateKeepConnects");
				if (val != null && val != "")
					bool.TryParse(val, out keepConnects);
				// ConnectedUsersCount is read by reflection and cast to int. Text in
				// updateKeepConnects that is not a boolean leaves keepConnects false.
				if (keepConnects && (int) server.GetType().GetProperty("ConnectedUsersCount").GetValue(server) > 0)
				{
					// Keep connected admins if updateKeepConnects = true
					aisLogger.Write("Имеются подключенные пользователи. Запуск автоматического обновления отменен",
						aisLogItemType.warning);
				}
				else
				{
					server.GetType().GetMethod("ClearConnects").Invoke(server, null);

					aisLogger.Write("Запуск подсистемы обновления");
					ProcessStartInfo pi = new ProcessStartInfo(Path.Combine(aisAppCoordinator.AppDir, "UpdateClient", "AisUpdateClient.exe"));
					pi.CreateNoWindow = false;
					pi.UseShellExecute = true;
					Process.Start(pi);
				}
			}
			else
			{
				aisLogger.Write("Подсистема обновления не установлена", aisLogItemType.warning);
			}
		}
	}
}
