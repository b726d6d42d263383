/*
 * Builds PostgreSQL trigger SQL for the table metadata model and installs it across a database.
 * CreateTriggers first runs one of two bundled history scripts, chosen by whether a
 * sys_historydata table exists. It then takes each table name listed by v_gr_constr_main and
 * rewrites its first letter to I. Names in SkipTables or unknown to the database are skipped. For
 * the rest, it drops any same-named trigger found in pg_trigger and creates one row-level trigger
 * calling history.changes_trigger() on insert, update and delete. The older per-event builders and
 * their naming scheme remain alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisLog;
using AisSysUtils;
using AisDatabaseCore.Properties;

namespace AisDatabaseCore.dbObjects
{
    public class aisDbTrigger
    {
        [Obsolete("Раньше триггеры имели имена в соответствии с типом, из-за чего получалось странно - имена триггеров были длинные и непонятные, плюс на каждое действие В Т триггера создавалось, сами посудите устали добавлять почти один в один новые метода, но не удалять старые медоты, так что лучше юзайте метод GetTriggerName ")]
        public static string GetTriggerName(string tableName, ais7DbTriggerType triggerType)
        {
            switch (triggerType)
            {
                case ais7DbTriggerType.delete:
                    return string.Format("trg{0}_{1}", "D", tableName).ToLower();
                case ais7DbTriggerType.insert:
                    return string.Format("trg{0}_{1}", "I", tableName).ToLower();
                case ais7DbTriggerType.update:
                    return string.Format("trg{0}_{1}", "U", tableName).ToLower();
                default:
                    return null;
            }
        }
        /// <summary>
        /// Single-trigger naming, e.g. "I_ABC" gives "changes_i_abc"; CreateTriggers uses it to
        /// find and drop the previous trigger.
        /// </summary>
        public static string GetTriggerName(string tableName)
        {
            return $"changes_{tableName}".ToLower();
        }
        [Obsolete]
        private const string baseText_p1 = "create trigger {0} before {1} on {2} for each row \nexecute procedure {3} ;\n";

        /// <summary>
        /// The trigger name is built from table.Name, but the ON target uses table.FullName. The
        /// unquoted name is folded to lower case by PostgreSQL, so it matches what GetTriggerName
        /// produces.
        /// </summary>
        public static string CreateTrigger(aisDbTable table)
        {
            return String.Format("CREATE TRIGGER changes_{0} BEFORE INSERT OR UPDATE OR DELETE ON {1}\r\n                    FOR EACH ROW EXECUTE PROCEDURE history.changes_trigger()",
                                  table.Name, table.FullName);
        }

        [Obsolete("Создания триггеров устарел в связи с переходом на PostgreSQL.")]
        public static string CreateTriggerU(aisDbTable table, bool empty)
        {
            // The enum is formatted through ToString, so {1} becomes the member name "update",
            // which is valid trigger SQL.
            return string.Format(baseText_p1, GetTriggerName(table.Name, ais7DbTriggerType.update), ais7DbTriggerType.update, table.Name, "tr_update_action()");
        }

        [Obsolete("Создания триггеров устарел в связи с переходом на PostgreSQL.")]
        public static string CreateTriggerD(aisDbTable table, bool empty)
        {
            return string.Format(baseText_p1, GetTriggerName(table.Name, ais7DbTriggerType.delete), ais7DbTriggerType.delete, table.Name, "tr_delete_action()");
        }

        [Obsolete("Создания триггеров устарел в связи с переходом на PostgreSQL.")]
        public static string CreateTriggerI(aisDbTable table, bool empty)
        {
            return string.Format(baseText_p1, GetTriggerName(table.Name, ais7DbTriggerType.insert), ais7DbTriggerType.insert, table.Name, "tr_insert_action()");
        }

        public static List<string> SkipTables = new List<string> { "I_CP_K", "I_CP_DATA", "I_TABLE" };
        
        /// <summary>
        /// silent suppresses only the console progress output; failures are logged either way.
        /// </summary>
        public static void CreateTriggers(aisDatabase database, bool silent)
        {
            if(database.Tables.Any(t => t.Key.GetName().ToLower() == "sys_historydata"))
                database.ExecSQL(Resources.triggers_new_v2);
            else
                database.ExecSQL(Resources.triggers_v1);

            // The first column of each row is taken as a table name.
            var tables = database.ExecSQLReader(@"select n_gr_constr from v_gr_constr_main");
            foreach (System.Data.DataRow row in tables.Rows)
            {
                string tableName = row[0].ToString();
                // E.g. "J_ABC" becomes "I_ABC". Each name needs at least one character, since
                // Substring(1) throws on an empty string.
                tableName = "I" + tableName.Substring(1); // Обязательная замена J на I
                if (SkipTables.IndexOf(tableName) == -1 && database[tableName] != null)
                {
                    aisDbTable table = database[tableName];
                    string triggerName = GetTriggerName(tableName);

                    if(!silent)
                        ais7Console.Write(triggerName, ConsoleColor.Gray);
                    // The existing trigger is dropped before creating, so rerunning this does not
                    // fail on a duplicate name; quotes in the name are doubled for the literal.
                    if (database.ExecSQLScalar(string.Format("select oid from pg_trigger where tgname = '{0}'", triggerName.Replace("'", "''"))) != null)
                        database.ExecSQL("drop trigger " + triggerName + " on " + tableName);

                    string tr_text_i = CreateTrigger(table);
                    // A failed create is logged with its SQL text and the loop goes on to the next
                    // table, so one bad table does not stop the rest.
                    try
                    {
                        database.ExecSQL(tr_text_i);
                        if (!silent)
                            ais7Console.WriteLine(" - Ok", ConsoleColor.Green);
                    }
                    catch (Exception e)
                    {
                        aisLogger.Write($"{e}. Trigger text: {tr_text_i}");
                    }
                }
            }

            // Runs after all per-table triggers have been created.
            database.ExecSQL(Resources.otc_trigger);

        }
    }
}
