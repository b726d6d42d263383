/*
 * Abstract source of import data read from a file. Subclasses report which tables the file
 * contains, return a table whole or in chunks, and expose a position and length. They also expose
 * the list of ais7IssoToImport entries the file carries. getIssoNames is the shared helper that
 * turns c_isso ids into display text through the database function IssoDescr.
 */
using MimeBex;
using AisDatabaseCore;
using AisModuleCore;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Ais7ImportExportCore.FileContents
{
    public abstract class BaseFileContents : IDisposable
    {
        public abstract IEnumerable<ais7IssoToImport> IssoList { get; }
        public abstract long FileLength { get; }
        public abstract long Position { get; set; }

        protected string filename
        {
            get;
            private set;
        }

        /// <summary>
        /// XmlFileContents overrides this to false.
        /// </summary>
        public virtual bool Support4EachIsso { get => true; }

        public abstract bool FindTable(string table);
        public abstract DataTable GetData(string table);
        public abstract void Close();
        public abstract DataTable GetDataChunk(string tableName);

        /// <summary>
        /// Keys are c_isso values and values are IssoDescr text; an id that has no row in i_isso
        /// gets no entry in the dictionary.
        /// </summary>
        protected Dictionary<int, string> getIssoNames(IEnumerable<int> iList)
        {
            var sqlResult = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select c_isso, IssoDescr(c_isso) from i_isso where c_isso in (" + iList.ToListStr() + ")");
            return sqlResult.Select().ToDictionary(row => (int)row[0], row => row[1].ToString());
        }

        public BaseFileContents(string filename)
        {
            this.filename = filename;
        }

        public virtual void Dispose()
        {
        }
    }
}
