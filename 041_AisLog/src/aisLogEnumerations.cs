/*
 * Defines the log entry kinds and the verbosity levels. Most names are aliases that share a value
 * with a primary member, so code that compares or switches on a primary, such as Error, also
 * matches every alias of it, such as Fatal or e.
 */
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
        Unknown,
        /// <summary>
        /// Only the five primary members carry a Description; for a shared value, which name
        /// Enum.ToString returns is not specified.
        /// </summary>
        AisMessage = Info,
        COMMON = Info,
        Debug = Info,
        Default = Info,
        Information = Info,
        Message = Info,
        None = Info,
        SysMessage = Info,
        aisLog_INFO = Info,
        aisLog_MESSAGE = Info,
        i = Info,
        trace = Info,
        Deviation = Warning,
        w = Warning,
        warning = Warning,
        Critical = Error,
        ERROR = Error,
        Fatal = Error,
        aisLog_ERROR = Error,
        e = Error,
        eError = Error,
        error = Error,
        OK = Success,
        Ok = Success,
        good = Success,
    }

    public enum aisLogVerbosity
    {
        Minimal,
        Normal,
        logNormal = Normal,
        /// <summary>
        /// Follows the alias logNormal, which is 1, so it still takes 2; Minimal is 0.
        /// </summary>
        Verbose,
        Alert = Minimal,
        Critical = Minimal,
        IMPORTANT = Minimal,
        Important = Minimal,
        Informational = Normal,
        aisLogVerbosity_Normal = Normal,
        eNormal = Normal,
        Debug = Verbose,
        LOW = Verbose,
        Low = Verbose,
        Trace = Verbose,
    }
}
