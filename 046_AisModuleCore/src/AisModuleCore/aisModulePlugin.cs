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
    DEFAULT = Empty,
    Forbidden = Empty,
    DENY = Deny,
    DENY_NoRenew = Deny,
    Denided = Deny,
    NoAccess = Deny,
    NotAccess = Deny,
    None = Deny,
    none = Deny,
    HIDDEN = Deny,
    Hide = Deny,
    READ = Read,
    READONLY = Read,
    ReadOnly = Read,
    readOnly = Read,
    SysRead = Read,
    ApplicationRead = Read,
    ViewExport = Read,
    ExportAccess = Read,
    Insert = Read,
    enQuery = Read,
    WRITE = Write,
    FULL = Write,
    Full = Write,
    FullAccess = Write,
    fullControl = Write,
    aisFullAccess = Write,
    ReadWrite = Write,
    RW = Write,
    Edit = Write,
    ModifyValue = Write,
    DataManage = Write,
    AdminAccess = Write,
    Admin = Write,
    withAccess = Write,
    ACCESS = Write,
    aisAllowed = Write,
    ViewEdit = Write,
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
    None = 0,
    /// <summary>
    /// Утилита генерации всяких данных для ИССО
    /// </summary>
    [Description("Утилита генерации всяких данных для ИССО")]
    DataGen = 3000,
    OrganizationManager = 3001,
    Smartroad = 3002,
    Integration = 3003,
    Standard = 3004,
    ReportViewerServer = 3005,
    aisApp_Updater = 3006,
    aisStandAlone = 3007,
    Extended = 3008,
    workShop = 3009,
    OTHER = 3010,
    [Description("АБДМ КДС")]
    Client = ABDM,
    [Description("Серверное приложение АБДМ")]
    Service = ServerABDM,
    [Description("Серверное приложение АБДМ")]
    server = ServerABDM,
    [Description("Мастер-сервер")]
    main = MasterServer,
    [Description("Web приложение")]
    WebClient = WebPortal,
    [Description("Web приложение")]
    appWebNTS = WebPortal,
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
    Focused = 2,
    eAll = All,
    full = All,
    Get = All,
    selected = Selected,
    fromSelection = Selected,
    ePossibleSelection = Selected,
    Feasible = Selected,
    PLANOBJ = Selected,
    focused = Focused,
    eFocused = Focused,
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
    Default = Small,
    DefaultButton = Small,
    Menu = Small,
    Popup = Small,
    Op = Small,
    Start = Small,
    remontPlan = Small,
    Main = Big,
    Child = Big,
    Open = Big,
    SmallButton = Big,
    SingleIsso = Big,
    issoToAdd = Big,
    subModuleRun = Big,
    eAddIssoList = Big,
    eIssoImport = Big,
    eOpenForm = Big,
    Add = Mode1Small,
    planToEval = Mode1Small,
    Set = Mode1Big,
    planEvaluation = Mode1Big,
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
