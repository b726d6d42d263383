/*
 * Lists the sections a plate calculation can be run for. Each value carries a display Description,
 * and the values step by ten from 10.
 */
using System;
using System.ComponentModel;
using AisDatabaseCore;

namespace TorvoTra.CheckPoint
{
    /// <summary>
    /// Выбора сечения для расчёта
    /// </summary>
    public enum ais7PlateCalcType
    {
        [Description("Не выбрано")]
        Undefined = 0,
        [Description("Корневое сечение консольного свеса")]
        Console = 10,
        [Description("Между главными балками, сечение 1-1")]
        Beam05 = 20,
        [Description("Между главными балками, сечение 2-2")]
        Beam00 = 30,
        Ck = Console
    }
}
