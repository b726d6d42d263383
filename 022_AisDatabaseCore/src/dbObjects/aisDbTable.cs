/*
 * Holds the metadata of one database table and the operations built on it. The constructor picks
 * the table kind from the name prefix. Init fills Columns and References from the catalog tables
 * returned by GetStartInfo, and InitChildren then binds each column and reference to this table.
 * The metadata drives several tasks: generating SQL text for key filters, inserts and updates;
 * cascading deletes through DependsOn, which InitDepends sets; pushing DataTable row changes back
 * through Update; and streaming rows through a binary format. That format is a header, then a ROW
 * marker before each row, then an EOT marker, and the Read methods consume it in the same order.
 */
using MimeBex;
using AisSysUtils;
using AisIssoEnum;
using AisLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using AisModuleCore;
namespace AisDatabaseCore.dbObjects
{
    [DataContract]
    public class aisDbTable : aisDbSchemaObject
    {
        /// <summary>
        /// Written once after the last row; ReadRow returns null and ReadRows stops when they meet
        /// it.
        /// </summary>
        protected const string EOT = "[EOT]"; //End of transmition
        /// <summary>
        /// Written before each row's values; a reader that finds any other string where a row
        /// should start throws.
        /// </summary>
        protected const string ROW = "[ROW]"; //ROW start delimeter (marker)

        /// <summary>
        /// Set by Init from the S_GR_CONSTR row whose n_gr_constr equals Name, or -1 when there is
        /// no such row; it stays unchanged when S_GR_CONSTR is empty. InitDepends sorts by this
        /// value.
        /// </summary>
        [DataMember]
        public int C_gr_constr { get; protected set; }

        aisDbTable locateTable(string name) { return Database[name]; }
        /// <summary>
        /// Built recursively from the first referenced table that resolves and is not this table.
        /// For example, a table captioned "Wells" whose first reference is a table captioned
        /// "Fields", which itself references only i_isso, yields "Fields. Wells". The recursion
        /// stops at a table with no such reference or at i_isso.
        /// </summary>
        public string FullCaption
        {
            get
            {
                aisDbTable grp = Depends.Select(i => locateTable(i)).FirstOrDefault(i => i != null && !ReferenceEquals(i, this));
                if ((grp != null) && (grp.Name != "i_isso"))
                    return grp.FullCaption + ". " + Caption;
                else
                    return Caption;
            }
        }

        /// <summary>
        /// Set only by the constructor from the name prefix; Init returns false while it is None.
        /// </summary>
        [DataMember]
        public aisDbObjectType TableType { get; protected set; }

        [DataMember]
        public aisDbObjectList Columns { get; protected set; }

        /// <summary>
        /// Filled by AddReference during Init, where rows of one multi-column constraint are merged
        /// into a single entry.
        /// </summary>
        [DataMember]
        public List<aisDbReference> References { get; protected set; }
        /// <summary>
        /// Set by InitDepends; DeleteRecord deletes from these tables first, in this order, before
        /// deleting from this table.
        /// </summary>
        [DataMember]
        public List<string> DependsOn { get; set; } = new List<string>();
        /// <summary>
        /// Recomputed on each read from the referenced table names, with duplicates and nulls
        /// removed, in the order of References.
        /// </summary>
        public List<string> Depends
        {
            get
            {
                List<string> res = new List<string>();
                if (References != null)
                    res.AddRange(References.ConvertAll<string>(item => item.RefTableName).Distinct());

                res.RemoveAll(item => item == null);
                return res;
            }
        }
        /// <summary>
        /// Each name in refs must resolve through Database, because its C_gr_constr is read for
        /// sorting; duplicates are dropped before the sort.
        /// </summary>
        public virtual void InitDepends(List<string> refs)
        {
            DependsOn = refs.Distinct().OrderBy(i => Database[i].C_gr_constr).ToList();
        }
        /// <summary>
        /// Binds every column and reference to this table and lets each initialise its own
        /// children; GetKeysText calls it on every use.
        /// </summary>
        public override void InitChildren()
        {
            foreach (aisDbColumn item in this.Columns)
            {
                item.InitOwner(this);
                item.InitChildren();
            }
            foreach (aisDbReference item in this.References)
            {
                item.InitOwner(this);
                item.InitChildren();
            }
        }
        /// <summary>
        /// Picks key values by position, so the row's columns must be in the same order as Columns.
        /// </summary>
        public object[] GetKeys(DataRow row) => GetKeys(row.ItemArray);
        /// <summary>
        /// Access is passed down to the columns only, not to the references.
        /// </summary>
        public override void GrantAccess(aisAccess value)
        {
            base.GrantAccess(value);
            foreach (aisDbColumn item in this.Columns)
                item.GrantAccess(value);
        }
        /// <summary>
        /// keys is a raw SQL condition, and each dependency table receives the same condition.
        /// Dependency tables are skipped when they are SYS_PCCACHE (in any case), when their name
        /// starts with "v", or when they have no c_isso column. Every other dependency is cleared
        /// recursively before this table's own rows are deleted.
        /// </summary>
        public void DeleteRecord(string keys)
        {
            foreach (string depTable in DependsOn.Except(new[] { "SYS_PCCACHE" }, StringComparer.CurrentCultureIgnoreCase))
            {
                string tableName = depTable;
                var table = Database[depTable];
                if (tableName.ToLower().StartsWith("v") ||
                    (table != null && table["c_isso"] == null))
                    continue;
                Database[tableName].DeleteRecord(keys);
            }
            // With null or empty keys no where clause is added, so every row of the table is
            // deleted.
            if ((keys != null) && (keys != ""))
                keys = $"where {keys}";
            try
            {
                Database.ExecSQL($"delete from {Name} {keys}");
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown with its original stack trace.
                aisLogger.Write("Ошибка aisDbTable.DeleteRecord: " + ex.Message);
                throw;
            }
        }
        /// <summary>
        /// The columns follow the order of Columns and use each column's SysDataType; the result
        /// holds no rows.
        /// </summary>
        public DataTable CreateDataTable()
        {
            DataTable table = new DataTable(Name);
            foreach (aisDbColumn column in Columns)
                table.Columns.Add(column.Name, column.SysDataType);
            return table;
        }

