/*
 * Gives each user a set of named work lists of structures, shown as tabs that share one grid, with
 * every list change written straight to the database through the shared database module. Start
 * reads the user's lists for the current database, builds the ribbon and context-menu commands,
 * and wires tab, drag-and-drop and close events. Switching tabs stores the outgoing list's
 * selection and focus, then moves the grid onto the new page and reloads it. All additions funnel
 * through the public AddIssoList, which picks a target list, checks codes and asks for
 * confirmation, and then through the private addIssoList, which runs the SQL batches and reloads
 * the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AisClientModuleIssoView.SubModules;
using AisClientModules;
using AisConfig;
using AisDatabaseCore;
using AisDatabaseUI;
using AisIssoCore;
using AisLog;
using AisModuleCore;
using AisModuleCoreUI;
using AisSysUtils;
using Ais7Admin.ClientModules;
using Ais7ClientModuleFoto;
using Ais7IssoInfoView;
using Ais7IssoList;
using Ais7IssoManagement.Requests;
using Ais7UI.ClientInterface;
using Ais7UI.Forms;
using Ais7Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using IAis7Connect;
using Ais7UserConfig;
using Ais7ClientModuleIssoList.Properties;
using DevExpress.XtraGrid.Columns;

namespace Ais7ClientModuleIssoList
{
    /// <summary>
    /// Module window for work lists: one tab per ais7Table, one grid moved between tabs, and ribbon
    /// commands that act on the list in the selected tab.
    /// </summary>
    public class ais7ClientModuleTable : ais7ClientModuleIssoListBase
    {
        public Ais7UI.ClientInterface.ais7SpellChecker spellChecker = new ais7SpellChecker();
        /// <summary>
        /// Lists of the current user, in the order read in Start; Start adds one tab page per entry
        /// in this order and stores the entry in the page's Tag. CreateNew and BRemove_ItemClick
        /// keep this list and the tab pages in step.
        /// </summary>
        List<ais7Table> tables = new List<ais7Table>();
        XtraTabControl tabControl = new XtraTabControl();
        /// <summary>
        /// Paste stays disabled until CopySelection or CutSelection fills IssoListClipboard.
        /// </summary>
        DevExpress.XtraBars.BarButtonItem bPaste = ais7ClientInterfaceControls.CreateButton("Вставить сооружения", "Вставить сооружения из буфера обмена в текущий список", Resources.paste_16);
        public DevExpress.XtraBars.BarButtonItem bIntegration;
        /// <summary>
        /// Enabled only while the user has more than one list, so there is always another list to
        /// compare with.
        /// </summary>
        DevExpress.XtraBars.BarButtonItem bDiff = ais7ClientInterfaceControls.CreateButton("Сравнить списки", "Сравнить 2 рабочих списка между собой", null, Resources.edit_diff);
        /// <summary>
        /// List that was current when a drag started from the grid, or just before the last tab
        /// switch. It is set there and in TabControl_SelectedPageChanging, and the grid's drop
        /// handler uses it as the source of a move.
        /// </summary>
        ais7Table prevTable = null;

        /// <summary>
        /// Shown in place of the tabs and grid when the user has no lists; chageViewMode toggles it
        /// against tabControl.
        /// </summary>
        Label pnNoTablesAvailable = new Label()
        {
            Dock = DockStyle.Fill,
            Text = "Для вашей учетной записи не создано ни одного рабочего списка.\nВоспользуйтесь кнопкой \"Новый список\" для создания рабочего списка",
            TextAlign = System.Drawing.ContentAlignment.MiddleCenter
        };

        /// <summary>
        /// Runs the base count update, then blanks the count caption while the no-lists message is
        /// shown, because there is no grid to count from.
        /// </summary>
        protected override void UpdateLabelCount()
        {
            base.UpdateLabelCount();

            if (pnNoTablesAvailable.Visible)
                issoListInfo.Caption = "";
        }

        DevExpress.XtraBars.BarButtonItem bNew;
        DevExpress.XtraBars.BarButtonItem bRename;
        DevExpress.XtraBars.BarButtonItem bRemove;
        DevExpress.XtraBars.BarButtonItem bSave;
        DevExpress.XtraBars.BarButtonItem bClear;

        DevExpress.XtraBars.BarButtonItem bCopy;
        DevExpress.XtraBars.BarButtonItem bOpen3;
        DevExpress.XtraBars.BarButtonItem bCut;
        DevExpress.XtraBars.BarButtonItem bDelete;

        DevExpress.XtraBars.BarButtonItem bJoinRows;
        /// <summary>
        /// Structure codes last copied or cut. The field is static, so every open instance of this
        /// module pastes from the same buffer.
        /// </summary>
        public static int[] IssoListClipboard = null;

        /// <summary>
        /// Ribbon button created in Init; makeButtonMenu fills its drop-down with one entry per
        /// start option.
        /// </summary>
        DevExpress.XtraBars.BarButtonItem mainButton;

        /// <summary>
        /// Returns First, so this module is asked to start before modules with a later start order.
        /// </summary>
        public override aisStartOrder StartOrder()
        {
            return aisStartOrder.First;
        }

        public override ais7QgFieldDescription.GridType ModuleGridType
        {
            get { return ais7QgFieldDescription.GridType.Table; }
        }

        /// <summary>
        /// Sets up the module after base start. Work lists are read first, because the ribbon setup
        /// enables comparison only when there are at least two. The tab pages are built next, then
        /// the tab event handlers are attached, and the first page is loaded by hand.
        /// </summary>
        public override bool Start(aisModuleParams mParams)
        {
            base.Start(mParams);

            IaisDatabase d = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Reads the lists owned by the current user in the current database, sorted by the
            // third selected column, N, which is the list's ordinal.
            DataTable q = d.ExecSQLReader(string.Format("Select C_TABLE, N_TABLE, N from S_TABLE where USER_ID = '{0}' and C_DATABASE = {1} order by 3", aisAppCoordinator.Instance.UserSid, aisAppCoordinator.Instance.DatabaseId));

            foreach (DataRow c in q.Rows)
            {
                // Each row becomes an ais7Table that shares this module's query generator and list
                // type; its data is not loaded here, only on first display of its tab.
                tables.Add(new ais7Table(queryGenerator, issoListType)
                {
                    ListName = c["N_TABLE"].ToString(),
                    ListID = Convert.ToInt16(c["C_TABLE"]),
                    N = Convert.ToInt32(c["N"])
                });
            }

            RibbonPageGroup rpgTable = new RibbonPageGroup();
            rpgTable.Text = "Управление рабочими списками";
            rpgTable.ShowCaptionButton = false;
            ModulePage.Groups.Add(rpgTable);

            bNew = ais7ClientInterfaceControls.CreateButton("Новый список", "Создать новый рабочий список", null, Resources.wl_add);
            bRename = ais7ClientInterfaceControls.CreateButton("Переименовать текущий список", "Переименовать текущий рабочий список", Resources.wl_edit_16);
            bRemove = ais7ClientInterfaceControls.CreateButton("Удалить текущий список", "Удалить текущий рабочий список", Resources.wl_delete_16);
            bSave = ais7ClientInterfaceControls.CreateButton("Сохранить список", "Сохранить Рабочий список в файл на диске", null, Resources.save);

            var mnuOpen = ais7ClientInterfaceControls.CreateButton("Открыть список", "Открыть Рабочий список из файла на диске", null, Resources.open);

            var bOpen2 = ais7ClientInterfaceControls.CreateButton("Открыть список", "Открыть Рабочий список из файла на диске");

            bOpen3 = ais7ClientInterfaceControls.CreateButton("Дополнить текущий список", "Дополнить существующий список из файла на диске");

            bCopy = ais7ClientInterfaceControls.CreateButton("Копировать сооружения", "Копировать выбранные сооружения в буфер обмена", null, Resources.copyTabeToClipboard_big);
            bCut = ais7ClientInterfaceControls.CreateButton("Вырезать сооружения", "Вырезать выбранные сооружения в буфер обмена", Resources.cut_16, null);

            // The Open button drops down a menu with two entries: open and replace, shown in bold
            // as the main action, and append to the current list.
            mnuOpen.DropDownControl = new PopupMenu();
            mnuOpen.ButtonStyle = BarButtonStyle.DropDown;
            (mnuOpen.DropDownControl as PopupMenu).ItemLinks.Add(bOpen2);
            bOpen2.Appearance.Font = new Font(bOpen2.Font, FontStyle.Bold);
            (mnuOpen.DropDownControl as PopupMenu).ItemLinks.Add(bOpen3);

            // The two menu entries are also registered with the application ribbon's item
            // collection, as the other drop-down items are through AddBarItem.
            aisUICoordinator.Instance.ApplicationRibbon.Items.Add(bOpen2);
            aisUICoordinator.Instance.ApplicationRibbon.Items.Add(bOpen3);

            // openTableFile(true) replaces the current list's contents with the file;
            // openTableFile(false) adds to them.
            bOpen2.ItemClick += (sender, e) => { openTableFile(true); };
            bOpen3.ItemClick += (sender, e) => { openTableFile(false); };

            bDelete = ais7ClientInterfaceControls.CreateButton("Удалить из списка", "Удалить выделенные сооружения из Рабочего списка", null, Resources.remove);
            bClear = ais7ClientInterfaceControls.CreateButton("Очистить", "Очистить Рабочий список", null, Resources.clearList);

            rpgTable.ItemLinks.Add(bSave);
            rpgTable.ItemLinks.Add(mnuOpen);

            rpgTable.ItemLinks.Add(bDelete);
            rpgTable.ItemLinks.Add(bClear);
            rpgTable.ItemLinks.Add(bNew, true);

            bNew.ButtonStyle = BarButtonStyle.DropDown;
            bNew.DropDownControl = new PopupMenu();

            (bNew.DropDownControl as PopupMenu).ItemLinks.Add(bRename);
            (bNew.DropDownControl as PopupMenu).ItemLinks.Add(bRemove);
            AddBarItem(bRename);
            AddBarItem(bRemove);

            rpgTable.ItemLinks.Add(bCopy);
            bCopy.ButtonStyle = BarButtonStyle.DropDown;
            bCopy.DropDownControl = new PopupMenu();
            (bCopy.DropDownControl as PopupMenu).ItemLinks.Add(bCut);
            (bCopy.DropDownControl as PopupMenu).ItemLinks.Add(bPaste);
            AddBarItem(bCut);
            AddBarItem(bPaste);

            rpgTable.ItemLinks.Add(bDiff);
            // Comparison needs a second list; BRemove and CreateNew recompute this after the count
            // changes.
            bDiff.Enabled = tables.Count > 1;

            bCut.ItemClick += BMove_ItemClick;
            bCopy.ItemClick += BCopy_ItemClick;
            bPaste.ItemClick += bPaste_ItemClick;
            // Nothing is on the clipboard yet, so paste starts disabled.
            bPaste.Enabled = false;

            bDiff.ItemClick += BDiff_ItemClick;

            // The extra-operations group gets buttons only for subsystems that supply one, and it
            // is added to the page at the end only if at least one button went into it.
            var rpgOper = new RibbonPageGroup("Дополнительные операции");
            rpgOper.ShowCaptionButton = false;
            var bPermLevelPhotos = Ais7ClientModuleFoto.ais7ClientModuleFoto.GetModuleButton(ais7FotoView.Permanent, false);
            var bTempLevelPhotos = Ais7ClientModuleFoto.ais7ClientModuleFoto.GetModuleButton(ais7FotoView.Temporary, false);
            // Each optional subsystem button opens its module for the structure focused in the
            // grid, FocusedIsso.
            if (bPermLevelPhotos != null)
            {
                rpgOper.ItemLinks.Add(bPermLevelPhotos);
                bPermLevelPhotos.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.ClientISSOPhotos, FocusedIsso());
            }
            if (bTempLevelPhotos != null)
            {
                rpgOper.ItemLinks.Add(bTempLevelPhotos);
                bTempLevelPhotos.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.ClientISSOTemporaryFoto, FocusedIsso());
            }
            var bTips = aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.DynamicTips, aisModuleButtonType.Main);
            if (bTips != null)
            {
                rpgOper.ItemLinks.Add(bTips);
                bTips.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.DynamicTips, FocusedIsso());
            }

            //preview
            var bPreview = aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.ClientISSOPreview) ? aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.ClientISSOPreview, aisModuleButtonType.Child) : null;
            if (bPreview != null)
            {
                rpgOper.ItemLinks.Add(bPreview);
                bPreview.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.ClientISSOPreview, FocusedIsso());
            }

            // создание дефекта
            if (aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.ClientIssoNewDefect))
            {
                var bNewDefect = aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.ClientIssoNewDefect, aisModuleButtonType.Main);
                rpgOper.ItemLinks.Add(bNewDefect);
                // Reads c_isso straight from the focused data row and opens the new-defect module
                // with that code; with no data row focused, nothing opens.
                bNewDefect.ItemClick += (_, __) =>
                {
                    var row = (grid.Views[0] as GridView).GetDataRow((grid.Views[0] as GridView).FocusedRowHandle);
                    if (row == null)
                        return;
                    var isso = (int)row["c_isso"];
                    aisAppCoordinator.Instance.GetModule(aisModuleEnum.ClientIssoNewDefect, new aisModuleParams(aisModuleParamKey.ISSOCode, isso));
                };
            }

            // first is passed as the begin-group flag, so a separator goes before whichever of the
            // following buttons is added first, and then the flag is cleared.
            bool first = true;
            var bAddToPlanRemont = aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.ClientModuleRemontPlan) ? aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.ClientModuleRemontPlan, aisModuleButtonType.Main) : null;
            // Two repair-plan commands go both into the ribbon and into the grid's context menu:
            // the Main button calls ToPlan(true), the Set button calls ToPlan(false). Each menu
            // entry takes its image from the matching Menu or Add button.
            if (bAddToPlanRemont != null)
            {
                rpgOper.ItemLinks.Add(bAddToPlanRemont, first);
                bAddToPlanRemont.ItemClick += (sender, e) => { ToPlan(true); };
                var m = gridPopup.Items.Add(bAddToPlanRemont.Caption);
                m.Click += (sender, e) => { ToPlan(true); };
                m.Image = aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.ClientModuleRemontPlan, aisModuleButtonType.Menu).Glyph;
                // Reuses the variable for the second repair-plan button, of the Set type, fetched
                // under the same loaded-module check.
                bAddToPlanRemont = aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.ClientModuleRemontPlan) ? aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.ClientModuleRemontPlan, aisModuleButtonType.Set) : null;
                rpgOper.ItemLinks.Add(bAddToPlanRemont);
                bAddToPlanRemont.ItemClick += (sender, e) => { ToPlan(false); };
                first = false;
                m = gridPopup.Items.Add(bAddToPlanRemont.Caption);
                m.Click += (sender, e) => { ToPlan(false); };
                m.Image = aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.ClientModuleRemontPlan, aisModuleButtonType.Add).Glyph;
            }
            // The map button and its context-menu twin both send the selected structures through
            // bToPc_ItemClick.
            var bAddToExpert = aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.ISSOShowOnMap) ? aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.ISSOShowOnMap, aisModuleButtonType.Child) : null;
            if (bAddToExpert != null)
            {
                rpgOper.ItemLinks.Add(bAddToExpert, first);
                first = false;
                bAddToExpert.ItemClick += bToPc_ItemClick;
                var m = gridPopup.Items.Add(bAddToExpert.Caption);
                m.Click += (sender, e) => { bToPc_ItemClick(null, null); };
                m.Image = aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.ISSOShowOnMap, aisModuleButtonType.Popup).Glyph;
            }
            var bViewFirm = aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.ClientFirmIssueList) ? aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.ClientFirmIssueList, aisModuleButtonType.Child) : null;
            if (bViewFirm != null)
            {
                rpgOper.ItemLinks.Add(bViewFirm, first);
                first = false;
            }
            // The group is added only when at least one optional subsystem contributed a button.
            if (rpgOper.ItemLinks.Count > 0)
                ModulePage.Groups.Add(rpgOper);

            bNew.ItemClick += BNew_ItemClick;
            bRename.ItemClick += BRename_ItemClick;
            bRemove.ItemClick += BRemove_ItemClick;
            bClear.ItemClick += bClear_ItemClick;
            bDelete.ItemClick += bDelete_ItemClick;

            // bSave drops down a menu with the plain save, which uses the same handler as bSave,
            // and the GPX export.
            var bsaveXml = new BarButtonItem() { Caption = bSave.Caption };
            var bsaveKml = new BarButtonItem() { Caption = "GPX (GPS eXchange Format)" };
            var bmenu = new PopupMenu();

            AddBarItem(bsaveXml);
            AddBarItem(bsaveKml);

            bmenu.BeginInit();
            bmenu.AddItem(bsaveXml);
            bmenu.AddItem(bsaveKml);
            bmenu.EndInit();

            bSave.DropDownControl = bmenu;
            bSave.ButtonStyle = BarButtonStyle.DropDown;

            bSave.ItemClick += bSave_ItemClick;
            bsaveXml.ItemClick += bSave_ItemClick;
            bsaveKml.ItemClick += Bsave2_ItemClick;

            mnuOpen.ItemClick += (sender, e) => { openTableFile(true); };

            // The tabs sit at the bottom with no header buttons and no borders, and the tab
            // control fills the module panel together with the hidden no-lists label.
            tabControl.Dock = DockStyle.Fill;
            tabControl.HeaderButtonsShowMode = TabButtonShowMode.Never;
            tabControl.HeaderLocation = TabHeaderLocation.Bottom;

            tabControl.BorderStyle = BorderStyles.NoBorder;
            tabControl.BorderStylePage = BorderStyles.NoBorder;
            mainP.Controls.Add(tabControl);
            mainP.Controls.Add(pnNoTablesAvailable);
            ModuleForm.Icon = global::Ais7ClientModuleIssoList.Properties.Resources.table1;

            
            // Column layout is read before any tab is loaded; TabControl_SelectedPageChanged
            // prepares grid columns only while the grid has none.
            LoadConfig();

            // Pages are added before the change handlers below are attached, so adding them raises
            // no handler calls.
            foreach (ais7Table tb in tables)
            {
                var p = new XtraTabPage();
                p.Text = tb.ListName;
                p.Tag = tb;

                tabControl.TabPages.Add(p);
            }

            // Changing saves the outgoing list's selection and focus; Changed moves the grid onto
            // the new page and loads it.
            tabControl.SelectedPageChanging += TabControl_SelectedPageChanging;
            tabControl.SelectedPageChanged += TabControl_SelectedPageChanged;

            // Dragging over a tab header switches to that tab, so structures can be dropped onto
            // another list.
            tabControl.DragOver += TabControl_DragOver;
            tabControl.AllowDrop = true;

            // Handlers were attached after the pages were added, so the first page is loaded by
            // calling the changed handler directly, with no previous page.
            if (tabControl.TabPages.Count > 0)
            {
                TabControl_SelectedPageChanged(tabControl, new TabPageChangedEventArgs(null, tabControl.TabPages.First()));
            }

            grid.AllowDrop = true;

            // Accepts only ais7DragDrop data. KeyState bit 4 is the Shift key: with Shift held the
            // drop is a move, otherwise a copy.
            grid.DragOver += (sender, e) =>
            {
                if (e.Data.GetDataPresent(typeof(ais7DragDrop)))
                    if ((e.KeyState & 4) == 4)
                        e.Effect = DragDropEffects.Move;
                    else
                        e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            };

            // A move first removes the dragged codes from prevTable, the list the drag started
            // from, unless they are dropped back onto it. Both move and copy then add the codes to
            // the current list without a list prompt.
            grid.DragDrop += (sender, e) =>
            {
                if (e.Effect == DragDropEffects.Move && prevTable != CurrentTable)
                    addIssoList((e.Data.GetData(typeof(ais7DragDrop)) as ais7DragDrop).IssoList, ais7TableAddIssoMode.Minus, prevTable);
                if (e.Effect == DragDropEffects.Move || e.Effect == DragDropEffects.Copy)
                    AddIssoList((e.Data.GetData(typeof(ais7DragDrop)) as ais7DragDrop).IssoList, ais7TableAddIssoMode.Add, false, true);
                ModuleForm.Activate();
            };

            // A drag starts once the left button moves more than 2 pixels, by the sum of the X and
            // Y offsets, from mouseDownPoint over a data row. Shift makes the allowed effect Move,
            // otherwise Copy. For example, a press at (10,10) and a move to (12,11) gives 3 and
            // starts the drag.
            grid.MouseMove += (sender, e) =>
            {
                var hitInfo = (grid.ViewCollection[0] as GridView).CalcHitInfo(new Point(e.X, e.Y));
                if (hitInfo.InRow && e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    if (Math.Abs(mouseDownPoint.X - e.X) + Math.Abs(mouseDownPoint.Y - e.Y) > 2)
                    {
                        prevTable = CurrentTable;
                        grid.DoDragDrop(new ais7DragDrop(GetType(), GetSelectedList(grid, aisGetIssoListType.Feasible)), (Control.ModifierKeys & Keys.Shift) > 0 ? DragDropEffects.Move : DragDropEffects.Copy);
                    }
                }
            };

            // The plan-period report entry goes into the grid context menu after a separator and
            // opens its module with no parameters.
            var bPlanReport = aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.BruStatisticPlanPeriod) ? aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.BruStatisticPlanPeriod, aisModuleButtonType.Popup) : null;
            if (bPlanReport != null)
            {
                gridPopup.Items.Add(new ToolStripSeparator());
                gridPopup.Items.Add(bPlanReport.Caption, bPlanReport.Glyph).Click += (s, e) =>
                {
                    aisAppCoordinator.Instance.GetModule(aisModuleEnum.BruStatisticPlanPeriod);
                };
            }

            var bEditType = aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.ClientModuleRequestForChangesIsso) ? aisUICoordinator.Instance.GetModuleButton(aisModuleEnum.ClientModuleRequestForChangesIsso, aisModuleButtonType.Popup) : null;
            if (bEditType != null)
            {
                // Change-request entry with two sub-items, change type and delete. Each opens the
                // request module with the matching operation and passes it the selected
                // structures, if the module comes back as ais7ClientModuleChangesRequest.
                var popup = gridPopup.Items.Add(bEditType.Caption, bEditType.Glyph) as ToolStripMenuItem;

                popup.DropDownItems.Add("Изменить тип").Click += (s, e) =>
                {
                    var module = aisAppCoordinator.Instance.GetModule(aisModuleEnum.ClientModuleRequestForChangesIsso,
                        new aisModuleParams(aisModuleParamKey.CloseOnChange, ais7TypeRequest.Operation.Change)) as ais7ClientModuleChangesRequest;

                    if (module != null)
                        module.AddIsso(IssoList(aisGetIssoListType.Feasible), ais7TypeRequest.Operation.Change);
                };

                popup.DropDownItems.Add("Удалить").Click += (s, e) =>
                {
                    var module = aisAppCoordinator.Instance.GetModule(aisModuleEnum.ClientModuleRequestForChangesIsso,
                        new aisModuleParams(aisModuleParamKey.CloseOnChange, ais7TypeRequest.Operation.Delete)) as ais7ClientModuleChangesRequest;

                    if (module != null)
                        module.AddIsso(IssoList(aisGetIssoListType.Feasible), ais7TypeRequest.Operation.Delete);
                };
            }

            // For the Лгт list type a toggle button controls row joining, starting pressed.
            // Toggling it reloads the data, and forceJoinRows reads its state.
            if (this.issoListType == IssoListType.Лгт)
            {
                bJoinRows = ais7ClientInterfaceControls.CreateButton("Объединить строки", "Объединить строки для одного ИССО в одну строку",
                    null, Resources.Join_rows);
                bJoinRows.ButtonStyle = BarButtonStyle.Check;
                bJoinRows.Down = true;

                bJoinRows.DownChanged += (_, __) => { UpdateData(); };

                rpgOper.ItemLinks.Add(bJoinRows);
            }

            // Map display uses every selected structure and warns instead when the selection is
            // empty.
            if (aisGeo.GeoButtons)
            {
                var bShowOnMap = aisGeo.GetButton();
                rpgOper.ItemLinks.Add(bShowOnMap, first);
                first = false;
                bShowOnMap.ItemClick += (sender, e) =>
                {
                    int[] issolist = IssoList(aisGetIssoListType.All);
                    if (issolist.Length > 0)
                        aisGeo.ShowOnMap(issolist);
                    else
                        MessageBox.Show("Для отображения сооружений необходимо выбрать не менее одного сооружения в списке", "Отображение ИССО на картах", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                };
            }

            // The grid column layout is written to the user configuration whenever the module
            // window closes.
            ModuleForm.FormClosing += (sender, e) =>
            {
                SaveConfig();
            };

            // Runs last, so button states and panel visibility match the loaded lists. In
            // single-list mode with no lists it also creates the default list.
            chageViewMode();

            return true;
        }

        /// <summary>
        /// Exports the selected structures as a GPX file of waypoints, one per structure that has
        /// coordinates.
        /// </summary>
        private void Bsave2_ItemClick(object sender, ItemClickEventArgs e)
        {
            int[] issolist = IssoList(aisGetIssoListType.Feasible);

            string kml = "";
            // Each waypoint is the midpoint of the structure's two coordinate points, with the
            // name taken from getwisso. Structures whose averaged latitude or longitude is null
            // are left out, so the count can be lower than the selection.
            DataRow[] rows = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select (p1_latitude+p2_latitude)/2 as lat,(p1_longitude+p2_longitude)/2 as lon, getwisso(w_isso) as wisso  from i_isso where c_isso in (" + (issolist).ToListStr() + ") and (p1_latitude+p2_latitude)/2 is not null and (p1_longitude+p2_longitude)/2 is not null").Select();


            // The dialog reports how many waypoints will be written, and answering No stops before
            // any file is built.
            if (MessageBox.Show($"Будет сформирован файл формата GPX, содержащий сооружения в количестве {rows.Length}шт. Продолжить?", "Формирование файла GPX", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No) return;


            // ToString follows the current culture, so a decimal comma is turned into a point for
            // GPX. For example, 55,75 becomes 55.75.
            foreach (DataRow row in rows)
                kml += $"<wpt lat=\"{row["lat"].ToString().Replace(",",".")}\" lon=\"{row["lon"].ToString().Replace(",", ".")}\"><name>{row["wisso"]}</name><sym>Flag, Blue</sym></wpt>";

            // Wraps the accumulated waypoint elements in the GPX 1.1 root and metadata, with the
            // current time in the "u" sortable format.
            kml = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?><gpx xmlns=\"http://www.topografix.com/GPX/1/1\" xmlns:gpxx=\"http://www.garmin.com/xmlschemas/GpxExtensions/v3\" xmlns:wptx1=\"http://www.garmin.com/xmlschemas/WaypointExtension/v1\" xmlns:gpxtpx=\"http://www.garmin.com/xmlschemas/TrackPointExtension/v1\" creator=\"GPSMAP 78s\" version=\"1.1\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd http://www.garmin.com/xmlschemas/GpxExtensions/v3 http://www8.garmin.com/xmlschemas/GpxExtensionsv3.xsd http://www.garmin.com/xmlschemas/TrackStatsExtension/v1 http://www8.garmin.com/xmlschemas/TrackStatsExtension.xsd http://www.garmin.com/xmlschemas/WaypointExtension/v1 http://www8.garmin.com/xmlschemas/WaypointExtensionv1.xsd http://www.garmin.com/xmlschemas/TrackPointExtension/v1 http://www.garmin.com/xmlschemas/TrackPointExtensionv1.xsd\"><metadata><link href=\"http://www.garmin.com\"><text>Garmin International</text></link><time>" + DateTime.Now.ToString("u") + "</time></metadata>" + kml + "</gpx>";

            var dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.Filter = "GPX (GPS eXchange Format)|*.gpx";

            // The file is written only if the user confirms a path in the save dialog.
            if (dlg.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == System.Windows.Forms.DialogResult.OK)
            {
                using (System.IO.StreamWriter sw = System.IO.File.CreateText(dlg.FileName))
                {
                    sw.Write(kml);
                }
            }
        }

        /// <summary>
        /// For Лгт lists with the toggle button present, rows are joined only when both the base
        /// rule and the pressed toggle allow it; otherwise the base rule decides.
        /// </summary>
        protected override bool forceJoinRows
        {
            get
            {
                if (issoListType == IssoListType.Лгт && bJoinRows != null)
                    return base.forceJoinRows && bJoinRows.Down;
                return base.forceJoinRows;
            }
        }

        /// <summary>
        /// Compares the current list with a chosen one and marks the structures that only one of
        /// them holds.
        /// </summary>
        void BDiff_ItemClick(object sender, ItemClickEventArgs e)
        {
            ais7Table table = ChooseTable("Выберите рабочий список для сравнения с текущим");
            // Picking the current list itself gives a message and no comparison; a cancelled
            // choice gives null and does nothing.
            if (table == CurrentTable)
            {
                MessageBox.Show("Текущий список и выбранный список являются одним и тем же списком", "Сравнение рабочих списков", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
                if (table != null)
            {
                // Removing the intersection leaves a with codes only in the chosen list and b with
                // codes only in the current one. For example, chosen {1,2,3} and current {2,3,4}
                // give a={1} and b={4}.
                List<int> a = table.IssoList;
                List<int> b = CurrentTable.IssoList;
                List<int> common = a.Intersect(b).ToList();
                a = a.Except(common).ToList();
                b = b.Except(common).ToList();
                if (a.Count == 0 && b.Count == 0)
                {
                    MessageBox.Show("Списки совпадают", "Сравнение рабочих списков", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // The differences are stored as each list's selection. The grid shows b now,
                    // and a is applied when the chosen list's tab is opened, through
                    // TabControl_SelectedPageChanged.
                    table.selection = a;
                    CurrentTable.selection = b;

                    UpdateSelection(table);
                    UpdateSelection(CurrentTable);
                }
            }
        }

        /// <summary>
        /// Pastes into the current list without a list prompt but with the usual confirmation. With
        /// no list it falls back to ChooseTable, which creates one.
        /// </summary>
        void bPaste_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddIssoList(IssoListClipboard, ais7TableAddIssoMode.Add, true, true);
        }

        /// <summary>
        /// Returns the grid's Feasible selection whatever getType is, so callers asking for All get
        /// the same set.
        /// </summary>
        public override int[] IssoList(aisGetIssoListType getType)
        {
            return GetSelectedList(grid, aisGetIssoListType.Feasible);
        }

        void BCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            CopySelection();
        }

        /// <summary>
        /// Stores the selection in the shared static buffer and enables paste. The ribbon is
        /// refreshed so the enabled state shows at once.
        /// </summary>
        private void CopySelection()
        {
            IssoListClipboard = GetSelectedList(grid, aisGetIssoListType.Feasible);
            bPaste.Enabled = true;
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }

        void BMove_ItemClick(object sender, ItemClickEventArgs e)
        {
            CutSelection();
        }

        /// <summary>
        /// Cut fills the clipboard like copy, then removes those codes from the current list in
        /// Minus mode.
        /// </summary>
        private void CutSelection()
        {
            IssoListClipboard = GetSelectedList(grid, aisGetIssoListType.Feasible);
            bPaste.Enabled = true;
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
            AddIssoList(IssoListClipboard, ais7TableAddIssoMode.Minus, false, true);
        }

        /// <summary>
        /// Runs before the tab changes. It records the outgoing list as prevTable for drag moves,
        /// then saves its selection and focus so they can be restored when the tab is shown again.
        /// </summary>
        private void TabControl_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
        {
            prevTable = CurrentTable;

            // сохранение данных
            if (CurrentTable == null)
                return;

            CurrentTable.selection.Clear();
            // Selected row handles are turned into c_isso codes; negative handles, which are not
            // data rows, are stored as -1, and UpdateSelection skips these.
            CurrentTable.selection.AddRange((grid.Views[0] as GridView).GetSelectedRows().ToList().ConvertAll(h => h < 0 ? -1 : (int)((grid.Views[0] as GridView).GetRow(h) as DataRowView).Row["c_isso"]).ToArray());
            CurrentTable.focus = (grid.Views[0] as GridView).FocusedRowHandle;
        }

        /// <summary>
        /// Deletes the current list after confirmation. Its structure rows go from I_TABLE before
        /// the list row goes from S_TABLE, and then the matching entry and tab are dropped.
        /// </summary>
        void BRemove_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (MessageBox.Show($"Вы действительно хотите удалить список \"{CurrentTable.ListName}\"?", ModuleDescription, MessageBoxButtons.YesNo) == DialogResult.No)
                return;
            // Runs both delete statements in one call: first the list's entries, then the list
            // itself.
            aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL($"delete from I_TABLE where C_TABLE = {CurrentTable.ListID}; delete from S_TABLE where C_TABLE = {CurrentTable.ListID}");
            tables.Remove(CurrentTable);
            tabControl.TabPages.Remove(tabControl.SelectedTabPage);
            bDiff.Enabled = tables.Count > 1;
            chageViewMode();
        }

        /// <summary>
        /// Renames the current list. A cancelled dialog changes nothing; otherwise the in-memory
        /// name, the database row and the tab caption are updated.
        /// </summary>
        void BRename_ItemClick(object sender, ItemClickEventArgs e)
        {
            ais7FormInputText f = new ais7FormInputText("Название списка", "");
            f.Value = CurrentTable.ListName;
            if (f.ShowDialog() != DialogResult.OK) return;
            CurrentTable.ListName = f.Value;
            IaisDatabase d = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Single quotes in the new name are doubled before it goes into the SQL literal, and a
            // null value is written as an empty name.
            d.ExecSQL(string.Format("update S_TABLE set N_TABLE = '{0}' where C_TABLE = {1}", (f.Value ?? "").Replace("'", "''"), CurrentTable.ListID));
            tabControl.SelectedTabPage.Text = CurrentTable.ListName;
        }


        /// <summary>
        /// Selects the tab under the cursor during a drag. This raises the normal tab-change
        /// handlers, so prevTable becomes the list being dragged from.
        /// </summary>
        private void TabControl_DragOver(object sender, DragEventArgs e)
        {
            XtraTabHitInfo hi = tabControl.CalcHitInfo(tabControl.PointToClient(new Point(e.X, e.Y)));
            if (hi.Page != null)
            {
                tabControl.SelectedTabPage = hi.Page;
            }
        }

        /// <summary>
        /// Moves the single shared grid onto the new page, loads the list on first display, and
        /// then restores its selection and focus.
        /// </summary>
        private void TabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // загрузка таблицы и выделения на вкладке сооружений
            if (e.Page != null)
            {
                var t = (ais7Table)e.Page.Tag;
                e.Page.Controls.Add(grid);
                // The list's data is created only on first display. Grid columns are prepared only
                // once, while the grid still has none, because every list shares the same grid.
                if (t.myTable == null)
                {
                    t.Init();
                    if ((grid.Views[0] as GridView).Columns.Count == 0)
                        t.queryGenerator.PrepareGrid(grid, ais7QgFieldDescription.GridType.Table, issoListType);
                }

                (grid.Views[0] as GridView).BorderStyle = BorderStyles.NoBorder;
                UpdateData();

                (grid.Views[0] as GridView).ClearSelection();
                // After reloading, the saved codes are mapped back to row handles and the saved
                // focus handle is restored. The dependent modules are then told the newly focused
                // structure.
                UpdateSelection(t);
                (grid.Views[0] as GridView).FocusedRowHandle = t.focus;
                modules.updateIsso(FocusedIsso());
            }

        }

        /// <summary>
        /// Selects, in the grid, the rows of table.myTable whose c_isso is in table.selection. A
        /// code of -1, or one no longer in the data, is skipped.
        /// </summary>
        private void UpdateSelection(ais7Table table)
        {
            (grid.Views[0] as GridView).ClearSelection();
            foreach (int isso in table.selection)
            {
                // The code is found in the list's DataTable, and the row's index there is turned
                // into a grid handle with GetRowHandle.
                var dr = isso == -1 ? null : table.myTable.Select("c_isso = " + isso).FirstOrDefault();
                if (dr != null)
                    (grid.Views[0] as GridView).SelectRow((grid.Views[0] as GridView).GetRowHandle(table.myTable.Rows.IndexOf(dr)));
            }
        }

        void BNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            CreateNew();
        }

        /// <summary>
        /// Returns the CIssoFiledName value of the focused data row, or 0 when the focus is not on
        /// a data row because the handle is negative.
        /// </summary>
        public override int FocusedIsso()
        {
            var row = (grid.Views[0] as GridView).FocusedRowHandle >= 0 ? (grid.Views[0] as GridView).GetDataRow((grid.Views[0] as GridView).FocusedRowHandle) : null;
            return row != null ? (int)row[CIssoFiledName] : 0;
        }

        /// <summary>
        /// Creates a list named by name, or by asking the user when name is null or empty;
        /// cancelling the prompt returns null. The list is inserted into S_TABLE, added to tables
        /// and to a new tab, and selected.
        /// </summary>
        public ais7Table CreateNew(string name = null)
        {
            IaisDatabase d = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            ais7Table tb = new ais7Table(queryGenerator, issoListType);
            int cnt = tabControl.TabPages.Count(item => item.Text.StartsWith("Безымянный"));

            if (string.IsNullOrEmpty(name))
            {
                ais7FormInputText f = new ais7FormInputText($"Введите название списка", "");

                if (f.ShowDialog() != DialogResult.OK) return null;

                tb.ListName = f.Value;
            }
            else
                tb.ListName = name;


            // The ordinal is one past the current count, so the third list created gets N = 3.
            tb.N = (short)(tables.Count + 1);

            // The database assigns the list code as the highest existing C_TABLE plus one, or 1
            // for an empty table, and returns it through the returning clause. Quotes in the name
            // are doubled.
            tb.ListID = (short)d.ExecSQLScalar($"insert into S_TABLE (C_TABLE, N_TABLE, USER_ID, N, C_DATABASE)select coalesce(max(C_TABLE), 0)+1, '{tb.ListName.Replace("'", "''")}', '{aisAppCoordinator.Instance.UserSid}', {tb.N}, {aisAppCoordinator.Instance.DatabaseId} from S_TABLE returning C_TABLE");
            tables.Add(tb);

            XtraTabPage p = new XtraTabPage();
            p.Text = tb.ListName;
            p.Tag = tb;
            tabControl.TabPages.Add(p);
            // Selecting the new page raises the tab-change handlers, which load the empty list
            // into the grid.
            tabControl.SelectedTabPage = p;

            chageViewMode();
            bDiff.Enabled = tables.Count > 1;

            return tb;
        }

        /// <summary>
        /// The list bound to the selected tab through its Tag, or null when no tab is selected.
        /// </summary>
        ais7Table CurrentTable
        {
            get
            {
                return (ais7Table)tabControl.SelectedTabPage?.Tag;
            }
        }

        /// <summary>
        /// Runs the spell checker over the grid's active editor and turns on its spell-check menu.
        /// </summary>
        private void ais7ClientModuleTable_ShownEditor(object sender, EventArgs e)
        {
            var edit = (grid.Views[0] as GridView).ActiveEditor;
            spellChecker.Check(edit);
            spellChecker.SetShowSpellCheckMenu(edit, true);
        }

        /// <summary>
        /// Loads codes from a work-list file; a null result means nothing was loaded. withClear
        /// replaces the current list, otherwise the codes are added. Silent mode targets the
        /// current list and skips the confirmation.
        /// </summary>
        void openTableFile(bool withClear)
        {
            int[] iList = AisUI.aisWorkListFileUI.Load();

            if (iList != null)
                AddIssoList(iList, withClear ? ais7TableAddIssoMode.ClearAndAdd : ais7TableAddIssoMode.Add, true);
        }

        /// <summary>
        /// Keeps the dependent modules pointed at the newly focused structure.
        /// </summary>
        void ais7ClientModuleTable_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            modules.updateIsso(FocusedIsso());
        }

        /// <summary>
        /// Stops the dependent modules before the base shutdown.
        /// </summary>
        public override void Terminate()
        {
            modules.Terminate();
            base.Terminate();
        }

        /// <summary>
        /// Saves the codes of the shown list to a file in the grid's sort order.
        /// </summary>
        void bSave_ItemClick(object sender, ItemClickEventArgs e)
        {

            List<int> res = new List<int>();

            string sorter = "";
            // Builds a comma-separated sort expression from the grid's sorted column names. Sort
            // direction is not included, so DataTable.Select orders every column ascending.
            foreach (GridColumn col in (grid.Views[0] as GridView).SortedColumns)
                sorter += col.FieldName + ",";
            if (sorter.Length > 0)
                sorter = sorter.Substring(0, sorter.Length - 1);

            // Only rows with a positive c_isso are saved.
            DataRow[] rows = (grid.DataSource as DataTable).Select("c_isso>0", sorter);
            foreach (DataRow row in rows)
                res.Add(Convert.ToInt32(row["C_ISSO"]));

            AisUI.aisWorkListFileUI.Save(res.ToArray());
        }

        /// <summary>
        /// Deletes the grid's selected structures from the given list, then reloads the current
        /// list.
        /// </summary>
        void deleteIssoFromList(ais7Table table)
        {
            IaisDatabase d = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            DataTable tb = (DataTable)grid.DataSource;

            int[] iArray = GetSelectedList(grid, aisGetIssoListType.Feasible);
            if (iArray.Length == 0)
                return;

            // The number of batches is the selection size divided by 20, rounded up. For example,
            // 45 codes give 2 + 1 = 3 batches of 20, 20 and 5.
            int wcount = iArray.Length / 20 + Convert.ToInt32((iArray.Length % 20 > 0));
            for (int w = 0; w < wcount; w++)
            {
                string issoCodes = "";
                int i = w * 20;
                // Collects codes from index w*20 up to the batch end or the array end, with a
                // trailing comma that is cut off below.
                for (; i < iArray.Length; i++)
                {
                    if (i >= w * 20 + 20)
                        break;

                    issoCodes += iArray[i].ToString() + ",";
                }
                issoCodes = issoCodes.Substring(0, issoCodes.Length - 1);

                d.ExecSQL(string.Format("delete from i_table where c_table={1} and c_isso in ({0}) ", issoCodes, table.ListID));
            }
            UpdateData();
        }

        /// <summary>
        /// Asks for confirmation naming the current list, then removes the selected structures from
        /// it.
        /// </summary>
        void bDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            ais7Table table = CurrentTable;

            if (MessageBox.Show($"Удалить выделенные сооружения с рабочего списка \"{table.ListName}\"?", ModuleName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            deleteIssoFromList(table);
        }

        /// <summary>
        /// Asks for confirmation, then removes every structure from the current list.
        /// </summary>
        private void bClear_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (MessageBox.Show(string.Format("Удалить все сооружения с рабочего списка \"{0}\"?", CurrentTable.ListName), ModuleName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            ClearList(CurrentTable);
        }

        /// <summary>
        /// Empties a list both in the database and in memory. With no target given, the user picks
        /// one through ChooseTable.
        /// </summary>
        public void ClearList(ais7Table target = null)
        {
            target = target ?? ChooseTable("Выберите рабочий список");

            IaisDatabase d = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            d.ExecSQL($"delete from i_table where c_table={target.ListID}");
            // A list never shown has no DataTable yet, so it is loaded before its rows are cleared
            // in memory.
            if (target.myTable == null)
                target.LoadData();
            target.myTable.Rows.Clear();

            UpdateData();
        }

        /// <summary>
        /// Opens the repair-plan module with the plan flag first, then sends it the selected
        /// structures through the application messages.
        /// </summary>
        void ToPlan(bool remontPlan)
        {
            aisAppCoordinator.Instance.GetModule(aisModuleEnum.ClientModuleRemontPlan, new aisModuleParams(aisModuleParamKey.AddToPlanRemontNew, remontPlan));
            aisAppCoordinator.Instance.SendMessage(this, (int)aisMessageCode.AddToPlan2, GetSelectedList(grid, aisGetIssoListType.Feasible));
        }

        /// <summary>
        /// Opens the map module, then sends it the selected structures with the AddToExpert
        /// message.
        /// </summary>
        void bToPc_ItemClick(object sender, ItemClickEventArgs e)
        {
            aisAppCoordinator.Instance.GetModule(aisModuleEnum.ISSOShowOnMap);
            aisAppCoordinator.Instance.SendMessage(this, (int)aisMessageCode.AddToExpert, GetSelectedList(grid, aisGetIssoListType.Feasible));
        }

        /// <summary>
        /// Single-list mode applies when no table plugin is loaded, or when the loaded plugin asks
        /// for it.
        /// </summary>
        bool singleTableMode
        {
            get { return !IsPluginLoaded<IaisTablePlugin>() || GetPlugin<IaisTablePlugin>().SingleTableMode(); }
        }

        /// <summary>
        /// Enables the list commands only while the tab control is visible, that is while at least
        /// one list exists.
        /// </summary>
        void enableButtons()
        {
            bRename.Enabled = tabControl.Visible;
            bRemove.Enabled = tabControl.Visible;
            bSave.Enabled = tabControl.Visible;
            bClear.Enabled = tabControl.Visible;
            bCopy.Enabled = tabControl.Visible;
            bOpen3.Enabled = tabControl.Visible;
            bCut.Enabled = tabControl.Visible;
            bDelete.Enabled = tabControl.Visible;

            // In single-list mode an empty module gets a default list at once. CreateNew calls
            // chageViewMode, which comes back here with one tab, so this runs only once.
            if (singleTableMode && tabControl.TabPages.Count == 0)
                CreateNew("Рабочий список");

            // Creating further lists is hidden in single-list mode.
            bNew.Visibility = singleTableMode ? BarItemVisibility.Never : BarItemVisibility.Always;
        }

        /// <summary>
        /// Plugins for this module are the types marked with aisModulePluginAttribute whose
        /// BaseModuleType is ais7ClientModuleIssoList.
        /// </summary>
        public override Type[] PluginTypes
        {
            get
            {
                return ais7Assembly
                    .GetTypes<aisModulePlugin, aisModulePluginAttribute>(
                            attr =>
                            {
                                var attribute = attr.FirstOrDefault();
                                return attribute != null && attribute.BaseModuleType == typeof(ais7ClientModuleIssoList);
                            },
                            null);
            }
        }

        /// <summary>
        /// Shows either the tabs and grid or the no-lists label, depending on whether any list
        /// exists. It then refreshes the button states and the count caption.
        /// </summary>
        void chageViewMode()
        {
            tabControl.Visible = tables != null && tables.Count > 0;
            pnNoTablesAvailable.Visible = tables == null || tables.Count == 0;
            grid.Visible = tabControl.Visible;

            enableButtons();
            UpdateLabelCount();
        }

        /// <summary>
        /// Reloads the current list's DataTable from the database before the base refresh binds it.
        /// With no current list only the base refresh runs.
        /// </summary>
        public override void UpdateData()
        {
            CurrentTable?.LoadData();

            base.UpdateData();
        }
        /// <summary>
        /// A left double-click on a cell opens the structure.
        /// </summary>
        void ais7ClientModuleTable_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            if (e.Clicks == 2 && e.Button == MouseButtons.Left)
                OpenIsso();
        }

        /// <summary>
        /// Lets the user pick a list by code. With no lists it creates one instead, which asks for
        /// a name. A cancelled dialog returns null, and a code that is not in tables also returns
        /// null.
        /// </summary>
        ais7Table ChooseTable(string caption = "Выберите рабочий список")
        {
            short listId;

            if (tables.Count == 0)
            {
                return CreateNew();
            }
            else
            {
                ais7FormSelectFromList f = new ais7FormSelectFromList(caption);
                foreach (ais7Table t in tables)
                    f.Add(t.ListID, t.ListName);
                if (f.ShowDialog() != DialogResult.OK)
                    return null;
                listId = (short)f.SelectedItem.Id;
            }
            return tables.Find(item => item.ListID == listId);
        }

        /// <summary>
        /// Adds codes to a list the user picks, asking for confirmation.
        /// </summary>
        public int AddIssoList(int[] issoList)
        {
            return AddIssoList(issoList, ais7TableAddIssoMode.Add, false);
        }

        public int AddIssoList(int[] issoList, ais7TableAddIssoMode mode)
        {
            return AddIssoList(issoList, mode, false);
        }

        public int AddIssoList(int[] issoList, bool silent)
        {
            return AddIssoList(issoList, ais7TableAddIssoMode.Add, silent);
        }

        /// <summary>
        /// Chooses the target list, reports codes missing from the current database, and in Add
        /// mode drops codes already in the target before addIssoList writes. The return value is
        /// the count added, or -1 when there is no target, nothing is new, or the user declines.
        /// </summary>
        public int AddIssoList(int[] issoList, ais7TableAddIssoMode mode, bool silent, bool forceCurrent = false, bool forceChoice = false)
        {
            ais7Table targetTable = null;
            // Interactive calls use the current list when forceCurrent is set and a list exists,
            // and otherwise ask. Silent calls ask only with forceChoice, then use the current
            // list, and create one if none exists.
            if (!silent)
            {
                if (forceCurrent && tables.Count > 0)
                    targetTable = CurrentTable;
                else
                    targetTable = ChooseTable("Выберите рабочий список");
            }
            else
            {
                if (forceChoice)
                {
                    targetTable = ChooseTable("Выберите рабочий список");
                } else if (tables.Count > 0)
                    targetTable = CurrentTable;
                else
                    targetTable = CreateNew();
            }

            if (targetTable == null)
                return -1;

            IaisDatabase d = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // A sorted copy lets one range query, from the lowest to the highest code, fetch the
            // existing structures of the current database to check against.
            var source = new List<int>(issoList);
            source.Sort();
            // An empty input skips the query, so db stays null and nothing is reported as missing.
            var db = source.Count == 0 ? null 
                : d.ExecSQLReader($"select C_ISSO from I_ISSO where C_DATABASE = {aisAppCoordinator.Instance.DatabaseId} and C_ISSO between {source.First()} and {source.Last()} order by C_ISSO").Select()
                .ToList()
                .ConvertAll(item => Convert.ToInt32(item["C_ISSO"]));
            var invalidList = new List<int>();
            foreach(var item in source)
            {
                if (db != null && !db.Contains(item))
                    invalidList.Add(item);
            }
            // Missing codes are only reported here; they stay in source, and the insert's database
            // filter leaves them out later.
            CheckIssoValidity(invalidList);

            if (mode == ais7TableAddIssoMode.Add)
            {
                // Reads the structures already in the target list, using the filter built by
                // ais7IssoList.ForTableFilter for its code.
                DataTable t = d.ExecSQLReader($"select c_isso from i_isso where {ais7IssoList.ForTableFilter(targetTable.ListID, aisAppCoordinator.Instance.DatabaseId)}");
                var current = new List<int>();
                foreach (DataRow r in t.Rows)
                    current.Add((int)r[0]);

                // taken is the original count and donthave the number of codes already present.
                // For example, 12 codes with 4 already in the list leave 8 to add, and the prompt
                // says 4 of 12 are present and 8 will be added.
                var taken = issoList.Length;
                var donthave = 0;
                foreach (var item in current)
                    if (source.IndexOf(item) >= 0)
                    {
                        ++donthave;
                        source.Remove(item);
                    }

                // When every code is already present, interactive calls say so, and -1 is
                // returned.
                if (source.Count == 0)
                {
                    if (!silent)
                        MessageBox.Show("Выделенные Вами сооружения уже находятся в Рабочем списке.", "Добавление в Рабочий список", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return -1;
                }
                else
                {
                    // Silent calls write at once; interactive ones confirm with a message that
                    // names how many were already present.
                    if (silent)
                        return addIssoList(source.ToArray(), mode, targetTable);
                    else
                    {
                        string messageSuffix = $"Будет выполнено добавление выделенных сооружений в Рабочий список. Всего выделено сооружений - {source.Count}. Продолжить?";
                        if (donthave != 0)
                            messageSuffix = $"Из выделенных {taken} сооружений {donthave} уже есть в Рабочем списке. Будет добавлено {source.Count} сооружений. Продолжить?";
                        if (MessageBox.Show(messageSuffix, "Добавление в Рабочий список", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            return addIssoList(source.ToArray(), mode, targetTable);
                        else
                            return -1;
                    }
                }
            }
            else
                return addIssoList(issoList, mode, targetTable);
        }

        /// <summary>
        /// When some codes are missing from the database, offers to save them to a work-list file
        /// so they are not lost.
        /// </summary>
        static void CheckIssoValidity(List<int> invalidList)
        {
            if (invalidList.Count > 0)
                if (MessageBox.Show($"Загружаемый список содержит ссылки на сооружения, отсутствующие в текущей базе данных: {invalidList.Count}шт. Сохранить список отсутствующих сооружений?", "Добавление в Рабочий список", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    AisUI.aisWorkListFileUI.Save(invalidList.ToArray());
                }
        }

        /// <summary>
        /// Writes the change to the target list in the database, then reloads that list and the
        /// grid. It returns the number of rows inserted, which stays 0 for Minus and StayThis.
        /// </summary>
        private int addIssoList(int[] issoList, ais7TableAddIssoMode mode, ais7Table target)
        {
            // Если режим Заменить, то в начале его надо обработать отдельно
            if (mode == ais7TableAddIssoMode.ClearAndAdd)
                ClearList(target);

            // While the progress panel is open, the user sees that the list is being updated.
            int ret = 0;
            using (aisProgressPanel.StartWait("Добавление сооружений в рабочий список выполняется..."))
            {
                IaisDatabase d = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                switch (mode)
                {
                    case ais7TableAddIssoMode.Add:
                    case ais7TableAddIssoMode.ClearAndAdd:
                        try
                        {
                            // Inserts in batches of 10 codes. Each statement adds only codes that
                            // exist in the current database and are not yet in the list, and
                            // counts the rows inserted. For example, 23 codes give two full
                            // batches inside the loop and a batch of 3 after it.
                            var q = new List<int>();
                            foreach (int iss in issoList)
                            {
                                q.Add(iss);
                                if (q.Count >= 10)
                                {
                                    var sql = $"WITH rows AS (insert into i_table (c_table, c_isso) select {target.ListID}, c_isso from i_isso where c_isso in ({string.Join(",", q.ConvertAll((item) => item.ToString()).ToArray())}) and c_database={aisAppCoordinator.Instance.DatabaseId} and c_isso not in (select c_isso from i_table where c_table={target.ListID}) returning 1 ) SELECT count(*) FROM rows;";
                                    ret += Convert.ToInt32(d.ExecSQLScalar(sql));
                                    q.Clear();
                                }
                            }
                            if (q.Count > 0)
                            {
                                ret += Convert.ToInt32(d.ExecSQLScalar($"WITH rows AS (insert into i_table (c_table, c_isso) select {target.ListID}, c_isso from i_isso where c_isso in ({string.Join(",", q.ConvertAll((item) => item.ToString()).ToArray())}) and c_database={aisAppCoordinator.Instance.DatabaseId} and c_isso not in (select c_isso from i_table where c_table={target.ListID}) returning 1 )SELECT count(*) FROM rows;"));
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                        break;

                    // Removes each given code with its own delete statement.
                    case ais7TableAddIssoMode.Minus:
                        foreach (int iss in issoList)
                            d.ExecSQL($"delete from i_table where c_table={target.ListID} and c_isso={iss} ");
                        break;

                    // Keeps only the given codes: every row of the target's loaded DataTable whose
                    // code is not among them is deleted.
                    case ais7TableAddIssoMode.StayThis:
                        List<int> isToDelete = new List<int>();
                        if (target.myTable == null)
                            target.LoadData();
                        foreach (DataRow row in target.myTable.Rows)
                            if (issoList.ToList().IndexOf((int)row["c_isso"]) == -1)
                                isToDelete.Add((int)row["c_isso"]);
                        foreach (int iss in isToDelete)
                            d.ExecSQL($"delete from i_table where c_table={target.ListID} and c_isso={iss} ");
                        break;
                }
                // Reloads the target list's data, then calls the base refresh directly so
                // UpdateData does not load the current list a second time.
                target.LoadData();
                base.UpdateData();
            }
            return ret;
        }

        /// <summary>
        /// The grid's data is the current list's cached DataTable, which UpdateData and addIssoList
        /// reload.
        /// </summary>
        protected override DataTable getNewData
        {
            get
            {
                return CurrentTable.myTable;
            }

        }
        // Сохранение/загрузка конфигурации
        public void LoadConfig()
        {
            // The layout is stored per module type and list type. Any read error is ignored, so
            // the grid keeps its default columns.
            try
            {
                var cfgkey = $"{GetType().ToString()}_{issoListType}";
                AisClientModuleIssoView.ais7GridControl.ais7GridControlConfig cfg = (aisConfig.GetUserSection(cfgkey) as AisClientModuleIssoView.ais7GridControl.ais7GridControlConfig);

                if (cfg != null) cfg.ReadColumns(grid);
            }
            catch(Exception) { }
        }

        /// <summary>
        /// Writes the grid's column layout under the same key LoadConfig reads; this runs when the
        /// module window closes.
        /// </summary>
        public void SaveConfig()
        {
            var cfgkey = $"{GetType().ToString()}_{issoListType}";
            AisClientModuleIssoView.ais7GridControl.ais7GridControlConfig cfg = new AisClientModuleIssoView.ais7GridControl.ais7GridControlConfig();

            cfg.WriteColumns(grid);
            aisConfig.SetUserSection(cfgkey, cfg);
        }

        /// <summary>
        /// Rebuilds the main button's drop-down with one entry per start option. Each entry opens
        /// this module with that option as the ListIsViewedMode parameter.
        /// </summary>
        private void makeButtonMenu()
        {
            mainButton.ButtonStyle = BarButtonStyle.DropDown;
            mainButton.DropDownControl = new PopupMenu();
            foreach (var description in ais7IssoList.StartOptions)
            {
                var op = ais7ClientInterfaceControls.CreateButton(description.Description);
                (mainButton.DropDownControl as PopupMenu).ItemLinks.Add(op);
                op.ItemClick += (s,e) => aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>(new aisModuleParams(aisModuleParamKey.ListIsViewedMode, description.Value));
                aisUICoordinator.Instance.ApplicationRibbon.Items.Add(op);
            }
        }

        /// <summary>
        /// Registers the module in the application. It fails when there is no ribbon, adds the main
        /// and toolbar buttons, and registers the ADDTOLIST command.
        /// </summary>
        public override aisModuleInitResult Init()
        {
            if (aisUICoordinator.Instance.ApplicationRibbon == null)
                return aisModuleInitResult.InitError;

            RibbonPageGroup rpgMain = ais7ClientInterfaceControls.GetPageGroup("Главная", "Основные подсистемы");

            mainButton = ais7ClientInterfaceControls.CreateButton(ModuleName, null, null, Resources.table_);
            makeButtonMenu();

            // The start-option menu is rebuilt whenever user settings change, with a fresh popup
            // menu each time.
            aisUICoordinator.Instance.UserSettingsChanged += (_,__) => makeButtonMenu();

            mainButton.ItemClick += (sender, e) => aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>(new aisModuleParams(aisModuleParamKey.ListIsViewedMode, ais7IssoList.DefaultStartOption));

            rpgMain.ItemLinks.Add(mainButton);

            var mainButtonSmall = ais7ClientInterfaceControls.CreateButton(null, ModuleName, Resources.table_small, null);
            mainButtonSmall.ItemClick += (sender, e) => aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>(new aisModuleParams(aisModuleParamKey.ListIsViewedMode, ais7IssoList.DefaultStartOption));
            aisUICoordinator.Instance.ApplicationRibbon.Toolbar.ItemLinks.Add(mainButtonSmall);

            var exec = aisAppCoordinator.Instance.GetModule<ais7ClientCommandExecutor>();
            // ADDTOLIST takes an operation word followed by codes separated by spaces or commas.
            // For example, "KEEPTHIS 10,20 30" keeps only 10, 20 and 30 in the chosen list.
            exec?.Register("ADDTOLIST", new Action<string>((string arg) =>
            {
                // The first non-empty token is the operation; a word that is not recognised leaves
                // the mode as Add.
                var operation = arg.Split(' ').First(item => item != "");
                ais7TableAddIssoMode mode = ais7TableAddIssoMode.Add;
                switch (operation.ToUpper())
                {
                    case "ADD":
                        mode = ais7TableAddIssoMode.Add;
                        break;
                    case "CLEARADD":
                        mode = ais7TableAddIssoMode.ClearAndAdd;
                        break;
                    case "REMOVE":
                        mode = ais7TableAddIssoMode.Minus;
                        break;
                    case "KEEPTHIS":
                        mode = ais7TableAddIssoMode.StayThis;
                        break;
                }

                var ar = new List<int>();
                // Every token is tried as an integer, so the operation word drops out. Each code
                // is kept only if a count query finds it in the current database.
                foreach (var ss in arg.Split(' '))
                    foreach (var s in ss.Split(','))
                    {
                        int r;
                        if (!int.TryParse(s, out r))
                            continue;
                        if (Convert.ToInt32(aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar($"select count(*) FROM I_ISSO where C_ISSO = {r} and C_DATABASE = {aisAppCoordinator.Instance.DatabaseId}")) > 0)
                            ar.Add(r);
                    }

                // A minimised main window is maximised and activated before the module is opened
                // and asked to pick a list.
                if (aisUICoordinator.Instance.ApplicationForm.WindowState == FormWindowState.Minimized)
                    aisUICoordinator.Instance.ApplicationForm.WindowState = FormWindowState.Maximized;
                aisUICoordinator.Instance.ApplicationForm.Activate();
                // Calls the interactive overload, so the user picks the target list and confirms.
                aisAppCoordinator.Instance.GetModule<ais7ClientModuleTable>(new aisModuleParams()).AddIssoList(ar.ToArray(), mode);
            }));
            return aisModuleInitResult.Initiated;
        }

        public override string ModuleName
        {
            get { return "Рабочий список"; }
        }

        public override string ModuleDescription
        {
            get { return ModuleName; }
        }

        /// <summary>
        /// Returns the add-to-list button, with a small image for popup menus and a large one for
        /// every other button type.
        /// </summary>
        public override DevExpress.XtraBars.BarButtonItem GetModuleButton(aisModuleButtonType bType)
        {
            DevExpress.XtraBars.BarButtonItem res = null;
            if (bType == aisModuleButtonType.Popup)
                res = ais7ClientInterfaceControls.CreateButton($"В Рабочий список", $"Добавить выделенные сооружения в Рабочий список", Resources.toTable_small);
            else
                res = ais7ClientInterfaceControls.CreateButton("В Рабочий список", "Добавить выделенные сооружения в Рабочий список", null, Resources.totable1);

            return res;
        }

    }

}
