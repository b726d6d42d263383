/*
 * Kinds of work on a structure, each with an explicit code, a Russian caption in Description and a
 * short label in aisRemCategory. Codes fall into three bands: repair, reconstruction, transfer and
 * dismantling from 20 to 60; design and survey work at 1000; and diagnostics and inspections from
 * 2010 to 2100 in steps of 10.
 */
using System.ComponentModel;

namespace AisIssoCore
{
    public enum aisRemType
    {
        /// <summary>
        /// Every member carries both attributes: the caption is the long name and the category is
        /// the abbreviation.
        /// </summary>
        [Description("ППР")]
        [aisRemCategory("ППР")]
        PPR = 20,
        [Description("Ремонт")]
        [aisRemCategory("Р")]
        Remont = 25,
        /// <summary>
        /// Codes are not contiguous (20, 25, 26, 30 and so on), so they must be kept as the
        /// declared numbers rather than as positions.
        /// </summary>
        [Description("Ремонт в составе участка дороги")]
        [aisRemCategory("РА")]
        RemontAd = 26,
        [Description("Капитальный ремонт")]
        [aisRemCategory("КР")]
        KRemont = 30,
        [Description("Капитальный ремонт в составе участка дороги")]
        [aisRemCategory("КРА")]
        KRemontAd = 31,
        [Description("Реконструкция")]
        [aisRemCategory("РЕК")]
        Reconstr = 40,
        [Description("Реконструкция ремонтонепригодных сооружений")]
        [aisRemCategory("Р.I")]
        ReconstrISSO = 41,
        [Description("Реконструкция в составе участка дороги")]
        [aisRemCategory("Р.II")]
        ReconstrAD = 45,
        [Description("Передача на баланс иным организациям")]
        [aisRemCategory("ПЕР")]
        MooveToOther = 50,
        [Description("Разборка")]
        [aisRemCategory("РАЗ")]
        Delete = 60,
        //======Проектно-изыскательские работы======
        [Description("Проектно-изыскательские работы")]
        [aisRemCategory("ПИР")]
        PIR = 1000,
        //======Диагностика======
        [Description("Периодическая диагностика эксплуатируемых сооружений")]
        [aisRemCategory("ДП")]
        CoW_type01 = 2010,
        /// <summary>
        /// The CoW_type suffixes run 01 to 10 while their codes run 2010 to 2100, so the code is
        /// 2000 plus ten times the suffix; for example, CoW_type07 is 2070.
        /// </summary>
        [Description("Первичная диагностика законченных строительством или реконструкцией сооружений")]
        [aisRemCategory("Д(I)")]
        CoW_type02 = 2020,
        [Description("Диагностика сооружений после проведения ремонта, капитального ремонта")]
        [aisRemCategory("Д(КР)")]
        CoW_type03 = 2030,
        [Description("Диагностика сооружений после проведения ППР")]
        [aisRemCategory("Д(ППР)")]
        CoW_type04 = 2040,
        //======Обследование======
        [Description("Периодическое обследование эксплуатируемых сооружений")]
        [aisRemCategory("ОП")]
        CoW_type05 = 2050,
        [Description("Первичное обследование законченных строительством или реконструкцией сооружений")]
        [aisRemCategory("О(I)")]
        CoW_type06 = 2060,
        [Description("Обследование сооружений после проведения ремонта, капитального ремонта")]
        [aisRemCategory("О(КР)")]
        CoW_type07 = 2070,
        [Description("Предпроектное обследование")]
        [aisRemCategory("О(ППР)")]
        CoW_type08 = 2080,
        [Description("Специальное внеплановое обследование")]
        [aisRemCategory("О")]
        CoW_type09 = 2090,
        [Description("Специализированный периодический осмотр")]
        [aisRemCategory("ОСМ")]
        CoW_type10 = 2100
    }
}
