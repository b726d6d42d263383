/*
 * Перечисления расчета пропускной способности: типы проверочных точек, виды проверок, нормы,
 * нагрузки, ограничения проезда и виды поверхностей влияния.
 */
using System.ComponentModel;

namespace TorvoTra
{
    /// <summary>
    /// Подтип проверочной точки (номер типа в базе).
    /// </summary>
    public enum CpSubType : short
    {
        stNone = 0,
        st10 = 10, st12 = 12, st14 = 14, st20 = 20, st22 = 22, st24 = 24, st30 = 30, st32 = 32,
        st50 = 50, st60 = 60, st70 = 70, st80 = 80, st90 = 90, st100 = 100,
        st510 = 510, st520 = 520, st530 = 530, st540 = 540, st553 = 553, st556 = 556, st558 = 558, st560 = 560,
        st610 = 610, st630 = 630, st632 = 632,
        st710 = 710, st720 = 720, st730 = 730, st740 = 740, st760 = 760, st770 = 770, st790 = 790,
        Snip_I_Otvorot_Sqr = 791, Snip_II_Otvorot_Sqr = 792, Snip_III_Otvorot_Sqr = 793, Snip_IV_Otvorot_Sqr = 794,
        BendMoment = st10,
        OrthoPlate = st510, OrthoPlateM = st510, OrthoPlateMR = st520, OrthoPlateMg = st530, OrthoPlateQ = st540,
        OrthoPlateLTryb = st553, OrthoPlateMS = st556, OrthoPlateSigma = st558, OrthoPlateMsv = st560,
    }

    /// <summary>
    /// Вид проверки в проверочной точке.
    /// </summary>
    public enum ais7EnumCpTypePs
    {
        [Description("Изгибающий момент")] BeamM = 1,
        [Description("Поперечная сила")] BeamQ = 2,
        [Description("Нормальные напряжения")] NormalStress = 3,
        [Description("Касательные напряжения")] ShearStress = 4,
        [Description("Продольная сила")] LongitudinalForce = 5,
        [Description("Опорная реакция")] SupportReaction = 6,
        [Description("Расстояние между опорными частями")] AvRangeDistance = 7,
        [Description("Угол поворота опорных частей")] AvRangeAngle = 8,
        [Description("Изгибающий момент в плите")] PlateM = 9,
        [Description("Поперечная сила в плите")] PlateQ = 10,
        [Description("Момент Mx в плите")] GbPlateMomentX = 11,
        [Description("Момент Mz в плите")] GbPlateMomentZ = 12,
        [Description("Поперечная сила Qx в плите")] GbPlateForceQx = 13,
        [Description("Поперечная сила Qz в плите")] GbPlateForceQz = 14,
        [Description("Точка ортотропной плиты")] OrthoPlatePoint = 15,
        [Description("Точка стальной ортотропной плиты")] SteelOrthoPlatePoint = 16,
        [Description("Сечение по схеме")] SectionBySxema = 17,
        [Description("Положение консоли")] ConsLocation = 18,
        [Description("Изгибающий момент")] BM = 19,
        [Description("Поперечная сила")] Q = 20,
        [Description("Сила Pz")] ForcePz = 21,
        [Description("Поперечная сила")] ForceQ = 22,
        [Description("Момент A")] MomentA = 23,
        [Description("Момент B")] MomentB = 24,
        [Description("Изгибающий момент в пролетном строении")] cpPsM = 25,
        [Description("Поперечная сила в пролетном строении")] cpPsQ = 26,
    }

    /// <summary>
    /// Нормы проектирования, по которым считается пропускная способность (хранятся как short; по умолчанию карточка
    /// считает по номеру 7 - СП 35.13330).
    /// </summary>
    public enum ais7PcSnip : short
    {
        [Description("ТУ 1938 г.")] sn38 = 0,
        [Description("ТУ 1943 г.")] sn43 = 1,
        [Description("ТУ 1948 г.")] sn48 = 2,
        [Description("ТУ 1953 г.")] sn53 = 3,
        [Description("СН 200-62")] sn62 = 4,
        [Description("СНиП 2.05.03-84*")] sn84 = 5,
        [Description("ОДМ 2016")] odm16 = 6,
        [Description("СП 35.13330")] sp35 = 7,
        [Description("ГОСТ 2014")] gost2014 = 8,
    }

