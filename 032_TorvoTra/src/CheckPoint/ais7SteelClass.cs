using System.ComponentModel;

namespace TorvoTra.CheckPoint
{
    /// <summary>
    /// Класс прочности стали (по расчетному сопротивлению Ry)
    /// </summary>
    public enum ais7SteelClass
    {
        [Description("С235")] C235,
        [Description("С235-С345")] C235_345,
        [Description("С390")] C390
    }
}
