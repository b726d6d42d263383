/*
 * At module start-up, counts the i_isso rows for each c_database and rewrites every foreign key
 * that points at sys_database or i_isso so that it cascades deletes. It then posts those counts,
 * with the key id, to the license service's CheckDatabases call and adds the returned databases to
 * sys_database. Failures from the key rewrite onward are swallowed, so start-up goes on with the
 * local data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisDatabaseCore;
using AisLicense;
using AisModuleCore;
using AisSysUtils;
using LannoVan;

namespace AisServerService.ServerModules {

    /// <summary>
    /// One grouped row from i_isso: a database id and how many i_isso rows carry it.
    /// </summary>
    public class dbInfoItem {
        public int c_database { get; set; }
        public int issoCount { get; set; }
    }

    /// <summary>
    /// Request body for CheckDatabases: the key id plus the per-database row counts.
    /// </summary>
    public class dbInfo {
        public long keyId { get; set; }
        public IEnumerable<dbInfoItem> items { get; set; }
    }

    /// <summary>
    /// One database entry returned by the license service.
    /// </summary>
    public class dbRInfo {
        public int id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Client for the "License" controller with a timeout of 3500 and silent set to false.
    /// </summary>
    class aisCheckDatabases : aisBaseApiClient {
        protected override string controllerName => "License";
        protected override int timeout => 3500;
        protected override bool silent => false;

        /// <summary>
        /// Posts the input to CheckDatabases and returns the deserialized list of databases.
        /// </summary>
        internal IEnumerable<dbRInfo> checkDatabases(dbInfo input) => Post<dbInfo, IEnumerable<dbRInfo>>("CheckDatabases", input);
    }

    class aisServerSysDatabases : IaisServerModule {

        /// <summary>
        /// For each listed table, asks pg_constraint to build SQL for every foreign key that
        /// references it and whose definition lacks ON DELETE CASCADE. Each generated text drops
        /// the constraint and re-adds it with the same name and columns plus ON DELETE CASCADE. For
        /// example, fk_a on t(col) referencing sys_database(id) becomes "ALTER TABLE t DROP
        /// CONSTRAINT fk_a; ALTER TABLE t ADD CONSTRAINT fk_a FOREIGN KEY (col) REFERENCES
        /// sys_database(id) ON DELETE CASCADE;". A second run finds nothing to change.
        /// </summary>
        private void updateFKeys() {
            string[] tablesWithForeignKeys = new []{"sys_database", "i_isso"};
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            aisDbSettings sett = new aisDbSettings() {SkipTriggers = 1};
            foreach (string table in tablesWithForeignKeys) {
                string query = $@"SELECT 
                                    'ALTER TABLE ' || conrelid::regclass || 
                                    ' DROP CONSTRAINT ' || conname || 
                                    '; ALTER TABLE ' || conrelid::regclass || 
                                    ' ADD CONSTRAINT ' || conname || 
                                    ' FOREIGN KEY (' || 
                                    (SELECT string_agg(attname, ', ') 
                                     FROM pg_attribute 
                                     WHERE attrelid = conrelid 
                                     AND attnum = ANY(conkey)) || 
                                    ') REFERENCES ' || confrelid::regclass || 
                                    '(' || 
                                    (SELECT string_agg(attname, ', ') 
                                     FROM pg_attribute 
                                     WHERE attrelid = confrelid 
                                     AND attnum = ANY(confkey)) || 
                                    ') ON DELETE CASCADE;' as sql_command
                                FROM 
                                    pg_constraint 
                                WHERE 
                                    confrelid = '{table}'::regclass 
                                    AND contype = 'f'
	                                AND confrelid IS NOT NULL
                                    AND NOT (conkey IS NOT NULL AND conkey::text LIKE '%cascade%')
                                    AND pg_get_constraintdef(oid) NOT LIKE '%ON DELETE CASCADE%'";
                // Column 0 of each row holds one combined drop-and-add script, run with
                // SkipTriggers set.
                foreach (string changeQuery in db.ExecSQLReader(query).Select().Select(i => i[0].ToString()))
                    db.ExecSQL(sett, changeQuery);
            }
        }

        protected void checkAvailableDatabases() {
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Rows are projected lazily, so each enumeration of dbInfo re-reads the fetched rows.
            IEnumerable<dbInfoItem> dbInfo = db.ExecSQLReader("select c_database, count(*) from i_isso group by c_database")
                .Select().Select(row => new dbInfoItem() {c_database = Convert.ToInt32(row[0]), issoCount = Convert.ToInt32(row[1])});
            try {
                // Runs inside the try, so a failed rewrite also skips the service call.
                updateFKeys();
                dbInfo input = new dbInfo() {keyId = ais7SenseLockGetKeyIDEx.KeyID, items = dbInfo};
                IEnumerable<dbRInfo> result = new aisCheckDatabases().checkDatabases(input);
                // Only licensed ids with no rows in i_isso are inserted; an id already in
                // sys_database but without records is left as it is by the conflict clause.
                foreach (dbRInfo i in result.Where(i => dbInfo.All(j => j.c_database != i.id)))
                    db.ExecSQL($"insert into sys_database values ({i.id}, '{i.name?.Replace("'", "''")}', null) on conflict do nothing");
                
            } catch (Exception) {
                //Nothing to do. We can work with local bd. Maybe license server is unavailable...
            }
        }

        public bool Equals(aisModuleParams mParams) {
            return true;
        }

        public Type getWCFInterface() {
            return null;
        }

        /// <summary>
        /// Always reports done, whatever happened in the check.
        /// </summary>
        public aisModuleInitResult Init() {
            checkAvailableDatabases();
            return aisModuleInitResult.aismiDone;
        }

        public void SendMessage(int MessageId, object MessageData) {
        }

        public bool Start(aisModuleParams mParams) {
            return true;
        }

        /// <summary>
        /// Places this module in the third start-up group.
        /// </summary>
        public aisStartOrder StartOrder() {
            return aisStartOrder.aissoThird;
        }

        public bool StoreItInCollection() {
            return false;
        }

        public void Terminate() {
        }

        public void UpdateParams(aisModuleParams mParams) {
            
        }
    }

    
}
