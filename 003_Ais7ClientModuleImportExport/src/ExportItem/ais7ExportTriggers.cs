/*
 * Walks every table the database module lists, advancing export progress by an equal share per
 * table and stopping early if the skip callback asks to, then logs the outcome and finishes the
 * operation with a success or error result.
 */
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisLog;
using AisModuleCore;
using Ais7ImportExportCore;
using System;

namespace Ais7ClientModuleImportExport.ExportItem
{
  /// <summary>
  /// Экспорт триггеров.
  /// </summary>
  public class ais7ExportTriggers : ais7ExportTable
  {
    public override string Caption { get => "Создание триггеров"; }
    DevExpress.XtraTreeList.TreeList toDoList = null;

    public ais7ExportTriggers(aisClientLogger logger, ais7IEOperationBase.DIsSkipped isSkipped, aisDbObject obj) : base(logger, isSkipped, obj)
    {
    }

    protected override void StartExportTh()
    {
      bool IsError = false;
      aisDbObjectList tables = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTablesList(aisDbObjectType.Table);
      int totalTables = tables.Count;
      double perc = 0;
      // Each table adds an equal share of 100; with 3 tables the running value goes 33.33, 66.67,
      // 100, and Convert.ToInt64 below rounds these to 33, 67, 100.
      double perci = 100d / totalTables;

      foreach (aisDbTable table in tables)
      {
        try
        {
          perc += perci;
          IncProgress(Convert.ToInt64(perc));
          if (isSkipped != null)
          {
            if (isSkipped())
            {
              // A skip returns at once, so neither the summary log line nor FinishOperation is
              // reached.
              return;
            }
          }
        }
        catch (Exception e)
        {
          // An exception only marks the run as failed, and the loop goes on with the next table.
          logger.Write(e);
          IsError = true;
          AisLog.aisLogger.Write($"Ошибка при создании триггеров: {e.Message}{e.StackTrace}", aisLogItemType.Error, aisLogVerbosity.Normal);
        }


      }
      OperationResultBase res;
      if (IsError == true)
      {
        logger.Write("Триггеры созданы с ОШИБКАМИ. См. предыдущие записи.");
        res = new OperationResultError();
      }
      else
      {
        logger.Write("Триггеры созданы без ошибок.");
        res = new OperationResultSuccess();
      }
      FinishOperation(res);
    }
  }
}
