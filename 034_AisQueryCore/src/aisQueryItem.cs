/*
 * Models one column of a query built over the table tree and turns it into SQL fragments: a select
 * expression, an optional left outer join to the referenced table, and a where condition built
 * from its aisQueryItemWhereItem list. The object is stored with XmlSerializer, so tree references
 * are kept as a dotted table path, a column name and int mirrors of the option and sorting. On
 * load these are resolved again through the query manager module's root node. Nearly every member
 * reaches Column.Column, so ParentTable and ColumnName must both be set first.
 * DescriptionExAttribute supplies the SQL function name for each column option.
 */
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisDatabaseCore.Drivers;
using AisIssoCore;
using AisIssoCore.IssoTree;
using AisModuleCore;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Ais7Utils;

namespace AisQueryCore
{
    public class aisQueryItem
    {
        [XmlIgnore]
        public aisIssoTreeTable ParentTable { get; protected set; }

        /// <summary>
        /// Serialized form of ParentTable. The getter walks up through Parent and prepends each
        /// table name, so items under orders under root gives root.orders.items. The setter
        /// resolves such a path again with LocateNode on the query manager module's root node, so
        /// that module must be loaded before deserialization.
        /// </summary>
        public string ParentTableName
        {
            get
            {
                aisIssoTreeTable tbl = ParentTable;
                string res = tbl.NodeTable.Name;
                while (tbl.Parent != null)
                {
                    tbl = tbl.Parent;
                    res = tbl.NodeTable.Name + "." + res;
                }
                return res;
            }
            set
            {
                ParentTable = aisAppCoordinator.Instance.GetModule<aisQueryManagerModule>().RootNode.LocateNode(value);
            }
        }

        /// <summary>
        /// Resolved on every read from ParentTable and ColumnName, and null until both are set; the
        /// members below assume it is not null.
        /// </summary>
        [XmlIgnore]
        public aisIssoTreeColumn Column
        {
            get
            {
                if (ParentTable != null && ColumnName != null)
                    return ParentTable.GetColumn(ColumnName);
                else
                    return null;
            }
        }

        /// <summary>
        /// True only when the underlying column is an aisDbVColumn whose CalculateColumn flag is
        /// set.
        /// </summary>
        public bool CalculateColumn
        {
            get
            {
                return (Column.Column is aisDbVColumn) && (Column.Column as aisDbVColumn).CalculateColumn;
            }
        }

        public string ColumnName { get; set; }

        [XmlIgnore]
        public aisListItem<aisQueryColumnOptions> Option { get; set; }

        /// <summary>
        /// Int mirror of Option for XML; the setter wraps the cast enum value in a new list item.
        /// </summary>
        public int OptionInt
        {
            get { return (int)Option.Value; }
            set { Option = new aisListItem<aisQueryColumnOptions>((aisQueryColumnOptions)value); }
        }

        [XmlIgnore]
        public aisListItem<aisQueryColumnSorting> Sorting { get; set; }

        /// <summary>
        /// Int mirror of Sorting for XML, built the same way as OptionInt.
        /// </summary>
        public int SortingInt
        {
            get { return (int)Sorting.Value; }
            set { Sorting = new aisListItem<aisQueryColumnSorting>((aisQueryColumnSorting)value); }
        }

        /// <summary>
        /// Last part of SQLaliace, keeping aliases distinct; both constructors start it at -1.
        /// </summary>
        public int ItemOrd { get; set; }

        public List<aisQueryItemWhereItem> WhereItems { get; set; }

        /// <summary>
        /// A nonzero SubIndex is appended as _N to the table alias, the join alias and the output
        /// column, so the same column can appear more than once without name clashes.
        /// </summary>
        public int SubIndex { get; set; } = 0;

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer; ParentTable and ColumnName are unset
        /// here, so the default option cannot depend on the column and is plain OptionView.
        /// </summary>
        public aisQueryItem()
        {
            Option = new aisListItem<aisQueryColumnOptions>(aisQueryColumnOptions.OptionView);
            Sorting = new aisListItem<aisQueryColumnSorting>(aisQueryColumnSorting.SortNone);
            ItemOrd = -1;
            WhereItems = new List<aisQueryItemWhereItem>();
        }

