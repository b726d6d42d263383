using System.ComponentModel;

// Перечисления, значения которых - коды справочников БД (S_*). Члены - те, что используют вызывающие.
// Значения взяты из кодов в SQL там, где код их показывает (C_TYPOG 10/15/20/30/35/40/130, W_PROEZD 10/20/30,
// C_NAPRAV 10, C_KAT 10/11/12, C_OTC_EXP 6, KT_nnn = nnn); остальные условные.
namespace AisIssoEnum
{
  public enum ais7EnumKat
  {
    Undefined = 0,
    [Description("IА")] IA = 10,
    [Description("IБ")] IB = 11,
    [Description("IВ")] IB2 = 12,
    Ia = IA,
    Iб = IB,
    [Description("I")] I = 15,
    [Description("II")] II = 20,
    [Description("III")] III = 30,
    [Description("IVа")] IVа = 41,
    [Description("IVб")] IVб = 42,
    [Description("IVв")] IVв = 43,
    [Description("V")] V = 50,
    [Description("VI")] VI = 60,
    [Description("VII")] VII = 70,
    [Description("VIII")] VIII = 80,
    [Description("IX")] IX = 90,
    [Description("X")] X = 100,
    [Description("XI")] XI = 110,
    [Description("Т")] T = 120,
    [Description("Местная")] Local = 130,
    Local_128_1 = 131,
    Local_128_2 = 132,
    ПересСТроге = 140,
    ПерСПостНаправ = 150,
    СъездСРамп = 160,
    СъездБезРамп = 170
  }

  public enum ais7EnumGrdu
  {
    Undefined = 0,
    [Description("ГДУ-10")] ГДУ10 = 10,
    [Description("ГДУ-20")] ГДУ20 = 20,
    [Description("ГДУ-30")] ГДУ30 = 30,
    [Description("ГДУ-50")] ГДУ50 = 50,
    [Description("ГДУ-60")] ГДУ60 = 60,
    [Description("ГДУ-500")] ГДУ500 = 500
  }

  /// <summary>Направление движения (S_NAPRAV); 10 - двустороннее, коды проездов меньше 40</summary>
  public enum ais7EnumS_NAPRAV
  {
    Двустороннее = 10,
    Одностороннее = 20,
    растУгол = 30
  }

  /// <summary>Направление движения для расчета (значения C_NAPRAV)</summary>
  public enum ais7DriveDirection
  {
    None = -2,
    Undefined = -1,
    ANY = 0,
    All = 10,
    Forward = 20
  }

  /// <summary>Проезды (S_WHE, W_PROEZD): 10 - единственный, 20 - левый, 30 - правый</summary>
  public enum ais7EnumS_WHE
  {
    [Description("Единственный")] w_proezd_Enum_Einziges = 10,
    [Description("Левый")] w_proezd_Enum_Links = 20,
    [Description("Правый")] w_proezd_Enum_Rechts = 30,
    SINGLE_WAY = w_proezd_Enum_Einziges,
    TWO_WAY = 40,
    [Description("Только измерения")] _measureOnly = 50,
    [Description("По акту измерений")] _byActMeasure = 60
  }

  public enum ais7EnumW_PROEZD
  {
    _fullProezd = 10,
    _measureOnly = ais7EnumS_WHE._measureOnly,
    notProcessed = 70
  }

  /// <summary>Ограждения на проезде (S_WHE_OB)</summary>
  public enum ais7EnumWheOb
  {
    Undefined = 0,
    СБО1яЖБ = 10,
    СБО1яАрма = 20,
    РО1яМе = 30,
    DOUBLE_WIDE_WHEEL = 40,
    WITHOUT_WHEEL = 50,
    _byActMeasure = 60
  }

