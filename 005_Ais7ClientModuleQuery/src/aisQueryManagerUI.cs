/*
 * Edits a query as a two-level tree: each root node holds an aisIssoTreeTable with its table
 * option in column 1, and each child node holds an aisQueryItem with its option in column 1, its
 * sorting in column 2 and its "or" criteria in columns 3 and up. Every edit is written straight
 * into the item or the manager and then passed to DoQueryChanged, which sets Modified and raises
 * QueryChanged. A right click records the click point, focuses the cell and shows a menu whose
 * commands reuse the double-click handler that opens FormWhereClause. After criteria change,
 * updateWhereColumns sets the column count. UpdateNodes rebuilds the whole tree from
 * manager.QueryItems.
 */
using DevExpress.XtraBars;
using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Data;
using DevExpress.XtraTreeList.Columns;
using System.Windows.Forms;
using Ais7UI.ClientInterface;
using Ais7ClientModuleQuery.Forms;
using AisQueryCore;
using AisIssoCore.IssoTree;
using AisSysUtils;
using DevExpress.XtraGrid;
using AisModuleCore;
using System.Drawing;
using System.Linq;
using System.Drawing.Drawing2D;
using AisDatabaseCore;

namespace Ais7ClientModuleQuery
{
    public class aisQueryManagerUI : TreeList
    {

        /// <summary>
        /// Only DoQueryChanged sets this to true, and even building the control sets it, because
        /// NewColumn calls DoQueryChanged; only code in this assembly can reset it.
        /// </summary>
        public bool Modified { get; internal set; } = false;

        /// <summary>
        /// Событие, генерируемое при изменении запроса
        /// </summary>
        public event EventHandler QueryChanged;

        /// <summary>
        /// Метод, генерирующий событие, информирующее об изменении запроса
        /// </summary>
        protected void DoQueryChanged()
        {
            // The flag is set before handlers run, so a QueryChanged handler already sees Modified
            // as true.
            Modified = true;
            if (QueryChanged != null) QueryChanged(this, new EventArgs());
        }

        /// <summary>
        /// The Enabled state of these menu items is worked out again on every right click.
        /// </summary>
        private ToolStripMenuItem mSetWhere;
        private ToolStripItem mClearWhere;
        private ToolStripItem mDeleteParam;

        /// <summary>
        /// Флаг, указывающий на присутствие в запросе таблицы или представления ИССО
        /// </summary>
        internal bool cIssoInQuery { get { return manager.CIssoInQuery; } }

        /// <summary>
        /// Псевдоним таблицы или представления ИССО в запросе
        /// </summary>
        internal string cIssoAliace { get { return manager.CIssoAliace; } }

        /// <summary>
        /// Флаг, указывающий необходимость выборки уникальных ссылок на ИССО
        /// </summary>
        internal bool UseDistinct
        {
            get { return manager.UseDistinct; }
            set { manager.UseDistinct = value; }
        }

        protected ais7ClientModuleQuery Module;
        protected AisQueryCore.aisQueryManager manager;
        ContextMenuStrip popupMenu = new ContextMenuStrip();
        /// <summary>
        /// Client coordinates of the last right click; the clear and delete commands hit-test this
        /// point again, so they act on the cell under the click.
        /// </summary>
        Point rightMousePoint;

