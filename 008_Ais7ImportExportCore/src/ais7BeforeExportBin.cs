/*
 * Opening step named by ais7ExportBin's before-operation attribute: starts the export Target, then
 * at once reports success with zero records on the caller's thread.
 */
using AisDatabaseCore;
using AisLog;

namespace Ais7ImportExportCore
{
  public class ais7BeforeExportBin : ais7IEOperationBase
  {
    public ais7BeforeExportBin(IaisLogger logger, DIsSkipped isSkipped)
                   : base(logger, isSkipped)
    {
    }
    public override string Caption { get { return "Запуск операций"; } }
    public override void Start(ais7OperationExport opParams)
    {
      opParams.Target.Start();
      DoOperationFinished(new OperationResultSuccess(), 0);
   }
  }
}
