using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using AisDatabaseCore;
using AisImageCore;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using Ais7Sequrity;
using DevExpress.Utils;
using DevExpress.XtraPrinting;


namespace Ais7ReportCore
{
    /// <summary>
    /// Интерфейс для запуска УФ, который возвращает выбранные пользователем настройки для отчета.
    /// </summary>
    public interface IaisReportWizard
    {
        T RunWizard<T>(string wizardName, ais7ReportBase report) where T : aisExParams;
    }

    public enum ais7ReportGroup
    {
        /// <summary>
        /// Один документ на одно сооружение
        /// </summary>
        [Description("Один документ на одно сооружение")]
        SingleIsso,

        /// <summary>
        /// Один документ на перечень сооружений
        /// </summary>
        [Description("Один документ на перечень сооружений")]
        MultipleIsso,

        /// <summary>
        /// Формирование отчета без передаваемого перечня ИССО
        /// </summary>
        [Description("Формирование отчета без передаваемого перечня ИССО")]
        Summary,

        [Description("Один документ на перечень сооружений или без перечня ИССО")]
        MultipleOrSummary,

        IssosList = SingleIsso,
    }

    /// <summary>
    /// Доступные дополнительные параметры для отчета
    /// </summary>
    public enum ais7ReportExParam
    {
        [Description("Уже созданный отчет.")]
        XtraReportObject,

        [Description("Коды дефектов для отчета")]
        ID_DEFECTS_MP,

        [Description("Переопределение названия отчета")]
        DisplayName,
        DocName = DisplayName,

        [Description("Опции отчетного документа")]
        Options,

        [Description("Печать номеров страниц")]
        PrintPageNumbers,

        [Description("Начать номера страниц с")]
        PageNumberStartFrom,

        [Description("Идентификатор дефекта для отображения")]
        CDefect,

        [Description("Сведения для формирования отчета 'Фотографии дефектов'")]
        ReportDataSource,

        [Description("Дополнительные фильтры к отчету")]
        Filter,

        [Description("Дата для формирования отчета по оценке ТС")]
        OtcDate,

        [Description("Заголовок записи в книге ИССО")]
        KnigaCaption,
        fotoName = KnigaCaption,

        [Description("Условие отбора фотографий для книги ИССО")]
        FotoKnigaCustomSQLCondition,
        query = FotoKnigaCustomSQLCondition
    }

    /// <summary>
    /// Форматы возможного экспорта
    /// </summary>
    public enum ais7ExportFormat
    {
        [Description("Любой из нижеперечисленных форматов")]
        Any,

        [Description("Файлы MS Office Excel(2007)|*.xlsx")]
        Xlsx,

        [Description("Файлы MS Office Excel(2003)|*.xls")]
        Xls,

        [Description("Файлы Web страниц|*.html")]
        Html,

        [Description("Файлы Adobe Reader|*.pdf")]
        Pdf,

        [Description("Файлы Rtf|*.rtf")]
        Rtf,

        [Description("Любой из нижеперечисленных форматов")] none = Any,
        [Description("Файлы MS Office Excel(2007)|*.xlsx")] xlsx = Xlsx,
        [Description("Файлы MS Office Excel(2003)|*.xls")] xls = Xls,
        [Description("Файлы Web страниц|*.html")] html = Html,
        [Description("Файлы Adobe Reader|*.pdf")] PDF = Pdf,
        [Description("Файлы Adobe Reader|*.pdf")] pdf = Pdf,
        [Description("Файлы Rtf|*.rtf")] rtf = Rtf,
    }

    public enum ais7OTCtype
    {
        [Description("Общая оценка")]
        All,
        [Description("Оценка состояния конструкций")]
        Construct,
        [Description("Оценка содержания сооружения")]
        NormWors,
        [Description("Оценка состояния сооружения")]
        WoNormWorks,
        [Description("Экспертная оценка")]
        Expert
    }

    public enum ais7ReportExportType
    {
        [Description("Любой формат")] ExportToAny,
        [Description("Экспорт в pdf")] ExportToPDF,
    }
}
