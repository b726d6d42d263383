/*
 * Closing step of a binary data import: closes the contents held by the ais7OperationImportDataBin
 * it is given, then reports success with zero records; Start expects that concrete parameter type.
 */
using AisDatabaseCore;
using AisLog;

namespace Ais7ImportExportCore
{
  public class ais7AfterImportBin : ais7IEOperationBase
  {
    public ais7AfterImportBin(IaisLogger logger, DIsSkipped isSkipped)
      : base(logger, isSkipped)
    {
    }
    public override string Caption { get { return "Завершение операций"; } }
    public override void Start(ais7OperationExport operation)
    {
      (operation as ais7OperationImportDataBin).contents.Close();
      DoOperationFinished(new OperationResultSuccess(), 0);
    }
  }
}
