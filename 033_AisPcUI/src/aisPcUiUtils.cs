/*
 * Rebuilds a DevExpress property grid by hand for an Iais7PropGridObject. It adds one category row
 * per name from CategoryList, then one editor row per name from PropList that resolves to a public
 * property by reflection, and finally binds the object. Rows are named with "category" or "row"
 * prefixes so that getRow can find a category row and nest property rows under it. All changes
 * happen between BeginUpdate and EndUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TorvoTra.PsModels;
using TorvoTra.IaisPropGridItem;
using AisSysUtils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

namespace AisPcUI
{
    public class aisPcUiUtils
    {
        public static void PrepareGrid(PropertyGridControl pGrid, Iais7PropGridObject obj)
        {
            pGrid.BeginUpdate();
            pGrid.Rows.Clear();
            // Automatic row generation is off so that only the listed properties appear.
            pGrid.AutoGenerateRows = false;

            pGrid.ValidatingEditor += (s, e) =>
            {
            };

            List<string> cats = obj.CategoryList().ToList();

            foreach (string s in cats)
            {
                VGridRows mrows = pGrid.Rows;
                CategoryRow rowc = new CategoryRow(s);
                // Spaces become underscores, so a category "Main size" is named categoryMain_size,
                // which getRow matches.
                rowc.Name = "category" + s.Replace(' ', '_');
                mrows.Add(rowc);
            }

            foreach (string propName in obj.PropList())
            {
                PropertyInfo prop = obj.GetType().GetProperty(propName);
                // Names that do not resolve to a public property are skipped silently.
                if (prop != null)
                {
                    string cat = prop.Category();
                    EditorRow erow = new EditorRow(propName) { Name = "row" + propName.Replace(' ', '_') };
                    EditorRow row = erow;
                    row.Properties.Caption = prop.DisplayName();
                    Type t = prop.EditorType();
                    if (t != null)
                    {
                        // EditorParams are passed as constructor arguments to the editor type, and
                        // the editor is read-only when the property has no setter.
                        row.Properties.RowEdit = (RepositoryItem)Activator.CreateInstance(t, prop.EditorParams());
                        row.Properties.RowEdit.ReadOnly = !prop.CanWrite;
                    }
                    else if (prop.PropertyType == typeof(double))
                    {
                        // Plain double properties get a button-less spin edit whose F3 mask both
                        // shows and edits three decimals, so 2.5 shows as 2.500.
                        RepositoryItemSpinEdit ch = new RepositoryItemSpinEdit();
                        ch.Buttons.Clear();
                        ch.Mask.EditMask = "F3";
                        ch.Mask.UseMaskAsDisplayFormat = true;
                        row.Properties.RowEdit = ch;
                        ch.ReadOnly = !prop.CanWrite;
                    }

                    // Rows whose category is null or has no matching row go to the top level.
                    if (cat != null && getRow(cat, pGrid.Rows)!=null) getRow(cat, pGrid.Rows).ChildRows.Add(row);
                    else pGrid.Rows.Add(row);
                }
            }

            pGrid.SelectedObject = obj;
            pGrid.EndUpdate();
            pGrid.Refresh();
        }

        /// <summary>
        /// Depth-first search returning the first row named "row" plus the raw name, or "category"
        /// plus the name with spaces replaced; null if none matches.
        /// </summary>
        internal static BaseRow getRow(string propName, VGridRows rows)
        {
            foreach (BaseRow row in rows)
            {
                if (row.Name == "row" + propName || row.Name == "category"+propName.Replace(' ', '_')) return row;
                BaseRow r = getRow(propName, row.ChildRows);
                if (r != null) return r;
            }
            return null;
        }
    }






}
