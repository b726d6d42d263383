using System;
using System.Collections.Generic;
using System.Linq;
using AisConfig;
using AisModuleCore;
using System.IO;
using AisLog;
using AisSysUtils;
using System.Diagnostics;

namespace Ais7Admin.ServerModules
{
  public class ais7ServerModulePlanner: IaisServerModule
  {
    List<ais7Planner> planners = new List<ais7Planner>();

    /// <summary>
    /// Служба планировщика не является хостом WCF сервисов
    /// </summary>
    /// <returns>Тип интерфейса WCF сервиса</returns>
    public Type getWCFInterface()
    {
      return null;
    }

    /// <summary>
    /// Определяет порядок загрузки модуля при старте
    /// </summary>
    /// <returns>Порядок запуска загрузки модуля сервера</returns>
    public aisStartOrder StartOrder()
    {/*При запуске сервера данный модуль должен быть запущен последним*/
      return aisStartOrder.Last;
    }

    public aisModuleInitResult Init()
    {
        return aisModuleInitResult.OK;
    }
    public void UpdateParams(aisModuleParams mParams)
    {
    }

    /// <summary>
    /// Запуск модуля.<br>
    /// При запуске регистрирует задачу автоматического обновления, если это не запрещено с помощью установки параметра skipUpdate = true,
    /// а также консольную команду ручного запуска задач планировщика.
    /// </summary>
    /// <param name="mParams">Структура, определяющая параметры запуска модуля</param>
    /// <returns>Признак успешного запуска модуля</returns>
    public bool Start(aisModuleParams mParams)
    {        
      bool skipUpdate;
      if(!bool.TryParse(aisConfig.aisConfig.keyValue("skipUpdate"), out skipUpdate) || !skipUpdate)
        Register("Автоматическое обновление", "update", () => doUpdate(),1);
      aisAppCoordinator.Instance.GetModule<ais7CommandManager>().Register("Start", new ais7CCMD()
      {
        description = "Запук задачи планировщика",
        cmd = (string[] param) => startPlanner(param)
      });
      return true;
    }

    /// <summary>
    /// Регистрация задачи для службы планировщика.
    /// </summary>
    /// <param name="name">Имя задачи</param>
    /// <param name="caption">Ключевое слово задачи, используемое для ручного запука в консоли</param>
    /// <param name="action">Процедура, запускаемая на выполнение при срабатывании планировщика</param>
    /// <param name="defaultTime">Время выполнения задачи по умолчанию, если конфигурацией запуска не задано иное</param>
    public void Register(string name, string caption, Action action, short defaultTime)
    {
      ais7Planner s = new ais7Planner(name, caption, () => action.Invoke(), defaultTime);
      planners.Add(s);
    }

    /// <summary>
    /// Вывод в консоль правил запуска задачи планировщика в ручную
    /// </summary>
    public void displayHelp()
    {
      ais7Console.WriteLine("Запуск задачи планировщика в ручном режиме : start <имя_задачи> <ключи> { <имя_задачи> <ключи> }", ConsoleColor.Gray);
      ais7Console.WriteLine("Доступные задачи:", ConsoleColor.Gray);
      foreach (ais7Planner p in planners)
      {
        ais7Console.Write(p.PlannerCaption, ConsoleColor.Blue);
        ais7Console.WriteLine(" - " + p.PlannerName, ConsoleColor.Gray);
      }
      ais7Console.WriteLine("Дополнительные ключи:", ConsoleColor.Gray);
      ais7Console.WriteLine("\t -h Вывести справку", ConsoleColor.Gray);
    }

