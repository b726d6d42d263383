/*
 * Exports one table's rows to the operation's Target on a background thread. StartExport writes a
 * schema-only header from a "limit 0" query, then writes the data either with one query or, when
 * both the table driver and the target allow per-ISSO export, in batches of ISSO ids with progress
 * events. Tables the driver skips or that are listed in SkipTables are reported with a count of
 * -1, and exceptions on the worker thread become an error result through FinishOperation.
 */
using AisDatabaseCore;
using AisLog;
using System;
using System.Linq;
using AisModuleCore;
using AisSysUtils;

namespace Ais7ImportExportCore
{
  [ImportExportBeforeOperation(OperationType = typeof(ais7BeforeExportBin))]
  [ImportExportAdditionalOperation(OperationType = typeof(ais7AfterExportBin))]
  [ImportExport(OpType = OperationType.Export)]
  public class ais7ExportBin : ais7BaseItem
  {
    public ais7ExportBin(IaisLogger logger, DIsSkipped isSkipped, aisDbObject tableInfo)
      : base(logger, isSkipped, tableInfo)
    {
    }
    public override void Start(ais7OperationExport opParams)
    {
      operationParams = opParams;
      inProgress = true;
      // Start returns at once, so callers learn of completion only through OperationFinished.
      System.Threading.Thread thr = new System.Threading.Thread(() =>
      {
        try
        {
          StartExport();
        }
        catch (Exception ex)
        {
          // Only the exception message is kept in the error result.
          FinishOperation(new OperationResultError() { Message = ex.Message, });
        }
      });
      thr.Start();
    }
    private void StartExport()
    {
      ais7OperationExportBin opParams = operationParams as ais7OperationExportBin;
      // The column match is case-insensitive; only tables with a c_isso column receive issoFilter.
      bool hasIsso = TableInfo.Columns.Any(i => i.Name.ToLower() == "c_isso");
      string query = string.Join(",", TableInfo.Columns.Select(i => i.Name));
      int count = 0;
      var drv = AisDatabaseCore.Drivers.aisDataTableDriver.Create(TableInfo.Name);
      // SkipTables is matched as the lower-case name followed by ';', e.g. "mytable;" inside
      // "a;mytable;b;".
      if (!drv.SkipExportData && (operationParams.SkipTables == null || !operationParams.SkipTables.Contains(TableInfo.Name.ToLower() + ";")))
      {
        query = string.Format("select {0} from {1}", query, TableInfo.Name);
        // forEachIsso keeps the unfiltered select for the header and batch queries; issoFilter is
        // appended as it stands, so it is expected to carry its own leading where clause.
        var forEachIsso = query;
        if(operationParams.issoFilter!="" & hasIsso) query += operationParams.issoFilter;
        
        var dbModule = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        // "limit 0" returns the column layout with no rows, which the Target receives as the item
        // header.
        using (var metatable = dbModule.ExecSQLReader(forEachIsso + " limit 0"))
        {
          metatable.TableName = TableInfo.Name;
          operationParams.Target.WriteItemHeader(metatable);
        }
        // The single-query path is taken unless both driver and target support per-ISSO export.
        if (!drv.ExportImport4EachIsso || !operationParams.Target.Support4EachIsso)
        {
          using (var res = dbModule.ExecSQLReader(query))
          {
            res.TableName = TableInfo.Name;
            count += operationParams.Target.WriteItemData(res);
          }
        }
        // вытаскиваем данные по каждому cisso отдельно, так как где-то в бэкапах 
        // возникают проблемы похожего плана: 
        // System.OutOfMemoryException: Exception of type 
        // 'System.OutOfMemoryException' was thrown.
        else
        {   // для каждого ИСО экспортирует
          // Distinct ISSO ids come from the filtered query, then rows are fetched in batches of
          // drv.ExportIssoCount ids.
          query = string.Format("select distinct c_isso from {0}", TableInfo.Name);
          if (operationParams.issoFilter != "" & hasIsso) query +=  operationParams.issoFilter;

          var data = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(query);
          double ipr=0;
          // Progress rises toward 100 across the id list; e.g. 40 ids in batches of 10 give 25 per
          // batch: 25, 50, 75, 100.
          double step = 100.0 / data.Rows.Count; // приращение
          // The first column of each row is read as an int.
          int[] issos = data.Select().ToList().ConvertAll(i => (int)i[0]).ToArray();
          foreach (var issoList in issos.Split(drv.ExportIssoCount))
          {
            // Each batch query starts from the unfiltered select; the ids themselves already
            // reflect issoFilter.
            var issoFilter2 = TableInfo.Columns.Exists(item => item.Name.ToLower() == "c_isso") ?
                "C_ISSO in (" + issoList.ToListStr() + ")" : "";
            using (var res = dbModule.ExecSQLReader(forEachIsso +(issoFilter2!="" ? " where " + issoFilter2 : "")))
            {
              res.TableName = TableInfo.Name;
              count += operationParams.Target.WriteItemData(res);
            }
            ipr += step * issoList.Count();
            IncProgress(Convert.ToInt64(ipr));
          }
        }
        if (logger!=null)
          logger.Write(this.TableInfo.Name + ". скопировано " + count.ToString() + " записей.");
        // After a stop request this path raises no OperationFinished.
        if (isSkipped())
        { // прийшла команда зупинки
          return;
        }
        // выходим
        FinishOperation(count);
      }
      else
      {
        // -1 marks a skipped table; FinishOperation still reports success but its post-import step
        // needs a positive count.
        count = -1;
        if (logger != null)
          logger.Write(this.TableInfo.Name + ". пропущено.");
        FinishOperation(count);
      }
    }
  } // class
} // namespace
