using System.ComponentModel;

namespace Ais7ImportExportCore
{
    /// <summary>
    /// Типы рабочего процесса
    /// </summary>
    public enum OperationType
    {
        /// <summary>
        /// Импорт
        /// </summary>
        [Description("Импорт")]
        Import = 0,

        /// <summary>
        /// Экспорт
        /// </summary>
        [Description("Экспорт")]
        Export = 1,

        /// <summary>
        /// Полный экспорт
        /// </summary>
        [Description("Полный экспорт")]
        FullExport = 2,

        /// <summary>
        /// Резервная копия БД
        /// </summary>
        [Description("Экспорт на резервное копирование")]
        BackupExport = 3,

        /// <summary>
        /// Резервная копия БД
        /// </summary>
        [Description("Импорт из файла резервного копирования")]
        BackupImport = 4,
        Common = Import
    }    
}
