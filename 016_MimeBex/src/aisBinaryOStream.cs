/*
 * Writes DataTables and single values in the binary layout the matching input stream reads. First
 * comes a schema header of table name, column count, row count and each column's name and type
 * name; then each row, where every column gets a bool presence flag followed by its value when
 * present. Write(object) dispatches each cell by runtime type to the typed overloads, all sharing
 * one BinaryWriter. Strings and byte arrays are length-prefixed, and other values have fixed
 * sizes. SerializeDataTable runs this sequence into a buffer and returns a copy positioned at its
 * start.
 */
using System;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Text;

namespace MimeBex
{
    public class aisBinaryOStream : IDisposable
    {
        /// <summary>
        /// Wraps the stream given to the constructor; Close flushes and then closes both.
        /// </summary>
        private BinaryWriter writer = null;

        public long Seek(long offset, SeekOrigin origin)
        {
            return writer.BaseStream.Seek(offset, origin);
        }
        public long Length { get { return writer.BaseStream.Length; } }


        public long Position { get { return writer.BaseStream.Position; } set { writer.BaseStream.Position = value; } }

        public aisBinaryOStream(Stream fs)
        {
            writer = new BinaryWriter(fs);
        }

        public static MemoryStream SerializeDataTable(DataTable source)
        {
            MemoryStream outStream;
            using (var inStream = new MemoryStream())
            {
                new aisBinaryOStream(inStream).Write(source);
                // ToArray copies the buffered bytes, so the returned stream starts at position 0
                // and stays usable after the using block disposes the working buffer.
                outStream = new MemoryStream(inStream.ToArray());
            }
            return outStream;
        }

        public void Write(byte[] array)
        {
            // A 4-byte length prefix, then the raw bytes; an empty array writes only a zero
            // prefix.
            writer.Write(array.Length);
            writer.Write(array);
        }

        public void Write(DateTime date)
        {
            // Seven Int32 fields, 28 bytes in total; ticks below one millisecond and the DateTime
            // kind are not stored.
            writer.Write(date.Year);
            writer.Write(date.Month);
            writer.Write(date.Day);
            writer.Write(date.Hour);
            writer.Write(date.Minute);
            writer.Write(date.Second);
            writer.Write(date.Millisecond);
        }

        public void Write(TimeSpan time)
        {
            writer.Write(time.Ticks);
        }

        public void Write(DataTable dataTable)
        {
            // The header records Rows.Count, and the reader loops exactly that many times, so the
            // rows written here must match that count.
            WriteDataTableSchema(dataTable);

            foreach (DataRow row in dataTable.Rows)
                WriteDataRow(dataTable, row);
        }


        public void WriteDataRow(DataTable dataTable, DataRow row)
        {
            // Each column gets a one-byte flag. For example, an Int32 5 followed by a null cell
            // writes true, four bytes, then false: six bytes.
            foreach (DataColumn c in dataTable.Columns)
                if (row[c] != DBNull.Value)
                {
                    Write(true);
                    Write(row[c]);
                }
                else
                    Write(false);
        }

        public void WriteDataRow(DataTable dataTable, object[] row)
        {
            // The array is indexed by column position, so it needs one entry per table column, in
            // table order.
            foreach (DataColumn c in dataTable.Columns)
                if (row[dataTable.Columns.IndexOf(c)] != DBNull.Value)
                {
                    Write(true);
                    Write(row[dataTable.Columns.IndexOf(c)]);
                }
                else
                    Write(false);
        }

        public void WriteDataCursor(DbDataReader reader)
        {
            // Uses the same flag-and-value encoding, so it reads back as a row only if the
            // cursor's field order and types match the table schema.
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (reader[i] != DBNull.Value)
                {
                    Write(true);
                    Write(reader[i]);
                }
                else
                    Write(false);
            }
        }

        public void WriteDataTableSchema(DataTable dataTable)
        {
            Write(dataTable.TableName);
            Write(dataTable.Columns.Count);
            Write(dataTable.Rows.Count);
            foreach (DataColumn c in dataTable.Columns)
            {
                Write(c.ColumnName);
                // Type.ToString gives the full name, e.g. System.Int32, which the reader resolves
                // back to a type.
                Write(c.DataType.ToString());
            }
        }

        public void Write(double d)
        {
            writer.Write(d);
        }

        public void Write(decimal d)
        {
            writer.Write(d);
        }

        public void Write(float f)
        {
            writer.Write(f);
        }

        public void Write(Int64 i64)
        {
            writer.Write(i64);
        }

        public void Write(Int32 i32)
        {
            writer.Write(i32);
        }

        public void Write(Int16 i16)
        {
            writer.Write(i16);
        }

        public void Write(UInt16 ui16)
        {
            writer.Write(ui16);
        }

        public void Write(UInt32 ui32)
        {
            writer.Write(ui32);
        }

        public void Write(byte i8)
        {
            writer.Write(i8);
        }

        public void Write(bool bit)
        {
            writer.Write(bit);
        }

        public void Write(string s)
        {
            Write(Encoding.UTF8.GetBytes(s));
        }
        public void Write(Guid guid)
        {
            // Sixteen bytes with no length prefix, matching the reader's fixed-size Guid read.
            writer.Write(guid.ToByteArray());
        }
        public void Write(object val)
        {
            // Cases test the runtime type; UInt64 goes straight to the BinaryWriter because this
            // class has no UInt64 overload. Unlisted types throw with the type name in the
            // message.
            switch (val)
            {
                case string s: Write(s); return;
                case Int64 l64: Write(l64); return;
                case Int32 l32: Write(l32); return;
                case Int16 l16: Write(l16); return;
                case UInt16 l16: Write(l16); return;
                case UInt32 l32: Write(l32); return;
                case UInt64 ul64: writer.Write(ul64); return;
                case byte l8: Write(l8); return;
                case DateTime dateTime: Write(dateTime); return;
                case double dd: Write(dd); return;
                case decimal d: Write(d); return;
                case float f: Write(f); return;
                case bool b: Write(b); return;
                case Guid g: Write(g); return;
                case byte[] ba: Write(ba); return;
                case DataTable dt: Write(dt); return;
                case TimeSpan ts: Write(ts); return;
                default: throw new NotImplementedException($"Обнаружен необрабатываемый тип {val.GetType()}");
            }
        }

        public void Close()
        {
            // Flushing before closing makes sure buffered bytes reach the stream; closing the
            // writer also closes the underlying stream.
            writer.Flush();
            writer.Close();
        }

        public void Flush()
        {
            writer.Flush();
        }
        public void Dispose()
        {
            Close();
        }
    }




}
