/*
 * Closing step named by ais7ExportBin's additional-operation attribute: stops the export Target,
 * then synchronously raises OperationFinished with success and a count of zero.
 */
using AisDatabaseCore;
using AisLog;

namespace Ais7ImportExportCore
{
  public class ais7AfterExportBin : ais7IEOperationBase
  {
    public ais7AfterExportBin(IaisLogger logger, DIsSkipped isSkipped)
      : base(logger, isSkipped)
    {
    }
    public override string Caption { get { return "Завершение операций"; } }
    public override void Start(ais7OperationExport operation)
    {
      operation.Target.Stop();
      DoOperationFinished(new OperationResultSuccess(), 0);
    }
  }
}