        /// <summary>
        /// Компонент, отображающий запросную подсистему в пользовательском интерфейсе
        /// </summary>
        /// <param name="module">Модуль запросной подсистемы</param>
        /// <param name="manager">Объект, описывающий запрос</param>
        public aisQueryManagerUI(ais7ClientModuleQuery module, AisQueryCore.aisQueryManager manager)
        {

            this.manager = manager;
            this.Module = module;

            this.MouseClick += (sender, e) =>
            {
                if(e.Button == MouseButtons.Right)
                {
                    this.rightMousePoint = new Point(e.X, e.Y);
                    var hi = this.CalcHitInfo(this.rightMousePoint);
                    if (hi.Node != null)
                    {
                        this.FocusedNode = hi.Node;
                        this.FocusedColumn = hi.Column;
                        // Criteria exist only in columns 3 and up and only on attribute rows;
                        // table rows hold an aisIssoTreeTable in column 0.
                        mSetWhere.Enabled = hi.Column.VisibleIndex >= 3 && hi.Node.GetValue(0) is aisQueryItem;
                        var dd = hi.Node.GetValue(hi.Column.VisibleIndex);
                        // Clearing is allowed only where the cell already holds a where item whose
                        // text is not empty.
                        mClearWhere.Enabled = hi.Column.VisibleIndex >= 3 && dd != null && dd.ToString() != "" && hi.Node.GetValue(0) is aisQueryItem;

                        if(mSetWhere.Enabled)
                        {
                            var qi = (aisQueryItem)hi.Node.GetValue(0);
                            // The submenu is rebuilt on each click so that it lists only the where
                            // types that this item accepts; each entry keeps its enum value in
                            // Tag.
                            mSetWhere.DropDownItems.Clear();
                            foreach (Enum item in Enum.GetValues(typeof(AisQueryCore.ais7QueryColumnWhereType)))
                                if (qi.IsWhereTypeValid((AisQueryCore.ais7QueryColumnWhereType)item))
                                {
                                    var ddi = mSetWhere.DropDownItems.Add(aisEnum.GetEnumDescription(item));
                                    ddi.Tag = item;
                                    ddi.Click += (sender2, e2) => 
                                    {
                                        // The entry passes itself as sender, so the double-click
                                        // handler reads its Tag as the preset where type; the
                                        // right-click coordinates make the hit test find the same
                                        // cell.
                                        this.ais7QueryManager_MouseDoubleClick(ddi,
                                            new MouseEventArgs(MouseButtons.Left, 2, e.X, e.Y, 0));
                                    };
                                }
                        }

                        this.popupMenu.Show(this.PointToScreen(rightMousePoint));
                    }
                }
            };

            this.mSetWhere = new ToolStripMenuItem("Задать критерий");
            this.popupMenu.Items.Add(mSetWhere);
            this.mSetWhere.Click += (sender, e) =>
            {
                // Passing the tree as sender means there is no preset type, so the criteria dialog
                // is always shown.
                this.ais7QueryManager_MouseDoubleClick(this, new MouseEventArgs(MouseButtons.Left, 2, rightMousePoint.X, rightMousePoint.Y, 0));
            };

            this.mClearWhere = this.popupMenu.Items.Add("Очистить критерий", Ais7ClientModuleQuery.Properties.Resources.clear_small);
            mClearWhere.Click += (sender, e) =>
            {
                var hi = CalcHitInfo(this.rightMousePoint);
                var w = (aisQueryItem)hi.Node.GetValue(0);
                // The where item is removed from the list and the later cells move one column
                // left. Example: with 7 columns, clearing column 4 moves columns 5 and 6 to 4 and
                // 5 and empties 6; updateWhereColumns may then drop the trailing column.
                w.WhereItems.Remove((aisQueryItemWhereItem)hi.Node.GetValue(hi.Column.VisibleIndex));
                for(int i = hi.Column.VisibleIndex; i < this.Columns.Count-1; i++)
                    hi.Node.SetValue(i, hi.Node.GetValue(i+1));
                hi.Node.SetValue(this.Columns.Count - 1, null);
                updateWhereColumns();
                DoQueryChanged();
            };

            this.popupMenu.Items.Add(new ToolStripSeparator());

            this.mDeleteParam = this.popupMenu.Items.Add("Удалить параметр", Ais7ClientModuleQuery.Properties.Resources.delete);
            mDeleteParam.Click += (sender, e) =>
            {
                var hi = CalcHitInfo(this.rightMousePoint);
                // DeleteNode also rebuilds every node from the manager.
                DeleteNode(hi.Node);
            };

            this.BeginInit();
            
            OptionsView.ShowIndicator = false;
            OptionsBehavior.Editable = true;

#region Column #0. Name

            // Column 0 holds the row object itself; every handler tests its type to tell table
            // rows from attribute rows.
            var c = this.Columns.Add();
            c.Caption = "Название";
            c.Width = 450;
            // GetVisibleIndex returns the index of the column just added, so columns are shown in
            // the order they were added.
            c.VisibleIndex = this.GetVisibleIndex();
            c.OptionsColumn.AllowEdit = false;

#endregion

#region Column #1. Options

            c = this.Columns.Add();
            c.Caption = "Опции";
            c.Width = 180;
            c.VisibleIndex = this.GetVisibleIndex();
            c.OptionsColumn.AllowEdit = true;

            // The combo items are aisListItem wrappers around enum values; the handlers cast
            // EditValue back to the same wrapper type.
            var a_columnOption = AisSysUtils.aisEnum.GetList<aisQueryColumnOptions>();
            var cbColumnOption = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            cbColumnOption.Items.AddRange(a_columnOption.ToArray());
            // One dropdown row per item, so the whole list is shown with no scrolling.
            cbColumnOption.DropDownRows = cbColumnOption.Items.Count;
            // The Changing handler checks the choice and can cancel it; only an accepted value
            // reaches the Changed handler, which stores it on the item.
            cbColumnOption.EditValueChanged += ColumnEdit_OptionValueChanged;
            cbColumnOption.EditValueChanging += ColumnEdit_EditValueChanging;
            c.ColumnEdit = cbColumnOption;

            var a_tableOption = AisSysUtils.aisEnum.GetList<aisQueryTableOptions>();
            var cbTableOption = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            cbTableOption.Items.AddRange(a_tableOption.ToArray());
            cbTableOption.DropDownRows = cbTableOption.Items.Count;
            // The table option takes effect as it changes: the cell and the manager are both
            // updated here, and this combo has no Changed handler.
            cbTableOption.EditValueChanging += (sender, e) =>
            {
                FocusedNode.SetValue(1, e.NewValue);
                manager.SetTableOption((FocusedNode.GetValue(0) as aisIssoTreeTable).CGrConstr, (e.NewValue as aisListItem<aisQueryTableOptions>).Value);
                DoQueryChanged();
            };

            // Picks the editor per cell. In column 1, the root table row gets a bare editor with
            // no list, other table rows get the table-option combo, and attribute rows get the
            // column-option combo. In columns 2 and up, table rows get a read-only editor.
            this.CustomNodeCellEditForEditing += (sender, e) =>
            {
                if (e.Column.VisibleIndex == 1)
                    if (e.Node.ParentNode == null /* aisIssoTreeTable */)
                    {
                        var tbl = (aisIssoTreeTable)e.Node.GetValue(0);
                        if (tbl.NodeTable.Name == manager.RootTable.NodeTable.Name)
                            e.RepositoryItem = new DevExpress.XtraEditors.Repository.RepositoryItem() { ReadOnly = false };
                        else
                            e.RepositoryItem = cbTableOption;
                    }
                    else
                        e.RepositoryItem = cbColumnOption;
                else
                if (e.Node.Level == 0 && e.Column.VisibleIndex > 1)
                    e.RepositoryItem = new DevExpress.XtraEditors.Repository.RepositoryItem() { ReadOnly = true };
            };

            this.CustomDrawNodeCell += (sender, e) =>
            {
                // The root table has no option, so its option text is hidden; calculated
                // attributes are drawn in dark red.
                if (e.Column.VisibleIndex == 1 && e.Node.ParentNode == null /* aisIssoTreeTable */ && (e.Node.GetValue(0) as aisIssoTreeTable).NodeTable.Name == manager.RootTable.NodeTable.Name)
                {
                    e.CellText = "";
                }
                if(e.CellValue is aisQueryItem && (e.CellValue as aisQueryItem).CalculateColumn)
                {
                    e.Appearance.ForeColor = Color.DarkRed;
                }
            };

            #endregion

            #region Column #2. SQL Sorting

            c = this.Columns.Add();
            c.Caption = "Сортировка";
            c.Width = 180;
            c.VisibleIndex = this.GetVisibleIndex();
            c.OptionsColumn.AllowEdit = true;
            var a_columnSorting = aisEnum.GetList<aisQueryColumnSorting>();
            c.ColumnEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            (c.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemComboBox).Items.AddRange(a_columnSorting.ToArray());
            c.ColumnEdit.EditValueChanged += ColumnEdit_SortingValueChanged;

            #endregion

            // This adds column 3, the first criteria column; updateWhereColumns later keeps one
            // empty criteria column after the used ones.
            this.NewColumn();
            ais7ClientInterfaceControls.UpdateTreeListView(this);

            this.EndInit();
            #region Events

            // A double click on a criteria cell of an attribute row opens the criteria dialog.
            this.MouseDoubleClick += ais7QueryManager_MouseDoubleClick;

            #endregion
        }

