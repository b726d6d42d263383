/*
 * Registers a backup-import item for BackupImport operations, with ais7BeforeBackupImportBin and
 * ais7AfterBackupImportBin as the operations run before and after it. Start only records the
 * parameters in the inherited operationParams field.
 */
using Ais7ImportExportCore.FileContents;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisLog;
using AisModuleCore;
using AisSysUtils;

namespace Ais7ImportExportCore.Backup
{
    [ImportExportBeforeOperation(OperationType = typeof(ais7BeforeBackupImportBin))]
    [ImportExportAdditionalOperation(OperationType = typeof(ais7AfterBackupImportBin))]
    [ImportExport(OpType = OperationType.BackupImport)]
    public class ais7BackupImportBin : ais7BaseItem
    {
        public override void Start(ais7OperationExport opParams)
        {
            operationParams = opParams;


        }

        public ais7BackupImportBin(IaisLogger logger, ais7IEOperationBase.DIsSkipped isSkipped, aisDbObject tableInfo) : base(logger, isSkipped, tableInfo)
        {

        }
    }
}
