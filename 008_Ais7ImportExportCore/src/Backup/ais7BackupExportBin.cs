/*
 * Registers a backup-export item with the import/export framework. Its attributes name
 * ais7BeforeExportBin as the operation to run before it and ais7AfterExportBin as the additional
 * operation, and tag it as a BackupExport operation. Start stores the parameters in the inherited
 * operationParams field and then hands control to StartExport.
 */
using System;

using Ais7ImportExportCore.FileContents;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisLog;
using AisModuleCore;
using AisSysUtils;

namespace Ais7ImportExportCore.Backup
{
    [ImportExportBeforeOperation(OperationType = typeof(ais7BeforeExportBin))]
    [ImportExportAdditionalOperation(OperationType = typeof(ais7AfterExportBin))]
    [ImportExport(OpType = OperationType.BackupExport)]
    public class Ais7BackupExportBin : ais7BaseItem
    {
        public override void Start(ais7OperationExport opParams)
        {
            operationParams = opParams;
            StartExport();
        }

        private void StartExport()
        {
        }
        
        /// <summary>
        /// Passes the logger, skip callback and database object straight to ais7BaseItem; this
        /// class keeps no state of its own.
        /// </summary>
        public Ais7BackupExportBin(IaisLogger logger, ais7IEOperationBase.DIsSkipped isSkipped, aisDbObject tableInfo) : base(logger, isSkipped, tableInfo)
        {

        }

        public override string Caption
        {
            get
            {
                return base.Caption;
            }
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
