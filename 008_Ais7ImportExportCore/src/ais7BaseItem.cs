/*
 * Base for per-table import and export steps: wraps the table described by an aisDbObject, keeps
 * the logger and the stop check, and turns completion into OperationFinished events. Subclasses
 * set operationParams and inProgress in Start, report progress through IncProgress, and end with
 * one of the FinishOperation overloads, which do nothing when the stop check returns true. On a
 * data import with a positive record count, FinishOperation(long) also runs the table driver's
 * post-import step over the imported ISSO list before reporting.
 */
using AisDatabaseCore;
using AisLog;
using AisModuleCore;
using dbObjects = AisDatabaseCore.dbObjects;

namespace Ais7ImportExportCore
{
  public abstract class ais7BaseItem : ais7IEOperationBase
  {
    protected IaisLogger logger;
    /// <summary>
    /// Empty caption when no table object is attached, for example when the aisDbObject given to
    /// the constructor is not an aisDbTable.
    /// </summary>
    public override string Caption { get { return TableInfo != null ? TableInfo.Caption : ""; } }
    // возвращает объект, представляющий таблицу
    public dbObjects.aisDbTable TableInfo { get; protected set; }
    public override string ToString()
    {
      if (Caption != null && Caption != "")
        return Caption;
      return TableInfo.Name;
    }
    protected delegate void DChangeMyNode(OperationResultBase operationResult);
    protected delegate void DChangeMyNode1(int progress);
    protected delegate void DChangeMyNode2(bool operationResult);
    internal aisDbSettings dbSettings
    {
      get {
        // Settings are rebuilt on each read: the coordinator's KeyID is used when nonzero,
        // otherwise the key comes from the IaisSystemId module; the execute timeout is fixed at
        // 1800.
        return new aisDbSettings { KeyID = aisAppCoordinator.Instance.KeyID != 0 ? aisAppCoordinator.Instance.KeyID : aisAppCoordinator.Instance.GetModule<IaisSystemId>().GetKey(),
          ExecuteTimeout = 1800,
          UserID = aisAppCoordinator.Instance.UserSid,
          SkipTriggers = 0
        };
      }
    }

#region Async

      // флаг указывает на то, что операция в процессе выполнения
    public bool InProgress { get { return inProgress; } }
      protected bool inProgress = false;
      
      public ais7BaseItem(IaisLogger logger, DIsSkipped isSkipped, aisDbObject tableInfo)
          : base(logger, isSkipped, tableInfo)
      {
          // The base constructor stores neither value, so both are kept here for FinishOperation
          // and subclasses.
          this.isSkipped = isSkipped;
        this.logger = logger;
        // The as-cast leaves TableInfo null for objects that are not tables, which Caption
        // tolerates.
        TableInfo = tableInfo as dbObjects.aisDbTable;
      }
#endregion
      /// <summary>
      /// запустить события OperationProgress
      /// </summary>
      /// <param name="progress"></param>
      protected void IncProgress(long progress)
      {
          DoOperationProgress(progress);
      }
      /// <summary>
      /// запустить событие OperationFinished, сберегает флаг inProgress = false
      /// </summary>
      protected void FinishOperation(long progress)
      {
          // A stopped run raises no event and leaves inProgress unchanged.
          if (isSkipped != null && isSkipped())
              return;
          inProgress = false;
          // только при удаче
          if (progress > 0 && operationParams is ais7OperationImportDataBin)
          {
            ais7OperationImportDataBin params0 = operationParams as ais7OperationImportDataBin;
            if (params0.operationType == ais7OperationType.ImportData)
            {
              int[] issos = params0.issoList;
              AisDatabaseCore.Drivers.aisDataTableDriver driver = AisDatabaseCore.Drivers.aisDataTableDriver.Create(TableInfo.Name);
              // Hands the import's ISSO id list to the table's own driver for its post-import
              // step.
              driver.PostImportOperation(dbSettings,issos);
            }
          }

          // Example: a progress of 250 gives the message "Обработано записей: 250" and 250 as the
          // processed count.
          DoOperationFinished(new OperationResultSuccess { Message = "Обработано записей: " + progress },
              progress);
      }
      /// <summary>
      /// операция завершилась некорректно
      /// </summary>
      /// <param name="operationResult"></param>
      protected void FinishOperation(OperationResultBase operationResult)
      {
          if (isSkipped != null && isSkipped())
              return;
          inProgress = false;
          // Failures always report zero processed records.
          DoOperationFinished(operationResult, 0);
      }
  }
}
