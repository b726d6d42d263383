using AisDatabaseCore;
using AisModuleCore;
using System.Data;

namespace Ais7ImportExportCore
{
  public partial class ais7ExportTable
  {
    /// <summary>
    /// Выгрузка строк таблицы (по ИССО операции, если в таблице есть c_isso) в цель операции
    /// </summary>
    protected virtual void StartExportTh()
    {
      DataTable table = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select * from " + TableInfo.Name + " limit 0");
      table.TableName = TableInfo.Name;
      AddRows("select * from " + TableInfo.Name + (table.Columns.Contains("c_isso") ? operationParams.issoFilter : ""), table);
      operationParams.Target.WriteItemHeader(table);
      FinishOperation(operationParams.Target.WriteItemData(table));
    }
  }
}