        private System.Windows.Forms.Form getForm()
        {
            // Walks up the parent chain until it finds a Form or the top control; the result is
            // used as the owner of the dialog.
            var p = this.Parent;
            while ((!(p is Form)) && (p.Parent != null)) p = p.Parent;
            return (Form)p;
        }

        /// <summary>
        /// The query counts as valid when it has at least one attribute.
        /// </summary>
        public bool IsQueryValid { get { return manager.QueryItems.Count > 0; } }

        #region Methods

        /// <summary>
        /// Метод, добавляющий необходимое для отображения количество колонок для задания критериев
        /// </summary>
        private void updateWhereColumns()
        {
            // Finds the largest number of where items on any attribute row (level 1 nodes).
            var cnt = 0;
            foreach(TreeListNode un in Nodes)
            {
                foreach (TreeListNode n in un.Nodes)
                    cnt = Math.Max(cnt, (n.GetValue(0) as aisQueryItem).WhereItems.Count);
            }

            // Example: if the most where items on any row is 2, then 3+2+1 = 6 columns: 0–2 are
            // fixed, 3–4 hold criteria and 5 stays empty for a new "or". Extra columns are
            // removed, and missing ones are added with NewColumn.
            var mustHave = 3 /* Title, Option, Sorting */ + cnt + 1 /* New Where */;
            while (Columns.Count > mustHave) Columns.RemoveAt(Columns.Count - 1);
            while (Columns.Count < mustHave) NewColumn();
        }

