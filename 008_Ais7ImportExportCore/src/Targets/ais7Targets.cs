/*
 * Targets that an import or export operation writes table headers and rows to, or reads them from.
 * aisTargetFileStream writes the binary format: Start writes a header element with the ISSO list
 * and the UTC time, each WriteItemHeader writes a schema element, each WriteItemData writes a
 * row-collection element, and Stop closes the stream. It writes into memory by default, while
 * aisTargetFile writes a file on disk or opens one for backup reading. aisTargetXML keeps the same
 * call order but writes an XML document, and aisTargetDBsegment copies table rows into another
 * database with SQL. Start must come before any write, and each header call must be followed by
 * its data call.
 */
using MimeBex;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisModuleCore;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Ais7ImportExportCore.FileContents;

namespace Ais7ImportExportCore.Targets
{
    public abstract class aisTarget : IDisposable
    {
        /// <summary>
        /// Set by each constructor; used for the header written at Start and for the c_isso filter.
        /// </summary>
        protected IEnumerable<int> issoList;

        public abstract DataTable ReadItemData(string tableName, string columns);
        public abstract DataTable ReadTableHeader(string tableName);
        
        public abstract bool WriteItemHeader(IaisDbObject table);
        public abstract bool WriteItemHeader(DataTable table);

        public abstract int WriteItemData(DataTable data);

        public abstract void InitImport();

        /// <summary>
        /// Reported false by the XML target and true by the others shown.
        /// </summary>
        internal virtual bool Support4EachIsso { get { return true; } }

        public virtual void Dispose()
        {

        }

        internal virtual void Start()
        {

        }

        internal virtual void Stop()
        {

        }
    }
    public class aisTargetDB : aisTarget
    {

        private string targetDbName;
        private string targetServer { get; set; }
        protected string fullDbName
        {
            // Example: server "srv" and database "base" give "srv.base"; an empty server gives
            // "base".
            get { return string.IsNullOrEmpty(targetServer) ? targetDbName : targetServer + "." + targetDbName; }
        }

        public aisTargetDB(int[] iList, string dbName, string serverName)
        {
            this.issoList = iList;
            this.targetDbName = dbName;
            targetServer = serverName;
        }
        public override DataTable ReadItemData(string tableName, string columns)
        {
            throw new NotImplementedException();
        }

        public override DataTable ReadTableHeader(string tableName)
        {
            throw new NotImplementedException();
        }


        public override int WriteItemData(DataTable data)
        {
            throw new NotImplementedException();
        }

        public override bool WriteItemHeader(IaisDbObject table)
        {
            throw new NotImplementedException();
        }

        public override bool WriteItemHeader(DataTable table)
        {
            throw new NotImplementedException();
        }

        public override void InitImport()
        {
            throw new NotImplementedException();
        }
    }

    public class aisTargetDBsegment : aisTargetDB
    {
        public aisTargetDBsegment(int[] iList, string dbName, string serverName) : base(iList, dbName, serverName) { }
        public override int WriteItemData(DataTable data)
        {
            // Example: table T and database base give "insert into base.dbo.T select * from T",
            // copying from the same-named table in the current database.
            string sql = string.Format("insert into {1}.dbo.{0} select * from {0}", data.TableName, fullDbName);
            // The column check ignores case; only tables with a c_isso column are filtered to the
            // ISSO list rendered by ToListStr, and others are copied whole.
            if (data.Columns.Cast<DataColumn>().Any(i => i.ColumnName.ToLower() == "c_isso"))
                sql += @" where c_isso in (" + issoList.ToListStr() + ")";
            // Returns whatever ExecSQL reports for the statement.
            return aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(sql);
        }
    }

    /// <summary>
    /// Writes root, then an IssoList element, then one SourceTable element per table holding Name,
    /// columns and the table's own XML.
    /// </summary>
    public class aisTargetXML : aisTargetFileStream
    {
        private XmlTextWriter writer;
        public string FileName { get; protected set; }

        internal override bool Support4EachIsso { get { return false; } }

        public aisTargetXML(IEnumerable<int> issoList, string fileName, OperationType operationType = OperationType.Export)
            : base(issoList)
        {
            this.FileName = fileName;
            OpType = operationType;
        }

        public override void Dispose()
        {
            Stop();
        }

        internal override void Start()
        {
            // Only export opens a writer, and an existing file is deleted first.
            if (OpType == OperationType.Export)
            {
                if (File.Exists(FileName)) File.Delete(FileName);
                writer = new XmlTextWriter(FileName, Encoding.UTF8);
                writeHeader();
            }
        }

        protected void writeHeader()
        {
            writer.WriteStartDocument();
            writer.WriteStartElement("root");
            // The root element stays open until Stop; IssoList holds the list as rendered by
            // ToListStr.
            writer.WriteStartElement("IssoList", "");
            writer.WriteString(issoList.ToListStr());
            writer.WriteEndElement();
        }

        internal override void Stop()
        {
            // Closes the root element opened in writeHeader.
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
        }

        public override bool WriteItemHeader(IaisDbObject table)
        {
            // SourceTable is left open here; WriteItemData closes it after the rows, so the two
            // calls must alternate.
            writer.WriteStartElement("SourceTable");
            writer.WriteStartElement("Name");
            writer.WriteString(table.Name);
            writer.WriteEndElement();
            return true;
        }

        public override bool WriteItemHeader(DataTable table)
        {
            writer.WriteStartElement("SourceTable");
            writer.WriteStartElement("Name");
            writer.WriteString(table.TableName);
            writer.WriteEndElement();
            return true;
        }

