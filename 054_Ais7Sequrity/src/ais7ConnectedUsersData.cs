/*
 * Holds an in-memory list of connected client sessions, each found by user sid, IP address and
 * database id. Connect adds a session or reuses the matching one and returns its module guid;
 * clients then call KeepConnect to refresh lastActivity and collect queued messages, and
 * Disconnect removes the session. A 20-second timer started in Start sweeps out sessions idle for
 * more than 60 seconds. When sessions start or stop, an optional statistics module is called by
 * reflection, and UserDisconnect is raised after a removal. In demo mode each connection works on
 * a fresh copy of its database, which is deleted again when the session ends. The same list backs
 * the "users" console command for listing sessions, kicking users and sending them messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Timers;
using AisModuleCore;
using AisSysUtils;
using AisLog;
using AisDatabaseCore;
using AisConfig;

namespace Ais7Sequrity
{
  /// <summary>
  /// Данные подключенных пользователей
  /// </summary>
  public class ais7ConnectedUsersData : IaisServerModule
  {
    public int ConnectedUsersCount { get { return data.Count; } }


    /// <summary>
    /// Событие отключения пользователя
    /// </summary>
    public event EventHandler UserDisconnect;

    /// <summary>
    /// Every read and write of the session list locks on this list object itself.
    /// </summary>
    private List<ais7ConnectedUser> data = new List<ais7ConnectedUser>();

    /// <summary>
    /// Список подключенных пользователей
    /// </summary>
    public List<Ais7Admin.WCF.ais7UserConnectedInfoShort> ConnectedUsers
    {
      get
      {
        // A snapshot is built under the lock so callers can enumerate the result without holding
        // it.
        List<Ais7Admin.WCF.ais7UserConnectedInfoShort> res = new List<Ais7Admin.WCF.ais7UserConnectedInfoShort>();
        lock (data)
        {
          foreach (ais7ConnectedUser item in data)
            res.Add(item.ToShort());
        }
        return res;
      }
    }

    /// <summary>
    /// Drops every session at once, with no statistics calls, demo database cleanup or
    /// UserDisconnect events.
    /// </summary>
    public void ClearConnects()
    {
      aisLogger.Write("Очистка всех подключений", aisLogItemType.COMMON, aisLogVerbosity.IMPORTANT);
      lock (data)
        data.Clear();
    }

    /// <summary>
    /// Таймер в 20 секунд
    /// </summary>
    private System.Timers.Timer clearModulesTimer = new System.Timers.Timer(20000);

    /// <summary>
    /// Очистка модулей клиентов, если наша сессия не поддерживалась в течение минуты
    /// </summary>
    private void clearConnects()
    {
      // Walks by index and only advances when the item is kept, because RemoveAt shifts the next
      // item into the current slot. A session last active 61 s ago is removed, one at exactly 60 s
      // is not; with 20 s ticks, an idle session goes between about 60 and 80 s after its last
      // KeepConnect.
      DateTime curTime = DateTime.Now;
      int itemInd = 0;
      lock (data)
      while (itemInd < data.Count)
        if ((curTime - data[itemInd].lastActivity).TotalSeconds > 60)
        {
          aisLogger.Write("Аварийное отключение пользователя: " + data[itemInd].userName, aisLogItemType.COMMON, aisLogVerbosity.IMPORTANT);

          //Вызов метода из модуляя сбора статистики(если таковой загружен)
          IaisModule stModule = aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.AUTHORIZATIONSTATISTIC) ? aisAppCoordinator.Instance.GetModule(aisModuleEnum.AUTHORIZATIONSTATISTIC) : null;
          // StopUserSession is found by name and called with (userName, ipAddress); if the module
          // lacks it nothing happens, and any exception is logged rather than stopping the sweep.
          if (stModule != null)
          {
            try
            {
              MethodInfo method = stModule.GetType().GetMethod("StopUserSession");
              if (method != null)
                method.Invoke(stModule, new object[] { data[itemInd].userName, data[itemInd].ipAddress });
            }
            catch (Exception ex)
            {
              // Invoke wraps exceptions from the target in TargetInvocationException, so the inner
              // message carries the real cause.
              aisLogger.Write(string.Format("Ошибка вызова модуля сбора статистики {0}\n{1}", ex.Message, ex.InnerException != null ? ex.InnerException.Message : ""));
            }
          }

          //Удаляем временную базу данных
          if (bool.Parse(AisConfig.aisConfig.keyValue("DemoServer")))
          {
            // The id is copied before the entry is removed; the rows are deleted on a separate
            // thread so the sweep does not wait on SQL.
            var dbId = data[itemInd].dbId;
            new System.Threading.Thread(dropDbOnDisconnect).Start(dbId);
          }

          //Удаляем основную запись
          if (data.Count > itemInd)
            data.RemoveAt(itemInd);

          //Вызов события отключения пользователя
          if (UserDisconnect != null)
            UserDisconnect(this, new EventArgs());
        }
        else
          itemInd++;
    }

    /// <summary>
    /// выдача информации о пользователе
    /// </summary>
    /// <param name="sid"></param>
    /// <param name="ipAddress"></param>
    /// <returns></returns>
    public ais7ConnectedUser GetUserInfo(string sid, string ipAddress)
    {
      // Matches on sid and IP only; if that user has sessions on several databases, the first one
      // is returned.
      lock (data)
      {
        return data.FirstOrDefault(item => item.userSid == sid && item.ipAddress == ipAddress);
      }
    }

    /// <summary>
    /// Уведомление от пользователя о том, что он устройчиво функционирует. Метод возвращает очередь сообщений отправленных на сервер для пользователя
    /// </summary>
    /// <param name="sid"></param>
    /// <param name="ipAddress"></param>
    /// <param name="dbId"></param>
    /// <returns></returns>
    public Queue<IAis7Connect.aisMessage4User> KeepConnect(string sid, string ipAddress, int dbId)
    {
      // All three keys must match. For an unknown session the result is an empty queue and nothing
      // is refreshed, so that session will still be swept as idle.
      Queue<IAis7Connect.aisMessage4User> res = new Queue<IAis7Connect.aisMessage4User>();
      lock (data)
      {
        ais7ConnectedUser item = data.FirstOrDefault(item => item.userSid == sid && item.ipAddress == ipAddress && item.dbId == dbId);
        if (item != null)
        {
          item.lastActivity = DateTime.Now;
          // Draining the session's queue means each message is handed out by exactly one
          // KeepConnect call.
          while (item.Messages.Count > 0)
            res.Enqueue(item.Messages.Dequeue());
        }
      }
      return res;
    }


    /// <summary>
    /// Removes the structures of the demo database before its sys_database row; any SQL error is
    /// logged and the thread ends.
    /// </summary>
    private void dropDbOnDisconnect(object dbId)
    {
      try
      {
        aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL("delete from i_isso where c_database = " + dbId);
        aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL("delete from sys_database where c_database = " + dbId);
      }
      catch (Exception ex)
      {
        aisLogger.Write(ex);
      }
    }

    /// <summary>
    /// Отключить сессию
    /// </summary>
    /// <param name="sid"></param>
    /// <param name="ipAddress"></param>
    /// <param name="dbId"></param>
    public void Disconnect(string sid, string ipAddress, int dbId)
    {
      // The lookup and the final removal each take the lock, while the demo cleanup and statistics
      // call run outside it.
      ais7ConnectedUser item;
      lock (data)
        item = data.FirstOrDefault(item => item.userSid == sid && item.ipAddress == ipAddress && item.dbId == dbId);
      if (item != null)
      {
        //сделано для оптимизации. В действительности можно не запускать поток, а удалить базу какнить без паралельности. 
        if (bool.Parse(AisConfig.aisConfig.keyValue("DemoServer")))
        {
          var dbId1 = item.dbId;
          new System.Threading.Thread(dropDbOnDisconnect).Start(dbId1);
        }

        aisLogger.Write("Отключение пользователя: " + item.userName);

        //Вызов метода из модуляя сбора статистики(если таковой загружен)
        IaisModule stModule = aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.AUTHORIZATIONSTATISTIC) ? aisAppCoordinator.Instance.GetModule(aisModuleEnum.AUTHORIZATIONSTATISTIC) : null;
        if (stModule != null)
        {
          try
          {
            MethodInfo method = stModule.GetType().GetMethod("StopUserSession");
            if (method != null)
              method.Invoke(stModule, new object[] { item.userName, item.ipAddress });
          }
          catch (Exception ex)
          {
            aisLogger.Write(string.Format("Ошибка вызова модуля сбора статистики {0}\n{1}", ex.Message, ex.InnerException != null ? ex.InnerException.Message : ""));
          }
        }

        lock (data)
        {

          data.Remove(item);
        }

        // Raised after removal; with no subscribers it is skipped.
        if (UserDisconnect != null)
          UserDisconnect(this, new EventArgs());
      }

    }

    public Guid Connect(string sid, string name, string ipAddress, ais7UserRoleList roles, int dbSet)
    {
      // In demo mode, a new SYS_DATABASE row is created and the requested database is copied into
      // it. For example, with max C_DATABASE 5 and dbSet 2, row 6 is inserted, CopyDB 2, 6 runs,
      // and the session is tied to database 6.
      if (bool.Parse(AisConfig.aisConfig.keyValue("DemoServer")))
      {
        aisLogger.Write("Сервер в демо-режиме. Начало формирования демонстрационных сведений", aisLogItemType.COMMON, aisLogVerbosity.IMPORTANT);
        int newBase = Convert.ToInt32(aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(
                      @"insert into SYS_DATABASE (C_DATABASE, N_DATABASE) 
                        select max(C_DATABASE)+1, 'demo DB' from SYS_DATABASE
                        select MAX(c_database) from SYS_DATABASE"));
        aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(string.Format("exec [dbo].CopyDB {0}, {1}", dbSet, newBase));
        dbSet = newBase;
        aisLogger.Write("Сервер в демо-режиме. Демонстрационные сведения сформированы", aisLogItemType.COMMON, aisLogVerbosity.IMPORTANT);
      }
      lock (data)
      {
        Guid guid;
        // A repeat Connect with the same sid, IP and database reuses the existing session and
        // returns its old guid, without calling the statistics module again.
        ais7ConnectedUser con = data.FirstOrDefault(item => item.userSid == sid && item.ipAddress == ipAddress && item.dbId == dbSet);
        if (con != null)
        {
          guid = con.moduleGuid;
          con.dbId = dbSet;

          aisLogger.Write(string.Format("Переподключение пользователя {0} с {1}", name, ipAddress), aisLogItemType.COMMON, aisLogVerbosity.IMPORTANT);

        }
        else
        {
          // The session constructor creates the module guid through its out parameter;
          // StartUserSession is then called only for a new session, while the lock is still held.
          data.Add(new ais7ConnectedUser(out guid, name, sid, ipAddress, roles) { dbId = dbSet });
          aisLogger.Write(string.Format("Подключение пользователя {0} с {1}", name, ipAddress));

          //Вызов метода из модуляя сбора статистики(если таковой загружен)
          IaisModule stModule = aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.AUTHORIZATIONSTATISTIC) ? aisAppCoordinator.Instance.GetModule(aisModuleEnum.AUTHORIZATIONSTATISTIC) : null;
          if (stModule != null)
          {
            try
            {
              MethodInfo method = stModule.GetType().GetMethod("StartUserSession");
              if (method != null)
                method.Invoke(stModule, new object[] { name, ipAddress });
            }
            catch(Exception ex)
            {
              aisLogger.Write(string.Format("Ошибка вызова модуля сбора статистики {0}\n{1}", ex.Message, ex.InnerException != null ? ex.InnerException.Message : ""));
            }
          }
        }
        return guid;
      }
    }

    /// <summary>
    /// Отправить сообщение
    /// </summary>
    /// <param name="guidList"></param>
    /// <param name="message"></param>
    public void DoMessage(List<Guid> guidList, IAis7Connect.aisMessage4User message)
    {
      // The same message object is queued for each session whose guid is in the list, and clients
      // get it on their next KeepConnect. The logged count is the length of guidList, not the
      // number of sessions reached.
      lock (data)
      {
        foreach (ais7ConnectedUser item in data)
          if (guidList.IndexOf(item.moduleGuid) != -1)
            item.Messages.Enqueue(message);
      }
      aisLogger.Write(string.Format("Сообщение \"{0}\" было отправлено {1} пользователям", message.Message, guidList.Count));
    }

    public bool Start(aisModuleParams mParams)
    {
      // Each tick runs the idle sweep on a timer thread, so UserDisconnect handlers raised there
      // run on that thread while the list lock is held.
      clearModulesTimer.Elapsed += (sender, e) => { clearConnects(); };
      clearModulesTimer.Start();
      var cmdMan = aisAppCoordinator.Instance.GetModule<Ais7Admin.ais7CommandManager>();
      // Registers the "users" console command, with UsersCmds as its handler, in the admin command
      // manager.
      cmdMan.Register("users", new Ais7Admin.ais7CCMD { cmd = UsersCmds, description = "Управление пользователями" });
      return true;
    }

    public bool StoreItInCollection()
    {
      return true;
    }

    public Type getWCFInterface()
    {
      return null;
    }

    public aisStartOrder StartOrder()
    {
      return aisStartOrder.FORBASEMODULES;
    }

    public aisModuleInitResult Init()
    {
      return aisModuleInitResult.OK;
    }

    public void UpdateParams(aisModuleParams mParams)
    {
    }

    public void Terminate()
    {
    }

    public bool Equals(aisModuleParams mParams)
    {
      return true;
    }
    #region Консольные команды управления пользователями
    /// <summary>
    /// The first argument is the subcommand, matched case-insensitively; the rest are passed on
    /// without it.
    /// </summary>
    internal void UsersCmds(params string[] argv)
    {
      if (argv.Count() == 0)
      {
        ais7Console.WriteLine("Команда не указана", ConsoleColor.Yellow);
        Console.WriteLine("Список доступных команд :");
        Console.WriteLine("CONNECTED\tСписок подключенных пользователей");
        Console.WriteLine("KICK [force]\tОтключить пользователей, ключ force удаляет сессии польз. на сервере");
        Console.WriteLine("SEND\tОтправить сообщение");
        return;
      }
      var subCmd = argv[0].ToUpper();
      switch (subCmd)
      {
        case "CONNECTED":
          GetConnectedUsers(argv.Skip(1).ToArray());
          break;
        case "KICK":
          KickUsers(argv.Skip(1).ToArray());
          break;
        case "SEND":
          SendMessage(argv.Skip(1).ToArray());
          break;
        default:
          ais7Console.WriteLine("Command not recognised", ConsoleColor.Yellow);
          break;
      }
    }

    internal void GetConnectedUsers(params string[] argv)
    {
      // -h prints help only; otherwise each other flag adds one column after the user name.
      if (argv.Contains("-h"))
      {
        Console.WriteLine("Получить информацию о подключенных пользователях");
        Console.WriteLine("\t -h Вывести справку");
        Console.WriteLine("\t -ip Вывести ip-адреса, с которых ведется подключение");
        Console.WriteLine("\t -g Вывести идентификаторы модулей пользователей");
        Console.WriteLine("\t -c Вывести время подключения");
        Console.WriteLine("\t -a Вывести время последнего действия");
      }
      else
      {
        if (ConnectedUsers.Count == 0)
          Console.WriteLine("Нет подключенных пользователей");
        foreach (var user in ConnectedUsers)
        {
          Console.Write(user.userName + " ");
          if (argv.Contains("-ip"))
            Console.Write(user.ipAddress + " ");
          if (argv.Contains("-g"))
            Console.Write(user.moduleId.ToString() + " ");
          if (argv.Contains("-c"))
            Console.Write(user.connected.ToString() + " ");
          if (argv.Contains("-a"))
            Console.Write(user.lastActivity.ToString() + " ");
          Console.WriteLine();
        }
      }
    }

    internal void KickUsers(params string[] argv)
    {
      // The arguments are joined, stripped of all spaces, upper-cased and split on commas. For
      // example, "ivan," "force" becomes "IVAN,FORCE"; ALL picks every session, and other tokens
      // must equal a user name after upper-casing.
      var cmd = string.Join(" ", argv);
      string[] users = cmd.Replace(" ", "").ToUpper().Split(new char[] { ',' });
      List<Guid> guidList = ConnectedUsers.Where(item => users.Contains("ALL") || users.Contains(item.userName.ToUpper())).ToList().ConvertAll(item => item.moduleId).ToList();
      if (guidList.Count() == 0)
      {
        ais7Console.WriteLine("Не указаны пользователи. Использование команды: users kick [force] ([name 1] .. [name n]|[all])", ConsoleColor.Yellow);
      }
      else
      {
        // Every chosen client gets a closing message. With FORCE, their sessions are also removed
        // at once by guid, with no statistics calls, demo cleanup or UserDisconnect events;
        // without it, they stay until the client disconnects or the sweep removes them.
        DoMessage(guidList, new IAis7Connect.aisMessage4User((int)Ais7Utils.ais7ModuleMessageId.ClosingClientMessage, ""));
        if (users.Contains("FORCE"))
        {
          ais7Console.WriteLine("Очистка сессий пользователей на сервере");
          foreach (var user in guidList)
            lock (data)
            {
              data.RemoveAll(i => i.moduleGuid == user);
            }
        }
      }
    }

    internal void SendMessage(params string[] argv)
    {
      if (argv.Length < 2)
      {
        ais7Console.WriteLine("Ошибка во входных данных. Использование команды: users send ([name 1] .. [name n]|[all]) \"message text\"", ConsoleColor.Yellow);
        return;
      }
      // The last argument is the message text and the ones before it are recipients. For example,
      // "ivan" "petr" "hello" sends "hello" to IVAN and PETR. Except also drops any recipient
      // equal to the text and collapses duplicates.
      var msgTxt = argv.Last();
      string[] users = argv.Except(new string[] { msgTxt }).ToList().ConvertAll(i => i.Trim().Replace(" ", "").ToUpper()).ToArray();
      List<Guid> guidList = ConnectedUsers.Where(item => users.Contains("ALL") || users.Contains(item.userName.ToUpper())).ToList().ConvertAll(item => item.moduleId).ToList();
      if (users.Length == 0)
      {
        ais7Console.WriteLine("Не указаны адресаты сообщения", ConsoleColor.Yellow);
        return;
      }
      DoMessage(guidList, new IAis7Connect.aisMessage4User((int)Ais7Utils.ais7ModuleMessageId.Information, msgTxt));
    }
    #endregion

    public void SendMessage(int MessageId, object MessageData)
    {
      //do nothing
    }
  }
}
