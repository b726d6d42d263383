/*
 * Imports one table's rows from a binary import package into the import database, or checks the
 * package's table layout against the current schema, depending on the operation type. Start stores
 * the parameters and copies the column layout of the package table into importTableSchema. It then
 * runs the check or the import on a new thread, and each path reports its outcome through
 * FinishOperation. The check compares columns and access rights, and for reference columns it
 * tests that every referenced value exists in the referenced table. The import either walks the
 * chunked data ISSO by ISSO or loads the whole table filtered by ISSO codes. Both merge rows
 * through ImportTable, which inserts, updates and deletes rows and then saves them with
 * UpdateData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using AisDatabaseCore;
using AisDatabaseCore.Drivers;
using AisDatabaseCore.dbObjects;
using AisLog;
using AisModuleCore;
using Ais7Sequrity;

namespace Ais7ImportExportCore
{
    /// <summary>
    /// CreateList reads these attributes: it picks this class for OperationType.Import, creates one
    /// instance per table, and appends an ais7AfterImportBin operation after all the per-table
    /// instances.
    /// </summary>
    [ImportExport(OpType = OperationType.Import)]
    [ImportExportAdditionalOperation(OperationType = typeof(ais7AfterImportBin))]
    public class ais7ImportBin : ais7BaseItem
    {
        /// <summary>
        /// Holds only the column layout of the package table, with no rows. It stays an empty table
        /// when the package does not contain this table.
        /// </summary>
        protected DataTable importTableSchema = new DataTable();
        public ais7ImportBin(IaisLogger logger, DIsSkipped isSkipped, aisDbObject tableInfo)
            : base(logger, isSkipped, tableInfo)
        {}

        /// <summary>
        /// Запускает операцию импорта таблицы (на основании переданных параметров)
        /// </summary>
        /// <param name="opParams">Параметры запуска операции</param>
        public override void Start(ais7OperationExport opParams)
        {
            // Stored first because both worker methods and the DataBase property read
            // operationParams.
            this.operationParams = opParams;
            // Requires opParams to be an ais7OperationImportDataBin; with any other type param is
            // null and the next line throws.
            ais7OperationImportDataBin param = this.operationParams as ais7OperationImportDataBin;
            // DataTable.Clone copies columns and constraints without rows, so the check path can
            // compare column names without keeping any data.
            if (param.contents.FindTable(TableInfo.Name))
                importTableSchema = param.contents.GetDataChunk(TableInfo.Name).Clone();

            this.inProgress = true;
            Thread thread;

            // Only ImportData and ImportCheck start a worker. In both cases Start returns at once,
            // and the result arrives later through FinishOperation on the worker thread.
            switch (this.operationParams.operationType)
            {
                case ais7OperationType.ImportData:
                    thread = new Thread(StartImportDataTh);
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    break;
                case ais7OperationType.ImportCheck:
                    thread = new Thread(StartImportCheckSchemeTh);
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    break;
            }
        }

        /// <summary>
        /// Reads every remaining chunk of this table from the package and returns the distinct
        /// non-null values of one column. For example, chunks holding 5, null, 5 and 7 yield a
        /// one-column table with the rows 5 and 7.
        /// </summary>
        protected DataTable GetReferenceValues(aisDbColumn column)
        {
            ais7OperationImportDataBin param = operationParams as ais7OperationImportDataBin;
            // Called before the chunks are read, the same way Start calls it before GetDataChunk.
            // Its result is not checked because the only caller has already returned if the table
            // is missing.
            param.contents.FindTable(TableInfo.Name);

            DataTable result = new DataTable();
            result.Columns.Add(column.Name, column.SysDataType);

            DataTable nextChunk = param.contents.GetDataChunk(TableInfo.Name);
            while (nextChunk != null)
            {
                // The DataTable filter expression "<name> is not null" drops null cells before
                // they are copied.
                foreach (DataRow row in nextChunk.Select(column.Name + " is not null"))
                {
                    DataRow newRow = result.NewRow();
                    newRow[column.Name] = row[column.Name];
                    result.Rows.Add(newRow);
                }
                // Each chunk is emptied after copying, so only the collected column stays in
                // memory while later chunks are read.
                nextChunk.Rows.Clear();
                nextChunk = param.contents.GetDataChunk(TableInfo.Name);
            }

            // ToTable with distinct set to true removes duplicate values.
            return result.AsDataView().ToTable(TableInfo.Name, true, column.Name);
        }

        /// <summary>
        /// Check worker. It first stops with a warning if the table is missing or the user lacks RW
        /// access (the access test is skipped in the web client). It then runs the OperationHandle
        /// subscribers and the per-column checks, looks for extra package columns, and finishes
        /// with a result. Any exception ends the operation with OperationResultError.
        /// </summary>
        protected void StartImportCheckSchemeTh()
        {
            try
            {
                ais7OperationImportDataBin param = this.operationParams as ais7OperationImportDataBin;
                if (!param.contents.FindTable(TableInfo.Name))
                {
                    this.FinishOperation(new OperationResultWarning("Таблица отсутствует"));
                    return;
                }
                if (TableInfo.Access != aisAccess.RW && AisModuleCore.aisAppCoordinator.Instance.AppType != aisApplicationType.WebClient)
                {
                    var warningResult = new OperationResultWarning("У Вас нет прав доступа к таблице '" + TableInfo.Caption + "'");
                    this.FinishOperation(warningResult);
                    return;
                }

                bool hasErrors = false;
                var refErrors = new List<string>();
                bool hasWarnings = false;

                // aLogger collects the same messages that go to logger, so they can be attached to
                // the operation result as loggerPart.
                var aLogger = new aisClientLogger();
                var tableEventArgs = new OperationHandleEventArgs(aLogger);
                // Lets OperationHandle subscribers inspect the table; any errors or warnings they
                // report through the event arguments are merged into the flags.
                DoOperationHandle(tableEventArgs);
                hasErrors |= tableEventArgs.HasErrors;
                hasWarnings |= tableEventArgs.HasWarnings;

                // Collects the package column index matched by each schema column. IndexOf returns
                // -1 for a column the package lacks, and -1 never matches the later loop, which
                // starts at 0.
                HashSet<int> existedIndexes = new HashSet<int>();
                foreach (aisDbColumn column in this.TableInfo.Columns)
                {
                    // Outside the web client, a visible column without RW access only produces a
                    // warning, so the check can still pass.
                    if ((AisModuleCore.aisAppCoordinator.Instance.AppType != aisApplicationType.WebClient) &&
                        column.Access != aisAccess.RW && !column.Hidden)
                    {
                        string msg = "Отсутствуют права доступа к колонке '" + column.Caption + "' таблицы '" + TableInfo.Caption + "'.";
                        logger.Write(msg, aisLogItemType.Warning);
                        aLogger.Write(msg, aisLogItemType.Warning);
                        hasWarnings = true;
                    }
                    // A missing visible column is an error when it is NotNull, because no value
                    // could be imported for it; otherwise it is only a warning.
                    if (!importTableSchema.Columns.Contains(column.Name) && !column.Hidden)
                    {
                        if (!column.Hidden)
                            if (column.NotNull)
                            {
                                string msg = "Отсутствует колонка '" + column.Caption + "' в импортируемых сведениях.";
                                logger.Write(msg, aisLogItemType.Error);
                                aLogger.Write(msg, aisLogItemType.Error);
                                hasErrors = true;
                            }
                            else
                            {
                                string msg = "Отсутствует колонка '" + column.Caption + "' в импортируемых сведениях.";
                                logger.Write(msg, aisLogItemType.Warning);
                                aLogger.Write(msg, aisLogItemType.Warning);
                                hasWarnings = true;
                            }
                    }
                    else
                        if(column.ColumnReference != null && !column.ColumnReference.IsPrimaryForeignKey)
                        try
                        {
                            DataTable refValues = GetReferenceValues(column);

                            // Referenced values are treated as integers. A value that
                            // Convert.ToInt32 cannot convert throws, and the catch below records
                            // it as an error.
                            var existedColumnNumbers = refValues.Select().Where(i => DBNull.Value != i[0]).Select(i => Convert.ToInt32(i[0])).ToList();

                            if(existedColumnNumbers.Count > 0)
                            {
                                var joinedColumnValues = String.Join(",", existedColumnNumbers.Select(i => i.ToString()));
                                // For RefColumn ID, RefTable T and values 3 and 8, this builds
                                // "select ID from T where ID in (3,8)".
                                var refColumns = String.Format("select {0} " +
                                                               "from {1} " +
                                                               "where {0} in (" + joinedColumnValues + ")",
                                                               column.RefColumn, column.RefTable);

                                var getValsI = DataBase.ExecSQLReader(refColumns).Select().Select(i => Convert.ToInt32(i[0])).ToList();
                                // The package values are distinct, so getting back fewer rows than
                                // values sent means some values have no match. For example,
                                // sending 3 and 8 and getting back only 3 puts 8 into nonExisted.
                                if (getValsI.Count < existedColumnNumbers.Count)
                                {
                                    string message = String.Format("Ссылочная целостность нарушена для {0}.{1}",
                                                                TableInfo.Name, column.Name);
                                    
                                    var nonExisted = existedColumnNumbers.Where(i => !getValsI.Contains(i)).ToList();
                                    
                                    // These texts become the Message of the error result, joined
                                    // by "; ".
                                    refErrors.Add("Значения: [" + String.Join(",", nonExisted.Select(i => i.ToString())) + "] не найдены в " + column.RefTable + "." + column.RefColumn);

                                    logger.Write(message, aisLogItemType.Error);
                                    aLogger.Write(message, aisLogItemType.Error);
                                    hasErrors = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Write(ex);
                            aLogger.Write(ex);
                            hasErrors = true;
                        }

                    existedIndexes.Add(importTableSchema.Columns.IndexOf(column.Name));
                    // Checked after every column; when the caller asks to skip, the remaining
                    // columns are not checked.
                    if (isSkipped())
                        return;
                }
                // Any package column that no schema column claimed gets a warning, because it has
                // nowhere to be imported to.
                for (int i = 0; i < importTableSchema.Columns.Count; i++)
                    if (!existedIndexes.Contains(i))
                    {
                        string message = "В импортируемых сведениях существует колонка '" + importTableSchema.Columns[i].ColumnName + "', которой не существует в текущей схеме.";
                        logger.Write(message, aisLogItemType.Warning);
                        aLogger.Write(message, aisLogItemType.Warning);
                        hasWarnings = true;
                    }
                // No errors and no warnings gives success. Warnings only give an OperationResult
                // carrying the log. Errors give an OperationResult that also carries the
                // reference-integrity messages.
                OperationResultBase result;
                if (!hasErrors)
                {
                    if (!hasWarnings)
                    {
                        logger.Write(String.Format("Схема для {0} проверена. Ошибок нет.", TableInfo.Name));
                        result = new OperationResultSuccess();
                    }
                    else
                    {
                        logger.Write(String.Format("Проверка схемы для {0} завершена с предупреждениями.", TableInfo.Name));
                        result = new OperationResult()
                        {
                            loggerPart = aLogger,
                        };
                    }
                }
                else
                {
                    logger.Write(String.Format("Проверка схемы для {0} завершена с ошибками.", TableInfo.Name));

                    result = new OperationResult()
                    {
                        loggerPart = aLogger,
                        Message = string.Join("; ", refErrors),
                    };
                }
                this.FinishOperation(result);
            }
            catch (Exception exFinish)
            {
                this.FinishOperation(new OperationResultError() { Message = exFinish.Message, });
            }
        }

        /// <summary>
        /// The import database taken from the operation parameters; the check path uses it to query
        /// referenced tables.
        /// </summary>
        protected IaisDatabase DataBase
        {
            get
            {
                return (operationParams as ais7OperationImportDataBin).dbImport;
            }
        }

        /// <summary>
        /// Import worker. Unlike the check path, it requires RW table access even in the web
        /// client. It imports ISSO by ISSO when both the table driver and the package support that
        /// mode, and otherwise loads the whole table. Exceptions end the operation with
        /// OperationResultError.
        /// </summary>
        private void StartImportDataTh()
        {
            try
            {
                if (TableInfo.Access != aisAccess.RW)
                {
                    this.FinishOperation(new OperationResultWarning("Доступ к таблице отсутствует"));
                    return;
                }

                aisDataTableDriver driver = aisDataTableDriver.Create(this.TableInfo.Name);
                ais7OperationImportDataBin param = this.operationParams as ais7OperationImportDataBin;
                int invokeResult = 0;

                if (driver.ExportImport4EachIsso && param.contents.Support4EachIsso)
                {
                    if (!param.contents.FindTable(TableInfo.Name))
                    {
                        this.FinishOperation(new OperationResultWarning("Таблица отсутствует"));
                        return;
                    }

                    DataTable dtImport = param.contents.GetDataChunk(TableInfo.Name);

                    // Records the ISSO codes that were actually found in the package and imported;
                    // the rest of the selection is handled after the loop.
                    List<int> iissoInImport = new List<int>();

                    while (dtImport != null)
                    {
                        int issoCount = 0;
                        if (dtImport.Rows.Count > 0)
                        {
                            // The distinct C_ISSO codes in this chunk. The (int) cast requires
                            // C_ISSO to hold non-null integer values.
                            List<int> iissoList =
                                dtImport.Select().ToList().ConvertAll(i => (int)i["C_ISSO"]).
                                    ToList().Distinct().ToList();

                            // The count is taken before filtering, so progress is weighted by
                            // every ISSO in the chunk, not only the selected ones.
                            issoCount = iissoList.Count;
                            // Keeps only the codes the user selected for import.
                            iissoList.RemoveAll(i => !param.issoListToImport.Contains(i));

                            foreach (int isso in iissoList)
                            {
                                string whereFilter = string.Format("c_isso = {0}", isso);

                                // For ISSO 12, the filter is "c_isso = 12". That filter loads the
                                // destination rows of that ISSO and also limits which chunk rows
                                // ImportTable merges into them.
                                using (DataTable dtImportOneIsso = param.dbImport.GetTable(TableInfo.Name, whereFilter))
                                    invokeResult +=
                                        ImportTable(dtImportOneIsso, dtImport, whereFilter, param.dbImport);
                            }

                            //Перенесем в список обработанных
                            iissoInImport.AddRange(iissoList);
                        }

                        // The multiplication is done in long to avoid overflow. For example,
                        // Position 500, FileLength 1000 and issoCount 2 give a progress step of
                        // 100.
                        IncProgress((long)((param.contents.Position * 100L * issoCount) / param.contents.FileLength));

                        // The chunk is emptied before the next one is fetched, so only one chunk's
                        // rows are held at a time.
                        dtImport.Rows.Clear();
                        dtImport = param.contents.GetDataChunk(TableInfo.Name);
                    }

                    // Selected ISSOs that never appeared in the package have their rows deleted
                    // from this table. For example, selecting 1, 2 and 3 when the package held
                    // only 1 and 3 runs "delete from <table> where C_ISSO in (2)".
                    var deleteIissoList =
                        param.issoListToImport.Except(iissoInImport).Distinct().Select(item => item.ToString()); ;

                    if (deleteIissoList.Count() > 0)
                        invokeResult += param.dbImport.ExecSQL("delete from " + TableInfo.Name + " where C_ISSO in (" + String.Join(",", deleteIissoList) + ")");

                    // Reports the total of all rows saved plus rows deleted.
                    FinishOperation(invokeResult);
                }
                else
                {
                    // Whole-table mode. GetData returns the entire table at once, and null means
                    // the package does not contain it.
                    DataTable dtImport = param.contents.GetData(TableInfo.Name);
                    if (dtImport == null)
                    {
                        this.FinishOperation(new OperationResultWarning("Таблица отсутствует"));
                        return;
                    }
                    // Uses the ISSOs selected for import, or the operation's full issoList when
                    // nothing is selected. For example, codes 4 and 9 give "C_ISSO in (4,9)".
                    string filter = String.Format("C_ISSO in ({0})",
                                                  String.Join(",",
                                                              (param.issoListToImport.Count > 0
                                                                   ? param.issoListToImport
                                                                   : param.issoList.ToList()
                                                              ).Select(item => item.ToString())));
                    var rows = dtImport.Select(filter);
                    // CopyToDataTable throws on an empty row set, so in that case the loaded table
                    // is cleared instead, which keeps its columns.
                    if (rows.Any()) dtImport = rows.CopyToDataTable();
                    else dtImport.Clear();
                    using (DataTable tbDestination = param.dbImport.GetTable(TableInfo.Name, filter))
                    {
                        // A null filter makes ImportTable merge every source row into the
                        // destination rows of the same ISSOs.
                        invokeResult = ImportTable(tbDestination, dtImport, null, param.dbImport);
                    }
                    FinishOperation(invokeResult);
                }
            }
            catch (Exception ex)
            {
                this.FinishOperation(new OperationResultError() { Message = ex.Message, });
            }
        }

        private aisAccess getAccess(string columnName)
        {
            return TableInfo[columnName].Access;
        }

        /// <summary>
        /// Обрабатыает результаты. Если запись есть в destinationTable, обновляет ее
        /// </summary>
        /// <param name="destTable">Исходая таблица (дб)</param>
        /// <param name="sourceTable">Новые данные</param>
        /// <param name="filter">Фильтр, который определяет одинаковые записи и запись в исходной таблице и ресурсной</param>
        /// <returns>Количество обновленных строк</returns>
        protected int ImportTable(DataTable destTable, DataTable sourceTable, string filter, IaisDatabase dbObject)
        {
            // For each source row, ImportTable finds the destination row with the same key values
            // and updates it, or adds a new row. It then removes every destination row that has no
            // matching source row, both from the database and from destTable. The remaining
            // changes are saved with UpdateData. Afterwards destTable is left empty and
            // sourceTable is disposed, and an Int32.MinValue result from UpdateData is reported as
            // 0.
            int invokeResult = 0;

            foreach (DataRow sourceRow in (filter == null) ? sourceTable.Select() : sourceTable.Select(filter))
            {
                // Key condition in DataTable filter syntax, built from the source row's key
                // values.
                string existKeyPredicate = TableInfo.GetKeysSQL(sourceRow, aisDbValueString.ProgramFilter);
                DataRow destRow = destTable.Select(existKeyPredicate).FirstOrDefault();
                if (destRow == null)
                {
                    destRow = destTable.NewRow();


                    // New rows get each NotNull column's default, when one is declared and the
                    // cell is still DBNull. A default that cannot be assigned is ignored, and
                    // source values copied below override the defaults.
                    foreach (aisDbColumn colSrc in this.TableInfo.Columns)
                        if (colSrc.NotNull)
                            if (destRow.Table.Columns.Contains(colSrc.Name))
                                if (colSrc.Default != null && colSrc.Default != "")
                                    if (destRow[colSrc.Name] == DBNull.Value)
                                    {
                                        try { destRow[colSrc.Name] = colSrc.DefValue; }
                                        catch { }

                                    }

                    // C_DATABASE takes the current application's database id when that id is
                    // non-zero; otherwise the imported value is kept.
                    if (destTable.Columns["C_DATABASE"] != null)
                        destRow["C_DATABASE"] = AisModuleCore.aisAppCoordinator.Instance.DatabaseId != 0 ? (object)AisModuleCore.aisAppCoordinator.Instance.DatabaseId : sourceRow["C_DATABASE"];
                    // A column is copied only if it exists in destTable and is either writable or
                    // NotNull. A DBNull value is never written into a NotNull column, so the
                    // defaults set above survive.
                    foreach (DataColumn col in sourceTable.Columns)
                        if (destTable.Columns[col.ColumnName] != null)
                            if (getAccess(col.ColumnName) == aisAccess.RW || TableInfo[col.ColumnName].NotNull)
                                if (!TableInfo[col.ColumnName].NotNull || !(sourceRow[col.ColumnName] == DBNull.Value))
                                    destRow[col.ColumnName] = sourceRow[col.ColumnName];
                    destTable.Rows.Add(destRow);
                }
                else
                {
                    // Existing rows are updated only in fields whose values differ. The column
                    // must be writable, or the application must be the web client, and a DBNull is
                    // never written into a NotNull column.
                    foreach (DataColumn col in sourceTable.Columns)
                        if (destTable.Columns[col.ColumnName] != null)
                            if (!aisDbDataTypeEnumerator.IsFieldsEqual(TableInfo[col.ColumnName].DataType, destRow[col.ColumnName], sourceRow[col.ColumnName]))
                        {
                            if ((getAccess(col.ColumnName) == aisAccess.RW || AisModuleCore.aisAppCoordinator.Instance.AppType == aisApplicationType.WebClient))
                                if (!TableInfo[col.ColumnName].NotNull || !(sourceRow[col.ColumnName] == DBNull.Value))
                                    destRow[col.ColumnName] = sourceRow[col.ColumnName];
                        }
                }
            }

            int i = 0;
            // The destination columns that sourceTable lacks. They are passed to GetKeysSQL when
            // building the filter that is run against sourceTable.
            List<string> removal = new List<string>();
            foreach (DataColumn col in destTable.Columns)
                if (!sourceTable.Columns.Contains(col.ColumnName))
                    removal.Add(col.ColumnName);
            // The index advances only when a row is kept, because removing a row shifts the
            // following rows down.
            while (i < destTable.Rows.Count)
            {
                DataRow destRow = destTable.Rows[i];
                string existKeyPredicate = TableInfo.GetKeysSQL(destRow, removal.ToArray(), aisDbValueString.ProgramFilter);
                if (sourceTable.Select(existKeyPredicate).Length == 0)
                {
                    // The delete runs directly in the database, with the key condition in SQL
                    // form. The row is then taken out of destTable so UpdateData does not process
                    // it.
                    dbObject.ExecSQL(String.Format("delete from {0} where {1}", TableInfo.Name, TableInfo.GetKeysSQL(destRow, aisDbValueString.SQLquery)));
                    destTable.Rows.Remove(destRow);
                }
                else
                    i++;
            }

            invokeResult = dbObject.UpdateData(dbSettings, destTable);
            // Clearing the rows and accepting changes leaves destTable empty with nothing pending.
            destTable.Rows.Clear();
            destTable.AcceptChanges();
            sourceTable.Dispose();

            return invokeResult == Int32.MinValue ? 0 : invokeResult;

        }
    }
}
