/*
 * Keeps the category rows of a vertical grid so that each caption maps to one category. The
 * constructor adds a base category to the grid and at index 0. GetCategory returns an existing
 * category with a matching caption, or creates one and adds it to both the list and the grid.
 */
using System.Collections.Generic;

namespace AisClientModuleIssoView.ais7GridControl
{
    public class ais7VGridCategoryRows:List<DevExpress.XtraVerticalGrid.Rows.CategoryRow>
    {
        public ais7VGridCategoryRows(DevExpress.XtraVerticalGrid.VGridControl grid,string baseCaption)
        {
            DevExpress.XtraVerticalGrid.Rows.CategoryRow cr = new DevExpress.XtraVerticalGrid.Rows.CategoryRow(baseCaption);
            grid.Rows.Add(cr);
            this.Add(cr);
        }
        public DevExpress.XtraVerticalGrid.Rows.CategoryRow GetCategory(DevExpress.XtraVerticalGrid.VGridControl grid,string caption)
        {
            if (caption != "" && caption != null)
            {
                foreach (DevExpress.XtraVerticalGrid.Rows.CategoryRow i in this)
                    if (i.Properties.Caption == caption)
                        return i;

                DevExpress.XtraVerticalGrid.Rows.CategoryRow cr = new DevExpress.XtraVerticalGrid.Rows.CategoryRow(caption);
                this.Add(cr);
                grid.Rows.Add(cr);

                return cr;
            }
            // A null or empty caption falls back to the base category the constructor created.
            return this[0];
        }
    }
}
