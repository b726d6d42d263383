/*
 * Shows one structure's record as a part tree on the left, a splitter, and a right panel that
 * hosts the editor of the focused tree node. The constructor only lays out controls and keeps a
 * wait indicator in place of the tree. InitRibbonControls creates the clipboard buttons, and Init
 * then builds the tree, sets row visibility and fires the first focus change by hand.
 * UpdateClipboardButtons reads those buttons, so InitRibbonControls must run before Init. Every
 * focus change replaces focusedObject, swaps that part's ribbon groups on the module page and
 * recomputes the copy and paste buttons. Moving to another node requires focusedObject.Close() to
 * return true.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPrinting;
using AisModuleCore;
using AisModuleCoreUI;
using AisModuleCoreUI.Controls;
using AisIssoManagementUI.IssoTree;
using AisIssoManagementUI.IssoCheck;
using AisIssoCore.IssoTree;
using AisDatabaseCore;
using AisDatabaseUI;
using Ais7Sequrity;
using AisSysUtils;
using AisConfig;
using AisLog;
using AisClientModuleReportCore;
using DevExpress.XtraEditors;
using AisClientModules;
using AisIssoEnum;
using Ais7UI.ClientInterface;
using System.Drawing;
using Ais7ClientModuleClipboard;
using Ais7ReportCore;
using Ais7IssoManagement.IssoCheck;

namespace AisClientModuleIssoView
{
    /// <summary>
    /// The concrete full editing view built on aisIssoViewFormBase; cIsso, IssoModule, panelMain
    /// and labelIssoInfo come from that base.
    /// </summary>
    public class aisIssoViewForm : aisIssoViewFormBase
    {
        /// <summary>
        /// Sits in the left panel on top of the hidden tree until the end of Init stops and hides
        /// it.
        /// </summary>
        private ais7WaitControl wControl = new ais7WaitControl();
        protected TreeList trList;
        /// <summary>
        /// Editor of the currently focused tree node, null until the first focus change.
        /// HelpAddress, Modified, the clipboard operations and the close and focus checks all go
        /// through it.
        /// </summary>
        public aisIssoPartObject focusedObject = null;
        private Panel panelGroupView = new Panel() { Dock = DockStyle.Fill };
        /// <summary>
        /// True for the whole of a focus change, so that trList_BeforeFocusNode refuses another
        /// node while the new editor is still being built.
        /// </summary>
        private bool objectIsNotReady = false;
        public aisWarningUI issoWarnings;
        public List<ais7WarningChecker> checkers;

        /// <summary>
        /// Ribbon groups of the current part's editor; the next focus change removes them from the
        /// module page before adding the new ones.
        /// </summary>
        private List<RibbonPageGroup> issoPartGroups = null;

        public BarButtonItem bCopy, bPaste;
        /// <summary>
        /// bPasteNew and bPasteCurrent are the two items of the bPaste drop-down menu; their
        /// Enabled state also decides which paste a plain click on bPaste performs.
        /// </summary>
        private BarButtonItem bPasteNew, bPasteCurrent, bIssoParent;

        protected ais7BarManager statusBar = null;
        protected BarStaticItem statusInfo = null;
        private BarCheckItem allItemsCItem = null;
        /// <summary>
        /// Added to the ribbon only when a clipboard module exists; its visibility then follows the
        /// focused editor's AllowEdit.
        /// </summary>
        private RibbonPageGroup groupClipboard = new RibbonPageGroup("Буфер обмена");

        public aisIssoViewForm(AisModuleCore.aisModule module) : base(module)
        {
            SuspendLayout();
            Padding = new Padding(4);

            trList = new TreeList();
            //Создаем левую панель, на которой будут размещаться дерево
            var panelLeft = new Panel() { Dock = DockStyle.Left };
            using (var graphics = CreateGraphics())
                panelLeft.Width = aisWindowsUI.ConvertWithScale(270, graphics);
            panelLeft.Controls.Add(trList);

            // trList
            trList.Visible = false;
            ((System.ComponentModel.ISupportInitialize)(trList)).BeginInit();
            trList.Name = "trListParts";
            trList.OptionsView.ShowHorzLines = false;
            // The single column holds an aisIssoTreeNodeUI in each node's value 0, which
            // UpdatePartList and trList_FocusedNodeChanged cast back.
            TreeListColumn trListPartsColumn = new TreeListColumn() { Caption = "trListPartsColumn", FieldName = "trListPartsColumn", Name = "trListPartsColumn", Visible = true, VisibleIndex = 0 };

            ais7ClientInterfaceControls.UpdateTreeListView(trList);
            trList.Appearance.FixedLine.Options.UseBackColor = true;
            trList.Appearance.HorzLine.Options.UseBackColor = true;
            trList.Appearance.VertLine.Options.UseBackColor = true;
            trList.OptionsView.ShowIndicator = false;
            trList.OptionsView.ShowColumns = false;
            trList.OptionsBehavior.Editable = false;
            trList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { trListPartsColumn });
            trList.Dock = DockStyle.Fill;
            ((System.ComponentModel.ISupportInitialize)(trList)).EndInit();

            // The order of adding fixes the state-image indices: listGray is 0, listYellow is 1
            // and imgNull is 2.
            var imageList = new ImageList();
            imageList.Images.Add(Properties.Resources.listGray);
            imageList.Images.Add(Properties.Resources.listYellow);
            imageList.Images.Add(Properties.Resources.imgNull);
            trList.StateImageList = imageList;

            ResumeLayout();

            // Сплиттер между деревом и формой для открытия объекта
            DevExpress.XtraEditors.SplitterControl splitter = new DevExpress.XtraEditors.SplitterControl() { Dock = DockStyle.Left };

            // Индикатор ожидания на месте дерева до окончания инициализации
            wControl.Dock = DockStyle.Fill;
            panelLeft.Controls.Add(wControl);

            // Заполняем главную панель
            panelMain.Controls.Add(panelGroupView);
            // WinForms docks controls added later first, so panelLeft takes the left edge, the
            // splitter sits to its right and panelGroupView fills the rest; changing the order of
            // these Add calls breaks the layout.
            panelMain.Controls.Add(splitter);
            panelMain.Controls.Add(panelLeft);

            issoWarnings = new aisWarningUI(new ais7Warning(cIsso));
            // The warning control's refresh event re-runs this form's RefreshWarnings, which
            // refreshes the same control.
            issoWarnings.warningItem.OnRefresh += (sender, e) => RefreshWarnings();

            //Добавляем полоску внизу формы
            statusBar = new ais7BarManager(this, new ais7BarManagerItem[1]);
            // The static item starts with an empty caption; setting AccessString shows the status
            // bar only when there is text.
            statusInfo = statusBar.AddStaticItem("");
            statusInfo.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            statusInfo.Glyph = Properties.Resources.Warning_small;
        }
        /// <summary>
        /// Null becomes an empty string. Any non-empty caption makes the static bar visible with
        /// the warning glyph, and an empty one hides it.
        /// </summary>
        internal override string AccessString { get => statusInfo.Caption; set { statusInfo.Caption = value ?? string.Empty; statusInfo.Glyph = Properties.Resources.Warning_small; statusBar.GetBarItem(ais7BarManager.BarType.Static).Visible = !string.IsNullOrEmpty(statusInfo.Caption); } }

        /// <summary>
        /// Fills the form after the ribbon controls exist. It builds the tree for cIsso, refreshes
        /// warnings, applies row visibility with all groups off and opens the root node's editor.
        /// Only then does it hook the focus and closing checks and swap the wait indicator for the
        /// tree.
        /// </summary>
        internal override void Init()
        {
            //Обновляем информацию об составе ИССО
            RefreshIssoTitle();

            //Создаем дерево сооружения
            aisIssoTreeUI.MakeTree(trList, aisIssoTree.MakeTree(cIsso, null));

            RefreshWarnings();
            issoWarnings.ShowAllMessages(null);
            //Обновляем список частей
            UpdatePartList(false);

            // The handler is attached before the manual call below, so the root editor opens
            // exactly once. BeforeFocusNode is attached afterwards, so this first open is never
            // gated by a Close() check. The call requires the tree to have at least one node.
            trList.FocusedNodeChanged += trList_FocusedNodeChanged;
            trList_FocusedNodeChanged(trList, new FocusedNodeChangedEventArgs(null, trList.Nodes[0]));
            trList.BeforeFocusNode += trList_BeforeFocusNode;

            //Проверка записи объекта на корректность заполнения при закрытии объекта
            FormClosing += (sender, e) =>
            {
                //Убираем подсказку в статусной строке перед закрытием ИССО
                issoWarnings.ShowAllMessages(null);
                // при закрытии окна, происходит запись данных в таблицы
                e.Cancel = focusedObject != null ? !focusedObject.Close() : true;
            };

            //setting read-only
            if (aisAppCoordinator.Instance.GetModule<IaisSequrity>().GetModuleAccess(aisModuleEnum.Isso) != aisAccess.Edit)
                Text = IssoModule.ModuleDescription + " [Только чтение] "; // текст не впомогательный,поэтому лого не используется

            // Swaps the wait indicator for the now ready tree; labelIssoInfo was disabled by the
            // base constructor until this point.
            wControl.Stop();
            wControl.Hide();
            trList.Show();
            trList.Focus();
            labelIssoInfo.Enabled = true;
        }

        /// <summary>
        /// The base class adds the change-view button to the page's first group, and this method
        /// adds the warnings button and the "all groups" toggle to it. The clipboard group and its
        /// handlers are set up only when a clipboard module is registered, but the buttons are
        /// always created because UpdateClipboardButtons reads them.
        /// </summary>
        internal override void InitRibbonControls(RibbonPage page)
        {
            base.InitRibbonControls(page);

            //Создаем массив контроллеров для проверки на ошибки в уделенных частях
            checkers = new List<ais7WarningChecker>();

            RibbonPageGroup mainGroup = page.Groups.First();
            // The first group of the page is the main group for the view's own buttons.
            issoWarnings.GetButtonItem(mainGroup);

            //Кнопки для редактирования таблиц
            bCopy = ais7ClientInterfaceControls.CreateButton("Копировать", "Копировать данные текущего набора данных в буфер обмена", null, Properties.Resources.copy, null);
            bPaste = ais7ClientInterfaceControls.CreateButton("Вставить", "Вставить скопированные данные в новую запись текущего набор данных из буфера обмена", null, Properties.Resources.paste, null);
            bPasteNew = ais7ClientInterfaceControls.CreateButton("Вставить в новую запись", "Создать новую запись набора и вставить в нее скопированные значения", Properties.Resources.addNew, null, null);
            bPasteCurrent = ais7ClientInterfaceControls.CreateButton("Вставить в текущую запись", "Заменить при вставке значения текущей записи на скопированные данные", null, null, null);
            bIssoParent = ais7ClientInterfaceControls.CreateButton("Родительское сооружение", "Сооружение, являющееся родительским для текущего", null, Properties.Resources.issoParent, null);

            //Показать все группы
            allItemsCItem = new BarCheckItem();
            allItemsCItem.LargeGlyph = Properties.Resources.allList;
            allItemsCItem.Caption = "Все группы параметров";
            allItemsCItem.CheckedChanged += allItemsCItem_CheckedChanged;
            allItemsCItem.Checked = false;
            // Inserted at index 0 so the toggle comes first in the main group; each toggle calls
            // UpdatePartList with the new checked state.
            mainGroup.ItemLinks.Insert(0, allItemsCItem);

            //Если возможно копирование/вставка, то добавляем кнопки
            if (aisAppCoordinator.Instance.GetModule<ais7ClientModuleClipboard>() != null)
            {
                groupClipboard.ShowCaptionButton = false;

                //Копирование данных в буфер обмена
                bCopy.ItemClick += (sender, e) =>
                {
                    DoCopy();

                };

                //Назначем обработчик нажатия на кнопку вставки
                bPaste.Enabled = false;
                // A plain click uses new-record paste whenever bPasteNew is enabled, and paste
                // into the current record otherwise. For example, with both enabled the click
                // appends a new record, and the current-record paste is reached only through the
                // menu.
                bPaste.ItemClick += (sender, e) =>
                {
                    if (bPasteNew.Enabled)
                        DoPaste(false);
                    else
                        DoPaste(true);
                };

                //Создаем меню вставки
                PopupMenu menuPaste = new PopupMenu();
                bPaste.DropDownControl = menuPaste;

                //Назначаем обработчики для событий нажатия на кнопки в меню
                bPasteNew.ItemClick += (sender, e) =>
                {
                    DoPaste(false);
                };

                bPasteCurrent.ItemClick += (sender, e) =>
                {
                    DoPaste(true);
                };

                //Делаем кнопку вставить в новую запись жирной, чтобы был более заметный режим по умолчанию
                bPasteNew.Appearance.Font = new Font(bPasteNew.Font, FontStyle.Bold);
                menuPaste.ItemLinks.AddRange(new BarItem[] { bPasteNew, bPasteCurrent });

                IssoModule.AddBarItem(bPasteCurrent); //Актуально для кнопок вставки
                IssoModule.AddBarItem(bPasteNew);

                // The style set here is only the starting one; UpdateClipboardButtons switches
                // between DropDown and Default on each refresh.
                bPaste.ButtonStyle = BarButtonStyle.DropDown;

                // Добавляем кнопки в ленту
                groupClipboard.ItemLinks.AddRange(new BarItem[] { bCopy, bPaste });
                // Without a clipboard module this group never reaches the ribbon, even though
                // UpdateClipboardButtons still sets the buttons' state.
                page.Groups.Add(groupClipboard);
            }
        }

        //Текст для обновления справки
        public override string HelpAddress
        {
            // Appends the focused part's suffix; with the I_OP_CH editor focused this gives
            // base.HelpAddress + ".I_OP_CH".
            get => focusedObject != null ? base.HelpAddress + focusedObject.HelpAddress : base.HelpAddress;
        }

        public override void RefreshWarnings() => issoWarnings.Refresh();
        public override void ShowAllMessages(string nodeName) => issoWarnings.ShowAllMessages(nodeName);
        #region Виды частей
        #region Список частей
        /// <summary>
        /// Обработка нажатия на элемент ленты "Все группы параметров"
        /// </summary>
        private void allItemsCItem_CheckedChanged(object sender, ItemClickEventArgs e) => UpdatePartList(((BarCheckItem)sender).Checked);

        /// <summary>
        /// Обновление списка вкладок в дереве состава согласно выбранному способу показа
        /// </summary>
        public void UpdatePartList() => UpdatePartList(allItemsCItem.Checked);

        /// <summary>
        /// Walks every table node under the root and shows a node when its table has rows, when
        /// allItems is set, or when it holds at most one row, unless the node is disabled in the
        /// tree. For example, an empty table with MaxRowsCount 5 is hidden when allItems is false,
        /// but an empty table with MaxRowsCount 1 is always shown. An empty tree is left unchanged.
        /// </summary>
        public void UpdatePartList(bool allItems)
        {
            if (trList.Nodes.Count > 0)
            {
                foreach (var item in aisIssoTreeUI.TableList((aisIssoTreeNodeUI)trList.Nodes[0].GetValue(0)))
                    item.myNode.Visible = ((item.RowsCount > 0 | allItems) || (item.MaxRowsCount == 1)) && !item.DisabledInTree;
            }
        }
        #endregion

        #region trList_FocusedNodeChanged
        /// <summary>
        /// Refuses focus while a focus change is still running. Otherwise the move is allowed only
        /// when the current editor's Close() returns true, and always when no editor is open yet.
        /// </summary>
        private void trList_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
        {
            if (objectIsNotReady)
            {
                e.CanFocus = false;
                Console.WriteLine("CanFocus = true -> return");
            }
            else if (focusedObject != null)
                // проверка записи данных на корректность, при переходе между вкладками
                e.CanFocus = focusedObject.Close();
            else
                e.CanFocus = true;
        }
        /// <summary>
        /// Builds and shows the editor for the newly focused node and moves that part's ribbon
        /// groups onto the module page. The try/finally ensures the wait cursor and the
        /// objectIsNotReady flag are reset even if building the editor throws, so the tree does not
        /// stay locked.
        /// </summary>
        private void trList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            trList.Cursor = Cursors.WaitCursor;
            objectIsNotReady = true;
            // Lets the wait cursor appear before the slow editor creation; any clicks processed
            // here are blocked by objectIsNotReady.
            Application.DoEvents();
            Console.WriteLine("Start to change node");
            try
            {
                //Уничтожаем список групп с предыдущего объекта, и удаляем их с текущей страницы ленты
                if (issoPartGroups != null)
                {
                    // The previous part's groups are removed before the new editor creates its
                    // own, so groups of two parts never appear together.
                    foreach (RibbonPageGroup group in issoPartGroups)
                        IssoModule.ModulePage.Groups.Remove(group);
                }

                //Получаем информацию о таблице из свойств выбранного узла
                aisIssoTreeNodeUI nodeUI = (aisIssoTreeNodeUI)e.Node.GetValue(0);
                string tableName = nodeUI.NodeTable.Name;

                //Создаем новую закладку-ИССО для выбранной вкладки-таблицы
                aisUICoordinator.Instance.ApplicationRibbon.Refresh();

                // The editor type is chosen by aisIssoPartObject.CreateIssoObject from the node's
                // tree node. It is built for this form's cIsso and the application ribbon.
                aisIssoPartObject object_I_OP_CH = aisIssoPartObject.CreateIssoObject(this, nodeUI.TreeNode, cIsso, aisUICoordinator.Instance.ApplicationRibbon);

                focusedObject = object_I_OP_CH;
                // These editor events all lead to a recomputation of the copy and paste buttons,
                // because each one can change what can be copied or pasted.
                object_I_OP_CH.FocusedGridChanged += (sender2, e2) => UpdateClipboardButtons();
                object_I_OP_CH.AfterAddNewRecord += (sender2, e2) => UpdateClipboardButtons();
                object_I_OP_CH.AfterDeleteRecord += (sender2, e2) => UpdateClipboardButtons();
                object_I_OP_CH.FocusedRecordChanged += (sender2, e2) => UpdateClipboardButtons();
                // Recomputed at once because focusedObject has just been replaced.
                UpdateClipboardButtons();

                foreach (Control oldControl in panelGroupView.Controls.Cast<Control>().ToArray())
                    oldControl.Dispose();
                panelGroupView.Controls.Clear();
                panelGroupView.Controls.Add(object_I_OP_CH);

                // Stored so that the next focus change can remove these groups.
                issoPartGroups = object_I_OP_CH.myGroups;
                object_I_OP_CH.AlignButtons();

                //Добавляем группы текущей части на текущую страницу ленты
                if (issoPartGroups != null)
                {
                    foreach (RibbonPageGroup group in issoPartGroups)
                    {
                        // A group is put on the ribbon only if at least one of its items has a
                        // Visibility other than Never; for example, a group whose two buttons are
                        // both Never is skipped.
                        int visibleItemLinks = 0;
                        foreach (BarItemLink itemLink in group.ItemLinks)
                            if (itemLink.Item.Visibility != BarItemVisibility.Never)
                                visibleItemLinks++;

                        //Добавляем группу ссылок на ленту только если у нее есть хотя бы одна видимая кнопка
                        if (visibleItemLinks > 0)
                            IssoModule.ModulePage.Groups.Add(group);
                    }
                }

                // Clipboard buttons are hidden for parts that the editor reports as not editable.
                if (groupClipboard != null)
                    groupClipboard.Visible = object_I_OP_CH.AllowEdit;

                //Выводим предупреждение о незаполненных обязательных полях
                issoWarnings.UpdateButton(nodeUI.NodeTable.Name);
            }
            finally
            {
                trList.Cursor = Cursors.Default;
                objectIsNotReady = false;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Gives true only when an editor is open and reports itself modified; otherwise false.
        /// </summary>
        internal override bool Modified => focusedObject != null && focusedObject.Modified ? focusedObject.Modified : false;

        /// <summary>
        /// Derives the button states from the clipboard contents and the focused editor.
        /// bPasteCurrent needs a single-value clipboard set that the editor accepts, and bPasteNew
        /// needs a data set it can append. bPaste is enabled if either one is, and shows the plus
        /// glyph whenever bPasteNew is enabled. It becomes a drop-down only when both are enabled.
        /// For example, a single set that is also a data set, with the editor accepting both, gives
        /// the paste_new glyph with a menu.
        /// </summary>
        internal override void UpdateClipboardButtons()
        {
            var clipboard = aisAppCoordinator.Instance.GetModule<ais7ClientModuleClipboard>();

            bCopy.Enabled = focusedObject != null && focusedObject.IsCanCopyClipboard();

            //Кнопка вставки в текущую запись активна в случае, если на предыдущей закладке был выделен набор записей 1*1, либо там пустой набор записей
            bPasteCurrent.Enabled = clipboard != null && clipboard.IsSingleSet && focusedObject != null && focusedObject.IsCanPasteClipboard(clipboard);

            //Кнопка вставки в новую запись активна в случае, если на предыдущей закладке был выделен набор записей 1*n, то есть позволяющий вставку в один из столбцов
            //Также вставка в новую запись активна в том случае, если в текущем наборе данных можно выделить весь набор (1*n), чтобы вставка была доступна в пустой таблице.
            //При этом копируемый набор должен проходить по размеру
            bPasteNew.Enabled = clipboard != null && clipboard.IsDataSet && focusedObject != null && focusedObject.IsCanPasteNewClipboard(clipboard);

            //Родительская кнопка вставки активна в том случае, если одна из дочерних активна
            bPaste.Enabled = bPasteCurrent.Enabled || bPasteNew.Enabled;

            //Если только вставка в новую запись доступна, то делаем иконку кнопки вставки со знаком +
            //Если только вставка в текущую запись, либо обе доступно, то используем стандартную иконку вставки
            if (bPasteNew.Enabled)
                bPaste.LargeGlyph = Properties.Resources.paste_new;
            else
                bPaste.LargeGlyph = Properties.Resources.paste;

            //Если обе кнопки доступны, то у кнопки вставки появляется выпадающее меню
            if (bPasteNew.Enabled && bPasteCurrent.Enabled && bPaste.Enabled)
                bPaste.ButtonStyle = BarButtonStyle.DropDown;
            else
                bPaste.ButtonStyle = BarButtonStyle.Default;

            //Если текущая закладка поддерживает множественное копирование, то добавляем их
            if (focusedObject.IsMultiCopyMode)
            {
                // A new popup with the editor's alternative copy item is built on every refresh
                // while multi-copy mode is on.
                bCopy.DropDownEnabled = true;
                (bCopy.DropDownControl as PopupMenu)?.Dispose();
                PopupMenu menuCopy = new PopupMenu();
                menuCopy.ItemLinks.AddRange(new BarItem[] { focusedObject.AlternativeCopy() });
                bCopy.DropDownControl = menuCopy;
                bCopy.ButtonStyle = BarButtonStyle.DropDown;
            }
            else
                bCopy.ButtonStyle = BarButtonStyle.Default;

            // Refreshes the ribbon so the new enabled states, glyphs and styles are drawn.
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }

        /// <summary>
        /// Does nothing unless the clipboard module exists and holds a data set. A request to paste
        /// into the current record falls back to a new-record paste when the clipboard is not a
        /// single set. The buttons are then recomputed because the table contents have changed.
        /// </summary>
        protected void DoPaste(bool intoCurrent)
        {
            var clipboard = aisAppCoordinator.Instance.GetModule<ais7ClientModuleClipboard>();
            if (clipboard == null || !clipboard.IsDataSet)
                return;
            intoCurrent = intoCurrent && clipboard.IsSingleSet;
            focusedObject.SetClipboardData(intoCurrent, clipboard.GetData());
            UpdateClipboardButtons();
        }

        /// <summary>
        /// Copies only when an editor and a clipboard module exist. The data is stored only if at
        /// least one item has a row with values; for example, two items whose rows all have empty
        /// rowValues leave the clipboard unchanged. The editor's focused data set and cIsso are
        /// stored along with the rows.
        /// </summary>
        protected void DoCopy()
        {
            var clipboard = aisAppCoordinator.Instance.GetModule<ais7ClientModuleClipboard>();
            if (focusedObject == null || clipboard == null)
                return;

            var rawClip = focusedObject.GetClipboardData(true);
            if (rawClip != null && rawClip.Length > 0 && rawClip.Any((item) => item.Any((row) => row.rowValues.Count > 0)))
                clipboard.SetData(focusedObject.FocusedDataSet, rawClip, cIsso);

        }
    }
}