        /// <summary>
        /// Collects the value of every key column in Columns order, using DefValue for keys the
        /// row's table lacks. The resulting key-only array goes to the object[] overload, which
        /// reads it by each column's KeyIndex.
        /// </summary>
        public string GetKeysSQL(DataRow row, aisDbValueString vlString = aisDbValueString.SQLquery)
        {
            object[] result = Columns.Where(cl => ((aisDbColumn)cl).PrimaryKey)
                .ToList()
                .ConvertAll<object>(cl => (row.Table.Columns.Contains(cl.Name)) ? row[cl.Name] : ((aisDbColumn)cl).DefValue).ToArray();
            return GetKeysSQL(result, vlString);
        }

        public string GetKeysSQL(object[] row, aisDbValueString vlString = aisDbValueString.SQLquery) => GetKeysSQL(row, new string[] { }, vlString);

        /// <summary>
        /// Same as the DataRow form, but a missing dictionary key falls back to the column's
        /// DefValue.
        /// </summary>
        public string GetKeysSQL(Dictionary<string, object> row, aisDbValueString vlString)
        {
            object[] result = Columns.Where(cl => ((aisDbColumn)cl).PrimaryKey)
                .ToList()
                .ConvertAll<object>(cl => (row.ContainsKey(cl.Name)) ? row[cl.Name] : ((aisDbColumn)cl).DefValue).ToArray();
            return GetKeysSQL(result, vlString);
        }

        public string GetKeysSQL(string[] row, aisDbValueString vlString) => GetKeysSQL(row, new string[] { }, vlString);

