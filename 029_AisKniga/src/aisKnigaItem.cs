/*
 * Represents one stored document of the i_kniga table, keyed by c_isso and n, with its
 * description, date, folder number, file type and zipped content. Rows are read through query,
 * which reports content presence instead of loading it; the content itself is fetched lazily by
 * GetDocData and cached in docData. Edits set the modified flag and SaveToDb writes them,
 * inserting when n is -1 and drawing a new number. Subclasses redirect the source table, key query
 * and content column through the virtual members query, getDataRow, documentColName and
 * sourceTable.
 */
using System;
using System.Linq;
using System.Data;
using System.Reflection;
using System.IO;
using System.IO.Compression;
using AisModuleCore;
using AisDatabaseCore;
using AisSysUtils;

namespace AisKniga
{
    public class aisKnigaItem : aisKnigaBase, IaisKnigaEditItem
    {
        /// <summary>
        /// Cached zipped content; once set, both GetDocData overloads return it without reading the
        /// database.
        /// </summary>
        protected byte[] docData;
        public virtual bool ReadOnly { get { return false; } }
        public string descrip { get; set; }
        public DateTime data_kn { get; set; }
        public int folder { get; set; }
        public int GetParentFolder()
        { 
            return folder;
        }
        public void SetParentFolder(int value) 
        { 
            folder = value;
            modified = true;
        }
        public string filetype { get; set; }
        /// <summary>
        /// True only when the stored row carried a non-empty document, as set in init or after an upload.
        /// </summary>
        public override bool HasData => docuExists;
        public bool docuExists { get; set; }
        protected string[] passportSupportedFormats => new string[] { "doc", "docx", "pdf", "rtf" , "html"};
        /// <summary>
        /// Compared case-sensitively against the lowercase list, so "PDF" counts as unsupported
        /// while "pdf" does not.
        /// </summary>
        public virtual bool SupportedFormat => passportSupportedFormats.Contains(filetype);

        public string ToStringInPassport()
        {
            return SupportedFormat ? ToString() : ToString() + " (формат не поддерживается)";
        }

        internal virtual string query(int cisso)
        {
            // Content length is coalesced to -1, so the "exists" column is positive only for a
            // non-null, non-empty document.
            return string.Format("select n, descrip, folder, data_kn, filetype, " +
                " coalesce(length(docu), -1) as exists " +
                " from i_kniga where c_isso = {0}", cisso);
        }

        internal virtual string sourceTable => "i_kniga";

        protected bool modified = false;

        public aisKnigaItem(int cisso, DataRow source)
        {
            c_isso = cisso;
            // Folder is set to -1 before init so a null folder column keeps the item at top level.
            folder = -1;
            init(source);
        }

        public aisKnigaItem(int cisso, int n)
        {
            c_isso = cisso;
            // Narrows the list query to one n; if no row matches, init receives null, properties
            // stay default and docuExists becomes false.
            DataRow source = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(query(cisso) +
                string.Format(" and n = {0}", n)).Select().FirstOrDefault();
            init(source);
        }

        internal aisKnigaItem()
        {
            ;
        }

        protected virtual void init(DataRow source)
        {
            if (source != null)
                foreach (PropertyInfo pi in GetType().GetProperties())
            {
                if (source.Table.Columns.Contains(pi.Name))
                {
                    if (source[pi.Name] != DBNull.Value)
                        pi.SetValue(this, source[pi.Name]);
                }
            }
            // Presence comes from a "pz" column when the row has one (full rows of derived
            // tables), otherwise from "exists" being above zero, otherwise false.
            docuExists = source != null ? (source.Table.Columns.Contains("pz") ? source["pz"] != DBNull.Value :
                (source.Table.Columns.Contains("exists") ? Convert.ToInt32(source["exists"]) > 0 : false)) : false;
        }

        public override string ToString()
        {
            // A date of DateTime.MinValue means no date, so only the description is shown;
            // otherwise the short date follows in parentheses.
            return data_kn != DateTime.MinValue ? string.Format("{0} ({1})", descrip, data_kn.ToShortDateString()) : descrip;
        }

        protected virtual string getDataRow => string.Format("select * from i_kniga where c_isso = {0} and n = {1}",
            c_isso, n);

        protected virtual string documentColName { get { return "docu"; } }

        public virtual byte[] GetDocData()
        {
            if (docData != null)
            {
                return docData;
            }
            // Reads the full row through getDataRow, so derived types fetch from their own table
            // and key.
            var row = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(getDataRow).Select().FirstOrDefault();
            return GetDocData(row);
        }

        public virtual byte[] UnzippedDocData()
        {
            // Stored content is a zip archive made by LoadFromFile, so it is unpacked here before
            // being returned.
            using (MemoryStream stream = new MemoryStream(GetDocData()))
            using (MemoryStream ms = stream.UnzipFileToStream())
            {
                return ms.ToArray();
            }
        }

        public byte[] GetDocData(DataRow row)
        {
            if (docData != null)
            {
                return docData;
            }
            // The first call caches the column's bytes; later calls return the cache even if given
            // a different row.
            docData = (byte[])row[documentColName];
            return docData;
        }

