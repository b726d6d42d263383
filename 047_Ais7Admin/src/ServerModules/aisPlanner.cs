using AisConfig;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace Ais7Admin.ServerModules
{
	/// <summary>
	/// Базовый класс запускаемой задачи
	/// </summary>
	public abstract class aisPlanner
	{
		/// <summary>
		/// Кодовое имя задачи. Задается до компиляции
		/// </summary>
		public abstract string PlannerName { get; }

		/// <summary>
		/// Заголовок задачи для вывода в сообщениях
		/// </summary>
		public abstract string PlannerCaption { get; }

		/// <summary>
		/// Запустить задачу в асинхронном режиме
		/// </summary>
		public void ExecuteAsync() => Task.Run(() => Execute());

		/// <summary>
		/// Запустить на выполнение запуск задачи
		/// </summary>
		public abstract void Execute();

		/// <summary>
		/// Дни запуска задачи.  По умолчанию все дни недели. 
		///	Может переопределяться во время выполнения
		/// </summary>
		/// <remarks>
		/// В конфигурационном файле параметр задается параметром PlanName_Days={7,1,2,3,4,5,6}
		/// </remarks>
		public short[] Days { get; protected set; }

		/// <summary>
		/// Дни запуска модуля по умолчанию
		/// </summary>
		private short[] defaultDays { get { return new short[] { 1, 2, 3, 4, 5, 6, 7 }; } }

		/// <summary>
		/// Время запуска задачи. Задается в часах и минутах. 
		/// По умолчанию {времязадержки,случайноечисло}
		/// Явное указание имеет больший приоритет.
		/// В конфигурационном файле параметр задается параметром PlanName_Time=10:25
		/// </summary>
		public short[] Time { get; protected set; }

		private DateTime lastDTstarted = DateTime.MinValue;

		/// <summary>
		/// Возвращает был запущен последним или все еще выполняется
		/// </summary>
		public bool Running { get; protected set; } = false;

		/// <summary>
		/// По умолчанию Час срабатывания задачи
		/// </summary>
		protected abstract short defaultHour { get; }

		public aisPlanner()
		{
			//получаем из конфигурации дни запуска задачи
			var daysVal = AisConfig.aisConfig.keyValue($"{this.plannerParam}Days");
			if (!String.IsNullOrEmpty(daysVal))
			{
				try
				{
					Days = daysVal.Split(',').ToList().ConvertAll(item => short.Parse(item)).ToArray();
				}
				catch
				{
					//если значение в конфиг файле задано неверно по умолчанию все семь дней недели
					Days = defaultDays;
				}
			}
			else
			{
				//если значение в конфиг файле задано неверно по умолчанию все семь дней недели
				Days = defaultDays;
			}

			//получаем из конфигурации время запуска задачи
			var timeVal = AisConfig.aisConfig.keyValue($"{this.plannerParam}Time");
			//если значение конфигурации не задано  задаем с рандомной задержкой в интервал до 60 минут
			var defaultStime = new short[] { defaultHour, (short)(new Random().Next(60)) };
			if (!String.IsNullOrEmpty(timeVal))
			{
				try
				{
					Time = timeVal.Split(':').ToList().ConvertAll(item => short.Parse(item)).ToArray();
					if (Time.Length != 2) Time = defaultStime;
				}
				catch
				{
					//если значение в конфиг файле задано неверно по умолчанию
					Time = defaultStime;
				}
			}
			else
			{
				Time = defaultStime;
			}

			aisLogger.Write($"Планировщик \"{this.PlannerCaption}\" запущен. Дни запуска {Days.ToListStr()}, время {Time[0].ToString("00")}:{Time[1].ToString("00")}");
		}
		/// <summary>
		/// Параметр задачи
		/// </summary>
		protected virtual String plannerParam { get { return ""; } }
	}
}
