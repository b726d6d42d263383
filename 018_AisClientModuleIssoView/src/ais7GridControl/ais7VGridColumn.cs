/*
 * Holds a named column that can appear both as a row in a DevExpress vertical grid and as a column
 * in a DevExpress grid, keeping their visibility in step, plus lists that look up columns by name
 * and grid controls by table name.
 */
using System;
using System.Collections.Generic;

namespace AisClientModuleIssoView.ais7GridControl
{
    public class ais7VGridColumn
    {
        public string Name { get; protected set; }
        protected bool visible = true;
        public DevExpress.XtraVerticalGrid.Rows.BaseRow VGridRow { get; set; }
        public DevExpress.XtraGrid.Columns.GridColumn HGridColumn { get; set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (VGridRow != null)
                {
                    VGridRow.Visible = value;
                    // The parent row stays shown only while some child row is still visible, so
                    // hiding its last child also hides the parent.
                    if (VGridRow.ParentRow != null) VGridRow.ParentRow.Visible = VGridRow.ParentRow.ChildRows.HasVisibleItems;
                }
                if (HGridColumn != null)
                {
                    HGridColumn.Visible = value;
                }
            }
        }

        public ais7VGridColumn(string name)
        {
            Name = name;
        }


    }

    public class ais7VGridColumns : List<ais7VGridColumn>
    {
        public ais7VGridColumn this[string name]
        {
            get
            {
                // The match is case-sensitive and the first of any duplicate names wins; null
                // means no match.
                foreach (ais7VGridColumn item in this) if (item.Name == name) return item;
                return null;
            }
        }

    }

    public class ais7VGridControls : List<ais7VGridControlBase>
    {
        public ais7VGridControl this[string tableName]
        {
            get
            {
                // Table names are compared case-insensitively. Because foreach casts each element
                // to ais7VGridControl, every element must be of that type.
                foreach (ais7VGridControl item in this) if (item.TableObject.NodeTable.Name.ToLower() == tableName.ToLower()) return item;
                return null;
            }
        }

    }
}
