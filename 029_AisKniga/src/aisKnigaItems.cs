/*
 * Keeps the folders and documents of one object in two in-memory lists and answers tree queries
 * over them by parent and folder numbers, with -1 meaning top level. Load fills the lists from the
 * folder and document tables; LoadEx adds two fixed folders, numbered -10 and -20, holding entries
 * drawn from other tables. Save and Undo pass over folders and then items, each entry deciding for
 * itself whether there is anything to write or reload. Removal only edits the lists; database rows
 * are deleted through the entries' own Delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using AisDatabaseCore;
using AisModuleCore;
using System.Collections;
using System.IO;

namespace AisKniga
{
    public class aisKnigaItems
    {
        List<aisKnigaItem> items = new List<aisKnigaItem>();
        List<aisKnigaFolderItem> folders = new List<aisKnigaFolderItem>();

        public IEnumerable<aisKnigaFolderItem> Folders
        {
            get { return folders; }
        }

        public bool Modified
        {
            get
            {
                return folders.Any(i => i.IsModified()) || items.Any(i => i.IsModified());
            }
        }

        public int ItemsCount
        {
            get { return items == null ? 0 : items.Count; }
        }

        public void Load(int cIsso)
        {
            foreach (DataRow row in aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(
                    string.Format("select c_isso, n, name, parent from i_knigatree where c_isso = {0}",
                    cIsso)).Select())
            {
                folders.Add(new aisKnigaFolderItem(row));
            }

            foreach (DataRow row in aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(
                    new aisKnigaItem().query(cIsso)).Select())
            {
                items.Add(new aisKnigaItem(cIsso, row));
            }

            // Any folder whose parent, or item whose folder, is not among the loaded folder
            // numbers is moved to top level, e.g. a parent of 57 with no folder 57 becomes -1.
            int[] fId = folders.Select(i => i.n).ToArray();
            foreach (var folder_in_none in folders.Where(i => !fId.Contains(i.parent)))
            {
                folder_in_none.parent = -1; // добавил для обхода циклических ссылок
            }
            foreach (var item_in_none in items.Where(i => !fId.Contains(i.folder)))
            {
                item_in_none.folder = -1; // добавил для обхода циклических ссылок
            }
        }

        public void LoadEx(int cIsso)
        {
            Load(cIsso);
            DataTable table = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(
                    new aisKnigaPzItem().query(cIsso));
            if (table.Rows.Count > 0)
            {
                // These folders are built unmodified and with n other than -1, so Save never
                // writes them; their items are placed in them after construction.
                folders.Add(new aisKnigaFolderItem() { n = -10, name = "Данные к расчету условий пропуска", parent = -1 });
                foreach (DataRow r in table.Select()) items.Add(new aisKnigaPzItem(cIsso, r) { folder = -10 });
            }

            DataTable tOtc = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(new aisKnigaOtcItem().query(cIsso));
            if (tOtc.Rows.Count > 0)
            {
                folders.Add(new aisKnigaFolderItem() { n = -20, name = "Оценка технического состояния", parent = -1 });
                foreach (DataRow r in tOtc.Select()) items.Add(new aisKnigaOtcItem(cIsso, r) { folder = -20 });
            }
        }

        public bool Save()
        {
            foreach (var f in folders) f.SaveToDb();
            foreach (var f in items) f.SaveToDb();
            // Returns true in every case; a failing write surfaces as an exception from SaveToDb.
            return true;
        }

        public void Undo()
        {
            foreach (var f in folders) f.Undo();
            foreach (var f in items) f.Undo();
        }

        public aisKnigaFolderItem AddFolder(int c_isso, int parent)
        {
            var item = new aisKnigaFolderItem { c_isso = c_isso, name = "[новая папка]", parent = parent, Modified = true};
            // Local numbering starts at 100: no folders gives 100, folders 100 and 105 give 106,
            // and only the -10 folder gives 100 since -9 is below the floor.
            item.n = Math.Max(100, folders.Count == 0 ? 100 : folders.Max(i => i.n) + 1);
            folders.Add(item);
            return item;
        }

        public aisKnigaFolderItem LocateFolder(int n)
        {
            return folders.FirstOrDefault(i => i.n == n);
        }

        public IEnumerable<aisKnigaFolderItem> SubFolders(aisKnigaFolderItem folder)
        {
            if (folder == null)
                return folders.Where(i => i.parent == -1);
            else
                return folders.Where(i => i.parent == folder.n);
        }

        public IEnumerable<aisKnigaItem> Files(aisKnigaFolderItem folder)
        {
            // A null folder selects top-level items; otherwise items whose folder equals that
            // folder's n.
            return items.Where(i => (folder == null && i.folder == -1) || i.folder == folder?.n);
        }

        public IEnumerable<aisKnigaItem> AllFiles
        {
            get { return items; }
        }

        public aisKnigaItem LocateItem(Int16 n)
        {
            return items.FirstOrDefault(i => i.n == n);
        }

        public aisKnigaItem AddFile(string fileName, int cisso, int folder)
        {
            // The item starts with n -1 and the current time; LoadFromFile then zips and stores
            // it, so it joins the list already saved, and a failed load leaves the list unchanged.
            aisKnigaItem item = new aisKnigaItem
            {
                descrip = System.IO.Path.GetFileNameWithoutExtension(fileName),
                data_kn = DateTime.Now,
                c_isso = cisso,
                n = -1,
                folder = folder,
                filetype = System.IO.Path.GetExtension(fileName).Length > 0 ?
                    System.IO.Path.GetExtension(fileName).Substring(1) : "",
                docuExists = true
            };
            item.LoadFromFile(fileName);
            items.Add(item);
            return item;
        }

        public void Remove(aisKnigaItem item)
        {
            items.Remove(item);
        }

        public void Remove(aisKnigaFolderItem item)
        {
            // Removes the folder's items, then each subfolder recursively, from the lists only.
            items.RemoveAll(i => i.folder == item.n);
            aisKnigaFolderItem[] subFolders = folders.Where(i => i.parent == item.n).ToArray();
            for (int i = 0; i < subFolders.Count(); i++)
                Remove(subFolders[i]);
            folders.Remove(item);
        }

        public IEnumerable<aisKnigaItem> DocsInForder(int folder)
        {
            List<aisKnigaItem> ret = new List<aisKnigaItem>();
            // Gathers depth-first: a folder's own items come before those of each subfolder, at
            // any depth.
            ret.AddRange(items.Where(i => i.folder == folder));
            foreach (var f in folders.Where(i => i.parent == folder))
                ret.AddRange(DocsInForder(f.n));
            return ret;
        }

        public IEnumerable<aisKnigaFolderItem> FoldersInFolder(int folder)
        {
            List<aisKnigaFolderItem> ret = new List<aisKnigaFolderItem>();
            // Pre-order: each subfolder is followed by all of its own descendants.
            foreach (var f in folders.Where(i => i.parent == folder))
            {
                ret.Add(f);
                ret.AddRange(FoldersInFolder(f.n));
            }
            return ret;
        }
    }
}
