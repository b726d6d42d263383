using System.ComponentModel;

namespace AisModuleCore
{
  /// <summary>
  /// Результат выполнения метода инициализации модуля
  /// </summary>
  public enum aisModuleInitResult
  {
    /// <summary>
    /// Успех
    /// </summary>
    Success,
    ok = Success,
    /// <summary>
    /// Неудача
    /// </summary>
    Error,
    /// <summary>
    /// Не требуется
    /// </summary>
    NotNeeded,
    OK = Success,
    Ok = Success,
    success = Success,
    SUCCESS = Success,
    Normal = Success,
    aisOK = Success,
    S_OK = Success,
    IMR_OK = Success,
    Done = Success,
    aismiDone = Success,
    mirOk = Success,
    aisInitResult_OK = Success,
    eModuleInitSucces = Success,
    Loaded = Success,
    Initiated = Success,
    error = Error,
    InitError = Error,
    mirError = Error,
    objectDbError = Error,
    storeError = Error,
    aisInitFailure = Error,
    DoNotAddToCollection = NotNeeded,
    aisInitNotNeccessary = NotNeeded,
    CancelLoaded = NotNeeded,
    Impossible = NotNeeded,
    IncompatibleAppType = NotNeeded,
    InvalidAppType = NotNeeded,
    initConstructor = NotNeeded,
  }

  /// <summary>
  /// Ключи параметров аисд7 модулей
  /// </summary>
  public enum aisModuleParamKey
  {
    /// <summary>
    /// Идентификатор запущенного экземпляра модуля
    /// </summary>
    ModuleID,
    /// <summary>
    /// Выбранный шифр сооружения
    /// </summary>
    CIsso,
    /// <summary>
    /// Выбор отображения фотоизображений или схем расположения портов
    /// </summary>
    FotoOrSxema,
    /// <summary>
    /// Формат экспорта исследования
    /// </summary>
    Report,
    /// <summary>
    /// Родитель
    /// </summary>
    ModuleParent,
    /// <summary>
    /// Ремонт
    /// </summary>
    RemontPlan,
    /// <summary>
    /// Тихий режим
    /// </summary>
    Silent,
    /// <summary>
    /// Тип запроса при рК ИССО
    /// </summary>
    IssoRequestType,
    /// <summary>
    /// Тип протокола для рК ИССО
    /// </summary>
    PcExtended,
    /// <summary>
    /// Критерий списка ИССО при запуске
    /// </summary>
    IssoListStartOption,
    /// <summary>
    /// Приказ загружать стандартный рк из папки постоянных отчетов
    /// </summary>
    ForceStandardIssoView,
    PresetDate,
    showSingleIssoView,
    ePlanUseControlDate,
    keyIssoGAH_IssoList,
    Ais7FotoView = FotoOrSxema,
    ModuleType = FotoOrSxema,
    FotoType = FotoOrSxema,
    FotoDate = PresetDate,
    Isso = CIsso,
    ISSOCode = CIsso,
    aisIssoID = CIsso,
    issoId = CIsso,
    eIssoId = CIsso,
    RootModule = ModuleParent,
    SubModules = ModuleParent,
    IssoTypeOp = IssoRequestType,
    RequestOperation = IssoRequestType,
    CloseOnChange = IssoRequestType,
    issoListType = IssoListStartOption,
    startOption = IssoListStartOption,
    ListIsViewedMode = IssoListStartOption,
    remontPlan = RemontPlan,
    AddToPlanRemontNew = RemontPlan,
    eClientName = ModuleID,
    IssoShortView = showSingleIssoView,
  }