        public aisQueryItem(aisIssoTreeTable table, string column)
        {
            Sorting = new aisListItem<aisQueryColumnSorting>(aisQueryColumnSorting.SortNone);
            WhereItems = new List<aisQueryItemWhereItem>();
            ItemOrd = -1;

            // Both are set before the option is chosen because IsOptionValid reads Column.
            ParentTable = table;
            ColumnName = column;

            // Referencing columns default to showing the referenced value. Others, including
            // references to tables whose name starts with i_, show the raw value.
            Option = IsOptionValid(aisQueryColumnOptions.OptionViewRef) ? new aisListItem<aisQueryColumnOptions>(aisQueryColumnOptions.OptionViewRef) :
                                                                          new aisListItem<aisQueryColumnOptions>(aisQueryColumnOptions.OptionView);
        }

        /// <summary>
        /// OptionViewRef needs a reference target whose name does not start with i_. BLOB and
        /// VarChar columns reject Max, Min, Sum and Avg, but still accept Count and the view
        /// options.
        /// </summary>
        public bool IsOptionValid(aisQueryColumnOptions option)
        {
            if ((option == aisQueryColumnOptions.OptionViewRef) && ((Column.Column.RefTable == null) || Column.Column.RefTable.StartsWith("i_", StringComparison.InvariantCultureIgnoreCase))) return false;
            if ((Column.Column.DataType == aisDbDataType.BLOB) || (Column.Column.DataType == aisDbDataType.VarChar))
                switch (option)
                {
                    case aisQueryColumnOptions.OptionMax:
                    case aisQueryColumnOptions.OptionMin:
                    case aisQueryColumnOptions.OptionSum:
                    case aisQueryColumnOptions.OptionAvg:
                        return false;
                }
            return true;
        }

