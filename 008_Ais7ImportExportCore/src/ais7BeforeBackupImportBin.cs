/*
 * Opening step of a backup import: starts the operation's Target and immediately reports success
 * with zero records, synchronously on the caller's thread.
 */
using AisDatabaseCore;
using AisLog;

namespace Ais7ImportExportCore
{
  public class ais7BeforeBackupImportBin : ais7IEOperationBase
  {
    public ais7BeforeBackupImportBin(IaisLogger logger, DIsSkipped isSkipped)
                   : base(logger, isSkipped)
    {
    }
    public override string Caption { get { return "Запуск импорта"; } }
    public override void Start(ais7OperationExport opParams)
    {
      opParams.Target.Start();
      DoOperationFinished(new OperationResultSuccess(), 0);
   }
  }
}
