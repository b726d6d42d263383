/*
 * Final step of a backup import: stops the operation's Target and at once reports success with
 * zero processed records through OperationFinished, on the caller's thread.
 */
using AisDatabaseCore;
using AisLog;

namespace Ais7ImportExportCore
{
  public class ais7AfterBackupImportBin : ais7IEOperationBase
  {
    public ais7AfterBackupImportBin(IaisLogger logger, DIsSkipped isSkipped)
      : base(logger, isSkipped)
    {
    }
    public override string Caption { get { return "Завершение импорта"; } }
    public override void Start(ais7OperationExport operation)
    {
      operation.Target.Stop();
      DoOperationFinished(new OperationResultSuccess(), 0);
    }
  }
}
