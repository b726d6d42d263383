/*
 * Declares the shared vocabulary of the report core. It has a wizard interface that runs a named
 * dialog for a report and returns the chosen settings as an aisExParams type, plus enums for
 * report grouping, extra report parameters, export formats, assessment kinds and export type. Many
 * enum members are aliases that share the number of a primary member, so stored or compared values
 * see only the primary numbers. A Description attribute belongs to the field it sits on, so an
 * alias without its own attribute has no text.
 */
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
        /// <summary>
        /// Callers pick T to match the settings class of the wizard named by wizardName; the
        /// constraint limits T to aisExParams and its subclasses.
        /// </summary>
        T RunWizard<T>(string wizardName, ais7ReportBase report) where T : aisExParams;
    }

    /// <summary>
    /// Values run SingleIsso 0, MultipleIsso 1, Summary 2, MultipleOrSummary 3.
    /// </summary>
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

        /// <summary>
        /// These aliases equal SingleIsso (0) or MultipleIsso (1), so a switch cannot list an alias
        /// and its primary as separate cases, and a stored value cannot tell them apart.
        /// </summary>
        IssosList = SingleIsso, Passport = SingleIsso, Паспортный = SingleIsso, Additional = SingleIsso,
        Default = SingleIsso, ObligatoryWork = MultipleIsso,
    }

    /// <summary>
    /// Доступные дополнительные параметры для отчета
    /// </summary>
    public enum ais7ReportExParam
    {
        [Description("Уже созданный отчет.")]
        XtraReportObject,
        /// <summary>
        /// All these aliases equal XtraReportObject (0) and have no Description. DisplayName has no
        /// initializer, so it takes the member just before it plus one: Главный_отчет is 0, so
        /// DisplayName is 1.
        /// </summary>
        XtraReport = XtraReportObject, Report = XtraReportObject, InnerResult = XtraReportObject, TargetPage = XtraReportObject,
        Header = XtraReportObject, Landscape = XtraReportObject, reportVar = XtraReportObject, PRM0 = XtraReportObject,
        XtraReportIsso = XtraReportObject, EXR_REPORT_NO_SINGLE_SHEET = XtraReportObject, ReportExternalParams = XtraReportObject,
        Главный_отчет = XtraReportObject,

        [Description("Переопределение названия отчета")]
        DisplayName,
        DocName = DisplayName,

        [Description("Опции отчетного документа")]
        Options,

        [Description("Печать номеров страниц")]
        PrintPageNumbers,

        [Description("Начать номера страниц с")]
        PageNumberStartFrom,

        /// <summary>
        /// Counting on from DisplayName 1 gives Options 2, PrintPageNumbers 3 and
        /// PageNumberStartFrom 4, so CDefect is 5. Its aliases on the next line are 5 too, and
        /// ReportDataSource follows at 6.
        /// </summary>
        [Description("Идентификатор дефекта для отображения")]
        CDefect,
        cDefect = CDefect, ID_DEFECTS_MP = CDefect,

        [Description("Сведения для формирования отчета 'Фотографии дефектов'")]
        ReportDataSource,

        [Description("Дополнительные фильтры к отчету")]
        Filter,

        [Description("Дата для формирования отчета по оценке ТС")]
        OtcDate,
        Дата_обследования = OtcDate, doc_date = OtcDate,

        [Description("Данные отчета, уже выбранные (без запроса к базе)")]
        NonDatabaseQuery,
        rdFoto = NonDatabaseQuery,

        [Description("Заголовок документа в книге сооружения")]
        KnigaCaption,
        fotoName = KnigaCaption,

        [Description("Дополнительное условие отбора фотографий для книги сооружения")]
        FotoKnigaCustomSQLCondition,
        query = FotoKnigaCustomSQLCondition,

        /// <summary>
        /// By the same counting, dateIssoSuits is 12 and canPrintIfEmptyData is 13; adding a member
        /// above shifts every later number.
        /// </summary>
        [Description("Дата, по которую учитываются дефекты")]
        dateIssoSuits,

        [Description("Текст отчета, формируемого и при пустых данных")]
        canPrintIfEmptyData,
    }

    /// <summary>
    /// Форматы возможного экспорта
    /// </summary>
    public enum ais7ExportFormat
    {
        [Description("Любой из нижеперечисленных форматов")]
        Any,

        /// <summary>
        /// Each Description holds a label and a file pattern split by '|', the pair form used by
        /// file dialog filters; values run from Any 0 to Rtf 5.
        /// </summary>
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

        /// <summary>
        /// These aliases repeat a Description so the text is found when reflecting on the alias
        /// field by name; each equals its primary, for example pdf and PDF are both 4.
        /// </summary>
        [Description("Любой из нижеперечисленных форматов")] none = Any,
        [Description("Файлы MS Office Excel(2007)|*.xlsx")] xlsx = Xlsx,
        [Description("Файлы MS Office Excel(2003)|*.xls")] xls = Xls,
        [Description("Файлы Web страниц|*.html")] html = Html,
        [Description("Файлы Adobe Reader|*.pdf")] PDF = Pdf,
        [Description("Файлы Adobe Reader|*.pdf")] pdf = Pdf,
        [Description("Файлы Rtf|*.rtf")] rtf = Rtf,
        [Description("Файлы Adobe Reader|*.pdf")] Docx = Pdf,
    }

    /// <summary>
    /// Values run from All 0 to Expert 4.
    /// </summary>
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

    /// <summary>
    /// ExportToAny is 0 and ExportToPDF is 1.
    /// </summary>
    public enum ais7ReportExportType
    {
        [Description("Любой формат")] ExportToAny,
        [Description("Экспорт в pdf")] ExportToPDF,
    }
}
