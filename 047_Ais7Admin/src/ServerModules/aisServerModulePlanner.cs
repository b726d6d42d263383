/*
 * A server module that runs registered planner tasks on their configured day and minute, and lets
 * the console start them by name. Start registers the update task unless skipUpdate parses as
 * true, then the log-clearing task and the "Start" console command, then starts a one-second
 * timer. Each tick drops start records older than two minutes. It then runs every idle planner
 * whose day and hour:minute match now and that has no record left. The record blocks repeat starts
 * within that minute. startPlanner and runPlanner bypass the schedule.
 */
using System;
using System.Data;
using System.ServiceModel;
using System.Timers;
using System.Collections.Generic;
using System.Linq;
using AisModuleCore;
using AisConfig;
using AisSysUtils;
using AisLog;
using IAis7Connect;

namespace Ais7Admin.ServerModules
{
	/// <summary>
	/// Планировщик задач
	/// </summary>
	public class aisServerModulePlanner : IaisServerModule, IDisposable
	{
		List<aisPlanner> planners = new List<aisPlanner>();
		Timer plannerTimer = new Timer(1000);

		#region Обязательные методы для загрузки(знать ничего не зная)
		public Type getWCFInterface()
		{
			return null;
		}

		public aisStartOrder StartOrder()
		{
			return aisStartOrder.Other;
		}

		public aisModuleInitResult Init()
		{
			return aisModuleInitResult.success;
		}

		public void UpdateParams(aisModuleParams mParams)
		{
		}

		public bool Start(aisModuleParams mParams)
		{
			bool skipUpdate;
			// A parse failure, including a missing key, counts as false, so only a value that
			// parses as true skips the update task.
			if (!bool.TryParse(aisConfig.keyValue("skipUpdate"), out skipUpdate) || !skipUpdate)
			{
				Register(new aisPlannerUpdate());
			}

			Register(new aisPlannerClearLogs());			

			//регистрация команды ручного запуска задачи
			aisAppCoordinator.Instance.GetModule<ais7CommandManager>().Register(
				"Start",
				new ais7CCMD()
				{
					description = "Запуск задачи планировщика",
					cmd = startPlanner
				}
			);
			
			plannerTimer.Elapsed += PlannerTimer_Elapsed;
			plannerTimer.Start();
			
			return true;
		}

		class startedTask
		{
			public aisPlanner plannerItem { get; set; }
			public DateTime startTime { get; set; } = DateTime.Now;
			/// <summary>
			/// Two minutes outlasts the matching minute. A record made at 01:23:05 survives every
			/// tick until 01:25:05, well after 01:23 has passed.
			/// </summary>
			public bool old { get { return DateTime.Now - startTime > TimeSpan.FromMinutes(2); } }
		}

		static List<startedTask> startedTasks = new List<startedTask>();
		private void PlannerTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			var dt = DateTime.Now;
			lock (startedTasks)
			{
				startedTasks.RemoveAll(x => x.old);
			}
			lock (startedTasks)
			{
				lock (planners)
				{
					// Days use 1..7 with 7 for Sunday: j % 7 maps 7 to 0, which matches
					// DayOfWeek.Sunday, and maps 1..6 to Monday..Saturday.
					foreach (var item in planners.Where(i => i.Days.Select(j => (short)(j % 7)).Contains((short)dt.DayOfWeek) && !i.Running))
					{
						if (dt.Hour == item.Time[0] && dt.Minute == item.Time[1])
						{
							// Elapsed can fire on overlapping threads. The lock around this check
							// and the Add means a planner starts at most once per matching minute.
							if (!startedTasks.Any(i => i.plannerItem == item))
							{
								item.ExecuteAsync();
								startedTasks.Add(new startedTask() { plannerItem = item });
							}
						}
					}
				}
			}
		}

		public void Register(aisPlanner planner)
		{
			lock (planners)
			{
				// Names are compared case-sensitively, and a duplicate name is silently ignored,
				// so the first registration wins.
				if (planners.All(p => !p.PlannerName.Equals(planner.PlannerName)))
					planners.Add(planner);
			}
		}

