/*
 * Applies a common look and behaviour to DevExpress TreeList, VGridControl and GridControl, sizes
 * grid columns from bound data, and builds ribbon pages, groups and bar items for the application
 * ribbon. The three setup methods attach a ShownEditor handler that stops spin editors from
 * reacting to the mouse wheel, and they give focused and selected rows and cells one shared RGB
 * background with black text. The GridControl setup first calls UpdateGridControlViewStyle. In
 * editable mode it also hooks CustomDrawCell to shade read-only columns gray and non-nullable
 * DataSet columns light yellow. Each call attaches its handlers again, so calling a setup method
 * twice on one control doubles them. The ribbon helpers find or create pages and groups on
 * aisUICoordinator's ribbon, the item factories fall back to the caption when the hint is null,
 * and the color properties read the default skin each time they are read.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AisModuleCoreUI;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Events;

namespace Ais7UI.ClientInterface
{
    /// <summary>
    /// Класс ais7ClientInterfaceControls реализует инструменты расширения DevExpress для AIS 7.0.
    /// </summary>
    public static class ais7ClientInterfaceControls
    {
        /// <summary>
        /// Подготавливает объект TreeList к использованию в интерфейсе АИС.
        /// </summary>
        /// <param name="treeList">Ссылка на TreeList.</param>
        public static void UpdateTreeListView(this TreeList treeList)
        {
            // Turning off UseDefaultLookAndFeel makes the tree use its own look-and-feel settings
            // instead of the application-wide default.
            treeList.LookAndFeel.UseWindowsXPTheme = true;
            treeList.LookAndFeel.UseDefaultLookAndFeel = false;
            // Any drag of a TreeListColumn is marked as an invalid drop wherever it is over, so
            // users cannot move or hide columns by dragging them.
            treeList.DragObjectOver += (sender, e) =>
                {
                    TreeListHitInfo hit = treeList.CalcHitInfo(treeList.PointToClient(System.Windows.Forms.Cursor.Position));
                    if (e.DragObject is TreeListColumn)
                        e.DropInfo.Valid = false;
                };
            // The wheel handler goes on the spin editor's first child control; a nonzero Delta
            // marks the DX mouse args as handled, so scrolling over an open spin editor does not
            // change its value.
            treeList.ShownEditor += (sender, e) =>
            {
                if (treeList.ActiveEditor is DevExpress.XtraEditors.SpinEdit)
                    (treeList.ActiveEditor as SpinEdit).Controls[0].MouseWheel += (s2, e2) =>
                        {
                            if (e2.Delta != 0)
                                DXMouseEventArgs.GetMouseArgs(e2).Handled = true;
                        };
            };

            // Each Use* flag is required, because the appearance ignores BackColor and ForeColor
            // unless the matching option is on.
            treeList.Appearance.FocusedRow.BackColor = Color.FromArgb(211, 221, 231);
            treeList.Appearance.FocusedRow.Options.UseBackColor = true;
            treeList.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            treeList.Appearance.FocusedRow.Options.UseForeColor = true;

            treeList.Appearance.SelectedRow.BackColor = Color.FromArgb(211, 221, 231);
            treeList.Appearance.SelectedRow.Options.UseBackColor = true;
            treeList.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            treeList.Appearance.SelectedRow.Options.UseForeColor = true;

            // HideSelectionRow is the appearance of the selected row while the tree has no focus;
            // setting it the same keeps the highlight after focus leaves.
            treeList.Appearance.HideSelectionRow.BackColor = Color.FromArgb(211, 221, 231);
            treeList.Appearance.HideSelectionRow.Options.UseBackColor = true;
            treeList.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            treeList.Appearance.HideSelectionRow.Options.UseForeColor = true;

            treeList.Appearance.FocusedCell.BackColor = Color.FromArgb(211, 221, 231);
            treeList.Appearance.FocusedCell.Options.UseBackColor = true;
            treeList.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            treeList.Appearance.FocusedCell.Options.UseForeColor = true;
        }

        /// <summary>
        /// Подготавливает объект GridControl к использованию в качестве расширенного PropertyGrid в интерфейсе АИС.
        /// </summary>
        /// <param name="grid">Ссылка на VGridView.</param>
        /// <param name="readOnly">Режим только для чтения.</param>
        public static void UpdateGridControlView(this VGridControl grid, bool readOnly)
        {
            // Reading Handle creates the window handle if it does not exist yet. The minimum row
            // height is the font height of "T" plus 5 pixels, so a font about 13 pixels tall gives
            // rows of at least 18.
            using (Graphics gfx = Graphics.FromHwnd(grid.Handle))
                grid.OptionsView.MinRowAutoHeight = Convert.ToInt32(gfx.MeasureString("T", grid.Font).Height + 5);

            // Same wheel suppression as in UpdateTreeListView, here for spin editors opened in the
            // vertical grid.
            grid.ShownEditor += (sender, e) =>
            {
                if (grid.ActiveEditor is DevExpress.XtraEditors.SpinEdit)
                    (grid.ActiveEditor as SpinEdit).Controls[0].MouseWheel += (s2, e2) =>
                    {
                        if (e2.Delta != 0)
                            DXMouseEventArgs.GetMouseArgs(e2).Handled = true;
                    };
            };

            // The skin name comes from the application coordinator's AppTheme, and Style must be
            // Skin for SkinName to take effect.
            grid.LookAndFeel.SkinName = AisModuleCore.aisAppCoordinator.Instance.AppTheme;
            grid.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            grid.LookAndFeel.UseDefaultLookAndFeel = false;

            grid.Appearance.HorzLine.BackColor = Color.DarkGray;
            grid.Appearance.HorzLine.Options.UseBackColor = true;
            grid.Appearance.VertLine.BackColor = Color.DarkGray;
            grid.Appearance.VertLine.Options.UseBackColor = true;
            grid.Appearance.BandBorder.BackColor = Color.Gray;
            grid.Appearance.BandBorder.Options.UseBackColor = true;
            grid.Appearance.Category.BorderColor = Color.Gray;
            grid.Appearance.Category.Options.UseBorderColor = true;

            // FocusedCell is filled in first because the Assign calls below copy it, so
            // FocusedRow, HideSelectionRow and FocusedRecord get whatever FocusedCell holds at
            // this point.
            grid.Appearance.FocusedCell.BackColor = Color.FromArgb(211, 221, 231);
            grid.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            grid.Appearance.FocusedCell.Options.UseBackColor = true;
            grid.Appearance.FocusedCell.Options.UseForeColor = true;
            grid.Appearance.FocusedRow.Assign(grid.Appearance.FocusedCell);
            grid.Appearance.HideSelectionRow.Assign(grid.Appearance.FocusedCell);
            grid.Appearance.FocusedRecord.Assign(grid.Appearance.FocusedCell);

            // This is the default look of read-only rows; the draw handler below refines it per
            // cell.
            grid.Appearance.ReadOnlyRow.BackColor = Color.LightGray;
            grid.Appearance.ReadOnlyRow.Options.UseBackColor = true;
            grid.Appearance.ReadOnlyRow.ForeColor = System.Drawing.Color.Black;
            grid.Appearance.ReadOnlyRow.Options.UseForeColor = true;

            // Only rows whose ReadOnly is explicitly true are repainted. A row with ReadOnly unset
            // or false keeps the normal appearance.
            grid.CustomDrawRowValueCell += new DevExpress.XtraVerticalGrid.Events.CustomDrawRowValueCellEventHandler((sender, e) =>
                {
                    if (e.Row.Properties.ReadOnly.HasValue && e.Row.Properties.ReadOnly.Value == true)
                    {
                        // The gray background is skipped only for the focused record when there
                        // are at least two records. With a single record (RecordCount 1), even the
                        // focused cell stays gray, while the black text is applied in every case.
                        if (grid.FocusedRecord != e.RecordIndex || grid.RecordCount <= 1)
                        {
                            e.Appearance.BackColor = Color.LightGray;
                            e.Appearance.Options.UseBackColor = true;
                        }

                        e.Appearance.ForeColor = System.Drawing.Color.Black;
                        e.Appearance.Options.UseForeColor = true;
                    }
                });
        }

        /// <summary>
        /// Обновляет внешний вид GridControl.
        /// </summary>
        /// <param name="grid">Ссылка на GridControl</param>
        public static void UpdateGridControlViewStyle(GridControl grid)
        {
            // Only the first view is styled, cast to GridView. This method is a plain static
            // method, not an extension, and it is also called from UpdateGridControlView.
            GridView view = grid.Views[0] as GridView;

            view.Appearance.FocusedRow.BackColor = Color.FromArgb(211, 221, 231);
            view.Appearance.FocusedRow.Options.UseBackColor = true;
            view.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            view.Appearance.FocusedRow.Options.UseForeColor = true;

            view.Appearance.HideSelectionRow.BackColor = Color.FromArgb(211, 221, 231);
            view.Appearance.HideSelectionRow.Options.UseBackColor = true;
            view.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            view.Appearance.HideSelectionRow.Options.UseForeColor = true;

            view.Appearance.FocusedCell.BackColor = Color.FromArgb(211, 221, 231);
            view.Appearance.FocusedCell.Options.UseBackColor = true;
            view.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            view.Appearance.FocusedCell.Options.UseForeColor = true;

            view.Appearance.SelectedRow.BackColor = Color.FromArgb(211, 221, 231);
            view.Appearance.SelectedRow.Options.UseBackColor = true;
            view.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            view.Appearance.SelectedRow.Options.UseForeColor = true;

            view.Appearance.HorzLine.BackColor = Color.DarkGray;
            view.Appearance.HorzLine.Options.UseBackColor = true;
            view.Appearance.VertLine.BackColor = Color.DarkGray;
            view.Appearance.VertLine.Options.UseBackColor = true;

            // If the user-settings module is not found, sets is null, the comparison is false, and
            // the filter popups keep their default mode.
            var sets = aisUICoordinator.Instance.GetModule<Ais7UserConfig.ais7UserSettingsModule>();
            if (sets?.Settings.FilterType == Ais7UserConfig.ais7UserSettings.ColumnFilterType.Checkboxes)
            {
                // Only columns that exist at the time of the call are switched to checked-list
                // filter popups; columns added later are not.
                foreach (GridColumn c in view.Columns)
                    c.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
            }
        }

        /// <summary>
        /// Подготавливает объект GridControl к использованию в интерфейсе АИС.
        /// </summary>
        /// <param name="grid">Ссылка на GridControl.</param>
        /// <param name="readOnly">Режим только для чтения.</param>
        public static void UpdateGridControlView(this GridControl grid, bool readOnly)
        {
            // A grid with no views is left untouched: no handlers, no style and no read-only
            // setting.
            if (grid.Views.Count == 0)
                return;

            GridView view = grid.Views[0] as GridView;
            // Disables the column header context menu for this view.
            view.OptionsMenu.EnableColumnMenu = false;

            // The hit test uses the current cursor position in grid coordinates. A column drag is
            // valid only over the column header panel, so columns can be reordered but not dropped
            // outside the headers.
            view.DragObjectOver += (sender, e) =>
                {
                    GridHitInfo hit = view.CalcHitInfo(grid.PointToClient(System.Windows.Forms.Cursor.Position));
                    if (e.DragObject is GridColumn && !hit.InColumnPanel)
                        e.DropInfo.Valid = false;
                };
            view.ShownEditor += (sender, e) =>
                {
                    if (view.ActiveEditor is DevExpress.XtraEditors.SpinEdit)
                        (view.ActiveEditor as SpinEdit).Controls[0].MouseWheel += (s2, e2) =>
                            {
                                if (e2.Delta != 0)
                                    DXMouseEventArgs.GetMouseArgs(e2).Handled = true;
                            };
                };

            // Applies the shared colors and the user's filter-popup choice before the read-only
            // options are set.
            UpdateGridControlViewStyle(grid);

            // ReadOnly and Editable are always set as opposites from the one flag.
            view.OptionsBehavior.ReadOnly = readOnly;
            view.OptionsBehavior.Editable = !readOnly;
            // The coloring handler is attached only for editable grids; a read-only grid keeps the
            // plain style.
            if (!readOnly)
                view.CustomDrawCell += (sender, e) =>
                    {
                        // selfSet makes the gray read-only shading win over the yellow, so a cell
                        // never gets both.
                        bool selfSet = false;
                        // Read-only columns are shaded gray except in selected rows, which keep
                        // the selection colors.
                        if (e.Column.ReadOnly && !(sender as GridView).IsRowSelected(e.RowHandle))
                        {
                            e.Appearance.BackColor = Color.LightGray;
                            e.Appearance.Options.UseBackColor = true;
                            e.Appearance.ForeColor = System.Drawing.Color.Black;
                            e.Appearance.Options.UseForeColor = true;

                            selfSet = true;
                        }

                        // The yellow applies only when the grid is bound through a BindingSource
                        // over a DataSet, the DataMember table and the column's FieldName both
                        // exist there, AllowDBNull is false, and the row is not selected. For
                        // example, an editable "Name" column with AllowDBNull false is yellow. A
                        // grid bound straight to a DataTable gets no yellow at all.
                        if (!selfSet && (sender as GridView).GridControl.DataSource is BindingSource &&
                            ((sender as GridView).GridControl.DataSource as BindingSource).DataSource is DataSet &&
                            ((((sender as GridView).GridControl.DataSource as BindingSource).DataSource as DataSet).Tables
                                [((sender as GridView).GridControl.DataSource as BindingSource).DataMember] != null) &&
                            ((((sender as GridView).GridControl.DataSource as BindingSource).DataSource as DataSet).Tables
                                [((sender as GridView).GridControl.DataSource as BindingSource).DataMember].Columns
                                [e.Column.FieldName] != null) &&
                            !(((sender as GridView).GridControl.DataSource as BindingSource).DataSource as DataSet)
                                .Tables[((sender as GridView).GridControl.DataSource as BindingSource).DataMember]
                                .Columns[e.Column.FieldName].AllowDBNull && 
                            !(sender as GridView).IsRowSelected(e.RowHandle))
                        {
                            e.Appearance.BackColor = Color.LightYellow;
                            e.Appearance.Options.UseBackColor = true;
                            e.Appearance.ForeColor = System.Drawing.Color.Black;
                            e.Appearance.Options.UseForeColor = true;
                        }
                    };
        }

        /// <summary>
        /// Устанавливает минимальную ширину таблицы в зависимости от длины значений и заголовков.
        /// </summary>
        /// <param name="grid">Таблица.</param>
        public static void UpdateColumnsWidth(GridControl grid)
        {
            // The Graphics object is used only for measuring text and is disposed at the end of
            // the method.
            Graphics gc = Graphics.FromHwnd(grid.Handle);
            GridView view = (GridView)grid.Views[0];
            // Auto width is turned off even when no table is found, so the widths set below are
            // kept instead of being stretched to fit the grid.
            view.OptionsView.ColumnAutoWidth = false;

            DataTable table = null;

            // The table is found in one of three ways: a DataTable bound directly, a BindingSource
            // over a DataSet resolved through its DataMember, or a BindingSource over a DataTable.
            // Any other source leaves table null and the widths unchanged.
            if (grid.DataSource is DataTable)
                table = (DataTable)grid.DataSource;

            if (grid.DataSource is BindingSource && ((BindingSource)grid.DataSource).DataSource is DataSet)
                table = (((BindingSource)grid.DataSource).DataSource as DataSet).
                    Tables[((BindingSource)grid.DataSource).DataMember];
            else if (grid.DataSource is BindingSource && ((BindingSource)grid.DataSource).DataSource is DataTable)
                table = (DataTable)((BindingSource)grid.DataSource).DataSource;

            if (table != null)
            {
                foreach (GridColumn column in view.Columns)
                {
                    // Columns whose FieldName is not in the table are left at their current width.
                    if (table.Columns[column.FieldName] == null)
                        continue;

                    int kw = 0;

                    // Integer and short columns are sized to the text of int.MaxValue
                    // ("2147483647") plus 5 pixels, so they fit any value regardless of the data.
                    if (table.Columns[column.FieldName].DataType == typeof(int) ||
                        table.Columns[column.FieldName].DataType == typeof(short))
                        kw = (int)gc.MeasureString(int.MaxValue.ToString(), grid.Font).Width + 5;

                    if (table.Columns[column.FieldName].DataType == typeof(bool))
                        kw = (int)gc.MeasureString(false.ToString(), grid.Font).Width + 5;

                    // Float columns add a comma to the same ten digits to leave room for a decimal
                    // separator.
                    if (table.Columns[column.FieldName].DataType == typeof(float))
                        kw = (int)gc.MeasureString(int.MaxValue.ToString() + ",", grid.Font).Width + 5;

                    // DateTime.MinValue is formatted with the current culture, so the width
                    // follows the local date format.
                    if (table.Columns[column.FieldName].DataType == typeof(DateTime))
                        kw = (int)gc.MeasureString(DateTime.MinValue.ToString(), grid.Font).Width + 5;

                    // Any other type, including string, double, decimal and long, is sized by
                    // measuring every row's value text, keeping the widest, and adding 20 pixels.
                    // An empty table gives 0 + 20 = 20.
                    if (kw == 0)
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            string s = row[column.FieldName].ToString();
                            kw = Math.Max(kw, (int)gc.MeasureString(s, grid.Font).Width);
                        }

                        kw += 20;
                    }

                    // Every measured width is raised to at least 60 pixels. For example, 20 from
                    // an empty table or a 45-pixel bool width both become 60.
                    column.Width = Math.Max(kw, 60);
                }
            }

            gc.Dispose();
        }

        /// <summary>
        /// Создает или ищет в похожем месте страницу ленты с указанным именем.
        /// </summary>
        /// <param name="pageName">Имя страницы.</param>
        /// <param name="groupName">Имя группы на листе.</param>
        /// <returns>Группа на листе.</returns>
        public static RibbonPageGroup GetPageGroup(string pageName, string groupName)
        {
            // Finds the page by caption text on the application ribbon and creates and adds it
            // only when missing, so repeated calls with the same names return the same group.
            RibbonPage page = aisUICoordinator.Instance.ApplicationRibbon.Pages.GetPageByText(pageName);
            if (page == null)
            {
                page = new RibbonPage(pageName);
                aisUICoordinator.Instance.ApplicationRibbon.Pages.Add(page);
            }

            RibbonPageGroup group = page.Groups.GetGroupByText(groupName);
            if (group == null)
            {
                // A newly created group has its caption button hidden; an existing group is
                // returned as it is.
                group = new RibbonPageGroup(groupName);
                group.ShowCaptionButton = false;
                page.Groups.Add(group);
            }

            return group;
        }

        /// <summary>
        /// Создает кнопку для ленты.
        /// </summary>
        /// <param name="caption">Заголовок.</param>
        /// <param name="hint">Подсказка.</param>
        /// <param name="glyph">Малый значок.</param>
        /// <param name="largeGlyph">Большой значок.</param>
        /// <param name="bShortcut">Комбинация клавиш.</param>
        /// <returns>Кнопка.</returns>
        public static BarButtonItem CreateButton(string caption, string hint = null, Image glyph = null, Image largeGlyph = null, BarShortcut bShortcut = null)
        {
            // The item is only created here. The caller must add it to a ribbon group or bar.
            BarButtonItem button = new BarButtonItem();

            button.Caption = caption;
            // Only a null hint falls back to the caption; an empty string is kept as the hint.
            if (hint == null)
                hint = caption;
            button.Hint = hint;

            button.Glyph = glyph;
            button.LargeGlyph = largeGlyph;

            button.ItemShortcut = bShortcut;

            return button;
        }

        /// <summary>
        /// Создает кнопку с состоянием для ленты.
        /// </summary>
        /// <param name="caption">Заголовок.</param>
        /// <param name="hint">Подсказка.</param>
        /// <param name="glyph">Малый значок.</param>
        /// <param name="largeGlyph">Большой значок.</param>
        /// <returns>Кнопка с состоянием.</returns>
        public static BarCheckItem CreateCheckButton(string caption, string hint, Image glyph, Image largeGlyph = null)
        {
            // The hint parameter has no default here, but passing null still falls back to the
            // caption.
            BarCheckItem button = new BarCheckItem();

            button.Caption = caption;
            if (hint == null)
                hint = caption;
            button.Hint = hint;

            button.Glyph = glyph;
            button.LargeGlyph = largeGlyph;

            return button;
        }

        /// <summary>
        /// Создает выпадающий список для ленты.
        /// </summary>
        /// <param name="caption">Заголовок.</param>
        /// <param name="hint">Подсказка.</param>
        /// <returns>Выпадающий список.</returns>
        public static BarEditItem CreateComboBox(string caption, string hint)
        {
            BarEditItem boxBar = new BarEditItem();
            // The combo box editor starts with no items; the caller fills the repository item's
            // Items.
            boxBar.Edit = new RepositoryItemComboBox();

            boxBar.Caption = caption;
            if (hint == null)
                hint = caption;
            boxBar.Hint = hint;

            return boxBar;
        }

        /// <summary>
        /// Создает выпадающий календарь для ленты.
        /// </summary>
        /// <param name="caption">Заголовок.</param>
        /// <param name="hint">Подсказка.</param>
        /// <returns>Выпадающий календарь.</returns>
        public static BarEditItem CreateDateEdit(string caption, string hint)
        {
            BarEditItem dateBar = new BarEditItem();
            dateBar.Edit = new RepositoryItemDateEdit();
            // The date editor gets a fixed width of 150, unlike the other edit items, which keep
            // the default width.
            dateBar.Width = 150;

            dateBar.Caption = caption;
            if (hint == null)
                hint = caption;
            dateBar.Hint = hint;

            return dateBar;
        }

        /// <summary>
        /// Создает множество выпадающих списков для ленты.
        /// </summary>
        /// <param name="caption">Заголовок.</param>
        /// <param name="hint">Подсказка.</param>
        /// <returns>Множество выпадающих списков.</returns>
        public static BarEditItem CreateCheckedComboBox(string caption, string hint)
        {
            BarEditItem boxBar = new BarEditItem();
            // Each call creates a new checked combo box repository item, so items are not shared
            // between bar items.
            boxBar.Edit = new RepositoryItemCheckedComboBoxEdit();

            boxBar.Caption = caption;
            if (hint == null)
                hint = caption;
            boxBar.Hint = hint;

            return boxBar;
        }

        /// <summary>
        /// Создает текстовое поле для ленты.
        /// </summary>
        /// <param name="caption">Заголовок.</param>
        /// <param name="hint">Подсказка.</param>
        /// <returns>Текстовое поле.</returns>
        public static BarEditItem CreateTextBox(string caption, string hint)
        {
            BarEditItem boxBar = new BarEditItem();
            // A plain text editor with default repository settings.
            boxBar.Edit = new RepositoryItemTextEdit();

            boxBar.Caption = caption;
            if (hint == null)
                hint = caption;
            boxBar.Hint = hint;

            return boxBar;
        }

        /// <summary>
        /// Возвращает основной цвет интерфейса.
        /// </summary>
        public static System.Drawing.Color BackColor
        {
            get
            {
                // The skin is looked up on every read, so after a skin change the property returns
                // the new skin's "Control" color.
                var s = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);
                return s.Colors["Control"];
            }
        }

        /// <summary>
        /// Возвращает цвет заднего фона для фокусированного элемента интерфейса.
        /// </summary>
        public static System.Drawing.Color HighlightColor
        {
            get
            {
                // Reads the "Highlight" color of the current default skin.
                var s = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);
                return s.Colors["Highlight"];
            }
        }

        /// <summary>
        /// Возвращает цвет заднего фона для элемента интерфейса только для чтения.
        /// </summary>
        public static System.Drawing.Color ReadOnlyColor
        {
            get
            {
                // Reads the "ReadOnly" color of the current default skin.
                var s = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);
                return s.Colors["ReadOnly"];
            }
        }
    };
}
