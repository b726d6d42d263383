using System.ComponentModel;

namespace AisConfig
{
    /// <summary>
    /// Тип представления информации об ИССО в системе (передается в базу как aisDbSettings.IssoByMaterial)
    /// </summary>
    public enum IssoDescrType
    {
        [Description("Стандартный")]
        Standard = 0,
        [Description("С указанием материала")]
        ByMaterial = 1
    }

    /// <summary>
    /// Тип (набор колонок) списков ИССО
    /// </summary>
    public enum IssoListType
    {
        [Description("Стандартный")]
        Standard = 0,
        [Description("Полный")]
        full = 1,
        [Description("Произвольный")]
        UserDesigned = 2,
        [Description("Стандартный")] SIMPLELIST = Standard,
        [Description("Полный")] FORPLANSORG = full,
        // the lists' own names: the minimal list falls back from the full one; the full list (its plan works
        // give several rows per structure) is the one whose rows are joined, with a toggle in the list modules
        [Description("Стандартный")] min = Standard,
        [Description("Полный")] joined = full,
        [Description("Полный")] SubsystemInternal = full,
        [Description("Полный")] Лгт = full
    }

    /// <summary>
    /// Перечень работ модуля "Планирование программ", отображаемых в списках
    /// </summary>
    public enum PlanKamWorksInList
    {
        [Description("Не отображать")]
        None = 0,
        [Description("Все запланированные работы")]
        All = 1
    }

    /// <summary>
    /// Настройки пользователя для списков ИССО
    /// </summary>
    public interface IaisIssoListUserConfig
    {
        short[] DefTypesToShow { get; }
        IssoListType IssoListType { get; }
        PlanKamWorksInList PlanKamWorksInList { get; }
        string IssoListQuery { get; }
    }
}

namespace Ais7Utils
{
    /// <summary>
    /// Значения настроек по умолчанию
    /// </summary>
    public static class DefaultConfigValue
    {
        public static AisConfig.IssoListType ListType => AisConfig.IssoListType.Standard;
    }
}
