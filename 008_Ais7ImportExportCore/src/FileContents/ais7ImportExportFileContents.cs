/*
 * Element classes for the binary import/export format: each one reads its own piece from an
 * aisBinaryIStream and writes the same piece to an aisBinaryOStream, and Dispose releases whatever
 * table or reader it holds. Read and Write of one class mirror each other, so a reader must visit
 * elements in the same order they were written. A table's schema and its rows are separate
 * elements, and the row collection reads its rows into the table that the schema produced, so the
 * schema must be read first. The cursor element writes rows straight from an open DbDataReader
 * instead of from a loaded table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Common;
using MimeBex;

namespace Ais7ImportExportCore.FileContents
{
    public abstract class BinaryElementBase : IDisposable
    {
        public abstract void Dispose();
        public abstract void Read(aisBinaryIStream stream);
        public abstract void Write(aisBinaryOStream stream);
    }

    /// <summary>
    /// Version marker element; the version is stored in the low 24 bits of a 32-bit value.
    /// </summary>
    public class BinaryElementVersion : BinaryElementBase
    {
        public int Version { get; protected set; }
        
        public BinaryElementVersion()
        {
            // A new element defaults to the highest version the parser provider supports, so a
            // written file carries that version unless Read replaces it.
            Version = BinaryParserProvider.MaxFileVersion;
        }

        public override void Read(aisBinaryIStream stream)
        {
            // Only the low 24 bits are the version; the high byte holds the marker that Write puts
            // there. Example: a stored 0xFF000007 reads as a negative int, and masking leaves 7.
            Version = stream.ReadInt32() & 0x00FFFFFF;
        }

        public override void Write(aisBinaryOStream stream)
        {
            // Adds 0xFF in the high byte, so Version must fit in 24 bits for the value to stay in
            // range and read back unchanged.
            stream.Write((uint) (0xFF000000 + Version));
        }

        public override void Dispose()
        {
        }
    }

    public class BinaryElementHeader : BinaryElementBase
    {
        public List<int> issolist { get; set; }
        public DateTime date { get; set; }

        public override void Read(aisBinaryIStream stream)
        {
            string s = stream.ReadString();
            // The ISSO list is stored as one semicolon-separated string; empty entries are
            // dropped, so "12;15;" gives [12, 15]. A null string leaves issolist null, and a
            // non-numeric entry makes Int32.Parse throw.
            issolist = s?.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)?.ToList().ConvertAll(item => Int32.Parse(item));            
            date = stream.ReadDateTime();
            // The third string is read and discarded; Write always puts "[none]" in that slot.
            stream.ReadString();
        }

        public override void Write(aisBinaryOStream stream)
        {
            // Joins the list back with ";", e.g. [12, 15] becomes "12;15"; issolist must not be
            // null here.
            stream.Write(String.Join(";", issolist.ConvertAll(item => item.ToString()).ToArray()));
            stream.Write(date);
            stream.Write("[none]");
        }

        public override void Dispose()
        {
        }
    }

    public class BinaryElementTableName : BinaryElementBase
    {
        public string TableName;

        public override void Dispose()
        {
        }

        public override void Read(aisBinaryIStream stream)
        {
            TableName = stream.ReadString();
        }

        public override void Write(aisBinaryOStream stream)
        {
            stream.Write(TableName);
        }
    }

    public class BinaryElementTable : BinaryElementBase
    {
        public DataTable Table { get; set; }
        
        public override void Dispose()
        {
            // Null-conditional, so disposing an element that never read a table does nothing.
            Table?.Clear();
            Table?.Dispose();
        }

        public override void Read(aisBinaryIStream stream)
        {
            Table = stream.ReadDataTable();
        }

        public override void Write(aisBinaryOStream stream)
        {
            stream.Write(Table);
        }
    }

    public class BinaryElementTableScheme : BinaryElementBase
    {
        public DataTable scheme { get; set; }

        public override void Dispose()
        {
            if (scheme != null)
            {
                scheme.Clear();
                scheme.Dispose();
            }
        }

        public override void Read(aisBinaryIStream stream)
        {
            // Skips the 16-bit marker that Write puts before the schema; its value is not checked.
            stream.ReadInt16();
            int cn;
            scheme = stream.ReadDataTableSchema(out cn);
        }

        public override void Write(aisBinaryOStream stream)
        {
            // Метка схемы
            stream.Write((ushort)0xbfbf);
            stream.WriteDataTableSchema(scheme);
        }
    }

    public class BinaryElementRowCollection : BinaryElementBase
    {
        public DataTable Table { get; set; }

        public override void Dispose()
        {

            if (Table != null)
            {
                Table.Clear();
                Table.Dispose();
            }
        }

        public override void Read(aisBinaryIStream stream)
        {
            // Precondition: Table must already hold the schema, since each row is built against
            // its columns.
            if (Table == null) throw new ArgumentNullException(nameof(Table), "Невозможно выполнить чтение данных при отсутствии схемы");
            // Skips the 16-bit marker written before the rows, then reads the 32-bit row count.
            stream.ReadInt16();
            int rowcount = stream.ReadInt32();
            for(int i = 0; i < rowcount; i++)
            {
                // Each row is created for Table and then added, so rows accumulate onto whatever
                // Table already contains.
                DataRow row = stream.ReadDataRow(Table);
                Table.Rows.Add(row);
            }
        }

        public override void Write(aisBinaryOStream stream)
        {
            if(Table == null) throw new ArgumentNullException(nameof(Table), "Невозможно выполнить запись данных при отсутствии схемы");
            // Layout the reader expects: marker, 32-bit row count, then each row in table order.
            stream.Write((ushort)0xbfbb);
            stream.Write(Table.Rows.Count);
            for (int i = 0; i < Table.Rows.Count; i++) stream.WriteDataRow(Table, Table.Rows[i]);
        }
    }

    /// <summary>
    /// Writes rows straight from an open DbDataReader, using the same marker and row-count prefix
    /// as the row collection.
    /// </summary>
    public class BinaryElementCursor : BinaryElementBase
    {
        public DbDataReader reader { get; set; }

        public int rows_count { get; set; }

        public BinaryElementCursor(DbDataReader reader, int rows_count)
        {
            this.reader = reader;
            this.rows_count = rows_count;
        }
        public override void Dispose()
        {
            // Only closes the reader, and only if it is still open.
            if(reader != null && !reader.IsClosed)
            {
                reader.Close();                
            }
        }

        public override void Read(aisBinaryIStream stream)
        {
            throw new NotImplementedException();
        }

        public override void Write(aisBinaryOStream stream)
        {
            stream.Write((ushort)0xbfbb);
            // rows_count is written as given before any row is read, not counted from the reader,
            // so it has to match the number of rows the reader returns.
            stream.Write(rows_count);
            while (reader.Read())
                stream.WriteDataCursor(reader);

        }
    }
}
