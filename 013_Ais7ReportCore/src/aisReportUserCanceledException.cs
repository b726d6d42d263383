using System;

namespace Ais7ReportCore
{
    /// <summary>
    /// Выбрасывается, если пользователь отменил выбор параметров (окно страницы), если он является обязательной
    /// приходится выбрасывать исключение, чтобы не текст сообщения в обработке репортов не сравнивать
    /// Обработка таких исключений - тихая
    /// </summary>
    public class aisReportUserCanceledException : Exception
    {
        public aisReportUserCanceledException() { }
    }
}
