/*
 * Describes a foreign-key reference from its owner's columns to another table, with local and
 * referenced column names kept as parallel arrays paired by index. The constructors and
 * AppendColumn are the only places that fill those arrays, and each keeps the two the same length.
 * The rest of the class reads the pairs to build a join condition, generate ALTER TABLE text, test
 * overlap with the owner's primary key and compare references. Owner must be an aisDbTable for
 * IsPrimaryForeignKey and an aisDbObject for DDL.
 */
using System.Runtime.Serialization;
using System.Linq;
using AisSysUtils;

namespace AisDatabaseCore.dbObjects
{
    [DataContract]
    public class aisDbReference : aisDbObject
    {
        [DataMember]
        public string RefTableName { get; protected set; }

        [DataMember] 
        public string[] RefColumnNames { get; protected set; }

        [DataMember]
        public string[] ColumnNames { get; protected set; }

        [DataMember]
        public ais7DbReferenceCType DeleteAction { get; protected set; }

        [DataMember]
        public ais7DbReferenceCType UpdateAction { get; protected set; }
        public aisDbReference(IaisDbObject owner, string name, string column, string refTable, string refColumn, ais7DbReferenceCType delAction, ais7DbReferenceCType updateAction) : base(owner, name, "")
        {
            RefTableName = refTable;
            RefColumnNames = new string[] { refColumn };
            ColumnNames = new string[] { column };
            DeleteAction = delAction;
            UpdateAction = updateAction;
        }

        /// <summary>
        /// Adds a pair only when the local column is new, so a repeated column also discards its
        /// refColumn. For example, appending ("b","y") to [a]/[x] gives [a,b]/[x,y]. Lists are
        /// rebuilt because arrays have fixed length.
        /// </summary>
        public void AppendColumn(string column, string refColumn)
        {
            if (!ColumnNames.Contains(column))
            {
                var t = ColumnNames.ToList();
                t.Add(column);
                ColumnNames = t.ToArray();
                var t1 = RefColumnNames.ToList();
                t1.Add(refColumn);
                RefColumnNames = t1.ToArray();
            }
        }

        /// <summary>
        /// Cloning gives the copy its own arrays, with the same name and actions as the source.
        /// </summary>
        public aisDbReference(IaisDbObject owner, aisDbReference source) : base(owner, source.Name, "")
        {
            RefTableName = source.RefTableName;
            RefColumnNames = (string[])source.RefColumnNames.Clone();
            ColumnNames = (string[])source.ColumnNames.Clone();
            DeleteAction = source.DeleteAction;
            UpdateAction = source.UpdateAction;
        }

        internal bool isColumnInKey(string column) {
            return ColumnNames.ToList().IndexOf(column) != -1;
        }


        public string RefColumnName(string column)
        {
            // Uses the local column's index to pick its paired referenced column, and returns null
            // when the column is not part of the reference.
            return (isColumnInKey(column)) ? RefColumnNames[ColumnNames.ToList().IndexOf(column)] : null;
        }


        public string RefClause(string myTableAliace, string refTableAliace)
        {
            var clause = "";
            for (var i = 0; i < ColumnNames.Length; i++)
            {
                clause += string.Format("{0}.{1}={2}.{3} and ", myTableAliace, ColumnNames[i], refTableAliace, RefColumnNames[i]);
            }
            // Drops the trailing " and " (5 characters). Columns [a,b], refs [x,y] and aliases t,r
            // yield "t.a=r.x and t.b=r.y".
            return clause.Substring(0, clause.Length - 5);
        }

        public bool IsPrimaryForeignKey
        {
            get
            {
                // True as soon as any primary-key column of the owning table appears among the
                // local columns.
                var myTable = (aisDbTable)Owner;
                foreach (aisDbColumn col in myTable.Columns)
                    if (col.PrimaryKey && isColumnInKey(col.Name)) return true;
                return false;
            }
        }
        public override string DDL()
        {
            return string.Format("Alter table {0} add  foreign key({1}) references {2} ({3})  on update {4} on delete {5} ",
                (Owner as aisDbObject).Name, string.Join(",", ColumnNames), RefTableName, string.Join(",", RefColumnNames),AisSysUtils.aisEnum.GetEnumDescription(UpdateAction), AisSysUtils.aisEnum.GetEnumDescription(DeleteAction));
        }

        /// <summary>
        /// Equality looks only at the referenced table and the ordered column pairs. Name and the
        /// update and delete actions are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            var source = obj as aisDbReference;
            if (source == null || source.RefTableName != RefTableName)
                return false; else
            {
                if (source.ColumnNames.Length != ColumnNames.Length) 
                    return false;
                for(var i=0;i<ColumnNames.Length;i++)
                {
                    if (source.ColumnNames[i] != ColumnNames[i] ||source.RefColumnNames[i]!=RefColumnNames[i])
                        return false;
                }
            }
            return true;
        }

        public override int GetHashCode() => base.GetHashCode();
    }


}
