/*
 * Represents one folder row of the i_knigatree table, keyed by c_isso and n, with parent holding
 * the enclosing folder's n or -1 for top level. SetName and SetParentFolder raise the modified
 * flag; SaveToDb writes an insert or update only while IsModified holds, and Undo reloads name and
 * parent from the table and clears the flag. An n of -1 marks a folder never stored and makes
 * SaveToDb draw a fresh number first. Path climbs parents through an aisKnigaItems collection to
 * build a display path.
 */
using System;
using System.Linq;
using System.Data;
using System.Reflection;
using System.IO;

using AisModuleCore;
using AisDatabaseCore;

namespace AisKniga
{
    // folder item
    public class aisKnigaFolderItem : aisKnigaBase, IaisKnigaEditItem
    {
        public string name { get; set; }
        public int parent { get; set; }
        public int GetParentFolder()
        { 
            return parent; 
        }
        public void SetParentFolder(int value) 
        {
            parent = value;
            modified = true;
        }
        public bool Modified { get { return modified; } set { modified = value; } }
        private bool modified = false;

        /// <summary>
        /// Parent is set to -1 before copying, so a null parent column leaves the folder at top
        /// level; each non-null column whose name matches a public property is copied, and SetValue
        /// needs the column value to already have the property's type.
        /// </summary>
        public aisKnigaFolderItem(DataRow source)
        {
            parent = -1;
            foreach (PropertyInfo pi in GetType().GetProperties())
                if (source.Table.Columns.Contains(pi.Name) && source[pi.Name] != DBNull.Value)
                    pi.SetValue(this, source[pi.Name]);
        }

        internal aisKnigaFolderItem()
        {
            ;
        }

        public override string ToString()
        {
            return name;
        }

        public void SetName(string newName)
        {
            name = newName;
            modified = true;
        }

        public void SetDate(DateTime newDate)
        {
            // not use
        }

        public string GetName() { return name; }
        public int GetOrderId() { return 0; }

        public DateTime GetDate()
        {
            return DateTime.MinValue;
        }

        public void Undo()
        {
            if (!modified) return;
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            DataRow source = db.ExecSQLReader(string.Format("select * from i_knigatree where c_isso = {0} and n = {1}",
                c_isso, n)).Select().FirstOrDefault();
            if (source != null)
            {
                // A null name falls back to the new-folder label and a null parent to top level;
                // if the row no longer exists the fields keep their edits and only the flag is
                // cleared.
                name = source["name"] == DBNull.Value ? "[новая папка]" : source["name"].ToString();
                parent = source["parent"] == DBNull.Value ? -1 : Convert.ToInt32(source["parent"]);
            }
            modified = false;
        }

        public bool IsModified()
        {
            // n of -1 counts as modified even with the flag cleared, so a never-stored folder is
            // always written on save.
            return n == -1 || modified;
        }

        public void SaveToDb()
        {
            if (!IsModified()) return;

            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // Inserts when the folder is new or its key is absent from the table, which is the
            // case for folders numbered locally by AddFolder; otherwise updates. Parent -1 is
            // stored as SQL null and single quotes in the name are doubled.
            if (n == -1 || db.ExecSQLScalar<int>(string.Format("select count(*) from i_knigatree where c_isso = {0} and n = {1}",
                c_isso, n)) == 0)
            {
                if (n == -1) n = newId;
                db.ExecSQL(string.Format("insert into i_knigatree (c_isso, n, name, parent) values ({0}, {1}, '{2}', {3})",
                        c_isso, n, name?.Replace("'", "''"), parent == -1 ? "null" : parent.ToString()));
            }
            else
                db.ExecSQL(string.Format("update i_knigatree set name='{0}', parent = {1} where c_isso = {2} and n = {3}",
                    name?.Replace("'", "''"), parent == -1 ? "null" : parent.ToString(), c_isso, n));
            modified = false;
        }

        public string Path(aisKnigaItems kniga)
        {
            // Recurses up through LocateFolder; a folder "B" under top-level folder "A" yields "A\
            // B".
            return parent == -1 ? name : kniga.LocateFolder(GetParentFolder()).Path(kniga) + "\\ " + name;
        }

        /// <summary>
        /// One more than the larger of 200 and this object's highest n: no rows or a highest n of
        /// 150 give 201, a highest n of 305 gives 306.
        /// </summary>
        private int newId => aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>(
                string.Format("select GREATEST(200, coalesce(max(n), 200)) + 1 from i_knigatree where c_isso = {0}", c_isso));

        public void Delete()
        {
            // Deletes only this folder's row; child folders and files are not touched here.
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            db.ExecSQL(string.Format("delete from i_knigatree where c_isso = {0} and n = {1}", c_isso, n));
        }
    }
}
