namespace Ais7ReportCore
{
    /// <summary>
    /// Класс описыващий базовые дополнительные параметры отчетов  
    /// </summary>
    public abstract class aisExParams
    {
        protected aisExParams() { }
    }
}