        /// <summary>
        /// Метод, обрабатывающий двойной щелчок мыши на пользовательском интерфейсе
        /// </summary>
        private void ais7QueryManager_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Menu commands pass the right-click point here, so the hit test finds the clicked
            // cell just as a real double click would.
            var ci = CalcHitInfo(new Point(e.X, e.Y));
            if (ci.Column == null || ci.Node == null) return;
            // The first criteria column gives index 0, so index 0 or more means a criteria cell.
            var whereindex = CalcHitInfo(new Point(e.X, e.Y)).Column.VisibleIndex - 3;
            // Only attribute rows take criteria; table rows are level 0.
            if (FocusedNode.Level == 1 && whereindex >= 0)
            {
                var where = (aisQueryItem)FocusedNode.GetValue(0);
                // The dialog gets SQL for the query built around this item, which includes the
                // module's imported structure list.
                var sql = manager.GenerateSQL(where, Module.ImportIssoList);
                var form = new FormWhereClause(
                    Module,
                    sql,
                    where, 

                    whereindex, (sender is ToolStripItem && (sender as ToolStripItem).Tag != null) ? (ais7QueryColumnWhereType)(sender as ToolStripItem).Tag : (ais7QueryColumnWhereType?)null)
                {
                    Owner = getForm()
                };
                // && binds tighter than ||: when a preset type is given and the dialog's WhereItem
                // is already valid, the dialog is never shown. Otherwise it is shown modally and
                // must return OK.
                if ((sender is ToolStripItem && (sender as ToolStripItem).Tag != null) && 
                    form.WhereItem != null && 
                    form.WhereItem.IsValueValid 
                    || (form.ShowDialog() == DialogResult.OK))
                {
                    // All criteria cells are cleared and then refilled from WhereItems in list
                    // order, so the cells match the list after the dialog edits or appends; then
                    // the columns are resized.
                    for (var x = 3; x < Columns.Count; x++) FocusedNode.SetValue(x, null);

                    int i = 3;
                    foreach (var w in (FocusedNode.GetValue(0) as aisQueryItem).WhereItems)
                    {
                        FocusedNode.SetValue(i, w);
                        i++;
                    }

                    updateWhereColumns();
                    DoQueryChanged();
                }
                form.Dispose();
            }
        }

        private void ColumnEdit_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            // This handler belongs to the column-option combo, which is given only to attribute
            // rows, so column 0 holds an aisQueryItem here.
            var ar = (aisQueryItem)FocusedNode.GetValue(0);
            var op = (aisListItem<aisQueryColumnOptions>)e.NewValue;
            if(!ar.IsOptionValid(op.Value))
            {
                MessageBox.Show(
                    "Для этого атрибута нельзя установить опцию \"" + op.Description + "\"",
                    "Запросная подсистема",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                // Cancelling keeps the old option in the cell, and ColumnEdit_OptionValueChanged
                // does not run.
                e.Cancel = true;
            }
            else
            {
                e.Cancel = false;
                DoQueryChanged();
            }
        }

        private void ColumnEdit_OptionValueChanged(object sender, EventArgs e)
        {
            if(FocusedNode.GetValue(0) is aisQueryItem)
            {
                var ar = (aisQueryItem)FocusedNode.GetValue(0); // aisQueryItem
                var op = (aisListItem<aisQueryColumnOptions>)((sender as DevExpress.XtraEditors.ComboBoxEdit).EditValue); // aisQueryColumnOptions
                ar.Option = op;
                DoQueryChanged();
            }
            // The second branch handles a table row and stores the option in the manager under the
            // table's CGrConstr.
            if (FocusedNode.GetValue(0) is aisIssoTreeTable)
            {
                var tbl = (FocusedNode.GetValue(0) as aisIssoTreeTable);
                var op = (aisListItem<aisQueryTableOptions>)((sender as DevExpress.XtraEditors.ComboBoxEdit).EditValue); // aisQueryTableOptions
                manager.SetTableOption(tbl.CGrConstr, op.Value);
                DoQueryChanged();
            }
        }