  /// <summary>
  /// Порядок запуска базового модуля
  /// </summary>
  public enum aisStartOrder
  {
    /// <summary>
    /// Критическая важность
    /// </summary>
    Critical = 5,
    /// <summary>
    /// Критическая важность I
    /// </summary>
    Critical_I = 10,
    /// <summary>
    /// Критическая важность II
    /// </summary>
    Critical_II = 15,
    /// <summary>
    /// Критическая важность III
    /// </summary>
    Critical_III = 20,
    /// <summary>
    /// Обычная важность, стартует первым в группе запуска
    /// </summary>
    First = 100,
    /// <summary>
    /// Приоритетный запуск
    /// </summary>
    Higher = 500,
    Higher_II = 501,
    /// <summary>
    /// Обычный запуск
    /// </summary>
    Normal = 1000,
    Simple = Normal,
    AfterBaseServers = Normal,
    /// <summary>
    /// Пониженная важность
    /// </summary>
    Lower = 2000,
    Lower_II = 5000,
    /// <summary>
    /// Модули, использующие класс aisClientModule
    /// </summary>
    ClientModule = 8000,
    /// <summary>
    /// Клиентские утилитные модули с ui
    /// </summary>
    ClientInterfaceModule = 10000,
    /// <summary>
    /// Обычная важность, стартует последним в группе запуска
    /// </summary>
    Last = 100000,
    aisStartOrder_ais7SenseLockKeyManager = Critical_I,
    MainServerModule = Critical_II,
    _LAST_ = Critical_II,
    Secuity = Critical_III,
    aissoThird = Higher,
    configuration = First,
    FORBASEMODULES = First,
    issostates = Higher,
    eAfterIssoList = Higher_II,
    PlannerStart = Normal,
    Other = Normal,
    databaseData = Normal,
    WORK_IN_OVERALLMODE = Normal,
    Custom = Normal,
    STO_SERVER = Normal,
    DataCacheLow = Lower,
    OptionalModule = Lower,
    SecondPlan = Lower,
    After = Lower,
    reportModule = Lower,
    Lowest = Lower_II,
    BEFORE_CLIENT = Lower_II,
    ClientStart_ClientButton = ClientModule,
    soRibbon = ClientInterfaceModule,
    LAST = Last,
    serverLast = Last,
    After_UI = Last,
  }

