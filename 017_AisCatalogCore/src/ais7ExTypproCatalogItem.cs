/*
 * Describes one catalog column and renders an HTML drop-down filter for it. The constructors
 * lowercase the field and destination names, and a column counts as visible only when it has a
 * caption. HtmlFilter finds the key and field columns of a result set by name and turns its
 * distinct rows into option elements. The nested enum records which kind of filter a column uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace AisCatalogCore
{
    public class ais7ExTypproCatalogItem
    {
        public string FieldName { get; protected set; }
        public string KeyName { get; internal set; }
        public bool PrimaryKey { get; internal set; }
        public string Caption { get; protected set; }
        public string Category { get; protected set; }
        /// <summary>
        /// Only the constructors that take a caption can make an item visible; the one- and
        /// two-argument constructors leave Caption null, so those items are hidden.
        /// </summary>
        public bool Visible
        {
            get
            {
                return Caption != null;
            }
        }
        public string DestField { get; protected set; }
        public int ColumnWidth { get; protected set; }

        public string SourceTable
        {
            get;
            internal set;
        }
        public string SourceColumn
        {
            get;
            internal set;
        }

        /// <summary>
        /// Hidden items return null here, because the text is the caption.
        /// </summary>
        public override string ToString()
        {
            return Caption;
        }
        /// <summary>
        /// A null fieldName throws on ToLower, while a null destField is kept as null in the
        /// constructors that take one.
        /// </summary>
        public ais7ExTypproCatalogItem(string fieldName)
        {
            PrimaryKey = false;
            FieldName = fieldName.ToLower();
            Caption = null;
            SourceColumn = null;
            SourceTable = null;
        }
        public ais7ExTypproCatalogItem(string fieldName, string destField)
        {
            PrimaryKey = false;
            FieldName = fieldName.ToLower();
            DestField = destField != null ? destField.ToLower() : null;
            Caption = null;
            SourceColumn = null;
            SourceTable = null;
        }
        public ais7ExTypproCatalogItem(string fieldName, string destField, string caption, string category, int columnWidth)
        {
            PrimaryKey = false;
            FieldName = fieldName.ToLower();
            DestField = destField != null ? destField.ToLower() : null;
            Caption = caption;
            Category = category;
            ColumnWidth = columnWidth;
            SourceColumn = null;
            SourceTable = null;
        }
        public ais7ExTypproCatalogItem(string fieldName, string destField, string caption, string category, int columnWidth, string sourceTable, string sourceColumn)
        {
            PrimaryKey = false;
            FieldName = fieldName.ToLower();
            DestField = destField != null ? destField.ToLower() : null;
            Caption = caption;
            Category = category;
            ColumnWidth = columnWidth;
            SourceTable = sourceTable;
            SourceColumn = sourceColumn;
        }

        public CatalogFilterType FilterType { get; internal set; } = CatalogFilterType.None;

        /// <summary>
        /// Holds one option of the drop-down: the key value and its display text.
        /// </summary>
        class selectItem
        {
            public object id { get; set; }
            public string name { get; set; }
            public override int GetHashCode()
            {
                return Convert.ToInt32(id);
            }
        }

        public string HtmlFilter(string[] names, IEnumerable<object[]> data)
        {
            // KeyName is compared as stored, while FieldName is already lowercase, so the names
            // array must match those cases. A missing name gives -1, and indexing a row with -1
            // throws.
            int ik = Array.IndexOf(names, KeyName);
            int iv = Array.IndexOf(names, FieldName);
            // Rows with a DBNull key are dropped and the rest are sorted by display value.
            // Grouping by key then keeps the first row in sorted order for each key.
            var items = data
                .Where(i => i[ik] != DBNull.Value)
                .OrderBy(i => i[iv])
                .Select(i => new selectItem { id = i[ik], name = i[iv].ToString() })
                .GroupBy(i => i.id)
                .Select(i => i.First())
                .ToArray();
            // Commas in the key text become dots, so a key rendered as "1,5" is written as "1.5".
            // The key and name are HTML-encoded.
            var selectOptions = String.Join("", items.Select(i => "<option value=\"" + WebUtility.HtmlEncode(i.id.ToString().Replace(',','.')) + "\">" + WebUtility.HtmlEncode(i.name) + "</option>"));
            // A placeholder option with value 0 comes first. The id and name become, for example,
            // "filter_orders.status" for table orders and column status.
            return "<select class=\"form-control selectpicker\" data-live-search=\"true\" data-val=\"true\" id=\"filter_" + SourceTable + "." + SourceColumn + "\" name=\"filter_" + SourceTable + "." + SourceColumn + "\"><option value=\"0\">[значение не выбрано]</option>" + selectOptions + "</select>";

        }
    }
    /// <summary>
    /// Items start as None until FilterType is set from within the assembly.
    /// </summary>
    public enum CatalogFilterType
    {
        None,
        Text,
        Select,
        Between
    }

}
