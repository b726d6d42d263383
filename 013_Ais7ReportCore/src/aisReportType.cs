using Ais7ReportCore;
using AisModuleCore;
using System.ComponentModel;

namespace Ais7ReportCore
{
    public enum aisReportType
    {
        [Description("Скрытые отчеты, которые не должны отображаться в форме перечня отчетов")]
        Hidden,         // Скрытые отчеты, которые не должны отображаться в форме перечня отчетов.

        [Description("Индивидуальные отчеты")]
        Personal,           // Персональные отчеты

        [Description("ГК \"Автодор\"")]
        GKNordelin,          // АГК 

        [Description("Работы нормативного содержания")]
        RegulWorks,         // РНС (Описи работ, выполнение работ, итоги работ)

        [Description("Сводные ведомости ИССО")]
        Summary,       // Отчеты о состоянии сооружений

        [Description("Планирование и учет реализации текущих программ")]
        PlaningKam,         // Планирование и учет реализации текущих программ

        [Description("Администрирование")]
        Admin,          // Пользователя/Роли/Права

        [Description("Скрытые отчеты, которые не должны отображаться в форме перечня отчетов")] None = Hidden,
        [Description("Индивидуальные отчеты")] Isso = Personal,
        [Description("Индивидуальные отчеты")] Passport = Personal,
        [Description("Индивидуальные отчеты")] Implementation = Personal,
        [Description("Индивидуальные отчеты")] Обычный = Personal,
        [Description("Индивидуальные отчеты")] Секционный = Personal,
        [Description("Работы нормативного содержания")] Xtra = RegulWorks,
    }
}