        /// <summary>
        /// Values are collected for all key columns, skipped ones included; skipFields only takes
        /// effect in the object[] overload.
        /// </summary>
        public string GetKeysSQL(DataRow row, string[] skipFields, aisDbValueString vlString)
        {
            object[] result = Columns.Where(cl => ((aisDbColumn)cl).PrimaryKey)
                .ToList()
                .ConvertAll<object>(cl => (row.Table.Columns.Contains(cl.Name)) ? row[cl.Name] : ((aisDbColumn)cl).DefValue).ToArray();

            return GetKeysSQL(result, skipFields, vlString);
        }
        /// <summary>
        /// Values are read by their position among the key columns that remain after skipping. For
        /// example, with keys a, b and c and b skipped, row[0] is used for a and row[1] for c. A
        /// null row gives an empty string.
        /// </summary>
        public string GetKeysSQL(string[] row, string[] skipFields, aisDbValueString vlString)
        {
            try
            {
                if (row == null)
                    return "";
                var cols = Columns.Where(item => (((aisDbColumn)item).PrimaryKey && !skipFields.Contains(item.Name))).ToList();
                return string.Join(" and ", cols.Select(item => string.Format("{0}={1}", item.Name, aisDbDataTypeEnumerator.ValueToSQLString(((aisDbColumn)item).DataType, row[cols.IndexOf(item)], vlString))));
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        /// <summary>
        /// Reads each key value at the column's KeyIndex and leaves out key columns whose value is
        /// DBNull. For example, a=1 and b=DBNull gives only the a term, with the value formatted by
        /// ValueToSQLString; when every key is null the result is an empty string. Terms are joined
        /// with " and ".
        /// </summary>
        public string GetKeysSQL(object[] row, string[] skipFields, aisDbValueString vlString)
        {
            if (row == null)
                return "";
            var cols = Columns.Where(item => (((aisDbColumn)item).PrimaryKey && !skipFields.Contains(item.Name) && row[((aisDbColumn)item).KeyIndex] != DBNull.Value)).ToList();
            return string.Join(" and ", cols.Select(item => string.Format("{0}={1}", item.Name, aisDbDataTypeEnumerator.ValueToSQLString(((aisDbColumn)item).DataType, row[((aisDbColumn)item).KeyIndex], vlString))));
        }
        public string GetKeysText(DataRow row) => GetKeysText(row, new string[] { });

        /// <summary>
        /// Produces "Caption: value" pairs joined by ", " for the key columns that are not skipped.
        /// A key whose RefTable starts with "s_" is shown as the text that the database module
        /// returns for it, which requires its value to convert to Int32.
        /// </summary>
        public string GetKeysText(DataRow row, params string[] skipFields)
        {
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            InitChildren();
            return string.Join(", ", Columns.Cast<aisDbColumn>()
                                            .Where(i => i.PrimaryKey)
                                            .Where(i => !skipFields.Contains(i.Name))
                                            .Select(i => $"{i.Caption}: {((!string.IsNullOrEmpty(i.RefTable) && (i.RefTable.StartsWith("s_"))) ? db.GetReferenceTableValue(i.RefTable, Convert.ToInt32(row[i.Name])) : row[i.Name].ToString())}")
                                                                  );
        }

        /// <summary>
        /// Takes row[i] for each key column at index i of Columns, so the array must follow Columns
        /// order and reach at least the last key column.
        /// </summary>
        public object[] GetKeys(object[] row)
        {
            List<object> result = new List<object>();
            for (int i = 0; i < this.Columns.Count; i++)
                if (((aisDbColumn)this.Columns[i]).PrimaryKey)
                    result.Add(row[i]);
            return result.ToArray();
        }
        /// <summary>
        /// The SET list holds non-key columns present in the row's table, limited to names in
        /// fields (case-insensitive) when fields is not null. The WHERE clause uses every key
        /// column, so each must exist in the row. For example, with id as key and a row holding id
        /// and name, fields null gives "update t set name=&lt;value&gt; where id=&lt;key&gt;;".
        /// </summary>
        public string GetUpdateSQL(DataRow row, IEnumerable<string> fields)
        {
            var cl = Columns.OfType<aisDbColumn>().Where(i => i.PrimaryKey || row.Table.Columns.Contains(i.Name));
            string ST = string.Join(", ", cl.Where(i => !i.PrimaryKey && (fields == null || fields.Any(j => j.Equals(i.Name, StringComparison.OrdinalIgnoreCase))))
                .Select(i => i.Name + "=" + aisDbDataTypeEnumerator.ValueToSQLString(i.DataType, row[i.Name], aisDbValueString.SQLquery)));
            string KEY = string.Join(" and ", cl.Where(i => i.PrimaryKey).Select(i => i.Name + "=" + aisDbDataTypeEnumerator.ValueToSQLString(i.DataType, row[i.Name], aisDbValueString.SQLquery)));
            return "update " + Name + " set " + ST + " where " + KEY + ";";
        }
        /// <summary>
        /// Passing null for fields puts every non-key column present in the row into the SET list.
        /// </summary>
        public string GetUpdateSQL(DataRow row) => GetUpdateSQL(row, null);

        /// <summary>
        /// The column list is fixed by the first row, so rows must not be empty. It holds key
        /// columns, NotNull columns and columns present in that row. For each row, a column missing
        /// from that row's table is written as "default". Value groups are separated by a comma and
        /// a new line.
        /// </summary>
        public string GetInsertSQL(IEnumerable<DataRow> rows)
        {
            var columns = Columns.OfType<aisDbColumn>().Where(i => i.PrimaryKey || i.NotNull || rows.First().Table.Columns.Contains(i.Name));
            string fields = string.Join(",", columns.Select(i => i.Name));
            string values = string.Join("," + Environment.NewLine, rows.Select(row => "(" + string.Join(",", columns.Select(j => row.Table.Columns.Contains(j.Name) ? aisDbDataTypeEnumerator.ValueToSQLString(j.DataType, row[j.Name], aisDbValueString.SQLquery) : "default")) + ")")); ;
            return "insert into " + Name + " (" + fields + ") values " + values + ";";
        }

        public string GetInsertSQL(DataRow row) => GetInsertSQL(new DataRow[] { row });

        /// <summary>
        /// Counts key columns, cast to short.
        /// </summary>
        public short KeysCount => (short)Columns.Count(i => (i as aisDbColumn).PrimaryKey);

        public string[] PrimaryKeys => Columns.Where(item => ((aisDbColumn)item).PrimaryKey).Select(item => item.Name).ToArray();

        /// <summary>
        /// Compares key column names in order with ordinal string equality, so both tables need the
        /// same keys in the same sequence.
        /// </summary>
        public bool EqualByKeys(aisDbTable table) => PrimaryKeys.SequenceEqual(table.PrimaryKeys);

        /// <summary>
        /// Formats values with each column's ValueToString into literal text for the batched insert
        /// in Update.
        /// </summary>
        private string rowToInsertQueryPart(DataRow row, aisDbColumn[] columns) => string.Join(",", columns.Select(c => c.ValueToString(row[c.Name])).ToArray());

        /// <summary>
        /// Applies the DataTable's row states in three passes (Added, then Modified, then Deleted)
        /// and returns the sum of the counts reported by ExecSQL. Only columns present in both the
        /// table and the data are used. Added rows use "on conflict do nothing", so existing keys
        /// are silently kept. AcceptChanges is not called here, so the row states stay as they were
        /// after the call.
        /// </summary>
        public virtual int Update(aisDbSettings settings, DataTable table)
        {
            int UpdatedCount = 0;
            int notPkCount = Columns.OfType<aisDbColumn>().Count(item => !item.PrimaryKey);
            // Logged with the error when a failure happens before any statement has been built.
            string query = "[not set]";
            var commonColumns = Columns.OfType<aisDbColumn>().Where(i => table.Columns.Contains(i.Name));
            // Every key column must be present in the data, since updates and deletes locate rows
            // by all keys.
            if (commonColumns.Count(i => i.PrimaryKey) < Columns.OfType<aisDbColumn>().Count(i => i.PrimaryKey))
                throw new Exception("В представленном наборе данных для обновление отсутствуют все первичные ключи");
            // Raised to 600 for the duration of bulk changes when settings are supplied.
            if (settings != null) settings.ExecuteTimeout = 600;
            try
            {
                if (table.Select().Any(rr => rr.RowState == DataRowState.Added))
                {
                    // With any binary column each row is inserted on its own with parameters, so
                    // binary values are not turned into SQL text. A failing row is logged with its
                    // values before the error propagates.
                    if (commonColumns.Any(c => c.IsBinary))
                    {
                        query = $"insert into {Name} ({string.Join(", ", commonColumns.Select(item => item.Name ?? ""))}) values ({string.Join(", ", commonColumns.Select(item => "@" + item.Name))}) on conflict do nothing";
                        foreach (DataRow row in table.Select().Where(rr => rr.RowState == DataRowState.Added))
                        {
                            var pars = commonColumns.Select(c => new aisDbParam { PName = c.Name, PType = c.DataType, PValue = row[c.Name] });
                            try
                            {
                                UpdatedCount += Database.ExecSQL(settings, query, pars);
                            }
                            catch (Exception exc)
                            {
                                var values = string.Join(";", commonColumns.Select(i => row[i.Name].ToString()));
                                aisLogger.Write("Error insert row " + values + " into " + Name + ": " + exc.Message, aisLogItemType.Error, aisLogVerbosity.Important);
                                throw exc;
                            }
                        }
                    }
                    else
                    {
                        // Without binary columns the rows are inlined as literals and sent as
                        // multi-row inserts, in groups produced by Split.
                        query = $"insert into {Name} ({string.Join(", ", commonColumns.Select(item => item.Name ?? ""))}) values ";
                        int capacity = (commonColumns.Count(c => c.IsBinary) > 0) ? 1 : 900;
                        foreach (DataRow[] rows in table.Select().Where(rr => rr.RowState == DataRowState.Added).ToArray().Split(capacity))
                        {
                            var iQuery = string.Join(",", rows.Select(row => "(" + rowToInsertQueryPart(row, commonColumns.ToArray()) + ")"));
                            UpdatedCount += Database.ExecSQL(settings, query + iQuery + " on conflict do nothing");

                        }
                    }
                }
                if (table.Select().Count(rr => rr.RowState == DataRowState.Modified) > 0)
                {
                    // Key columns are excluded from SET; when the data holds only keys there is
                    // nothing to update and the pass is skipped.
                    var updatebleCommonColumns = commonColumns.Where(c => !c.PrimaryKey).ToList();
                    if (updatebleCommonColumns.Count > 0)
                    {
                        // Key parameters take the row's current values, so a modified row whose
                        // key value was changed targets the row with the new key.
                        query = $"update {Name} set {string.Join(", ", updatebleCommonColumns.Select(item => $"{item.Name}=@{item.Name}"))} where {string.Join(" and ", commonColumns.Where(c => c.PrimaryKey).Select(c => $"{c.Name}=@{c.Name}"))}";

                        foreach (DataRow row in table.Select().Where(rr => rr.RowState == DataRowState.Modified))
                        {
                            var pars = commonColumns.Select(c => new aisDbParam { PName = c.Name, PType = c.DataType, PValue = row[c.Name] });
                            UpdatedCount += Database.ExecSQL(settings, query, pars);
                        }
                    }
                }
                // Rows.OfType is used here because Select() without arguments does not return
                // deleted rows.
                if (table.Rows.OfType<DataRow>().Count(rr => rr.RowState == DataRowState.Deleted) > 0)
                {
                    aisDbColumn[] pkColumns = commonColumns.Where(c => c.PrimaryKey).ToArray();
                    query = $"delete from {Name} where {string.Join(" and ", pkColumns.Select(c => $"{c.Name}=@{c.Name}"))}";
                    foreach (DataRow row in table.Rows.OfType<DataRow>().Where(rr => rr.RowState == DataRowState.Deleted))
                    {
                        // The Original version is read because a deleted row's current values
                        // cannot be accessed.
                        var pars = pkColumns.Select(c => new aisDbParam { PName = c.Name, PType = c.DataType, PValue = row[c.Name, DataRowVersion.Original] });
                        UpdatedCount += Database.ExecSQL(settings, query, pars);
                    }
                }
            }
            catch (Exception exc)
            {
                // The message is logged together with the last statement that was built.
                aisLogger.Write(exc.Message + ": " + query, aisLogItemType.Error, aisLogVerbosity.Important);
                throw exc;
            }
            return UpdatedCount;
        }
        /// <summary>
        /// The kind depends on the text before the first underscore, compared in upper case. For
        /// example, "s_x" is a ReferenceTable, "i_isso" an InformationTable and "sys_log" a
        /// SystemTable. Any other prefix, or a name without an underscore, leaves the kind as None.
        /// </summary>
        public aisDbTable(IaisDbObject owner, string schemeName, string name, string description) : base(owner, schemeName, name, description)
        {
            this.Columns = new aisDbObjectList();
            this.References = new List<aisDbReference>();
            this.TableType = aisDbObjectType.None;
            int _pos = name.IndexOf('_');
            if (_pos != -1)
            {
                switch (name.Substring(0, _pos).ToUpper())
                {
                    case "S":
                        this.TableType = aisDbObjectType.ReferenceTable;
                        break;
                    case "I":
                        this.TableType = aisDbObjectType.InformationTable;
                        break;
                    case "SYS":
                        this.TableType = aisDbObjectType.SystemTable;
                        break;
                }
            }
        }

        /// <summary>
        /// obj must be a non-null aisDbTable. Names are compared case-insensitively, and each
        /// column is looked up by name in the other table and compared with that column's Equals,
        /// so column order does not matter.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = (this.Name.ToLower() == (obj as aisDbTable).Name.ToLower()) && (this.Columns.Count == (obj as aisDbTable).Columns.Count);
            if (result)
            {
                int i = 0;
                while (i < this.Columns.Count & result)
                {
                    aisDbColumn anotherTableColumn = (aisDbColumn)(obj as aisDbTable).Columns[this.Columns[i].Name];
                    if (anotherTableColumn != null)
                        result = result && (anotherTableColumn).Equals(this.Columns[i]);
                    else
                        result = false;
                    i++;
                }
            }
            return result;
        }

        /// <summary>
        /// Matches when the column counts agree and every metadata column exists in the DataTable
        /// by name with the same SysDataType.
        /// </summary>
        public bool Equals(DataTable table)
        {
            if (table.Columns.Count != Columns.Count) return false;
            if (Columns.Any(column => !(table.Columns.Contains((column as aisDbColumn).Name) && table.Columns[(column as aisDbColumn).Name].DataType == (column as aisDbColumn).SysDataType))) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns true only when every column has a non-empty description and the table kind is
        /// not None. Columns are appended in ORDINAL_POSITION order, and foreign keys are added
        /// through AddReference.
        /// </summary>
        public virtual bool Init()
        {
            bool result = true;
            DataRow[] rows;
            rows = Database.GetStartInfo().DESCRIPTIONS.Select("TABLE_NAME = '" + this.Name + "' and COLUMN_NAME is not null");
            Dictionary<string, string> descriptionList = new Dictionary<string, string>();
            // Dictionary.Add throws if DESCRIPTIONS lists the same column twice for this table.
            foreach (DataRow dr in rows)
                descriptionList.Add(dr["COLUMN_NAME"].ToString(), dr["DESCRIPTION"].ToString());

            // Get all columns
            foreach (DataRow rowColumn in Database.GetStartInfo().dbColumns.Select(string.Format("TABLE_NAME='{0}'", Name), "ORDINAL_POSITION"))
            {
                string colName = (string)rowColumn["COLUMN_NAME"];

                string defValue = null;
                if (rowColumn["COLUMN_DEFAULT"] != System.DBNull.Value)
                    defValue = (string)rowColumn["COLUMN_DEFAULT"];

                string dataType = (string)rowColumn["DATA_TYPE"];

                // Stays 0 for types without CHARACTER_MAXIMUM_LENGTH.
                long size = 0;
                if (!rowColumn.IsNull("CHARACTER_MAXIMUM_LENGTH"))
                    size = Convert.ToInt64(rowColumn["CHARACTER_MAXIMUM_LENGTH"]);

                string description = descriptionList.ContainsKey(colName) ? descriptionList[colName] : "";
                result &= (description != "");

                // A column is a key when dbPrimaryKeys holds at least one row for it.
                DataRow[] rowPrimaryKey = Database.GetStartInfo().dbPrimaryKeys.Select(string.Format("TABLE_NAME='{0}' and COLUMN_NAME='{1}'", Name, colName));
                bool pk = false;
                if (rowPrimaryKey.Length != 0)
                    pk = true;
                // NotNull is true for any IS_NULLABLE value other than "YES".
                Columns.Add(new aisDbColumn(this, colName, description, dataType, size, pk, !rowColumn["IS_NULLABLE"].Equals("YES"), defValue));
            }
            // Index records each column's position in Columns after loading.
            for (int i = 0; i < Columns.Count; i++)
                (Columns[i] as aisDbColumn).Index = i;



            // Get refernces to other tables from current table
            foreach (DataRow rowColumn in Database.GetStartInfo().dbForeignKeys.Select(string.Format("FK_TABLE_NAME='{0}'", Name)))
            {
                string fkColumn = (string)rowColumn["FK_COLUMN_NAME"];
                string pkTable = (string)rowColumn["PK_TABLE_NAME"];
                string pkColumn = (string)rowColumn["PK_COLUMN_NAME"];
                ais7DbReferenceCType onUpdateRule = ais7DbReferenceCType.NoAction;
                // Only the exact text "CASCADE" selects Cascade; any other rule becomes NoAction.
                if (rowColumn["update_rule"].ToString() == "CASCADE") onUpdateRule = ais7DbReferenceCType.Cascade;
                ais7DbReferenceCType onDeleteRule = ais7DbReferenceCType.NoAction;
                if (rowColumn["delete_rule"].ToString() == "CASCADE") onDeleteRule = ais7DbReferenceCType.Cascade;
                AddReference(new aisDbReference(this, (string)rowColumn["constraint_name"],
                    fkColumn, pkTable, pkColumn,
                    onDeleteRule,
                    onUpdateRule));
            }

            if (Database.GetStartInfo().S_GR_CONSTR.Rows.Count > 0)
            {
                DataRow tableRow = Database.GetStartInfo().S_GR_CONSTR.Select($"n_gr_constr='{Name}'").FirstOrDefault();
                string strAlias = null;
                if (tableRow != null)
                {
                    C_gr_constr = (int)tableRow["c_gr_constr"];
                    // A DBNull text becomes an empty string, so a row with no text and a non-empty
                    // Caption is updated below.
                    strAlias = (tableRow["text"] == DBNull.Value) ? "" : tableRow["text"].ToString();
                }
                else
                    C_gr_constr = -1;

                // The table's Caption is written back to s_gr_constr when it differs from the
                // stored text; single quotes are doubled for the SQL literal.
                if (strAlias != null && strAlias != Caption && C_gr_constr != -1)
                {
                    Database.ExecSQL($"update s_gr_constr set text = '{(Caption ?? "").Replace("'", "''")}' where c_gr_constr = {C_gr_constr}");
                }
            }
            return result && (TableType != aisDbObjectType.None);
        }

        /// <summary>
        /// A reference equal to an existing one is logged and its constraint is dropped in the
        /// database instead of being added. A reference with the same name (case-insensitive)
        /// contributes its first column pair to the existing entry, since foreign-key rows arrive
        /// one per column. For example, constraint fk_a on (x, y) arrives as two rows, and the
        /// second appends y.
        /// </summary>
        protected virtual void AddReference(aisDbReference reference)
        {
            foreach (aisDbReference item in References)
                if (reference.Equals(item))
                {
                    aisLogger.Write(String.Format("Reference ({2}) {0} -> {1} already exists.", ((aisDbTable)reference.Owner).Name, reference.RefTableName, reference.Name), aisLogItemType.Warning, aisLogVerbosity.Important);
                    Database.ExecSQL(String.Format("alter table {0} drop constraint {1}", ((aisDbTable)reference.Owner).Name, reference.Name));
                    return;
                }

            aisDbReference r = References.Where(item => item != null && item.Name.ToLower() == reference.Name.ToLower()).FirstOrDefault();
            if (r != null)
                r.AppendColumn(reference.ColumnNames[0], reference.RefColumnNames[0]);
            else
                References.Add(reference);
        }

        /// <summary>
        /// A name starting with "v" is looked up with an "i" prefix instead, e.g. "v_well" becomes
        /// "i_well". The name comparison is case-sensitive. A null name returns the first
        /// reference, or null when there are none.
        /// </summary>
        public aisDbReference LocateForeignKey(string tableName)
        {
            if ((tableName != null) && (tableName.Length > 0) && (tableName[0] == 'v'))
                tableName = "i" + tableName.Substring(1, tableName.Length - 1);
            foreach (aisDbReference item in References)
                if (((tableName == null) || (item.RefTableName == tableName)))
                    return item;
            return null;
        }

        public aisDbReference LocateForeignKey()
        {
            return LocateForeignKey(null);
        }

        /// <summary>
        /// Searches case-insensitively through Columns and returns null when no column matches.
        /// </summary>
        public aisDbColumn this[string name]
        {
            get
            {
                name = name.ToLower();
                foreach (aisDbColumn item in this.Columns)
                    if (item.Name.ToLower() == name)
                        return item;
                return null;
            }
        }


        /// <summary>
        /// Метод возвращает список таблиц отражающих родительские объекты по отношению к которым данная таблица является дочерней
        /// </summary>
        /// <param name="onlyInformation">Считать только таблицами (true) или обоими типами таблиц</param>
        /// <returns></returns>
        public List<aisDbTable> Parents(bool onlyInformation)
        {
            List<aisDbTable> result = new List<aisDbTable>();
            foreach (var item in Database.Tables.Values)
                if (((item.TableType == aisDbObjectType.InformationTable) & onlyInformation) | !onlyInformation)
                {
                    foreach (var reference in item.References)
                        if (reference.RefTableName.ToLower() == this.Name.ToLower())
                        {
                            result.Add(item);
                            break;
                        }
                }
            return result;
        }

        public List<aisDbTable> Children(bool onlyInformation)
        {
            return new List<aisDbTable>();
        }

        public DataTable GetData()
        {
            return GetData(null);
        }

        public DataTable GetData(string filter)
        {
            return GetData(null, filter);
        }

        /// <summary>
        /// A filter not starting with "where" gets one added. Rows are ordered by the key columns.
        /// For example, filter "id=5" on a table keyed by id gives roughly "select * from t where
        /// id=5 order by id". A null or empty column list selects every column.
        /// </summary>
        public DataTable GetData(IEnumerable<string> columns, string filter)
        {
            DataTable result = new DataTable(Name);
            try
            {
                string strOrderBy = string.Join(",", Columns.Where(item => (item as aisDbColumn).PrimaryKey).ToList().ConvertAll<string>(item => item.Name).ToArray());
                string query = (columns == null || columns.Count() == 0) ? "select * from " + Name : "select " + string.Join(",", columns) + " from " + Name;
                if (!string.IsNullOrEmpty(filter))
                {
                    if (!filter.Trim().StartsWith("where", StringComparison.OrdinalIgnoreCase))
                        filter = " where " + filter;
                    query += " " + filter;
                }
                if (!string.IsNullOrEmpty(strOrderBy))
                    query = query + " order by " + strOrderBy;
                result = Database.ExecSQLReader(query);
                result.TableName = Name;
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// Only for reference tables: the first column is matched against id and the second column
        /// of the first returned row is the value. Null is returned when no row matches or the
        /// table is of another kind.
        /// </summary>
        public string GetValue(int id)
        {
            if (this.TableType == aisDbObjectType.ReferenceTable)
            {
                DataTable data = this.GetData(Columns[0].Name + "=" + id.ToString());
                if (data != null && data.Rows.Count > 0)
                    return data.Rows[0][1].ToString();
                return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Writes the column count, then a name and type-name pair for each column; ReadHeader
        /// resolves the type names with Type.GetType.
        /// </summary>
        public void WriteHeader(aisBinaryOStream stream)
        {
            stream.Write(Columns.Count);
            foreach (aisDbColumn column in this.Columns)
            {
                stream.Write(column.Name);
                stream.Write(column.SysDataType.ToString());
            }
        }

        /// <summary>
        /// After the ROW marker each value is preceded by a flag: true followed by the value, or
        /// only false for DBNull. Values must be in the same order as the header columns.
        /// </summary>
        public void WriteRow(aisBinaryOStream stream, object[] itemArray)
        {
            stream.Write(ROW);
            foreach (object columnData in itemArray)
                if (columnData != System.DBNull.Value)
                {
                    stream.Write(true);
                    stream.Write(columnData);
                }
                else
                    stream.Write(false);
        }

        public void WriteRow(aisBinaryOStream stream, DataRow row)
        {
            WriteRow(stream, row.ItemArray);
        }

        /// <summary>
        /// Writes no end marker; the caller finishes the stream with WriteEOT.
        /// </summary>
        public void WriteRows(aisBinaryOStream stream, IEnumerable<DataRow> rows)
        {
            foreach (DataRow row in rows)
                WriteRow(stream, row.ItemArray);
        }

        public void WriteRows(aisBinaryOStream stream, DataRowCollection rows)
        {
            foreach (DataRow row in rows)
                WriteRow(stream, row.ItemArray);
        }

        public static void WriteEOT(aisBinaryOStream stream)
        {
            stream.Write(EOT);
        }

        // Read table data from input stream
        public string[] ReadHeader(aisBinaryIStream stream)
        {
            List<string> colMask = new List<string>();
            int count = stream.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string columnName = stream.ReadString();
                Type dataType = Type.GetType(stream.ReadString());
                if ((Columns[columnName] != null) && (((aisDbColumn)Columns[columnName]).SysDataType == dataType))
                    colMask.Add(columnName);
                else
                    colMask.Add(dataType.ToString());
            }
            return colMask.ToArray();
        }

        // Read single row from input stream
        public Dictionary<string, object> ReadRow(aisBinaryIStream stream, string[] colMask)
        {
            switch (stream.ReadString())
            {
                case EOT: return null;
                case ROW: break;
                default: throw new Exception("Файл поврежден!");
            }

            Dictionary<string, object> row = new Dictionary<string, object>();
            foreach (string colCode in colMask)
            {
                if (!colCode.Contains("."))
                    row.Add(colCode, (stream.ReadBool() ? stream.Read(((aisDbColumn)Columns[colCode]).SysDataType) : System.DBNull.Value));
                else
                {
                    if (stream.ReadBool()) stream.Read(Type.GetType(colCode)); // Read object and skip
                }
            }
            return row;
        }

        // Read rows from input stream
        public List<object[]> ReadRows(aisBinaryIStream stream, string[] colMask, int maxCount)
        {
            List<object[]> result = new List<object[]>();
            int readRows = 0;
            string marker;
            while (((readRows < maxCount)) && ((marker = stream.ReadString()) != EOT))
            {
                if (marker != ROW)
                    throw new Exception("Failed to read row start marker");

                List<object> row = new List<object>();
                foreach (string colCode in colMask)
                {
                    if (!colCode.Contains("."))
                        row.Add(stream.ReadBool() ? stream.Read(((aisDbColumn)Columns[colCode]).SysDataType) : System.DBNull.Value);
                    else
                    {
                        if (stream.ReadBool()) stream.Read(Type.GetType(colCode)); // Read object and skip
                    }
                }
                result.Add(row.ToArray());
                ++readRows;
            }
            return result;
        }
    }
}
