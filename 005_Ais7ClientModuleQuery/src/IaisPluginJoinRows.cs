using System.Collections.Generic;
using System.Data;

namespace Ais7ClientModuleQuery
{
    /// <summary>
    /// Плагин объединения строк результата запроса (несколько строк одного ИССО - в одну строку)
    /// </summary>
    public interface IaisPluginJoinRows
    {
        /// <summary>
        /// Объединение строк; columnsInCaption - псевдонимы колонок, значения которых объединены в строку
        /// </summary>
        DataTable Join(DataTable source, out List<string> columnsInCaption);
    }
}
