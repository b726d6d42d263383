namespace TorvoTra.CheckPoint
{
    /// <summary>
    /// Тип плиты промежуточной опоры
    /// </summary>
    public enum PlateType
    {
        /// <summary>
        /// Совмещена с растянутым поясом
        /// </summary>
        JoinToTenstionBelt = 0,
        /// <summary>
        /// Промежуточная
        /// </summary>
        Middle = 1
    }

    /// <summary>
    /// Тип узла сопряжения продольных ребер с поперечными
    /// </summary>
    public enum RibJoinType
    {
        /// <summary>
        /// Сварной
        /// </summary>
        [System.ComponentModel.Description("Сварные")]
        Weld = 0,
        /// <summary>
        /// Болтовой(заклёпочный)
        /// </summary>
        [System.ComponentModel.Description("Болтовые (заклепочные)")]
        Bolt = 1
    }
}
