/*
 * Represents a foreign key of a table. The parallel arrays ColumnNames and RefColumnNames pair
 * each local column with the referenced column at the same index. The constructor starts with one
 * pair, and AppendColumn extends a composite key. These pairs drive the join text from RefClause,
 * the referenced column lookup and the ALTER TABLE DDL. Equality compares the target table and the
 * ordered pairs, but not the key name or its actions.
 */
using AisDatabaseCore;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ais7Database
{
    [DataContract]
    public class ais7DbReference : ais7DbObject
    {
        [DataMember]
        public String RefTableName { get; protected set; }
        [DataMember]
        public String[] RefColumnNames { get; protected set; }
        [DataMember]
        public String[] ColumnNames { get; protected set; }


        [DataMember]
        public ais7DbReferenceCType DeleteAction { get; protected set; }
        [DataMember]
        public ais7DbReferenceCType UpdateAction { get; protected set; }


        /// <summary>
        /// Starts with exactly one column pair, so the arrays are never empty.
        /// </summary>
        public ais7DbReference(object owner, String name, String column, String refTable, String refColumn,
                    ais7DbReferenceCType delAction, ais7DbReferenceCType updateAction) :
                        base(owner, name, "")
        {
            RefTableName = refTable;
            RefColumnNames = new String[] { refColumn };
            ColumnNames = new String[] { column };
            DeleteAction = delAction; UpdateAction = updateAction;
        }

        /// <summary>
        /// Ignores a local column that is already present, so both arrays keep the same length.
        /// Otherwise both arrays are rebuilt with the new pair appended at the end.
        /// </summary>
        public void AppendColumn(String column, String refColumn)
        {
            if (!ColumnNames.Contains(column))
            {
                List<String> c = ColumnNames.ToList();
                c.Add(column);
                ColumnNames = c.ToArray();
                List<String> rc = RefColumnNames.ToList();
                rc.Add(refColumn);
                RefColumnNames = rc.ToArray();
            }
        }

        /// <summary>
        /// Copies a reference onto a new owner with its own array copies.
        /// </summary>
        public ais7DbReference(object owner, ais7DbReference source) :
                        base(owner, source.Name, "")
        {
            RefTableName = source.RefTableName;
            RefColumnNames = source.RefColumnNames.Clone() as String[];
            ColumnNames = source.ColumnNames.Clone() as String[];
            DeleteAction = source.DeleteAction; UpdateAction = source.UpdateAction;
        }

        /// <summary>
        /// Case-sensitive match against the local columns.
        /// </summary>
        internal Boolean isColumnInKey(String column)
        {
            return ColumnNames.ToList().IndexOf(column) != -1;
        }

        /// <summary>
        /// Example: with ColumnNames {"a","b"} and RefColumnNames {"x","y"}, RefColumnName("b")
        /// returns "y"; an unknown column returns null.
        /// </summary>
        public String RefColumnName(String column)
        {
            return (isColumnInKey(column)) ? RefColumnNames[ColumnNames.ToList().IndexOf(column)] : null;
        }

        private String getClList(String[] list)
        {
            return String.Join(",", list);
        }

        /// <summary>
        /// Example: with aliases ("t","r") and pairs a→x and b→y, the text is "t.a=r.x and
        /// t.b=r.y". The trailing " and " is five characters, and cutting it relies on the arrays
        /// holding at least one pair.
        /// </summary>
        public String RefClause(String myTableAliace, String refTableAliace)
        {
            String str = "";
            for (Int32 i = 0; i < ColumnNames.Length; i++)
                str += String.Format("{0}.{1}={2}.{3} and ", myTableAliace,
                    ColumnNames[i], refTableAliace, RefColumnNames[i]);

            return str.Substring(0, str.Length - 5);
        }

        /// <summary>
        /// True when any local column is also a primary key column of the owning table, which must
        /// be an ais7DbTable.
        /// </summary>
        public Boolean IsPrimaryForeignKey
        {
            get
            {
                ais7DbTable t = (ais7DbTable)Owner;
                foreach (ais7DbColumn c in t.Columns) if (c.PrimaryKey && isColumnInKey(c.Name)) return true;
                return false;
            }
        }

        /// <summary>
        /// The dbType and contains arguments are ignored. The action text is the Description
        /// attribute of each enum value.
        /// </summary>
        public override string DDL(ais7DbObject.ais7DbType dbType, ais7DDLcontain contains)
        {
            return String.Format("Alter table {0} add  foreign key({1}) references {2} ({3})  " +
                " on update {4} on delete {5} ", (Owner as ais7DbObject).Name, getClList(ColumnNames),
                RefTableName, getClList(RefColumnNames),
                AisSysUtils.aisEnum.GetEnumDescription(UpdateAction), AisSysUtils.aisEnum.GetEnumDescription(DeleteAction));
        }

        /// <summary>
        /// The comparison is order-sensitive, so the same pairs in a different order are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ais7DbReference r = obj as ais7DbReference;
            if ((r == null) || (r.RefTableName != this.RefTableName) || (r.ColumnNames.Length != this.ColumnNames.Length))
                return false;
            else
            {
                for (int ik = 0; ik < ColumnNames.Length; ik++)
                    if ((r.ColumnNames[ik] != this.ColumnNames[ik]) || (r.RefColumnNames[ik] != this.RefColumnNames[ik]))
                        return false;

                return true;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