    /// <summary>
    /// Расчетные нагрузки (код нагрузки в справочнике).
    /// </summary>
    public enum ais7PcNItemId
    {
        [Description("А11")] A11 = 1,
        [Description("А14")] A14 = 2,
        [Description("Н11")] N11 = 3,
        [Description("Н14")] N14 = 4,
        [Description("Н-13")] N_13 = 5,
        [Description("Н-30")] N_30 = 6,
        [Description("НК-80")] EN3 = 7,
        [Description("АБ-51")] AB51 = 8,
        [Description("АБ-74")] AB74 = 9,
        [Description("АБ-151")] AB151 = 10,
    }

    /// <summary>
    /// Ограничение проезда: результат проверки пропуска нагрузки.
    /// </summary>
    public enum ais7PassTypeEnum
    {
        [Description("Не рассчитано")] Unknown = 0,
        [Description("Без ограничений")] NoLimit = 1,
        [Description("Без пешеходов")] WoPedestian = 2,
        [Description("Со скоростью до 10 км/ч")] Speed10 = 3,
        [Description("Одиночно")] SingleOnly = 4,
        [Description("Одиночно по оси")] SingleOnlyAndPlace = 5,
        [Description("Проезд запрещен")] Denied = 6,
        [Description("В одну полосу")] OneWay = 7,
        [Description("В две полосы")] TwoWay = 8,
        [Description("В одну полосу полным весом")] OneWayFullWght = 9,
        [Description("В две полосы полным весом")] TwoWayFullWght = 10,
        [Description("Колесная нагрузка НК")] HK = 11,
        [Description("Гусеничная нагрузка")] F = 12,
    }
}

namespace TorvoTra.SfData
{
    /// <summary>
    /// Назначение поверхности (линии) влияния в проверочной точке.
    /// </summary>
    public enum ais7SfUse
    {
        [Description("Поверхность")] Single = 0,
        [Description("Момент")] Moment = 1,
        [Description("Усилие")] Strength = 2,
        [Description("Линия влияния")] InfluenceLine = 3,
        [Description("σx сжатие")] Sxc = 4,
        [Description("σx растяжение")] Sxp = 5,
        [Description("σy сжатие")] Syc = 6,
        [Description("σy растяжение")] Syp = 7,
        [Description("τxy сжатие")] Txyc = 8,
        [Description("τxy растяжение")] Txyp = 9,
        [Description("Дополнительная 1")] Additional1 = 10,
        [Description("Дополнительная 2")] Additional2 = 11,
        [Description("Дополнительная 4")] Additional4 = 12,
        [Description("Из ФП 1")] FromFP1 = 13,
        [Description("Коэффициент WFL")] WFL_K = 14,
        [Description("Сечение")] crossSection = 15,
        [Description("Линия усилий")] forceLine = 16,
    }
}

namespace TorvoTra.CheckPoint.OporaCrossSection
{
    /// <summary>
    /// Материал сечения опоры.
    /// </summary>
    public enum ais7CSType { Beton, GBeton, Both }

    /// <summary>
    /// Вид сечения опоры; класс сечения - в атрибуте TypeConverter.
    /// </summary>
    public enum ais7CSSubType
    {
        None = 0,
        [TypeConverter(typeof(ais7OporaCS_typeSolidRect_A))] SolidRect_A = 1,
        [TypeConverter(typeof(ais7OporaCS_typeSolidRect_B))] SolidRect_B = 2,
        [TypeConverter(typeof(ais7OporaCS_typeRect))] Rect = 3,
        [TypeConverter(typeof(ais7OporaCS_typeCircle))] Circle = 4,
        [TypeConverter(typeof(ais7OporaCS_typeCircle2))] Circle2 = 5,
        [TypeConverter(typeof(ais7OporaCS_typeI))] I = 6,
        [TypeConverter(typeof(ais7OporaCS_typeI_2))] I_2 = 7,
        [TypeConverter(typeof(ais7OporaCS_typeT))] T = 8,
        [TypeConverter(typeof(ais7OporaCS_typeSM_A))] SM_A = 9,
        [TypeConverter(typeof(ais7OporaCS_typeSM_B))] SM_B = 10,
    }

    static class ais7CSSubTypeExtension
    {
        /// <summary>
        /// Класс сечения для вида (null - нет).
        /// </summary>
        public static System.Type GetTypeConverter(this ais7CSSubType value)
        {
            var fi = typeof(ais7CSSubType).GetField(value.ToString());
            var a = fi == null ? null : (TypeConverterAttribute)System.Attribute.GetCustomAttribute(fi, typeof(TypeConverterAttribute));
            return a == null ? null : System.Type.GetType(a.ConverterTypeName);
        }
    }
}