  /// <summary>Тип ограждения (S_TYPOG): код - число в имени</summary>
  public enum ais7EnumS_TYPOG
  {
    Undefined = 0,
    Б10 = 10,
    s_typog_prozd = Б10,
    П10 = 11,
    _15ОП = 15,
    _20ОП = 20,
    _30ОП = 30,
    _35ОП = 35,
    _40ОП = 40,
    _50ОП = 50,
    _60ОП = 60,
    _120ВР = 120,
    _130ВР = 130,
    BERM = 200,
    BRICK = 210,
    OBlv = 220,
    OG6 = 230
  }

  /// <summary>Тип перил (C_TIPPERIL)</summary>
  public enum ais7EnumS_FENCE
  {
    WITHOUT_THING = 80
  }

  public enum ais7EnumS_TIPOGR
  {
    OB = 10
  }

  public enum ais7EnumTipNo
  {
    Ob = 10
  }

  public enum ais7EnumS_TYPIZOL
  {
    ASPHALT = 10
  }

  public enum ais7EnumS_TYPOD
  {
    PAVE = 10
  }

  public enum ais7EnumS_TYPCROSS
  {
    Road = 10
  }

  public enum ais7EnumS_WHE_CLASS
  {
    Undefined = 0
  }

  public enum ais7EnumS_WHE_SPEED
  {
    High = 10
  }

  /// <summary>Конструкции со своими полями в разделе "Материалы и изделия" (I_MATIZD): коды групп S_GR_CONSTR, где конструкция
  /// записана своей таблицей (мостовое полотно I_MP_PROEZD, тротуары I_MP_TROT, мостовое полотно пролетов I_MP); ствола опоры и
  /// деформационного шва в схеме нет, их коды условные</summary>
  public enum aisConstructCode
  {
    proezd = 73,
    trotyar = 79,
    archizol = 921,
    stvol = 3201,
    sh = 3202
  }

  /// <summary>Сторона проезда (W_PROEZD, W_TROT, значения S_WHE для материалов): 20 - левая</summary>
  public enum aisWheel
  {
    Vt20 = ais7EnumS_WHE.w_proezd_Enum_Links
  }

  /// <summary>Тип препятствия (S_TYPPREP): у водотока - уровни высоких вод (первая подчиненная таблица раздела "Препятствия")</summary>
  public enum aisIssoPrepType
  {
    [Description("Водоток")] Ved = 10
  }

  /// <summary>Оценка технического состояния (S_OTC_EXP); 6 - оценки нет (issootc(...) иначе 6)</summary>
  public enum ais7EnumS_OTC_EXP
  {
    notfilled = 2,
    S_ViibAnniya = 3,
    BeforeEmergency = 4,
    Emergency = 5,
    NotRated = 6,
    bs = S_ViibAnniya,
    bes = BeforeEmergency,
    awful = Emergency,
    none = NotRated,
    A_ViibAnniya = 21,
    A_PredavariiyniyStan = 22,
    A_Nezadovilnii = 23,
    A_SkasovaniPoRi = 24,
    A_PerevedeniVInshiyOb = 25,
    A_Skasovanii = 26
  }

  /// <summary>Нормы расчета (S_RNNM)</summary>
  public enum ais7EnumSRnnm
  {
    ssNone = 0,
    AM = 1, AP_1 = 2, AP_2 = 3, BBG = 4, BIG_1 = 5, BIG_2 = 6, BP = 7, CH = 8, EXP = 9, FPR = 10,
    GRU = 11, KRP = 12, KRPZ = 13, MET = 14, MUBG_1 = 15, NP = 16, PE_M_OP = 17, RB_1 = 18, RB_2 = 19,
    SID = 20, SPI = 21, SPS = 22, V1 = 23, V2 = 24, V3 = 25, V4 = 26, ZH_1 = 27,
    AC_5 = 28, BelSNiP1_95 = 29, Eurocode1_450 = 30, EurocodeB_450 = 31, EurocodeDIN1_300 = 32,
    EurocodeDIN1_450 = 33, EurocodeDIN1_600 = 34, EurocodeDIN1_750 = 35, EurocodeDIN2_400 = 36,
    EurocodeDIN3_400 = 37, EurocodeDIN3_750 = 38, GermanDB = 39, KazNiP_33_04 = 40, SNIP_52_91 = 41,
    SSK_60 = 42, TsNTU_TR = 43, USSR_56 = 44, USSR_86 = 45, VNTP20_81 = 46, VNTP301_93 = 47,
    VNTP3_57 = 48, VNTPSRP = 49, ProectRnnm = 50
  }

