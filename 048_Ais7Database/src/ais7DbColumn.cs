/*
 * Describes one table column: its type, size, key and null flags and default value, plus display
 * metadata such as visibility, read-only, description, category, format and value range. The
 * display metadata is read from the owning database's Advanced table, and identity seed and
 * increment from dbIdentity. The owner must be an ais7DbTable. When that table belongs to an
 * ais7Database, InitAdvancedProps runs at the end of the main constructor, after the base values
 * are set, so a metadata row can override them. Reference lookups prefer a view reference from the
 * column driver and fall back to the owning table's foreign keys.
 */
using AisDatabaseCore;
using AisModuleCore;
using AisSysUtils;
using System;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;

namespace Ais7Database
{
    [DataContract]
    public class ais7DbColumn : ais7DbObject
    {
        /// <summary>
        /// Backing field for VisibleInGrid, serialized directly, so a stored true for c_isso
        /// survives even though the getter hides it.
        /// </summary>
        [DataMember]
        protected Boolean visibleInGrid;

        [DataMember]
        public aisDbDataType DataType { get; protected set; }

        /// <summary>
        /// A column named C_DATABASE, in any letter case, is only system-readable; every other
        /// column follows the base rule.
        /// </summary>
        protected override aisAccess getAccess()
        {
            if (Name.Equals("C_DATABASE", StringComparison.InvariantCultureIgnoreCase)) return aisAccess.SysRead;
            else
                return base.getAccess();
        }

        [DataMember]
        public Int32 Index
        {
            get;
            internal set;
        }

        /// <summary>
        /// Position of this column in the owner's primary key list, or -1 when it is not a key; the
        /// name match is case-sensitive. Owners that are not tables fall back to Index.
        /// </summary>
        public Int32 KeyIndex
        {
            get
            {
                return (Owner is ais7DbTable)
                    ? (Owner as ais7DbTable).PrimaryKeys.ToList().IndexOf(Name)
                    : Index;
            }
        }

        public Boolean IsBinary { get { return DataType == aisDbDataType.Binary; } }

        public Type SysDataType
        {
            get
            {
                return aisDbDataTypeEnumerator.ToSystemType(DataType);
            }
        }

        public NpgsqlTypes.NpgsqlDbType SqlDataType
        {
            get
            {
                return aisDbDataTypeEnumerator.ToPgSqlDbType(DataType);
            }
        }

        [DataMember]
        public Int64 Size
        {
            get;
            protected set;
        }

        [DataMember]
        public String Default
        {
            get;
            protected set;
        }

        /// <summary>
        /// Strips every parenthesis from Default, then parses the rest by DataType. For example, a
        /// Default of "(0)" becomes "0" and is parsed as the column type. A null or empty Default
        /// gives null.
        /// </summary>
        public Object DefValue
        {
            get
            {
                if ((Default == null) || (Default.Length == 0)) return null;
                else
                {

                    String defStr = Default;

                    while (defStr.IndexOf('(') != -1) defStr = defStr.Remove(defStr.IndexOf('('), 1);
                    while (defStr.IndexOf(')') != -1) defStr = defStr.Remove(defStr.IndexOf(')'), 1);

                    return aisDbDataTypeEnumerator.Parse(DataType, defStr);
                }
            }
        }

        [DataMember]
        public Boolean PrimaryKey
        {
            get;
            protected set;
        }

        [DataMember]
        public Boolean NotNull
        {
            get;
            protected set;
        }


        [DataMember]
        public String Category
        {
            get;
            protected set;
        }

        [DataMember]
        public String Description
        {
            get;
            protected set;
        }

        [DataMember]
        public String Format
        {
            get;
            protected set;
        }

        [DataMember]
        public Double MinV
        {
            get;
            protected set;
        }

        [DataMember]
        public Double MaxV
        {
            get;
            protected set;
        }

        [DataMember]
        public Boolean ReadOnly
        {
            get;
            protected set;
        }

        [DataMember]
        public Boolean Visible
        {
            get;
            protected set;
        }

