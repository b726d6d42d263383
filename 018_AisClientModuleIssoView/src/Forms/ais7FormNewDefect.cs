/*
 * A dialog for adding, inserting or editing a record about a defect of a structure, built on
 * DevExpress tree lists and a vertical grid. Choosing a construction group in the left tree
 * refills the defect list. Choosing a defect there loads its defining parameters into a read-only
 * info tree and an editable parameter tree. Each value, checkbox, combo or date change goes
 * through setCreateEnabled, which enables the create button only when the date, the parameters and
 * the construction choice are complete. The create button validates the repair-work fields and the
 * date, asks for confirmations, sets DialogResult.OK and closes. The caller then reads the record
 * through the public properties; each constructor must call InitializeComponent and then init
 * before it positions focus.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Ais7UI.ClientInterface;
using Ais7UI.Forms;
using Ais7Utils;
using AisIssoCore.DefectsTree;
using AisIssoEnum;
using AisIssoManagementUI.DefectTree;
using AisModuleCoreUI;
using AisDatabaseCore.Drivers;
using System.ComponentModel;
using DevExpress.XtraSpellChecker;
using AisModuleCore;
using AisSysUtils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraTreeList;
using Ais7Sequrity;
using AisDatabaseUI;
using AisDatabaseUI.Drivers.CatalogForms;
using DevExpress.XtraTab;
using DevExpress.XtraVerticalGrid;

namespace AisClientModuleIssoView.Forms
{
    //! Форма добавления/редактирования записей по дефектам сооружений
    public class ais7FormNewDefect : ais7ClientModuleForm
    {
        /// <summary>
        /// Set by init from the constructor argument and -1 before that. It filters the
        /// construction tree, feeds ConstrList for the construction combo and is passed to the
        /// repair-work catalog form.
        /// </summary>
        int cIsso = -1; //!< идентификатор сооружения
        /// <summary>
        /// FillTree and FilterTree in init populate treeListGrConstr from this tree. The
        /// constructors use LocateNode to map a construction id back to its node in the tree.
        /// </summary>
        aisIssoDefectsTreeUI defTree = new aisIssoDefectsTreeUI(aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>()); //!< дерево конструкций с дефектами
        /// <summary>
        /// Shared parameter collection. listBoxControlDefects_SelectedValueChanged refreshes it for
        /// the focused defect and fills it into both parameter trees. It is also passed to
        /// SetItemValue whenever a numeric value is entered.
        /// </summary>
        aisDefectParamValues defValues; //!< дефекты и определяющие параметры сооружения
        /// <summary>
        /// CustomNodeCellEdit assigns this editor to cells that must not be edited, such as group
        /// rows. init makes it read-only.
        /// </summary>
        RepositoryItemTextEdit teReadOnly = new RepositoryItemTextEdit(); //!< строка вида только на чтение
        public ais7SpellChecker spellChecker = new ais7SpellChecker(); //!< проверка орфографии
        /// <summary>
        /// Given to a G1 cell only when the same row's G column is true. Its EditValueChanged
        /// handler writes the checked state into G1 of the focused parameter.
        /// </summary>
        RepositoryItemCustomCheckEdit yesNoEditor = new RepositoryItemCustomCheckEdit(); //!< редактор дефектов на грузоподъемность (напряженность)
        /// <summary>
        /// Given to level-1 G cells, and to G1 cells whose G flag is false or null, so those flags
        /// are shown but cannot change.
        /// </summary>
        RepositoryItemCustomCheckEdit yesNoEditorRo = new RepositoryItemCustomCheckEdit() { ReadOnly = true }; //!< редактор дефектов на грузоподъемность (напряженность) - только для чтения

        /// <summary>
        /// Set as the context menu of treeListGrConstr in InitMenu.
        /// </summary>
        ContextMenuStrip menuTreeGrConstr = new ContextMenuStrip(); //!< меню для отображения вариантов отображения (конструкция или все дерево конструкций)
        /// <summary>
        /// Its caption is switched between collapse and expand by nodeExpandedChanged.
        /// </summary>
        ToolStripItem itemExpanded; //!< пункт меню для сворачивания/разворачивания дерева конструкций
        /// <summary>
        /// Shown in bold while the full tree (forResult) is displayed and in regular font
        /// otherwise.
        /// </summary>
        ToolStripItem itemFilter; //!< пункт меню для отображения полного дерева конструкций или только перечня конструкций
        /// <summary>
        /// Starts at forResultOnly. The filter menu item flips it between forResultOnly and
        /// forResult and refilters the tree each time.
        /// </summary>
        aisIssoDefectsTreeNode.VisibleMode visibleMode = aisIssoDefectsTreeNode.VisibleMode.forResultOnly; //!< режим отображения дерева конструкций
        /// <summary>
        /// -1 means the extra item has not yet been added to the W_DEF memo context menu. After the
        /// first BeforeShowMenu it holds that item's index and is used only to enable or disable
        /// the item.
        /// </summary>
        int adParamsMenu = -1; //!< индекс пункта меню дополняющих параметров
        /// <summary>
        /// The edit constructor replaces this with the date of the last correction. buttonCreate
        /// rejects dates on or before it, unless it equals DateTime.MinValue. refreshNConstrVisible
        /// offers construction choices only while it still equals aisConstants.MinDate.
        /// </summary>
        protected DateTime MinDate = aisConstants.MinDate; //!< минимальная дата модификации записи по дефекту

        /// <summary>
        /// Идентификатор дефекта
        /// </summary>
        public int CDefect
        {
            get
            {
                // Level 0 nodes are headers added by refreshDefList, holding a caption string or a
                // construction node. Only level-1 nodes carry an aisDefectItem, so the result is
                // -1 when nothing or a header is focused.
                if ((listBoxControlDefects.FocusedNode == null) || (listBoxControlDefects.FocusedNode.Level == 0)) return -1;
                return ((listBoxControlDefects.FocusedNode.GetValue(0) as aisDefectItem).cDefect);
            }
        }

        /// <summary>
        /// Идентификатор конструкции
        /// </summary>
        public int CGrConstr
        {
            get
            {
                // For a header node the 'as' cast yields null and -1 is returned. Otherwise the
                // result is the construction id of the defect's parent item.
                var e = listBoxControlDefects.FocusedNode.GetValue(0) as aisDefectItem;
                return e != null ? e.Parent.CGrConstr : -1;
            }
        }

        /// <summary>
        /// Местоположение дефекта
        /// </summary>
        public string LDef
        {
            // Returns an empty string when the row was never given a value.
            get { return editorRowLDEF.Properties.Value != null ? editorRowLDEF.Properties.Value.ToString() : ""; }
        }

        /// <summary>
        /// Дополнительная информация по дефекту
        /// </summary>
        public string WDef
        {
            // Returns an empty string when the row holds no value. The value can be typed or built
            // from the additional-parameter picker.
            get { return editorRowWDEF.Properties.Value != null ? editorRowWDEF.Properties.Value.ToString() : ""; }
        }


        /// <summary>
        /// Идентификатор прямой ремонтной работы
        /// </summary>
        public int CRem
        {
            // The row value comes from the lookup's "cRem" value member or from the catalog
            // selection Id, so it is cast to int. -1 means no direct repair work was chosen.
            get { return editorRow3.Properties.Value != null ? (int)editorRow3.Properties.Value : -1; }
        }

        /// <summary>
        /// Объем ремонтной работы
        /// </summary>
        public double VRem
        {
            // NaN means there is no volume. UpdateVolumeRow sets the row to null whenever the work
            // is missing or special.
            get { return editorRow4.Properties.Value != null ? Convert.ToDouble(editorRow4.Properties.Value) : double.NaN; }
        }

        /// <summary>
        /// Полный перечень заполненных определяющих параметров по дефекту сооружения
        /// </summary>
        public aisDefectParamValue[] DefectValues
        {
            get
            {
                // Takes the level-1 children of the two root nodes of treeListDefParams, first
                // group first. This needs both root nodes to exist, which FillInTree provides once
                // a defect is loaded. Nodes[0] children are the ones gated by CDefParam, and
                // Nodes[1] children hold the numeric values.
                var list = new List<aisDefectParamValue>();
                foreach (TreeListNode item in treeListDefParams.Nodes[0].Nodes)
                    list.Add(item.GetValue(0) as aisDefectParamValue);
                foreach (TreeListNode item in treeListDefParams.Nodes[1].Nodes)
                    list.Add(item.GetValue(0) as aisDefectParamValue);
                return list.ToArray();
            }
        }

        /// <summary>
        /// Дата обнаружения дефекта
        /// </summary>
        public DateTime DefectDate
        {
            // The time part is dropped, so only the calendar day is returned.
            get { return deDefect.DateTime.Date; }
        }

        /// <summary>
        /// Перечень идентификаторов конструкций
        /// </summary>
        public short[] ConstructionList
        {
            get
            {
                // Reads the focused construction node, so a node must be focused when this is
                // called.
                var constrNode = (aisIssoDefectsTreeNode)treeListGrConstr.FocusedNode.GetValue(0);

                // Returns sentinel arrays. It gives {-32768} (short.MinValue) when the node is not
                // per construction, {-1} for "whole structure", and otherwise the ids of the
                // checked items. For example, items 3, 5 and 7 with 3 and 7 checked give {3, 7}.
                // With nothing checked the result is an empty array.
                if (!constrNode.IsForConstr) return new short[] { -32768 };
                if (checkEditAllIsso.Checked) return new short[] { -1 };


                var list = new System.Collections.Generic.List<short>();
                foreach (CheckedListBoxItem item in cbConstruction.Properties.Items)
                
                    if (item.CheckState == CheckState.Checked) list.Add((item.Value as aisConstrItem).ItemId);

                 return list.ToArray();
            }
        }

        //! Меню панели представления дефектов 
        private void InitMenu()
        {
            // Builds the menu in this order: collapse/expand item, separator, full-tree toggle.
            itemExpanded = menuTreeGrConstr.Items.Add("Свернуть элементы");
            menuTreeGrConstr.Items.Add("-");
            itemFilter = menuTreeGrConstr.Items.Add("Полное дерево конструкций", AisClientModuleIssoView.Properties.Resources.allListSmall);
            itemFilter.Click += (sender, e) =>
            {
                // Flips the mode, refilters treeListGrConstr for the current structure, and marks
                // full-tree mode with a bold font.
                visibleMode = visibleMode == aisIssoDefectsTreeNode.VisibleMode.forResultOnly ? aisIssoDefectsTreeNode.VisibleMode.forResult : aisIssoDefectsTreeNode.VisibleMode.forResultOnly;
                defTree.FilterTree(treeListGrConstr, cIsso, visibleMode);
                if (visibleMode == aisIssoDefectsTreeNode.VisibleMode.forResult)
                    itemFilter.Font = new System.Drawing.Font(itemFilter.Font, System.Drawing.FontStyle.Bold);
                else
                    itemFilter.Font = new System.Drawing.Font(itemFilter.Font, System.Drawing.FontStyle.Regular);
            };

            // The item handlers below are attached after the menu is assigned; the menu is only
            // shown later on right click.
            treeListGrConstr.ContextMenuStrip = menuTreeGrConstr;
            itemExpanded.Click += (sender, e) =>
            {
                // Expanded is true when any root node is expanded, so a mixed tree is collapsed
                // completely.
                if (Expanded) treeListGrConstr.CollapseAll();
                else treeListGrConstr.ExpandAll();
            };
            // Sets the initial caption. Later changes come from the AfterExpand/AfterCollapse
            // handlers wired in InitializeComponent.
            nodeExpandedChanged(null, null);
        }

        private bool Expanded
        {
            get
            {
                // Only root nodes are checked; expansion of deeper nodes does not count.
                foreach (TreeListNode node in treeListGrConstr.Nodes)
                    if (node.Expanded) return true;
                return false;
            }
        }

        /// <summary>
        /// Конструктор вызова формы для добавления новой записи о дефекте
        /// </summary>
        /// <param name="text">Тип формы (дефекты сооружения, дефекты доп. разворота ИССО)</param>
        /// <param name="cIsso">Сооружение, по которой выполняется работа</param>
        /// <param name="lastDate">Дата последней записи по дефекту</param>
        /// <param name="lastCGrConstr">Идентификатор последней выбранной конструкции</param>
        public ais7FormNewDefect(AisModuleCore.aisModule module, string text, int cIsso, DateTime lastDate, int lastCGrConstr) : base(module)
        {
            // Constructor for a new record. It can restore the last used construction and date.
            InitializeComponent();
            Text = text + " - добавление новой записи";
            // The memo lengths come from the database sizes of the L_DEF and W_DEF columns of
            // I_DEF_MOD, so typed text cannot exceed what the columns can store.
            repositoryItemMemoEditLdef.MaxLength = (int)aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo("I_DEF_MOD")["L_DEF"].Size;
            repositoryItemMemoEditWdef.MaxLength = (int)aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo("I_DEF_MOD")["W_DEF"].Size;

            // Stores the designer widths in Tag so listBoxControlDefects_SelectedValueChanged can
            // restore them after FillInTree. Only this constructor stores them; elsewhere Tag
            // stays null and widths are left as they are.
            foreach (TreeListColumn item in treeListDefParams.Columns)
                item.Tag = item.Width;

            // defValues must exist before init, because init focuses nodes and wires handlers that
            // read it.
            defValues = new aisDefectParamValues();
            init(cIsso);
            deDefect.Properties.MinValue = aisConstants.MinDate;

            // -1 means there is no previous construction. The node is focused only if it is found
            // and visible under the current filter. Focusing raises FocusedNodeChanged, which
            // refills the defect list.
            if (lastCGrConstr != -1)
            {
                var node = defTree.LocateNode(lastCGrConstr);
                if ((node != null) && (node.NodeInTree.Visible))
                    treeListGrConstr.FocusedNode = node.NodeInTree;
            }

            // DateTime.MinValue from the caller means there is no previous date, so the editor
            // falls back to the application's minimum date.
            if (lastDate != DateTime.MinValue)
                deDefect.DateTime = lastDate;
            else
                deDefect.DateTime = aisConstants.MinDate;

            // Recomputes the create button state after focus and date changes.
            setCreateEnabled();

            // Spell checking is attached each time an editor of the additional-info grid opens.
            vGridControlDopDefInfo.ShownEditor += vGridControlDopDefInfo_ShownEditor;
        }

        private void repositoryItemMemoEditWdef_BeforeShowMenu(object sender, BeforeShowMenuEventArgs e)
        {
            // Adds the "Дополняющие параметры" item only on the first call and remembers its
            // index.
            if (adParamsMenu == -1)
                adParamsMenu = e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Дополняющие параметры", repositoryItemMemoEditWdef_DoubleClick));

            // Enables the item only when the focused defect has a non-empty wDef. That is the same
            // text the double-click handler splits into choices.
            e.Menu.Items[adParamsMenu].Enabled = !String.IsNullOrEmpty((listBoxControlDefects.FocusedNode == null) || (listBoxControlDefects.FocusedNode.Level == 0) ? "" : (listBoxControlDefects.FocusedNode.GetValue(0) as aisDefectItem).wDef);
        }
        
        private void vGridControlDopDefInfo_ShownEditor(object sender, EventArgs e)
        {
            // Turns on as-you-type checking and the spelling context menu for the editor that was
            // just opened.
            var editor = vGridControlDopDefInfo.ActiveEditor;
            spellChecker.SpellCheckMode = DevExpress.XtraSpellChecker.SpellCheckMode.AsYouType;
            spellChecker.SetShowSpellCheckMenu(editor, true);
            // Each handler is removed before it is added, so repeated editor openings leave
            // exactly one subscription per event.
            spellChecker.CheckCompleteFormShowing -= spellChecker_CheckCompleteFormShowing;
            spellChecker.CheckCompleteFormShowing += spellChecker_CheckCompleteFormShowing;
            spellChecker.SpellingFormShowing -= spellChecker_SpellingFormShowing;
            spellChecker.SpellingFormShowing += spellChecker_SpellingFormShowing;

            spellChecker.Check(editor);
            spellChecker.FinishCheckingMainPart -= spellChecker_FinishCheckingMainPart;
            spellChecker.FinishCheckingMainPart += spellChecker_FinishCheckingMainPart;
        }

        void spellChecker_FinishCheckingMainPart(object sender, FinishCheckingMainPartEventArgs e)
        {
            // Stops checking after the main part, so the remaining part of the text is not
            // checked.
            e.NeedCheckRemainingPart = false;
        }

        void spellChecker_SpellingFormShowing(object sender, SpellingFormShowingEventArgs e)
        {
            // Marking Handled suppresses the library's spelling dialog, so errors appear only
            // through as-you-type marking and the context menu.
            e.Handled = true;
        }

        void spellChecker_CheckCompleteFormShowing(object sender, FormShowingEventArgs e)
        {
            // Marking Handled suppresses the check-complete message as well.
            e.Handled = true;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Refreshes the "whole structure" checkbox and the construction combo for the focused
            // node. The node's flags and MinDate are final by now.
            refreshNConstrVisible();

            // MinRowAutoHeight is 16 in the designer, so the memo rows become 32 high and the
            // repair rows 24 (16 * 1.5, truncated).
            editorRowLDEF.Height = vGridControlDopDefInfo.OptionsView.MinRowAutoHeight*2;
            editorRowWDEF.Height = vGridControlDopDefInfo.OptionsView.MinRowAutoHeight * 2;
            editorRow3.Height = (int)(vGridControlDopDefInfo.OptionsView.MinRowAutoHeight * 1.5);
            editorRow4.Height = (int)(vGridControlDopDefInfo.OptionsView.MinRowAutoHeight * 1.5);
        }
        //! Переход на заданный дефект (если существует) в конструкции
        DevExpress.XtraTreeList.Nodes.TreeListNode locateDefNode(int cDefect)
        {
            // Searches only root nodes and their direct children. On a match it expands the parent
            // and focuses the child, which fires listBoxControlDefects_SelectedValueChanged and
            // loads that defect's parameters. Returns null when the defect is not under the
            // current construction.
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in listBoxControlDefects.Nodes)
               foreach (DevExpress.XtraTreeList.Nodes.TreeListNode item in node.Nodes)
                   if ((item.GetValue(0) as aisDefectItem).cDefect == cDefect)
                   {
                       node.Expanded = true;
                       listBoxControlDefects.FocusedNode = item;
                       return item;
                   }
            return null;
        }

        /// <summary>
        /// Конструктор вставки записи о дефекте сооружения
        /// Основное отличие от предыдущего конструктора - переход на конструкцию, по которой была ранее создана запись о дефекте.
        /// </summary>
        /// <param name="text">Тип формы (дефекты сооружения, дефекты доп. разворота ИССО)</param>
        /// <param name="cIsso">Сооружение, по которой выполняется работа</param>
        /// <param name="cDefect">Идентификатор дефекта</param>
        /// <param name="cGrConstr">Идентификатор конструкции</param>
        /// <param name="lDef">Местоположение дефекта</param>
        /// <param name="wDef">Дополнительная информация по дефекту</param>
        /// <param name="cRem">Идентификатор прямой ремонтной работы</param>
        /// <param name="vRem">Объем ремонтной работы</param>
        /// <param name="DefParams">Определяющие параметры</param>
        public ais7FormNewDefect(AisModuleCore.aisModule module, string text, int cIsso, int cDefect, int cGrConstr, string lDef, string wDef, int cRem, double vRem, DataTable DefParams) : base(module)
        {
            // Constructor for inserting a copy of an existing record: same construction, defect,
            // texts, repair work and parameter values.
            InitializeComponent();
            Text = text + " - вставка записи";
            repositoryItemMemoEditLdef.MaxLength = (int)aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo("I_DEF_MOD")["L_DEF"].Size;
            repositoryItemMemoEditWdef.MaxLength = (int)aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo("I_DEF_MOD")["W_DEF"].Size;

            defValues = new aisDefectParamValues();
            init(cIsso);
            // -1 means the source record had no repair work, so the repair rows stay empty.
            if (cRem != -1)
            {
                editorRow3.Properties.Value = cRem;
                editorRow4.Properties.Value = vRem;
                // UpdateVolumeRow rereads editorRow3, enables or disables the volume row and sets
                // its caption. For a special work it clears the volume that was just assigned.
                UpdateVolumeRow(editorRow3.Properties.RowEdit as RepositoryItemLookUpEdit);
            }

            // The result is used directly, so the construction must be present in the tree.
            // Focusing comes before locateDefNode because the focus change refills the list that
            // locateDefNode searches.
            var node = defTree.LocateNode(cGrConstr);
            treeListGrConstr.FocusedNode = node.NodeInTree;
            locateDefNode(cDefect);

            editorRowLDEF.Properties.Value = lDef;
            editorRowWDEF.Properties.Value = wDef;

            // Keeps the rows with a non-null Value, in table order, for the copy loop below.
            var rows = DefParams.Select("Value is not null");

            // Builds parameters from every row and fills treeListDefParams. A throwaway TreeList
            // takes the info part, so treeListDefParamsInfo keeps what locateDefNode loaded.
            var valuesCopy = new aisDefectParamValues();
            foreach (DataRow row in DefParams.Rows)
            {
                var dpv = aisDefectParamValue.FromIDefDescr(cDefect, cGrConstr, row);
                valuesCopy.Add(dpv);
            }

            valuesCopy.FillInTree(new TreeList(), treeListDefParams);

            // Pairs by position: the i-th row with a value goes to the i-th child of Nodes[1]. For
            // example, values [null, 2.5, 4.0] give rows [2.5, 4.0], so child 0 gets 2.5 and child
            // 1 gets 4.0.
            for (int i = 0; i < rows.Count(); i++)
            {
                var val = (aisDefectParamValue)treeListDefParams.Nodes[1].Nodes[i].GetValue(0);
                // Writes the value through the shared defValues, then refreshes the node so the
                // cell and its NaN colouring update.
                val.SetItemValue(defValues, Convert.ToDouble(rows[i]["value"]));
                aisDefectParamValuesEx.UpdateValues(val, treeListDefParams.Nodes[1].Nodes[i]);
            }

            // Focus changed after init, so the construction controls and the create button are
            // recomputed.
            refreshNConstrVisible();
            setCreateEnabled();
        }

        /// <summary>
        /// Конструктор редактирования записи о дефекте
        /// </summary>
        /// <param name="text">Тип формы (дефекты сооружения, дефекты доп. разворота ИССО)</param>
        /// <param name="cIsso">Сооружение, по которой выполняется работа</param>
        /// <param name="lastDate">Дата последней записи по дефекту</param>
        /// <param name="cDefect">Идентификатор дефекта</param>
        /// <param name="cGrConstr">Идентификатор конструкции</param>
        /// <param name="minDate">минимальная дата модификации записи по дефекту</param>
        /// <param name="lDef">Местоположение дефекта</param>
        /// <param name="wDef">Дополнительная информация по дефекту</param>
        /// <param name="cRem">Идентификатор прямой ремонтной работы</param>
        /// <param name="vRem">Объем ремонтной работы</param>
        public ais7FormNewDefect(AisModuleCore.aisModule module, string text, int cIsso, DateTime lastDate, int cDefect, int cGrConstr, DateTime minDate, string lDef, string wDef, int cRem, double vRem) : base(module)
        {
            // Constructor for editing a record. The construction and defect are fixed, and the
            // date must be later than minDate.
            InitializeComponent();
            Text = text + " - редактирование записи";
            repositoryItemMemoEditLdef.MaxLength = (int)aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo("I_DEF_MOD")["L_DEF"].Size;
            repositoryItemMemoEditWdef.MaxLength = (int)aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo("I_DEF_MOD")["W_DEF"].Size;

            defValues = new aisDefectParamValues();
            init(cIsso);
            // Assigned after init. refreshNConstrVisible calls made during init still see
            // aisConstants.MinDate; later calls see minDate and hide the construction choices
            // unless the two are equal.
            MinDate = minDate;
            if (cRem != -1)
            {
                editorRow3.Properties.Value = cRem;
                editorRow4.Properties.Value = vRem;
                UpdateVolumeRow(editorRow3.Properties.RowEdit as RepositoryItemLookUpEdit);
            }

            var node = defTree.LocateNode(cGrConstr);
            treeListGrConstr.FocusedNode = node.NodeInTree;
            // Both trees are disabled after focusing so the user cannot switch to another
            // construction or defect.
            treeListGrConstr.Enabled = false;
            locateDefNode(cDefect);
            listBoxControlDefects.Enabled = false;

            // Defaults to today when today is after MinDate, otherwise to the day after MinDate.
            // For example, MinDate equal to today gives tomorrow. The minimum value is one day
            // after MinDate because create rejects dates on or before it.
            if (DateTime.Today > MinDate)
                deDefect.DateTime = DateTime.Today;
            else
                deDefect.DateTime = MinDate.AddDays(1);
            
            deDefect.Properties.MinValue = MinDate.AddDays(1);

            editorRowLDEF.Properties.Value = lDef;
            editorRowWDEF.Properties.Value = wDef;

            // The caller's last date replaces the default only when it is given and not earlier
            // than that default.
            if ((lastDate != DateTime.MinValue) && (lastDate >= deDefect.DateTime))
                deDefect.DateTime = lastDate;


            setCreateEnabled();
        }

        private bool specialWork
        {
            get
            {
                // True only when a work is chosen and aisRem classifies it as special. Special
                // works need no volume.
                var value = editorRow3.Properties.Value;
                return (value != null) && aisRem.IsSpecial((ais7EnumRem)value);
            }
        }

        /// <summary>
        /// Ignores the sender and rereads the value stored in editorRow3.
        /// </summary>
        protected void UpdateVolumeRow(RepositoryItemLookUpEdit sender)
        {
            UpdateVolumeRow(editorRow3.Properties.Value);
        }

        /// <summary>
        /// Uses the in-place editor's EditValue, which is newer than the row value while the user
        /// is still editing.
        /// </summary>
        protected void UpdateVolumeRow(LookUpEdit sender)
        {
            UpdateVolumeRow(sender.EditValue);
        }

        protected void UpdateVolumeRow(object value)
        {
            // The volume row is enabled only for a present, non-empty, non-special work.
            var isSpecial = (value != null) && aisRem.IsSpecial((ais7EnumRem)value);
            editorRow4.Enabled =
                (value != null) &&
                (value.ToString() != "") &&
                !isSpecial;

            if (editorRow4.Enabled)
            {
                // Looks up the chosen ais7DefRemontRab row to put its unit into the caption, for
                // example "Объем ремонтной работы, m3" when nUnit is "m3".
                var rep = (ais7DefRemontRab)(editorRow3.Properties.RowEdit as RepositoryItemLookUpEdit).GetDataSourceRowByKeyValue(value);
                editorRow4.Properties.Caption = "Объем ремонтной работы, " + rep.nUnit;
            }

            else
            {

                if (isSpecial) editorRow4.Properties.Caption = "Объем ремонтной работы не требуется";
                else editorRow4.Properties.Caption = "Объем ремонтной работы";

                // Clears the volume whenever the row is disabled, so create never sees a volume
                // without a usable work.
                editorRow4.Properties.Value = null;
            }

            // Writes the value back so the row holds what the editor shows.
            editorRow3.Properties.Value = value;
        }

        //! Инициализация компонентов и обработчиков
        protected void init(int cIsso)
        {
            // init order: menu, repair-work editor, validation, other editors, tree filling, the
            // first defect list, then the event handlers.
            InitMenu();
            
            vGridControlDopDefInfo.UpdateGridControlView(false);

            // The repair-work lookup is built here rather than in the designer. It uses data from
            // ais7DefRemontRab.GetList(), value cRem and display nRem. An extra button is added
            // after the dropdown, so it gets index 1.
            editorRow3.Properties.RowEdit = new RepositoryItemLookUpEdit();
            editorRow3.Height = vGridControlDopDefInfo.OptionsView.MinRowAutoHeight;
            (editorRow3.Properties.RowEdit as RepositoryItemLookUpEdit).NullText = "[нет данных]";
            (editorRow3.Properties.RowEdit as RepositoryItemLookUpEdit).DataSource = ais7DefRemontRab.GetList();
            (editorRow3.Properties.RowEdit as RepositoryItemLookUpEdit).ValueMember = "cRem";
            (editorRow3.Properties.RowEdit as RepositoryItemLookUpEdit).DisplayMember = "nRem";
            (editorRow3.Properties.RowEdit as RepositoryItemLookUpEdit).Columns.Add(new LookUpColumnInfo("nRem", "Прямая ремонтная работа"));
            (editorRow3.Properties.RowEdit as RepositoryItemButtonEdit).Buttons.Add(new EditorButton());

            (editorRow3.Properties.RowEdit as RepositoryItemLookUpEdit).ButtonClick += (sender, e) =>
            {
                // Only the extra button (index 1) opens the catalog, and only while a defect row
                // (level 1) is focused.
                if ((e.Button.Index == 1) && (listBoxControlDefects.FocusedNode != null) && (listBoxControlDefects.FocusedNode.Level == 1))
                {
                    var def = (aisDefectItem)listBoxControlDefects.FocusedNode.GetValue(0);
                    // The S_REM table's type selects the catalog form. The structure, -1, the
                    // defect and the construction are passed as arguments, and null comes back
                    // when nothing is selected.
                    var table = aisDataTableDriver.Create("S_REM");
                    aisListItem<int>[] rems;

                    rems = aisAppCoordinator.Instance.GetModule<aisDatabaseUI>().ShowForm(Module, ais7CatalogFormMode.Selection, 
                        new object[] { cIsso, -1, def.cDefect, CGrConstr }, table.GetType());
                    if (rems != null)
                    {

                        vGridControlDopDefInfo.BeginDataUpdate();
                        // Only the first selected work is used; the grid update is wrapped in
                        // Begin/EndDataUpdate.
                        editorRow3.Properties.Value = rems.First().Id;
                        vGridControlDopDefInfo.EndDataUpdate();
                    }
                    // Runs after every catalog visit, so caption and volume state follow the row
                    // value even when the selection was cancelled.
                    UpdateVolumeRow(editorRow3.Properties.RowEdit as RepositoryItemLookUpEdit);
                }
            };

            editorRow3.Properties.RowEdit.EditValueChanged += (sender, e) =>
           {
               // The sender is the in-place LookUpEdit, so its current EditValue drives the volume
               // row.
               UpdateVolumeRow(sender as LookUpEdit);
           };

            // Stays disabled until a non-special work is chosen.
            editorRow4.Enabled = false;

            repositoryItemSpinEdit1.ValidateOnEnterKey = true;
            repositoryItemSpinEdit1.Validating += (sender, e) =>
           {
               // Rejects zero and negative volumes. An empty field passes, so the volume can be
               // left blank.
               e.Cancel = ((sender as SpinEdit).Text != null) && ((sender as SpinEdit).Text != "") && ((sender as SpinEdit).Value <= 0);
           };
           
            vGridControlDopDefInfo.ValidatingEditor += (sender, e) =>
           {
               // Supplies the message shown when the volume editor fails validation.
               e.ErrorText = "Объем рем. работы должен быть больше нуля";
           };

            // The date editor treats aisConstants.MinDate as its null date.
            deDefect.Properties.NullDate = aisConstants.MinDate;

            spinEditCategory.NullText = "";
            spinEditValue.NullText = "[укажите значение]";
            // Fills the area when shown by refreshDefList for a construction without defects.
            panelNoDefects.Dock = DockStyle.Fill;
            this.cIsso = cIsso;
            cbConstruction.Properties.SelectAllItemCaption = "(Выбрать все)";
            // Any change of the checked constructions recomputes the create button.
            cbConstruction.EditValueChanged += (sender, e) =>
            {
                setCreateEnabled();
            };

            

            treeListGrConstr.UpdateTreeListView();
            treeListDefParamsInfo.UpdateTreeListView();
            treeListDefParams.UpdateTreeListView();
            listBoxControlDefects.UpdateTreeListView();
            treeListGrConstr.UpdateTreeListView();
            // Fills the full construction tree, then hides nodes according to the structure and
            // visibleMode.
            defTree.FillTree(treeListGrConstr, false);
            defTree.FilterTree(treeListGrConstr, cIsso, visibleMode);

            // Focusing another construction rebuilds the defect list for it.
            treeListGrConstr.FocusedNodeChanged += (sender, e) =>
            {
                refreshDefList(e.Node);
            };

            // The first list uses the first visible root node. refreshDefList does nothing when no
            // node is visible.
            refreshDefList(treeListGrConstr.Nodes.OfType<TreeListNode>().ToList().Where(item => item.Visible).ToList().FirstOrDefault());

            // Defaults to Cancel, so any close other than a confirmed create reports Cancel.
            DialogResult = DialogResult.Cancel;
            buttonCancel.Click += (sender, e) => { Close(); };

            listBoxControlDefects.FocusedNodeChanged += listBoxControlDefects_SelectedValueChanged;
            treeListDefParamsInfo.DoubleClick += (sender, e) =>
            {
                // Double-clicking a qualitative parameter in the info tree copies it into the
                // first child of the first group. The button is then rechecked because that
                // child's CDefParam may no longer be -1.
                if ((treeListDefParamsInfo.FocusedNode != null) && (treeListDefParamsInfo.FocusedNode.GetValue(0) is aisDefectParamValue) && (treeListDefParamsInfo.FocusedNode.GetValue(0) as aisDefectParamValue).IsQual)
                {
                    var node = treeListDefParamsInfo.FocusedNode;
                    var val = (aisDefectParamValue)node.GetValue(0);

                    var node1 = treeListDefParams.Nodes[0].Nodes[0];
                    var val1 = (aisDefectParamValue)node1.GetValue(0);
                    val1.Copy(val);
                    aisDefectParamValuesEx.UpdateValues(val1, node1);
                    setCreateEnabled();
                }
            };

            treeListDefParams.ValidatingEditor += (sender, e) =>
            {
                // A value must lie within [minV, maxV]; for example with 0 and 10, entering 12.5
                // fails. Category cells must be integers from 0 to 4.
                if (treeListDefParams.FocusedColumn == treeListColumnValue)
                {
                    var val = (aisDefectParamValue)treeListDefParams.FocusedNode.GetValue(0);
                    e.Valid = !(Convert.ToDouble(e.Value) > val.maxV) && !(Convert.ToDouble(e.Value) < val.minV);
                    e.ErrorText = String.Format("Значение должно находиться в диапазоне {0:f3} - {1:f3}", val.minV, val.maxV);
                }

                if ((treeListDefParams.FocusedColumn == treeListColumnB1) ||
                    (treeListDefParams.FocusedColumn == treeListColumnD1) ||
                    (treeListDefParams.FocusedColumn == treeListColumnR1))
                {
                    e.Valid = (Convert.ToInt32(e.Value) <= 4) && !(Convert.ToInt32(e.Value) < 0);
                    e.ErrorText = "Значение категории должно находиться в диапазоне от 0 до 4";
                }
            };


            spinEditValue.EditValueChanged += (sender, e) =>
            {
                // Writes the new number into the focused parameter and refreshes its row. Entering
                // values for all numeric parameters is what clears the NaN block in
                // setCreateEnabled.
                var val_d = (aisDefectParamValue)treeListDefParams.FocusedNode.GetValue(0);
                var val_ = Convert.ToDouble((sender as SpinEdit).EditValue);
                
                val_d.SetItemValue(defValues, val_);
                aisDefectParamValuesEx.UpdateValues(val_d, treeListDefParams.FocusedNode);
                setCreateEnabled();
            };

            spinEditCategory.EditValueChanged += (sender, e) =>
            {
                // The column name decides which category is set. Categories do not affect the
                // create button, so no recheck follows.
                var val_ = Convert.ToInt16((sender as SpinEdit).EditValue);
                var val_d = (aisDefectParamValue)treeListDefParams.FocusedNode.GetValue(0);

                if (treeListDefParams.FocusedColumn.Name == "treeListColumnB1") val_d.B1 = val_;
                if (treeListDefParams.FocusedColumn.Name == "treeListColumnD1") val_d.D1 = val_;
                if (treeListDefParams.FocusedColumn.Name == "treeListColumnR1") val_d.R1 = val_;
            };

            yesNoEditor.EditValueChanged += (sender, e) =>
            {
                // Only G1 is writable; the handler does nothing for other columns.
                var val_ = (sender as CustomCheckEdit).Checked;

                var val_d = (aisDefectParamValue)treeListDefParams.FocusedNode.GetValue(0);

                if (treeListDefParams.FocusedColumn.Name == "treeListColumnG1") val_d.G1 = val_;
            };

            teReadOnly.ReadOnly = true;
            treeListDefParams.CustomNodeCellEdit += (sender, e) =>
            {
                // The value column is editable only in level-1 rows under the second root, which
                // holds the numeric parameters. Other rows get the read-only text editor.
                if (e.Column.Name == "treeListColumnValue")
                    if ((e.Node.Level == 1) && (e.Node.ParentNode == treeListDefParams.Nodes[1]))
                        e.RepositoryItem = spinEditValue;
                    else
                        e.RepositoryItem = teReadOnly;


                // Category columns get the integer spin editor in parameter rows and read-only
                // text in group rows.
                if ((e.Column.Name == "treeListColumnB1") || (e.Column.Name == "treeListColumnD1") || (e.Column.Name == "treeListColumnR1"))
                    if (e.Node.Level == 1)
                        e.RepositoryItem = spinEditCategory;
                    else
                        e.RepositoryItem = teReadOnly;

                // G1 is editable only where the row's G value is true. G and other G1 cells use
                // the read-only check, and group rows use read-only text.
                if (e.Column.Name == "treeListColumnG1" || e.Column.Name == "treeListColumnG")
                    if (e.Node.Level == 1)
                        if ((e.Column.Name == "treeListColumnG1") && (e.Node.GetValue(treeListColumnG.AbsoluteIndex) != null) && (bool)e.Node.GetValue(treeListColumnG.AbsoluteIndex))
                            e.RepositoryItem = yesNoEditor;
                        else
                            e.RepositoryItem = yesNoEditorRo;
                    else
                        e.RepositoryItem = teReadOnly;
            };

            cbConstruction.EditValueChanged += (sender, e) => { setCreateEnabled(); };
            // Toggling "whole structure" and changing the date also recompute the button; the
            // combo changes are already handled.
            checkEditAllIsso.CheckedChanged += (sender, e) => { setCreateEnabled(); };
            deDefect.DateTimeChanged += (sender, e) => { setCreateEnabled(); };
            setCreateEnabled();
            buttonCreate.Click += (sender, e) =>
            {
                // Checks run in order: a work without volume (unless special) or a volume without
                // work; then the date; then the date confirmation; then the load-impact
                // confirmation. For example, a non-special work with an empty volume shows a
                // warning and the form stays open.
                if (((editorRow3.Properties.Value != null) && !specialWork && (editorRow4.Properties.Value == null)) || ((editorRow4.Properties.Value != null) && (editorRow3.Properties.Value == null)))
                    MessageBox.Show("Прямая ремонтная работа не может быть указана без указания её объема", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if ((MinDate != DateTime.MinValue) && (deDefect.DateTime <= MinDate))
                    MessageBox.Show(String.Format("Вы не можете ввести модификацию дефекта датой раньше или равной дате последней корректировки ({0})", MinDate.ToShortDateString()), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                {
                    if (MessageBox.Show(String.Format("Дате обнаружения будет присвоено значение {0}. Последующее изменение значения даты невозможно. Продолжить?", DefectDate.ToShortDateString()), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
                        return;

                    // Asks only when some parameter has both G and G1 set. Answering No keeps the
                    // form open.
                    if ((DefectValues.Length > 0) && DefectValues.ToList().Where(item => item.G && item.G1).Count() > 0 && MessageBox.Show("Данный дефект будет введен с признаком влияния на грузоподъемность конструкции. Соответственно это влияние необходимо будет каким-то образом учитывать при создании и обосновании данных к расчету пропуска нагрузки. Продолжить с сохранением признака влияния на грузоподъемность?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        return;

                    DialogResult = DialogResult.OK;
                    Close();

                }
            };
            treeListDefParams.CustomDrawNodeCell += (sender, e) =>
            {
                // Styling applies to parameter rows only. The switch uses VisibleIndex, so it
                // relies on the column order that listBoxControlDefects_SelectedValueChanged
                // restores.
                if (e.Node.Level == 1)
                {
                    switch (e.Column.VisibleIndex)
                    {
                        case 1:
                            // Qualitative values are greyed in the value column; numeric values
                            // still missing (NaN) are shown in red.
                            if ((e.Node.GetValue(0) as aisDefectParamValue).IsQual)
                                e.Appearance.BackColor = System.Drawing.Color.LightGray;
                            else if (Double.IsNaN((e.Node.GetValue(0) as aisDefectParamValue).ItemValue))
                                e.Appearance.ForeColor = System.Drawing.Color.Red;
                            break;
                        case 0:
                            // A parameter whose CDefParam is still -1 has its name shown in red,
                            // matching the condition that blocks creation.
                            if ((e.Node.GetValue(0) as aisDefectParamValue).CDefParam == -1)
                                e.Appearance.ForeColor = System.Drawing.Color.Red;
                            break;
                        default:
                            // The B, D, R and G reference columns are greyed to set them apart
                            // from the editable columns.
                            if ((e.Column.Name == "treeListColumnB") || (e.Column.Name == "treeListColumnD") || (e.Column.Name == "treeListColumnR") || e.Column.Name == "treeListColumnG")
                                e.Appearance.BackColor = System.Drawing.Color.LightGray;
                            break;
                    }
                }
            };
        }
        
        public void setCreateEnabled()
        {
            // Requires a date not earlier than aisConstants.MinDate and a non-empty info tree.
            // When parameters are loaded, every first-group child needs CDefParam != -1 and every
            // second-group child a number. A visible construction combo also needs a choice or the
            // "whole structure" box.
            bool enComplete = (deDefect.DateTime >= AisSysUtils.aisConstants.MinDate) && (treeListDefParamsInfo.Nodes.Count > 0);
            if (treeListDefParams.Nodes.Count > 0)
            {
                foreach (TreeListNode node in treeListDefParams.Nodes[0].Nodes)
                    enComplete &= ((node.GetValue(0) as aisDefectParamValue).CDefParam != -1);
                bool enable = true;
                foreach (TreeListNode node in treeListDefParams.Nodes[1].Nodes)
                    enable &= !Double.IsNaN((node.GetValue(0) as aisDefectParamValue).ItemValue);

                enComplete &= enable;
            }

            if (cbConstruction.Visible)
                enComplete &= ((cbConstruction.Text != "") || checkEditAllIsso.Checked);

            // Keeps the checkbox and the combo exclusive. Checking "whole structure" clears and
            // disables the combo; a non-empty combo unchecks and disables the checkbox.
            if (checkEditAllIsso.Checked)
            {
                cbConstruction.Enabled = false;
                cbConstruction.EditValue = "";
            }
            else
                cbConstruction.Enabled = true;

            if ((cbConstruction.EditValue != null) && (cbConstruction.EditValue.ToString() != ""))
            {
                checkEditAllIsso.Checked = false;
                checkEditAllIsso.Enabled = false;
            }
            else
                checkEditAllIsso.Enabled = true;

            buttonCreate.Enabled = enComplete;
        }

        //! Установка значений параметров дефекта
        private void listBoxControlDefects_SelectedValueChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            // Only a defect row loads parameters; a header or empty focus clears both parameter
            // trees.
            if ((listBoxControlDefects.FocusedNode != null) && (listBoxControlDefects.FocusedNode.Level == 1))
            {
                var def = (aisDefectItem)listBoxControlDefects.FocusedNode.GetValue(0);
                var constr = def.Parent;
                // Reloads the shared collection for this defect and its construction, then fills
                // the info tree and the editable tree.
                defValues.Refresh(def.cDefect, constr.CGrConstr);
                defValues.FillInTree(treeListDefParamsInfo, treeListDefParams);
                // The editable category and flag columns are hidden for defects locked for expert
                // input.
                treeListColumnB1.Visible = !def.LockExpert;
                treeListColumnD1.Visible = !def.LockExpert;
                treeListColumnR1.Visible = !def.LockExpert;
                treeListColumnG1.Visible = !def.LockExpert;
                // Setting VisibleIndex to i puts the visible columns back in designer order.
                // Widths come from the values stored in Tag by the new-record constructor.
                for (int i = 0; i < treeListDefParams.Columns.Count; i++)
                {
                    if (treeListDefParams.Columns[i].Visible)
                        treeListDefParams.Columns[i].VisibleIndex = i;
                    if (treeListDefParams.Columns[i].Tag != null)
                        treeListDefParams.Columns[i].Width = (int)treeListDefParams.Columns[i].Tag;
                }
            }
            else
            {
                treeListDefParams.Nodes.Clear();
                treeListDefParamsInfo.Nodes.Clear();
            }
            setCreateEnabled();
        }
        //! Обновление списка характерных дефектов выбранной конструкции
        private void refreshDefList(TreeListNode treeNode)
        {
            // Null when no construction is visible or focused; the current list is then left
            // unchanged.
            if (treeNode == null) return;

            var node = (aisIssoDefectsTreeNode)treeNode.GetValue(0);

            listBoxControlDefects.BeginUpdate();
            listBoxControlDefects.Nodes.Clear();
            // The construction's own defects go under a "Характерные дефекты" header, sorted by
            // cDefect. Then each child of type Item gets its own root with its sorted defects,
            // even when it has none. Other child types are skipped.
            if (node.DefectList.Count > 0)
            {
                var defectNode = listBoxControlDefects.AppendNode(new object[] { "Характерные дефекты" }, null);
                foreach (aisDefectItem itemDefect in node.DefectList.OrderBy(i => i.cDefect))
                {
                    listBoxControlDefects.AppendNode(new object[] { itemDefect }, defectNode);
                }
                defectNode.Expanded = true;
            }

            foreach (aisIssoDefectsTreeNode itemNode in node.ChildrenNodes)
                if (itemNode.ItemType == aisIssoDefectsTreeNodeType.Item)
                {
                    var cNode = listBoxControlDefects.AppendNode(new object[] { itemNode }, null);
                    foreach (aisDefectItem itemDefect in itemNode.DefectList.OrderBy(i => i.cDefect))
                    {
                        listBoxControlDefects.AppendNode(new object[] { itemDefect }, cNode);
                    }
                }
            listBoxControlDefects.EndUpdate();

            

            // An empty list swaps in the "no defects" panel; otherwise the defect panel is brought
            // to the front.
            if (listBoxControlDefects.Nodes.Count == 0)
            {
                panelNoDefects.Show();
                label1.Show();
                panelNoDefects.BringToFront();
                label1.BringToFront();
                panelDefects.Hide();

            }
            else
            {
                panelDefects.Show();
                panelDefects.BringToFront();
                panelNoDefects.Hide();
            }

            // The construction choices depend on the focused node, so they are rebuilt along with
            // the button state.
            refreshNConstrVisible();
            setCreateEnabled();
        }
        private void refreshNConstrVisible()
        {
            // The checkbox is shown only while MinDate is the default and the node allows a
            // whole-structure record, and it is always reset to unchecked. The combo appears under
            // the same MinDate rule for per-construction nodes and is refilled from ConstrList,
            // which drops any earlier choice.
            if (treeListGrConstr.FocusedNode == null) return;
            
            var node = (aisIssoDefectsTreeNode)treeListGrConstr.FocusedNode.GetValue(0);
            checkEditAllIsso.Visible = ((MinDate == AisSysUtils.aisConstants.MinDate) && node.ForAllIssoAvailable);
            checkEditAllIsso.Checked = false;
            
            labelConstruction.Visible = ((MinDate == AisSysUtils.aisConstants.MinDate) && node.IsForConstr);
            cbConstruction.Visible = labelConstruction.Visible;
            if (cbConstruction.Visible)
            {
                cbConstruction.Properties.Items.Clear();
                cbConstruction.EditValue = null;
                cbConstruction.Properties.Items.AddRange(node.ConstrList(cIsso).ToArray());
            }
        }

        private void nodeExpandedChanged(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            // The caption offers the opposite of the current state; any expanded root counts as
            // expanded.
            if (Expanded)
                itemExpanded.Text = "Свернуть элементы";
            else
                itemExpanded.Text = "Развернуть элементы";
        }

        private void repositoryItemMemoEditWdef_DoubleClick(object sender, EventArgs e)
        {
            // Choices come from the focused defect's wDef split on ';'. Nothing happens for a
            // header row or an empty wDef.
            var wDef = (listBoxControlDefects.FocusedNode == null) || (listBoxControlDefects.FocusedNode.Level == 0) ? "" : (listBoxControlDefects.FocusedNode.GetValue(0) as aisDefectItem).wDef;

            if (!String.IsNullOrEmpty(wDef))
            {                
                // Writes into the memo that raised the event, or into the grid's active editor
                // when called from the menu.
                var editor = sender is MemoEdit ? sender as MemoEdit : vGridControlDopDefInfo.ActiveEditor;

                var arrayDopParam = wDef.Split(';');

                var frm = new ais7FormSelectFromList("Дополняющие параметры", true);

                for (int i = 0; i < arrayDopParam.Length; i++)
                    frm.Add(new ais7ListItem(i, arrayDopParam[i]), false);

                if ((frm.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK) && (frm.SelectedItems.Length > 0))
                {
                    // Joins the picks with "; ", uppercases the first letter and appends after the
                    // existing text, adding a period first. For example, existing "abc" with picks
                    // "x" and "y" gives "abc. X; y".
                    var text = String.Join("; ", frm.SelectedItems.ToList().ConvertAll(i => i.Name).ToArray());
                    var editVal = editor.EditValue == null ? "" : editor.EditValue.ToString().Trim();

                    if (!String.IsNullOrEmpty(editVal))
                    {
                        editVal = editVal.Trim();
                        if (editVal.Last() != '.') editVal += ".";
                    }

                    text = text.Substring(0, 1).ToUpper() + text.Substring(1);
                    editVal = !String.IsNullOrEmpty(editVal) ? editVal + " " + text : text;

                    editor.EditValue = editVal;
                }
            }
        }

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the validation provider, so disposing it releases that too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. It also wires the memo double-click and the
        /// construction tree's expand/collapse handlers. editorRow3 gets no editor here; init
        /// assigns its lookup. The order of treeListDefParams columns is the order later restored
        /// by VisibleIndex.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.buttonCreate = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelDefects = new System.Windows.Forms.Panel();
            this.listBoxControlDefects = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn6 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.splitterControl3 = new DevExpress.XtraEditors.SplitterControl();
            this.xtraTabControlParams = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageMain = new DevExpress.XtraTab.XtraTabPage();
            this.treeListDefParamsInfo = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn5 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.splitterControl2 = new DevExpress.XtraEditors.SplitterControl();
            this.treeListDefParams = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.spinEditValue = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.treeListColumnB = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnB1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.spinEditCategory = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.treeListColumnD = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnD1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnR = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnR1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnG = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnG1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.xtraTabPageAdditional = new DevExpress.XtraTab.XtraTabPage();
            this.vGridControlDopDefInfo = new DevExpress.XtraVerticalGrid.VGridControl();
            this.repositoryItemMemoEditLdef = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemMemoEditWdef = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.categoryRow1 = new DevExpress.XtraVerticalGrid.Rows.CategoryRow();
            this.editorRowLDEF = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.editorRowWDEF = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.categoryRow2 = new DevExpress.XtraVerticalGrid.Rows.CategoryRow();
            this.editorRow3 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.editorRow4 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.panelDopParams = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.checkEditAllIsso = new DevExpress.XtraEditors.CheckEdit();
            this.cbConstruction = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.panel4 = new System.Windows.Forms.Panel();
            this.deDefect = new DevExpress.XtraEditors.DateEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.labelConstruction = new System.Windows.Forms.Label();
            this.panelNoDefects = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this.treeListGrConstr = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.dxValidationProviderValue = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelDefects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControlDefects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlParams)).BeginInit();
            this.xtraTabControlParams.SuspendLayout();
            this.xtraTabPageMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListDefParamsInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListDefParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCategory)).BeginInit();
            this.xtraTabPageAdditional.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vGridControlDopDefInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEditLdef)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEditWdef)).BeginInit();
            this.panelDopParams.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAllIsso.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbConstruction.Properties)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deDefect.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDefect.Properties)).BeginInit();
            this.panelNoDefects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListGrConstr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProviderValue)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 983);
            this.panel2.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1965, 58);
            this.panel2.TabIndex = 15;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.buttonCreate);
            this.panel3.Controls.Add(this.buttonCancel);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(1432, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(533, 58);
            this.panel3.TabIndex = 9;
            // 
            // buttonCreate
            // 
            this.buttonCreate.Location = new System.Drawing.Point(5, 8);
            this.buttonCreate.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.buttonCreate.Name = "buttonCreate";
            this.buttonCreate.Size = new System.Drawing.Size(322, 44);
            this.buttonCreate.TabIndex = 11;
            this.buttonCreate.Text = "Добавить/редактировать";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(339, 8);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(170, 44);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Отмена";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panelDefects);
            this.panel1.Controls.Add(this.panelNoDefects);
            this.panel1.Controls.Add(this.splitterControl1);
            this.panel1.Controls.Add(this.treeListGrConstr);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1965, 983);
            this.panel1.TabIndex = 18;
            // 
            // panelDefects
            // 
            this.panelDefects.Controls.Add(this.listBoxControlDefects);
            this.panelDefects.Controls.Add(this.splitterControl3);
            this.panelDefects.Controls.Add(this.xtraTabControlParams);
            this.panelDefects.Controls.Add(this.panelDopParams);
            this.panelDefects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDefects.Location = new System.Drawing.Point(560, 0);
            this.panelDefects.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.panelDefects.Name = "panelDefects";
            this.panelDefects.Size = new System.Drawing.Size(1405, 983);
            this.panelDefects.TabIndex = 5;
            // 
            // listBoxControlDefects
            // 
            this.listBoxControlDefects.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn6});
            this.listBoxControlDefects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxControlDefects.FixedLineWidth = 3;
            this.listBoxControlDefects.Location = new System.Drawing.Point(0, 0);
            this.listBoxControlDefects.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.listBoxControlDefects.MinWidth = 34;
            this.listBoxControlDefects.Name = "listBoxControlDefects";
            this.listBoxControlDefects.OptionsBehavior.Editable = false;
            this.listBoxControlDefects.OptionsView.ShowColumns = false;
            this.listBoxControlDefects.OptionsView.ShowIndicator = false;
            this.listBoxControlDefects.Size = new System.Drawing.Size(1405, 347);
            this.listBoxControlDefects.TabIndex = 16;
            this.listBoxControlDefects.TreeLevelWidth = 31;
            // 
            // treeListColumn6
            // 
            this.treeListColumn6.Caption = "treeListColumn6";
            this.treeListColumn6.FieldName = "treeListColumn6";
            this.treeListColumn6.MinWidth = 34;
            this.treeListColumn6.Name = "treeListColumn6";
            this.treeListColumn6.Visible = true;
            this.treeListColumn6.VisibleIndex = 0;
            this.treeListColumn6.Width = 129;
            // 
            // splitterControl3
            // 
            this.splitterControl3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterControl3.Location = new System.Drawing.Point(0, 347);
            this.splitterControl3.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.splitterControl3.Name = "splitterControl3";
            this.splitterControl3.Size = new System.Drawing.Size(1405, 10);
            this.splitterControl3.TabIndex = 15;
            this.splitterControl3.TabStop = false;
            // 
            // xtraTabControlParams
            // 
            this.xtraTabControlParams.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.xtraTabControlParams.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Left;
            this.xtraTabControlParams.Location = new System.Drawing.Point(0, 357);
            this.xtraTabControlParams.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.xtraTabControlParams.Name = "xtraTabControlParams";
            this.xtraTabControlParams.SelectedTabPage = this.xtraTabPageMain;
            this.xtraTabControlParams.Size = new System.Drawing.Size(1405, 508);
            this.xtraTabControlParams.TabIndex = 14;
            this.xtraTabControlParams.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageMain,
            this.xtraTabPageAdditional});
            // 
            // xtraTabPageMain
            // 
            this.xtraTabPageMain.Controls.Add(this.treeListDefParamsInfo);
            this.xtraTabPageMain.Controls.Add(this.splitterControl2);
            this.xtraTabPageMain.Controls.Add(this.treeListDefParams);
            this.xtraTabPageMain.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.xtraTabPageMain.Name = "xtraTabPageMain";
            this.xtraTabPageMain.Size = new System.Drawing.Size(1349, 496);
            this.xtraTabPageMain.Text = "Определяющие параметры";
            // 
            // treeListDefParamsInfo
            // 
            this.treeListDefParamsInfo.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn2,
            this.treeListColumn4,
            this.treeListColumn5});
            this.treeListDefParamsInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListDefParamsInfo.FixedLineWidth = 3;
            this.treeListDefParamsInfo.Location = new System.Drawing.Point(0, 0);
            this.treeListDefParamsInfo.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.treeListDefParamsInfo.MinWidth = 34;
            this.treeListDefParamsInfo.Name = "treeListDefParamsInfo";
            this.treeListDefParamsInfo.OptionsBehavior.Editable = false;
            this.treeListDefParamsInfo.OptionsView.ShowIndicator = false;
            this.treeListDefParamsInfo.Size = new System.Drawing.Size(1349, 286);
            this.treeListDefParamsInfo.TabIndex = 15;
            this.treeListDefParamsInfo.TreeLevelWidth = 31;
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "Наименование параметра";
            this.treeListColumn2.FieldName = "Name";
            this.treeListColumn2.MinWidth = 34;
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.OptionsColumn.AllowMove = false;
            this.treeListColumn2.OptionsColumn.AllowSort = false;
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 0;
            this.treeListColumn2.Width = 633;
            // 
            // treeListColumn4
            // 
            this.treeListColumn4.Caption = "Диапазон значений";
            this.treeListColumn4.FieldName = "IsQual1";
            this.treeListColumn4.MinWidth = 34;
            this.treeListColumn4.Name = "treeListColumn4";
            this.treeListColumn4.OptionsColumn.AllowMove = false;
            this.treeListColumn4.OptionsColumn.AllowSort = false;
            this.treeListColumn4.Visible = true;
            this.treeListColumn4.VisibleIndex = 1;
            this.treeListColumn4.Width = 271;
            // 
            // treeListColumn5
            // 
            this.treeListColumn5.Caption = "Категории";
            this.treeListColumn5.FieldName = "Категории";
            this.treeListColumn5.MinWidth = 34;
            this.treeListColumn5.Name = "treeListColumn5";
            this.treeListColumn5.OptionsColumn.AllowMove = false;
            this.treeListColumn5.OptionsColumn.AllowSort = false;
            this.treeListColumn5.Visible = true;
            this.treeListColumn5.VisibleIndex = 2;
            this.treeListColumn5.Width = 297;
            // 
            // splitterControl2
            // 
            this.splitterControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterControl2.Location = new System.Drawing.Point(0, 286);
            this.splitterControl2.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.splitterControl2.Name = "splitterControl2";
            this.splitterControl2.Size = new System.Drawing.Size(1349, 10);
            this.splitterControl2.TabIndex = 14;
            this.splitterControl2.TabStop = false;
            // 
            // treeListDefParams
            // 
            this.treeListDefParams.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn3,
            this.treeListColumnValue,
            this.treeListColumnB,
            this.treeListColumnB1,
            this.treeListColumnD,
            this.treeListColumnD1,
            this.treeListColumnR,
            this.treeListColumnR1,
            this.treeListColumnG,
            this.treeListColumnG1});
            this.treeListDefParams.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.treeListDefParams.FixedLineWidth = 3;
            this.treeListDefParams.Location = new System.Drawing.Point(0, 296);
            this.treeListDefParams.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.treeListDefParams.MinWidth = 34;
            this.treeListDefParams.Name = "treeListDefParams";
            this.treeListDefParams.OptionsView.ShowIndicator = false;
            this.treeListDefParams.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.spinEditValue,
            this.spinEditCategory});
            this.treeListDefParams.Size = new System.Drawing.Size(1349, 200);
            this.treeListDefParams.TabIndex = 13;
            this.treeListDefParams.TreeLevelWidth = 31;
            // 
            // treeListColumn3
            // 
            this.treeListColumn3.Caption = "Наименование параметра";
            this.treeListColumn3.FieldName = "treeListColumn3";
            this.treeListColumn3.MinWidth = 34;
            this.treeListColumn3.Name = "treeListColumn3";
            this.treeListColumn3.OptionsColumn.AllowEdit = false;
            this.treeListColumn3.OptionsColumn.AllowMove = false;
            this.treeListColumn3.OptionsColumn.AllowSort = false;
            this.treeListColumn3.Visible = true;
            this.treeListColumn3.VisibleIndex = 0;
            this.treeListColumn3.Width = 648;
            // 
            // treeListColumnValue
            // 
            this.treeListColumnValue.Caption = "Значение";
            this.treeListColumnValue.ColumnEdit = this.spinEditValue;
            this.treeListColumnValue.FieldName = "Значение";
            this.treeListColumnValue.MinWidth = 34;
            this.treeListColumnValue.Name = "treeListColumnValue";
            this.treeListColumnValue.OptionsColumn.AllowMove = false;
            this.treeListColumnValue.OptionsColumn.AllowSort = false;
            this.treeListColumnValue.Visible = true;
            this.treeListColumnValue.VisibleIndex = 1;
            this.treeListColumnValue.Width = 204;
            // 
            // spinEditValue
            // 
            this.spinEditValue.AutoHeight = false;
            this.spinEditValue.Mask.EditMask = "F3";
            this.spinEditValue.Mask.UseMaskAsDisplayFormat = true;
            this.spinEditValue.Name = "spinEditValue";
            this.spinEditValue.ValidateOnEnterKey = true;
            // 
            // treeListColumnB
            // 
            this.treeListColumnB.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumnB.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnB.AppearanceHeader.Options.UseTextOptions = true;
            this.treeListColumnB.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnB.Caption = "Б";
            this.treeListColumnB.FieldName = "Б";
            this.treeListColumnB.MinWidth = 34;
            this.treeListColumnB.Name = "treeListColumnB";
            this.treeListColumnB.OptionsColumn.AllowEdit = false;
            this.treeListColumnB.OptionsColumn.AllowMove = false;
            this.treeListColumnB.OptionsColumn.AllowSort = false;
            this.treeListColumnB.OptionsColumn.FixedWidth = true;
            this.treeListColumnB.Visible = true;
            this.treeListColumnB.VisibleIndex = 2;
            this.treeListColumnB.Width = 50;
            // 
            // treeListColumnB1
            // 
            this.treeListColumnB1.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumnB1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnB1.AppearanceHeader.Options.UseTextOptions = true;
            this.treeListColumnB1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnB1.Caption = "Б'";
            this.treeListColumnB1.ColumnEdit = this.spinEditCategory;
            this.treeListColumnB1.FieldName = "Б'";
            this.treeListColumnB1.MinWidth = 34;
            this.treeListColumnB1.Name = "treeListColumnB1";
            this.treeListColumnB1.OptionsColumn.AllowMove = false;
            this.treeListColumnB1.OptionsColumn.AllowSort = false;
            this.treeListColumnB1.OptionsColumn.FixedWidth = true;
            this.treeListColumnB1.Visible = true;
            this.treeListColumnB1.VisibleIndex = 3;
            this.treeListColumnB1.Width = 70;
            // 
            // spinEditCategory
            // 
            this.spinEditCategory.AutoHeight = false;
            this.spinEditCategory.IsFloatValue = false;
            this.spinEditCategory.Mask.EditMask = "N00";
            this.spinEditCategory.Name = "spinEditCategory";
            // 
            // treeListColumnD
            // 
            this.treeListColumnD.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumnD.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnD.AppearanceHeader.Options.UseTextOptions = true;
            this.treeListColumnD.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnD.Caption = "Д";
            this.treeListColumnD.FieldName = "Д";
            this.treeListColumnD.MinWidth = 34;
            this.treeListColumnD.Name = "treeListColumnD";
            this.treeListColumnD.OptionsColumn.AllowEdit = false;
            this.treeListColumnD.OptionsColumn.AllowMove = false;
            this.treeListColumnD.OptionsColumn.AllowSort = false;
            this.treeListColumnD.OptionsColumn.FixedWidth = true;
            this.treeListColumnD.Visible = true;
            this.treeListColumnD.VisibleIndex = 4;
            this.treeListColumnD.Width = 50;
            // 
            // treeListColumnD1
            // 
            this.treeListColumnD1.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumnD1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnD1.AppearanceHeader.Options.UseTextOptions = true;
            this.treeListColumnD1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnD1.Caption = "Д'";
            this.treeListColumnD1.ColumnEdit = this.spinEditCategory;
            this.treeListColumnD1.FieldName = "Д'";
            this.treeListColumnD1.MinWidth = 34;
            this.treeListColumnD1.Name = "treeListColumnD1";
            this.treeListColumnD1.OptionsColumn.AllowMove = false;
            this.treeListColumnD1.OptionsColumn.AllowSort = false;
            this.treeListColumnD1.OptionsColumn.FixedWidth = true;
            this.treeListColumnD1.Visible = true;
            this.treeListColumnD1.VisibleIndex = 5;
            this.treeListColumnD1.Width = 70;
            // 
            // treeListColumnR
            // 
            this.treeListColumnR.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumnR.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnR.AppearanceHeader.Options.UseTextOptions = true;
            this.treeListColumnR.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnR.Caption = "Р";
            this.treeListColumnR.FieldName = "Р";
            this.treeListColumnR.MinWidth = 34;
            this.treeListColumnR.Name = "treeListColumnR";
            this.treeListColumnR.OptionsColumn.AllowEdit = false;
            this.treeListColumnR.OptionsColumn.AllowMove = false;
            this.treeListColumnR.OptionsColumn.AllowSort = false;
            this.treeListColumnR.OptionsColumn.FixedWidth = true;
            this.treeListColumnR.Visible = true;
            this.treeListColumnR.VisibleIndex = 6;
            this.treeListColumnR.Width = 50;
            // 
            // treeListColumnR1
            // 
            this.treeListColumnR1.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumnR1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnR1.AppearanceHeader.Options.UseTextOptions = true;
            this.treeListColumnR1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnR1.Caption = "Р'";
            this.treeListColumnR1.ColumnEdit = this.spinEditCategory;
            this.treeListColumnR1.FieldName = "Р'";
            this.treeListColumnR1.MinWidth = 34;
            this.treeListColumnR1.Name = "treeListColumnR1";
            this.treeListColumnR1.OptionsColumn.AllowMove = false;
            this.treeListColumnR1.OptionsColumn.AllowSort = false;
            this.treeListColumnR1.OptionsColumn.FixedWidth = true;
            this.treeListColumnR1.Visible = true;
            this.treeListColumnR1.VisibleIndex = 7;
            this.treeListColumnR1.Width = 70;
            // 
            // treeListColumnG
            // 
            this.treeListColumnG.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumnG.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnG.AppearanceHeader.Options.UseTextOptions = true;
            this.treeListColumnG.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnG.Caption = "Г";
            this.treeListColumnG.FieldName = "Г";
            this.treeListColumnG.MinWidth = 34;
            this.treeListColumnG.Name = "treeListColumnG";
            this.treeListColumnG.OptionsColumn.AllowMove = false;
            this.treeListColumnG.OptionsColumn.AllowSort = false;
            this.treeListColumnG.OptionsColumn.FixedWidth = true;
            this.treeListColumnG.Visible = true;
            this.treeListColumnG.VisibleIndex = 8;
            this.treeListColumnG.Width = 50;
            // 
            // treeListColumnG1
            // 
            this.treeListColumnG1.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumnG1.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnG1.AppearanceHeader.Options.UseTextOptions = true;
            this.treeListColumnG1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumnG1.Caption = "Г '";
            this.treeListColumnG1.FieldName = "Г '";
            this.treeListColumnG1.MinWidth = 34;
            this.treeListColumnG1.Name = "treeListColumnG1";
            this.treeListColumnG1.OptionsColumn.AllowMove = false;
            this.treeListColumnG1.OptionsColumn.AllowSort = false;
            this.treeListColumnG1.OptionsColumn.FixedWidth = true;
            this.treeListColumnG1.Visible = true;
            this.treeListColumnG1.VisibleIndex = 9;
            this.treeListColumnG1.Width = 70;
            // 
            // xtraTabPageAdditional
            // 
            this.xtraTabPageAdditional.Controls.Add(this.vGridControlDopDefInfo);
            this.xtraTabPageAdditional.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.xtraTabPageAdditional.Name = "xtraTabPageAdditional";
            this.xtraTabPageAdditional.Size = new System.Drawing.Size(1349, 496);
            this.xtraTabPageAdditional.Text = "Доп. параметры";
            // 
            // vGridControlDopDefInfo
            // 
            this.vGridControlDopDefInfo.BandsInterval = 3;
            this.vGridControlDopDefInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGridControlDopDefInfo.Location = new System.Drawing.Point(0, 0);
            this.vGridControlDopDefInfo.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.vGridControlDopDefInfo.Name = "vGridControlDopDefInfo";
            this.vGridControlDopDefInfo.OptionsView.FixedLineWidth = 3;
            this.vGridControlDopDefInfo.OptionsView.MinRowAutoHeight = 16;
            this.vGridControlDopDefInfo.RecordWidth = 711;
            this.vGridControlDopDefInfo.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemMemoEditLdef,
            this.repositoryItemSpinEdit1,
            this.repositoryItemMemoEditWdef});
            this.vGridControlDopDefInfo.RowHeaderWidth = 341;
            this.vGridControlDopDefInfo.Rows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.categoryRow1,
            this.categoryRow2});
            this.vGridControlDopDefInfo.Size = new System.Drawing.Size(1349, 496);
            this.vGridControlDopDefInfo.TabIndex = 0;
            // 
            // repositoryItemMemoEditLdef
            // 
            this.repositoryItemMemoEditLdef.Name = "repositoryItemMemoEditLdef";
            // 
            // repositoryItemSpinEdit1
            // 
            this.repositoryItemSpinEdit1.AutoHeight = false;
            this.repositoryItemSpinEdit1.Mask.EditMask = "F3";
            this.repositoryItemSpinEdit1.Mask.UseMaskAsDisplayFormat = true;
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // repositoryItemMemoEditWdef
            // 
            this.repositoryItemMemoEditWdef.Name = "repositoryItemMemoEditWdef";
            this.repositoryItemMemoEditWdef.DoubleClick += new System.EventHandler(this.repositoryItemMemoEditWdef_DoubleClick);
            // 
            // categoryRow1
            // 
            this.categoryRow1.ChildRows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.editorRowLDEF,
            this.editorRowWDEF});
            this.categoryRow1.Name = "categoryRow1";
            this.categoryRow1.Properties.Caption = "Дополнительные характеристики дефекта";
            // 
            // editorRowLDEF
            // 
            this.editorRowLDEF.Height = 78;
            this.editorRowLDEF.Name = "editorRowLDEF";
            this.editorRowLDEF.Properties.Caption = "Локализация";
            this.editorRowLDEF.Properties.RowEdit = this.repositoryItemMemoEditLdef;
            // 
            // editorRowWDEF
            // 
            this.editorRowWDEF.Height = 78;
            this.editorRowWDEF.Name = "editorRowWDEF";
            this.editorRowWDEF.Properties.Caption = "Дополнительная информация";
            this.editorRowWDEF.Properties.RowEdit = this.repositoryItemMemoEditWdef;
            // 
            // categoryRow2
            // 
            this.categoryRow2.ChildRows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.editorRow3,
            this.editorRow4});
            this.categoryRow2.Name = "categoryRow2";
            this.categoryRow2.Properties.Caption = "Характеристика дефекта по ремонтопригодности";
            // 
            // editorRow3
            // 
            this.editorRow3.Name = "editorRow3";
            this.editorRow3.Properties.Caption = "Прямая ремонтная работа";
            // 
            // editorRow4
            // 
            this.editorRow4.Appearance.Options.UseTextOptions = true;
            this.editorRow4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.editorRow4.Name = "editorRow4";
            this.editorRow4.Properties.Caption = "Объем ремонтной работы";
            this.editorRow4.Properties.RowEdit = this.repositoryItemSpinEdit1;
            // 
            // panelDopParams
            // 
            this.panelDopParams.AutoSize = true;
            this.panelDopParams.Controls.Add(this.panel5);
            this.panelDopParams.Controls.Add(this.panel4);
            this.panelDopParams.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelDopParams.Location = new System.Drawing.Point(0, 865);
            this.panelDopParams.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.panelDopParams.MinimumSize = new System.Drawing.Size(0, 53);
            this.panelDopParams.Name = "panelDopParams";
            this.panelDopParams.Padding = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.panelDopParams.Size = new System.Drawing.Size(1405, 118);
            this.panelDopParams.TabIndex = 7;
            // 
            // panel5
            // 
            this.panel5.AutoSize = true;
            this.panel5.Controls.Add(this.checkEditAllIsso);
            this.panel5.Controls.Add(this.cbConstruction);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(644, 6);
            this.panel5.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.panel5.Name = "panel5";
            this.panel5.Padding = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.panel5.Size = new System.Drawing.Size(756, 106);
            this.panel5.TabIndex = 8;
            // 
            // checkEditAllIsso
            // 
            this.checkEditAllIsso.Location = new System.Drawing.Point(2, 56);
            this.checkEditAllIsso.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.checkEditAllIsso.Name = "checkEditAllIsso";
            this.checkEditAllIsso.Properties.Caption = "В целом на сооружение";
            this.checkEditAllIsso.Size = new System.Drawing.Size(324, 38);
            this.checkEditAllIsso.TabIndex = 8;
            // 
            // cbConstruction
            // 
            this.cbConstruction.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbConstruction.Location = new System.Drawing.Point(5, 6);
            this.cbConstruction.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.cbConstruction.Name = "cbConstruction";
            this.cbConstruction.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbConstruction.Size = new System.Drawing.Size(746, 40);
            this.cbConstruction.TabIndex = 7;
            // 
            // panel4
            // 
            this.panel4.AutoSize = true;
            this.panel4.Controls.Add(this.deDefect);
            this.panel4.Controls.Add(this.label2);
            this.panel4.Controls.Add(this.labelConstruction);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel4.Location = new System.Drawing.Point(5, 6);
            this.panel4.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.panel4.MinimumSize = new System.Drawing.Size(0, 48);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(639, 106);
            this.panel4.TabIndex = 7;
            // 
            // deDefect
            // 
            this.deDefect.EditValue = null;
            this.deDefect.Location = new System.Drawing.Point(226, 6);
            this.deDefect.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.deDefect.Name = "deDefect";
            this.deDefect.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.deDefect.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.deDefect.Size = new System.Drawing.Size(201, 40);
            this.deDefect.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 11);
            this.label2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(194, 25);
            this.label2.TabIndex = 5;
            this.label2.Text = "Дата обнаружения";
            // 
            // labelConstruction
            // 
            this.labelConstruction.AutoSize = true;
            this.labelConstruction.Location = new System.Drawing.Point(437, 11);
            this.labelConstruction.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.labelConstruction.Name = "labelConstruction";
            this.labelConstruction.Size = new System.Drawing.Size(197, 25);
            this.labelConstruction.TabIndex = 4;
            this.labelConstruction.Text = "Конструкция ИССО";
            // 
            // panelNoDefects
            // 
            this.panelNoDefects.Controls.Add(this.label1);
            this.panelNoDefects.Location = new System.Drawing.Point(651, 52);
            this.panelNoDefects.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.panelNoDefects.Name = "panelNoDefects";
            this.panelNoDefects.Size = new System.Drawing.Size(677, 192);
            this.panelNoDefects.TabIndex = 6;
            this.panelNoDefects.Visible = false;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(677, 192);
            this.label1.TabIndex = 0;
            this.label1.Text = "Дефекты для этой группы конструкций отсутствуют";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // splitterControl1
            // 
            this.splitterControl1.Location = new System.Drawing.Point(550, 0);
            this.splitterControl1.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.Size = new System.Drawing.Size(10, 983);
            this.splitterControl1.TabIndex = 3;
            this.splitterControl1.TabStop = false;
            // 
            // treeListGrConstr
            // 
            this.treeListGrConstr.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
            this.treeListGrConstr.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeListGrConstr.FixedLineWidth = 3;
            this.treeListGrConstr.Location = new System.Drawing.Point(0, 0);
            this.treeListGrConstr.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.treeListGrConstr.MinWidth = 34;
            this.treeListGrConstr.Name = "treeListGrConstr";
            this.treeListGrConstr.OptionsBehavior.Editable = false;
            this.treeListGrConstr.OptionsView.ShowColumns = false;
            this.treeListGrConstr.OptionsView.ShowIndicator = false;
            this.treeListGrConstr.Size = new System.Drawing.Size(550, 983);
            this.treeListGrConstr.TabIndex = 2;
            this.treeListGrConstr.TreeLevelWidth = 31;
            this.treeListGrConstr.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.nodeExpandedChanged);
            this.treeListGrConstr.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this.nodeExpandedChanged);
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "treeListColumn1";
            this.treeListColumn1.FieldName = "treeListColumn1";
            this.treeListColumn1.MinWidth = 34;
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            this.treeListColumn1.Width = 129;
            // 
            // dxValidationProviderValue
            // 
            this.dxValidationProviderValue.ValidationMode = DevExpress.XtraEditors.DXErrorProvider.ValidationMode.Auto;
            // 
            // ais7FormNewDefect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1965, 1041);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
            this.Name = "ais7FormNewDefect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Добавление/редактирование дефекта сооружения";
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelDefects.ResumeLayout(false);
            this.panelDefects.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControlDefects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlParams)).EndInit();
            this.xtraTabControlParams.ResumeLayout(false);
            this.xtraTabPageMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListDefParamsInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListDefParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCategory)).EndInit();
            this.xtraTabPageAdditional.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vGridControlDopDefInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEditLdef)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEditWdef)).EndInit();
            this.panelDopParams.ResumeLayout(false);
            this.panelDopParams.PerformLayout();
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAllIsso.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbConstruction.Properties)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deDefect.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDefect.Properties)).EndInit();
            this.panelNoDefects.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListGrConstr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProviderValue)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Created in InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        /// <summary>
        /// The left tree of construction groups. Its focused node drives the defect list and the
        /// construction choices.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList treeListGrConstr;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private System.Windows.Forms.Panel panelDefects;
        private System.Windows.Forms.Panel panelDopParams;
        private System.Windows.Forms.Panel panelNoDefects;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.SimpleButton buttonCreate;
        private System.Windows.Forms.Panel panel5;
        private DevExpress.XtraEditors.CheckEdit checkEditAllIsso;
        /// <summary>
        /// Lists the constructions of the focused node. The checked items give ConstructionList.
        /// </summary>
        private DevExpress.XtraEditors.CheckedComboBoxEdit cbConstruction;
        private System.Windows.Forms.Panel panel4;
        /// <summary>
        /// The detection date. Its min value is raised in edit mode, and its value is returned by
        /// DefectDate.
        /// </summary>
        private DevExpress.XtraEditors.DateEdit deDefect;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelConstruction;
        private DevExpress.XtraTab.XtraTabControl xtraTabControlParams;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageMain;
        private DevExpress.XtraTreeList.TreeList treeListDefParamsInfo;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn5;
        private DevExpress.XtraEditors.SplitterControl splitterControl2;
        /// <summary>
        /// The editable parameter tree. DefectValues and setCreateEnabled expect two root groups
        /// here.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList treeListDefParams;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit spinEditValue;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnB;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnB1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit spinEditCategory;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnD;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnD1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnR;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnR1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageAdditional;
        private DevExpress.XtraEditors.SplitterControl splitterControl3;
        private DevExpress.XtraVerticalGrid.VGridControl vGridControlDopDefInfo;
        private DevExpress.XtraVerticalGrid.Rows.CategoryRow categoryRow1;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRowLDEF;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRowWDEF;
        private DevExpress.XtraVerticalGrid.Rows.CategoryRow categoryRow2;
        /// <summary>
        /// Direct repair work row. It receives its lookup editor in init, and its value is returned
        /// by CRem.
        /// </summary>
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow3;
        /// <summary>
        /// Repair volume row. It is enabled and captioned by UpdateVolumeRow, and its value is
        /// returned by VRem.
        /// </summary>
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow4;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEditLdef;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        /// <summary>
        /// The defect tree: headers at level 0 and aisDefectItem rows at level 1.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList listBoxControlDefects;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn6;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnG;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnG1;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProviderValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEditWdef;
    }

}
