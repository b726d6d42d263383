using System;

namespace AisModuleCore
{
    /// <summary>
    /// Представляет серверный модуль АИС7
    /// </summary>
    public interface IaisServerModule : IaisModule
    {
        /// <summary>
        /// Метод извлечения WCF интерфейса сервера 
        /// </summary>
        /// <returns></returns>
        Type getWCFInterface();

    }
}
