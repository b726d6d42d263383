/*
 * Shows one data group of a structure, identified by CIsso, as a panel of editable grids. Init
 * loads the group's root table and every table in ChildrenInView into one shared DataSet, builds
 * one grid per table, and places them as a single docked grid or as tabs through AlignControls.
 * AlignButtons then wires the ribbon group: save/undo/add/delete, a filter menu that ties the
 * child grids to the focused root record, and clipboard copy/paste of root rows together with
 * their child rows. Init checks access and locks the group when it can be edited. Close asks
 * whether to save, stores grid and named settings, removes ribbon items and unlocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;
using System.Reflection;
using System.Configuration;
using DevExpress.XtraTab;

using AisDatabaseCore; using AisModuleCore; using AisIssoCore.IssoTree;
using AisDatabaseCore.dbObjects; 
using AisClientModuleIssoView.ais7GridControl;
using AisModuleCoreUI;
using AisConfig;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars;
using AisIssoCore;
using AisDatabaseCore.Drivers;
using AisIssoManagementUI.IssoDocs;
using System.Linq.Expressions;
using Ais7Sequrity;
using Ais7Admin;
using Ais7Admin.WCF;
using Ais7UI.ClientInterface;
using Ais7ClientModuleClipboard;

namespace AisClientModuleIssoView {
    /// <summary>
    /// Base panel for every data group; CreateIssoObject returns either this class or a subclass
    /// found by table name, and subclasses override the virtual hooks such as LoadData,
    /// NamedConfigValues and GetRefFilter.
    /// </summary>
    public class aisIssoPartObject:Panel {
        protected IaisDatabase dbClient = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
        /// <summary>
        /// Shared by all grids of the panel: the root table first, then one table per child, each
        /// reachable by its table name, which RefreshTableInfo and SetClipboardData use as the key.
        /// </summary>
        protected DataSet myDataSet = new DataSet();
        /// <summary>
        /// The table of Object's own NodeTable; its row count feeds UpdateRowsCount, and its rows
        /// become the entries of the filter menu.
        /// </summary>
        protected DataTable rootTable;
        /// <summary>
        /// Index 0 is always rootGrid and the child grids follow in ChildrenInView order; clipboard
        /// code and UpdateFilterText loop from index 1 on the assumption that index 0 is the root.
        /// </summary>
        protected ais7VGridControls GridList = new ais7VGridControls();
        /// <summary>
        /// Updated by rootGrid_Enter to whichever grid last received focus.
        /// </summary>
        protected ais7VGridControlBase currentGrid = null;
        public ais7VGridControlBase rootGrid;
        internal aisIssoViewForm myModuleForm;
        protected RibbonControl ribbon = null;
        internal virtual aisLegend objectLegend {
            get {
                return null;
            }
        }
        public virtual string HelpAddress {
            get {
                return "";
            }
        }
        /// <summary>
        /// Handed to the document manager's ClearGuids when the panel closes.
        /// </summary>
        protected List<Guid> OpenedDocID=new List<Guid>();        
        /// <summary>
        /// The four aggregate buttons below are placed on the ribbon only in the multi-grid layout;
        /// with a single grid, the root grid's own buttons are used instead.
        /// </summary>
        protected BarButtonItem bSaveChanges = ais7ClientInterfaceControls.CreateButton(
            "Сохранить изменения", "Сохранить внесенные изменения в текущий раздел данных",
            null,Properties.Resources.saveBig, 
            new BarShortcut(Keys.Control|Keys.S));
        protected BarButtonItem bUndoChanges = ais7ClientInterfaceControls.CreateButton(
            "Отменить изменения", "Отменить внесенные изменения в текущий раздел данных",
            null, Properties.Resources.undoBig,
            new BarShortcut(Keys.Control | Keys.Z));
        protected BarButtonItem bNewRow = ais7ClientInterfaceControls.CreateButton(
            "Добавить запись", "Добавить новую запись в текущий раздел данных",
            null,Properties.Resources.addNewBig,
            new BarShortcut(Keys.Control | Keys.N));
        protected BarButtonItem bDeleteRow = ais7ClientInterfaceControls.CreateButton(
            "Удалить запись", "Удалить текущую запись из текущего раздела данных",
            null, Properties.Resources.deleteBig, 
            new BarShortcut(Keys.Shift | Keys.Delete));
        /// <summary>
        /// Its caption and glyph are rewritten by UpdateFilterText to show the checked filter
        /// entry; Init gives it the name "FilterButton", which grid_DataChanged searches for.
        /// </summary>
        protected BarButtonItem bFilter = ais7ClientInterfaceControls.CreateButton(
            "Фильтр отключен", "Фильтр для активного раздела",
            null, AisClientModuleIssoView.Properties.Resources.filterBigOff);
        /// <summary>
        /// Copies each selected root record together with its matching child rows through
        /// GetClipboardData(false); AlignButtons adds it to the application ribbon only in
        /// multi-copy mode.
        /// </summary>
        protected BarButtonItem bCopyWholeRow = ais7ClientInterfaceControls.CreateButton(
            "Скопировать запись целиком", "Скопировать запись вместе с расширенными параметрами");
        /// <summary>
        /// While true, rootGrid_DataChanged returns at once and leaves the filter menu as it is.
        /// </summary>
        private bool skipFilterUpdate = false;
        /// <summary>
        /// First entry of filterMenu; while it is checked, the child grids are not restricted to
        /// the focused root record.
        /// </summary>
        private ToolStripMenuItem filterDisabled;
        /// <summary>
        /// Apart from filterDisabled, each entry's Tag holds one DataRow of rootTable.
        /// </summary>
        private ContextMenuStrip filterMenu=new ContextMenuStrip();
        public aisIssoTreeTable Object { get; protected set; }
        public int CIsso { get; protected set; }
        public List<RibbonPageGroup> myGroups {get;protected set;}
        /// <summary>
        /// Reads the first group, so it fails until Init has created myGroups.
        /// </summary>
        public RibbonPageGroup myGroup { get { return myGroups[0]; } }        
        public event ais7RowHandler AfterAddNewRecord;
        /// <summary>
        /// Raise helpers for subclasses; the handlers wired in Init raise the same events directly.
        /// </summary>
        protected void ExecAfterAddNewRecord(ais7RowArgs e) {
            if (AfterAddNewRecord != null) AfterAddNewRecord(this, e);
        }
        public event EventHandler AfterDeleteRecord;
        protected void ExecAfterDeleteRecord(EventArgs e) {
            if (AfterDeleteRecord != null) AfterDeleteRecord(this, e);
        }
        public event ais7RowHandler FocusedRecordChanged;
        protected void ExecFocusedRecordChanged(ais7RowArgs e) {
            if (FocusedRecordChanged != null) FocusedRecordChanged(this, e);
        }
        /// <summary>
        /// Builds a default root grid bound to the form's IssoModule, with no parent grid.
        /// </summary>
        public aisIssoPartObject(aisIssoViewForm form) : this(form, new ais7GridControl.ais7VGridControl(form.IssoModule, null)) { }
        /// <summary>
        /// MultiSelect is turned on so that GetClipboardData can copy several selected records at
        /// once.
        /// </summary>
        public aisIssoPartObject(aisIssoViewForm form, ais7VGridControlBase grid) {
            this.myModuleForm = form;
            rootGrid = grid;
            rootGrid.MultiSelect = true;
        }        
        /// <summary>
        /// Hook for the root table only; Init loads the child tables through GetTable directly, so
        /// overriding this does not affect them.
        /// </summary>
        protected virtual DataTable LoadData(string tableName, int cIsso) {
            return aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable(tableName, cIsso);
        }
        /// <summary>
        /// Steps run in a fixed order: access and lock check, ribbon group, data loading, grid
        /// setup, layout, then an initial focus and data-changed pass. AllowEdit reads
        /// lockGroupByAnotherUser, so the lock check has to come before any grid's ReadOnly is
        /// computed.
        /// </summary>
        public virtual void Init(int CIsso,aisIssoTreeTable myObject, RibbonControl ribbon) {
            bFilter.Name = "FilterButton";
            this.Object = myObject;
            this.CIsso = CIsso;
            this.ribbon = ribbon;
            //Проверка блокировки раздела
            lockGroupByAnotherUser = aisAppCoordinator.Instance.GetModule<IaisSequrity>().GetIssoAccess(CIsso, new aisSequrityServerModule.accessParams { groupName = myObject.NodeTable.Name });
            // With full access, the group is locked for this CIsso only if editing is allowed, and
            // any earlier restriction text on the form is cleared.
            if (lockGroupByAnotherUser.Item1 == aisAccess.withAccess) {
                if (AllowEdit) lockIssoGroup();
                myModuleForm.AccessString = "";
            } else {
                // Otherwise the restriction text is put on the form, and a warning is shown only
                // when that text is not empty.
                myModuleForm.AccessString = lockGroupByAnotherUser.Item2;
                if (!string.IsNullOrEmpty(lockGroupByAnotherUser.Item2))
                    MessageBox.Show(this, "Редактирование данных ограничено: " + lockGroupByAnotherUser.Item2, Object.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            myGroups = new List<RibbonPageGroup>();
            myGroups.Add(new RibbonPageGroup(myObject.NodeTable.Caption) { ShowCaptionButton = false });
            Dock = DockStyle.Fill;
            // The root table goes into the DataSet first, so it is there before any grid binds to
            // the DataSet.
            rootTable = LoadData(myObject.NodeTable.Name,CIsso);
            myDataSet.Tables.Add(rootTable);
            foreach (aisIssoTreeTable n in myObject.ChildrenInView)
                myDataSet.Tables.Add(aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable(n.NodeTable.Name, CIsso));
            // Subscribed before the grid's Init, so DataChanged events raised during binding
            // already update the row count and buttons.
            rootGrid.DataChanged += new EventHandler(grid_DataChanged);
            (rootGrid as ais7VGridControl).Init(myDataSet, myObject, CIsso);
            rootGrid.Name = "g_" + myObject.NodeTable.Name;
            // Read-only unless the table grants full access and AllowEdit holds.
            rootGrid.ReadOnly = Object.NodeTable.Access != aisAccess.withAccess || !AllowEdit;
            GridList.Add(rootGrid);
            rootGrid.Enter += new EventHandler(rootGrid_Enter);
            // Grid events are forwarded with this panel as sender, so subscribers see the panel
            // rather than the individual grid; each save, delete or add also refreshes the form's
            // warnings.
            rootGrid.AfterSave += (sender, e) => myModuleForm.RefreshWarnings();
            rootGrid.AfterDeleteRecord += (sender, e) => {
                myModuleForm.RefreshWarnings();
                if (AfterDeleteRecord != null) AfterDeleteRecord(this, e); 
            };
            rootGrid.AfterAddNewRecord += (sender, e) => {
                myModuleForm.RefreshWarnings();
                if (AfterAddNewRecord != null) AfterAddNewRecord(this, e);
            };
            rootGrid.FocusedRecordChanged += (sender, e) => { if (FocusedRecordChanged != null) FocusedRecordChanged(this, e); };
            foreach (aisIssoTreeTable n in myObject.ChildrenInView) {
                // Each child grid gets rootGrid as its parent grid, so it is linked to the root
                // records.
                ais7VGridControl grid = new ais7VGridControl(myModuleForm.IssoModule, rootGrid);
                grid.Init(myDataSet, n, CIsso);
                grid.DataChanged += new EventHandler(grid_DataChanged);
                grid.Name = "g_" + n.NodeTable.Name;
                grid.Enter += new EventHandler(rootGrid_Enter);
                grid.ReadOnly = n.NodeTable.Access != aisAccess.withAccess || !AllowEdit; 
                if (grid != rootGrid) {
                    grid.AfterSave += (sender, e) => myModuleForm.RefreshWarnings();
                    grid.AfterDeleteRecord += (sender, e) => {
                        myModuleForm.RefreshWarnings();
                        if (AfterDeleteRecord != null) AfterDeleteRecord(this, e);
                    };
                    grid.AfterAddNewRecord += (sender, e) => {
                        myModuleForm.RefreshWarnings();
                        if (AfterAddNewRecord != null) AfterAddNewRecord(this, e);
                    };
                    grid.FocusedRecordChanged += (sender, e) => { if (FocusedRecordChanged != null) FocusedRecordChanged(this, e); };
                }
                GridList.Add(grid);
            }
            // After the layout is built, entering the root grid sets currentGrid, and the
            // data-changed pass sets the row count and button states before warnings are
            // refreshed.
            AlignControls();
            rootGrid_Enter(rootGrid, null);
            grid_DataChanged(rootGrid, null);
            myModuleForm.RefreshWarnings();
        }
        /// <summary>
        /// Reloads the rows into the existing DataTable instead of replacing it, so grids bound to
        /// that table keep their binding. It returns quietly when the name is not in the DataSet.
        /// AcceptChanges marks the reloaded rows as Unchanged.
        /// </summary>
        protected void RefreshTableInfo(string tableName) {
            DataTable dt = myDataSet.Tables[tableName];
            if (dt == null) return;
            IaisDatabase dbClient = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            DataTable d1 = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable(tableName, CIsso);
            dt.Rows.Clear();
            foreach (DataRow r in d1.Rows)
                dt.Rows.Add(r.ItemArray);
            dt.AcceptChanges();
        }
        /// <summary>
        /// A "Root.Child" key compared with the clipboard's DataPage before pasting; e.g. root
        /// table A with the tab of table B focused gives "A.B", and with the root tab focused gives
        /// "A.A". It is empty when no grid is found.
        /// </summary>
        public virtual string FocusedDataSet { get { return FocusedGrid!=null? Object.NodeTable.Name+"."+ FocusedGrid.TableObject.NodeTable.Name:"" ; } }
        public event EventHandler FocusedGridChanged;
        public ais7VGridControl FocusedGrid { get { return getFocusedGrid(); } }
        /// <summary>
        /// In the tab layout this is the first control of the selected page, which AlignControls
        /// makes the grid. Otherwise it is the first grid among the panel's controls, or null if
        /// there is none.
        /// </summary>
        protected virtual ais7VGridControl getFocusedGrid() {
            if (Controls.Count > 0 && (Controls[0] is XtraTabControl)) {
                XtraTabControl pg = (XtraTabControl)Controls[0];
                return (ais7VGridControl)pg.SelectedTabPage.Controls[0];
            } else return locateGrid();
        }
        private ais7VGridControl locateGrid() {
            foreach (Control c in Controls)
                if (c is ais7VGridControl) return (ais7VGridControl)c;
            return null;
        }
        /// <summary>
        /// Copying needs only that access is not readOnly, while both paste checks below need full
        /// access and a clipboard page equal to FocusedDataSet.
        /// </summary>
        public virtual bool IsCanCopyClipboard() {
            return AllowEdit && Object.NodeTable.Access != aisAccess.readOnly &&
                FocusedGrid != null && FocusedGrid.FocusedRecord != null;
        }
        public virtual bool IsCanPasteClipboard(ais7ClientModuleClipboard clpb) {
            return AllowEdit && Object.NodeTable.Access == aisAccess.withAccess && clpb.DataPage == FocusedDataSet &&
                FocusedGrid != null && FocusedGrid.FocusedRecord != null;
        }
        public virtual bool IsCanPasteNewClipboard(ais7ClientModuleClipboard clpb) {
            return AllowEdit && Object.NodeTable.Access == aisAccess.withAccess && clpb.DataPage == FocusedDataSet &&
                FocusedGrid != null && FocusedGrid.CanAddNew;
        }
        /// <summary>
        /// True only in the tab layout with the first tab, which holds rootGrid, selected.
        /// </summary>
        public virtual bool IsMultiCopyMode { get { return Controls.Count > 0 && (Controls[0] is XtraTabControl) && ((Controls[0] as XtraTabControl).SelectedTabPageIndex == 0); } }
        public virtual BarButtonItem AlternativeCopy() { return bCopyWholeRow; }

        /// <summary>
        /// Извлекает данные из грида. Предназначена для вставки в буфер обмена
        /// </summary>
        public virtual ais7CopyedRows[] GetClipboardData(bool justSelected = true) {
            // One entry per record selected in the focused grid, each tagged with this CIsso. With
            // justSelected, entry i gets the focused grid's i-th clipboard row. Otherwise it gets
            // the root grid's i-th row followed by one item per child grid, in GridList order. For
            // example, 2 selected root records and 2 child grids give 2 entries of 3 items each.
            ais7CopyedRows[] ret = new ais7CopyedRows[FocusedGrid.SelectedRecords.Count()];
            for (int i = 0; i < ret.Length; i++) {
                ret[i] = new ais7CopyedRows(CIsso);
                ais7CopyedRows r = ret[i];
                if (justSelected)
                    r.Add(FocusedGrid.GetClipboardData()[i]);
                else {
                    r.Add(rootGrid.GetClipboardData()[i]);
                    // The key condition of the i-th selected root record selects only that
                    // record's rows from each child grid.
                    string filter = rootGrid.TableObject.NodeTable.GetKeysSQL(rootGrid.SelectedRecords[i]);
                    for (int j = 1; j < GridList.Count; j++)
                        r.Add(GridList[j].GetClipboardData(filter));
                }
            }
            return ret;
        }
        /// <summary>
        /// Задает данные в гриды в соотвествии с переданными данными. Все или одна запись <br></br>
        /// IntoCurrent - вставка в подчиненные данные текущей записи
        /// </summary>
        public virtual void SetClipboardData(bool intoCurrent, ais7CopyedRows[] Data) {
            // A single record pasted into the current record overwrites the focused grid's record
            // with the values copied for that table; no new record is created.
            if (intoCurrent && Data.Length == 1) {
                ais7VGridControl grid = FocusedGrid;
                var ccRow = Data[0][grid.TableObject.NodeTable.Name];
                if (ccRow == null) {
                    MessageBox.Show(string.Format("В буфере обмена не содержится информация о записи из раздела \"{0}\". Вставка данных невозможна.", grid.TableObject.NodeTable.Caption),
                        Object.NodeTable.Caption + " - вставка данных из буфера обмена", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                } else
                    grid.DoEdit(ccRow.rowValues[0]);
            } else {
                // The other path adds new records. FreeKeys lists the secondary keys still free
                // under the focused grid's filter; a null result skips the capacity check.
                aisDataTableDriver tDriver = aisDataTableDriver.Create(FocusedGrid.TableObject.NodeTable.Name);
                int[] skeys = tDriver.FreeKeys(CIsso, FocusedGrid.GetFilter());
                // For example, 3 copied records and only 2 free keys stop the paste before
                // anything is added.
                if (skeys != null && Data.Length > skeys.Count()) {
                    MessageBox.Show("В буфере обмена содержится больше сведений (скопированных записей), чем можно вставить. Операция невозможна.", 
                        Object.NodeTable.Caption + " - вставка данных из буфера обмена", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                } else {  // Существуют ли повторы записи
                    List<bool> existingRows = new List<bool>();
                    // Existence against the root grid is checked only when the driver copies all
                    // columns; otherwise no record counts as already present.
                    if (tDriver.CopyAll) 
                        for (int i = 0; i < Data.Length; i++) 
                            existingRows.Add(rootGrid.CheckExistance(Data[i][0].rowValues[0]));
                    else
                        for (int i = 0; i < Data.Length; i++) existingRows.Add(false);
                    // For example, 4 copied records of which 1 exists give repeatCount 1, and the
                    // confirmation reads 3 of 4. If all 4 exist, nothing is pasted.
                    int repeatCount = existingRows.Count(item => item);
                    if (repeatCount == Data.Length) {
                        MessageBox.Show(string.Format("Из скопированных в буфер обмена записей ({1}шт.) в группу сведений \"{0}\" невозможно вставить  ни одной записи, поскольку все они уже существуют",
                            Object.NodeTable.Caption, Data.Length),
                        Object.NodeTable.Caption + " - вставка данных из буфера обмена", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    if (MessageBox.Show(
                        string.Format("В группу сведений \"{0}\" будет добавлено записей {1}шт. из скопированных {2}шт." + (repeatCount > 0 ? ", поскольку остальные уже существуют" : ""),
                            Object.NodeTable.Caption, Data.Length - repeatCount, Data.Length),
                        Object.NodeTable.Caption + " - вставка данных из буфера обмена", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.Cancel)
                        return;
                    // Records are added one by one, so a later return (another structure, refused
                    // add) leaves the earlier additions in place.
                    for (int rowNo = 0; rowNo < Data.Length; rowNo++) {
                        if (existingRows[rowNo]) continue;
                        ais7CopyedRows rw = Data[rowNo];
                        // More than one item means the entry came from a whole-row copy: the root
                        // row plus the child row sets.
                        if (rw.Count > 1) {
                            if (rw.cIsso != CIsso) {
                                MessageBox.Show("Этот набор данных скопирован с другого сооружения. Вставка данных в это сооружение невозможна.",
                                    Object.NodeTable.Caption + " - вставка данных из буфера обмена", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }
                            object[] ido;
                            // With one record or no free-key list, the root row is added with its
                            // own values. Otherwise it is given the free secondary key at the same
                            // position, rowNo, and this CIsso. The index counts skipped records
                            // too, so skeys[rowNo] is used even when earlier records were skipped.
                            if (Data.Length == 1 || skeys == null)
                                ido = rootGrid.DoAddNew(null, rw[0].rowValues[0], tDriver.CopyAll);
                            else {
                                rw[0].rowValues[0].Add(ais7CopyedValue.Create(tDriver.SecondaryKeyName, skeys[rowNo]));
                                rw[0].rowValues[0].Add(ais7CopyedValue.Create("C_ISSO", CIsso));
                                ido = rootGrid.DoAddNew(null, rw[0].rowValues[0], true);
                            }
                            // A null key array means the root add did not happen, and the rest of
                            // the paste is abandoned.
                            if (ido == null) return;
                            // Finds the new root row by the returned keys and clicks its filter
                            // menu entry. This focuses that row and filters the child grids to it
                            // before its child rows are added.
                            DataRow[] dr = myDataSet.Tables[rootGrid.TableObject.NodeTable.Name].Select(rootGrid.TableObject.NodeTable.GetKeysSQL(rootGrid.TableObject.NodeTable.GetKeys(ido)));
                            if (dr.Length > 0)
                                for (int i = 0; i < filterMenu.Items.Count; i++)
                                    if (filterMenu.Items[i].Tag == dr[0]) ais7IssoPartObject_Click(filterMenu.Items[i], null);
                            // Item i of the copied entry is matched to GridList[i], so copy and
                            // paste rely on the same child order.
                            for (int i = 1; i < GridList.Count; i++)
                                foreach (var item in rw[i].rowValues)
                                    GridList[i].DoAddNew(ido, item, true);
                        } else {
                            // A single-item entry is added to the focused grid with this CIsso
                            // set; the copy-all flag is passed only when the driver copies all
                            // columns and more than one record is pasted.
                            ais7VGridControl grid = FocusedGrid;
                            var ccRow = rw[grid.TableObject.NodeTable.Name];
                            if (ccRow == null) {
                                MessageBox.Show(string.Format("В буфере обмена не содержится информация о записи из раздела \"{0}\". Вставка данных невозможна.", grid.TableObject.NodeTable.Caption),
                                    Object.NodeTable.Caption + " - вставка данных из буфера обмена", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            } else {
                                ccRow.rowValues[0].Add(ais7CopyedValue.Create("C_ISSO", CIsso));
                                grid.DoAddNew(null, ccRow.rowValues[0], tDriver.CopyAll && Data.Length > 1);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pair of access level and restriction text returned by the security check in Init;
        /// AllowEdit dereferences it, so it is usable only after Init.
        /// </summary>
        protected Tuple<aisAccess, string> lockGroupByAnotherUser = null;

        /// <summary>
        /// True as soon as any grid reports pending changes.
        /// </summary>
        public virtual bool Modified {
            get { return GridList.Any(grid => grid.Modified); }
        }

        /// <summary>
        /// The base class returns null, which makes Close skip saving named values; subclasses
        /// supply their own.
        /// </summary>
        public virtual IEnumerable<aisIssoNamedValue> NamedConfigValues {
            get { return null; }
        }
        public class aisIssoNamedValue {
            public string Name { get; set; }
            public object Value { get; set; }
        }
        /// <summary>
        /// Keeps a list of name/value pairs as one XML string in the "namedValues" attribute of a
        /// user configuration section.
        /// </summary>
        public class aisIssoViewNamedValues : ConfigurationSection {
            [ConfigurationProperty("namedValues", IsRequired = false, DefaultValue = "")]
            public string nv {
                get; set;
            }
            public IEnumerable<aisIssoNamedValue> NamedValues {
                get {
                    // A missing or empty attribute reads back as null rather than an empty list.
                    if (this["namedValues"] == null || string.IsNullOrEmpty(this["namedValues"].ToString())) return null;
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<aisIssoNamedValue>));
                    using (System.IO.StringReader reader = new System.IO.StringReader(this["namedValues"].ToString())) {
                        return (IEnumerable<aisIssoNamedValue>)serializer.Deserialize(reader);
                    }
                }
                set {
                    // Assigning null clears the attribute; otherwise the sequence is copied to a
                    // List before serializing, because the serializer is built for
                    // List<aisIssoNamedValue>.
                    if (value != null)
                        using (System.IO.StringWriter writer = new System.IO.StringWriter()) {
                            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<aisIssoNamedValue>));
                            serializer.Serialize(writer, value.ToList());
                            this["namedValues"] = writer.ToString();
                        } else this["namedValues"] = null;
                }
            }
        }

        /// <summary>
        /// The section name depends on the runtime type, so each subclass keeps its own values;
        /// e.g. a subclass aisIssoPartObject_X reads
        /// "AisClientModuleIssoView.aisIssoPartObject_X.namedValues".
        /// </summary>
        public virtual IEnumerable<aisIssoNamedValue> RestoreNamedConfigValues() {
            string name = this.GetType().ToString() + ".namedValues";
            aisIssoViewNamedValues cp = (aisIssoViewNamedValues)AisConfig.aisConfig.GetUserSection(name);
            if (cp != null) return cp.NamedValues;
            return null;
        }
        /// <summary>
        /// Reads the whole section on every call and returns default(T) when the name is absent. A
        /// stored value whose runtime type is not T makes the cast throw InvalidCastException.
        /// </summary>
        protected T getConfParam<T>(string name) {
            IEnumerable<aisIssoNamedValue> nvs = RestoreNamedConfigValues();
            if (nvs != null && nvs.Any(i => i.Name == name)) return (T)(nvs.First(i => i.Name == name).Value);
            return default(T);
        }
        /// <summary>
        /// Read-modify-write: an existing name is updated in place, a new one is appended to a copy
        /// of the list, and the whole section is written back.
        /// </summary>
        protected void setConfParam<T>(string name, T value) {
            IEnumerable<aisIssoNamedValue> nvs = RestoreNamedConfigValues();
            if (nvs == null) nvs = new List<aisIssoNamedValue>();
            if (nvs.Any(i => i.Name == name)) nvs.First(i => i.Name == name).Value = value;
            else {
                List<aisIssoNamedValue> xnvs = new List<aisIssoNamedValue>(nvs);
                xnvs.Add(new aisIssoNamedValue { Name = name, Value = value });
                nvs = xnvs;
            }
            string cname = this.GetType().ToString() + ".namedValues";
            aisIssoViewNamedValues cp = new aisIssoViewNamedValues();
            cp.NamedValues = nvs;
            AisConfig.aisConfig.SetUserSection(cname, cp);
        }
        
        /// <summary>
        /// Returns false, keeping the panel open, when the user cancels or a save fails. Only after
        /// that are settings stored, ribbon items removed and the group unlocked.
        /// </summary>
        public virtual bool Close() {
            myModuleForm.ShowAllMessages(Object.NodeTable.Name);
            if (Modified) {
                switch (MessageBox.Show("Данные были изменены. Сохранить изменения?", Object.NodeTable.Caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning)) {
                    case DialogResult.Cancel:
                        return false;
                    case DialogResult.Yes:
                        if (!DoSaveAll()) return false;
                        break;
                    case DialogResult.No:
                        break;
                }
            }                                                
            // Each grid's configuration is saved and its own buttons are removed from the ribbon,
            // whichever layout was used.
            foreach (ais7VGridControlBase grid in GridList) {
                grid.SaveConfig();
                ribbon.Items.Remove(grid.bSave);
                ribbon.Items.Remove(grid.bUndo);
                ribbon.Items.Remove(grid.bNewRow);
                ribbon.Items.Remove(grid.bDeleteRow);
            }
            ribbon.Items.Remove(bSaveChanges);
            ribbon.Items.Remove(bUndoChanges);
            ribbon.Items.Remove(bNewRow);
            ribbon.Items.Remove(bDeleteRow);
            aisClientModuleDocManager docManager = aisAppCoordinator.Instance.GetModule<aisClientModuleDocManager>();
            if (docManager != null) docManager.ClearGuids(OpenedDocID);
            // Named values are written under the same per-type name that RestoreNamedConfigValues
            // reads, and only when the subclass supplies some.
            string name = this.GetType().ToString() + ".namedValues";
            aisIssoViewNamedValues cp = new aisIssoViewNamedValues();
            cp.NamedValues = NamedConfigValues;
            if (cp.NamedValues != null) AisConfig.aisConfig.SetUserSection(name, cp);
            unlockIssoGroup();
            return true;
        }
        /// <summary>
        /// Attached to every grid's Enter event, not only the root grid's, so currentGrid follows
        /// the focus; the ribbon is refreshed to match.
        /// </summary>
        protected void rootGrid_Enter(object sender, EventArgs e) {
            ais7VGridControlBase g = (ais7VGridControlBase)sender;
            currentGrid = g;
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }
        public int DataItemsCount { get { return GridList.Count; } }
        /// <summary>
        /// Runs after any grid's data changes and reports the root table's row count to the tree
        /// node.
        /// </summary>
        protected void grid_DataChanged(object sender, EventArgs e) {
            Object.UpdateRowsCount(this.rootTable.Rows.Count);
            // For each drop-down ribbon item named "FilterButton" that has a popup menu, the item
            // is enabled only if at least one of its menu entries is enabled.
            foreach (BarItemLink l in this.myGroup.ItemLinks)
                if (l is BarButtonItemLink && l.Item is BarButtonItem && (l.Item as BarButtonItem).DropDownControl!=null && (l.Item as BarButtonItem).ButtonStyle==BarButtonStyle.DropDown && l.Item.Name=="FilterButton") {
                    l.Item.Enabled = false;
                    foreach (BarButtonItemLink li in ((l.Item as BarButtonItem).DropDownControl as PopupMenu).ItemLinks.OfType<BarButtonItemLink>())
                        l.Item.Enabled = l.Item.Enabled || li.Item.Enabled;
                }
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
            // In the tab layout, the aggregate buttons are resynced with the selected tab's grid.
            if (Controls.Count > 0 && (Controls[0] is XtraTabControl)) doEnableButtons((Controls[0] as XtraTabControl).SelectedTabPage);
        }
        /// <summary>
        /// All four must hold: full access to the table; module access with a non-zero key ID from
        /// the admin module (stored in moduleReadOnly); IssoModule.AllowEdit; and a lock status of
        /// full access. As a side effect, a lock restriction copies its text to the form.
        /// </summary>
        public virtual bool AllowEdit {
            get {
                bool isoHRefViewAllowEdit = !myModuleForm.IssoModule.AllowEdit;
                bool moduleReadOnly = false;
                moduleReadOnly = aisAppCoordinator.Instance.GetModule<IaisSequrity>().GetModuleAccess(aisModuleEnum.ClientModuleIssoView) == aisAccess.withAccess && aisAppCoordinator.Instance.GetModule<Iais7Admin>().GetKeyID() != 0;
                if (lockGroupByAnotherUser.Item1!= aisAccess.withAccess)
                    myModuleForm.AccessString = lockGroupByAnotherUser.Item2;
                return Object.NodeTable.Access == aisAccess.withAccess && moduleReadOnly && !isoHRefViewAllowEdit && lockGroupByAnotherUser.Item1 == aisAccess.withAccess;
            }
        }
        /// <summary>
        /// Locks the group only when the form's module allows editing; it runs from Init, after
        /// DoSaveAll and after DoCancelAll.
        /// </summary>
        protected void lockIssoGroup() {
            bool isoHRefViewAllowEdit = !myModuleForm.IssoModule.AllowEdit;
            if (!isoHRefViewAllowEdit) aisAppCoordinator.Instance.GetModule<IaisSequrity>().LockIssoGroup(CIsso, Object.NodeTable.Name, true);
        }
        /// <summary>
        /// Unlocks without checking edit rights; Close calls it as its last step.
        /// </summary>
        protected void unlockIssoGroup() {
            aisAppCoordinator.Instance.GetModule<IaisSequrity>().LockIssoGroup(CIsso, Object.NodeTable.Name, false);
        }
        /// <summary>
        /// Rebuilds the panel's ribbon group from scratch. It needs Init to have run, because it
        /// uses myGroup, GridList and AllowEdit.
        /// </summary>
        public virtual void AlignButtons() {
            myGroup.ItemLinks.Clear();
            bCopyWholeRow.ItemClick += (sender, e) => {
                aisAppCoordinator.Instance.GetModule<Ais7ClientModuleClipboard.ais7ClientModuleClipboard>().SetData(FocusedDataSet, GetClipboardData(false), CIsso);
            };
            // With a single grid, the root grid's own buttons are shown, save/undo/add/delete only
            // when editing is allowed, plus its flip button.
            if (GridList.Count == 1) {
                if (Object.NodeTable.Access == aisAccess.withAccess && AllowEdit)
                    myGroup.ItemLinks.AddRange(new BarItem[] { rootGrid.bSave, rootGrid.bUndo, rootGrid.bNewRow, rootGrid.bDeleteRow });
                if (rootGrid is ais7VGridControl)
                    myGroup.ItemLinks.Add((rootGrid as ais7VGridControl).bFlipGrid);
            } else {
                // With several grids, the aggregate buttons act on FocusedGrid (add, delete, flip)
                // or on every grid (save, undo).
                BarButtonItem flipGrid = ais7ClientInterfaceControls.CreateButton(
            "Вид таблицы", "Изменить вид представления данных: горизонтальная или вертикальная таблица",
            null, Properties.Resources.flipGrid, 
            null);
                flipGrid.ItemClick += (sender, e) => {
                    doFlipCurrentGrid();
                };
                if (Object.NodeTable.Access == aisAccess.withAccess &&AllowEdit)
                    myGroup.ItemLinks.AddRange(new BarItem[] { bSaveChanges, bUndoChanges, bNewRow, bDeleteRow });
                myGroup.ItemLinks.Add(flipGrid);                
                bSaveChanges.ItemClick += (sender, e) => {
                    DoSaveAll();
                };
                bUndoChanges.ItemClick += (sender, e) => {
                    DoCancelAll();
                };
                bNewRow.ItemClick += (sender, e) => {
                    // Before adding or deleting, the focused grid's CanAddNew or CanDelete is
                    // checked; if it is false, a message is shown instead.
                    ais7VGridControl grid = FocusedGrid;
                    if (grid.CanAddNew)
                        grid.DoAddNew();
                    else
                        MessageBox.Show(string.Format("Добавление новой записи в раздел данных \"{0}\" не разрешен.", grid.TableObject.NodeTable.Caption), "Новая запись", MessageBoxButtons.OK, MessageBoxIcon.Information);
                };
                bDeleteRow.ItemClick += (sender, e) => {
                    ais7VGridControl grid = FocusedGrid;
                    if (grid.CanDelete)
                        grid.DoDelete();
                    else
                        MessageBox.Show(string.Format("Удаление записи из раздела данных \"{0}\" не разрешено.", grid.TableObject.NodeTable.Caption), "Удалить запись", MessageBoxButtons.OK, MessageBoxIcon.Information);
                };
                bFilter.Hint = string.Format("Настройка фильтрации в дочерних наборах для группы сведений \"{0}\"", this.Object.NodeTable.Caption);
                myGroup.ItemLinks.Add(bFilter);
                bFilter.ItemClick += (sender, e) => {
                    // Opens the menu just below the button: e.g. a link at (100,20) with height
                    // 30, mapped to screen (300,120), shows the menu at (300,150).
                    Point p = new Point(e.Link.Bounds.Location.X, e.Link.Bounds.Location.Y);
                    p = aisUICoordinator.Instance.ApplicationForm.PointToScreen(p);
                    p.Y += e.Link.Bounds.Height;
                    filterMenu.Show(p);
                };
                // filterDisabled is created here, and the two root-grid handlers below read it,
                // which is why they are subscribed only in this multi-grid branch.
                filterDisabled = (ToolStripMenuItem)filterMenu.Items.Add("Фильтр отключен");
                filterDisabled.Click += new EventHandler(ais7IssoPartObject_Click);
                filterDisabled.Checked = true;
                rootGrid.DataChanged += new EventHandler(rootGrid_DataChanged);
                rootGrid.FocusedRecordChanged += new ais7RowHandler(rootGrid_FocusedRecordChanged);
                // Fills the filter menu once from the current root rows.
                rootGrid_DataChanged(null, null);
            }
            // The group is hidden when no button was added, e.g. a read-only single-grid group
            // whose grid type has no flip button.
            myGroup.Visible = myGroup.ItemLinks.Count > 0;
            if (IsMultiCopyMode) aisUICoordinator.Instance.ApplicationRibbon.Items.Add(bCopyWholeRow);
        }

        protected void doEnableButtons(XtraTabPage page) {
            // Uses the first grid on the page; a page without a grid makes First throw.
            doEnableButtons(page.Controls.OfType<ais7VGridControl>().First());
        }
        /// <summary>
        /// Add and delete follow the given grid; save and undo are enabled when any grid has
        /// something to save or undo.
        /// </summary>
        protected void doEnableButtons(ais7VGridControlBase grid1) {
            bNewRow.Enabled = grid1.bNewRow.Enabled;
            bDeleteRow.Enabled = grid1.bDeleteRow.Enabled;
            bSaveChanges.Enabled = GridList.Any(grid => grid.bSave.Enabled);
            bUndoChanges.Enabled = GridList.Any(grid => grid.bUndo.Enabled);
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }

        /// <summary>
        /// While filtering is on, only the entry whose row is the focused root record stays
        /// checked; filterDisabled has no Tag, so it is unchecked too.
        /// </summary>
        private void rootGrid_FocusedRecordChanged(object sender, ais7RowArgs e) {
            if (!filterDisabled.Checked) {
                foreach (ToolStripMenuItem item in filterMenu.Items)
                    if ((DataRow)item.Tag==rootGrid.FocusedRecord) item.Checked=true; else item.Checked = false;
            }
            UpdateFilterText();
        }
        /// <summary>
        /// Rebuilds the menu: filterDisabled first, then one entry per root row, ordered by the
        /// primary-key columns. For example, keys C_ISSO and N build "C_ISSO,N," and the trailing
        /// comma is cut off. Without any primary-key column, Substring(0, -1) throws.
        /// </summary>
        private void rootGrid_DataChanged(object sender, EventArgs e) {
            if (this.skipFilterUpdate) return;
            filterMenu.Items.Clear();
            filterMenu.Items.Add(filterDisabled);
            string order = "";
            foreach (aisDbColumn c in Object.NodeTable.Columns) if (c.PrimaryKey) order += c.Name + ",";
            DataRow[] rows = rootTable.Select("1=1",order.Substring(0, order.Length-1));
            foreach (DataRow row in rows) {
                string rowText = Object.NodeTable.GetKeysText(row, "c_isso");
                ToolStripMenuItem menuItem=(ToolStripMenuItem)filterMenu.Items.Add(rowText);
                menuItem.Tag = row;
                menuItem.Click+=new EventHandler(ais7IssoPartObject_Click);
                // The entry of the focused root record is checked again only if filtering was on.
                if (!filterDisabled.Checked && row == rootGrid.FocusedRecord) menuItem.Checked = true;
            }
            UpdateFilterText();
        }
        /// <summary>
        /// The caption becomes the text of the last checked entry, and the glyph shows whether
        /// filtering is off.
        /// </summary>
        private void UpdateFilterText() {
            foreach (ToolStripMenuItem item in filterMenu.Items)
                if (item.Checked) bFilter.Caption = item.Text;
            if (filterDisabled.Checked) bFilter.LargeGlyph = AisClientModuleIssoView.Properties.Resources.filterBigOff;
            else bFilter.LargeGlyph = AisClientModuleIssoView.Properties.Resources.filterBigOn;
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
            // Child grids are cleared of the filter only when the button is visible and filtering
            // is off; in every other case they are filtered to the focused root record.
            for (int i = 1; i < GridList.Count; i++)
                if (GridList[i] is ais7VGridControl)
                    if (bFilter.Visibility == BarItemVisibility.Always && filterDisabled.Checked) (GridList[i] as ais7VGridControl).ClearFilter();
                    else (GridList[i] as ais7VGridControl).SetFilter(Object.NodeTable, rootGrid.FocusedRecord);
        }
        /// <summary>
        /// Checks only the clicked entry and focuses its row in the root grid. For filterDisabled,
        /// the Tag is null, so the root grid's focused record is set to null.
        /// </summary>
        private void ais7IssoPartObject_Click(object sender, EventArgs e) {
            foreach (ToolStripMenuItem item in filterMenu.Items) {
                item.Checked = item == sender;
                if (item.Checked && item.Tag != null) {
                    skipFilterUpdate = true;
                    skipFilterUpdate = false;
                }
            }
            rootGrid.FocusedRecord = (sender as ToolStripMenuItem).Tag as DataRow;
            UpdateFilterText();
        }

        protected void doFlipCurrentGrid() {
            FocusedGrid.DoFlipGrid();
        }
        /// <summary>
        /// The &amp;&amp; short-circuits, so once a grid fails to save, the later grids are not
        /// saved: e.g. with grids 0 and 2 fine and grid 1 failing, grid 2 is skipped and false is
        /// returned. The group is locked again either way.
        /// </summary>
        public virtual bool DoSaveAll() {
            bool ret=true;
            foreach (ais7VGridControl grid in GridList)
                ret = ret && grid.DoSave();
            lockIssoGroup();
            return ret;
        }
        /// <summary>
        /// Discards changes in every grid, then locks the group again.
        /// </summary>
        protected virtual void DoCancelAll() {
            foreach (ais7VGridControl grid in GridList)
                grid.DoCancel();
            lockIssoGroup();
        }
        /// <summary>
        /// One grid fills the panel directly. Several grids get one tab each in GridList order, so
        /// tab 0 holds rootGrid, which IsMultiCopyMode and getFocusedGrid depend on.
        /// </summary>
        public virtual void AlignControls() {
            if (GridList.Count == 1) {
                rootGrid.Dock=DockStyle.Fill;
                this.Controls.Add(rootGrid);
            } else {
                 XtraTabControl tabControl = new XtraTabControl();
                for (int i=0;i<GridList.Count;i++) {
                    tabControl.TabPages.Add(GridList[i].TableObject.NodeTable.Caption);
                    tabControl.TabPages[i].Controls.Add(GridList[i]);
                    GridList[i].Dock=DockStyle.Fill;                    
                }
                tabControl.Dock=DockStyle.Fill;
 
                // Switching tabs resyncs the aggregate buttons with the new page's grid and raises
                // FocusedGridChanged.
                tabControl.SelectedPageChanged+=new DevExpress.XtraTab.TabPageChangedEventHandler((sender, e) => {
                    doEnableButtons(e.Page);
                    if (FocusedGridChanged!= null) FocusedGridChanged(this, new EventArgs());
                });
                this.Controls.Add(tabControl);
            }
        }
        /// <summary>
        /// Base hook that returns no filter; subclasses may return one for a referenced table and
        /// column.
        /// </summary>
        public virtual string GetRefFilter(string tName, string colName, string refTName) {
            return "";
        }

        /// <summary>
        /// Looks in this assembly for a subclass named after the upper-cased table name: e.g. table
        /// "abc" gives "AisClientModuleIssoView.aisIssoPartObject_ABC". A subclass found this way
        /// must have a constructor taking the form, or Activator throws. Otherwise the base class
        /// is used, and either way Init runs before the panel is returned.
        /// </summary>
        internal static aisIssoPartObject CreateIssoObject(aisIssoViewForm form, aisIssoTreeTable Object, int CIsso, RibbonControl ribbon) {
            string tname = Object.NodeTable.Name.ToUpper();
            string cname=typeof(aisIssoPartObject).Namespace + ".aisIssoPartObject_" + tname;
            Assembly a = Assembly.GetExecutingAssembly();
            Type ct =a.GetType(cname);
            if (ct!=null) {
                aisIssoPartObject result= (aisIssoPartObject)Activator.CreateInstance(ct,form);
                result.Init(CIsso, Object,ribbon);
                return result;
            } else {
                aisIssoPartObject result = new aisIssoPartObject(form);
                result.Init(CIsso, Object,ribbon);
                return result;
            }
        }
    }
}
