/*
 * Turns point data and beam cross-section data into DevExpress controls. For a surface or a plot
 * it builds a read-only grid, binds it to the source's PointsList, and the matching Refresh
 * overload re-binds it later. For a cross-section, RefreshInTree rebuilds two fixed root nodes in
 * a tree. Under the first root it adds one child per item, and under the second one child per
 * corner. Each child then receives one row per size field. A row holds a caption, the current
 * value, an editor factory and the property's PropertyInfo.
 */
using TorvoTra.CheckPoint.StGbCrossSection;
using TorvoTra.SfData;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using Ais7UI.ClientInterface;

namespace AisPcUI
{
    public static class aisSourceDataExtensions
    {
        /// <summary>
        /// Builds a three-column grid (X, Y, Z) for a surface's points. It binds the grid through
        /// Refresh just before returning, so the caller gets a filled, docked control.
        /// </summary>
        public static GridControl GetGridControl(this ais7Surface source)
        {
            // X and Y share one editor that has no spin buttons and shows three decimals; Z gets
            // its own editor with six decimals.
            RepositoryItemSpinEdit ris_spXYonGrid = new RepositoryItemSpinEdit();
            {
                ris_spXYonGrid.Buttons.Clear();
                ris_spXYonGrid.Mask.EditMask = "F3";
                ris_spXYonGrid.Mask.UseMaskAsDisplayFormat = true;
            };

            RepositoryItemSpinEdit ris_spZonGrid = new RepositoryItemSpinEdit();
            {
                ris_spZonGrid.Buttons.Clear();
                ris_spZonGrid.Mask.EditMask = "F6";
                ris_spZonGrid.Mask.UseMaskAsDisplayFormat = true;
            };

            // GRID
            GridControl grid = new GridControl() { Dock = DockStyle.Fill };
            GridView sfGridView = new GridView() { BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder };

            grid.MainView = sfGridView;
            grid.ViewCollection.Add(sfGridView);
            sfGridView.OptionsView.ShowGroupPanel = false;
            // The grid only displays and sorts; cells cannot be edited, so the spin editors act as
            // display formatters here.
            sfGridView.OptionsBehavior.Editable = false;

            ais7ClientInterfaceControls.UpdateGridControlView(grid, true);

            GridColumn gcX = new GridColumn() { Caption = "X", FieldName = "X", VisibleIndex = 1, ColumnEdit = ris_spXYonGrid };
            sfGridView.Columns.Add(gcX);

            GridColumn gcY = new GridColumn() { Caption = "Y", FieldName = "Y", VisibleIndex = 2, ColumnEdit = ris_spXYonGrid };
            sfGridView.Columns.Add(gcY);

            GridColumn gcPointZ = new GridColumn() { Caption = "Z", FieldName = "Z", VisibleIndex = 3, ColumnEdit = ris_spZonGrid };
            sfGridView.Columns.Add(gcPointZ);

            // SORT
            gcX.OptionsColumn.AllowSort = DefaultBoolean.True;
            gcY.OptionsColumn.AllowSort = DefaultBoolean.True;
            gcPointZ.OptionsColumn.AllowSort = DefaultBoolean.True;

            // The default order is Y ascending, then X within equal Y. For example, points (1,2),
            // (0,2) and (5,1) show as (5,1), (0,2), (1,2).
            sfGridView.SortInfo.AddRange(new[] { new GridColumnSortInfo(gcY, ColumnSortOrder.Ascending),
                                                         new GridColumnSortInfo(gcX, ColumnSortOrder.Ascending) });

            // A right-click on a column header opens a small menu with three sort choices;
            // right-clicks anywhere else are ignored.
            sfGridView.MouseUp += (object sender, MouseEventArgs e) =>
            {
                if (e.Button == MouseButtons.Right)
                {
                    GridView view = sender as GridView;
                    var hitInfo = view.CalcHitInfo(e.Location);
                    if (hitInfo.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.Column)
                    {
                        var menu = new ContextMenuStrip();
                        // The first item clears all sort columns, so rows appear in PointsList
                        // order. The next two items each clear the sort and then add both columns
                        // ascending, in the order their captions name.
                        menu.Items.Add("Без сортировки").Click += (_, __) => view.SortInfo.Clear(); ;
                        menu.Items.Add("Сортировать по X, затем по Y").Click += (_, __) =>
                        {
                            view.SortInfo.Clear();
                            sfGridView.SortInfo.AddRange(new[]
                            {
                                new GridColumnSortInfo(gcX, ColumnSortOrder.Ascending),
                                new GridColumnSortInfo(gcY, ColumnSortOrder.Ascending)
                            });
                        };
                        menu.Items.Add("Сортировать по Y, затем по X").Click += (_, __) =>
                        {
                            view.SortInfo.Clear();
                            sfGridView.SortInfo.AddRange(new[]
                            {
                                new GridColumnSortInfo(gcY, ColumnSortOrder.Ascending),
                                new GridColumnSortInfo(gcX, ColumnSortOrder.Ascending)
                            });
                        };
                        (menu.Items[0] as ToolStripMenuItem).MakeChecked(view.SortInfo.Count == 0);
                        (menu.Items[1] as ToolStripMenuItem).MakeChecked(
                            view.SortInfo.Count == 2 &&
                            view.SortInfo[0].Column == gcX && view.SortInfo[0].SortOrder == ColumnSortOrder.Ascending &&
                            view.SortInfo[1].Column == gcY && view.SortInfo[1].SortOrder == ColumnSortOrder.Ascending);
                        (menu.Items[2] as ToolStripMenuItem).MakeChecked(
                            view.SortInfo.Count == 2 &&
                            view.SortInfo[0].Column == gcY && view.SortInfo[0].SortOrder == ColumnSortOrder.Ascending &&
                            view.SortInfo[1].Column == gcX && view.SortInfo[1].SortOrder == ColumnSortOrder.Ascending);
                        // A new menu is built on every click. The item matching the current
                        // SortInfo is set bold through MakeChecked, and only an exact two-column
                        // ascending match counts, so a sort made by clicking headers can leave no
                        // item bold.
                        menu.Closed += (_, __) => grid.BeginInvoke((Action)(() =>
                        {
                            var fonts = new List<Font>();
                            foreach (ToolStripItem item in menu.Items)
                                fonts.Add(item.Font);
                            menu.Dispose();
                            foreach (var f in fonts)
                                f.Dispose();
                        }));
                        menu.Show(grid.PointToScreen(e.Location));
                    }
                }
            };

            // Numbers are left-aligned in all three columns instead of using the default alignment
            // for numeric cells.
            gcX.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            gcX.AppearanceCell.Options.UseTextOptions = true;
            gcY.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            gcY.AppearanceCell.Options.UseTextOptions = true;
            gcPointZ.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            gcPointZ.AppearanceCell.Options.UseTextOptions = true;

            source.Refresh(grid);
            return grid;
        }

