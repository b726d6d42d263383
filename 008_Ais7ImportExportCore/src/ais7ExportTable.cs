/*
 * Per-table export step that records the parameters, sets inProgress and runs StartExportTh on a
 * new single-threaded-apartment thread, so Start returns before the export ends. AddRows runs a
 * SQL query and copies each result row's values into the destination DataTable by position, so the
 * query's columns must match the destination's order and types.
 */
using AisDatabaseCore;
using AisLog;
using AisModuleCore;
using Ais7Sequrity;
using System.Data;

namespace Ais7ImportExportCore
{
  public partial class ais7ExportTable: ais7BaseItem
  {
    public ais7ExportTable(aisClientLogger logger, DIsSkipped isSkipped, aisDbObject obj)
      : base(logger, isSkipped, obj)
    {
    }
    public override void Start(ais7OperationExport opParams)
    {
      operationParams = opParams;
      inProgress = true;
      System.Threading.Thread thr = new System.Threading.Thread(StartExportTh);
      thr.SetApartmentState(System.Threading.ApartmentState.STA);
      thr.Start();
    }

    private void AddRows(string sql, DataTable tableDest)
    {
      using (DataTable s = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql))
      {
        var tt = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(tableDest.TableName);
        foreach (DataRow row in s.Rows)
        {
          tableDest.Rows.Add(row.ItemArray);
        }
      }
    }
  } // class
} // namespace
