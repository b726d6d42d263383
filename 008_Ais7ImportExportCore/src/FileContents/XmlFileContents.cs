/*
 * Supplies import data from an XML file, opening the file again with XmlTextReader for each
 * request. The constructor collects the text of every Name element as the table list. GetData
 * scans to the matching Name, reads a column list and loads the rows that follow with
 * DataTable.ReadXml. GetDataChunk hands out each table once and remembers it in readedData until
 * the Position setter clears that list. IssoList parses the comma-separated IssoList element and
 * resolves names through getIssoNames.
 */
using AisDatabaseCore;
using AisModuleCore;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;

namespace Ais7ImportExportCore.FileContents
{
    public class XmlFileContents : BaseFileContents
    {
        /// <summary>
        /// Names already returned by GetData; GetDataChunk answers null for them, which tells
        /// callers the table is done.
        /// </summary>
        List<string> readedData = new List<string>();

        List<string> tables = new List<string>();

        public XmlFileContents(string fileName) : base(fileName)
        {
            // XmlResolver null keeps the reader from fetching external resources named in the
            // document.
            var reader = new XmlTextReader(fileName) { XmlResolver = null };
            while (reader.Read())
                if (reader.Name == "Name")
                    tables.Add(reader.ReadString());
            reader.Close();
        }

        public override long FileLength { get; }

        public override IEnumerable<ais7IssoToImport> IssoList
        {
            get
            {
                var reader = new XmlTextReader(filename) { XmlResolver = null };
                IEnumerable<int> idList = null;
                while (reader.Read())
                {
                    if (reader.Name == "IssoList")
                    {
                        var isso = reader.ReadString();
                        // Empty entries are dropped, so "12,,7" gives [12, 7]; any other
                        // non-numeric entry makes int.Parse throw FormatException.
                        idList = isso.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().ConvertAll(i => int.Parse(i));
                        break;
                    }
                }
                reader.Close();

                var names = getIssoNames(idList);

                // An id with no row in i_isso makes names[i] throw KeyNotFoundException.
                return idList.ToList().ConvertAll(i => new ais7IssoToImport(i, names[i]));
            }
        }

        public override long Position
        {
            get
            {
                return 0;
            }
            // The value is ignored: setting Position clears readedData, so every table can be
            // fetched again through GetDataChunk.
            set
            {
                readedData.Clear();
            }
        }

        public override bool Support4EachIsso { get => false; }

        public override bool FindTable(string table)
        {
            // Matches table names regardless of case, using the current culture.
            return tables.Contains(table, StringComparer.CurrentCultureIgnoreCase);
        }

        public override DataTable GetData(string table)
        {
            using (var reader = new XmlTextReader(filename) { XmlResolver = null })
            {
                while (reader.Read())
                    if (reader.Name.Equals("Name") && string.Equals(reader.ReadString(), table, StringComparison.CurrentCultureIgnoreCase))
                        break;
                // After the matching name comes a column list such as
                // "ID:System.Int32,NAME:System.String", giving an Int32 column ID and a String
                // column NAME; each type name must be resolvable by Type.GetType.
                reader.Read();
                var str = readString(reader);
                // The name is taken from the stored list, so the table keeps the file's spelling
                // rather than the caller's casing.
                var dt = new DataTable { TableName = tables.Find(t => string.Equals(t, table, StringComparison.CurrentCultureIgnoreCase)) };
                foreach (var col in str.Split(','))
                    dt.Columns.Add(new DataColumn(col.Split(':').First(), Type.GetType(col.Split(':').Last())));
                reader.Read();
                // ReadXml reads the rows from the reader's current position, just after the column
                // list.
                dt.ReadXml(reader);
                reader.Close();
                readedData.Add(table);
                return dt;
            }
        }
        /// <summary>
        /// Repeats ReadString until the text left after removing newlines and tabs is not empty, so
        /// whitespace-only text between elements is skipped.
        /// </summary>
        private string readString(XmlTextReader reader)
        {
            string res = null;
            while (string.IsNullOrEmpty(res))
                res = reader.ReadString().Replace("\n", "").Replace("\r", "").Replace("\t", "");
            return res;
        }

        public override DataTable GetDataChunk(string tableName)
        {
            // Returns the whole table on the first call for a name and null afterwards, until
            // Position is set.
            return readedData.Contains(tableName) ? null : GetData(tableName);
        }

        public override void Close()
        {
        }
    }
}