        public override int WriteItemData(DataTable table)
        {

            // Each column as name:type joined by commas, e.g.
            // "id:System.Int32,name:System.String".
            string cn = string.Join(",", table.Columns.OfType<DataColumn>().ToList().ConvertAll(i => i.ColumnName + ":" + i.DataType.ToString()));

            writer.WriteStartElement("columns");
            writer.WriteString(cn);
            writer.WriteEndElement();

            table.WriteXml(writer);

            // Closes the SourceTable element that WriteItemHeader opened.
            writer.WriteEndElement();
            return table.Rows.Count;
        }

        public override void InitImport()
        {
        }

        public override DataTable ReadItemData(string tableName, string columns)
        {
            return null;
        }

        public override DataTable ReadTableHeader(string tableName)
        {
            throw new NotImplementedException();
        }
    }

    public class aisTargetFileStream : aisTarget
    {
        protected aisBinaryOStream fileStream;
        protected ais7BinarySerializer serializer;
        protected ais7BackupBinaryDeserealizer deserializer;

        /// <summary>
        /// A MemoryStream by default, so the binary output stays in memory unless a subclass writes
        /// elsewhere.
        /// </summary>
        protected Stream internalStream = new MemoryStream();

        public byte[] FileData
        {
            // Copies the in-memory buffer; a stream that is not a MemoryStream gives null, and a
            // null stream gives an empty array.
            get { return internalStream != null ? (internalStream as MemoryStream)?.ToArray() : new byte[0]; }
        }

        protected aisBinaryIStream readFile;

        public OperationType OpType;

        public aisTargetFileStream(IEnumerable<int> issoList)
        {
            this.issoList = issoList;
        }

        public override void Dispose()
        {
            Stop();
        }

        internal override void Start()
        {

            // BackupImport reads from the internal stream; every other mode writes to it, starting
            // with the header.
            if (OpType == OperationType.BackupImport) readFile = new aisBinaryIStream(internalStream);
            else
            {
                fileStream = new aisBinaryOStream(internalStream);
                serializer = new ais7BinarySerializer(fileStream);
                writeStreamHeader();
            }
        }

        protected void writeStreamHeader()
        {
            // The header carries the ISSO list and the current time converted to UTC.
            BinaryElementHeader h = new BinaryElementHeader
            {
                issolist = issoList.ToList(),
                date = DateTime.Now.ToUniversalTime()
            };

            serializer.WriteElement(h);
        }

        internal override void Stop()
        {
            // Null-conditional, since read modes never create fileStream.
            fileStream?.Close();
        }

        public override DataTable ReadItemData(string tableName, string columns)
        {
            return null;
        }

        public override bool WriteItemHeader(IaisDbObject table)
        {
            aisDbTable t = table as aisDbTable;
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // limit 0 returns no rows, only the columns flagged NecessaryInExport. Example:
            // columns a, b and c with only a and c flagged give "select a,c from T limit 0", and
            // that empty table's schema is what gets written.
            DataTable dt = db.ExecSQLReader("select " + string.Join(",", t.Columns.OfType<aisDbColumn>().Where(i => i.NecessaryInExport).Select(i => ((aisDbObject)i).Name)) + " from " +
                        table.Name + " limit 0");
            // The schema element carries this name, and BinaryFileContents indexes tables by it
            // when reading the file back.
            dt.TableName = table.Name;
            return WriteItemHeader(dt);
        }

        public override bool WriteItemHeader(DataTable table)
        {
            BinaryElementTableScheme bt = new BinaryElementTableScheme { scheme = table };
            serializer.WriteElement(bt);
            return true;
        }

        public override int WriteItemData(DataTable data)
        {
            // Written after the schema element for the same table, which is the order GetData
            // merges them back in.
            BinaryElementRowCollection rc = new BinaryElementRowCollection {Table = data};
            serializer.WriteElement(rc);
            return data.Rows.Count;
        }

        public override void InitImport()
        {
        }

        public override DataTable ReadTableHeader(string tableName)
        {
            // Reads a schema element directly from readFile, which exists only after Start in
            // BackupImport mode.
            BinaryElementTableScheme sc = new BinaryElementTableScheme();
            sc.Read(readFile);
            return sc.scheme;
        }
    }

    /// <summary>
    /// Binary target backed by a file on disk instead of memory.
    /// </summary>
    public class aisTargetFile : aisTargetFileStream
    {
        public string FileName { get; protected set; }
        
        public aisTargetFile(IEnumerable<int> issoList, string fileName, OperationType operationType = OperationType.Export) : base(issoList)
        {
            this.FileName = fileName;
            OpType = operationType;
        }

        internal override void Start()
        {
            switch (OpType)
            {
                case OperationType.BackupImport:
                    // Both backup modes open the file for reading and differ only in which Init
                    // call prepares the deserializer.
                    readFile = new aisBinaryIStream(File.OpenRead(FileName));
                    deserializer = new ais7BackupBinaryDeserealizer(readFile);
                    deserializer.InitBackupImport(FileName);
                    break;
                case OperationType.BackupExport:
                    readFile = new aisBinaryIStream(File.OpenRead(FileName));
                    deserializer = new ais7BackupBinaryDeserealizer(readFile);
                    deserializer.InitBackupExport(FileName);
                    break;
                default:
                    // File.Create overwrites an existing file; the header is written first.
                    fileStream = new aisBinaryOStream(File.Create(FileName));
                    serializer = new ais7BinarySerializer(fileStream);
                    writeStreamHeader();
                    break;
            }            
        }
    }
}
