using DevExpress.XtraGrid.Views.Grid;

namespace Ais7UI
{
  /// <summary>
  /// Вид таблицы списков и результатов запросов (строки выделяются по нескольку)
  /// </summary>
  public class aisGridView : GridView
  {
  }
}
