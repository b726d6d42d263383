/*
 * Models one table from the owner database's schema. Init loads its columns, primary-key flags and
 * foreign keys from the owner's metadata tables, and the constructor derives the table kind from
 * the name prefix. Members then use that column list to build SQL: key filters, selects, cascading
 * deletes, and batched inserts, updates and deletes from a changed DataTable. Most members cast
 * Owner to ais7Database to read its metadata or run SQL through it, so Owner must be that type. A
 * binary export format (a header, then rows each prefixed by a marker with a per-value null flag,
 * then an end marker) is written and read against the same column list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Serialization;
using Npgsql;
using MimeBex;

using AisSysUtils;
using AisDatabaseCore;
using AisLog;


namespace Ais7Database
{
    [DataContract]
    public class ais7DbTable : ais7DbSchemaObject
    {
        /// <summary>
        /// Static cache shared by every instance. It is loaded from the module on the first lookup
        /// and reloaded only while it is still null.
        /// </summary>
        static private ais7DbObjectList dbTables;

        /// <summary>
        /// Finds a table by exact, case-sensitive name in the cached list. Returns null when the
        /// list could not be loaded or has no such name.
        /// </summary>
        private ais7DbTable locateTable(string name)
        {
            if (dbTables == null)
                dbTables = AisModuleCore.aisAppCoordinator.Instance.GetModule<Iais7Database>().GetTablesList(ais7DbObjectType.Table);

            return dbTables != null ? (ais7DbTable)dbTables.FirstOrDefault(i => i.Name == name) : null;
        }

        public string FullCaption
        {
            get
            {
                return fullCaption(new HashSet<string>());
            }
        }

        /// <summary>
        /// Follows the first reference that resolves to an unvisited table and puts that table's
        /// chain in front of this caption, joined by ". ". The visited set stops cycles. The walk
        /// ends at a table named i_isso without including it. Example: if A references B and B
        /// references i_isso, then A gives "Bcap. Acap". Only the first resolvable reference is
        /// followed, even when that one is i_isso.
        /// </summary>
        private string fullCaption(HashSet<string> visited)
        {
            visited.Add(Name);
            ais7DbTable tb = Depends.Where(i => !visited.Contains(i)).Select(i => locateTable(i)).FirstOrDefault(i => i != null);
            return tb != null && tb.Name != "i_isso" ? tb.fullCaption(visited) + ". " + Caption : Caption;
        }

        /// <summary>
        /// Filled by Init from the matching s_gr_constr row, or set to -1 when there is no match.
        /// It is left unchanged when s_gr_constr is empty. InitDepends sorts by it.
        /// </summary>
        [DataMember]
        public int C_gr_constr { get; protected set; }

        /// <summary>
        /// The table kind comes from the text before the first underscore, compared
        /// case-insensitively. "s_x" gives Reference, "i_x" gives Table and "sys_x" gives
        /// SystemTable. Any other prefix, or a name with no underscore, stays none, which makes
        /// Init return false.
        /// </summary>
        public ais7DbTable(object owner, string schemeName, string name, string description)
            : base(owner, schemeName, name, description)
        {
            Columns = new ais7DbObjectList();
            References = new List<ais7DbReference>();
            TableType = ais7DbObjectType.none;

            int _pos = name.IndexOf('_');
            if (_pos != -1)
            {
                string sc = name.Substring(0, _pos).ToUpper();
                if (sc == "S")
                    TableType = ais7DbObjectType.Reference;
                if (sc == "I")
                    TableType = ais7DbObjectType.Table;
                if (sc == "SYS")
                    TableType = ais7DbObjectType.SystemTable;
            }
        }

        [DataMember]
        public ais7DbObjectType TableType { get; protected set; }
        [DataMember]
        public ais7DbObjectList Columns { get; protected set; }
        [DataMember]
        public List<ais7DbReference> References { get; protected set; }
        [DataMember]
        public List<string> DependsOn { get; set; } = new List<string>();

        /// <summary>
        /// Built fresh on each call: the distinct referenced table names of References, with nulls
        /// removed. It is separate from DependsOn, which only InitDepends sets.
        /// </summary>
        public List<string> Depends
        {
            get
            {
                List<string> res = new List<string>();
                if (References != null)
                    res.AddRange(References.ConvertAll(item => item.RefTableName).Distinct());
                res.RemoveAll(item => item == null);
                return res;
            }
        }

        /// <summary>
        /// Removes duplicate names and orders them by each table's C_gr_constr, found through the
        /// owner's indexer. Every name must resolve to a table in the owner.
        /// </summary>
        public virtual void InitDepends(List<string> refs)
        {
            DependsOn = refs.Distinct().OrderBy(i => ((Owner as ais7Database)[i]).C_gr_constr).ToList();
        }

        /// <summary>
        /// Binds every column and reference to this table and lets each one initialise its own
        /// children. GetKeysText calls this again before it reads captions.
        /// </summary>
        public override void InitChildren()
        {
            foreach (ais7DbColumn column in Columns)
            {
                column.InitOwner(this);
                column.InitChildren();
            }
            foreach (ais7DbReference reference in References)
            {
                reference.InitOwner(this);
                reference.InitChildren();
            }
        }

        /// <summary>
        /// Access goes to the base object and to every column. References do not receive it.
        /// </summary>
        public override void GrantAccess(AisModuleCore.aisAccess value)
        {
            base.GrantAccess(value);
            foreach (ais7DbColumn column in Columns)
                column.GrantAccess(value);
        }

        /// <summary>
        /// Two tables are equal when their names match case-insensitively, they have the same
        /// column count, and each column of this table is found by name in the other and compares
        /// equal. Column order is ignored. obj is expected to be an ais7DbTable.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = Name.ToLower() == (obj as ais7DbTable).Name.ToLower() && Columns.Count == (obj as ais7DbTable).Columns.Count;
            if (result)
            {
                int i = 0;
                while (i < Columns.Count && result)
                {
                    ais7DbColumn item = (ais7DbColumn)(obj as ais7DbTable).Columns[Columns[i].Name];
                    if (item != null)
                        result &= ((ais7DbColumn)item).Equals((ais7DbColumn)Columns[i]);
                    else
                        result = false;
                    i += 1;
                }
            }
            return result;
        }

        /// <summary>
        /// Matches when the counts agree and every column exists in the DataTable with a DataType
        /// equal to the column's SysDataType.
        /// </summary>
        public bool Equals(DataTable table)
        {
            if (table.Columns.Count != Columns.Count)
                return false;

            if (Columns.Any(column => !table.Columns.Contains(column.Name) || table.Columns[column.Name].DataType != ((ais7DbColumn)column).SysDataType))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Builds the column and reference lists from the owner's DESCRIPTIONS, dbColumns,
        /// dbPrimaryKeys, dbForeignKeys and S_GR_CONSTR tables. The return value is true only when
        /// every column has a description and the table kind is known. Columns are added even when
        /// the result is false.
        /// </summary>
        public virtual bool Init(NpgsqlConnection conn)
        {
            bool result = true;

            DataRow[] dr;
            // Maps column name to description for this table. A duplicate COLUMN_NAME row would
            // make Add throw.
            Dictionary<string, string> ds = new Dictionary<string, string>();

            dr = ((ais7Database)Owner).DESCRIPTIONS.Select("TABLE_NAME = '" + Name + "'" + " and " + "COLUMN_NAME is not null");
            foreach (DataRow item in dr)
                ds.Add(item["COLUMN_NAME"].ToString(), item["DESCRIPTION"].ToString());

            // The sort on ORDINAL_POSITION sets the order of Columns, and GetKeys and the Index
            // values depend on that order.
            foreach (DataRow drRow in ((ais7Database)Owner).dbColumns.Select(string.Format("TABLE_NAME='{0}'", Name), "ORDINAL_POSITION"))
            {
                string colName = (string)drRow["COLUMN_NAME"];
                string colDefValue = null;
                if (drRow["COLUMN_DEFAULT"] != DBNull.Value)
                    colDefValue = (string)drRow["COLUMN_DEFAULT"];
                string colType = (string)drRow["DATA_TYPE"];
                long colSize = 0;
                if (!drRow.IsNull("CHARACTER_MAXIMUM_LENGTH"))
                    colSize = Convert.ToInt64(drRow["CHARACTER_MAXIMUM_LENGTH"]);

                //внимание! в целях локализации sql скриптов названия столбцов не должны быть в них заданы явным образом!!!
                string colCaption = "";
                if (ds.ContainsKey(colName))
                    colCaption = ds[colName];
                // A single column without a description makes the whole result false.
                result &= colCaption != "";

                DataRow[] prRow = ((ais7Database)Owner).dbPrimaryKeys.Select(string.Format("TABLE_NAME='{0}' and COLUMN_NAME='{1}'", Name, colName));
                bool colPrimaryKey = false;
                if (prRow.Length != 0)
                    colPrimaryKey = true;
                // The not-null argument is true unless IS_NULLABLE is exactly "YES".
                Columns.Add(new ais7DbColumn(this, colName, colCaption, colType, colSize, colPrimaryKey,
                    !drRow["IS_NULLABLE"].Equals("YES"), colDefValue));
            }

            // Index matches the column's position in Columns, which is its ordinal order.
            for (int i = 0; i < Columns.Count; i++)
                ((ais7DbColumn)Columns[i]).Index = i;


            // Each foreign-key row describes one column pair. AddReference merges rows with the
            // same constraint name into one multi-column reference.
            foreach (DataRow drRow in ((ais7Database)Owner).dbForeignKeys.Select(string.Format("FK_TABLE_NAME='{0}'", Name)))
            {
                string FK_cn = (string)drRow["FK_COLUMN_NAME"];
                string PK_tn = (string)drRow["PK_TABLE_NAME"];
                string PK_cn = (string)drRow["PK_COLUMN_NAME"];

                ais7DbReferenceCType uc = ais7DbReferenceCType.NoAction;
                // Any rule other than CASCADE, such as SET NULL, is stored as NoAction.
                if (drRow["update_rule"].ToString() == "CASCADE") uc = ais7DbReferenceCType.Cascade;

                ais7DbReferenceCType dc = ais7DbReferenceCType.NoAction;
                if (drRow["delete_rule"].ToString() == "CASCADE") dc = ais7DbReferenceCType.Cascade;

                AddReference(new ais7DbReference(this, (string)drRow["constraint_name"], FK_cn, PK_tn, PK_cn, dc, uc));
            }

            if ((Owner as ais7Database).S_GR_CONSTR.Rows.Count > 0)
            {
                // Looks for the s_gr_constr row whose n_gr_constr equals this table's name.
                DataRow descriptionTable = (Owner as ais7Database).S_GR_CONSTR.Select("n_gr_constr='" + Name + "'").FirstOrDefault();
                string textDescriptionRecord = null;
                if (descriptionTable != null)
                {
                    C_gr_constr = (int)descriptionTable["c_gr_constr"];
                    // A null text becomes "", so a non-null textDescriptionRecord means a row was
                    // found.
                    textDescriptionRecord = descriptionTable["text"] == DBNull.Value ? "" : descriptionTable["text"].ToString();
                }
                else
                    C_gr_constr = -1;

                // Writes the current Caption back to s_gr_constr when a row was found and its text
                // differs. Single quotes are doubled so the literal stays valid, for example a'b
                // becomes 'a''b'.
                if (textDescriptionRecord != null && textDescriptionRecord != Caption && C_gr_constr != -1)
                {
                    (Owner as ais7Database).ExecSQL(string.Format("update s_gr_constr set text = '{0}' where c_gr_constr = {1}",
                        Caption?.Replace("'", "''"), C_gr_constr));
                }
            }


            return result && TableType != ais7DbObjectType.none;
        }

        /// <summary>
        /// If an equal reference already exists, this logs a warning, drops that constraint by name
        /// in the database and keeps the list unchanged. Otherwise a reference with the same name
        /// (case-insensitive) gets the incoming first column pair appended, so a two-column key
        /// read as two rows becomes one reference. A new name is added as is.
        /// </summary>
        protected virtual void AddReference(ais7DbReference reference)
        {
            foreach (ais7DbReference r in References)
            {
                if (reference.Equals(r))
                {
                    aisLogger.Write(string.Format("Reference ({2}) {0} -> {1} already exists.",
                        (reference.Owner as ais7DbTable).Name, reference.RefTableName, reference.Name), aisLogItemType.Warning, aisLogVerbosity.Debug);
                    ((reference.Owner as ais7DbTable).Owner as ais7Database).ExecSQL(
                        string.Format("alter table {0} drop constraint {1}", (reference.Owner as ais7DbTable).Name, reference.Name));
                    return;
                }
            }

            ais7DbReference newReference = References.Where(item => (item as ais7DbReference) != null && (item as ais7DbReference).Name.ToLower() == reference.Name.ToLower()).FirstOrDefault();
            if (newReference != null)
                newReference.AppendColumn(reference.ColumnNames[0], reference.RefColumnNames[0]);
            else
                References.Add(reference);
        }

        /// <summary>
        /// A name starting with lowercase 'v' is mapped to the same name with an 'i' prefix, so
        /// "vx" looks up "ix". The first reference whose RefTableName matches exactly is returned.
        /// A null name returns the first reference, or null when there are none.
        /// </summary>
        public ais7DbReference LocateForeignKey(string tableName)
        {
            if (tableName != null && tableName.Length > 0)
                if (tableName[0] == 'v')
                    tableName = "i" + tableName.Substring(1, tableName.Length - 1);

            foreach (ais7DbReference r in References)
                if (tableName == null || r.RefTableName == tableName)
                    return r;

            return null;
        }

        public ais7DbReference LocateForeignKey()
        {
            return LocateForeignKey((string)null);
        }

        /// <summary>
        /// Number of columns flagged as primary key.
        /// </summary>
        public short KeysCount
        {
            get
            {
                short result = 0;
                for (int i = 0; i < Columns.Count; i++)
                    if ((Columns[i] as ais7DbColumn).PrimaryKey)
                        result += 1;
                return result;
            }
        }

        // Возвращает массив первичных ключей данной таблицы
        public string[] PrimaryKeys
        {   
            get
            {
                return Columns.Where(item => (item as ais7DbColumn).PrimaryKey).Select(item => item.Name).ToArray();
            }
        }

        /// <summary>
        /// Case-insensitive lookup that returns the first column with the name, or null.
        /// </summary>
        public ais7DbColumn this[string name]
        {
            get
            {
                name = name.ToLower();
                foreach (ais7DbColumn item in Columns)
                    if (item.Name.ToLower() == name)
                        return item;
                return null;
            }
        }

        public object[] GetKeys(DataRow row)
        {
            return GetKeys(row.ItemArray);
        }

        /// <summary>
        /// The row values must follow the order of Columns. Only the values at primary-key
        /// positions are kept. Example: columns (id key, name, grp key) and row [5, "x", 2] give
        /// [5, 2].
        /// </summary>
        public object[] GetKeys(object[] row)
        {
            List<object> result = new List<object>();
            for (int i = 0; i < Columns.Count; i++)
                if ((Columns[i] as ais7DbColumn).PrimaryKey)
                    result.Add(row[i]);
            return result.ToArray();
        }

        /// <summary>
        /// Compares the first KeysCount columns of both tables by name, position by position and
        /// case-sensitively. This matches the key columns only when they lead each column list.
        /// </summary>
        public bool EqualByKeys(ais7DbTable table)
        {
            if (table.KeysCount != KeysCount) return false;

            for (int i = 0; i < KeysCount; i++)
                if (Columns[i].Name != table.Columns[i].Name)
                    return false;

            return true;
        }

        /// <summary>
        /// Returns each owner table that has at least one reference to this table, with names
        /// compared case-insensitively. The break adds each table once. With onlyInformation set,
        /// only tables of kind Table are checked.
        /// </summary>
        public List<ais7DbTable> Parents(bool onlyInformation)
        {
            List<ais7DbTable> result = new List<ais7DbTable>();
            foreach (ais7DbTable t in ((ais7Database)Owner).Tables.Values)
                if (((t.TableType == ais7DbObjectType.Table) & onlyInformation) || !onlyInformation)
                    foreach (ais7DbReference r in t.References)
                        if (r.RefTableName.ToLower() == this.Name.ToLower())
                        {
                            result.Add(t);
                            break;
                        }
            return result;
        }

        public List<ais7DbTable> Children(bool onlyInformation)
        {
            List<ais7DbTable> result = new List<ais7DbTable>();
            return result;
        }

        public string GetKeysText(DataRow row)
        {
            return GetKeysText(row, new string[0]);
        }

        /// <summary>
        /// Joins "Caption: value" for every key column not in skipFields, separated by ", ". When a
        /// key column's RefTable starts with "s_", the row value is read as an int and shown as the
        /// looked-up reference value instead of the raw value. The row must hold every such key
        /// column.
        /// </summary>
        public string GetKeysText(DataRow row, string[] skipFields)
        {
            Iais7Database db = AisModuleCore.aisAppCoordinator.Instance.GetModule<Iais7Database>();          
            InitChildren();
            return string.Join(", ", Columns.Cast<ais7DbColumn>().Where(i => (i.PrimaryKey && !skipFields.Contains(i.Name)))
                .ToList().ConvertAll(i => string.Format("{0}: {1}", i.Caption, !string.IsNullOrEmpty(i.RefTable) && i.RefTable.StartsWith("s_") ? 
                   db.GetReferanceTableValue(i.RefTable, Convert.ToInt32(row[i.Name])) : row[i.Name].ToString())).ToArray());
        }

        /// <summary>
        /// First repeats the same delete in each DependsOn table except SYS_PCCACHE
        /// (case-insensitive), then deletes from this table. The same keys filter is used in every
        /// table, so its columns must exist in each table that is not skipped. Null or empty keys
        /// produce a delete with no where clause.
        /// </summary>
        public void DeleteRecord(NpgsqlConnection conn, string keys)
        {
            //Удаляем из дочерних таблиц
            List<string> keysArr = new List<string> { "SYS_PCCACHE" };
            foreach (string tablename in DependsOn.Except(keysArr, StringComparer.CurrentCultureIgnoreCase))
            {
                string name = tablename;
                ais7DbTable t = ((ais7Database)Owner)[tablename];
                //таблицы В..*_T* (vi-таблицы) и таблицы без поля c_isso не нуждаются в удалении 
                if (name[0] == 'V' || name[0] == 'v' || (t != null && t["c_isso"] == null))
                    continue;
                ((ais7Database)Owner)[name].DeleteRecord(conn, keys);
            }

            // A non-empty filter gets its "where " prefix added here, after the child tables have
            // received it unprefixed.
            if (keys != null)
                if (keys != "")
                    keys = "where " + keys;

            ((ais7Database)Owner).ExecSQL(conn, string.Format("delete from {0} {1}", Name, keys));
        }

        /// <summary>
        /// Collects the key values in column order, using the column's DefValue when the row's
        /// table lacks that column. The object[] overload then reads each value at the column's
        /// KeyIndex.
        /// </summary>
        public string GetKeysSQL(DataRow row, aisDbValueString vlString)
        {
            object[] keyValues = Columns.Where(cl => (cl as ais7DbColumn).PrimaryKey)
                .ToList().ConvertAll(cl => row.Table.Columns.Contains(cl.Name) ? row[cl.Name] : (cl as ais7DbColumn).DefValue).ToArray(); 

            return GetKeysSQL(keyValues, new string[0], vlString);
        }

        public string GetKeysSQL(object[] row, aisDbValueString vlString)
        {
            return GetKeysSQL(row, new string[0], vlString);
        }

        /// <summary>
        /// Same as the DataRow overload, but keys missing from the dictionary fall back to
        /// DefValue.
        /// </summary>
        public string GetKeysSQL(Dictionary<string, object> row, aisDbValueString vlString)
        {
            object[] keyValues = Columns.Where(cl => (cl as ais7DbColumn).PrimaryKey)
                .ToList().ConvertAll(cl => row.ContainsKey(cl.Name)? row[cl.Name] : (cl as ais7DbColumn).DefValue).ToArray();

            return GetKeysSQL(keyValues, new string[0], vlString);
        }

        /// <summary>
        /// Creates an empty DataTable named after the table, with each column's name and CLR type
        /// in column order.
        /// </summary>
        public DataTable CreateDataTable()
        {
            var _t = new DataTable(Name);
            foreach (ais7DbColumn column in Columns)
                _t.Columns.Add(column.Name, column.SysDataType);

            return _t;
        }

        public string GetKeysSQL(string[] row, aisDbValueString vlString)
        {
            return GetKeysSQL(row, new string[0], vlString);
        }

        public string GetKeysSQL(DataRow row, string[] skipFields, aisDbValueString vlString)
        {
            object[] keyValues = Columns.Where(cl => (cl as ais7DbColumn).PrimaryKey)
                .ToList().ConvertAll(cl => row.Table.Columns.Contains(cl.Name) ? row[cl.Name] : (cl as ais7DbColumn).DefValue).ToArray();

            return GetKeysSQL(keyValues, skipFields, vlString);
        }
                
        /// <summary>
        /// Values are matched to the key columns that remain after skipping, by their position in
        /// that filtered list. Example: keys a, b, c with b skipped and row [va, vc] give "a=va and
        /// c=vc", each value formatted by ValueToSQLString. A null row gives "".
        /// </summary>
        public string GetKeysSQL(string[] row, string[] skipFields, aisDbValueString vlString)
        {
            try
            {
                if (row == null) return "";

                string res = "";
                var cols = Columns.Where(item => (item as ais7DbColumn).PrimaryKey && !skipFields.Contains(item.Name)).ToList();
                res = string.Join(" and ", cols.ConvertAll(item =>
                    string.Format("{0}={1}", item.Name, aisDbDataTypeEnumerator.ValueToSQLString(
                    (item as ais7DbColumn).DataType, row[cols.IndexOf(item)], vlString))).ToArray());
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Unlike the string[] overload, values are read at each column's KeyIndex, so skipping a
        /// key does not shift positions. Keys whose value is DBNull are left out. Example: keys a,
        /// b and row [1, DBNull] give just the condition for a.
        /// </summary>
        public string GetKeysSQL(object[] row, string[] skipFields, aisDbValueString vlString)
        {
            if (row == null) return "";

            string res = "";
            var cols = Columns.Where(item => (item as ais7DbColumn).PrimaryKey && !skipFields.Contains(item.Name) 
                && row[(item as ais7DbColumn).KeyIndex] != DBNull.Value).ToList();
            res = string.Join(" and ", cols.ConvertAll(item =>
                    string.Format("{0}={1}", item.Name, aisDbDataTypeEnumerator.ValueToSQLString(
                    (item as ais7DbColumn).DataType, row[(item as ais7DbColumn).KeyIndex], vlString))).ToArray());
            return res;
        }

        public DataTable Select()
        {
            DataTable dt = ((ais7Database)Owner).ExecSQLReader("select * from " + Name);
            return dt;
        }

        /// <summary>
        /// Rebuilt on every access. The filters in Select read it once per requested name.
        /// </summary>
        private string[] columnsList
        {
            get { return Columns.ToList().ConvertAll(i => i.Name).ToArray(); }
        }

        /// <summary>
        /// Keeps only requested names that exactly match a column. If none match, it falls back to
        /// selecting every column.
        /// </summary>
        public DataTable Select(string[] columns)
        {
            string ls = String.Join(", ", columns.Where(i => columnsList.Contains(i)).ToArray());
            if (ls != "")
                return ((ais7Database)Owner).ExecSQLReader("select " + ls + " from " + Name);
            else return Select();
        }

        /// <summary>
        /// A non-empty whereCl gets " where " prepended. When Owner is not an ais7Database, the
        /// query runs through the module instance. If no requested column matches, the call goes to
        /// Select(whereCl).
        /// </summary>
        public DataTable Select(string[] columns, string whereCl)
        {
            string ls = String.Join(", ", columns.Where(i => columnsList.Contains(i)).ToArray());
            if (ls != "")
            {
                if (whereCl != "") whereCl = " where " + whereCl;
                Iais7Database db = Owner is ais7Database ? (Owner as ais7Database) : AisModuleCore.aisAppCoordinator
                        .Instance.GetModule<Iais7Database>();
                return db.ExecSQLReader("select " + ls + " from " + Name + whereCl);
            }
            else return Select(whereCl);
        }

        /// <summary>
        /// An empty whereCl selects the whole table.
        /// </summary>
        public DataTable Select(string whereCl)
        {
            if (whereCl != "")
                return ((ais7Database)Owner).ExecSQLReader("select * from " + Name + " where " + whereCl);
            else return Select();
        }

        /// <summary>
        /// Leaves out IsBinary columns. If every column is binary, all columns are selected.
        /// </summary>
        public DataTable Select(bool withoutBlob)
        {
            if (!withoutBlob) return Select();

            string[] columns = Columns.Where(i => !(i as ais7DbColumn).IsBinary).ToList().ConvertAll(i => i.Name).ToArray();
           
             if (columns == null || columns.Length == 0)
                return Select();

            DataTable res = Select(columns);
            return res;
        }

        /// <summary>
        /// This overload filters on DataType ftBlob rather than IsBinary.
        /// </summary>
        public DataTable Select(bool withoutBlob, string whereCl)
        {
            if (!withoutBlob) return Select(whereCl);

            List<string> cols = new List<string>();
            foreach (ais7DbColumn column in Columns)
                if (column.DataType != aisDbDataType.ftBlob)
                    cols.Add(column.Name);
            DataTable res;
            if (cols.Count > 0)
                res = Select(cols.ToArray(), whereCl);
            else res = Select(whereCl);
            return res;
        }

        #region GetData

        public DataTable GetData()
        {
            return GetData(null);
        }
        
        /// <summary>
        /// Opens its own connection from the owner and closes it in the finally block, even when
        /// the query throws.
        /// </summary>
        public DataTable GetData(string filter)
        {
            NpgsqlConnection conn = (Owner as ais7Database).GetConnection(null, false);
            try
            {
                return GetData(filter, conn);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// The filter gets "where " prepended unless it already starts with "where"
        /// (case-insensitive). Rows are ordered by the key columns. Example: filter "id=3" with
        /// keys id, grp gives "select * from t where id=3 order by id,grp".
        /// </summary>
        public DataTable GetData(string filter, NpgsqlConnection connect, NpgsqlTransaction trans = null)
        {
            DataTable res = new DataTable(Name);
            string keysStr;
            string selcl;

            try
            {
                keysStr = string.Join(",", Columns.Where(item => (item as ais7DbColumn).PrimaryKey)
                    .ToList().ConvertAll(item => item.Name).ToArray());

                selcl = "select * from " + Name + " ";
                if (filter != null && filter.Length > 0)
                {
                    if (!filter.ToLower().StartsWith("where"))
                        filter = "where " + filter;
                    selcl += filter;
                }

                if (keysStr.Length > 0)
                    selcl += " order by " + keysStr;

                NpgsqlDataAdapter da = new NpgsqlDataAdapter(selcl, connect);
                da.SelectCommand.Transaction = trans;
                // FillSchema runs before Fill so the result has the database column types and
                // constraints.
                da.FillSchema(res, SchemaType.Mapped);

                da.Fill(res);
                // DateTime columns are set to Unspecified so their values are not treated as local
                // or UTC.
                foreach (DataColumn column in res.Columns)
                    if (column.DataType == typeof(DateTime))
                        column.DateTimeMode = DataSetDateTime.Unspecified;
                da.Dispose();
            }
            finally
            {
            }

            return res;
        }


        #endregion

        /// <summary>
        /// Only for Reference tables. It filters on the first column equal to id and returns the
        /// second column of the first row. It returns null for other kinds or when no row matches.
        /// </summary>
        public string GetValue(int id)
        {
            if (TableType == ais7DbObjectType.Reference)
            {
                DataTable dt = GetData(Columns[0].Name + "=" + id.ToString());
                if (dt != null && dt.Rows.Count > 0)
                    return dt.Rows[0][1].ToString();
                else return null;
            }
            else return null;
        }

        // Table data import/export
        public void WriteHeader(aisBinaryOStream stream)
        {
            // Header layout: the column count, then the name and the CLR type name (such as
            // System.Int32) for each column, in column order.
            stream.Write(Columns.Count);
            foreach (ais7DbColumn column in Columns)
            {
                stream.Write(column.Name);
                stream.Write(column.SysDataType.ToString());
            }
        }

        /// <summary>
        /// Builds the column mask used by ReadRow and ReadRows. A header column that exists here
        /// with the same type keeps its name. Any other column is stored as its type name, which
        /// contains '.', so readers read that value and discard it. Example: header (id Int32, old
        /// String), where old is not a local column, gives ["id", "System.String"].
        /// </summary>
        public string[] ReadHeader(aisBinaryIStream stream)
        {
            List<string> res = new List<string>();
            int cnt = stream.ReadInt32();
            for (int i = 0; i < cnt; i++)
            {
                string cname = stream.ReadString();
                Type ctype = Type.GetType(stream.ReadString());
                if (Columns[cname] != null  && (Columns[cname] as ais7DbColumn).SysDataType == ctype)
                    res.Add(cname);
                else
                    res.Add(ctype.ToString());
            }

            return res.ToArray();
        }

        protected const string EOT = "[EOT]";
        protected const string ROW = "[ROW]";

        /// <summary>
        /// Writes the row marker, then for each value a presence flag and the value itself when it
        /// is not DBNull. Values must follow the header's column order.
        /// </summary>
        public void WriteRow(aisBinaryOStream stream, object[] itemArray)
        {
            stream.Write(ROW);
            foreach (object val in itemArray)
                if (val != DBNull.Value)
                {
                    stream.Write(true);
                    stream.Write(val);
                }
                else
                    stream.Write(false);
        }

        public void WriteRow(aisBinaryOStream stream, DataRow row)
        {
            WriteRow(stream, row.ItemArray);
        }

        public void WriteRows(aisBinaryOStream stream, IEnumerable<DataRow> rows)
        {
            foreach (var row in rows)
                WriteRow(stream, row.ItemArray);
        }

        public void WriteRows(aisBinaryOStream stream, DataRowCollection rows)
        {
            foreach (var row in rows)
                WriteRow(stream, ((DataRow)row).ItemArray);
        }

        /// <summary>
        /// Ends the row sequence so readers stop.
        /// </summary>
        public static void WriteEOT(aisBinaryOStream stream)
        {
            stream.Write(EOT);
        }

        /// <summary>
        /// Returns null at the end marker and a name-to-value map for a row, with absent values set
        /// to DBNull. Entries for columns the mask skips are read and dropped so the stream stays
        /// aligned. Any other marker throws.
        /// </summary>
        public Dictionary<string, object> ReadRow(aisBinaryIStream stream, string[] colMask)
        {
            switch (stream.ReadString())
            {
                case EOT:
                    return null;
                case ROW:
                    var res = new Dictionary<string, object>();
                    foreach (string colName in colMask)
                        if (!colName.Contains("."))
                            res.Add(colName, (stream.ReadBool() ? stream.Read((Columns[colName] as ais7DbColumn).SysDataType) : DBNull.Value));
                        else
                            if (stream.ReadBool())
                            stream.Read(Type.GetType(colName));
                    return res;
                default:
                    throw (new Exception("Файл поврежден!"));
            }
        }

        /// <summary>
        /// Reads up to maxCount rows, each as an array of only the kept columns in mask order.
        /// Reaching the end marker consumes it. Stopping at maxCount leaves the next marker unread,
        /// so a later call continues from there. A maxCount of zero or less returns an empty list.
        /// </summary>
        public List<object[]> ReadRows(aisBinaryIStream stream, string[] colMask, int maxCount)
        {
            List<object[]> res = new List<object[]>();
            int cnt = 0;
            string s;
            while (cnt < maxCount && (s = stream.ReadString()) != EOT) 
            {
                if (s != ROW) throw (new Exception("Failed to read row start marker"));
                var buf = new List<object>();
                foreach (string colName in colMask)
                    if (!colName.Contains("."))
                        buf.Add(stream.ReadBool() ? stream.Read((Columns[colName] as ais7DbColumn).SysDataType) : DBNull.Value);
                    else
                        if (stream.ReadBool())
                            stream.Read(Type.GetType(colName));
                res.Add(buf.ToArray());
                cnt++;
            }

            return res;
        }

        /// <summary>
        /// Writes the DataTable's row changes to the table in three passes: Added rows are
        /// inserted, Modified rows updated and Deleted rows removed. It returns the number of rows
        /// counted as written. A connection it opens itself is closed at the end, while a
        /// connection passed in is left open. The command timeout is 600 seconds unless settings
        /// gives a positive value.
        /// </summary>
        public virtual int Update(aisDbSettings settings, DataTable table, NpgsqlConnection conn = null, SqlTransaction tr = null)
        {
            int o = Columns.Count(item => !(item as ais7DbColumn).PrimaryKey);
            NpgsqlConnection con = (conn == null ? (Owner as ais7Database)?.GetConnection(settings, false) : conn);
            int c = 0;
            ais7DbObject[] updateColumns = Columns.Where(col => table.Columns.Contains(col.Name)).ToArray();
            ais7DbObject[] keyColumns = Columns.Where(item => (item as ais7DbColumn).PrimaryKey).ToArray();

            NpgsqlCommand cmd = con.CreateCommand();
            cmd.CommandTimeout = 600;
            if (settings != null && settings.ExecuteTimeout > 0) cmd.CommandTimeout = settings.ExecuteTimeout;

            try
            {
                // DataTable.Select() with no arguments returns current rows only, so Deleted rows
                // are handled later through table.Rows.
                if (table.Select().Count(rr => rr.RowState == DataRowState.Added) > 0)
                {   
                    // Tables with binary columns insert one row at a time with prepared
                    // parameters. One parameter is added per column, and columns missing from the
                    // DataTable get DBNull.
                    if (Columns.Count(item => (item as ais7DbColumn).IsBinary) > 0)
                    {
                        cmd.CommandText = $@"insert into {Name} ({String.Join(", ", Columns.Where(item => table.Columns.Contains(item.Name))
                                .ToList().ConvertAll(item => item.Name ?? "").ToArray())})" +
                                $@" values ({String.Join(", ", Columns.Where(item => table.Columns.Contains(item.Name))
                                .ToList().ConvertAll(item => "@" + item.Name).ToArray())}) on conflict do nothing";
                        foreach (var column in Columns.OfType<ais7DbColumn>())
                            cmd.Parameters.Add("@" + column.Name, column.SqlDataType);
                        cmd.Prepare();
                        
                        foreach (DataRow row in table.Select().Where(rr => rr.RowState == DataRowState.Added)) // new Rows
                        {
                            foreach (NpgsqlParameter par in cmd.Parameters)
                            {
                                string colName = par.ParameterName.Substring(1);
                                cmd.Parameters[par.ParameterName].Value = row.Table.Columns.Contains(colName) ? row[colName] : DBNull.Value;
                            }

                            try
                            {
                                // A row counts only when the insert affected it, so rows skipped
                                // by the conflict clause are not counted.
                                c += (cmd.ExecuteNonQuery() > 0 ? 1 : 0);
                            }
                            catch (Exception ex)
                            {
                                string str = String.Join(";", Columns.Where(col => table.Columns.Contains(col.Name))
                                    .ToList().ConvertAll(i => row[i.Name].ToString()).ToArray());
                                aisLogger.Write("Error insert row " + str + " into " + Name + ": " + ex.Message,
                                    aisLogItemType.Error, aisLogVerbosity.Debug);
                                throw ex;
                            }
                        }
                    }
                    else
                    {
                        // Without binary columns, rows are inserted as literal values text
                        // formatted by rowToInsertQueryPart, in groups made by Split. In this
                        // branch l is always 900.
                        string cs = String.Format("insert into {0} ({1}) values ",
                            Name, String.Join(", ", Columns.Where(item => table.Columns.Contains(item.Name))
                                .ToList().ConvertAll(item => item.Name ?? "").ToArray()));
                        int l = Columns.Count(item => (item as ais7DbColumn).IsBinary) > 0 ? 1 : 900;
                        foreach (DataRow[] rr in table.Select().Where(rr => rr.RowState == DataRowState.Added).ToArray().Split(l))
                        {
                            string vs = String.Join(",", rr.ToList()
                                .ConvertAll(row => "(" + rowToInsertQueryPart(row, updateColumns) + ")").ToArray());
                            cmd.CommandText = cs + vs + " on conflict do nothing";
                            cmd.ExecuteNonQuery();
                            // Counts every row sent in the group, including any that the conflict
                            // clause skips.
                            c += rr.Length;
                        }
                    }
                }

                // Runs only when a Modified row exists and at least one non-key column is present
                // in the DataTable. The SET list holds those columns and the WHERE clause holds
                // every key column.
                if (table.Select().Count(rr => rr.RowState == DataRowState.Modified) > 0
                    && Columns.Any(item => !(item as ais7DbColumn).PrimaryKey && table.Columns.Contains(item.Name)))
                {
                    cmd.Parameters.Clear();
                    List<ais7DbObject> avcs = Columns.Where(item => !(item as ais7DbColumn).PrimaryKey && table.Columns.Contains(item.Name)).ToList();
                    if (avcs.Count == 0) return 0;
                    cmd.CommandText = String.Format("update {0} set {1} where {2}", Name,
                        String.Join(", ", avcs.ConvertAll(item => String.Format("{0}=@{0}", item.Name)).ToArray()), 
                        String.Join(" and ", Columns.Where(item => (item as ais7DbColumn).PrimaryKey)
                            .ToList().ConvertAll(item => String.Format("{0}=@{0}", item.Name)).ToArray()));

                    // Parameters are made for every DataTable column present here, keys included,
                    // so the key values in WHERE come from the same row. Every key column must
                    // therefore be present in the DataTable.
                    foreach (ais7DbColumn column in updateColumns)
                        cmd.Parameters.Add("@" + column.Name, column.SqlDataType).Size = (int)column.Size;
                    cmd.Prepare();

                    foreach (DataRow row in table.Select().Where(rr => rr.RowState == DataRowState.Modified)) //changed
                    {
                        foreach (ais7DbColumn column in updateColumns)
                            cmd.Parameters["@" + column.Name].Value = row[column.Name];

                        c += (cmd.ExecuteNonQuery() > 0 ? 1 : 0);
                    }
                }

                // Deleted rows are read through Rows because Select() leaves them out.
                if (table.Rows.OfType<DataRow>().Count(rr => rr.RowState == DataRowState.Deleted) > 0)
                {
                    cmd.Parameters.Clear();
                    cmd.CommandText = String.Format("delete from {0} where {1}",
                        Name, String.Join(" and ", Columns.Where(item => (item as ais7DbColumn).PrimaryKey)
                        .ToList().ConvertAll(item => String.Format("{0}=@{0}", item.Name)).ToArray()));
                    DataRow row1 = table.Rows.OfType<DataRow>().First(rr => rr.RowState == DataRowState.Deleted);
                    foreach (ais7DbColumn column in keyColumns)
                        cmd.Parameters.Add("@" + column.Name, column.SqlDataType);
                    cmd.Prepare();

                    foreach (DataRow row in table.Rows.OfType<DataRow>().Where(rr => rr.RowState == DataRowState.Deleted)) //deleted
                    {
                        // A Deleted row's current values cannot be read, so the key values come
                        // from the Original version.
                        foreach (ais7DbColumn column in keyColumns)
                            cmd.Parameters["@" + column.Name].Value = row[column.Name, DataRowVersion.Original];

                        c += (cmd.ExecuteNonQuery() > 0 ? 1 : 0);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the failing command text before rethrowing.
                aisLogger.Write(ex.Message + ": " + cmd.CommandText, aisLogItemType.Error, aisLogVerbosity.Debug);
                throw ex;
            }
            finally
            {
                if (conn == null) con.Close();
            }

            return c;
        }

        /// <summary>
        /// Formats the values of the given columns with each column's ValueToString, in the same
        /// order as the column list of the insert header built in Update.
        /// </summary>
        private string rowToInsertQueryPart(DataRow row, ais7DbObject[] columns)
        {
            return String.Join(",", columns.ToList().ConvertAll(column => (column as ais7DbColumn).ValueToString(row[column.Name])).ToArray());
        }
    }
}
