/*
 * Imports tables from a file made of concatenated serialized XMLExportTable fragments. Init must
 * run first: it scans the whole file once, records the byte offset of each fragment and collects
 * the values of referencing columns into shared static DataTables. Instances then work from that
 * static state. StartImportChConstraintTh checks those collected values against the referenced
 * tables in the database. StartImportDataTh seeks back to the recorded offsets, deserializes the
 * fragments and merges them into database tables through ImportTable, which inserts, updates,
 * deletes and saves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Ais7ImportExportCore;
using AisModuleCore;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisLog;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using Ais7Sequrity;
using AisDatabaseCore.Drivers;
using System.Xml;

namespace Ais7ClientModuleImportExport.ImportItem
{
    /// <summary>
    /// Abstract base for one table's import step; every instance shares the static index and
    /// constraint data built by the last Init call.
    /// </summary>
    internal abstract class ais7XMLImportTable : ais7BaseItem
    {
        #region Делегаты
        private delegate void SetTreeListNode(DevExpress.XtraTreeList.TreeList tList, DevExpress.XtraTreeList.Nodes.TreeListNode node);
        #endregion

        #region Статические переменные
        /// <summary>
        /// Maps a table name, or "name:ISSO code", to the byte offset where the fragment starts.
        /// The plain name keeps the first fragment seen; an ISSO key keeps the last one.
        /// </summary>
        private static Dictionary<string, long> tables = new Dictionary<string, long>();
        private static string m_FileName;
        /// <summary>
        /// One DataTable per table name, holding only the columns that reference other tables, with
        /// rows appended from every fragment of that table.
        /// </summary>
        private static Dictionary<string, DataTable> constraints = new Dictionary<string, DataTable>();
        /// <summary>
        /// Built once on first use and reused; the extra types let untyped row values come back as
        /// these primitive types.
        /// </summary>
        private static XmlSerializer m_Serializer;
        #endregion

        #region Инициализация
        /// <summary>
        /// Clears the previous index, so only the most recently scanned file can be read
        /// afterwards. Any parse error, unknown table or unknown column propagates out after the
        /// file is closed.
        /// </summary>
        public static void Init(string fileName)
        {
            m_FileName = fileName;
            tables.Clear();
            constraints.Clear();
            FileStream file = new FileStream(fileName, FileMode.Open);
            try
            {
                while (!file.EOF())
                {
                    // The offset is taken before reading because GetFragment leaves the stream at
                    // the '<' that starts the next fragment.
                    long pos = file.Position;
                    string fragment = GetFragment(file);
                    XmlSerializer xs = m_Serializer ?? (m_Serializer = new XmlSerializer(typeof(ExportItem.XMLExportTable), new Type[] {
                        typeof(int),
                        typeof(short),
                        typeof(bool),
                        typeof(String),
                        typeof(DBNull),
                        typeof(double),
                        typeof(DateTime),
                        typeof(Byte[])}));

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(fragment);
                    using (XmlNodeReader reader = new XmlNodeReader(xmlDoc.DocumentElement))
                    {
                        ExportItem.XMLExportTable table = (ExportItem.XMLExportTable)xs.Deserialize(reader);
                        FillConstraints(table);
                        // Only the first fragment is reachable by the plain table name.
                        if (!tables.ContainsKey(table.tableName))
                            tables.Add(table.tableName, pos);
                        // фрагмент каждого ИССО - под именем таблицы с кодом ИССО
                        int issoCol = Array.IndexOf(table.columns, "C_ISSO");
                        // Keys the fragment by the C_ISSO value of its first row, so each fragment
                        // is expected to hold one ISSO. For example, table T with C_ISSO 15 gives
                        // the key "T:15".
                        if (issoCol >= 0 && table.rows.Length > 0)
                            tables[table.tableName + ":" + table.rows[0].value[issoCol]] = pos;
                    }
                }
            }
            finally
            {
                file.Close();
            }
        }
        #endregion

        /// <summary>
        /// Appends a table's referencing column values to its constraints DataTable. It throws if
        /// the table or any file column is unknown to the security module's metadata.
        /// </summary>
        private static void FillConstraints(ExportItem.XMLExportTable table)
        {
            DataTable dt;
            if (!constraints.ContainsKey(table.tableName))
            {
                dt = new DataTable();
                constraints.Add(table.tableName, dt);
            }
            else
                dt = constraints[table.tableName];

            IaisSequrity sec = aisAppCoordinator.Instance.GetModule<IaisSequrity>();
            aisDbTable ti = sec.DbTableInfo(table.tableName);
            if (ti != null)
                ti.InitChildren();
            else
                throw new Exception(string.Format("В импортируемом файле содержится несуществующая таблица : {0}", table.tableName));

            var sourceCols = new List<int>();

            // столбцы, ссылающиеся на другие таблицы
            for (int i = 0; i < table.columns.Count(); i++)
            {
                var col = table.columns[i];

                aisDbColumn colDef = (aisDbColumn)ti.Columns[col];
                if (colDef == null)
                {
                    throw new Exception(string.Format("Параметр [{0}].[{1}] в базе данных не найден. Импорт сведений из файла невозможен.", ti.Caption, col));
                }
                else
                {
                    // References that are also part of the primary key are left out of the
                    // integrity check.
                    if (colDef.ColumnReference != null && !colDef.ColumnReference.IsPrimaryForeignKey)
                        sourceCols.Add(i);
                }
            }

            // Columns are created only from the first fragment that has referencing columns. Later
            // rows are written by position, so every fragment must list these columns in the same
            // order.
            if (dt.Columns.Count == 0)
            {
                for (int i = 0; i < sourceCols.Count; i++)
                    dt.Columns.Add(table.columns[sourceCols[i]], ti[table.columns[sourceCols[i]]].SysDataType);
            }

            foreach (var row in table.rows)
            {
                var dtRow = dt.NewRow();
                // DBNull cells are left unset, so they stay null in the DataTable.
                for (int i = 0; i < sourceCols.Count; i++)
                    if (!(row.value[sourceCols[i]] is DBNull))
                        dtRow[i] = row.value[sourceCols[i]];

                dt.Rows.Add(dtRow);
            }
        }

        /// <summary>
        /// Returns null for an unindexed key. Otherwise it reopens the file, seeks to the stored
        /// offset and reads exactly one fragment.
        /// </summary>
        public static string GetFragment(string tableName)
        {
            if (!tables.ContainsKey(tableName)) return null;
            using (FileStream file = new FileStream(m_FileName, FileMode.Open))
            {
                file.Seek(tables[tableName], SeekOrigin.Begin);
                return GetFragment(file);
            }
        }
        /// <summary>
        /// Reads the stream one byte at a time into tmp while tracking the text of the current tag.
        /// It stops after the closing XMLExportTable tag, or at the end of the stream if that tag
        /// never appears.
        /// </summary>
        private static string GetFragment(Stream reader)
        {
            List<byte> tooFlush = new List<byte>();

            bool inTag = false;

            List<byte> tmp = new List<byte>();
            while (!reader.EOF())
            {
                char c = reader.GetChar();
                tmp.Add((byte)c);
                if (c == '<')
                {
                    tooFlush.Clear();
                    inTag = true;
                }

                if (inTag)
                    tooFlush.Add((byte)c);

                if (c == '>')
                {
                    inTag = false;
                    StreamReader flushReader = new StreamReader(new MemoryStream(tooFlush.ToArray()));
                    var flush = flushReader.ReadToEnd();
                    flushReader.Close();
                    // NUL characters are stripped before comparing, so the closing tag still
                    // matches if the bytes contain NULs.
                    if (flush.Replace("\0", "").Equals("</XMLExportTable>"))
                    {
                        break;
                    }
                }

            }
            // Keeps the bytes between the closing tag and the next '<' in the result.
            while (!reader.EOF())
            {
                char c = reader.GetChar();
                if (c == '<')
                {
                    // Steps back one byte so the next fragment read starts at its '<'; this needs
                    // a seekable stream.
                    reader.Seek(-1, SeekOrigin.Current);
                    break;
                }
                tmp.Add((byte)c);
            }

            // The collected bytes are decoded by StreamReader, which defaults to UTF-8 and honours
            // a byte order mark.
            StreamReader str = new StreamReader(new MemoryStream(tmp.ToArray()));
            String s = str.ReadToEnd();
            str.Close();

            return s;
        }
        public ais7XMLImportTable(aisClientLogger logger, ais7IEOperationBase.DIsSkipped isSkipped, aisDbObject obj)
            : base(logger, isSkipped, obj)
        {
        }

        /// <summary>
        /// Moves the focus of the tree list to the given node; its signature matches the
        /// SetTreeListNode delegate.
        /// </summary>
        private void setTreeListNode(DevExpress.XtraTreeList.TreeList tList, DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            tList.FocusedNode = node;
        }

        /// <summary>
        /// Numbers are written unquoted in invariant culture, so 3.5 becomes 3.5. Anything else is
        /// single-quoted with embedded quotes doubled, so O'Neil becomes 'O''Neil'.
        /// </summary>
        private static string ToSqlLiteral(object value)
        {
            if (value is int || value is long || value is short || value is byte || value is decimal || value is double || value is float)
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            return "'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
        }

        /// <summary>
        /// For each referencing column of this table, counts how many of its distinct non-null
        /// values exist in the referenced column. For example, with values 1, 2 and 3, a count of 2
        /// means one reference is missing, and an error is logged. Errors do not stop the loop. It
        /// requires Init to have seen this table.
        /// </summary>
        private void StartImportChConstraintTh()
        {
            bool hasError = false;
            foreach (aisDbColumn colInfo in TableInfo.Columns)
            {
                if (colInfo.ColumnReference != null && !colInfo.ColumnReference.IsPrimaryForeignKey) // поиск ссылок не из таблицы, которая экспортируется(join таблица въявном виде или нет в таблице)
                {
                    if (!(constraints[TableInfo.Name].Columns.IndexOf(colInfo.Name) == -1))
                    {
                        try
                        {
                            // ToTable(true, ...) yields distinct values, so the count can be
                            // compared with the number of values.
                            DataRow[] rows = constraints[TableInfo.Name].AsDataView().ToTable(true, colInfo.Name).Select(string.Format("{0} is not null", colInfo.Name));
                            DataTable forCheckRows;
                            if (rows.Count() > 0)
                                forCheckRows = rows.CopyToDataTable();
                            else
                                forCheckRows = new DataTable();

                            string s = "";
                            // An empty result table has no columns, so nothing is listed and no
                            // query runs.
                            if (forCheckRows.Columns.Count == 1)
                            {
                                foreach (DataRow row in forCheckRows.Rows)
                                    if (!row.IsNull(0))
                                        s += ToSqlLiteral(row[0]) + ",";
                            }

                            if (s != "")
                            {
                                // Drops the trailing comma left by the loop above.
                                s = s.Substring(0, s.Length - 1);

                                string sql = string.Format("select count(*) from {0} where {1} in ({2})", colInfo.RefTable, colInfo.RefColumn, s);
                                int cnt = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>(sql);

                                if (cnt < forCheckRows.Rows.Count)
                                {
                                    this.logger.Write(string.Format("Ссылочная целостность нарушена для {0}.{1}", TableInfo.Name, colInfo.Name), aisLogItemType.Error);
                                    hasError = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            this.logger.Write(ex);
                            hasError = true;
                        }
                        // On skip the method returns without calling FinishOperation.
                        if (isSkipped()) return;
                    }
                }
            }
            if (!hasError)
            {
                this.logger.Write(string.Format("Ссылочная целостность для {0} проверена. Ошибок нет.", TableInfo.Name));
                this.FinishOperation(new OperationResultSuccess());
            }
            else
                this.FinishOperation(new OperationResultError());
        }
        #region Методы - Обработка данных
        /// <summary>
        /// Works in one of two modes, chosen per table by its driver: one fragment per selected
        /// ISSO, or a single whole-table fragment filtered by the ISSO filter. The reported count
        /// is the sum of rows saved by ImportTable.
        /// </summary>
        private void StartImportDataTh()
        {
            int cnt = 0;

            if (aisDataTableDriver.Create(this.TableInfo.Name).ExportImport4EachIsso)
            {
                double cntVal = 0;
                // Splits 100 evenly across the ISSOs. For example, with 4 ISSOs IncProgress
                // receives 25, 50, 75 and 100.
                double deltaVal = 100d / operationParams.issoList.Count();
                foreach (int currentIsso in operationParams.issoList)
                {
                    string tableFragment = GetFragment(TableInfo.Name + ":" + currentIsso);
                    // ISSOs that have no fragment in the file are skipped.
                    if (tableFragment == null) continue;

                    XmlSerializer xs = new XmlSerializer(typeof(ExportItem.XMLExportTable));
                    ExportItem.XMLExportTable sourceTable;
                    using (TextReader tr = new StringReader(tableFragment))
                    {
                        sourceTable = (ExportItem.XMLExportTable)xs.Deserialize(tr);
                    }
                    int issoNum = -1;
                    for (int i = 0; i < sourceTable.columns.Count(); i++)
                    {
                        if (sourceTable.columns[i] == "C_ISSO")
                        {
                            // The cast needs the deserialized C_ISSO value to be a boxed int.
                            issoNum = (int)sourceTable.rows[0].value[i];
                            break;
                        }
                    }

                    var destTable = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable(TableInfo.Name, issoNum);

                    cnt = cnt + ImportTable(destTable, sourceTable);
                    cntVal = cntVal + deltaVal;
                    this.IncProgress(Convert.ToInt64(cntVal));

                    destTable.Dispose();

                    // Skipping returns before FinishOperation, discarding the accumulated count.
                    if (isSkipped()) return;
                }
            }
            else
            {
            // A null fragment, meaning the table is missing from the file, makes StringReader
            // throw.
            string tableFragment = GetFragment(TableInfo.Name);

            XmlSerializer xs = new XmlSerializer(typeof(ExportItem.XMLExportTable));
            ExportItem.XMLExportTable sourceTable;
            using (TextReader tr = new StringReader(tableFragment))
            {
                sourceTable = (ExportItem.XMLExportTable)xs.Deserialize(tr);
            }

            
                var destTable = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable(TableInfo.Name, operationParams.issoFilterWoWhere);

                cnt = ImportTable(destTable, sourceTable);

                destTable.Dispose();

                if (isSkipped()) return;
            }

            this.FinishOperation(cnt);
        }

        /// <summary>
        /// Merges the source rows into destTable by primary key. It inserts or updates rows,
        /// deletes from the database the rows missing from the source, then saves with UpdateData
        /// and empties destTable.
        /// </summary>
        private int ImportTable(DataTable destTable,ExportItem.XMLExportTable sourceTable)
        {
            #region - Обновление или добавление записи -
            foreach (ExportItem.XMLExportRow row in sourceTable.rows)
            {
                string whrSql = TableInfo.GetKeysSQL(row.value, aisDbValueString.vInSQL);
                // At most the first matching destination row is updated.
                var dest = destTable.Select(whrSql);

                if (dest.Length == 0)
                {
                    DataRow newRow = destTable.NewRow();

                    // NotNull columns that have a default get it first; a default that fails to
                    // convert is ignored and the cell stays null.
                    foreach (aisDbColumn col in TableInfo.Columns)
                        if (col.NotNull && col.Default != null && col.Default != "")
                        {
                            try
                            {
                                newRow[col.Name] = col.DefValue;
                            }
                            catch { }
                        }
                    // A new row's C_DATABASE is set to the current database id, but a file value
                    // for that column then overwrites it.
                    if (destTable.Columns["C_DATABASE"] != null) newRow["C_DATABASE"] = aisAppCoordinator.Instance.DatabaseId;

                    // заполняем данные в строке согласно информации в xml файле
                    for (int i = 0; i < sourceTable.columns.Count(); i++)
                    {
                        var col = sourceTable.columns[i];
                        if (destTable.Columns[col] != null)
                            if (!(row.value[i] is DBNull))
                                newRow[col] = row.value[i];
                    }
                    destTable.Rows.Add(newRow);
                }
                else
                {
                    for (int i=0; i<sourceTable.columns.Count();i++)
                    {
                        var col = sourceTable.columns[i];
                        // Only cells that differ are assigned, to avoid marking unchanged rows as
                        // modified. Null values in the file never clear existing data.
                        if (destTable.Columns[col] != null)
                            if (!(aisDbDataTypeEnumerator.IsFieldsEqual(TableInfo[col].DataType, dest[0][col], row.value[i])))
                                if (!(row.value[i] is DBNull))
                                    dest[0][col] = row.value[i];
                    }
                }
            }
            #endregion
            #region - Удаление несуществующих - 
            List<string> except = new List<string>();
            foreach (DataColumn col in destTable.Columns)
            {
                if (!sourceTable.columns.Contains(col.ColumnName))
                    except.Add(col.ColumnName);
            }

            // The index advances only when a row is kept, because Remove shifts the later rows
            // down.
            for (int i = 0; i < destTable.Rows.Count; )
            {
                DataRow row = destTable.Rows[i];
                string whrSql = TableInfo.GetKeysSQL(row, except.ToArray(), aisDbValueString.vInSQL);

                // A destination row whose key is not found in the source is deleted directly in
                // the database. It is then removed from the collection, not marked deleted, so
                // UpdateData does not delete it again.
                if (sourceTable.Select(TableInfo.PrimaryKeys, TableInfo.GetKeys(row)).Length == 0)
                {
                    aisAppCoordinator.Instance
                        .GetModule<IaisDatabase>()
                        .ExecSQL
                            (string.Format("delete from {0} where {1}",
                                TableInfo.Name,
                                TableInfo.GetKeysSQL(row, aisDbValueString.vParam)));
                    destTable.Rows.Remove(row);
                }
                else
                    i++;
            }
            #endregion
            // все хорошо, сохраняем в базу данных.

            int result = aisAppCoordinator.Instance.GetModule<IaisDatabase>().UpdateData(destTable);

            // Empties the table after saving, so the saved rows are not kept in memory.
            destTable.Rows.Clear();
            destTable.AcceptChanges();

            // An int.MinValue result from UpdateData is reported as zero rows.
            return result == int.MinValue ? 0 : result;
        }

        #endregion
    }
}
