/*
 * Reads back the binary layout written by the matching output stream: a DataTable header (table
 * name, column count, row count, then each column's name and type name) followed by rows where
 * every cell is a bool presence flag and, when true, the value in its column type's encoding.
 * ReadDataTable reads the schema and then one row per counted row. Read(Type) dispatches to the
 * primitive readers, and Seek(Type) steps over the same encodings without building values. All
 * calls share one BinaryReader and advance the same position, so they must follow the order the
 * data was written.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;


namespace MimeBex
{
	public class aisBinaryIStream : IDisposable
	{
		/// <summary>
		/// Wraps the stream given to the constructor; closing this object closes the reader and,
		/// with it, that stream.
		/// </summary>
		private readonly BinaryReader reader;
		public bool EOF
		{
			// Reads Length, so the stream must be seekable; true only when the position sits
			// exactly at the end.
			get { return reader.BaseStream.Length - reader.BaseStream.Position == 0; }
		}

		public long Position { get { return reader.BaseStream.Position; } set { reader.BaseStream.Position = value; } }

		public long Length
		{
			get
			{
				return reader.BaseStream.Length;
			}
		}

		public aisBinaryIStream(Stream fs)
		{
			this.reader = new BinaryReader(fs);
		}

		public static DataTable DesirializeToDataTable(MemoryStream source)
		{
			return new aisBinaryIStream(source).ReadDataTable();
		}

		public void Seek(Int64 offcet, SeekOrigin origin)
		{
			reader.BaseStream.Seek(offcet, origin);
		}

        public Guid ReadGuid()
        {
            // A Guid is a fixed 16 bytes with no length prefix, matching Guid.ToByteArray on the
            // writer side.
            return new Guid(reader.ReadBytes(16));
        }

		public double ReadDouble()
		{
			return reader.ReadDouble();
		}

		private decimal ReadDecimal()
		{
			return reader.ReadDecimal();
		}

		public float ReadFloat()
		{
			return reader.ReadSingle();
		}

		public Int64 ReadInt64()
		{
			return reader.ReadInt64();
		}

		public Int32 ReadInt32()
		{
			return reader.ReadInt32();
		}

		public Int16 ReadInt16()
		{
			return reader.ReadInt16();
		}


		public byte ReadInt8()
		{
			return reader.ReadByte();
		}

		public bool ReadBool()
		{
			return reader.ReadBoolean();
		}

		public string ReadString()
		{
			return Encoding.UTF8.GetString(ReadBytes());
		}

		public byte[] ReadBytes()
		{
			// Length-prefixed block: a 4-byte count, then that many bytes. A zero or negative
			// count returns an empty array and consumes nothing more; e.g. prefix 2 plus two bytes
			// consumes six bytes.
			var l32 = reader.ReadInt32();
			return l32 > 0 ? reader.ReadBytes(l32) : new byte[0];
		}
        public byte[] ReadBytes(int len)
        {
            return reader.ReadBytes(len);
        }
		public DateTime ReadDateTime()
		{
			// Seven Int32 parts in the writer's order: year, month, day, hour, minute, second,
			// millisecond. The DateTime constructor throws if any part is out of range.
			return new DateTime(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
		}

		public DataTable ReadDataTable()
		{
			var dt = ReadDataTableSchema(out int rowCount);
			for(int i = 0; i < rowCount; i++)
			{
				var drw = ReadDataRow(dt);
				dt.Rows.Add(drw);
			}
			// Marks the loaded rows as unchanged so they are not reported as newly added.
			dt.AcceptChanges();
			return dt;
		}

		public DataRow ReadDataRow(DataTable table)
		{
			var lDataRow = table.NewRow();

			lDataRow.ItemArray = ReadDataRowObj(table);

			return lDataRow;
		}

		public object[] ReadPkDataRow(DataTable table, string[] primaryKeys)
		{
			// An empty key list returns every column; otherwise only key columns are returned, in
			// table column order rather than key-list order.
			var count = primaryKeys.Length > 0 ? primaryKeys.Length : table.Columns.Count;

			var result = new object[count];
			for (int i = 0, j=0; i < table.Columns.Count; i++)
			{
				if (primaryKeys.Contains(table.Columns[i].ColumnName) || primaryKeys.Length == 0)
				{
					if (ReadBool()) result[j] = Read(table.Columns[i].DataType);
					else result[j] = DBNull.Value;
					j++;
				}
				else
				{
					// Non-key cells are still consumed so the next column starts at the right
					// byte; a false flag means no value follows.
					if (ReadBool()) Seek(table.Columns[i].DataType);
				}
			}

			return result;
		}


        public void SkipDataRow(DataTable table)
        {
            for (int i = 0; i < table.Columns.Count; i++)
            {
                if (ReadBool()) Seek(table.Columns[i].DataType);
            }

        }
        public object[] ReadDataRowObj(DataTable table)
        {
            var lresult = new object[table.Columns.Count];

            for (int i = 0; i < table.Columns.Count; i++) if (ReadBool()) lresult[i] = Read(table.Columns[i].DataType); else lresult[i]=DBNull.Value;


            return lresult;
        }


        public object[] ReadDataRowObj(DataTable table, long position)
        {
            // Reads a row at an absolute offset, then restores the previous position so sequential
            // reading continues where it was.
            var oldPosition = Position;
            Position = position;
            var lresult = new object[table.Columns.Count];

            for (int i = 0; i < table.Columns.Count; i++) if (ReadBool()) lresult[i] = Read(table.Columns[i].DataType); else lresult[i] = DBNull.Value;
            Position = oldPosition;
            return lresult;
        }

        public DataTable ReadDataTableSchema(out int rCount)
		{
			var dtResult = new DataTable { TableName = ReadString() };
			var count = ReadInt32();
			rCount = ReadInt32();
			for (int i = 0; i < count; i++)
			{
				var lcolumnName = ReadString();
				var ltypeName = ReadString();
				// Type names come from Type.ToString on the writer side, e.g. System.Int32. Names
				// that Type.GetType does not resolve are looked up in the assembly that defines
				// DataTable.
				var lcolumn = dtResult.Columns.Add(lcolumnName, Type.GetType(ltypeName) ?? typeof(DataTable).Assembly.GetType(ltypeName));
				// Unspecified mode matches the format, which stores no DateTime kind.
				if (lcolumn.DataType == typeof(DateTime)) lcolumn.DateTimeMode = DataSetDateTime.Unspecified;
			}

			return dtResult;
		}

		

		public object Read(Type type)
		{
			// The set of types must stay aligned with Seek(Type) and the writer's Write(object).
			// Unsigned values are read through the signed reader of the same width and cast. Any
			// other type throws.
			if (type == typeof(string)) return ReadString();
			else if (type == typeof(DateTime)) return ReadDateTime();
			else if (type == typeof(double)) return ReadDouble();
			else if (type == typeof(float)) return ReadFloat();
			else if (type == typeof(Int64)) return ReadInt64();
			else if (type == typeof(Int32)) return ReadInt32();
			else if (type == typeof(Int16)) return ReadInt16();
			else if (type == typeof(UInt64)) return (UInt64)ReadInt64();
			else if (type == typeof(UInt32)) return (UInt32)ReadInt32();
			else if (type == typeof(UInt16)) return (UInt16)ReadInt16();
			else if (type == typeof(byte)) return ReadInt8();
			else if (type == typeof(byte[])) return ReadBytes();
			else if (type == typeof(bool)) return ReadBool();
			else if (type == typeof(Guid)) return ReadGuid();
			else if (type == typeof(decimal)) return ReadDecimal();
            else if (type == typeof(DataTable)) return ReadDataTable();
			else if (type == typeof(TimeSpan)) return ReadTimeSpan();
			
			else throw new NotImplementedException();
		}

		private TimeSpan ReadTimeSpan()
		{
			return new TimeSpan(reader.ReadInt64());
		}

		        /// <summary>
        /// Смещение указателя потока на размер стандартных типов, без длинных данных.
        /// </summary>
        public void Seek(Type type)
        {
            // Strings and byte arrays carry a 4-byte length prefix that must be read to know how
            // far to jump. Fixed types advance by their size, e.g. DateTime by 7 × 4 = 28 bytes. A
            // nested DataTable is skipped by reading it in full.
            if (type == typeof(string))
            {
                var length = reader.ReadInt32();
                Seek(length, SeekOrigin.Current);
            }
            else if (type == typeof(DateTime)) Seek(7 * sizeof(int), SeekOrigin.Current);
            else if (type == typeof(double)) Seek(sizeof(double), SeekOrigin.Current);
            else if (type == typeof(float)) Seek(sizeof(float), SeekOrigin.Current);
            else if (type == typeof(Int64)) Seek(sizeof(Int64), SeekOrigin.Current);
            else if (type == typeof(Int32)) Seek(sizeof(Int32), SeekOrigin.Current);
            else if (type == typeof(Int16)) Seek(sizeof(Int16), SeekOrigin.Current);
            else if (type == typeof(UInt64)) Seek(sizeof(UInt64), SeekOrigin.Current);
            else if (type == typeof(UInt32)) Seek(sizeof(UInt32), SeekOrigin.Current);
            else if (type == typeof(UInt16)) Seek(sizeof(UInt16), SeekOrigin.Current);
            else if (type == typeof(byte)) Seek(sizeof(byte), SeekOrigin.Current);
            else if (type == typeof(byte[]))
            {
                var length = reader.ReadInt32();
                Seek(length, SeekOrigin.Current);
            }
            else if (type == typeof(bool)) Seek(sizeof(byte), SeekOrigin.Current);
            else if (type == typeof(Guid)) Seek(16, SeekOrigin.Current);
            else if (type == typeof(decimal)) Seek(sizeof(decimal), SeekOrigin.Current);
            else if (type == typeof(TimeSpan)) Seek(sizeof(long), SeekOrigin.Current);
            else if (type == typeof(DataTable)) ReadDataTable();
            else throw new NotImplementedException();
        }

		public void Close()
		{
			reader.Close();
		}

		public void Dispose()
		{
			Close();
		}

		public int PeekChar()
		{
			if (EOF)
				return -1;
			try
			{
				// Reads one byte and steps back one, leaving the position unchanged; any failure,
				// including end of stream, returns -1.
				var result = (byte)Read(typeof(byte));
				Seek(-1, SeekOrigin.Current);
				return result;
			}
			catch (EndOfStreamException)
			{
				return -1;
			}
			catch
			{
				return -1;
			}
		}
	}

}
