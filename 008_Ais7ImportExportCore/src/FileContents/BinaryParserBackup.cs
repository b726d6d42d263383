/*
 * Reads a backup binary file and also restores or dumps the database through directories of
 * per-table COPY files. Init reads only the version and header. CheckDatabaseEquality then walks
 * the remaining elements: it indexes their offsets, collects table names and compares each table's
 * column count with the live database. ChangeReferentialIntegrity, DoImport and DoExport apply the
 * same trigger, logging and COPY steps as ais7BackupImport and aisBackupExport. The private
 * helpers batch row changes into UpdateData, build WHERE clauses and compare row value arrays.
 * EqualityComparer and ItemsToCompare support comparing rows by key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using MimeBex;
using System.IO;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisLog;
using AisModuleCore;
using System.Collections;

namespace Ais7ImportExportCore.FileContents
{
    class BinaryParserBackup : BinaryParserBase
    {
        /// <summary>
        /// Filled by CheckDatabaseEquality in file order. After a mismatch it still holds every
        /// table read so far, including the failing one.
        /// </summary>
        public List<string> TableNamesToImport { get; set; } = new List<string>();
        public bool IsEqual { get; set; }
        /// <summary>
        /// Registers the fixed version (offset 0) and header (offset 4) entries and reads the
        /// header, leaving the stream at the first tagged element; the rest is indexed later by
        /// CheckDatabaseEquality.
        /// </summary>
        public override void Init(aisBinaryIStream istream)
        {
            stream = istream;

            types.Add(typeof(BinaryElementVersion));
            map.Add(0, 0);
            types.Add(typeof(BinaryElementHeader));
            map.Add(4, 1);

            var hdr = new BinaryElementHeader();
            hdr.Read(stream);
        }

        /// <summary>
        /// Call after Init, with the stream at the first tagged element. Each Scheme element is
        /// indexed and read into lastScheme. Each Data element is indexed and its table is looked
        /// up in the aisDatabase module and compared by column count only; then its rows are
        /// stepped over. The first mismatch logs an error and returns false, leaving the stream
        /// mid-file and the index partial.
        /// </summary>
        public bool CheckDatabaseEquality()
        {
            aisLogger.Write("ais7BackupLog.log", "1) Проверка таблиц на идентичность...");
            while (!stream.EOF)
            {
                var tag = stream.ReadInt16();

                switch ((BinaryElementTag)tag)
                {
                    case BinaryElementTag.Scheme:
                        {
                            types.Add(typeof(BinaryElementTableScheme));
                            // The key is the tag's offset, because reading the tag moved the
                            // stream two bytes past it: a tag read at 300 is keyed 300 with the
                            // stream at 302.
                            map.Add(stream.Position - sizeof(Int16), types.Count - 1);
                            int count;
                            lastScheme.scheme = stream.ReadDataTableSchema(out count);
                            Console.WriteLine("Чтение таблицы " + lastScheme.scheme.TableName + "...");
                            TableNamesToImport.Add(lastScheme.scheme.TableName);
                            break;
                        }
                    case BinaryElementTag.Data:
                        {
                            types.Add(typeof(BinaryElementRowCollection));
                            map.Add(stream.Position - sizeof(Int16), types.Count - 1);
                            var recCount = stream.ReadInt32();
                            var ta = aisAppCoordinator.Instance.GetModule<aisDatabase>()[lastScheme.scheme.TableName];
                            // Only the number of columns is compared, for example 5 in the file
                            // against 5 in the database passes whatever the names or types are.
                            if (ta.Columns.Count != lastScheme.scheme.Columns.Count)
                            {
                                aisLogger.Write("ais7BackupLog.log", "\nНевозможно выполнить импорт таблицы " + lastScheme.scheme.TableName + " из-за несоответствия таблиц по количеству или типу её столбцов", aisLogItemType.Error, aisLogVerbosity.Informational);
                                return false;
                            }
                            aisLogger.Write("Таблица " + lastScheme.scheme.TableName + " идентична таблице из БД.");
                            for (int __cnt = 0; __cnt < recCount; __cnt++)
                            {
                                // The schema is passed so the stream can step over each row's
                                // fields.
                                stream.SkipDataRow(lastScheme.scheme);
                            }
                            lastScheme.scheme.Clear();
                            GC.Collect();
                            break;
                        }
                    default:
                        throw new UnknownElementException("Неопознанный элемент с тегом " + tag.ToString());
                }
            }
            // Rewinds to offset 4, the header entry, so a following FetchNext starts at the header
            // and then finds every element in map.
            stream.Position = 4;
            return true;
        }

        /// <summary>
        /// enable false disables all triggers on every public base table, including PostgreSQL's
        /// internal foreign-key triggers, and makes the tables unlogged; true reverses both and
        /// logs the elapsed time.
        /// </summary>
        public void ChangeReferentialIntegrity(bool enable)
        {
            Stopwatch sw = Stopwatch.StartNew();
            sw.Start();
            var listOfTables = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select * from information_schema.tables where table_schema='public' and table_type='BASE TABLE'").AsEnumerable().Select(r => r.Field<string>("table_name")).ToList();
            var action = enable ? "enable" : "disable";
            foreach (var table in listOfTables)
            {
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL($"alter table {table} {action} trigger all;");
            }
            var logged = enable ? "logged" : "unlogged";
            var database = aisAppCoordinator.Instance.GetModule<aisDatabase>();
            // A fresh visited list per root means a shared dependency receives its ALTER once for
            // every root that reaches it.
            foreach (var table in listOfTables)
            {
                RecursiveChangeLogTable(table, logged, new List<string>(), database);
            }
            sw.Stop();
            aisLogger.Write(Path.Combine(aisAppCoordinator.AppDir, "Ais7BackupLog.log"), $"{sw.ElapsedMilliseconds} - потраченное время на логирование таблиц.");
        }

        /// <summary>
        /// Post-order depth-first walk: the table is marked visited first, so reference cycles end,
        /// and it is altered only after its dependencies. Example when switching to unlogged, where
        /// B is referenced by A: starting at B visits A first, sets A unlogged, then sets B.
        /// </summary>
        private void RecursiveChangeLogTable(string tableName, string logged, List<string> alreadyLogged, aisDatabase aisDatabase)
        {
            var table = aisDatabase[tableName];
            alreadyLogged.Add(tableName);
            Console.WriteLine(tableName);
            if(!(table is aisDbView))
            {
                // в logged сначала переводятся таблицы, на которые ссылается эта, в unlogged - ссылающиеся на нее
                var depends = logged == "logged" ? table.Depends : table.DependsOn;
                if (depends.Count > 0)
                {
                    foreach (var dependTableName in depends)
                    {
                        if (!alreadyLogged.Contains(dependTableName))
                            RecursiveChangeLogTable(dependTableName, logged, alreadyLogged, aisDatabase);
                    }
                }
                if (alreadyLogged.Contains(tableName))
                {
                    aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL($"alter table {tableName} set {logged}");
                }
            }
        }

        /// <summary>
        /// path is a directory of &lt;table&gt;.bin files. Every public base table is emptied and
        /// refilled from its file, and the finally block restores triggers and logged mode even
        /// when a load throws.
        /// </summary>
        public void DoImport(string path)
        {
            aisLogger.Write("ais7BackupLog.log", "Отключаем ссылочную целостность для импортируемых таблиц...");
            ChangeReferentialIntegrity(false);
            try
            {
            var tables = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select * from information_schema.tables where table_schema='public' and table_type='BASE TABLE'");
            foreach (var table in tables.AsEnumerable().Select(r => r.Field<string>("table_name")).ToList())
            {
                var rowCount = Convert.ToInt32(aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL("delete from " + table));
                aisLogger.Write(Path.Combine(aisAppCoordinator.AppDir, "Ais7BackupLog.log"), $"{table}. Удалено {rowCount} записей.");
                var fileName = Path.Combine(path, table + ".bin");
                // The file is opened by the database server, so the path must be valid on the
                // server host; doubled quotes keep the SQL literal intact.
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL($"copy {table} from '{fileName.Replace("'", "''")}' with ENCODING 'UTF-8' binary");
                var addedRowCount = Convert.ToInt32(aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select count(*) from " + table));
                aisLogger.Write(Path.Combine(aisAppCoordinator.AppDir, "Ais7BackupLog.log"), $"{table}. Восстановлено {addedRowCount} записей.");
            }
            }
            finally
            {
            aisLogger.Write("ais7BackupLog.log", "Включаем ссылочную целостность для импортируемых таблиц...");
            ChangeReferentialIntegrity(true);
            }
        }

        /// <summary>
        /// Writes one &lt;table&gt;.bin per public base table into path, using server-side binary
        /// COPY, and logs a separate count(*) of each table.
        /// </summary>
        public void DoExport(string path)
        {
            var tables = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select * from information_schema.tables where table_schema='public' and table_type='BASE TABLE'");
            foreach (var table in tables.AsEnumerable().Select(r => r.Field<string>("table_name")).ToList())
            {
                var fileName = Path.Combine(path, table + ".bin");
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL($"copy {table} to '{fileName.Replace("'", "''")}' with ENCODING 'UTF-8' binary");
                var addedRowCount = Convert.ToInt32(aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select count(*) from " + table));
                aisLogger.Write(Path.Combine(aisAppCoordinator.AppDir, "Ais7BackupLog.log"), $"{table}. Скопировано {addedRowCount} записей.");
            }
        }

        /// <summary>
        /// Steps the stream over count rows laid out by table, then empties lastScheme's table, not
        /// the argument.
        /// </summary>
        void SeekTable(DataTable table, int count)
        {
            for (int __cnt = 0; __cnt < count; __cnt++)
            {
                stream.SkipDataRow(table);
            }

            lastScheme.scheme.Clear();
        }

        #region Вспомогательные методы
        /// <summary>
        /// Buffers rows until maxCount of them are held, then sends the batch through UpdateData.
        /// Each call adds tableRow and records its intended state at the same index in listTypes.
        /// With maxCount 3, the first two calls only buffer and the third flushes all three rows.
        /// Passing finalupdate true adds nothing and flushes whatever is buffered.
        /// </summary>
        void AddAndUpdate(DataTable table, object[] tableRow, DataRowState state, int maxCount, IList<DataRowState> listTypes, bool finalupdate = false)
        {
            if (!finalupdate)
            {
                var row = table.NewRow();
                row.ItemArray = tableRow;
                table.Rows.Add(row);
                listTypes.Add(state);
            }

            if (table.Rows.Count < maxCount && !finalupdate) return;
            // AcceptChanges first makes every row Unchanged, because DataRow.SetAdded and
            // SetModified throw InvalidOperationException on rows in any other state.
            table.AcceptChanges();
            for (int j = 0; j < table.Rows.Count; j++)
            {
                switch (listTypes[j])
                {
                    case DataRowState.Modified:
                        table.Rows[j].SetModified();
                        break;
                    case DataRowState.Deleted:
                        table.Rows[j].Delete();
                        break;
                    case DataRowState.Added:
                        table.Rows[j].SetAdded();
                        break;
                    // A recorded state other than Modified, Deleted or Added, for example
                    // Unchanged, aborts the flush.
                    default:
                        throw new ArgumentOutOfRangeException(nameof(state), state, null);
                }
            }

            var t = aisAppCoordinator.Instance.GetModule<IaisDatabase>().UpdateData(table);
            // Clearing both lists together keeps row index j and listTypes[j] aligned for the next
            // batch.
            table.Clear();
            listTypes.Clear();
        }

        /// <summary>
        /// When primaryOnly is true, PrimaryKeys[i] is paired with tableRow[i], so tableRow must
        /// start with the key values in PrimaryKeys order. At least one key, or column, is needed:
        /// with none the builder stays empty and Remove throws ArgumentOutOfRangeException.
        /// </summary>
        string GetWhereClause(aisDbTable table, List<object> tableRow, bool primaryOnly = true, string separator = "and")
        {
            var sb = new StringBuilder();
            if(primaryOnly)
            {
                for (int i = 0; i < table.PrimaryKeys.Length; i++)
                    sb.Append(table.PrimaryKeys[i] + "=" + tableRow[i].ValueToSQLString() + " " + separator + " ");
            }
            else
            {
                for (int i = 0; i < table.Columns.Count; i++)
                    sb.Append(table.Columns[i].Name + "='" + tableRow[i].ValueToSQLString() + "' " + separator);
            }
            // Trims the last separator word. With keys [id, ver] and the default "and", "id=v0 and
            // ver=v1 and " becomes "id=v0 and ver=v1  ", where v0 and v1 are the ValueToSQLString
            // forms and two spaces remain at the end.
            sb.Remove(sb.Length - separator.Length - 1, separator.Length);
            return sb.ToString();
        }

        /// <summary>
        /// Compares arrays element by element. byte[] values are compared by content with
        /// SequenceEqual, because Equals on arrays compares references. Other values use Equals, so
        /// boxed types must match: int 1 and long 1 count as different. A null in x1 throws
        /// NullReferenceException.
        /// </summary>
        bool CompareObjects(object[] x1, object[] x2)
        {
            if (x1.Length != x2.Length) return false;
            for (int i = 0; i < x1.Length; i++)
            {
                var bitArray1 = x1[i] as byte[];
                if (bitArray1 != null)
                {
                    if (!bitArray1.SequenceEqual((byte[])x2[i])) return false;
                }
                else
                {
                    if (!x1[i].Equals(x2[i]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Shared by CheckDatabaseEquality and SeekTable; it holds the most recently read schema.
        /// </summary>
        BinaryElementTableScheme lastScheme = new BinaryElementTableScheme();
    }

    #region Вспомогательные классы
    /// <summary>
    /// Equals calls each x element's Equals on y at the same index. y must be at least as long as
    /// x, and arrays inside are compared by reference.
    /// </summary>
    public class EqualityComparer : IEqualityComparer<object[]>
    {
        public bool Equals(object[] x, object[] y)
        {
            return !x.Where((t, i) => !t.Equals(y[i])).Any();
        }

        public int GetHashCode(object[] obj)
        {
            // Each item's hash h contributes h + h*h by XOR, wrapping on overflow. For one item
            // with hash 3: 22 ^ 12 = 26. XOR ignores order, so [1,2] and [2,1] hash alike and
            // Equals separates them.
            var hashcode = 22;
            foreach (var item in obj)
            {
                hashcode ^= item.GetHashCode() + item.GetHashCode()*item.GetHashCode();
            }
            return hashcode;
        }
    }

    /// <summary>
    /// Класс для хранения значения первичных ключей, их позиций в бинарнике, 
    /// и имеется ли запись в соответствующей таблице в целевой базе
    /// </summary>
    public class ItemsToCompare
    {
        public object[] PrimaryKeyValues { get; set; }
        public long Position { get; set; }
        public bool IsInDatabase { get; set; }

        public ItemsToCompare(object[] primaryKeyValues, long position, bool isInDatabase)
        {
            PrimaryKeyValues = primaryKeyValues;
            Position = position;
            IsInDatabase = isInDatabase;
        }
    }
    #endregion
}