        public virtual Guid Open(aisSaveDocDelegate dlg = null)
        {
            // Returns an empty Guid without contacting any module when no document is stored.
            if (!docuExists) return new Guid();

            var module = aisAppCoordinator.Instance.GetModule(aisModuleEnum.Word);

            if (module != null)
            {
                // Calls the Word module's OpenKniga by reflection with c_isso, n, the zipped bytes
                // and the callback, so that method must accept these four arguments in this order.
                return (Guid)module.GetType().GetMethod("OpenKniga").Invoke(module, new object[] { c_isso, n, GetDocData(), dlg });
            }
            else
                throw new Exception("Модуль работы с документами не найден");
        }

        public void SetName(string newName)
        {
            descrip = newName;
            modified = true;
        }

        public void SetDate(DateTime newDate)
        {
            data_kn = newDate;
            modified = true;
        }

        public virtual string GetName() { return descrip; }
        public virtual DateTime GetDate() { return data_kn; }
        public virtual int GetOrderId() { return 0; }

        public void UpdateOnSave()
        {
            // Drops the cache so the next GetDocData rereads the stored content.
            docData = null;
        }

        public bool IsModified()
        {
            return modified;
        }

        public void SaveToDb()
        {
            if (!IsModified()) return;

            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            if (n == -1)
            {
                // A new item gets its number here and is inserted with c_kniga fixed to 1 and
                // whatever content is cached.
                n = newId;

                db.ExecSQL(string.Format(@"insert into i_kniga (c_isso, n, c_kniga, data_kn, descrip, docu, filetype, folder) values
                                ({0}, {1}, 1, {2}, '{3}',
                                 {4},
                                 '{5}', {6})", c_isso, n, data_kn.DateToDbString(), descrip?.Replace("'", "''"),
                                 aisDbDataTypeEnumerator.ValueToSQLString(docData),
                                 filetype?.Replace("'", "''"), folder));
            }
            else
            {
                // Content and file type are rewritten only when non-empty bytes are cached, so
                // renaming or moving an item keeps its document; bytes cached by a mere read are
                // written back too.
                string add_docu = (docData != null && docData.Length > 0) ?
                     string.Format(@", filetype = '{0}', docu = {1} ", filetype?.Replace("'", "''"), aisDbDataTypeEnumerator.ValueToSQLString(docData)) : "";
                db.ExecSQL(string.Format(@"update i_kniga 
                            set descrip='{0}', folder = {1}, data_kn = {2} {3} 
                            where c_isso = {4} and n = {5}", descrip?.Replace("'", "''"), folder, data_kn.DateToDbString(), add_docu, c_isso, n));
            }
            modified = false;
        }

        /// <summary>
        /// Highest n for this object plus one, read as Int16: no rows give 1, a highest n of 7
        /// gives 8.
        /// </summary>
        private Int16 newId => aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<Int16>(
                string.Format("select coalesce(max(n), 0) + 1 from i_kniga where c_isso = {0}", c_isso));

        public void Undo()
        {
            if (!modified) return;
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            DataRow source = db.ExecSQLReader(string.Format("select * from i_kniga where c_isso = {0} and n = {1}",
                c_isso, n)).Select().FirstOrDefault();
            if (source != null)
            {
                // Only description, folder and date are reloaded; cached content and file type
                // keep their current values.
                descrip = source["descrip"] == DBNull.Value ? "" : source["descrip"].ToString();
                folder = source["folder"] == DBNull.Value ? -1 : Convert.ToInt32(source["folder"]);
                data_kn = source["data_kn"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(source["data_kn"]);
            }
            modified = false;
        }

        public virtual void Delete()
        {
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            db.ExecSQL(string.Format("delete from i_kniga where c_isso = {0} and n = {1}", c_isso, n));
        }

        public void SaveToFile(string fileName)
        {
            using (MemoryStream stream = new MemoryStream(GetDocData()))
            {
                // Unpacks the stored archive into fileName.
                stream.UnzipFile(fileName);
            }
        }

        public void LoadFromFile(string fileName)
        {
            try
            {
                int maxMb = 20;
                FileInfo info = new FileInfo(fileName);

                // Integer division drops the fraction, so a file just under 21 MB passes and one
                // of exactly 21 MB is refused.
                if (info.Length / 1024 / 1024 > maxMb)
                    throw new Exception(string.Format("Размер, выбранного Вами файла, первышает {0}Мб. Загрузка таких документов не допускается", maxMb));

                this.docData = aisZip.ZipFile(fileName);
                // File type is the extension without its dot, or empty when the name has none.
                filetype = Path.GetExtension(fileName).Length > 0 ? 
                    Path.GetExtension(fileName).Substring(1) : "";
                modified = true;
                // Saves at once, so a new item receives its n during this call.
                SaveToDb();
                docuExists = docData != null && docData.Length > 0;
            }
            catch (IOException)
            {
                // Only I/O errors get this message; the size error and others propagate unchanged.
                throw new Exception("Невозможно загрузить документ. Возможно он открыт в другом приложении");
            }
        }

        public void UpdateDocData(byte[] data)
        {
            // Replaces the content and writes it immediately.
            docData = data;
            modified = true;
            SaveToDb();
        }
    }
}