        /// <summary>
        /// Marks the active menu choice by making its font bold; any other value sets it back to
        /// regular.
        /// </summary>
        private static void MakeChecked(this ToolStripMenuItem item, bool value)
        {
            if (value)
                item.Font = new Font(item.Font, FontStyle.Bold);
            else
                item.Font = new Font(item.Font, FontStyle.Regular);
        }

        /// <summary>
        /// Re-binds the grid to the current PointsList inside BeginUpdate/EndUpdate, so the grid
        /// redraws once. A null grid is skipped.
        /// </summary>
        public static void Refresh(this ais7Surface source, GridControl grid)
        {
            if (grid != null)
            {
                grid.BeginUpdate();
                grid.DataSource = source.PointsList;
                grid.EndUpdate();
            }
        }

        /// <summary>
        /// Builds a two-column grid (X, Y) for plot points, set up the same way as the surface grid
        /// but with no Z column and no sorting.
        /// </summary>
        public static GridControl GetGridControl(this ais7PlotData source)
        {
            RepositoryItemSpinEdit ris_spXYonGrid = new RepositoryItemSpinEdit();
            {
                ris_spXYonGrid.Buttons.Clear();
                ris_spXYonGrid.Mask.EditMask = "F3";
                ris_spXYonGrid.Mask.UseMaskAsDisplayFormat = true;
            };

            RepositoryItemSpinEdit ris_spZonGrid = new RepositoryItemSpinEdit();
            {
                ris_spZonGrid.Buttons.Clear();
                ris_spZonGrid.Mask.EditMask = "F6";
                ris_spZonGrid.Mask.UseMaskAsDisplayFormat = true;
            };

            // GRID
            GridControl grid = new GridControl() { Dock = DockStyle.Fill };
            GridView sfGridView = new GridView() { BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder };

            grid.MainView = sfGridView;
            grid.ViewCollection.Add(sfGridView);
            sfGridView.OptionsView.ShowGroupPanel = false;
            sfGridView.OptionsBehavior.Editable = false;

            ais7ClientInterfaceControls.UpdateGridControlView(grid, true);

            GridColumn gcX = new GridColumn() { Caption = "X", FieldName = "X", VisibleIndex = 1, ColumnEdit = ris_spXYonGrid };
            sfGridView.Columns.Add(gcX);

            // Y uses the six-decimal editor, while X keeps three decimals.
            GridColumn gcY = new GridColumn() { Caption = "Y", FieldName = "Y", VisibleIndex = 2, ColumnEdit = ris_spZonGrid };
            sfGridView.Columns.Add(gcY);

            // With sorting turned off on both columns, rows always stay in PointsList order.
            gcX.OptionsColumn.AllowSort = DefaultBoolean.False;
            gcY.OptionsColumn.AllowSort = DefaultBoolean.False;

            gcX.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            gcX.AppearanceCell.Options.UseTextOptions = true;
            gcY.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            gcY.AppearanceCell.Options.UseTextOptions = true;

            source.Refresh(grid);
            return grid;
        }