        private void ColumnEdit_SortingValueChanged(object sender, EventArgs e)
        {
            if (FocusedNode.GetValue(0) is aisQueryItem)
            {
                var ar = (aisQueryItem)FocusedNode.GetValue(0); // aisQueryItem
                var op = (aisListItem<aisQueryColumnSorting>)((sender as DevExpress.XtraEditors.ComboBoxEdit).EditValue); // aisQueryColumnSorting
                ar.Sorting = op;
                DoQueryChanged();
            }
        }

        /// <summary>
        /// Метод, добавляющий "критерий" в конец списка
        /// </summary>
        public void NewColumn()
        {
            var n = Columns.Add();
            // Example: with the 3 fixed columns, the first call brings the count to 4 and gets the
            // caption "Критерий"; each later call gets "или". Every call also raises QueryChanged.
            if (Columns.Count == 4) n.Caption = "Критерий";
            else n.Caption = "или";
            n.VisibleIndex = GetVisibleIndex();
            n.OptionsColumn.AllowEdit = false;
            n.Width = 100;
            DoQueryChanged();
        }

        private int GetVisibleIndex() => Columns.Count - 1;

        /// <summary>
        /// Метод, добавляющий атрибут в конец списка и разворачивающий таблицу
        /// </summary>
        /// <param name="newRow">Объект, описывающий атрибут</param>
        public void AddRow(AisQueryCore.aisQueryItem newRow)
        {
            // Items with no Column are skipped without notice.
            if (newRow.Column == null) return;

            TreeListNode parentNode = null;    // aisIssoTreeTable

            // Finds the table node by table name; if more than one matches, the last one wins.
            foreach (TreeListNode node in Nodes)
                if ((node.GetValue(0) as aisIssoTreeTable).NodeTable.Name == newRow.ParentTable.NodeTable.Name)
                    parentNode = node;

            // A missing table node is added at the root, with the option the manager holds for
            // this table and image 0.
            if (parentNode is null) parentNode = AppendNode(new object[] { newRow.ParentTable, new aisListItem<aisQueryTableOptions>(manager.GetTableOption(newRow.ParentTable.CGrConstr)) }, -1, -1, -1, 0);  // aisQueryTableOptions

            var mainnode = AppendNode(new object[] { newRow, newRow.Option, newRow.Sorting }, parentNode.Id, -1, -1, newRow.Column.RowImageID);   // aisQueryItem, aisQueryColumnOptions, aisQueryColumnSorting
            // Reorders the table's attribute nodes by each column's position in the table schema,
            // not by insertion order. Example: schema [a,b,c], added as c then a, gives the order
            // a, c.
            var nodesOfParent = parentNode.Nodes.OfType<TreeListNode>().OrderBy(i => newRow.ParentTable.NodeTable.Columns.IndexOf(newRow.ParentTable.NodeTable.Columns[(i.GetValue(0) as aisQueryItem).Column.Column.Name])).ToList();
            for (int i = 0; i < nodesOfParent.Count; i++) SetNodeIndex(nodesOfParent[i], i);

            // The columns are resized first so that the cells 3..3+n-1 exist before the where
            // items are written.
            this.updateWhereColumns();

            for (int i = 0; i < newRow.WhereItems.Count; i++)
                mainnode.SetValue(3 + i, newRow.WhereItems[i]);

            parentNode.Expanded = true;
            this.SetFocusedNode(mainnode);

            this.Refresh();
            DoQueryChanged();
            Modified = true;
        }


        internal void UpdateNodes()
        {
            this.BeginUpdate();
            this.Nodes.Clear();
            // Rebuilds the tree in ItemOrd order; BeginUpdate and EndUpdate hold back redrawing
            // until all rows are added.
            foreach (var q in from i in manager.QueryItems
                              orderby i.ItemOrd
                              select i)
            {
                AddRow(q);
            }
            this.EndUpdate();
        }

        internal void DeleteNode() => DeleteNode(this.FocusedNode);
        /// <summary>
        /// A null node is ignored. Otherwise the row is removed from the manager as a table or as
        /// an attribute, and the tree is rebuilt from the manager.
        /// </summary>
        internal void DeleteNode(TreeListNode node)
        {
            if (node != null)
            {
                {
                    if (node.GetValue(0) is aisIssoTreeTable)
                        manager.DeleteRow(node.GetValue(0) as aisIssoTreeTable);
                    else
                        manager.DeleteRow(node.GetValue(0) as aisQueryItem);
                    this.UpdateNodes();
                    this.DoQueryChanged();
                }
            }
        }
        #endregion
    }
}
