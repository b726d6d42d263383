using System.ComponentModel;

namespace AisLog
{
    public enum aisLogItemType
    {
        [Description("Информационная запись")]
        Info,
        [Description("Предупреждение")]
        Warning,
        [Description("Ошибка")]
        Error,
        [Description("Успех")]
        Success,
        [Description("[нет данных]")]
        Unknown
    }

    public enum aisLogVerbosity
    {
        Minimal,
        Normal,
        Verbose,
    }
}