        /// <summary>
        /// Re-binds the plot grid to PointsList, wrapped in BeginUpdate/EndUpdate so the grid
        /// redraws once.
        /// </summary>
        public static void Refresh(this ais7PlotData source, GridControl grid)
        {
            grid.BeginUpdate();
            grid.DataSource = source.PointsList;
            grid.EndUpdate();
        }

        /// <summary>
        /// Rebuilds the children of two root nodes from the cross-section's Items and Corners,
        /// keeping focus on the same item where possible. All changes are wrapped in
        /// BeginUpdate/EndUpdate so the tree redraws once.
        /// </summary>
        public static void RefreshInTree(this ais7StGbCrossSection source, DevExpress.XtraTreeList.TreeList tree)
        {
            tree.BeginUpdate();

            // Column 0 of an item node holds the item object itself (see AddNode), so this records
            // which item was focused before the rebuild.
            var lastNode = tree.FocusedNode != null ? tree.FocusedNode.GetValue(0) : null;

            DevExpress.XtraTreeList.Nodes.TreeListNode csNode, cnNode;

            // The roots are created only for an empty tree. Otherwise the first two top-level
            // nodes are taken as the items root and the corners root, in that order.
            if (tree.Nodes.Count == 0)
            {
                csNode = tree.AppendNode(new object[] { "Элементы базового сечения" }, null);
                cnNode = tree.AppendNode(new object[] { "Уголки" }, null);
            }
            else
            {
                csNode = tree.Nodes[0];
                cnNode = tree.Nodes[1];
            }

            csNode.Nodes.Clear();
            // Items are appended from last to first, so the item with the highest index is shown
            // at the top.
            for (int i = source.Items.Count - 1; i >= 0; i--)
            {
                TreeListNode itemNode = source.Items[i].AddNode(csNode);
                // The focused value is compared by reference, so focus returns to the item only if
                // the same object is still in Items. For example, if Items[2] was focused, its
                // newly built node gets focus again.
                if (source.Items[i] == lastNode)
                    tree.FocusedNode = itemNode;
            }
            csNode.Expanded = true;

            cnNode.Nodes.Clear();
            // Corners are listed in the declaration order of the Location enum, and any location
            // missing from the Corners dictionary is skipped.
            foreach (ais7stGbCSItemCorner.Location location in Enum.GetValues(typeof(ais7stGbCSItemCorner.Location)))
                if (source.Corners.ContainsKey(location))
                    source.Corners[location].AddNode(cnNode);
            cnNode.Expanded = true;

            tree.EndUpdate();
        }

        /// <summary>
        /// Editor for whole-number fields: it has no spin buttons, does not accept fractions, shows
        /// no decimals and does not accept values below zero.
        /// </summary>
        internal static DevExpress.XtraEditors.Repository.RepositoryItem GetSpinEdit()
        {
            DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit ris_sp = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();

            ris_sp.Buttons.Clear();
            ris_sp.IsFloatValue = false;
            ris_sp.Mask.EditMask = "F0";
            ris_sp.Mask.UseMaskAsDisplayFormat = true;
            ris_sp.MinValue = 0;
            ris_sp.MaxValue = decimal.MaxValue;

            return ris_sp;
        }

