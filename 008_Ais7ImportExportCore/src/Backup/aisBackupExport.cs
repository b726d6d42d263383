/*
 * Dumps every public base table to its own <table>.bin file in a directory, using PostgreSQL's
 * server-side binary COPY, and logs each table's row count. The file names match those that
 * ais7BackupImport.DoImport reads back. Execute passes the constructor's fName as that directory.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using MimeBex;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisModuleCore;
using AisSysUtils;
using Ais7Sequrity;

namespace Ais7ImportExportCore.Backup
{
    public class aisBackupExport
    {
        public string fName { get; protected set; }

        public aisBackupExport(string fName)
        {
            this.fName = fName;
        }

        bool isSkipped()
        {
            return false;
        }

        public void Execute()
        {
            DoExport(fName);
        }

        public void DoExport(string path)
        {
            var tables = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select * from information_schema.tables where table_schema='public' and table_type='BASE TABLE'");
            foreach (var table in tables.AsEnumerable().Select(r => r.Field<string>("table_name")).ToList())
            {
                var fileName = Path.Combine(path, table + ".bin");
                // The server writes the file, so path must be writable from the database host;
                // quotes are doubled for the SQL literal.
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL($"copy {table} to '{fileName.Replace("'", "''")}' with ENCODING 'UTF-8' binary");
                // The logged count comes from a separate count(*) query, not from the COPY result.
                var addedRowCount = Convert.ToInt32(aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select count(*) from " + table));
                AisLog.aisLogger.Write(Path.Combine(aisAppCoordinator.AppDir, "Ais7BackupLog.log"), $"{table}. Скопировано {addedRowCount} записей.");
            }
        }
    }
}