        /// <summary>
        /// Number and date columns reject Like; VarChar and Bool reject range comparisons; BLOB
        /// accepts only the null checks; any other data type accepts every condition.
        /// </summary>
        public bool IsWhereTypeValid(ais7QueryColumnWhereType value)
        {
            switch (Column.Column.DataType)
            {
                case aisDbDataType.Short:
                case aisDbDataType.Int:
                case aisDbDataType.Float:
                case aisDbDataType.Currency:
                case aisDbDataType.Double:
                case aisDbDataType.DateTime:
                case aisDbDataType.Date:
                    switch (value)
                    {
                        case ais7QueryColumnWhereType.WhereLike:
                            return false;
                    }
                    break;
                case aisDbDataType.VarChar:
                case aisDbDataType.Bool:
                    switch (value)
                    {
                        case ais7QueryColumnWhereType.WhereBetween:
                        case ais7QueryColumnWhereType.WhereHi:
                        case ais7QueryColumnWhereType.WhereHiOrEq:
                        case ais7QueryColumnWhereType.WhereLo:
                        case ais7QueryColumnWhereType.WhereLoOrEq:
                            return false;
                    }
                    break;
                case aisDbDataType.BLOB:
                    switch (value)
                    {
                        case ais7QueryColumnWhereType.WhereNotNull:
                        case ais7QueryColumnWhereType.WhereNull:
                            return true;
                    }
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the output alias from function, table alias, sub-index, column name and ItemOrd.
        /// If the option's attribute gives sum, with alias t1, SubIndex 2, column price and ItemOrd
        /// 3, the result is sum_of_t1_2_price_3. With no function it starts with an underscore, as
        /// in _t1_price_3.
        /// </summary>
        public string SQLaliace
        {
            get
            {
                DescriptionExAttribute descr = DescriptionExAttribute.GetDescriptionEx(Option.Value);
                string preffix = string.IsNullOrEmpty(descr.SQLfunction) ? "" : descr.SQLfunction + "_of";
                return string.Format("{0}_{1}{2}_{3}_{4}", preffix, ParentTable.Aliace, subIndexStr, Column.Column.Name, ItemOrd);
            }
        }

        /// <summary>
        /// Recovers the bare expression by cutting SQLcolumnName at the first " as ", e.g.
        /// sum(t1_2.price). WhereCaluse uses it to filter on the aggregate.
        /// </summary>
        public string SQLfunction
        {
            get
            {
                var tkns = SQLcolumnName.Split(new string[] { " as " }, StringSplitOptions.None);
                return tkns.First();
            }
        }

        /// <summary>
        /// For these options the item's where condition is written against the aggregate expression
        /// instead of the raw column.
        /// </summary>
        public bool IsGroupFn
        {
            get
            {
                switch (Option.Value)
                {
                    case aisQueryColumnOptions.OptionSum:
                    case aisQueryColumnOptions.OptionAvg:
                    case aisQueryColumnOptions.OptionMin:
                    case aisQueryColumnOptions.OptionMax:
                    case aisQueryColumnOptions.OptionCount:
                        return true;
                    default:
                        return false;
                }
            }
        }

        string subIndexStr
        {
            get { return SubIndex > 0 ? string.Format("_{0}", SubIndex) : ""; }
        }

        /// <summary>
        /// Select-list expression for the chosen option. With sum, alias t1, SubIndex 2, column
        /// price and ItemOrd 3, it first yields sum(t1_2.price) as sum_of_t1_2_price_3, and the
        /// suffix is then appended once more, giving sum_of_t1_2_price_3_2. Any other option value
        /// yields an empty expression, plus the suffix when SubIndex is set.
        /// </summary>
        public string SQLcolumnName
        {
            get
            {
                string colFn = "";
                var descr = DescriptionExAttribute.GetDescriptionEx(Option.Value);

                switch (Option.Value)
                {
                    case aisQueryColumnOptions.OptionSum:
                    case aisQueryColumnOptions.OptionAvg:
                    case aisQueryColumnOptions.OptionMin:
                    case aisQueryColumnOptions.OptionMax:
                    case aisQueryColumnOptions.OptionCount:
                        colFn = descr.SQLfunction + "(" + ParentTable.Aliace + subIndexStr + "." + Column.Column.Name + ") as " + SQLaliace;
                        break;
                    case aisQueryColumnOptions.OptionView:
                        colFn = SelectValueAnyCase();
                        break;
                    case aisQueryColumnOptions.OptionViewRef:
                        colFn = SelectValueAnyCase(true);
                        break;
                }
                return SubIndex > 0 ? colFn + subIndexStr : colFn;
            }
        }

        /// <summary>
        /// Each where item renders against alias.column, or against SQLfunction for aggregates.
        /// Items are joined with or and wrapped in parentheses when there are several, so that an
        /// and with other conditions keeps its precedence. An empty list gives an empty string.
        /// </summary>
        public string WhereCaluse
        {
            get
            {
                string clName = string.Format("{0}.{1}", ParentTable.Aliace, Column.Column.Name);
                if (IsGroupFn) clName = SQLfunction;

                string res = string.Join(" or ", WhereItems.ConvertAll<string>(item => item.WhereClause(clName, Column.Column.DataType)).ToArray());
                if (WhereItems.Count > 1)
                    res = string.Format("({0})", res);
                return res;
            }
        }

        /// <summary>
        /// Join needed only for OptionViewRef: the referenced table is joined under its tree alias
        /// plus the sub-index suffix, e.g. left outer join city c on (c.id = t1.city_id). Being an
        /// outer join, it keeps rows whose reference has no match. A primary key pointing to an i_
        /// table gets no join, and null means no join is required.
        /// </summary>
        public string FromReferenceClause
        {
            get
            {
                string prf = "";
                if (SubIndex > 0) prf = "_" + SubIndex.ToString();

                if ((Option.Value == aisQueryColumnOptions.OptionViewRef) && (Column.Column.RefTable != null) &&
                    (!Column.Column.PrimaryKey || !Column.Column.RefTable.StartsWith("i_", StringComparison.InvariantCultureIgnoreCase)))
                {
                    string tblAlc = aisIssoTree.TableAliace(Column.Column.RefTable, ParentTable.NodeTable.Name, Column.Column.Name);
                    string res = string.Format("left outer join {0} {1}{5} on ({1}{5}.{2} = {3}.{4})", Column.Column.RefTable,
                        tblAlc, Column.Column.RefColumn,
                        ParentTable.Aliace, Column.Column.Name, prf);
                    return res;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// With viewRef and a reference target, selects the referenced table's display column. That
        /// is the column at the driver's valueColumn index in the table info fetched through the
        /// security proxy; InitChildren must run first so that Columns is filled. Otherwise selects
        /// the item's own column. Both branches use SQLaliace, and the table alias matches the one
        /// in FromReferenceClause.
        /// </summary>
        public string SelectValueAnyCase(bool viewRef = false)
        {
            if ((viewRef) && (Column.Column.RefTable != null))
            {
                var drv = aisDataTableDriver.Create(Column.Column.RefTable);
                var tbl = ParentTable.SecurityProxy.DbTableInfo(Column.Column.RefTable);
                tbl.InitChildren();
                string tblAlc = aisIssoTree.TableAliace(Column.Column.RefTable, ParentTable.NodeTable.Name, Column.Column.Name);
                return string.Format("{0}{2}.{1} as {3}", tblAlc, tbl.Columns[(int)drv.valueColumn].Name, subIndexStr, SQLaliace);
            }
            else
                return string.Format("{0}{2}.{1} as {3}", ParentTable.Aliace, Column.Column.Name, subIndexStr, SQLaliace);
        }

        /// <summary>
        /// Same join as FromReferenceClause without the OptionViewRef check, so it is produced for
        /// any referencing column.
        /// </summary>
        public string FromReferenceClauseAnyCase
        {
            get
            {
                string prf = "";
                if (SubIndex > 0) prf = "_" + SubIndex.ToString();

                if ((Column.Column.RefTable != null) && (!Column.Column.PrimaryKey || !Column.Column.RefTable.StartsWith("i_", StringComparison.InvariantCultureIgnoreCase)))
                {
                    string tblAlc = aisIssoTree.TableAliace(Column.Column.RefTable, ParentTable.NodeTable.Name, Column.Column.Name);
                    string res = string.Format("left outer join {0} {1}{5} on ({1}{5}.{2} = {3}.{4})", Column.Column.RefTable,
                        tblAlc, Column.Column.RefColumn,
                        ParentTable.Aliace, Column.Column.Name, prf);
                    return res;
                }
                else
                    return null;
            }
        }

        public override string ToString()
        {
            return Column.ToString();
        }

        /// <summary>
        /// Restores each where item's back-reference, which XmlSerializer does not set because
        /// Parent is an internal field. Call it after loading and before Parse or IsKeyValid.
        /// </summary>
        public void UpdateParent()
        {
            foreach (var item in WhereItems)
                item.Parent = this;
        }
    }

    /// <summary>
    /// Tree table with an extra JoinOption; the constructor only forwards to the base.
    /// </summary>
    public class aisQueryTable : aisIssoTreeTable
    {
        public aisQueryTableOptions JoinOption { get; set; }
        public aisQueryTable(aisIssoTreeTable parent, aisDbTable table, int cIsso, aisShortViewSettings settings = null)
            : base(parent, table, cIsso, settings)
        {
        }
    }

    /// <summary>
    /// Description attribute that also names the SQL function for an enum member; an empty name
    /// means no function, which SQLaliace relies on.
    /// </summary>
    public class DescriptionExAttribute : DescriptionAttribute
    {
        public string SQLfunction { get; protected set; }

        public DescriptionExAttribute(string description, string sqlFunction)
            : base(description)
        {
            SQLfunction = sqlFunction;
        }

        /// <summary>
        /// Looks up the enum field by name and returns its first DescriptionExAttribute, or null
        /// when the field or attribute is missing. SQLaliace and SQLcolumnName read SQLfunction
        /// from the result directly, so each option value they see must carry the attribute.
        /// </summary>
        public static DescriptionExAttribute GetDescriptionEx(Enum enumValue)
        {
            System.Reflection.FieldInfo oFieldInfo = enumValue.GetType().GetField(enumValue.ToString());
            if (oFieldInfo != null)
            {
                DescriptionExAttribute[] descrs = (DescriptionExAttribute[])oFieldInfo.GetCustomAttributes(typeof(DescriptionExAttribute), false);
                if ((descrs != null) && (descrs.Length > 0)) return descrs[0];
            }
            return null;
        }
    }
}
