/*
 * Runs a named action on a weekly schedule read from configuration, using the given parameter as
 * the key prefix. The constructor parses the day list and the hour:minute time, then starts a
 * one-second timer. Each tick compares the current weekday, hour and minute with that schedule. If
 * they match and more than ten minutes have passed since the last scheduled run, the tick calls
 * startAsync. startAsync runs the action on a new thread and uses the started flag, which is
 * cleared when the action ends, to refuse overlapping runs.
 */
using System;
using System.Threading;
using System.Timers;
using System.Linq;
using AisConfig;
using AisLog;
using AisSysUtils;

namespace Ais7Admin.ServerModules
{
  internal class ais7Planner : IDisposable
  {
    public string PlannerName { get; protected set; }

    public string PlannerCaption { get; protected set; }

    protected Action PlannerAction { get; set; }
    
    public short[] Days { get; protected set; }

    private short[] defaultDays { get { return new short[] { 1, 2, 3, 4, 5, 6, 7 }; } }
    
    public short[] Time { get; protected set; }

    private System.Timers.Timer plannerTimer = new System.Timers.Timer(1000);

    private System.Threading.Thread thread = null;

    bool started = false;

    DateTime lastDTstarted = DateTime.MinValue;

    public ais7Planner(string plannerName, string plannerParam, Action plannerAction, short defaultHour)
    {
      PlannerName = plannerName;
      PlannerAction = plannerAction;
      PlannerCaption = plannerParam;
      
      // Извлекаем настройки расписания из конфигурации
      string days = aisConfig.aisConfig.keyValue(plannerParam + "Days");
      if (!string.IsNullOrEmpty(days))
      {
        try
        {
          // A value such as "1,3,5" becomes {1,3,5}; if any item fails short.Parse, the whole list
          // falls back to every day.
          Days = days.Split(',').ToList<string>().ConvertAll<short>(item => short.Parse(item)).ToArray();
        }
        catch
        {
          Days = defaultDays;
        }
      }
      else
        Days = defaultDays;
      
      string tm = aisConfig.aisConfig.keyValue(plannerParam + "Time");
      //Время по умолчанию: заданный час и случайная минута
      short[] defTime = new short[] { defaultHour, (short)new Random().Next(60) };
      if (!string.IsNullOrEmpty(tm))
      {
        try
        {
          // "03:30" gives {3,30}; any other number of colon-separated parts fails the length check
          // and the default is used.
          Time = tm.Split(':').ToList<string>().ConvertAll<short>(item => short.Parse(item)).ToArray();
          if(Time.Length != 2)
            Time = defTime;
        }
        catch
        {
          Time = defTime;
        }
      }
      else
        Time = defTime;
      
      //Запускаем таймер опроса расписания и логгируем запуск планировщика
      plannerTimer.Elapsed += new ElapsedEventHandler(plannerTimer_Elapsed);
      plannerTimer.Start();
      aisLogger.Write(string.Format("Планировщик \"{0}\" запущен. Дни запуска {1}, время {2}:{3}", PlannerName, Days.ToListStr(), Time[0].ToString("00"), Time[1].ToString("00")));
    }

    /// <summary>
    /// Остановка таймера опроса расписания.
    /// </summary>
    public void Stop()
    {
        // Only the polling timer stops; an action already running on its thread keeps going.
        plannerTimer.Stop();
    }

    /// <summary>
    /// Обработчик срабатывания таймера планировщика. Если текущее время соответствует настройкам запуска задачи планировщика и с момента последнего её запуска прошло не менее 10 минут, то запускает задачу планировщика.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void plannerTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      DateTime curDateTime = DateTime.Now;
      // Days are taken modulo 7 to match DayOfWeek, so a configured 7 gives 7 % 7 = 0, which is
      // Sunday.
      if(Days.ToList<short>().ConvertAll<int>(item => item % 7).Contains((short)curDateTime.DayOfWeek) &&
        curDateTime.Hour == Time[0] && curDateTime.Minute == Time[1] && (curDateTime - lastDTstarted).TotalMinutes > 10)
      {
        lastDTstarted = curDateTime;
        startAsync();
      }
    }

    private void threadAction()
    {
      if (PlannerAction != null)
      {
        try
        {
          aisLogger.Write($"Запуск задачи планировщика \"{PlannerName}\"");
          PlannerAction();
        }
        catch (Exception ex)
        {
          aisLogger.Write($"Ошибка запуска задачи планировщика \"{PlannerName}\": {ex.Message}", aisLogItemType.Error);
        }
      }
      // Cleared after the action ends or throws, so the next startAsync can create a new thread.
      started = false;
    }

    /// <summary>
    /// Запуск задачи планировщика в отдельном потоке.<br>
    /// В том случае, если задача на данный момент выполняется, то логгируется соотвествующее сообщение.
    /// </summary>
    public void startAsync()
    {
      if (thread == null)
      {
          thread = new System.Threading.Thread(this.threadAction);
          started = true;
          thread.Start();
      }
      else
      {
          // A second request while started is true is only logged as a warning and does not start
          // the action.
          if (!started)
          {
              thread = new System.Threading.Thread(this.threadAction);
              started = true;
              thread.Start();
          }
          else
              aisLogger.Write($"Задача планировщика \"{PlannerName}\" уже выполняется", aisLogItemType.Warning);
      }
    }

    public void Dispose()
    {
      plannerTimer.Dispose();
    }
  }
}
