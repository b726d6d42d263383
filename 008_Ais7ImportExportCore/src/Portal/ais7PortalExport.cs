/*
 * Runs a binary export of the given ISSO list in memory and exposes the resulting bytes through
 * FData.
 */
using AisDatabaseCore;
using AisSysUtils;
using Ais7ImportExportCore.FileContents;
using AisModuleCore;
using Ais7ImportExportCore.Targets;

namespace Ais7ImportExportCore.Portal
{
    public class ais7PortalExport
    {
        protected int[] issoList;

        /// <summary>
        /// Stays null until the operation list raises Completed.
        /// </summary>
        public byte[] FData = null;

        public ais7PortalExport(int[] issoList)
        {            
            this.issoList = issoList;
        }

        private bool isSkipped()
        {
            // Skip callback handed to the operation list; it never asks to skip.
            return false;
        }

        public void Execute()
        {
            ais7OperationExport operation = new ais7OperationExportBin(issoList) { SkipTables = "" };
            ais7ImportExportOperationList list = ais7ImportExportOperationList.CreateList(null, isSkipped, OperationType.Export);   
            // No file name is given to the operation; on completion its Target is cast to
            // aisTargetFileStream and its buffered bytes are copied into FData.
            list.Completed +=  (_, __) => FData = (operation.Target as aisTargetFileStream).FileData;
            list.Run(operation);
                                
        }
    }
}