        [DataMember]
        public Boolean Hidden { get; protected set; } = false;

        [DataMember]
        public Int32 IdentitySeed { get; protected set; }

        [DataMember]
        public Int32 IdentityIncrement { get; protected set; }

        /// <summary>
        /// The getter always hides the column named exactly "c_isso", with a case-sensitive match,
        /// whatever value is stored.
        /// </summary>
        public Boolean VisibleInGrid
        {
            get
            {
                if (Name == "c_isso") return false;
                else return visibleInGrid;
            }
            set
            {
                visibleInGrid = value;
            }
        }

        /// <summary>
        /// Returns the first foreign key of the owning table whose local columns include this name,
        /// or null when there is none or there is no owner.
        /// </summary>
        public ais7DbReference ColumnReference
        {
            get
            {
                if (Owner != null)
                {
                    foreach (ais7DbReference r in (Owner as ais7DbTable).References)
                        if (r.isColumnInKey(this.Name)) return r;
                }
                return null;
            }
        }

        /// <summary>
        /// A new driver is created on every read from the owner and column names, so RefTable and
        /// RefColumn may create it up to twice each.
        /// </summary>
        public Drivers.ais7DataColumnDriver ColumnDriver
        {
            get
            {
                return Drivers.ais7DataColumnDriver.Create((Owner as ais7DbObject).Name, Name);
            }
        }

        /// <summary>
        /// A view reference from the driver takes priority over the table's own foreign key.
        /// </summary>
        public String RefTable
        {
            get
            {
                var r = (ColumnDriver != null && ColumnDriver.ViewReference != null) ? ColumnDriver.ViewReference : ColumnReference;
                return (r != null) ? r.RefTableName : null;
            }
        }

        public String RefColumn
        {
            get
            {
                var r = (ColumnDriver != null && ColumnDriver.ViewReference != null) ? ColumnDriver.ViewReference : ColumnReference;
                return (r != null) ? r.RefColumnName(Name) : null;
            }
        }

        protected void InitAdvancedProps()
        {
            // The range is reset before the lookup, so a column with no metadata row gets the
            // range 0 to Double.MaxValue.
            MinV = 0;
            MaxV = Double.MaxValue;
            String tName = (Owner as ais7DbTable).Name;

            // For a plain table, metadata may be stored under the table name or, for names
            // starting with "I", under the same name with "V" in place of the first letter. For
            // example, "IORDERS" gives {"IORDERS","VORDERS"}, while "ORDERS" gives the same name
            // twice, which does no harm in the IN list. Views use only their own name.
            String[] tNames = (Owner as ais7DbTable).TableType == ais7DbObjectType.Table
                ? new String[] { tName, tName.StartsWith("I") ? "V" + tName.Substring(1) : tName }
                : new String[] { tName };

            
            if (((ais7Database)(Owner as ais7DbTable).Owner).Advanced.Rows.Count > 0)
            {
                // Only the first matching metadata row is used.
                DataRow rc = ((ais7Database)(Owner as ais7DbTable).Owner).Advanced.Select(
                      "column_name = '" + Name
                    + "' and n_gr_constr in ("
                    + String.Join(",",
                        tNames.ToList().ConvertAll(i => "'" + i + "'").ToArray())
                    + ")"
                    ).FirstOrDefault();

                if (rc != null)
                {
                    // Null cells keep the values set by the constructor, except the range, which
                    // falls back to 0 and Double.MaxValue.
                    if (rc["visible"] != DBNull.Value) Visible = Convert.ToBoolean(rc["visible"]);
                    if (rc["visibleingrid"] != DBNull.Value) VisibleInGrid = Convert.ToBoolean(rc["visibleingrid"]);
                    if (rc["readonly"] != DBNull.Value) ReadOnly = Convert.ToBoolean(rc["readonly"]);
                    if (rc["descr"] != DBNull.Value) Description = Convert.ToString(rc["descr"]);
                    if (rc["category"] != DBNull.Value) Category = Convert.ToString(rc["category"]);
                    if (rc["format"] != DBNull.Value) Format = Convert.ToString(rc["format"]);
                    if (rc["hidden"] != DBNull.Value) Hidden = Convert.ToBoolean(rc["hidden"]);
                    MinV = (rc["min_v"] != DBNull.Value) ? Convert.ToDouble(rc["min_v"]) : 0;
                    MaxV = (rc["max_v"] != DBNull.Value) ? Convert.ToDouble(rc["max_v"]) : Double.MaxValue;
                }
            }

            // Identity values are taken only when exactly one dbIdentity row matches the table and
            // column. Otherwise they stay at -1.
            DataRow[] dls = ((this.Owner as ais7DbTable).Owner as ais7Database).dbIdentity.Select(string.Format("table_name='{0}' and column_name='{1}'", (this.Owner as ais7DbTable).Name,this.Name));
            if(dls.Length == 1)
            {
                this.IdentitySeed = Convert.ToInt32( dls[0]["Seed"]);
                this.IdentityIncrement = Convert.ToInt32(dls[0]["Increment"]);
            }
        }

