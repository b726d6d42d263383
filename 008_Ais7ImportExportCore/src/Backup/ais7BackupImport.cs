/*
 * Restores a PostgreSQL database from a directory that holds one binary COPY file per table.
 * DoImport first disables triggers on every public base table and makes those tables unlogged.
 * Then, for each table, it deletes all rows, loads <table>.bin with a server-side COPY and logs
 * the deleted and restored counts. Its finally block re-enables triggers and logged mode, so this
 * also happens when a load throws. The logging switch walks table dependencies from the
 * aisDatabase module, so each table changes mode in an order PostgreSQL accepts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MimeBex;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisModuleCore;
using AisSysUtils;

namespace Ais7ImportExportCore.Backup
{
    public class ais7BackupImport
    {
        public string fName { get; protected set; }

        /// <summary>
        /// fName is a directory: DoImport appends "&lt;table&gt;.bin" to it for each table.
        /// </summary>
        public ais7BackupImport(string fName)
        {
            this.fName = fName;
        }

        public void Execute()
        {
            AisLog.aisLogger.Write("Ais7BackupLog.log", "Импорт данных из бинарного файла разервного копирования...");
            DoImport(fName);
        }

        public bool CheckDatabaseEquality()
        {
            return true;
        }

        /// <summary>
        /// With enable false, every public base table gets its triggers disabled and is made
        /// unlogged; with true, both are reversed. TRIGGER ALL also covers the internal triggers
        /// PostgreSQL uses to enforce foreign keys, which is why tables can then be emptied and
        /// refilled in any order. The elapsed time is written to the backup log.
        /// </summary>
        public void ChangeReferentialIntegrity(bool enable)
        {
            Stopwatch sw = Stopwatch.StartNew();
            sw.Start();
            // table_type 'BASE TABLE' leaves views out of the list.
            var listOfTables = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select * from information_schema.tables where table_schema='public' and table_type='BASE TABLE'").AsEnumerable().Select(r => r.Field<string>("table_name")).ToList();
            var action = enable ? "enable" : "disable";
            foreach (var table in listOfTables)
            {
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL($"alter table {table} {action} trigger all;");
            }
            var logged = enable ? "logged" : "unlogged";
            var database = aisAppCoordinator.Instance.GetModule<aisDatabase>();
            // Each root table starts with an empty visited list, so a dependency reached from
            // several roots receives its ALTER once per root.
            foreach (var table in listOfTables)
            {
                RecursiveChangeLogTable(table, logged, new List<string>(), database);
            }
            sw.Stop();
            AisLog.aisLogger.Write(Path.Combine(aisAppCoordinator.AppDir, "Ais7BackupLog.log"), $"{sw.ElapsedMilliseconds} - потраченное время на логирование таблиц.");
        }

        /// <summary>
        /// Depth-first walk that marks the table visited before recursing, so cycles of references
        /// end. It alters the table only after all of its unvisited dependencies are done. Example
        /// when switching to logged with A depending on B: visit A, recurse into B, set B logged,
        /// then set A logged. Entries that aisDatabase returns as aisDbView are only marked
        /// visited.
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
                    // PostgreSQL rejects SET LOGGED while a referenced table is still unlogged,
                    // and SET UNLOGGED while a logged table references this one; the post-order
                    // walk avoids both.
                    aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL($"alter table {tableName} set {logged}");
                }
            }
        }

        /// <summary>
        /// path must be the same kind of directory that aisBackupExport.DoExport fills.
        /// </summary>
        public void DoImport(string path)
        {
            AisLog.aisLogger.Write("ais7BackupLog.log", "Отключаем ссылочную целостность для импортируемых таблиц...");
            ChangeReferentialIntegrity(false);
            try
            {
            var tables = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select * from information_schema.tables where table_schema='public' and table_type='BASE TABLE'");
            foreach (var table in tables.AsEnumerable().Select(r => r.Field<string>("table_name")).ToList())
            {
                // ExecSQL's return value is logged as the number of rows deleted.
                var rowCount = Convert.ToInt32(aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL("delete from " + table));
                AisLog.aisLogger.Write(Path.Combine(aisAppCoordinator.AppDir, "Ais7BackupLog.log"), $"{table}. Удалено {rowCount} записей.");
                var fileName = Path.Combine(path, table + ".bin");
                // COPY ... FROM a file is run by the database server, so the path must be readable
                // on the server host. Single quotes are doubled for the SQL literal, for example
                // C:\o'k\t.bin becomes 'C:\o''k\t.bin'.
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL($"copy {table} from '{fileName.Replace("'", "''")}' with ENCODING 'UTF-8' binary");
                // The restored count comes from a separate count(*) query after the load.
                var addedRowCount = Convert.ToInt32(aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select count(*) from " + table));
                AisLog.aisLogger.Write(Path.Combine(aisAppCoordinator.AppDir, "Ais7BackupLog.log"), $"{table}. Восстановлено {addedRowCount} записей.");
            }
            }
            finally
            {
            // Runs even when a table load throws, so triggers and logged mode are restored before
            // the exception propagates.
            AisLog.aisLogger.Write("ais7BackupLog.log", "Включаем ссылочную целостность для импортируемых таблиц...");
            ChangeReferentialIntegrity(true);
            }
        }
    }
}
