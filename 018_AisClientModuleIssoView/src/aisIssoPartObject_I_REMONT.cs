/*
 * Shows and edits the repair works planned for one structure (CIsso). The defects list sits on
 * top, the works list below it, and a calculation summary or a defect photo viewer sits on the
 * right. Init loads every table into myDataSet, builds the ribbon items, grids and layout, and
 * wires all events; AlignButtons then places the items into the three ribbon groups. Volume and
 * planned-date edits stay in the I_REMONT DataTable until DoSaveAll compares them with a fresh
 * query and issues updates. Adding, deleting and linking works writes to the database at once.
 * UpdateDefectsInForm and UpdateRemontFilter filter the two lists, and linkedFilterState lets the
 * focused row of one list restrict the other through I_DEF_REM.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using Ais7UI;
using Ais7UI.Forms;
using AisDatabaseUI;
using AisDatabaseUI.Drivers.CatalogForms;
using DevExpress.XtraEditors;
using AisSysUtils;
using AisModuleCore;
using AisDatabaseCore;
using Ais7Sequrity;
using Ais7UI.ClientInterface;
using Ais7Utils;
using AisModuleCoreUI;
using Ais7IssoInfoView;
using AisClientModules;
using AisClientModuleIssoView.Forms;
using AisIssoCore;
using AisIssoCore.IssoTree;
using AisIssoCore.DefectsTree;
using AisDatabaseCore.Drivers;
using AisDatabaseCore.dbObjects;



namespace AisClientModuleIssoView
{
    /// <summary>
    /// Panel for the repair-works table of a structure. It relies on inherited state such as
    /// myDataSet, dbClient, LoadData, myModuleForm and the save, undo, new and delete ribbon
    /// buttons.
    /// </summary>
    public class aisIssoPartObject_I_REMONT : aisIssoPartObject
    {

        /// <summary>
        /// Calculation objects for this structure, loaded once in Init. RefreshClcSummaryControl
        /// and DoExec rerun each of them, and the summary control displays their results.
        /// </summary>
        private ais7IssoCalculate[] clcObjects;
        /// <summary>
        /// Tree-list summary of the calculation results. It shares the right-hand panel with
        /// defectFotoControl, and bFotoDef shows one and hides the other. sbUpdateForecast is
        /// placed over it while a forecast is stale.
        /// </summary>
        private Control issoClcSummaryControl;

        /// <summary>
        /// Resolved from the application coordinator on every access. It maps a defect's structural
        /// group to its construction node for the construction filter.
        /// </summary>
        private aisIssoDefectsTree IssoDefTree
        {
            get
            {
                return aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>();
            }
        }

        /// <summary>
        /// Focused defect row, cast from the defects grid's main view. Callers such as CurDefect
        /// and UpdateAddDeleteButtons test it for null before use.
        /// </summary>
        private ais7DefectRowInTable CurDefRow
        {
            get
            {
                return (ais7DefectRowInTable)((gridDefects.Views[0] as GridView).GetFocusedRow());
            }
        }

        /// <summary>
        /// DefectSource limits the works list to works linked to the focused defect. RemontSource
        /// limits the defects list to defects linked to the focused work. Disabled applies neither.
        /// The three popup items change this state, and the focus handlers read it.
        /// </summary>
        private ais7RemontLinkedFilterState linkedFilterState = ais7RemontLinkedFilterState.Disabled;

        /// <summary>
        /// The defects grid is bound to a List of ais7DefectRowInTable rebuilt by
        /// UpdateDefectsInForm. The works grid is bound to a BindingSource over I_REMONT whose
        /// Filter is set by UpdateRemontFilter.
        /// </summary>
        private GridControl gridDefects = new GridControl();
        private GridControl gridRemonts = new GridControl();

        /// <summary>
        /// volEdit edits the volume of works whose c_rem is 10 or more. The read-only noneEdit
        /// replaces it for smaller c_rem values and stands in for any column that has no editor of
        /// its own.
        /// </summary>
        private RepositoryItemSpinEdit volEdit = new RepositoryItemSpinEdit();
        private RepositoryItemTextEdit noneEdit = new RepositoryItemTextEdit { ReadOnly = true };

        /// <summary>
        /// Photo viewer for the focused defect. It is hidden until bFotoDef is checked, and the
        /// zoom buttons call into it.
        /// </summary>
        private ZaldeVex.zaldeVex defectFotoControl = new ZaldeVex.zaldeVex() { UserEnabled = true };

        /// <summary>
        /// Dialog for links between defects and works. It is created each time bLinks is checked
        /// and closed when bLinks is unchecked, and it stays null until first opened. Other code
        /// therefore checks both null and Visible.
        /// </summary>
        private AisClientModuleIssoView.Forms.ais7FormIDefRem iDefRemForm;

        // Кнопки на ленте
        protected BarButtonItem bExec = ais7ClientInterfaceControls.CreateButton("Выполнить", "Выполнить или отменить выполнение выбранных в списке ремонтных работ", null, Properties.Resources.remont_exec, null);
        /// <summary>
        /// Forecast mode. Defects that the selected works would remove are drawn struck through,
        /// and selection changes show sbUpdateForecast so the summary can be recalculated with
        /// those defects treated as fixed.
        /// </summary>
        protected BarCheckItem bForecast = ais7ClientInterfaceControls.CreateCheckButton("Прогноз состояния", "Включить/выключить режим прогноза состояния ИССО", null, Properties.Resources.bullet_question);
        /// <summary>
        /// Recalculation button centred over the summary control. While it is visible, the summary
        /// cells are drawn as stale and their values are replaced with "-".
        /// </summary>
        protected SimpleButton sbUpdateForecast = new SimpleButton() { Text = "Обновить", Width = 180, Height = 80, Visible = false };

        protected BarCheckItem bLinks = ais7ClientInterfaceControls.CreateCheckButton("Связи работ и дефектов", "Просмотр и редактирование связей между ремонтными работами и дефектами сооружения", null, Properties.Resources.links);
        /// <summary>
        /// Drop-down holder for the linked filter. Each of the three items below copies its glyph
        /// and lower-cased caption into this button and sets linkedFilterState.
        /// </summary>
        protected BarButtonItem bFilterLink = ais7ClientInterfaceControls.CreateButton("Связанный фильтр: выключен", "Включение и выключение фильтра на основании связей между ремонтными работами и дефектами", Properties.Resources.offSmall, null, null);
        protected BarButtonItem bFilterLinkOff = ais7ClientInterfaceControls.CreateButton("Выключен", "Фильтр на основании связей между ремонетными работами и дефектами выключен", Properties.Resources.offSmall, null, null);
        protected BarButtonItem bFilterLinkRemont = ais7ClientInterfaceControls.CreateButton("Для текущей рем. работы", "Отображение дефектов, связанных с выделенной в списке ремонтной работой", Properties.Resources.filterLinkRemont, null, null);
        protected BarButtonItem bFilterLinkDefect = ais7ClientInterfaceControls.CreateButton("Для текущего дефекта", "Отображение ремонтных работ, связанных с выделенным в списке дефектом", Properties.Resources.filterLinkDefect, null, null);

        /// <summary>
        /// First ribbon group. UpdateTitle rewrites its caption with defect and work counts.
        /// </summary>
        private RibbonPageGroup grpRemont;

        /// <summary>
        /// When checked, UpdateDefectsInForm skips the construction filter and lists every defect
        /// matching the date condition.
        /// </summary>
        protected BarCheckItem bAllDefects = ais7ClientInterfaceControls.CreateCheckButton("Полный перечень дефектов", "Отобразить полный перечень дефектов сооружения", Properties.Resources.filter, null);
        /// <summary>
        /// List filter over constructions, filled by reloadFilterList. Selecting all of its items
        /// also brings eliminated defects into the list.
        /// </summary>
        protected ais7RibbonListFilter defectFilter;

        /// <summary>
        /// Single-choice filter with ids 0 to 3, which UpdateRemontFilter maps to conditions on
        /// date and datef.
        /// </summary>
        protected ais7RibbonListFilter remontFilter;

        protected BarEditItem bDefFilter = ais7ClientInterfaceControls.CreateCheckedComboBox("Фильтр", "Установить произвольный фильтр по конструкциям сооружения");
        protected BarStaticItem bDefFilterInfo = new BarStaticItem();

        /// <summary>
        /// Switches the right-hand panel between the calculation summary and the photo of the
        /// focused defect.
        /// </summary>
        protected BarCheckItem bFotoDef = ais7ClientInterfaceControls.CreateCheckButton("Фотографии дефектов", "Просмотр и редактирование фотографий дефектов", null, Properties.Resources.fotoDefect);
        protected BarButtonItem bZoomIn = ais7ClientInterfaceControls.CreateButton("Увеличить масштаб", null, Properties.Resources.zoomIn, null, null);
        protected BarButtonItem bZoomOut = ais7ClientInterfaceControls.CreateButton("Уменьшить масштаб", null, Properties.Resources.zoomOut, null, null);
        protected BarButtonItem bZoom100 = ais7ClientInterfaceControls.CreateButton("Реальный размер", null, Properties.Resources.zoom100, null, null);
        protected BarButtonItem bZoomFit = ais7ClientInterfaceControls.CreateButton("Вписать в окно", null, null, Properties.Resources.zoomFitBig, null);

        /// <summary>
        /// All setup happens in Init; the constructor only passes the form to the base class.
        /// </summary>
        public aisIssoPartObject_I_REMONT(aisIssoViewForm form)
            : base(form)
        {

        }

        /// <summary>
        /// Builds the whole panel. Order matters here: UpdateDataFromDB must bind gridRemonts
        /// before UpdateDefectsInForm runs, because RefreshInfo reads that BindingSource.
        /// refreshFotoInfo must create IFotoDefInfo before defect rows are built from it.
        /// </summary>
        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            Object = myObject;

            this.CIsso = CIsso;
            this.ribbon = ribbon;

            // The true argument is passed to both GetObjects here and GetSummaryControl below.
            clcObjects = ais7IssoCalculate.GetObjects(CIsso, true).ToArray();

            // Requests access to the table's group. With full control the group is locked for this
            // user; otherwise the second tuple item is shown as the form's access text.
            lockGroupByAnotherUser = aisAppCoordinator.Instance.GetModule<IaisSequrity>().GetIssoAccess(CIsso, new aisSequrityServerModule.accessParams() { groupName = myObject.NodeTable.Name });
            if (lockGroupByAnotherUser.Item1 == aisAccess.fullControl)
                lockIssoGroup();
            else
                myModuleForm.AccessString = lockGroupByAnotherUser.Item2;

            // Save, undo, new and delete are made visible only when this user has full control of
            // the table.
            if ((Object.NodeTable as aisDbTable).Access == aisAccess.fullControl)
            {
                bDeleteRow.Visibility = BarItemVisibility.Always;
                bNewRow.Visibility = BarItemVisibility.Always;
                bSaveChanges.Visibility = BarItemVisibility.Always;
                bUndoChanges.Visibility = BarItemVisibility.Always;
            }

            // AlignButtons relies on these three groups staying at indexes 0, 1 and 2. The first
            // is captioned with the table caption and kept as grpRemont.
            myGroups = new List<RibbonPageGroup>();
            myGroups.Add(new RibbonPageGroup(myObject.NodeTable.Caption) { ShowCaptionButton = false });
            grpRemont = myGroups.First();
            myGroups.Add(new RibbonPageGroup("Представление") { ShowCaptionButton = false });
            myGroups.Add(new RibbonPageGroup("Фотографии дефектов") { ShowCaptionButton = false });

            defectFilter = new ais7RibbonListFilter(aisUICoordinator.Instance.ApplicationRibbon,
                "Дефекты", "Настройка фильтра для отображения дефектов сооружения");
            defectFilter.AllItemsText = "Все дефекты в т.ч. устраненные";

            remontFilter = new ais7RibbonListFilter(aisUICoordinator.Instance.ApplicationRibbon,
                "Рем. работы", "Настройка фильтра для отображения ремонтных работ сооружения");
            // Single select with search off, so UpdateRemontFilter reads just the first selected
            // id.
            remontFilter.AllItemsVisible = false;
            remontFilter.Multiselect = false;
            remontFilter.SearchEnabled = false;

            // These ids are the case labels in UpdateRemontFilter: 0 all works, 1 open with a
            // planned date, 2 open without one, 3 completed.
            remontFilter.AddFilterItem(0, "Все ремонтные работы");
            remontFilter.AddFilterItem(1, "Невыполненные с планируемой датой");
            remontFilter.AddFilterItem(2, "Невыполненные без планируемой даты");
            remontFilter.AddFilterItem(3, "Выполненные");

            this.Dock = System.Windows.Forms.DockStyle.Fill;

            // Loads the root table and each child table in view for this structure before the
            // extra tables added further down.
            rootTable = LoadData(myObject.NodeTable.Name, CIsso);
            myDataSet.Tables.Add(rootTable);
            foreach (aisIssoTreeTable item in myObject.ChildrenInView)
                myDataSet.Tables.Add(LoadData(item.NodeTable.Name, CIsso));

            // The three filter states become a popup under bFilterLink. They are also registered
            // with the module so the ribbon manager can host their links.
            PopupMenu pmFilterLink = new PopupMenu();
            pmFilterLink.ItemLinks.AddRange(new BarItem[] { bFilterLinkOff, bFilterLinkDefect, bFilterLinkRemont });
            myModuleForm.IssoModule.AddBarItem(bFilterLinkOff);
            myModuleForm.IssoModule.AddBarItem(bFilterLinkDefect);
            myModuleForm.IssoModule.AddBarItem(bFilterLinkRemont);

            bFilterLink.DropDownControl = pmFilterLink;
            bFilterLink.ButtonStyle = BarButtonStyle.DropDown;

            // Every filter-state handler follows the same order: update the caption, set the
            // state, filter works, rebuild defects keeping the focused defect, filter the links
            // dialog, then refresh the title.
            bFilterLinkDefect.ItemClick += (sender, e) =>
            {
                bFilterLink.Glyph = bFilterLinkDefect.Glyph;
                bFilterLink.Caption = "Связанный фильтр: " + bFilterLinkDefect.Caption.ToLower();
                aisUICoordinator.Instance.ApplicationRibbon.Refresh();
                linkedFilterState = ais7RemontLinkedFilterState.DefectSource;
                UpdateRemontFilter();
                UpdateDefectsInForm(CurDefect);
                ApplyFilter4DefRemForm();
                UpdateTitle();
            };

            bFilterLinkRemont.ItemClick += (sender, e) =>
            {
                bFilterLink.Glyph = bFilterLinkRemont.Glyph;
                bFilterLink.Caption = "Связанный фильтр: " + bFilterLinkRemont.Caption.ToLower();
                aisUICoordinator.Instance.ApplicationRibbon.Refresh();
                linkedFilterState = ais7RemontLinkedFilterState.RemontSource;
                UpdateRemontFilter();
                UpdateDefectsInForm(CurDefect);
                ApplyFilter4DefRemForm();
                UpdateTitle();
            };

            bFilterLinkOff.ItemClick += (sender, e) =>
            {
                bFilterLink.Glyph = bFilterLinkOff.Glyph;
                bFilterLink.Caption = "Связанный фильтр: " + bFilterLinkOff.Caption.ToLower();
                aisUICoordinator.Instance.ApplicationRibbon.Refresh();
                linkedFilterState = ais7RemontLinkedFilterState.Disabled;
                UpdateRemontFilter();
                UpdateDefectsInForm(CurDefect);
                ApplyFilter4DefRemForm();
                UpdateTitle();
            };

            // Opens the popup just below the clicked link by offsetting its location by the link
            // height and converting to screen coordinates.
            bFilterLink.ItemClick += (sender, e) =>
            {
                Point p = e.Link.Bounds.Location;
                p.Y += e.Link.Bounds.Height;
                pmFilterLink.ShowPopup(e.Item.Manager, e.Link.LinkPointToScreen(p));
                UpdateTitle();
            };

            // WinForms docks the controls added last first. The top panel, added last, takes the
            // top edge, the splitter sits beneath it, and rightPnl fills the rest.
            this.Controls.Clear();
            Panel rightPnl = new Panel() { Dock = DockStyle.Fill };
            this.Controls.Add(rightPnl);

            SplitterControl ss = new SplitterControl()
            {
                Dock = DockStyle.Top
            };
            this.Controls.Add(ss);

            Panel tPnl = new Panel()
            {
                Dock = DockStyle.Top
            };
            this.Controls.Add(tPnl);
            gridDefects.Dock = DockStyle.Fill;
            tPnl.Controls.Add(gridDefects);
            tPnl.Height = 210;
            gridRemonts.Dock = DockStyle.Fill;
            rightPnl.Controls.Add(gridRemonts);

            // The update button is added as a child of the summary control so it overlays the
            // tree, and its click reruns the calculations.
            issoClcSummaryControl = AisIssoManagementUI.IssoCalculateExt.aisIssoCalculateUI.GetSummaryControl(CIsso, clcObjects, true);
            issoClcSummaryControl.Dock = DockStyle.Fill;
            issoClcSummaryControl.Controls.Add(sbUpdateForecast);
            sbUpdateForecast.Parent = issoClcSummaryControl;
            sbUpdateForecast.Click += (sender, e) => RefreshClcSummaryControl();
            // Centres the button. For example, a 430 by 300 control and the 180 by 80 button give
            // the location (125, 110).
            issoClcSummaryControl.Resize += (sender, e) => sbUpdateForecast.Location = new Point((issoClcSummaryControl.Width - sbUpdateForecast.Width) / 2, (issoClcSummaryControl.Height - sbUpdateForecast.Height) / 2);

            (issoClcSummaryControl as DevExpress.XtraTreeList.TreeList).CustomDrawNodeCell += (sender, e) =>
            {
                // Value columns, those with a visible index above 0, get an orange foreground in
                // forecast mode. The colour branch below then sets the final foreground.
                if (bForecast.Checked && e.Column.VisibleIndex > 0)
                    e.Appearance.ForeColor = System.Drawing.Color.Orange;
                else
                    e.Appearance.ForeColor = System.Drawing.SystemColors.WindowText;

                e.Appearance.Options.UseForeColor = true;
                // While a recalculation is pending, non-empty value cells show "-" and the text
                // colour is the focused-row colour blended halfway with white. Otherwise the plain
                // focused-row colour is used.
                if (sbUpdateForecast.Visible)
                {
                    if (e.Column.VisibleIndex > 0 && e.CellText.Length > 0)
                        e.CellText = "-";
                    e.Appearance.ForeColor = (issoClcSummaryControl as DevExpress.XtraTreeList.TreeList).Appearance.FocusedRow.ForeColor.Blend(Color.White, 0.5);
                }
                else
                    e.Appearance.ForeColor = (issoClcSummaryControl as DevExpress.XtraTreeList.TreeList).Appearance.FocusedRow.ForeColor;
            };

            // Fixed 430-pixel column on the right with its own splitter. It holds both the summary
            // and the photo viewer.
            Panel rightInnerPnl = new Panel() { Dock = DockStyle.Right };
            SplitterControl rightSplitter = new SplitterControl()
            {
                Dock = DockStyle.Right
            };
            rightPnl.Controls.Add(rightSplitter);

            rightPnl.Controls.Add(rightInnerPnl);
            rightInnerPnl.Width = 430;
            rightInnerPnl.Controls.Add(issoClcSummaryControl);

            // The photo viewer starts hidden, takes the summary's width, and docks right inside
            // the same inner panel.
            defectFotoControl.Visible = false;
            defectFotoControl.Width = issoClcSummaryControl.Width;
            defectFotoControl.Dock = DockStyle.Right;
            rightInnerPnl.Controls.Add(defectFotoControl);

            // Checking the button shows the photo of the focused defect instead of the summary,
            // then enables the zoom buttons only if an image loaded.
            bFotoDef.ItemClick += (sender, e) =>
            {
                defectFotoControl.Visible = bFotoDef.Checked;
                issoClcSummaryControl.Visible = !defectFotoControl.Visible;
                if (defectFotoControl.Visible)
                    updateFotoInForm();
                fotoManageButtonsEnabled(bFotoDef.Checked);
            };

            bZoom100.ItemClick += (s1, e1) => { defectFotoControl.Zoom100(); };
            bZoomFit.ItemClick += (s1, e1) => { defectFotoControl.FitToScreen(); };
            bZoomIn.ItemClick += (s1, e1) => { defectFotoControl.ZoomIn(); };
            bZoomOut.ItemClick += (s1, e1) =>
            {
                defectFotoControl.ZoomOut();
            };

            // Defects view. PrepareDefectsGrid defines its columns, so indexes 1 to 3 below must
            // exist after that call.
            GridView gViewDefects = new aisGridView();
            gViewDefects.Name = "gridControlMainView";
            gridDefects.MainView = gViewDefects;
            gridDefects.ViewCollection.Add(gViewDefects);
            gViewDefects.OptionsView.ShowGroupPanel = false;

            ais7ClientInterfaceControls.UpdateGridControlView(gridDefects, true);
            ais7DefectRowInTable.PrepareDefectsGrid(gridDefects, true);

            gViewDefects.Columns[1].Width = 150;
            gViewDefects.Columns[2].Width = 150;
            gViewDefects.Columns[3].Width = 150;

            // A new focused defect reloads the photo when the viewer is on, and re-filters works
            // in DefectSource mode. It also refilters the links dialog and moves that dialog's
            // selection to the same defect.
            gViewDefects.FocusedRowChanged += (s, e) =>
                {
                    if (bFotoDef.Checked)
                    {
                        fotoManageButtonsEnabled(bFotoDef.Checked);
                        updateFotoInForm();
                    }

                    if (linkedFilterState == ais7RemontLinkedFilterState.DefectSource)
                        UpdateRemontFilter();

                    ApplyFilter4DefRemForm();

                    if (iDefRemForm != null)
                        iDefRemForm.SelectItem(DefRemItemType.Defect, CurDefect);
                    UpdateAddDeleteButtons();
                };

            // Zoom buttons start disabled until the photo viewer is shown with an image.
            fotoManageButtonsEnabled(false);

            // Turning forecast on only shows the stale marker. Turning it off hides the marker and
            // recalculates at once with no defects treated as fixed. Both grids repaint so the
            // strike-through and colours follow the state.
            bForecast.CheckedChanged += (sender, e) =>
            {
                if (bForecast.Checked)
                    sbUpdateForecast.Show();
                else
                {
                    sbUpdateForecast.Hide();
                    RefreshClcSummaryControl();
                }
                issoClcSummaryControl.Invalidate();
                gViewDefects.Invalidate();
                UpdateTitle();
            };

            // Works view with multi-select, because execution, forecast and DefListToFix act on
            // the set of selected works.
            GridView gViewRemonts = new aisGridView();
            gViewRemonts.Name = "gridControlMainView";
            gViewRemonts.OptionsSelection.MultiSelect = true;
            gViewRemonts.SelectionChanged += (s, e) => UpdateAddDeleteButtons();
            gridRemonts.MainView = gViewRemonts;
            gridRemonts.ViewCollection.Add(gViewRemonts);

            // In RemontSource mode, moving to another work rebuilds the defects list for that
            // work, keeping the focused defect when it stays visible.
            gViewRemonts.FocusedRowChanged += (s, e) =>
                {
                    if (linkedFilterState == ais7RemontLinkedFilterState.RemontSource)
                        UpdateDefectsInForm(CurDefect);

                    ApplyFilter4DefRemForm();

                    if (iDefRemForm != null)
                        iDefRemForm.SelectItem(DefRemItemType.Remont, CurRemont);
                    UpdateAddDeleteButtons();
                };

            // Picks the display editor for the volume cell. The local named n_rem reads column
            // c_rem, and values below 10 get the read-only noneEdit.
            gViewRemonts.CustomRowCellEdit += (sender, e) =>
                {
                    if (e.Column.FieldName.ToLower() == "vol")
                    {
                        int n_rem = (int)(gViewRemonts.GetRow(e.RowHandle) as DataRowView).Row["c_rem"];
                        e.RepositoryItem = n_rem < 10 ? noneEdit : volEdit;
                    }
                };

            // Paints the volume cell background light gray for rows whose c_rem is below 10, the
            // same rows that get no volume editor.
            gViewRemonts.CustomDrawCell += (s, e) =>
                {
                    if (e.Column.FieldName.ToLower() == "vol")
                    {
                        int n_rem = (int)(gViewRemonts.GetRow(e.RowHandle) as DataRowView).Row["c_rem"];
                        if (n_rem < 10)
                            e.Graphics.FillRectangle(new SolidBrush(Color.LightGray), e.Bounds);
                    }
                };

            ais7ClientInterfaceControls.UpdateGridControlView(gridRemonts, false);
            gViewRemonts.OptionsView.ShowGroupPanel = false;
            gViewRemonts.OptionsView.ColumnAutoWidth = false;
            // Two text lines plus 5 pixels. For example, a measured "T" height of 13 gives a row
            // height of 31.
            gViewRemonts.RowHeight = Convert.ToInt32(gridRemonts.CreateGraphics().MeasureString("T", gridRemonts.Font).Height) * 2 + 5;

            // Read-only memo editor for the name column, so long names wrap over the two-line
            // rows.
            RepositoryItemMemoEdit repMemoNumeric = new RepositoryItemMemoEdit();
            repMemoNumeric.ReadOnly = true;

            // Number column, read-only and sorted ascending. getDataSql already orders rows by
            // this value.
            GridColumn col0 = new GridColumn();
            col0.Caption = "№";
            col0.Width = 45;
            col0.VisibleIndex = 0;
            col0.ToolTip = "№ ремонтной работы";
            col0.FieldName = "n_rem".ToLower();
            col0.OptionsColumn.ReadOnly = true;
            col0.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
            col0.SortIndex = 1;

            gViewRemonts.Columns.Add(col0);

            GridColumn col2 = new GridColumn();
            col2.Caption = "Наименование работы";
            col2.Width = 300;
            col2.VisibleIndex = 1;
            col2.ToolTip = "Наименование ремонтной работы";
            col2.FieldName = "NAME_REM".ToLower();

            gViewRemonts.Columns.Add(col2);

            col2.ColumnEdit = repMemoNumeric;

            GridColumn col4 = new GridColumn();
            col4.Caption = "Объем";
            col4.Width = 60;
            col4.VisibleIndex = 2;
            col4.ToolTip = "Объем ремонтной работы";
            col4.FieldName = "VOL".ToLower();

            // Spin editor without buttons showing three decimals. The minimum of 0.001 keeps a
            // typed volume above zero.
            volEdit.Buttons.Clear();
            volEdit.IsFloatValue = true;
            volEdit.Mask.EditMask = "F3";
            volEdit.Mask.UseMaskAsDisplayFormat = true;
            volEdit.MinValue = 0.001m;
            volEdit.MaxValue = decimal.MaxValue;
            // Each change is written straight into the focused DataRow and the BindingSource edit
            // is ended. The row stays modified in I_REMONT until DoSaveAll or DoCancelAll. Save
            // and undo become enabled, which also disables bExec in UpdateAddDeleteButtons.
            volEdit.EditValueChanged += (sender, e) =>
                {
                    bSaveChanges.Enabled = true;
                    bUndoChanges.Enabled = true;
                    aisUICoordinator.Instance.ApplicationRibbon.Refresh();
                    gViewRemonts.GetFocusedDataRow()["vol"] = (sender as DevExpress.XtraEditors.SpinEdit).Value;
                    (sender as DevExpress.XtraEditors.SpinEdit).IsModified = false;
                    (gridRemonts.DataSource as BindingSource).EndEdit();
                    UpdateAddDeleteButtons();
                };

            gViewRemonts.Columns.Add(col4);

            GridColumn col6 = new GridColumn();
            col6.Caption = "Ед. измерения";
            col6.Width = 40;
            col6.VisibleIndex = 3;
            col6.ToolTip = "Единицы измерения";
            col6.FieldName = "SN_UNIT_DIME".ToLower();
            col6.OptionsColumn.ReadOnly = true;

            gViewRemonts.Columns.Add(col6);


            GridColumn col7 = new GridColumn();
            col7.Caption = "План. дата";
            // Width fits today's short date in the grid font plus 20 pixels of room for the editor
            // button.
            col7.Width = Convert.ToInt32(gridRemonts.CreateGraphics().MeasureString(DateTime.Now.ToShortDateString(), gridRemonts.Font).Width) + 20;
            col7.VisibleIndex = 4;
            col7.ToolTip = "Планируемая дата выполнения ремонтной работы";
            col7.FieldName = "DATE".ToLower();

            // An empty editor maps to DateTime.MinValue, which DoSaveAll and the draw handlers
            // treat the same as null.
            RepositoryItemDateEdit rep = new RepositoryItemDateEdit();
            rep.NullDate = DateTime.MinValue;
            col7.ColumnEdit = rep;

            gViewRemonts.Columns.Add(col7);

            // Stores only the date part of the chosen planned date and marks unsaved changes, the
            // same way as the volume editor.
            rep.EditValueChanged += (sender, e) =>
                {
                    bSaveChanges.Enabled = true;
                    bUndoChanges.Enabled = true;
                    aisUICoordinator.Instance.ApplicationRibbon.Refresh();
                    gViewRemonts.GetFocusedDataRow()["date"] = (sender as DevExpress.XtraEditors.DateEdit).DateTime.Date;
                    (sender as DevExpress.XtraEditors.DateEdit).IsModified = false;
                    (gridRemonts.DataSource as BindingSource).EndEdit();
                    UpdateAddDeleteButtons();
                };

            // Actual completion date, read-only in the grid. DoExec sets it through the execution
            // dialog.
            GridColumn col8 = new GridColumn();
            col8.Caption = "Факт. дата";
            col8.Width = Convert.ToInt32(gridRemonts.CreateGraphics().MeasureString(DateTime.Now.ToShortDateString(), gridRemonts.Font).Width) + 20;
            col8.VisibleIndex = 5;
            col8.ToolTip = "Фактическая дата выполнения ремонтной работы";
            col8.FieldName = "DATEF".ToLower();
            col8.OptionsColumn.ReadOnly = true;

            gViewRemonts.Columns.Add(col8);

            // Selection drives the forecast. In forecast mode a selection change marks the summary
            // stale and updates the selected count in the title, and the defects grid repaints its
            // strike-through.
            gViewRemonts.SelectionChanged += (sender, e) =>
                {
                    gViewDefects.Invalidate();
                    if (bForecast.Checked)
                    {
                        sbUpdateForecast.Show();
                        issoClcSummaryControl.Invalidate();
                        UpdateTitle();
                    }
                };

            // I_FOTO_DEF starts from the rows matching c_isso=0. doLoadFotoDefects adds rows for a
            // defect when it is focused.
            myDataSet.Tables.Add(LoadData("I_DEFECT", CIsso));
            myDataSet.Tables.Add(LoadData("I_DEF_MOD", CIsso));
            myDataSet.Tables.Add(aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("S_DEFECT"));
            myDataSet.Tables.Add(aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("I_FOTO_DEF", "c_isso=0"));

            // Work catalog with unit names, stored as S_REMONT. AddNewRemont, RemInfo and defect
            // rows look up names and units here.
            DataTable rems = dbClient.ExecSQLReader("select c_rem, n_rem, sn_unit_dime from s_rem left outer join s_unit_dimension on (s_unit_dimension.c_unit_dimen=ind_unit)");
            rems.TableName = "S_REMONT";
            myDataSet.Tables.Add(rems);

            // Works and links must be loaded and bound before photo info and the defect list are
            // built, since UpdateDefectsInForm ends in RefreshInfo, which reads the works
            // BindingSource.
            UpdateDataFromDB();
            refreshFotoInfo();
            UpdateDefectsInForm(-1);

            bSaveChanges.Enabled = false;
            bUndoChanges.Enabled = false;

            // Delete starts enabled only if the structure has at least one work.
            // UpdateAddDeleteButtons refines this later.
            bDeleteRow.Enabled = myDataSet.Tables["I_REMONT"].Rows.Count > 0;

            bSaveChanges.ItemClick += (sender, e) => DoSaveAll();
            bUndoChanges.ItemClick += (sender, e) => DoCancelAll();

            // Checking opens a new links dialog as an MDI child, filtered to the visible rows and
            // selecting the focused work. Closing it unchecks bLinks, and while it is visible
            // bNewRow, bDeleteRow and bExec stay disabled.
            bLinks.ItemClick += (s, e) =>
            {
                if (bLinks.Checked)
                {
                    iDefRemForm = new ais7FormIDefRem(this, myDataSet, CIsso);
                    iDefRemForm.MdiParent = aisUICoordinator.Instance.ApplicationForm;
                    ApplyFilter4DefRemForm();
                    iDefRemForm.selectedItemN = CurRemont;

                    iDefRemForm.DataChanged += (s2, e2) =>
                    {
                        myModuleForm.RefreshWarnings();
                    };

                    iDefRemForm.StateChanged += (s2, e2) =>
                    {
                        aisUICoordinator.Instance.ApplicationRibbon.Refresh();
                        gridDefects.Refresh();
                        gridRemonts.Refresh();
                    };
                    iDefRemForm.FormClosed += (s2, e2) =>
                        {
                            bLinks.Checked = false;
                            UpdateAddDeleteButtons();
                            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
                        };
                    iDefRemForm.VisibleChanged += (s2, e2) => UpdateAddDeleteButtons();
                    iDefRemForm.Show();
                }
                else if (iDefRemForm != null)
                    iDefRemForm.Close();
                UpdateAddDeleteButtons();
                aisUICoordinator.Instance.ApplicationRibbon.Refresh();
            };

            // Fills the filter counters and builds the construction filter items from the loaded
            // defects.
            RefreshInfo();
            reloadFilterList();

            // A defect filter change rebuilds the defects first, because in DefectSource mode the
            // works filter depends on the focused defect.
            defectFilter.FilterChanged += (s, e) =>
            {
                UpdateDefectsInForm(CurDefect);
                UpdateRemontFilter();
                ApplyFilter4DefRemForm();
            };

            // A works filter change filters works first, because in RemontSource mode the defect
            // list depends on the focused work.
            remontFilter.FilterChanged += (s, e) =>
            {
                UpdateRemontFilter();
                UpdateDefectsInForm(CurDefect);
                ApplyFilter4DefRemForm();
            };

            // The number column turns royal blue when the work is completed, meaning datef is set
            // and not MinValue. Other columns turn royal blue when the work has no row in
            // I_DEF_REM for this structure.
            gViewRemonts.CustomDrawCell += (sender, e) =>
                {
                    DataRow dr = gViewRemonts.GetDataRow(e.RowHandle);

                    if (e.Column.AbsoluteIndex == 0 && !dr.IsNull("datef") && Convert.ToDateTime(dr["datef"]) != DateTime.MinValue)
                        e.Appearance.ForeColor = Color.RoyalBlue;
                    else
                        e.Appearance.ForeColor = SystemColors.WindowText;

                    if (e.Column.AbsoluteIndex != 0)
                    {
                        Color _c = SystemColors.WindowText;
                        if (myDataSet.Tables["I_DEF_REM"].Select(string.Format("c_isso={0} and n_rem={1}", CIsso, dr["n_rem"])).Length == 0)
                            _c = Color.RoyalBlue;

                        e.Appearance.ForeColor = _c;
                    }
                };

            // While editing, a volume cell of a row with c_rem below 10 gets the read-only editor.
            // Any other column uses its own editor, or the read-only one when it has none.
            gViewRemonts.CustomRowCellEditForEditing += (sender, e) =>
            {
                if (e.Column.FieldName.ToLower() == "vol")
                {
                    int n_rem = (int)(gViewRemonts.GetRow(e.RowHandle) as DataRowView).Row["c_rem"];
                    if (n_rem < 10)
                        e.RepositoryItem = noneEdit;
                }
                else
                    e.RepositoryItem = e.Column.ColumnEdit == null ? noneEdit : e.Column.ColumnEdit;
            };

            // An open defect with no linked work is drawn in royal blue. In forecast mode, defects
            // in DefListToFix are struck through; that property runs a database query on every
            // access.
            gViewDefects.CustomDrawCell += (sender, e) =>
            {
                ais7DefectRowInTable dfRow = (ais7DefectRowInTable)(gViewDefects.GetRow(e.RowHandle));
                if (e.Column.AbsoluteIndex != 0 && dfRow.DateF == DateTime.MinValue && myDataSet.Tables["I_DEF_REM"].Select(string.Format("c_isso={0} and n_def={1}", CIsso, dfRow.NDef)).Length == 0)
                    e.Appearance.ForeColor = Color.RoyalBlue;
                else
                    e.Appearance.ForeColor = SystemColors.WindowText;

                if (bForecast.Checked && DefListToFix != null && DefListToFix.Contains(dfRow.NDef))
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Strikeout);
                else
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Regular);
            };

            // New and delete buttons route to CreateNewRemont and RemoveRemont. Both write to the
            // database directly rather than through the save cycle.
            bNewRow.ItemClick += (sender, e) =>
            {
                CreateNewRemont();
            };

            bDeleteRow.ItemClick += (s, e) =>
            {
                RemoveRemont();
            };

            // Final pass applies the default works filter, which shows only open works, then
            // refreshes warnings and the title.
            UpdateRemontFilter();
            myModuleForm.RefreshWarnings();
            UpdateTitle();
        }

        /// <summary>
        /// Builds the first group caption from counts. The first number is the visible grid rows
        /// and the second is the open rows (datef null) in the table. For example, 12 open defects
        /// with 5 shown gives "Дефектов 5 из 12", and when both are 12 only "Дефектов 12" is shown.
        /// Works are treated the same way, and forecast mode appends the number of selected works.
        /// </summary>
        private void UpdateTitle()
        {
            grpRemont.Text = Object.NodeTable.Caption +
                string.Format(". {0}, {1}",
                (myDataSet.Tables["I_DEFECT"].Select("datef is null").Length != (gridDefects.Views[0] as GridView).RowCount) ?
                     string.Format("Дефектов {1} из {0}", myDataSet.Tables["I_DEFECT"].Select("datef is null").Length, (gridDefects.Views[0] as GridView).RowCount) :
                     string.Format("Дефектов {0}", myDataSet.Tables["I_DEFECT"].Select("datef is null").Length),
                (myDataSet.Tables["I_Remont"].Select("datef is null").Length != (gridRemonts.Views[0] as GridView).RowCount) ?
                     string.Format("рем. работ {1} из {0}", myDataSet.Tables["I_Remont"].Select("datef is null").Length, (gridRemonts.Views[0] as GridView).RowCount) :
                     string.Format("рем. работ {0}", myDataSet.Tables["I_Remont"].Select("datef is null").Length));
            if (this.bForecast.Checked)
                grpRemont.Text += ", выделено " + (gridRemonts.Views[0] as GridView).GetSelectedRows().Count().ToString();
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }








        /// <summary>
        /// Reruns every calculation. In forecast mode the defects from DefListToFix are passed as
        /// fixed; otherwise the single id -1 is passed. Invalidation goes through Invoke when
        /// called from another thread. Hiding the button ends the stale-cell drawing.
        /// </summary>
        protected void RefreshClcSummaryControl()
        {
            if (issoClcSummaryControl.InvokeRequired)
                issoClcSummaryControl.Invoke(new Action(() => issoClcSummaryControl.Invalidate()));
            else
                issoClcSummaryControl.Invalidate();

            int[] fixDefs = bForecast.Checked ? DefListToFix : new int[] { -1 };
            foreach (ais7IssoCalculate item in clcObjects)
                item.Execute(true, fixDefs);

            sbUpdateForecast.Visible = false;
            if (issoClcSummaryControl.InvokeRequired)
                issoClcSummaryControl.Invoke(new Action(() => issoClcSummaryControl.Invalidate()));
            else
                issoClcSummaryControl.Invalidate();
        }

        /// <summary>
        /// Open defects that the selected works would complete. A defect qualifies if it is linked
        /// to a completed or selected work and to no work that is open and unselected. For example,
        /// defect 7 linked to selected work 3 and open work 4 is left out unless work 4 is selected
        /// too. With no selection, -1 keeps the IN list valid, so only completed works count.
        /// </summary>
        internal int[] DefListToFix
        {
            get
            {
                return dbClient.ExecSQLReader(string.Format(
                @"select distinct n_def from I_DEF_REM where c_isso = {0} and n_rem in 
                	    (select n_rem from i_remont where c_isso = {0} and (datef is not null or n_rem in ({1}))) and
                	    n_def in (select n_def from i_defect where c_isso = {0} and datef IS NULL) and 
                	    n_def not in (select n_def from i_def_rem where c_isso = {0} and n_rem in 
                		(select n_rem from i_remont where c_isso = {0} and (datef is null and n_rem not in ({1}))))",
                    CIsso,
                    SelectedRemontsInt != null && SelectedRemontsInt.Count != 0 ? SelectedRemontsInt.ToListStr() : "-1")).
                    Select().ToList().ConvertAll<int>(i => Convert.ToInt32(i[0])).ToArray();
            }
        }

        /// <summary>
        /// Eliminated defects (datef set) that are linked to any selected work, using the same -1
        /// placeholder when nothing is selected.
        /// </summary>
        internal int[] DefListToUnFix
        {
            get
            {
                return dbClient.ExecSQLReader(string.Format(
                         @"select distinct n_def from I_DEF_REM where c_isso = {0} and n_rem in 
                	    (select n_rem from i_remont where c_isso = {0} and n_rem in ({1})) and
                	    n_def in (select n_def from i_defect where c_isso = {0} and datef IS not NULL)",
                    CIsso,
                    SelectedRemontsInt != null && SelectedRemontsInt.Count != 0 ? SelectedRemontsInt.ToListStr() : "-1")).
                    Select().ToList().ConvertAll<int>(i => Convert.ToInt32(i[0])).ToArray();
            }
        }

        /// <summary>
        /// Defect numbers linked to one work, read from the local I_DEF_REM table rather than the
        /// database.
        /// </summary>
        internal int[] LinkedDefs(int remId)
        {
            return myDataSet.Tables["I_DEF_REM"].Select("n_rem=" + remId.ToString()).ToList().ConvertAll<int>(i => Convert.ToInt32(i["n_def"])).ToArray();
        }

        /// <summary>
        /// Rebuilds the full unfiltered defect list on each call and returns the matching row, or
        /// null when the number is absent.
        /// </summary>
        internal ais7DefectRowInTable DefInfo(int nDef)
        {
            return totalDefList.FirstOrDefault(i => i.NDef == nDef);
        }

        /// <summary>
        /// Describes one work using the local I_REMONT and catalog rows. For example, nRem 5 with
        /// volume 2.5 gives "Рем. работа №5. &lt;name&gt;. Объем 2.500&lt;unit&gt;", and a null
        /// volume shows "[нет данных]" with no unit. First throws when either row is missing.
        /// </summary>
        internal string RemInfo(int nRem)
        {
            DataRow ir = myDataSet.Tables["I_REMONT"].Select("n_rem=" + nRem.ToString()).First();
            DataRow sr = myDataSet.Tables["S_REMONT"].Select("c_rem=" + ir["c_rem"]?.ToString()).First();
            return string.Format("Рем. работа №{3}. {0}. Объем {1:f3}{2}", sr["N_REM"], ir["vol"] == DBNull.Value ? "[нет данных]" : ir["vol"], ir["vol"] == DBNull.Value ? "" : sr["sn_unit_dime"], nRem);
        }

        public override string FocusedDataSet
        {
            get { return Object.NodeTable.Name; }
        }

        /// <summary>
        /// Deletes the focused work after confirmation. Links go first, then the work itself. If
        /// either statement returns -1 the method stops and the local tables stay as they were;
        /// otherwise the same rows are removed locally.
        /// </summary>
        private void RemoveRemont()
        {
            int n = (gridRemonts.Views[0] as GridView).FocusedRowHandle;
            DataRow dr = (gridRemonts.Views[0] as GridView).GetDataRow(n);
            string message = "Будет удалена ремонтная работа №" + dr["n_rem"] + " - \"" + dr["name_rem"] + "\" и все связанные с ней данные. Вы согласны?";

            if (MessageBox.Show(message, Object.NodeTable.Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == (DialogResult.Yes))
            {
                short nRem = CurRemont;
                if (dbClient.ExecSQL(string.Format("delete from i_def_rem where c_isso={0} and n_rem={1}", CIsso, nRem)) == -1) return;
                if (dbClient.ExecSQL(string.Format("delete from i_remont where c_isso={0} and n_rem={1}", CIsso, nRem)) == -1) return;

                foreach (DataRow item in myDataSet.Tables["I_DEF_REM"].Select("n_rem=" + nRem.ToString()))
                    myDataSet.Tables["I_DEF_REM"].Rows.Remove(item);
                myDataSet.Tables["I_REMONT"].Rows.Remove(myDataSet.Tables["I_REMONT"].Select("n_rem=" + nRem.ToString())[0]);

                UpdateAddDeleteButtons();
                gridDefects.Refresh();
            }
        }

        /// <summary>
        /// Selected works as DataRows. With no selection this falls back to the focused row, or an
        /// empty list when no row is focused. Rows that resolve to null are dropped.
        /// </summary>
        private List<DataRow> SelectedRemonts
        {
            get
            {
                GridView view = gridRemonts.Views[0] as GridView;
                return view.SelectedRowsCount == 0 ?
                  (view.FocusedRowHandle >= 0 ? new DataRow[] { (view.GetRow(view.FocusedRowHandle) as DataRowView).Row }.ToList() : new List<DataRow>()) :
                   view.GetSelectedRows().ToList().Select(
                   item => (view.GetRow(item) != null ? (view.GetRow(item) as DataRowView).Row : null)).Where(i => i != null).ToList();
            }
        }
        /// <summary>
        /// Numbers of the selected works. DefListToFix and DefListToUnFix join them into SQL IN
        /// lists.
        /// </summary>
        public List<int> SelectedRemontsInt
        {
            get
            {
                return SelectedRemonts.ConvertAll<int>(i => Convert.ToInt32(i["N_REM"])).ToList();
            }
        }

        /// <summary>
        /// Delete is allowed only for a focused, uncompleted work while the links dialog is off.
        /// New requires a focused open defect. Execute requires no unsaved edits, a selection that
        /// is all open or all completed, and no visible links dialog. For example, two open works
        /// plus one completed disables it and shows "Операция недоступна", while only completed
        /// works show "Отменить" with the unexecute glyph.
        /// </summary>
        private void UpdateAddDeleteButtons()
        {
            int n = (gridRemonts.Views[0] as GridView).FocusedRowHandle;
            if (n >= 0 && n < (gridRemonts.DataSource as BindingSource).List.Count)
            {
                DataRow row = (gridRemonts.Views[0] as GridView).GetDataRow(n);
                bDeleteRow.Enabled = row.IsNull("DATEF");
            }
            else
                bDeleteRow.Enabled = false;
            bNewRow.Enabled = (CurDefRow != null) && !CurDefRow.HasDateF;
            bNewRow.Enabled &= !bLinks.Checked;
            bDeleteRow.Enabled &= (!bLinks.Checked && myDataSet.Tables["I_REMONT"].Rows.Count > 0);

            List<DataRow> drs = SelectedRemonts;

            int nAvailableCurrent = drs.Count(item => item["datef"] == DBNull.Value || (DateTime)item["datef"] == DateTime.MinValue);
            int nAvailableExec = drs.Count(item => item["datef"] != DBNull.Value && (DateTime)item["datef"] > DateTime.MinValue);

            bExec.Enabled = !bSaveChanges.Enabled && drs.Count > 0 && (nAvailableCurrent == 0 || nAvailableExec == 0) && (iDefRemForm == null || !iDefRemForm.Visible);
            bExec.LargeGlyph = nAvailableCurrent == 0 ? Properties.Resources.remont_unexec : Properties.Resources.remont_exec;
            bExec.Caption = bExec.Enabled ? (nAvailableCurrent == 0 ? "Отменить" : "Выполнить") : "Операция недоступна";

            UpdateTitle();
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }

        /// <summary>
        /// Works query with the catalog name as name_rem and the unit name. {0} takes CIsso.
        /// UpdateDataFromDB loads it and DoSaveAll compares against it, so the column order (n_rem
        /// second) is relied on by CurRemont and ApplyFilter4DefRemForm.
        /// </summary>
        internal static string getDataSql
        {
            get
            {
                return @"select c_isso, i_remont.n_rem, i_remont.c_rem, s_rem.n_rem as name_rem, vol, sn_unit_dime, date, datef from i_remont 
                    left outer join s_rem on i_remont.c_rem=s_rem.c_rem 
                    left outer join s_unit_dimension on s_unit_dimension.c_unit_dimen=s_rem.ind_unit where c_isso={0} order by i_remont.n_rem";
            }
        }

        /// <summary>
        /// Next work number: the largest positive N_REM plus one, or 1 for an empty table. For
        /// example, works 1, 2 and 5 give 6.
        /// </summary>
        private short newNRem
        {
            get
            {
                return myDataSet.Tables["I_REMONT"].Rows.Count == 0 ? (short)1 : (short)((((short)myDataSet.Tables["I_REMONT"].Select("N_REM>0", "N_REM desc")[0]["N_REM"])) + 1);
            }
        }

        /// <summary>
        /// Creates one work from catalog id newRemId and links it to the focused defect. Both
        /// inserts run before the local rows are added, so the grid shows the work only after the
        /// database accepted both. Returns the new number, or -1 on failure or exception.
        /// </summary>
        private short AddNewRemont(int newRemId)
        {
            short curDef = CurDefect;
            DataRow dr = myDataSet.Tables["I_REMONT"].NewRow();
            dr["C_ISSO"] = CIsso;
            dr["N_REM"] = newNRem;
            DataRow rem = myDataSet.Tables["S_REMONT"].Select("c_rem=" + newRemId.ToString())[0];
            dr["C_REM"] = newRemId;
            dr["NAME_REM"] = rem["N_REM"];
            dr["sn_unit_dime"] = rem["sn_unit_dime"];

            // The defect's volume is copied only when the chosen catalog work equals the defect's
            // CRemont; otherwise the volume stays null.
            if (newRemId == CurDefRow.CRemont)
                dr["VOL"] = CurDefRow.RemVolume;
            try
            {
                string volString = "null";
                if (dr["VOL"] != DBNull.Value)
                    volString = Convert.ToDouble(dr["VOL"]).ToDbString();
                // A result of -1 from ExecSQL is treated as failure here and throughout the class.
                if (dbClient.ExecSQL(
                    string.Format("insert into i_remont (c_isso, n_rem, c_rem, vol) values ({0}, {1}, {2}, {3})", CIsso, dr["N_REM"], newRemId, volString)) == -1)
                    return -1;
                DataRow rel = myDataSet.Tables["I_DEF_REM"].NewRow();
                rel["C_ISSO"] = CIsso;
                rel["N_DEF"] = curDef;
                rel["N_REM"] = dr["N_REM"];

                if (dbClient.ExecSQL(
                    string.Format("insert into i_def_rem (c_isso, n_rem, n_def) values ({0}, {1}, {2})", CIsso, dr["N_REM"], curDef)) == -1)
                    return -1;

                myDataSet.Tables["I_REMONT"].Rows.Add(dr);
                myDataSet.Tables["I_DEF_REM"].Rows.Add(rel);

                // Accepted at once so the rows count as unchanged; a later DoCancelAll and its
                // RejectChanges will not drop them.
                dr.AcceptChanges();
                rel.AcceptChanges();

                gridDefects.Refresh();
                UpdateAddDeleteButtons();
                return Convert.ToInt16(dr["N_REM"]);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при добавлении новой ремонтной работы: " + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return -1;
        }

        /// <summary>
        /// Adds works for the focused defect from the catalog picker. It refuses when a chosen work
        /// already has an open copy linked to this defect. When open copies exist without such a
        /// link, it asks whether to add new works or reuse existing ones.
        /// </summary>
        private void CreateNewRemont()
        {
            if ((gridDefects.Views[0] as GridView).FocusedRowHandle < 0)
                return;

            aisDataTableDriver drv = aisDataTableDriver.Create("S_REM");
            short nDef = CurDefect;

            // Opens the S_REM catalog in selection mode, passing the structure and the focused
            // defect's context. An empty or null result aborts.
            aisListItem<int>[] rems = aisAppCoordinator.Instance.GetModule<aisDatabaseUI>().ShowForm((aisModule)myModuleForm.IssoModule, ais7CatalogFormMode.issoSelectMode, new object[] { CIsso, CurDefRow.CRemont, CurDefRow.CDefect, CurDefRow.CGrConstr, CurDefRow.CRemont }, drv.GetType());
            if (rems == null || rems.Length == 0)
                return;
            string remIds = rems.ToList().ConvertAll<int>(i => i.Id).ToListStr();
            // Open works in the plan whose catalog code is among the chosen ones.
            int[] newRems = myDataSet.Tables["I_REMONT"].Select(String.Format("datef is null and c_rem in ({0})", remIds)).ToList().ConvertAll<int>(i => Convert.ToInt32(i["n_rem"])).ToArray();
            string rel = String.Format("n_rem in ({0}) and n_def = {1}", newRems.ToListStr(), nDef);
            // If any of those works is already linked to this defect, nothing is added.
            if (newRems.Length != 0 && myDataSet.Tables["I_DEF_REM"].Select(rel).Length != 0)
            {
                MessageBox.Show("Одна или несколько ремонтных работ, выбранных Вами, уже связана(ы) с текущим дефектом. Добавление ремонтных работ невозможно", Object.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult dlgRes = DialogResult.Yes;
            // Yes adds new works, No links the defect to existing open works, and Cancel does
            // nothing. Without duplicates dlgRes stays Yes.
            if (myDataSet.Tables["I_REMONT"].Select(String.Format("datef is null and c_rem in ({0})", remIds)).Length != 0)
            {
                string msg = string.Format(@"Одна или несколько ремонтных работ, выбранных Вами, уже существует в текущем плане. Добавить ее(их) еще раз? {0}  да - добавить еще одну работу {0}  нет - связать этот дефект с одной из существующих работ {0}  отмена - ничего не делать", Environment.NewLine);
                dlgRes = MessageBox.Show(msg, Object.NodeTable.Caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            }

            switch (dlgRes)
            {
                case DialogResult.Cancel:
                    break;
                case DialogResult.Yes:
                    foreach (aisListItem<int> item in rems)
                        AddNewRemont(item.Id);
                    break;
                case DialogResult.No:
                    // In the No branch each chosen code is handled separately. With one open copy
                    // it is linked directly without showing the dialog; with several the user
                    // picks one; with none a new work is created.
                    foreach (aisListItem<int> item in rems)
                    {
                        if (myDataSet.Tables["I_REMONT"].Select(String.Format("datef is null and c_rem = {0}", item.Id)).Length != 0)
                        {
                            ais7FormSelectFromList frmSelect = new ais7FormSelectFromList("Выбор ремотной работы", false);
                            foreach (DataRow rem in myDataSet.Tables["I_REMONT"].Select(String.Format("datef is null and c_rem = {0}", item.Id)))
                                frmSelect.Add(Convert.ToInt16(rem["N_REM"]),
                                    string.Format("Ремонтная работа №{0}, объем {1}{2}", Convert.ToInt16(rem["N_REM"]),
                                    rem["VOL"] == DBNull.Value ? "[нет данных]" : Convert.ToDouble(rem["VOL"]).ToString("F3"),
                                    myDataSet.Tables["S_REMONT"].Select("C_REM=" + rem["C_REM"]?.ToString())[0]["SN_UNIT_DIME"]));

                            if (frmSelect.Count == 1 || frmSelect.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                            {
                                DataRow relNew = myDataSet.Tables["I_DEF_REM"].NewRow();
                                relNew["C_ISSO"] = CIsso;
                                relNew["N_DEF"] = nDef;
                                relNew["N_REM"] = frmSelect.SelectedItem.Id;
                                dbClient.ExecSQL(string.Format("insert into i_def_rem (c_isso, n_rem, n_def) values ({0}, {1}, {2})", CIsso, frmSelect.SelectedItem.Id, nDef));
                                myDataSet.Tables["I_DEF_REM"].Rows.Add(relNew);
                                relNew.AcceptChanges();
                            }
                        }
                        else
                            AddNewRemont(item.Id);
                    }
                    break;
            }
        }

        /// <summary>
        /// Closes the links dialog too, but only if the base close succeeded.
        /// </summary>
        public override bool Close()
        {
            bool res = base.Close();
            if (res)
            {
                if (iDefRemForm != null && iDefRemForm.Visible)
                    iDefRemForm.Close();
            }
            return res;
        }

        /// <summary>
        /// Gathers the numbers of every visible defect and work and passes them to the links
        /// dialog. rv.Row[1] is n_rem per the getDataSql column order.
        /// </summary>
        public void ApplyFilter4DefRemForm()
        {
            List<int> defsNums = new List<int>();
            List<int> remsNums = new List<int>();

            foreach (ais7DefectRowInTable item in (gridDefects.DataSource as List<ais7DefectRowInTable>))
                defsNums.Add((int)item.NDef);
            foreach (DataRowView rv in (gridRemonts.DataSource as BindingSource).List)
                remsNums.Add(Convert.ToInt32(rv.Row[1]));

            UpdateTitle();

            if (iDefRemForm != null)
                iDefRemForm.ApplyFilter(defsNums, remsNums);
        }


        /// <summary>
        /// Without a chosen filter only open works are shown. In DefectSource mode the works linked
        /// to the focused defect are added as an IN list seeded with -1 so it is never empty. For
        /// example, defect 7 linked to works 2 and 5 gives "datef is null and n_rem in (-1,2,5)".
        /// </summary>
        public void UpdateRemontFilter()
        {
            string s = "datef is null";
            if (remontFilter.State == ais7RibbonListFilter.FilterState.SetValues)
                switch (remontFilter.SelectedInt32List()[0])
                {
                    case 0:
                        s = "";
                        break;
                    case 1:
                        s = "DATEF IS NULL AND date is not null";
                        break;
                    case 2:
                        s = "DATEF IS NULL AND date is null";
                        break;
                    case 3:
                        s = "DATEF IS not NULL";
                        break;
                }

            if (linkedFilterState == ais7RemontLinkedFilterState.DefectSource)
            {
                string list = "-1,";
                foreach (DataRow item in myDataSet.Tables["I_DEF_REM"].Select("n_def=" + CurDefect.ToString()))
                    list += item["n_rem"].ToString() + ",";
                if (s != "")
                    s += " and n_rem in (" + list.Substring(0, list.Length - 1) + ")";
                else
                    s = "n_rem in (" + list.Substring(0, list.Length - 1) + ")";
            }

            (gridRemonts.DataSource as BindingSource).Filter = s;
            // Keeps the filter counters and buttons in step with the new row set.
            RefreshInfo();
        }

        /// <summary>
        /// Filters show the table total against the visible count, and the button states are
        /// refreshed.
        /// </summary>
        private void RefreshInfo()
        {
            defectFilter.AllItemsCount = myDataSet.Tables["I_DEFECT"].Rows.Count;
            defectFilter.ItemsCount = (gridDefects.DataSource as List<ais7DefectRowInTable>).Count;
            remontFilter.AllItemsCount = myDataSet.Tables["I_REMONT"].Rows.Count;
            remontFilter.ItemsCount = (gridRemonts.DataSource as BindingSource).List.Count;
            UpdateAddDeleteButtons();
        }

        /// <summary>
        /// Rebuilds the construction filter from the defects with n_def above 0, mapping each
        /// defect group to its construction node. Constructions checked before the rebuild stay
        /// checked.
        /// </summary>
        protected void reloadFilterList()
        {
            List<int> checkedConstrIds = defectFilter.SelectedInt32List().ToList<int>();
            defectFilter.Clear();

            foreach (DataRow item in myDataSet.Tables["I_DEFECT"].Select("n_def>0", "c_gr_constr"))
            {
                int cGrConstr = Convert.ToInt32(item["C_GR_CONSTR"]);
                var tn = IssoDefTree.LocateNode(cGrConstr);
                tn = tn.GetConstrNode();
                ais7ListItem constr = new ais7ListItem(tn.CGrConstr, tn.NGrConstr);
                defectFilter.AddFilterItem(constr, checkedConstrIds.IndexOf(constr.Id) != -1);
            }
        }

        /// <summary>
        /// Number of the focused defect, or -1 when none is focused.
        /// </summary>
        protected short CurDefect
        {
            get
            {
                return CurDefRow != null ? CurDefRow.NDef : (short)-1;
            }
        }

        /// <summary>
        /// Number of the focused work, column 1 (n_rem), or -1 when the focus is outside the
        /// filtered list.
        /// </summary>
        protected short CurRemont
        {
            get
            {
                int n = (gridRemonts.Views[0] as GridView).FocusedRowHandle;
                if (n >= 0 && n < (gridRemonts.DataSource as BindingSource).List.Count)
                {
                    DataRow dr = (gridRemonts.Views[0] as GridView).GetDataRow(n) as DataRow;
                    return Convert.ToInt16(dr[1]);
                }
                else return -1;
            }
        }

        /// <summary>
        /// Fetches the stored works and compares vol, date and datef by their string forms for each
        /// work with exactly one local match. Changed fields become a SET clause, for example
        /// "update i_remont set vol=&lt;value&gt;,date=null where …". A MinValue date is written as
        /// null. A failed update calls DoCancelAll and returns false.
        /// </summary>
        public override bool DoSaveAll()
        {
            DataTable remRef = dbClient.ExecSQLReader(string.Format(getDataSql, CIsso));

            List<string> list = new List<string>();
            foreach (DataRow item in remRef.Rows)
            {
                DataRow[] newRem = myDataSet.Tables["I_REMONT"].Select("N_REM=" + item["N_REM"].ToString());
                if (newRem.Length == 1)
                {
                    string query = "";
                    if (newRem[0]["vol"].ToString() != item["vol"].ToString())
                        if (newRem[0]["vol"] != null && newRem[0]["vol"] != DBNull.Value)
                            query += "vol=" + Convert.ToDouble(newRem[0]["vol"]).ToDbString() + ",";
                        else
                            query += "vol=null,";

                    if (newRem[0]["date"].ToString() != item["date"].ToString())
                        if (newRem[0]["date"] != null && newRem[0]["date"] != DBNull.Value && Convert.ToDateTime(newRem[0]["date"]) != DateTime.MinValue)
                            query += "date=" + Convert.ToDateTime(newRem[0]["date"]).Date.DateToDbString() + ",";
                        else
                            query += "date=null,";

                    if (newRem[0]["datef"].ToString() != item["datef"].ToString())
                    {
                        if (newRem[0]["datef"] != null && newRem[0]["datef"] != DBNull.Value && Convert.ToDateTime(newRem[0]["datef"]) != DateTime.MinValue)
                            query += "datef=" + Convert.ToDateTime(newRem[0]["datef"]).Date.DateToDbString() + ",";
                        else
                            query += "datef=null,";
                    }

                    if (query != "")
                    {
                        list.Add(String.Format("update i_remont set {0} where c_isso={1} and n_rem={2} ", query.Substring(0, query.Length - 1), CIsso, newRem[0]["N_REM"]));
                    }
                }
            }

            if (list.Count > 0)
            {
                foreach (string item in list)
                    if (dbClient.ExecSQL(item) == -1)
                    {
                        DoCancelAll();
                        return false;
                    }
            }
            // After all updates succeed, local edits are accepted and save and undo are disabled,
            // which re-enables bExec.
            myDataSet.Tables["I_REMONT"].AcceptChanges();
            bSaveChanges.Enabled = false;
            bUndoChanges.Enabled = false;

            // Defects are reloaded because their state can depend on the saved works, then the
            // list is rebuilt with no focus kept.
            myDataSet.Tables.Remove("I_DEFECT");
            myDataSet.Tables.Add(LoadData("I_DEFECT", CIsso));
            UpdateDefectsInForm(-1);

            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
            myModuleForm.RefreshWarnings();
            UpdateAddDeleteButtons();
            return true;
        }

        /// <summary>
        /// Moving column focus away and back closes an open cell editor before RejectChanges
        /// restores the loaded values of vol and date.
        /// </summary>
        protected override void DoCancelAll()
        {
            GridColumn gc = (gridRemonts.Views[0] as GridView).FocusedColumn;
            (gridRemonts.Views[0] as GridView).FocusedColumn = null;
            (gridRemonts.Views[0] as GridView).FocusedColumn = gc;

            myDataSet.Tables["I_REMONT"].RejectChanges();

            bSaveChanges.Enabled = false;
            bUndoChanges.Enabled = false;
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
            gridRemonts.Refresh();
            UpdateAddDeleteButtons();
        }

        /// <summary>
        /// Replaces I_REMONT and I_DEF_REM with fresh copies and rebinds the works grid to a new
        /// BindingSource, which drops any earlier Filter.
        /// </summary>
        private void UpdateDataFromDB()
        {
            if (myDataSet.Tables["I_REMONT"] != null)
                myDataSet.Tables.Remove("I_REMONT");
            if (myDataSet.Tables["I_DEF_REM"] != null)
                myDataSet.Tables.Remove("I_DEF_REM");

            DataTable remRef = dbClient.ExecSQLReader(string.Format(getDataSql, CIsso));
            remRef.TableName = "I_REMONT";
            myDataSet.Tables.Add(remRef);
            myDataSet.Tables.Add(LoadData("I_DEF_REM", CIsso));

            gridRemonts.DataSource = new BindingSource(myDataSet, "I_REMONT");

            UpdateTitle();
        }

        /// <summary>
        /// Fetches the focused defect's photo if needed, then shows it only when exactly one local
        /// row exists for that defect; otherwise the viewer is cleared.
        /// </summary>
        protected void updateFotoInForm()
        {
            doLoadFotoDefects();

            DataRow[] foto = myDataSet.Tables["I_FOTO_DEF"].Select(string.Format("n_def={0} ", CurDefRow != null ? CurDefRow.NDef : (short)-1));
            if (foto.Length == 1)
                defectFotoControl.ImageData = (byte[])foto[0]["foto"];
            else
                defectFotoControl.ImageData = null;
            fotoManageButtonsEnabled(bFotoDef.Checked);
        }

        /// <summary>
        /// Zoom buttons work only when the viewer is on and holds an image.
        /// </summary>
        protected void fotoManageButtonsEnabled(bool enabled)
        {
            bZoom100.Enabled = enabled && defectFotoControl.IsLoaded;
            bZoomFit.Enabled = enabled && defectFotoControl.IsLoaded;
            bZoomIn.Enabled = enabled && defectFotoControl.IsLoaded;
            bZoomOut.Enabled = enabled && defectFotoControl.IsLoaded;

            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }

        /// <summary>
        /// Queries the photos taken on the latest modification date of the focused defect. A row is
        /// added only when no local row exists for that defect, so the first one fetched stays
        /// cached and later calls do not refresh it.
        /// </summary>
        protected void doLoadFotoDefects()
        {
            int i = (gridDefects.Views[0] as GridView).FocusedRowHandle;
            if (i < 0)
                return;
            int n_def = (gridDefects.DataSource as List<ais7DefectRowInTable>)[i].NDef;
            DataTable defs = dbClient.ExecSQLReader(string.Format("select * from i_foto_def where c_isso={0} and n_def={1} and date = (select max(date) from i_def_mod where c_isso={0} and n_def={1})", CIsso, n_def));
            foreach (DataRow item in defs.Rows)
                if (myDataSet.Tables["I_FOTO_DEF"].Select(string.Format("n_def={0}", n_def)).Length == 0)
                {
                    DataRow newItem = myDataSet.Tables["I_FOTO_DEF"].Rows.Add(item.ItemArray);
                    newItem.AcceptChanges();
                }
        }

        #region FOTO_REF_INFO

        /// <summary>
        /// Per defect modification, counts the photos taken on that modification's date. cnt is
        /// made writable so the stored counts can be changed in memory.
        /// </summary>
        protected void refreshFotoInfo()
        {
            if (myDataSet.Tables["IFotoDefInfo"] != null)
                myDataSet.Tables.Remove("IFotoDefInfo");
            DataTable remRef = dbClient.ExecSQLReader(string.Format("select i_def_mod.n_def, i_def_mod.date, count(i_foto_def.n_def) as cnt " +
                " from i_def_mod left outer join i_foto_def on " +
                "(i_def_mod.c_isso=i_foto_def.c_isso and i_def_mod.n_def=i_foto_def.n_def and " +
                "i_def_mod.date=i_foto_def.date) " +
                " where i_def_mod.c_isso={0} " +
                " group by i_def_mod.n_def, i_def_mod.date", CIsso));
            remRef.TableName = "IFotoDefInfo";
            remRef.Columns["cnt"].ReadOnly = false;
            myDataSet.Tables.Add(remRef);
        }
        #endregion

        /// <summary>
        /// Defects currently bound to the grid, which is the filtered list.
        /// </summary>
        internal IEnumerable<ais7DefectRowInTable> DefList
        {
            get
            {
                return (IEnumerable<ais7DefectRowInTable>)gridDefects.DataSource;
            }
        }

        /// <summary>
        /// Rebuilds the defect list. Open defects only, or every defect when the filter has all
        /// items selected, narrowed to the focused work's links in RemontSource mode and to checked
        /// constructions unless bAllDefects is on. nDef, unless -1, is refocused when it survives.
        /// </summary>
        private void UpdateDefectsInForm(short nDef)
        {
            List<int> checkedConstrIds = defectFilter.SelectedInt32List().ToList<int>();
            List<ais7DefectRowInTable> newList = new List<ais7DefectRowInTable>();

            string remFilter = "datef is null";

            if (defectFilter.AllItemsSelected)
                remFilter = "n_def>0";

            if (linkedFilterState == ais7RemontLinkedFilterState.RemontSource)
            {
                string list = "-1,";
                foreach (DataRow item in myDataSet.Tables["I_DEF_REM"].Select("n_rem=" + CurRemont.ToString()))
                    list += item["n_def"].ToString() + ",";
                remFilter += " and n_def in (" + list.Substring(0, list.Length - 1) + ")";
            }

            int ind = -1;
            int i = 0;
            foreach (DataRow dr in myDataSet.Tables["I_DEFECT"].Select(remFilter))
            {
                ais7DefectRowInTable row = ais7DefectRowInTable.Create(dr, myDataSet.Tables["S_DEFECT"], myDataSet.Tables["S_REMONT"],
                    myDataSet.Tables["IFotoDefInfo"], myDataSet.Tables["I_DEF_MOD"]);
                if (!bAllDefects.Checked && checkedConstrIds.Count > 0)
                {
                    var tn = IssoDefTree.LocateNode(row.CGrConstr);
                    tn = tn.GetConstrNode();
                    bool isIn = false;
                    foreach (int item in checkedConstrIds)
                        isIn |= item == tn.CGrConstr;
                    if (isIn)
                        newList.Add(row);
                }
                else
                    newList.Add(row);

                // i holds the list size before this row, so an added row sits at index i. For
                // example, if A is dropped, B is added at 0 and C, the target, is added, then C's
                // index is 1.
                if (nDef != -1 && nDef == row.NDef && newList.Count > i)
                    ind = i;
                i = newList.Count;
            }
            gridDefects.DataSource = newList;
            if (ind != -1)
                (gridDefects.Views[0] as GridView).FocusedRowHandle = ind;
            RefreshInfo();
        }

        /// <summary>
        /// Unfiltered defect rows, rebuilt from I_DEFECT on every access.
        /// </summary>
        private ais7DefectRowInTable[] totalDefList
        {
            get
            {
                return myDataSet.Tables["I_DEFECT"].Select().ToList().ConvertAll(row => ais7DefectRowInTable.Create(row, myDataSet.Tables["S_DEFECT"], myDataSet.Tables["S_REMONT"],
                       myDataSet.Tables["IFotoDefInfo"], myDataSet.Tables["I_DEF_MOD"])).ToArray();
            }
        }

        /// <summary>
        /// Fills the groups: save, undo, new and delete only for full control with editing allowed;
        /// links, execute and forecast in group 0; filters in group 1; photo controls in group 2.
        /// Each call attaches another bExec click handler.
        /// </summary>
        public override void AlignButtons()
        {
            myGroup.ItemLinks.Clear();
            myGroups[1].ItemLinks.Clear();

            if ((Object.NodeTable as aisDbTable).Access == aisAccess.fullControl && AllowEdit)
                myGroup.ItemLinks.AddRange(new BarItem[] { bSaveChanges, bUndoChanges, bNewRow, bDeleteRow });

            myGroups[0].ItemLinks.Add(bLinks, true);
            myGroups[0].ItemLinks.Add(bExec);
            myGroups[0].ItemLinks.Add(bForecast);

            bExec.ItemClick += (sender, e) => DoExec();

            myGroups[1].ItemLinks.Add(defectFilter);

            myGroups[1].ItemLinks.Add(remontFilter);

            myGroups[1].ItemLinks.AddRange(new BarItem[] { bFilterLink });

            myGroups[2].ItemLinks.Add(bFotoDef);
            myGroups[2].ItemLinks.Add(bZoomFit);
            myGroups[2].ItemLinks.Add(bZoomIn);
            myGroups[2].ItemLinks.Add(bZoomOut);
            myGroups[2].ItemLinks.Add(bZoom100);
        }

        /// <summary>
        /// Executes the selected works when any of them is open, otherwise cancels execution.
        /// UpdateAddDeleteButtons allows only selections that are all open or all done. Only local
        /// rows are changed here after the dialog returns OK, then defects are reloaded and every
        /// calculation rerun.
        /// </summary>
        private void DoExec()
        {
            List<DataRow> drs = SelectedRemonts;

            int[] remIdsSelected = drs.ConvertAll<int>(item => Convert.ToInt32(item["n_rem"])).ToArray();

            bool nAvailableCurrent = drs.Count(item => item["datef"] == DBNull.Value || (DateTime)item["datef"] == DateTime.MinValue) != 0;

            // Asks for confirmation when executing would eliminate no defect, and answering No
            // stops here.
            if (nAvailableCurrent)
                if ((DefListToFix == null || DefListToFix.Length == 0) && MessageBox.Show("При выполнении выбраных Вами ремонтных работ не будет устранено ни одного дефекта. Продолжить?", Object.NodeTable.Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;

            // Latest modification date among the defects to be fixed, passed to the dialog.
            // DefaultIfEmpty(-1) keeps the IN list valid; when cancelling, MinValue is passed.
            DateTime minDateModDef = nAvailableCurrent ? dbClient.ExecSQLScalar<DateTime>(string.Format("select max(date) from i_def_mod where c_isso = {0} and n_def in ({1})", CIsso, DefListToFix.DefaultIfEmpty(-1).ToListStr())) : DateTime.MinValue;


            ais7FormRemontExec frm = new ais7FormRemontExec(remIdsSelected, this, nAvailableCurrent, minDateModDef);

            if (frm.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
            {
                // Open works get the dialog's date and completed works lose theirs. AcceptChanges
                // keeps these values out of DoSaveAll's comparison and out of DoCancelAll's
                // rejection.
                foreach (DataRow item in drs)
                    item["datef"] = nAvailableCurrent ? frm.ExecDate : DBNull.Value;

                myDataSet.Tables["I_REMONT"].AcceptChanges();

                myDataSet.Tables.Remove("I_DEFECT");
                myDataSet.Tables.Add(LoadData("I_DEFECT", CIsso));
                UpdateDefectsInForm(-1);
                foreach (ais7IssoCalculate ics in clcObjects)
                    ics.Execute(true);

                issoClcSummaryControl.Invalidate();
                // Closes an open cell editor so it does not keep showing a value from before the
                // change.
                if ((gridRemonts.Views[0] as GridView).State == GridState.Editing)
                {
                    (gridRemonts.Views[0] as GridView).CloseEditor();
                    (gridRemonts.Views[0] as GridView).Invalidate();
                }

                aisUICoordinator.Instance.ApplicationRibbon.Refresh();
                myModuleForm.RefreshWarnings();
                UpdateAddDeleteButtons();
            }
        }
    }

}
