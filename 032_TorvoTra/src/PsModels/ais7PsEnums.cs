using System.ComponentModel;

namespace TorvoTra.PsModels
{
    public enum ais7NoYes
    {
        [Description("Нет")] No = 0,
        [Description("Да")] Yes = 1,
        yes = Yes,
        Да = Yes
    }

    /// <summary>
    /// Поперечное объединение балок (код C_POKPS из I_PS; без значения - unknown)
    /// </summary>
    public enum ais7CrossUnionType
    {
        [Description("Нет")] cuNone = 10,
        [Description("Диафрагмы")] cuDiaphragm = 20,
        [Description("Плита и диафрагмы")] cuPlateAndDiaphragm = 30,
        [Description("Поперечные балки")] cuCBeam = 40,
        [Description("Поперечные балки и связи")] cuCBeamAndLink = 50,
        [Description("Только по площади")] noneOnlyArea = 60,
        [Description("Только диафрагмы")] noneOnlyDiapframes = 70,
        [Description("Между обеими сторонами нет")] noneBetweenBothSides = 80,
        [Description("Без плиты и омоноличивания")] noPlateNoDecarcassForGb = 90,
        [Description("Не определено")] unknown = 100,
        [Description("Жесткое, бетонные шпонки")] rigidAndConcreteDowels = 110,
        [Description("Жесткое, стальные шпонки")] rigidAndSteelDowels = 120,
        [Description("Осевое усилие")] axialEffort = 130,
        [Description("Консольная")] Консольная = 140
    }

    /// <summary>
    /// Расчетная схема плиты: по отношению пролетов плиты вдоль и поперек
    /// </summary>
    public enum ais7GbPlateCalcType
    {
        [Description("Опертая по контуру")] Both,
        [Description("Балочная, вдоль")] Long,
        [Description("Балочная, поперек")] Cross,
        [Description("Половина типовой")] halfTypical,
        [Description("Ортотропная плита")] orthotropicPlate
    }
}