  /// <summary>
  /// Перечень известных модулей с именами их классов
  /// </summary>
  public enum aisModuleEnum
  {
    [Description("AisClientModuleIssoView.aisClientModuleIssoView")]
    IssoView = 0,
    [Description("Ais7ClientModuleIssoList.ais7ClientModuleTable")]
    [Caption("Рабочий список")]
    IssoTable = 1,
    [Description("Ais7ClientModuleIssoList.ais7ClientModuleIssoList")]
    [Caption("Список ИССО")]
    IssoList = 2,
    [Description("Ais7ClientModuleFoto.ais7ClientModuleFoto")]
    Foto = 3,
    [Description("Ais7Admin.WCF.ais7AdminClient")]
    AdminClient = 4,
    [Description("Ais7Admin.ais7ClientModuleGetVersion")]
    GetVersion = 5,
    [Description("Ais7Admin.ClientModules.ais7Admin")]
    Admin = 6,
    [Description("Ais7Sequrity.ais7ConnectedUsersData")]
    ConnectedUsersData = 7,
    [Description("Ais7Statistics.ais7Sniffer")]
    Sniffer = 8,
    [Description("Ais7ClientModuleGbPsCalculate.ais7ClientModuleGbPsCalculate")]
    GbPsCalculate = 9,
    [Description("Ais7ClientModuleVideo.ais7ClientModuleVideo")]
    Video = 10,
    [Description("Ais7ClientModuleIndor.ais7ClientModuleIndor")]
    Indor = 11,
    [Description("Ais7ClientModuleCheckDataProxy.ais7ClientModuleCheckDataProxy")]
    CheckDataProxy = 12,
    [Description("Ais7ClientModuleIssoEditLock.ais7ClientModuleIssoEditLockSYS")]
    EditLockSYS = 13,
    [Description("Ais7ClientModuleIssoEditLock.ais7ClientModuleIssoEditLock")]
    EditLock = 14,
    [Description("Ais7ClientModulePlaning.ais7ClientModulePlaning")]
    Planning = 15,
    [Description("Ais7ClientModulePassCondition.ais7ClientModulePassCondition")]
    PassCondition = 16,
    [Description("Ais7ClientModuleImportExport.ais7ClientModuleImportExport")]
    ImportExport = 17,
    [Description("AisClientModuleIssoView.SubModules.ais7ClientModuleChangesRequest")]
    ChangesRequest = 18,
    [Description("Ais7ClientModuleCatalogEdit.ais7ClientModuleCatalogEdit")]
    CatalogEdit = 19,
    [Description("AisIssoManagementUI.IssoDocs.aisClientModuleDocManager")]
    DocManager = 20,
    [Description("Ais7ClientModuleQuery.ais7ClientModuleQuery")]
    Query = 21,
    [Description("Ais7ClientModuleQuery.aisHiddenModuleQuery")]
    HiddenQuery = 22,
    [Description("AisClientModuleReportCore.ais7ClientModuleReport")]
    ClientReport = 23,
    [Description("Ais7Database.aisDatabase462")]
    Database = 24,
    [Description("Ais7IssoManagement.IssoContracts.ais7IssoContractsClientModule")]
    IssoContracts = 25,
    [Description("Ais7PortalIntegration.ais7PortalIntegrationClient")]
    PortalIntegration = 26,
    [Description("AisDatabaseCore.WCF.aisDatabaseClient")]
    DatabaseClient = 27,
    [Description("AisClientModuleDocuments.aisClientModuleDocuments")]
    IssoDocs = 28,
    [Description("AisClientModuleGeoInternal.aisClientModuleGeoInternal")]
    GeoIntrenal = 29,
    [Description("AisConfig.IaisConfig")]
    Config = 30,
    [Description("Ais7UserConfig.ais7UserSettingsModule")]
    UserSettings = 31,
    [Description("DGTable.dgTable")]
    DGtable = 32,
    [Description("DGCheckIssoList.dgCheckIssoList")]
    DGcheckIssoList = 33,
    [Description("DGCalcClasses.dgCalcClasses")]
    DGCalcClasses = 34,
    [Description("DGExNotes.dgExNotes")]
    DGExNotes = 35,
    [Description("DGCalcStrength.dgCalcStrength")]
    DGCalcStrength = 36,
    [Description("DGGenerateCP.dgGenerateCP")]
    DGGenerateCP = 37,
    [Description("AisClientModuleNotes.aisClientModuleNotes")]
    IssoNotes = 38,
    [Description("Ais7ClientModuleFoto.ais7ClientModuleFoto")]
    Sxema = 39,
    [Description("Ais7ClientModuleFoto.ais7ClientModuleFoto")]
    IssoSpecs = 40,
    [Description("Ais7ClientModuleFoto.ais7ClientModuleFoto")]
    IssoProtocol = 41,
    [Description("Ais7PortalIntegration.aisPortalIntegrationAtClient")]
    UserRightsModule = 42,
    [Description("Ais7Admin.ServerModules.ais7AdminServer")]
    aisKeyServer = 43,
    [Description("Ais7Price.aisResourcePrice")]
    ais7Price = 44,
    [Description("AisClientModules.aisSenseLockClient")]
    EmpOtOs = 45,
    BruStatisticPlanPeriod = 46,
    ClientFirmIssueList = 47,
    ClientISSOPreview = 48,
    ClientISSOTemporaryFoto = 49,
    ClientIssoNewDefect = 50,
    ClientModuleCriticalDefect = 51,
    ClientModuleFotoGIFGallery = 52,
    ClientModuleFotoPDF = 53,
    ClientModuleIssoBackup = 54,
    ClientModuleIssoCatallog = 55,
    ClientModuleIssoListCollective = 56,
    ClientModuleOperativeTask = 57,
    ClientModuleRoadCondition = 58,
    ClientModuleSensors = 59,
    Doc2Ais = 60,
    DynamicTips = 61,
    ISSOShowOnMap = 62,
    mtClientIssoGAH = 63,
    [Description("Ais7Admin.ClientModules.ais7Admin")]
    Administration = Admin,
    [Description("Ais7Admin.WCF.ais7AdminClient")]
    AisBDPlan = AdminClient,
    [Description("Ais7Admin.WCF.ais7AdminClient")]
    Protection = AdminClient,
    [Description("Ais7Admin.WCF.ais7AdminClient")]
    aisKeyClient = AdminClient,
    [Description("Ais7Statistics.ais7Sniffer")]
    AUTHORIZATIONSTATISTIC = Sniffer,
    [Description("Ais7ClientModuleFoto.ais7ClientModuleFoto")]
    ClientModuleFoto = Foto,
    [Description("Ais7ClientModuleFoto.ais7ClientModuleFoto")]
    ClientISSOPhotos = Foto,
    [Description("Ais7ClientModuleFoto.ais7ClientModuleFoto")]
    ClientModulePhotoAlbum = Foto,
    [Description("Ais7ClientModuleFoto.ais7ClientModuleFoto")]
    eFoto = Foto,
    [Description("Ais7ClientModuleFoto.ais7ClientModuleFoto")]
    eSxema = Sxema,
    [Description("AisClientModuleIssoView.SubModules.ais7ClientModuleChangesRequest")]
    ClientModuleCommonIssoCard = ChangesRequest,
    [Description("AisClientModuleIssoView.SubModules.ais7ClientModuleChangesRequest")]
    ClientModuleRequestForChangesIsso = ChangesRequest,
    [Description("AisClientModuleIssoView.SubModules.ais7ClientModuleChangesRequest")]
    ClientModuleIssoRequestNew = ChangesRequest,
    [Description("AisClientModuleIssoView.aisClientModuleIssoView")]
    ClientModuleIssoView = IssoView,
    [Description("Ais7UserConfig.ais7UserSettingsModule")]
    Isso = UserSettings,
    [Description("Ais7ClientModulePlaning.ais7ClientModulePlaning")]
    ClientModuleRemontPlan = Planning,
    [Description("Ais7ClientModulePlaning.ais7ClientModulePlaning")]
    ePlan = Planning,
    [Description("Ais7ClientModulePlaning.ais7ClientModulePlaning")]
    planing = Planning,
    [Description("Ais7Sequrity.ais7ConnectedUsersData")]
    Connect = ConnectedUsersData,
    [Description("Ais7Sequrity.ais7ConnectedUsersData")]
    startConnector = ConnectedUsersData,
    [Description("Ais7Sequrity.ais7ConnectedUsersData")]
    WCFHost = ConnectedUsersData,
    [Description("Ais7IssoManagement.IssoContracts.ais7IssoContractsClientModule")]
    Contracts = IssoContracts,
    [Description("AisIssoManagementUI.IssoDocs.aisClientModuleDocManager")]
    Documents = DocManager,
    [Description("AisIssoManagementUI.IssoDocs.aisClientModuleDocManager")]
    Word = DocManager,
    [Description("AisIssoManagementUI.IssoDocs.aisClientModuleDocManager")]
    ModDocMgr = DocManager,
    [Description("AisIssoManagementUI.IssoDocs.aisClientModuleDocManager")]
    ModDesktop = DocManager,
    [Description("Ais7ClientModuleQuery.aisHiddenModuleQuery")]
    QueryModule = HiddenQuery,
    [Description("Ais7ClientModuleQuery.aisHiddenModuleQuery")]
    UserSelectQuery = HiddenQuery,
    [Description("Ais7ClientModuleIssoList.ais7ClientModuleTable")]
    Registry = IssoTable,
    [Description("Ais7ClientModuleIssoList.ais7ClientModuleTable")]
    commonIssoList = IssoTable,
    [Description("Ais7ClientModuleIssoList.ais7ClientModuleTable")]
    eTable = IssoTable,
    [Description("Ais7ClientModuleIssoList.ais7ClientModuleIssoList")]
    eList = IssoList,
    [Description("AisClientModuleNotes.aisClientModuleNotes")]
    eNotes = IssoNotes,
    [Description("AisClientModuleDocuments.aisClientModuleDocuments")]
    eDocument = IssoDocs,
    [Description("Ais7Database.aisDatabase462")]
    aisExtDataService = Database,
    [Description("AisDatabaseCore.WCF.aisDatabaseClient")]
    aisLoginForm = DatabaseClient,
  }

  /// <summary>
  /// Представляет модуль АИС7
  /// </summary>
  public interface IaisModule
  {
    /// <summary>
    /// Инициализация модуля
    /// </summary>
    aisModuleInitResult Init();
    /// <summary>
    /// Обновление параметров модуля
    /// </summary>
    void UpdateParams(aisModuleParams mParams);
    /// <summary>
    /// Запуск модуля с параметрами
    /// </summary>
    bool Start(aisModuleParams mParams);
    /// <summary>
    /// Прекратить работу модуля
    /// </summary>
    void Terminate();
    /// <summary>
    /// Отправить сообщение
    /// </summary>
    void SendMessage(int MessageId, object MessageData);
    /// <summary>
    /// Проверка на равенство с вводимым объектом
    /// </summary>
    bool Equals(object obj);
    /// <summary>
    /// Проверка на равенство с вводимыми параметрами
    /// </summary>
    bool Equals(aisModuleParams mParams);
    /// <summary>
    /// Хранить в коллекции
    /// </summary>
    bool StoreItInCollection();
    /// <summary>
    /// Указать порядок запуска
    /// </summary>
    aisStartOrder StartOrder();
  }
}