        /// <summary>
        /// Forwards with no default value.
        /// </summary>
        public ais7DbColumn(object owner, String name, String description, String dataType, Int64 size, Boolean primaryKey, Boolean notNull)
                : this(owner, name, description, dataType, size, primaryKey, notNull, null)
        {
            
        }

        /// <summary>
        /// Converts the type name with aisDbDataTypeEnumerator.FromString, then uses the main
        /// constructor.
        /// </summary>
        public ais7DbColumn(object owner, String name, String description, String dataType, Int64 size, Boolean primaryKey, Boolean notNull, String cDefault):
            this(owner, name, description, dataType: aisDbDataTypeEnumerator.FromString(dataType), size: size, primaryKey: primaryKey, notNull: notNull, cDefault: cDefault)
        {

        }

        public ais7DbColumn(object owner, String name, String description, aisDbDataType dataType, Int64 size, Boolean primaryKey, Boolean notNull)
            : this(owner, name, description, dataType, size, primaryKey, notNull, null)
        {

        }

        /// <summary>
        /// Sets the base values first; the -1 identity values mean no identity was found. Default
        /// is assigned only for a non-null cDefault, after aisDbDataTypeEnumerator.DefaultValue
        /// normalizes it for the type.
        /// </summary>
        public ais7DbColumn(object owner, String name, String description, aisDbDataType dataType, Int64 size, Boolean primaryKey, Boolean notNull, String cDefault) :
            base(owner, name, description)
        {
            IdentityIncrement = -1;
            IdentitySeed = -1;
            ReadOnly = false;
            Visible = true;
            VisibleInGrid = true;
            DataType = dataType; Size = size; NotNull = notNull; PrimaryKey = primaryKey;
            if (cDefault != null) Default = aisDbDataTypeEnumerator.DefaultValue(DataType, cDefault);

            if ((Owner as ais7DbTable).Owner is ais7Database)
                InitAdvancedProps();
        }

        /// <summary>
        /// Formats a value as SQL text for this column's type in the Generic style.
        /// </summary>
        public String ValueToString(Object value)
        {
            return aisDbDataTypeEnumerator.ValueToSQLString(DataType, value, aisDbValueString.Generic);
        }

        /// <summary>
        /// Two columns are equal when their names match ignoring case and their type and size are
        /// the same. Key, null and default flags are not compared. The hash lowercases the name in
        /// the same way, so it stays consistent with this test.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is ais7DbColumn) && this.Name.ToLower() == (obj as ais7DbColumn).Name.ToLower()
                && this.DataType == (obj as ais7DbColumn).DataType && this.Size == (obj as ais7DbColumn).Size;
        }

        public override int GetHashCode()
        {
            return (Name?.ToLower().GetHashCode() ?? 0) ^ DataType.GetHashCode() ^ Size.GetHashCode();
        }
    }
}
