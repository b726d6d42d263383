/*
 * Import operations built on the export operation type. The plain variant reports ImportData and
 * takes its ISSO list from the import list. The binary variant also carries the opened file
 * contents, the database to import into and the ISSO numbers found in the file.
 */
using System.Collections.Generic;
using AisDatabaseCore;
using AisSysUtils;

namespace Ais7ImportExportCore
{
    public class ais7OperationImportData : ais7OperationExport
    {
        
        public override ais7OperationType operationType
        {
            get { return ais7OperationType.ImportData; }
        }

        public override string operationText
        {
            get { return "Импорт данных - копирование данных"; }
        }

        /// <summary>
        /// The base operation receives the ISSO numbers held by the import list.
        /// </summary>
        public ais7OperationImportData(ais7IssoToImportList updateIssoList) : base(updateIssoList.IssoList)
        {
        }

        public string sourceIssoList
        {
            // The ISSO list rendered as one string by ToListStr.
            get { string res = issoList.ToListStr(); return res; }
        }
    }

    public class ais7OperationImportDataBin : ais7OperationImportData
    {
        public Ais7ImportExportCore.FileContents.BaseFileContents contents { get; protected set; }
        public IaisDatabase dbImport;
        /// <summary>
        /// Reports whatever OpType holds, so the caller must set it; doImport sets ImportData.
        /// </summary>
        public override ais7OperationType operationType
        {
            get { return OpType; }
        }

        public ais7OperationType OpType { get; set; }

        /// <summary>
        /// Empty until the caller fills it; doImport fills it from the file's I_ISSO table.
        /// </summary>
        public List<int> issoListToImport = new List<int>();

        public ais7OperationImportDataBin(ais7IssoToImportList updateIssoList, FileContents.BaseFileContents fileContents) : base(updateIssoList)
        {
            contents = fileContents;
        }        
    }
}