  /// <summary>Тип несущей конструкции (S_TYPNK); 10, 20 - "не конструкция", "не в конструкции"</summary>
  public enum ais7EnumS_TYPNK
  {
    Undefined = 0,
    KT_10 = 10,
    KT_20 = 20,
    KT_30 = 30,
    C12 = 40,
    C14 = 50,
    S3 = 60,
    ssOp = 70,
    Крыло = 80,
    Подферменная_площадка = 90,
    NKGenerator = 1000
  }

  /// <summary>Тип пролетного строения (S_TYPPS)</summary>
  public enum ais7EnumS_TYPPS
  {
    Без_балок = 10,
    Балки_с_переменной_высотой_сечения = 20,
    Балки_с_переменной_высотой_сечения_по_длине = 30,
    Балки_с_переменным_шагом = 40,
    Двухконсольные = 50
  }

  public enum ais7EnumS_KLINASSEL
  {
    KT_10 = 10, KT_20 = 20, KT_30 = 30, KT_40 = 40, KT_50 = 50, KT_80 = 80, KT_90 = 90,
    KT_100 = 100, KT_110 = 110, KT_120 = 120, KT_140 = 140, KT_150 = 150
  }

  public enum ais7EnumS_KLPROF
  {
    KT_H020 = 20, KT_H030 = 30, KT_H040 = 40, KT_H050 = 50, KT_H130 = 130, KT_H180 = 180, KT_H190 = 190,
    KT_H200 = 200, KT_H220 = 220, KT_H270 = 270
  }

  public enum ais7EnumS_KLMAT
  {
    KT_020 = 20, KT_030 = 30, KT_060 = 60, KT_070 = 70, KT_140 = 140, KT_150 = 150, KT_160 = 160,
    KT_170 = 170, KT_190 = 190, KT_220 = 220, KT_270 = 270
  }

  public enum ais7EnumS_KLTOP
  {
    KT_050 = 50
  }

  public enum ais7EnumS_KLCONSTOP
  {
    KT_080 = 80, KT_10 = 10, KT_100 = 100, KT_110 = 110
  }

  public enum ais7EnumC_TYPISSO
  {
    Cuv_Cooling_cooling_container = 10,
    Ndv_Накопительный_пруд = 20
  }

  public enum ais7EnumGrStruct
  {
    MetalTube = 10
  }

  public enum ais7EnumDefParam
  {
    DefObAbsenceIsc = 10
  }

  public enum ais7EnumDefectPeril
  {
    PodDop = 10
  }

  /// <summary>Дефекты (S_DEFECT): коды приводятся из БД</summary>
  public enum ais7EnumDefect
  {
  }

  /// <summary>Группы конструкций (S_GR_CONSTR): коды приводятся из БД</summary>
  public enum ais7EnumGrConstr
  {
  }

  /// <summary>Виды ремонта (S_REM): коды приводятся из БД</summary>
  public enum ais7EnumRem
  {
  }

  /// <summary>Ремонтные работы (S_REM)</summary>
  public static class aisRem
  {
    /// <summary>Работа без объёма: у неё в S_REM нет единицы объёма</summary>
    public static bool IsSpecial(int cRem)
    {
      var db = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
      var rows = db?.GetTable("S_REM")?.Select("c_rem = " + cRem);
      return rows != null && rows.Length > 0 && rows[0]["ind_unit"] is System.DBNull;
    }

    public static bool IsSpecial(ais7EnumRem rem) => IsSpecial((int)rem);
  }
}
