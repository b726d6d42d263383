/*
 * Enumerations for the price engine, each member labelled with display text through a Description
 * attribute: resource price kinds, cycle categories, cost-formula terms and resource types.
 */
using System.ComponentModel;

namespace Ais7Price
{
    public enum ais7ResourcePriceType
    { 
        [Description("Стоимость")]
        price1 = 0,
        [Description("з/п машинистов (только для механизмов)")]
        price2  = 1,
    }

    /// <summary>
    /// Values are distinct powers of two, so categories can be combined and tested bitwise; None is
    /// 1, not 0.
    /// </summary>
    public enum aisCycleCategory
    {
        [Description("Пустой признак")]
        [UseAsStandAlone]
        None = 1,
        [Description("В нас. пункте")]
        [UseAsStandAlone]
        CityInside = 1 << 1,
        [Description("За пределами нас. пункта")]
        [UseAsStandAlone]
        CityOutside = 1 << 2,
        [Description("На дорогах регионального значения")]
        RegionalRoad = 1 << 3,
        [Description("На дорогах муниципального значения")]
        LocalRoad = 1 << 4,
    }

    /// <summary>
    /// Codes are explicit and not in declaration order, with no member for 5 and kSl at 1000;
    /// changing a number changes what that member converts to and from as an int.
    /// </summary>
    public enum ais7PriceFormulaValue
    {
        [Description("Заработная плата рабочих")]
        ZpRab = 1,

        [Description("Заработная плата машинистов")]
        ZpMash = 2,

        [Description("Стоимость метариалов")]
        StMat = 3,

        [Description("Стоимость использования механизмов")]
        StMex = 4,
        p1 = ZpRab, p2 = ZpMash, p3 = StMat, p4 = StMex,
        Gant_Ptr = ZpRab, Ipod_Isp = ZpMash, Mass_Eqip = StMat, Mass_Instrum = StMex,

        [Description("Транспортные расходы")]
        TrRasx = 9, Rab_Sist_A = TrRasx,

        [Description("Накладные расходы")]
        Nakl = 6, Mass_Invent = Nakl,

        [Description("Прибыль")]
        Prib = 7, Mass_Matr = Prib,

        [Description("НДС")]
        NDS = 8, Pass_Part = NDS,

        [Description("Коэффициент сложности работ")]
        kSl = 1000,

        [Description("Итого стоимость (без транспортных расходов и НДС)")]
        summ = 10, Rab_Sist_B = summ,
    }

    public enum aisResourceType : int
    {
        [Description("Рабочие")]
        Worker = 0,
        [Description("Механизмы")]
        Machinery = 1,
        [Description("Материалы")]
        Material = 2,
        [Description("Транспорт")]
        Transport = 3
    }
}