		public void Terminate()
		{
			// Stopping the timer does not wait for tasks that ExecuteAsync has already started.
			plannerTimer.Stop();
		}
		#endregion

		public void Dispose()
		{
			plannerTimer?.Dispose();
		}

		public void displayHelp()
		{
			// Lists each registered planner's name and caption while holding the planners lock.
			ais7Console.WriteLine("Запуск задачи планировщика в ручном режиме : start <имя_задачи> <ключи> { <имя_задачи> <ключи> }", ConsoleColor.Gray);
			ais7Console.WriteLine("Доступные задачи:", ConsoleColor.Gray);
			lock (planners)
			{
				foreach (var plan in planners)
				{
					ais7Console.Write(plan.PlannerName, ConsoleColor.Blue);
					ais7Console.WriteLine(" - " + plan.PlannerCaption, ConsoleColor.Gray);
				}
			}
			ais7Console.WriteLine("Дополнительные ключи:", ConsoleColor.Gray);
			ais7Console.WriteLine("\t -h Вывести справку", ConsoleColor.Gray);
		}

		/// <summary>
		/// Ручной запуск задачи планировщика
		/// </summary>
		public void startPlanner(params String[] plans)
		{
			// Null or empty arguments print usage instead of running anything.
			if ((plans == null) || (plans.Count() == 0))
			{
				ais7Console.WriteLine("Для запуска задачи планировщика необходимо указать запускаемую задачу.", ConsoleColor.Yellow);
				displayHelp();
				return;
			}

			// ключи
			var lKeys = plans.Where(item => item[0] == '-').ToList();
			// инициируем получение справки
			if (lKeys.Exists(item => item == "-h"))
			{
				displayHelp();
				return;
			}

			// Each argument matching a planner name (ignoring case) starts that planner. The
			// dash-prefixed arguments after it are consumed by advancing i. For update -f foo,
			// update starts, -f is skipped as its key, and foo is reported as not registered.
			for (var i = 0; i < plans.Count(); i++)
			{
				var plan = plans[i];
				var found = false;
				// ищем задачу planName - это имя задачи. По сути второй аргумент команды старт
				aisPlanner p = planners.FirstOrDefault(j => j.PlannerName.Equals(plan, StringComparison.InvariantCultureIgnoreCase));
				if (p != null)
				{
					// ключи задачи не перезагружаются, если даже не указанны
					lKeys.Clear();
					// все аргументы после имени задачи ключи(до следующего имени)
					for (var k = i + 1; k < plans.Count() && plans[k][0] == '-'; k++, i++)
						lKeys.Add(plans[k]); // предыдущий аргумент - имя задачи

					aisLogger.Write("Ручной запуск задачи планировщика \"" + p.PlannerCaption + "\"", aisLogItemType.warning);
					p.ExecuteAsync();
					found = true;
				}
				if (!found)
				{
					ais7Console.WriteLine($"Задача планировщика {plan} не зарегистрирована.", ConsoleColor.Yellow);
				}
			}
		}
		#region Реализация WCF-части модуля
		public void SendMessage(int MessageId, Object MessageData)
		{
		}

        public bool Equals(aisModuleParams mParams)
        {
            //возврат параметра true ...
            return true;
        }
		/// <summary>
		/// true - сервер хранит реализованный объект модуля(singleton), false - выдается новый экземпляр модуля
		/// </summary>
		public bool StoreItInCollection()
		{
			return true;
		}
		#endregion

		public aisServerModulePlanner()
		{
		}

		/// <summary>
		/// Запускает выбранную задачу
		/// </summary>
		/// <remarks>Доступно только в консоли сервера</remarks>
		public bool runPlanner(string name)
		{
			// Returns false when no planner name matches, ignoring case. True means only that the
			// task was queued, not that it finished.
			aisPlanner planner;

			lock (planners)
			{
				planner = planners.FirstOrDefault(i => i.PlannerName.Equals(name, StringComparison.InvariantCultureIgnoreCase));
			}

			if (planner != null)
			{
				planner.ExecuteAsync();
				return true;
			}

			return false;
		}
	}
}
