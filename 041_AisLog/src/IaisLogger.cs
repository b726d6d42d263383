using System;

namespace AisLog
{
    /// <summary>
    /// Нужен для переноса логов из лога системы ядра на клиента
    /// </summary>
    public interface IaisLogger
    {
        void Write(string message, aisLogItemType itemType);
        void Write(string message);
        void Write(Exception ex);
    }
}
