using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Security.Principal;

namespace AisModuleCore
{
  /// <summary>
  /// Права модуля на выбранной базе данных
  /// </summary>
  public enum aisAccess
  {
    [Description("Не заданы")]
    Empty = 1,
    [Description("Отсутствуют")]
    Deny = 2,
    [Description("Чтение")]
    Read = 3,
    [Description("Запись")]
    Write = 4,
  }
  /// <summary>
  /// Типы приложений для AisConfig
  /// </summary>
  public enum aisApplicationType
  {
    /// <summary>
    /// Клиент АБДМ
    /// </summary>
    [Description("АБДМ КДС")]
    [PortalAddress("https://abdm.example")]
    ABDM = 2,
    /// <summary>
    /// Сервер АБДМ
    /// </summary>
    [Description("Серверное приложение АБДМ")]
    [PortalAddress("")]
    ServerABDM,
    /// <summary>
    /// Мастер-сервер
    /// </summary>
    [Description("Мастер-сервер")]
    [PortalAddress("")]
    MasterServer = 10,
    /// <summary>
    /// Сервер синхронизации
    /// </summary>
    [Description("Сервер синхронизации")]
    [PortalAddress("")]
    SyncServer = 11,
    /// <summary>
    /// Веб-приложение
    /// </summary>
    [Description("Web приложение")]
    [PortalAddress("")]
    WebPortal = 1000,
    /// <summary>
    /// Утилита резервного копирования
    /// </summary>
    [Description("Утилита резервного копирования")]
    BackupUtility = 2000,
    /// <summary>
    /// Нет доступа
    /// </summary>
    None = 3,
    /// <summary>
    /// Утилита генерации всяких данных для ИССО
    /// </summary>
    [Description("Утилита генерации всяких данных для ИССО")]
    DataGen = 3000

  }//aisApplicationType

  /// <summary>
  /// Список получения доступных ИССО для заданного состояния списка
  /// </summary>
  public enum aisGetIssoListType
  {
    /// <summary>
    /// Все шифры, входящие в список
    /// </summary>
    [Description("Все сооружения списка")]
    All = 0,
    /// <summary>
    /// Только выделенные в таблице шифры
    /// </summary>
    [Description("Выделенные в таблице")]
    Selected = 1,
    /// <summary>
    /// Текущий фокусированный шифр
    /// </summary>
    [Description("Текущее")]
    Focused = 2
  }//aisGetIssoListType

  /// <summary>
  /// Вид кнопки модуля
  /// </summary>
  public enum aisModuleButtonType
  {
    [Description("Малая кнопка по умолчанию")]
    Small = 0,
    [Description("Большая кнопка по умолчанию")]
    Big = 1,
    [Description("Малая кнопка режим 1")]
    Mode1Small = 2,
    [Description("Большая кнопка режим 1")]
    Mode1Big = 3,
    [Description("Малая кнопка режим 2")]
    Mode2Small = 4,
    [Description("Большая кнопка режим 2")]
    Mode2Big = 5,
    [Description("Малая кнопка режим 3")]
    Mode3Small = 6,
    [Description("Большая кнопка режим 3")]
    Mode3Big = 7,
  }//aisModuleButtonType

  /// <summary>
  /// Модуль ios7ModuleBase, ios7ClientModule или ios7ServervModule
  /// </summary>
  public abstract class aisModulePlugin
  {
    /// <summary>
    /// Имя класса модуля, который инициализирует плагин
    /// </summary>
    /// <param name="pluginType"></param>
    /// <returns></returns>
    static public string BaseModuleClassName(Type pluginType)
    {
      var a = Attribute.GetCustomAttributes(pluginType, typeof(aisModulePluginAttribute)).FirstOrDefault();
      return a!=null ? (a as aisModulePluginAttribute).BaseModuleType.ToString() : "";
    }
    /// <summary>
    /// Указывает на необходимость хранения в системной коллекции
    /// </summary>
    public virtual bool StoreInCollection => false;
    /// <summary>
    /// Получить тип доступа для выбранной базы данных
    /// </summary>
    /// <param name="userIdentity"></param>
    /// <param name="dbSet"></param>
    /// <returns></returns>
    public virtual aisAccess GetAccess(WindowsIdentity userIdentity, int dbSet) => aisAccess.Deny;
    /// <summary>
    /// Получить кнопку для указанного идентификатора
    /// </summary>
    /// <param name="buttonId"></param>
    /// <returns></returns>
    public virtual object GetButton(int buttonId)
    {
      throw new NotSupportedException();
    }
  }

  /// <summary>
  /// Атрибут, указывающий тиа базового класса для клмента типа aisModulePlugin
  /// </summary>
  public class aisModulePluginAttribute : Attribute
  {
    /// <summary>
    /// Тип базового класса, для которого разработан плагин
    /// </summary>
    public Type BaseModuleType { get; set; }
    public aisModulePluginAttribute(Type baseModuleType)
    {
      BaseModuleType = baseModuleType;
    }
  }
}
