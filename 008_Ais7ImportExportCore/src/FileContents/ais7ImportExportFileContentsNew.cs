/*
 * Reads a binary import file by first scanning every element once to build a case-insensitive
 * index of table names, stream offsets and row counts, then serving each table on demand by
 * seeking back to its offset. The constructor keeps the file open for the object's lifetime.
 * FindTable, GetData, GetDataChunk and the Position property share one stream position, so a read
 * for one table moves the cursor for every other caller. GetData depends on a table being stored
 * as a schema element followed by row-collection elements, and it stops at the first element that
 * belongs to another table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using MimeBex;

namespace Ais7ImportExportCore.FileContents
{
    /// <summary>
    /// Index entry built during the constructor scan; an offset of -1 means no data element has
    /// been found for the table, and FindTable refuses it.
    /// </summary>
    class TableInfo
    {
        public string tableName;
        public bool singleIsso = false;
        public long offset = -1;
        public int rowCount = 0;
        public Dictionary<int, Dictionary<string, long>> binaries = new Dictionary<int, Dictionary<string, long>>();
    }

    public class BinaryFileContents : BaseFileContents
    {
        private aisBinaryIStream stream;
        private ais7BinaryDeserializer deserialiser = null;

        private FileStream fileStream;

        public BinaryElementHeader header { get; protected set; }

        /// <summary>
        /// Case-insensitive, so "I_ISSO" and "i_isso" are the same key in every lookup.
        /// </summary>
        Dictionary<string, TableInfo> tables = new Dictionary<string, TableInfo>(StringComparer.InvariantCultureIgnoreCase);

        public BinaryFileContents(string file) : base(file)
        {
            // The file stays open until Dispose or Close; the catch below closes it if the scan
            // fails, because the caller never receives the object.
            fileStream = new FileStream(file, FileMode.Open, FileAccess.Read);
            try
            {
            stream = new aisBinaryIStream(fileStream);
            deserialiser = new ais7BinaryDeserializer(stream);
            // The header is accepted as the first or the second element; anything else in the
            // second slot makes the cast throw, which closes the file.
            BinaryElementBase first = deserialiser.GetNextElement();
            if (first is BinaryElementHeader) header = (BinaryElementHeader)first;
            else header = (BinaryElementHeader)deserialiser.GetNextElement();
            while (true)
            {
                BinaryElementBase el;
                // Position is taken before the element is read, so a recorded offset points at the
                // element's start and FindTable can seek straight to it.
                long pos = stream.Position;
                el = deserialiser.GetNextElement();
                // A null element ends the scan, leaving the index complete.
                if (el == null) return;
                if (el is BinaryElementTableName)
                {
                    BinaryElementTableName t = el as BinaryElementTableName;
                    TableInfo tInfo = new TableInfo() { tableName = t.TableName };
                    // A name element only registers the table with offset -1 for a later data
                    // element to fill in. Dictionary.Add throws on a repeated name, which aborts
                    // the whole load.
                    tables.Add(t.TableName, tInfo);
                }
                if (el is BinaryElementTable)
                {
                    string table = (el as BinaryElementTable).Table.TableName;
                    if (!tables.ContainsKey(table))
                    {
                        TableInfo tInfo = new TableInfo() { tableName = table };
                        tInfo.offset = pos;
                        tInfo.rowCount = (el as BinaryElementTable).Table.Rows.Count;
                        
                        tables.Add(table, tInfo);

                    }
                    else
                    {
                        // For a name already registered, the first data element sets the offset
                        // and each one adds its rows. Example: a name element and then table
                        // elements with 10 and 5 rows give rowCount 15 and singleIsso true.
                        TableInfo tInfo = tables[table];
                        if (tInfo.offset < 0) tInfo.offset = pos;
                        tInfo.singleIsso = true;
                        tInfo.rowCount += (el as BinaryElementTable).Table.Rows.Count;
                    }
                }
                if (el is BinaryElementTableScheme)
                {
                    BinaryElementTableScheme tb = el as BinaryElementTableScheme;
                    // A schema element is registered with its own offset; rowCount stays 0,
                    // because the row collections that follow are not counted during the scan.
                    TableInfo tInfo = new TableInfo() { offset = pos, tableName = tb.scheme.TableName };
                    tables.Add(tb.scheme.TableName, tInfo);
                }
            }
            }
            catch
            {
                fileStream.Close();
                throw;
            }
        }

        public override void Dispose()
        {
            try
            {
                fileStream.Close();
            }
            catch
            {
            }
            // Unlike Close, Dispose also disposes the binary reader wrapper.
            stream.Dispose();
        }

        public override void Close()
        {
            try
            {
                fileStream.Close();
            }
            catch
            {
            }
        }

        public override DataTable GetDataChunk(string tableName)
        {
            // Consumes the next element at the current position, whatever table it belongs to.
            BinaryElementBase el = deserialiser.GetNextElement();
            if (el == null) return null;
            else if (el is BinaryElementTable)
            {
                string tn = (el as BinaryElementTable).Table.TableName;
                // A different table name returns null, which GetData takes as the end of this
                // table's run; the element has already been read past by then.
                if (!tn.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)) return null;
                return (el as BinaryElementTable).Table;
            }
            else if (el is BinaryElementTableScheme)
            {
                string tn = (el as BinaryElementTableScheme).scheme.TableName;
                if (!tn.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)) return null;
                return (el as BinaryElementTableScheme).scheme;
            }
            else if (el is BinaryElementRowCollection)
            {
                string tn = (el as BinaryElementRowCollection).Table.TableName;
                if (!tn.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)) return null;
                return (el as BinaryElementRowCollection).Table;
            }
            else return null;
        }

        public override IEnumerable<ais7IssoToImport> IssoList
        {
            get
            {
                FindTable("I_ISSO");
                DataTable t = GetData("I_ISSO");
                // Every c_isso value in the file's I_ISSO table, each cast to int.
                List<int> l = t.Select().ToList().ConvertAll(i => (int)i["c_isso"]).ToList();
                Dictionary<int, string> names = getIssoNames(l);
                // An ISSO with no name found by getIssoNames gets an empty string.
                return l.ConvertAll(i => new ais7IssoToImport(i, names.ContainsKey(i) ? names[i] : ""));
            }
        }

        public override bool FindTable(string table)
        {
            if (!tables.ContainsKey(table)) return false;
            TableInfo info = tables[table];
            if (info.offset < 0) return false;
            // Seeks the shared stream to the table's first element so the next GetDataChunk reads
            // it.
            stream.Position = info.offset;
            return true;
        }

        public override DataTable GetData(string table)
        {
            if (tables.ContainsKey(table))
            {
                if (!FindTable(table)) return null;
                // The element at the offset becomes the result; for a table written as a schema
                // plus row collections, this is the empty schema table that the rows are merged
                // into.
                DataTable mt = GetDataChunk(table);
                DataTable t;
                while ((t = GetDataChunk(table)) != null)
                {
                    // Example: schema for X, rows for X, rows for X, then schema for Y. Both row
                    // chunks are merged into X's table, and the loop stops when Y's schema returns
                    // null, leaving the stream just past that element.
                    mt.Merge(t);
                    // Merge copies the rows, so the chunk's own rows are cleared once copied.
                    t.Rows.Clear();
                }

                return mt;
            }
            else return null;
        }

        public List<string> TableNames
        {
            get
            {
                return tables.Keys.ToList();
            }
        }

        public override long Position
        {
            get
            {
                return stream.Position;
            }

            set
            {
                stream.Position = value;
            }
        }

        public override long FileLength
        {
            get
            {
                return stream.Length;
            }
        }
    }
}
