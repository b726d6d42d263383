using System.ComponentModel;

namespace Ais7ImportExportCore
{
    /// <summary>
    /// Тип операции
    /// </summary>
    public enum ais7OperationType
    {
        /// <summary>
        /// Экспорт - только информационные таблицы
        /// </summary>
        [Description("Экспорт только информационных таблиц")]
        ExportOnlyInformation,

        /// <summary>
        /// Экспорт - всех таблиц
        /// </summary>
        [Description("Экспорт всей базы")]
        ExportFull,

        /// <summary>
        /// Импорт
        /// </summary>
        [Description("Импорт - импорт данных")]
        ImportData,

        /// <summary>
        /// Сравнение схем (без импорта)
        /// </summary>
        [Description("Импорт - проверка схемы")]
        ImportCheck,

        /// <summary>
        /// Резервное копирование
        /// </summary>
        [Description("Резервное копирование")]
        BackupExport,

        /// <summary>
        /// Импорт файла резервного копирования
        /// </summary>
        [Description("Импорт файла резервного копирования")]
        BackupImport
    }

}