    /// <summary>
    /// Запуск задачи планировщика в ручном режиме. Задачи можно запускать перечнем, указывая дополнительные ключи после запускаемой задачи. Пример:
    /// start update -h -update connect
    /// Задачи планировщика запускаются в отдельном потоке.
    /// </summary>
    /// <param name="plans">Список запускаемых в ручном режиме заданий</param>
    public void startPlanner(params string[] plans)
    {
      if ((plans == null) || (plans.Count() == 0))
      {
        ais7Console.WriteLine("Для запуска задачи планировщика необходимо указать запускаемую задачу.", ConsoleColor.Yellow);
        displayHelp();
      }
      else
      {
        List<string> keys = plans.Where(item => item[0] == '-').ToList();
        if (keys.Exists(item => item == "-h"))
        {
          displayHelp();
          return;
        }
        for (int i = 0; i < plans.Count(); ++i)
        {
          string p = plans[i];
          bool foundPlanner = false;
          foreach (ais7Planner pl in planners)
            if (pl.PlannerCaption.ToUpper() == p.ToUpper())
            {
              keys.Clear();
              for (int j = i + 1; j < plans.Count() && plans[j][0] == '-'; ++j, ++i)
                keys.Add(plans[j]);
              aisLogger.Write("Ручной запуск задачи планировщика \"" + pl.PlannerName + "\"", aisLogItemType.Warning);
              pl.startAsync();
              foundPlanner = true;
            }
          if (!foundPlanner)
          {
            ais7Console.WriteLine($"Задача планировщика {p} не зарегистрирована.", ConsoleColor.Yellow);
          }
        }
      }
    }

    /// <summary>
    /// Процедура обновления сервера. Если запуск обновления не заблокирован и подсистема обновления установлена,
    /// то отключает пользователей (если не включен режим сохранения подключений при наличии подключенных пользователей) и запускает клиент обновления.
    /// </summary>
    private void doUpdate()
    {
        if (aisAppCoordinator.Instance.GetModule<ais7AdminServer>().GetParam<bool>(ais7AdminServer.ServerParamItem.ServerUpdateLock))
        {
            aisLogger.Write(@"Запуск подсистемы обновления заблокирован запущенным процессом", aisLogItemType.Warning);
            return;
        }

        var dir = aisAppCoordinator.AppDir + @"\UpdateClient";

        if (File.Exists(dir + @"\AisUpdateClient.exe"))
        {
            var connectModule = aisAppCoordinator.Instance.GetModule(aisModuleEnum.startConnector);
            if (connectModule != null && connectModule.GetType().GetMethod("ClearConnects") != null)
            {
                bool keepConnectsMode = false;
                string settingsKeepConnectsMode = aisConfig.aisConfig.keyValue("updateKeepConnects");
                if (settingsKeepConnectsMode != null && settingsKeepConnectsMode != "")
                    Boolean.TryParse(settingsKeepConnectsMode, out keepConnectsMode);
                if (keepConnectsMode && (int)(connectModule.GetType().GetProperty("ConnectedUsersCount").GetValue(connectModule,null)) > 0)
                    aisLogger.Write(@"Имеются подключенные пользователи. Запуск автоматического обновления отменен",aisLogItemType.Warning);
                else
                {
                    connectModule.GetType().GetMethod("ClearConnects").Invoke(connectModule, null);
                    aisLogger.Write(@"Запуск подсистемы обновления");
                    ProcessStartInfo processStater = new ProcessStartInfo(aisAppCoordinator.AppDir + @"\UpdateClient\AisUpdateClient.exe");
                    processStater.CreateNoWindow = false;
                    processStater.UseShellExecute = true;
                    Process.Start(processStater);
                }
            }
        }
        else
            aisLogger.Write(@"Подсистема обновления не установлена", aisLogItemType.Warning);
    }

    /// <summary>
    /// Метод, вызываемый при остановке сервера для остановки планировщиков.
    /// </summary>
    public void Terminate()
    {
      foreach (ais7Planner p in planners)
        if (p != null)
          p.Stop();
    }

    /// <summary>
    /// Обработка сообщений в сторону этого модуля
    /// </summary>
    /// <param name="MessageId">Id-сообщения</param>
    /// <param name="MessageData">Данные результата выполнения сообщения</param>
    public void SendMessage(int MessageId, object MessageData)
    {
    }

    public bool Equals(aisModuleParams mParams)
    {
      return true;
    }

    public bool StoreItInCollection()
    {
      return true;
    }

    /// <summary>
    /// Запуск задачи планировщика по ключу (имени).
    /// </summary>
    /// <param name="name">имя задачи планирования</param>
    /// <returns>Признак наличия имени задачи среди зарегистрированных задач.</returns>
    public bool runPlanner(string name)
    {
      foreach (ais7Planner p in planners)
        if (p.PlannerCaption.Equals(name, StringComparison.InvariantCultureIgnoreCase))
        {
          p.startAsync();
          return true;
        }
      return false;
    }
  }
}
