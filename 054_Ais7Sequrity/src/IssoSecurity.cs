/*
 * Three access rules for structures identified by an int id, each deriving from
 * aisSequrityServerModule.IssoAccessRule. The first denies a fixed list of ids while their data is
 * being restored. The second allows or denies every id depending on whether a license key id was
 * found. The third blocks a user from a parameter group of a structure while another user holds a
 * live lock on it. The lock rule keeps its lockData entries in a list guarded by lockInData:
 * addLock admits a caller only when Match returns ACCESS for them, then records or refreshes their
 * entry, and removeLock drops it. Display names for lock messages are looked up in the directory
 * and cached in a static dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisModuleCore;
using AisDatabaseCore;
using Ais7Admin;
using Ais7Admin.ServerModules;
using System.DirectoryServices.AccountManagement;
using AisLog;

namespace Ais7Sequrity
{
  #region Классы доступа
  public class issoAccessHistoryRestore : aisSequrityServerModule.IssoAccessRule
  {
    /// <summary>
    /// Ids to deny; a null array makes Match return null for every id.
    /// </summary>
    int[] issoList;
    public issoAccessHistoryRestore(int[] ilist)
    {
      issoList = ilist;
    }

    public override RuleType RType
    {
      get { return RuleType.Deny; }
    }

    public override Tuple<aisAccess, string> Match(int cIsso, aisSequrityServerModule.accessParams exData)
    {
      // Listed ids get DENY with a fixed message; any other id gets null instead of a tuple, so
      // this rule gives no verdict for it.
      if ((issoList != null) && (issoList.Contains(cIsso)))
        return new Tuple<aisAccess, string>(aisAccess.DENY, "В настоящее время выполняется восстановление данных сооружения");
      else return null;
    }
  }

  public class issoAccessKey : aisSequrityServerModule.IssoAccessRule
  {
    /// <summary>
    /// Set by Renew; the constructor calls Renew so the flag is filled in from creation, and later
    /// Renew calls read it again.
    /// </summary>
    bool keyFound;

    public issoAccessKey()
    {
      Renew();
    }

    public override RuleType RType
    {
      get { return RuleType.Access; }
    }

    public override void Renew()
    {
      // Uses the admin server module when it is started, otherwise the IaisSystemId module;
      // keyFound is true for any returned id other than 0.
      long keyid = aisAppCoordinator.Instance.IsModuleStarted<ais7AdminServer>() ? aisAppCoordinator.Instance.GetModule<ais7AdminServer>().GetKeyID() : aisAppCoordinator.Instance.GetModule<IaisSystemId>().GetKey();
      keyFound = keyid != 0;
    }

    public override Tuple<aisAccess, string> Match(int cIsso, aisSequrityServerModule.accessParams exData)
    {
      // With no key every structure gets DENY_NoRenew and a message; with a key it gets ACCESS
      // with an empty message.
      return (keyFound ? new Tuple<aisAccess, string>(aisAccess.ACCESS, "") : new Tuple<aisAccess, string>(aisAccess.DENY_NoRenew, "Лицензионный ключ в системе не обнаружен"));
    }
  }

  public class issoAccessLockGroup : aisSequrityServerModule.IssoAccessRule
  {
    /// <summary>
    /// One lock on a (structure, group) pair held by one user from one IP; hUserName is the display
    /// name shown to blocked users.
    /// </summary>
    class lockData
    {
      public int cIsso;
      public string grpName;
      public string userName;
      public string hUserName;
      public string ip;

      public bool Actual
      {
        get
        {
          // A lock is live for 20 minutes after its last refresh, e.g. lockDate 10:00 stays actual
          // until just before 10:20.
          return (DateTime.Now - lockDate) < TimeSpan.FromMinutes(20);
        }
      }

      public bool Equals(int cIsso, string grpName)
      {
        return (this.cIsso == cIsso) && (this.grpName == grpName);
      }

      /// <summary>
      /// The four-key match lets addLock and removeLock find the caller's own entry; unlike Match,
      /// it compares the user name case-sensitively.
      /// </summary>
      public bool Equals(int cIsso, string grpName, string userName, string ip)
      {
        return (this.cIsso == cIsso) && (this.grpName == grpName) && (this.userName == userName) && (this.ip == ip);
      }

      public DateTime lockDate = DateTime.Now;

      internal void update()
      {
        lockDate = DateTime.Now;
      }
    }

    public override RuleType RType
    {
      get { return RuleType.Deny; }
    }

    public override Tuple<aisAccess, string> Match(int cIsso, aisSequrityServerModule.accessParams exData)
    {
      // When this config key is true, grouping locks are off and every request gets ACCESS.
      bool disableLockGrp = AisConfig.aisConfig.KeyValue<bool>("DisableGroupLockByUser");
      if (disableLockGrp)
        return new Tuple<aisAccess, string>(aisAccess.ACCESS, null);
      lockData fItem = null;
      lock (lockInData)
      {
        // Looks for a live lock on the same structure and group held by a different user; names
        // are compared ignoring case, so a user is never blocked by their own lock.
        fItem = inData.FirstOrDefault(i => i.Equals(cIsso, exData.groupName) && !(i.userName.Equals(exData.userName, StringComparison.OrdinalIgnoreCase)) && i.Actual);
      }
      if ((fItem != null) && (fItem.Actual))
      {
        // A denial refreshes the holder's lockDate, so each blocked attempt extends that lock by
        // another 20 minutes.
        fItem.update();
        return (new Tuple<aisAccess, string>(aisAccess.DENY_NoRenew, "Группа параметров редактируется пользователем " + fItem.hUserName));
      }
      else return (new Tuple<aisAccess, string>(aisAccess.ACCESS, null));
    }

    /// <summary>
    /// Expired entries are not pruned; they stay until removeLock and are skipped by the Actual
    /// checks.
    /// </summary>
    private List<lockData> inData = new List<lockData>();
    private object lockInData = new object();
    #region Определение имен пользователей (пере)
    /// <summary>
    /// Static, so shared by every instance: maps a uid to its display name, or to the uid itself
    /// when both lookups failed, so a failed uid is never looked up again.
    /// </summary>
    static Dictionary<string, string> users = new Dictionary<string, string>();

    // контекст создается здесь: под Mono сборки System.DirectoryServices.AccountManagement нет, и ошибка ее загрузки
    // возникает в этом методе, внутри try вызывающего
    private string locateUName(bool domain, string name)
    {
      PrincipalContext context = new PrincipalContext(domain ? ContextType.Domain : ContextType.Machine);
      UserPrincipal userP = UserPrincipal.FindByIdentity(context, name);
      if (userP != null)
        return userP.DisplayName;
      else
        throw new Exception("Пользователь не найден");
    }

    /// <summary>
    /// Order is cache, then domain, then local machine, then the uid itself; the domain failure is
    /// swallowed and only the machine failure is logged.
    /// </summary>
    private string locateUserName(string uid)
    {
      if (users.ContainsKey(uid))
        return users[uid];
      else
      {
        using (System.Security.Principal.WindowsIdentity.GetCurrent().Impersonate()) //что бы иметь достаточно прав при обращении к домену
        {
          try
          {
            string ret = locateUName(true, uid);
            lock (users)
            {
              users.Add(uid, ret);
            }
            return (ret);
          }
          catch (Exception)
          {
            try
            {
              string ret = locateUName(false, uid);
              lock (users)
              {
                users.Add(uid, ret);
              }
              return (ret);
            }
            catch (Exception e1)
            {
              AisLog.aisLogger.Write(e1);
            }
          }
        }
        lock (users)
        {
          users.Add(uid, uid);
        }
        return uid;
      }
    }
    #endregion

    #region Методы добавления/удаления блокировок сооружений для отступа отзывов/критериев
    /// <summary>
    /// Returns true when locks are disabled or the lock was set or refreshed, and false when
    /// another user's live lock exists. The name lookup runs before lockInData is taken, so
    /// directory calls don't hold up other lock calls.
    /// </summary>
    internal bool addLock(int cIsso, string group, string user, string ip)
    {
      bool dsbl = AisConfig.aisConfig.KeyValue<bool>("DisableGroupLockByUser");
      if (dsbl)
        return true;
      if (Match(cIsso, new aisSequrityServerModule.accessParams() { groupName = group, userName = user }).Item1 == aisAccess.ACCESS)
      {
        var item = new lockData() { cIsso = cIsso, grpName = group, userName = user, hUserName = locateUserName(user), ip = ip };
        lock (lockInData)
        {
          var own = inData.FirstOrDefault(i => i.Equals(cIsso, group, user, ip));
          if (own != null) own.update(); else inData.Add(item);
        }
        aisLogger.Write(string.Format("Установка блокировки {0}.{1} пользователем {2}", cIsso, group, item.hUserName));
        return true;
      }
      else
        return false;
    }

    /// <summary>
    /// Needs an exact match on all four keys; with no match item is null and Remove(null) returns
    /// false.
    /// </summary>
    internal bool removeLock(int cIsso, string group, string user, string ip)
    {
      lock (lockInData)
      {
        var item = inData.FirstOrDefault(i => i.Equals(cIsso, group, user, ip));
        if (item != null)
          aisLogger.Write(string.Format("Снятие блокировки {0}.{1} с пользователя {2}", cIsso, group, item.hUserName));
        return inData.Remove(item);
      }
    }
    #endregion
  }
  #endregion
}