        /// <summary>
        /// Same as GetSpinEdit but accepts fractions shown with two decimals. It is used for the
        /// reinforcement area in cm².
        /// </summary>
        internal static DevExpress.XtraEditors.Repository.RepositoryItem GetSpinEdit_f2()
        {
            DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit ris_sp = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();

            ris_sp.Buttons.Clear();
            ris_sp.IsFloatValue = true;
            ris_sp.Mask.EditMask = "F2";
            ris_sp.Mask.UseMaskAsDisplayFormat = true;
            ris_sp.MinValue = 0;
            ris_sp.MaxValue = decimal.MaxValue;

            return ris_sp;
        }

        /// <summary>
        /// Appends a node for a rectangular item with the item in column 0, then appends child
        /// rows. Each row holds a caption, the current value, an editor factory cast to GetItem,
        /// and the PropertyInfo found by name on the runtime type. GetProperty returns null if no
        /// public property has that name.
        /// </summary>
        public static TreeListNode AddNode(this ais7stGbCSItemRect source, TreeListNode parentNode)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = parentNode.TreeList.AppendNode(new object[] { source }, parentNode);

            if (source.Material == ais7stGbCSItemMaterial.Rebar)
            {
                // A rebar item gets five rows: width, slab thickness (Height2), the offset
                // DHeight2, the area ar and the centroid position dYr.
                parentNode.TreeList.AppendNode(new object[] { "Ширина, мм", source.Width, (GetItem)GetSpinEdit, source.GetType().GetProperty("Width") }, node);
                parentNode.TreeList.AppendNode(new object[] { "Толщина плиты, мм", source.Height2, (GetItem)GetSpinEdit, source.GetType().GetProperty("Height2") }, node);
                parentNode.TreeList.AppendNode(new object[] { "Расстояние от низа приведенного сечения плиты до верха стальной балки, мм", source.DHeight2, (GetItem)GetSpinEdit, source.GetType().GetProperty("DHeight2") }, node);
                parentNode.TreeList.AppendNode(new object[] { "Площадь арматуры, см2", source.ar, (GetItem)GetSpinEdit_f2, source.GetType().GetProperty("ar") }, node);
                parentNode.TreeList.AppendNode(new object[] { "Положение ц.т. арматуры относительно низа приведенного сечения, мм", source.dYr, (GetItem)GetSpinEdit, source.GetType().GetProperty("dYr") }, node);
            }
            else
            {
                // Vertical items list Height first and label Width as the thickness. Horizontal
                // items list Width first and label Height as the thickness.
                if (source.Vertical)
                {
                    parentNode.TreeList.AppendNode(new object[] { "Высота, мм", source.Height, (GetItem)GetSpinEdit, source.GetType().GetProperty("Height") }, node);
                    parentNode.TreeList.AppendNode(new object[] { "Толщина, мм", source.Width, (GetItem)GetSpinEdit, source.GetType().GetProperty("Width") }, node);
                }
                else
                {
                    parentNode.TreeList.AppendNode(new object[] { "Ширина, мм", source.Width, (GetItem)GetSpinEdit, source.GetType().GetProperty("Width") }, node);
                    parentNode.TreeList.AppendNode(new object[] { "Толщина, мм", source.Height, (GetItem)GetSpinEdit, source.GetType().GetProperty("Height") }, node);
                }
            }

            return node;
        }

        /// <summary>
        /// Appends a node for a corner with three whole-number rows: horizontal leg (Width),
        /// vertical leg (Height) and leg thickness (H2).
        /// </summary>
        public static TreeListNode AddNode(this ais7stGbCSItemCorner source, TreeListNode parentNode)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = parentNode.TreeList.AppendNode(new object[] { source }, parentNode);

            parentNode.TreeList.AppendNode(new object[] { "Горизонтальная полка, мм", source.Width, (GetItem)GetSpinEdit, source.GetType().GetProperty("Width") }, node);
            parentNode.TreeList.AppendNode(new object[] { "Вертикальная полка, мм", source.Height, (GetItem)GetSpinEdit, source.GetType().GetProperty("Height") }, node);
            parentNode.TreeList.AppendNode(new object[] { "Толщина полки, мм", source.H2, (GetItem)GetSpinEdit, source.GetType().GetProperty("H2") }, node);

            return node;
        }
    }

}
