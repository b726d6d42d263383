/*
 * Provides a tree-grid editor for building a database query and turning it into SQL text.
 * Top-level nodes hold tables, each carrying a join option, and their child nodes hold
 * ais7QueryItem columns, with the option in column 1, the sorting in column 2, and where-criteria
 * spread across columns 3 and up. A right-click menu and double-clicks open FormWhereClause to
 * edit criteria, and every edit goes through DoQueryChanged, which sets Modified and raises
 * QueryChanged. GenerateSQL reads QueryItems and the table nodes, finds a common root table, and
 * assembles the select, joins, where, group by, having and order by parts, clearing Modified.
 * ToFile and FromFile save and load the items through the nested Saver with XmlSerializer, and
 * loading rebuilds the tree through the QueryItems setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using AisModuleCore;
using AisSysUtils;
using AisDatabaseCore;
using Ais7Database.Drivers;
using AisIssoCore.IssoTree;
using Ais7ClientModuleQuery.Forms;

namespace Ais7ClientModuleQuery
{
    /// <summary>
    /// Контрол запросов
    /// </summary>
    public class ais7QueryManager : TreeList
    {
        /// <summary>
        /// The inner-join list item from the join combo box; every table node created by AddRow
        /// starts with this join option.
        /// </summary>
        aisListItem<aisQueryTableOptions> DefaultTableJoin;
        protected aisModule Module;
        /// <summary>
        /// Its drop-down of criterion types is rebuilt on each right-click to match the clicked
        /// item.
        /// </summary>
        ToolStripMenuItem mSetWhere;
        ToolStripItem mClearWhere;
        ToolStripItem mDeleteParam;

        /// <summary>
        /// Raised after any change to the query structure, options, sorting or criteria.
        /// </summary>
        public event EventHandler QueryChanged;

        /// <summary>
        /// Sets Modified before raising the event, so handlers already see the query as changed.
        /// </summary>
        protected void DoQueryChanged()
        {
            Modified = true;
            if (QueryChanged != null)
                QueryChanged(this, new EventArgs());
        }
        /// <summary>
        /// Использовать оператор distict при формировании SQL запроса?
        /// </summary>
        public bool UseDistinct { get; set; }
        /// <summary>
        /// Список выбранных изделий
        /// </summary>
        [XmlIgnore]
        internal int[] IssoList { get; set; }

        ContextMenuStrip popupMenu = new ContextMenuStrip();
        /// <summary>
        /// Position of the last right-click. The menu handlers recompute the hit cell from it, so
        /// they act on the cell that was under the cursor when the menu opened.
        /// </summary>
        Point rightMousePoint;

        /// <summary>
        /// Контстуктор контрола запросов
        /// </summary>
        /// <param name="module">Модуль</param>
        public ais7QueryManager(aisModule module)
        {
            Module = module;

            // Handles only right-clicks on a node. It focuses the clicked node and column, enables
            // the menu items that fit that cell, and shows the menu.
            MouseClick += (sender, e) =>
            {
                if (e.Button != System.Windows.Forms.MouseButtons.Right)
                    return;

                rightMousePoint = new Point(e.X, e.Y);
                TreeListHitInfo tli = CalcHitInfo(rightMousePoint);
                
                if (tli.Node == null)
                    return;

                FocusedNode = tli.Node;
                FocusedColumn = tli.Column;

                // Setting a criterion is possible only in a criterion column (visible index 3 or
                // more) of an item row.
                mSetWhere.Enabled = tli.Column.VisibleIndex >= 3 && tli.Node.GetValue(0) is ais7QueryItem;
                object val = tli.Node.GetValue(tli.Column.VisibleIndex);
                // Clearing also requires that the cell already holds a criterion.
                mClearWhere.Enabled = tli.Column.VisibleIndex >= 3 && (val != null && val.ToString() != "" && tli.Node.GetValue(0) is ais7QueryItem);

                if (mSetWhere.Enabled)
                {
                    ais7QueryItem qi = (ais7QueryItem)tli.Node.GetValue(0);
                    mSetWhere.DropDownItems.Clear();
                    // Lists only the where types the item accepts; each entry keeps its enum value
                    // in Tag.
                    foreach (Enum cwt in Enum.GetValues(typeof(ais7QueryColumnWhereType)))
                    {
                        if (qi.IsWhereTypeValid((ais7QueryColumnWhereType)cwt))
                        {
                            ToolStripItem tsi = mSetWhere.DropDownItems.Add(aisEnum.GetEnumDescription(cwt));
                            tsi.Tag = cwt;
                            tsi.Click += (sender2, e2) => {
                                // Passes the menu entry as sender, so the double-click handler can
                                // read its Tag as the preselected type and may skip the dialog.
                                ais7QueryManager_MouseDoubleClick(tsi, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 2, e.X, e.Y, 0));
                            };
                        }
                    }
                }
                // The menu is shown for any hit node, so Delete stays available even when both
                // criterion items are disabled.
                popupMenu.Show(PointToScreen(rightMousePoint));
            };

            mSetWhere = new ToolStripMenuItem("Задать критерий");
            popupMenu.Items.Add(mSetWhere);
            mSetWhere.Click += (sender, e) => {
                // Uses this control as sender, so no type is preselected and the dialog is always
                // shown.
                ais7QueryManager_MouseDoubleClick(this, new MouseEventArgs(MouseButtons.Left, 2, rightMousePoint.X, rightMousePoint.Y, 0));
            };

            mClearWhere = popupMenu.Items.Add("Очистить критерий", Ais7ClientModuleQuery.Properties.Resources.clear_small);
            mClearWhere.Click += (sender, e) => {
                TreeListHitInfo tli = CalcHitInfo(rightMousePoint);
                // Removes the criterion from the item, then shifts the later cells left so
                // criteria stay contiguous from column 3. Example: criteria in columns 3, 4 and 5;
                // clearing column 4 moves column 5 into 4 and empties 5.
                ais7QueryItem qi = (ais7QueryItem)tli.Node.GetValue(0);
                qi.WhereItems.Remove((ais7QueryItemWhereItem)tli.Node.GetValue(tli.Column.VisibleIndex));
                for (int i = tli.Column.VisibleIndex; i < this.Columns.Count - 1; i++)
                    tli.Node.SetValue(i, tli.Node.GetValue(i + 1));
                tli.Node.SetValue(this.Columns.Count - 1, null);
                // Drops criterion columns that are no longer needed by any row.
                updateWhereColumns();
            };

            popupMenu.Items.Add(new ToolStripSeparator());

            mDeleteParam = popupMenu.Items.Add("Удалить параметр", Ais7ClientModuleQuery.Properties.Resources.delete);
            // Deleting the only column of a table removes the whole table node. Deleting a table
            // node removes it together with its columns.
            mDeleteParam.Click += (sender, e) => {
                TreeListHitInfo tli = CalcHitInfo(rightMousePoint);
                if (tli.Node.ParentNode != null)
                {
                    if (tli.Node.ParentNode.Nodes.Count == 1)
                        Nodes.Remove(tli.Node.ParentNode);
                    else
                        tli.Node.ParentNode.Nodes.Remove(tli.Node);
                }
                else
                    Nodes.Remove(tli.Node);
                DoQueryChanged();
            };

            // Batches the column setup until EndInit.
            this.BeginInit();

            OptionsView.ShowIndicator = false;
            OptionsBehavior.Editable = true;

            // Column 0 holds the table or item object itself and is read-only.
            TreeListColumn c = this.Columns.Add();
            c.Caption = "Название";
            c.Width = 450;
            c.VisibleIndex = GetVisibleIndex();
            c.OptionsColumn.AllowEdit = false;

            // Column 1 hosts two editors: the join type for table nodes and the display option for
            // item rows. The editor is picked per cell in CustomNodeCellEditForEditing.
            c = this.Columns.Add();
            c.Caption = "Опции";
            c.Width = 180;
            c.VisibleIndex = GetVisibleIndex();
            c.OptionsColumn.AllowEdit = true;

            // колонка выбора способа отображения
            List<aisListItem<aisQueryColumnOptions>> coo = aisEnum.GetList<aisQueryColumnOptions>();
            RepositoryItemComboBox cbColumnOption = new RepositoryItemComboBox();
            cbColumnOption.Items.AddRange(coo.ToArray());
            cbColumnOption.DropDownRows = cbColumnOption.Items.Count;
            cbColumnOption.EditValueChanged += ColumnEdit_OptionValueChanged;
            // EditValueChanging validates the new option before it is accepted. EditValueChanged
            // then stores it in the item.
            cbColumnOption.EditValueChanging += ColumnEdit_EditValueChanging;
            c.ColumnEdit = cbColumnOption;

            //колонка выбора типа соединения
            RepositoryItemComboBox cbTableOption = new RepositoryItemComboBox();
            cbTableOption.Items.AddRange((from i in aisEnum.GetList<aisQueryTableOptions>() select i).ToArray());
            cbTableOption.DropDownRows = cbTableOption.Items.Count;
            // Writes the new join type straight into column 1 of the focused table node, where
            // GenerateSQL reads it.
            cbTableOption.EditValueChanging += (sender, e) =>
            {
                FocusedNode.SetValue(1, e.NewValue);
                DoQueryChanged();
            };

            // Keeps the inner-join instance from the combo's own items, so new table nodes show a
            // value the combo recognises.
            DefaultTableJoin = (from i in cbTableOption.Items.Cast<aisListItem<aisQueryTableOptions>>() where i.Value == aisQueryTableOptions.TableOptionInnerJoin select i).First();

            // Picks the editor for each cell. For the root table's option cell it uses a plain
            // editor, for other tables the join combo, and for item rows the option combo.
            // Criterion cells of table rows are read-only.
            CustomNodeCellEditForEditing += (sender, e) =>
            {
                if (e.Column.VisibleIndex == 1)
                    if (e.Node.ParentNode == null)
                    {
                        aisIssoTreeTable ttable = e.Node.GetValue(0) as aisIssoTreeTable;
                        if (ttable.NodeTable.Name == RootTable.NodeTable.Name)
                            e.RepositoryItem = new RepositoryItem() { ReadOnly = false };
                        else
                            e.RepositoryItem = cbTableOption;
                    }
                    else
                        e.RepositoryItem = cbColumnOption;
                else
                    if (e.Node.Level == 0 && e.Column.VisibleIndex > 1)
                        e.RepositoryItem = new RepositoryItem() { ReadOnly = true };

            };

            // draw node cell
            CustomDrawNodeCell += (sender, e) =>
            {
                // колонка options
                if (e.Column.VisibleIndex == 1 && e.Node.ParentNode == null && ((e.Node.GetValue(0) as aisIssoTreeTable).NodeTable.Name == RootTable.NodeTable.Name))
                    e.CellText = "";

                // вычисляемые колонки
                if (e.CellValue is ais7QueryItem && (e.CellValue as ais7QueryItem).CalculateColumn)
                    e.Appearance.ForeColor = Color.DarkRed;
            };

            // Column 2 holds the sorting choice of each item row.
            c = this.Columns.Add();
            c.Caption = "Сортировка";
            c.Width = 180;
            c.VisibleIndex = GetVisibleIndex();
            c.OptionsColumn.AllowEdit = true;

            List<aisListItem<aisQueryColumnSorting>> cst = aisEnum.GetList<aisQueryColumnSorting>();
            c.ColumnEdit = new RepositoryItemComboBox();
            (c.ColumnEdit as RepositoryItemComboBox).Items.AddRange(cst.ToArray());
            c.ColumnEdit.EditValueChanged += ColumnEdit_SortingValueChanged;

            
            // Adds the first criterion column, so the grid starts with four columns. This also
            // calls DoQueryChanged, so Modified is already true after construction.
            NewColumn();
            Ais7UI.ClientInterface.ais7ClientInterfaceControls.UpdateTreeListView(this);
            this.EndInit();
            // Double-clicks on criterion cells open the criterion dialog.
            this.MouseDoubleClick += ais7QueryManager_MouseDoubleClick;
        }

        /// <summary>
        /// Walks up the parent chain until it finds a Form or reaches the top. It returns null if
        /// the topmost control is not a Form. The result becomes the owner of the criterion dialog.
        /// </summary>
        Form getForm() 
        {
            Control c = Parent;
            for (; ;)
            {
                if (c is Form)
                    break;
                if (c.Parent == null)
                    break;
                c = c.Parent;
            }
            return c as Form;
        }

        /// <summary>
        /// Запрос построен корректно
        /// </summary>
        public bool IsQueryValid
        {
            // Only checks that at least one table node exists.
            get { return Nodes.Count > 0; }
        }
        /// <summary>
        /// Resizes the criterion columns to the largest WhereItems count among all item rows, plus
        /// one empty column for a new criterion.
        /// </summary>
        void updateWhereColumns()
        {
            int max = 0;
            foreach (TreeListNode n in Nodes)
                foreach (TreeListNode n2 in n.Nodes)
                    max = Math.Max(max, (n2.GetValue(0) as ais7QueryItem).WhereItems.Count);

            // There are three fixed columns plus one more than the largest criterion count.
            // Example: if some row has 2 criteria, the grid gets 6 columns (3, 4 and 5 for
            // criteria, one of them empty).
            int maxColumns = max + 4;

            while (Columns.Count > maxColumns)
            {
                Columns.RemoveAt(Columns.Count - 1);
            }

            while (Columns.Count < maxColumns)
                NewColumn();
        }
        /// <summary>
        /// содержит ли запрос ИСО
        /// </summary>
        internal bool cIssoInQuery => QueryItems.Any(item => item.Column.Column.Name.Equals("c_isso", StringComparison.InvariantCultureIgnoreCase)  && new aisQueryColumnOptions[] {
            aisQueryColumnOptions.OptionView,
            aisQueryColumnOptions.OptionViewRef
        }.Contains(item.Option.Value));

        /// <summary>
        /// Образ поля с ИСО в запросе
        /// </summary>
        internal string cIssoAliace => cIssoInQuery ? QueryItems.FirstOrDefault(item => item.Column.Column.Name.Equals("c_isso", StringComparison.InvariantCultureIgnoreCase) && new aisQueryColumnOptions[] {
            aisQueryColumnOptions.OptionView,
            aisQueryColumnOptions.OptionViewRef
        }.Contains(item.Option.Value)).SQLaliace : null;

        /// <summary>
        /// Полачить список элементов со всем данными о запросе
        /// </summary>
        public List<ais7QueryItem> QueryItems
        {
            // Collects the items from the child rows of every table node and orders them by
            // ItemOrd, not by their position in the tree.
            get
            {
                List<ais7QueryItem> l = new List<ais7QueryItem>();
                foreach (TreeListNode n in Nodes)
                    foreach (TreeListNode n2 in n.Nodes)
                        l.Add((n2.GetValue(0) as ais7QueryItem));

                l = l.OrderBy(i => i.ItemOrd).ToList();
                return l;
            }
            set
            {
                // Rebuilds the tree from scratch. AddRow groups each item under its table node and
                // creates table nodes as needed.
                BeginUpdate();
                Nodes.Clear();
                foreach (ais7QueryItem i in value)
                    AddRow(i);
                DoQueryChanged();
                EndUpdate();
            }
        }
        #region internal functions & methods
        /// <summary>
        /// Opens the criterion dialog for a criterion cell (visible index 3 or more) of an item row
        /// (level 1).
        /// </summary>
        void ais7QueryManager_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (CalcHitInfo(new Point(e.X, e.Y)).Column == null) return;
            // логика срабатывания на определенных ячейках
            if (CalcHitInfo(new Point(e.X, e.Y)).Column.VisibleIndex > 3 - 1 && FocusedNode.Level == 1)
            {
                // Index of the criterion within the item. Example: visible column 4 gives
                // criterion 1.
                int activeCol = CalcHitInfo(new Point(e.X, e.Y)).Column.VisibleIndex - 3;
                ais7QueryItem item = (ais7QueryItem)FocusedNode.GetValue(0);
                string selStr;
                // Builds a distinct select of the column's values, so the form can run it against
                // the current query. For reference columns the raw column is added in front of the
                // item's select expression.
                if (item.Column.Column.Name == "c_isso")
                    selStr = item.ParentTable.Aliace + "." + item.Column.Column.Name;
                else
                {
                    selStr = item.SelectValueAnyCase(item.Column.Column.RefTable != null);
                    if (item.Column.Column.RefTable != null)
                        selStr = item.ParentTable.Aliace + "." + item.Column.Column.Name + ", " + selStr;
                }
                selStr = "distinct " + selStr;
                // Trims a trailing ", " from the select text.
                if (selStr.Substring(selStr.Length - 2, 2) == ", ")
                    selStr = selStr.Substring(0, selStr.Length - 2);                
                // Passes this item as skipItem, so its own criteria do not filter the value list.
                // Passing false omits the query-wide distinct, since selStr already carries one.
                string sqlStr = GenerateSQL(selStr, item, false);
                FormWhereClause f = new FormWhereClause(Module, sqlStr, item, activeCol, (sender is ToolStripItem && (sender as ToolStripItem).Tag != null) ? (sender as ToolStripItem).Tag : null);
                f.Owner = getForm();
                // When a menu entry with a type was used and the form already holds a valid
                // criterion, the result is applied without showing the dialog. Otherwise the
                // dialog is shown and only OK applies.
                if ((sender is ToolStripItem && (sender as ToolStripItem).Tag != null && f.WhereItem != null && f.WhereItem.IsValueValid) || f.ShowDialog() == DialogResult.OK)
                {
                    // Rewrites every criterion cell from the item's WhereItems, which the form has
                    // updated, starting again at column 3.
                    for (int i = 3; i < Columns.Count; i++)
                        FocusedNode.SetValue(i, null);
                    int pos = 3;
                    foreach (ais7QueryItemWhereItem whi in (FocusedNode.GetValue(0) as ais7QueryItem).WhereItems)
                    {
                        FocusedNode.SetValue(pos, whi);
                        pos++;
                    }
                    updateWhereColumns();
                    DoQueryChanged();
                }
                f.Dispose();
            }
        }
        /// <summary>
        /// Rejects an option the focused item does not allow: it shows a message and cancels the
        /// edit, so the cell keeps its old value.
        /// </summary>
        private void ColumnEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            ais7QueryItem item = (ais7QueryItem)FocusedNode.GetValue(0);
            aisListItem<aisQueryColumnOptions> o = (aisListItem<aisQueryColumnOptions>)e.NewValue;
            if (!item.IsOptionValid(o.Value))
            {
                MessageBox.Show("Для этого атрибута нельзя установить опцию \"" + o.Description + "\"", "Запросная подсистема", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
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
            // Copies the option into the item, because GenerateSQL reads item.Option, not the
            // cell.
            if (FocusedNode.GetValue(0) is ais7QueryItem)
            {
                ais7QueryItem item = (ais7QueryItem)FocusedNode.GetValue(0);
                aisListItem<aisQueryColumnOptions> newVal = (aisListItem<aisQueryColumnOptions>)((sender as ComboBoxEdit).EditValue);
                item.Option = newVal;
                DoQueryChanged();
            }
        }
        
        private void ColumnEdit_SortingValueChanged(object sender, EventArgs e)
        {
            // Copies the sorting into the item for the same reason.
            if (FocusedNode.GetValue(0) is ais7QueryItem)
            {
                ais7QueryItem item = (ais7QueryItem)FocusedNode.GetValue(0);
                item.Sorting = (aisListItem<aisQueryColumnSorting>)((sender as ComboBoxEdit).EditValue);
                DoQueryChanged();
            }
        }
        #endregion
        #region Grid columns
        /// <summary>
        /// Добавить в массив колоннок грида запрсов новую колонку
        /// </summary>
        public void NewColumn() 
		{ 
            // The count is taken after adding, so 4 means this is the first criterion column.
            // Every later column gets the other caption.
            TreeListColumn c = this.Columns.Add();
            if (Columns.Count == 4)
                c.Caption = "Критерий";
            else
                c.Caption = "или";
            c.VisibleIndex = GetVisibleIndex();
            c.OptionsColumn.AllowEdit = false;
            c.Width = 100;
			DoQueryChanged();
		}
        /// <summary>
        /// Возвращает позицию новой колоннки грида запросов
        /// </summary>
        /// <returns></returns>
        private int GetVisibleIndex() 
		{
            // Called right after Columns.Add, so Count - 1 is the new column's own position, i.e.
            // the last one.
            return Columns.Count - 1;
		}
        /// <summary>
        /// Counts the item rows across all tables. Example: tables with 3 and 2 items give 5, so
        /// AddRow assigns ItemOrd 6 and the new item comes last in QueryItems.
        /// </summary>
        private int NewColumnID()
        {
            int max = 0;
            foreach (TreeListNode n in Nodes)
                max += n.Nodes.Count;
            return max;
        }
        #endregion
        /// <summary>
        /// Добавить в массив строк грида запросов новую строку
        /// </summary>
        public void AddRow(ais7QueryItem newRow)
        {
            // Items without a resolved column are skipped.
            if (newRow.Column == null)
                return;

            // Finds the table node by table name. If several match, the last one is used.
            TreeListNode n = null;
            foreach (TreeListNode n2 in Nodes)
                if ((n2.GetValue(0) as aisIssoTreeTable).NodeTable.Name == newRow.ParentTable.NodeTable.Name)
                    n = n2;

            if (n == null)
                n = AppendNode(new object[] { newRow.ParentTable, DefaultTableJoin }, -1, -1, -1, 0);

            // The item row holds the item, its option and its sorting in columns 0 to 2.
            TreeListNode n3 = AppendNode(new object[] { newRow, newRow.Option, newRow.Sorting }, n.Id, -1, -1, newRow.Column.RowImageID);

            // Reorders the table's rows by the columns' position in the table definition, so rows
            // follow the schema order whatever the order of addition. ItemOrd is not changed.
            List<TreeListNode> ch = n.Nodes.OfType<TreeListNode>().OrderBy(i => newRow.ParentTable.NodeTable.Columns.IndexOf(newRow.ParentTable.NodeTable.Columns[(i.GetValue(0) as ais7QueryItem).Column.Column.Name])).ToList();
            for (int i = 0; i < ch.Count; i++)
                SetNodeIndex(ch[i], i);

            // Grows the grid first, so the criterion cells exist before they are filled.
            updateWhereColumns();
            for (int i = 0; i < newRow.WhereItems.Count; i++)
                n3.SetValue(3 + i, newRow.WhereItems[i]);
            
            n.Expanded = true;

            SetFocusedNode(n3);
            Refresh();
            DoQueryChanged();
        }
        public void AddRow(aisIssoTreeTable table, aisIssoTreeColumn column) 
        {
            // Creates the item by column name and gives it the next ItemOrd, so it comes last in
            // the query order.
            ais7QueryItem c = new ais7QueryItem(table, column.Column.Name);
            c.ItemOrd = NewColumnID() + 1;
            AddRow(c);            
        }
        /// <summary>
        /// Генерация SQL запроса
        /// </summary>
        /// <returns>строка SQL</returns>
        public string GenerateSQL()
        {
            // Builds the full query: the normal select list, no item skipped, and distinct still
            // subject to UseDistinct.
            return GenerateSQL(null, null, true);
        }
        /// <summary>
        /// True when any item uses a group function; GenerateSQL then adds group by.
        /// </summary>
        private bool UsedGroupFn { get { return QueryItems.Any(item => item.IsGroupFn); } }
        private aisIssoTreeTable RootTable
        {
            // Combines all table nodes pairwise through aisIssoTree.LocateTable, starting from the
            // first. It returns null when there are no table nodes.
            get
            {
                if (Nodes.Count == 0)
                    return null;
                aisIssoTreeTable rootRables = (aisIssoTreeTable)Nodes[0].GetValue(0);
                for (int i = 1; i < Nodes.Count; i++)
                    rootRables = aisIssoTree.LocateTable(rootRables, (aisIssoTreeTable)Nodes[i].GetValue(0));
                return rootRables;
            }
        }

        /// <summary>
        /// Set by DoQueryChanged and FromFile, and cleared by GenerateSQL.
        /// </summary>
        public bool Modified { get; internal set;}

        /// <summary>
        /// Chooses the name to use for a table in FROM. For the skipped item's own table, when that
        /// item is a calculated column, it returns the base name directly.
        /// </summary>
        private string fromTableName(string baseName, ais7QueryItem skipItem)
        {
            if (skipItem != null && skipItem.ParentTableName == baseName && skipItem.CalculateColumn)
                return baseName;

            // Without skipItem, the items considered are those with a non-zero option id or with
            // criteria. With skipItem, only items with criteria are considered.
            IEnumerable<ais7QueryItem> items = skipItem == null ?
                QueryItems.Where(i => i.ParentTable.SystemCaption == baseName && (i.Option.Id != 0 || i.WhereItems.Count > 0)) :
                QueryItems.Where(i => i.ParentTable.SystemCaption == baseName && i.WhereItems.Count > 0);

            ais7DataTableDriver driver = ais7DataTableDriver.Create(baseName);
            bool noCalculateColumn = items.All(i => !i.CalculateColumn);

            // The driver supplies an alternative table name, depending on whether none of the
            // considered items is calculated.
            string prefix = driver.QueryTableName(aisAppCoordinator.Instance.DatabaseId, noCalculateColumn);
            // The alternative is used when it equals the base name or exists as a table in the
            // public schema (checked through information_schema). Otherwise the base name is used.
            if (prefix == baseName || aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLScalar<bool>(
                $@"SELECT EXISTS (
                                SELECT FROM information_schema.tables 
                                WHERE  table_schema = 'public' AND table_name = '{prefix}');"))
                return prefix;
            return baseName;
        }
        /// <summary>
        /// генерация SQL запроса
        /// </summary>
        /// <param name="selectString">Строка выбора</param>
        /// <param name="skipItem">Пропускаемый item</param>
        /// <param name="useDistinct">Использовать ли distinct</param>
        /// <returns>строка SQL</returns>
        public string GenerateSQL(string selectString, ais7QueryItem skipItem, bool useDistinct = true)
        {
            // Read once, so the whole build uses the same ItemOrd order.
            List<ais7QueryItem> items = QueryItems;

            #region считаем количество использования столбца запроса
            // Counts repeated uses of the same column. The second and later uses get SubIndex 2, 3
            // and so on, while the first use's SubIndex is left unchanged. Example: a column used
            // three times gets an unchanged value, then 2, then 3.
            List<object[]> colCounter = new List<object[]>();
            foreach (ais7QueryItem item in items)
            {
                bool found = false;
                foreach (object[] cci in colCounter)
                    if ((aisIssoTreeColumn)cci[0] == item.Column)
                    {
                        cci[1] = ((int)cci[1]) + 1;
                        item.SubIndex = (int)cci[1];
                        found = true;
                    }

                if (!found)
                {
                    object[] o = new object[2];
                    o[0] = item.Column;
                    o[1] = 1;
                    colCounter.Add(o);
                }
            }
            #endregion

            #region стоится раздел from в sql запросе

            #region 1-й шаг - найдем корневую таблицу
            aisIssoTreeTable root = RootTable;
            #endregion
            #region 2-й шаг - проверим пути до всех таблиц и составим концы SQL строки
            List<aisIssoTreeTable> from = new List<aisIssoTreeTable>();
            List<string> sqlFrom = new List<string>();

            // The root table comes first in FROM. The from list records the tables already added,
            // so a table shared by several paths is joined only once.
            sqlFrom.Add(fromTableName(root.NodeTable.Name, skipItem) + " " + root.Aliace);
            from.Add(root);

            foreach (TreeListNode n in Nodes)
                if ((n.GetValue(0) as aisIssoTreeTable).NodeTable.Name != root.NodeTable.Name)
                {
                    // Takes each table's path to the tree root and joins only the tables after the
                    // query root. If the root is not on the path, IndexOf returns -1 and the whole
                    // path is joined.
                    List<aisIssoTreeTable> tList = (n.GetValue(0) as aisIssoTreeTable).WayToRoot();
                    int startIdx = tList.IndexOf(root);
                    for (int i = startIdx + 1; i < tList.Count; i++)
                        if (from.IndexOf(tList[i]) == -1)
                        {
                            from.Add(tList[i]);
                            // Uses the join type of the table node being walked, so intermediate
                            // tables on its path get the same join. Any option other than outer or
                            // inner gives an empty prefix.
                            aisQueryTableOptions opt = n.GetValue(1) != null ? ((aisListItem<aisQueryTableOptions>)n.GetValue(1)).Value : aisQueryTableOptions.TableOptionDefault;
                            string joinStr = "";
                            switch (opt)
                            {
                                case aisQueryTableOptions.TableOptionOuterJoin:
                                    joinStr = "left outer join ";
                                    break;
                                case aisQueryTableOptions.TableOptionInnerJoin:
                                    joinStr = "inner join ";
                                    break;
                            }
                            // Non-aggregate criteria of a joined table go into its ON clause
                            // rather than into WHERE, leaving out the skipped item. This matters
                            // for outer joins.
                            string whereClause = string.Join(" and ", items.Where(item => item.ParentTable.Aliace == tList[i].Aliace && !string.IsNullOrEmpty(item.WhereCaluse) && !item.IsGroupFn && item != skipItem).ToList().ConvertAll(item => item.WhereCaluse).ToArray());
                            string refClause = tList[i].RefClause + (string.IsNullOrEmpty(whereClause) ? "" : " and " + whereClause);
                            sqlFrom.Add(joinStr + fromTableName(tList[i].NodeTable.Name, skipItem) + " " + tList[i].Aliace + " on (" + refClause + ") ");
                        }
                }
            #endregion

            #endregion

            #region конструирование где
            // sqlWhere collects the select-list expressions. sqlCondition collects the WHERE
            // parts.
            List<string> sqlWhere = new List<string>(), sqlCondition = new List<string>(), sqlOrder = new List<string>(), sqlGroup = new List<string>(), sqlHaving = new List<string>();
            foreach (ais7QueryItem item in items)
            {
                // Hidden items are not selected, but their criteria still apply.
                if (item.Option.Value != aisQueryColumnOptions.OptionHide)
                    sqlWhere.Add(item.SQLcolumnName);
                string refFrom = item.FromReferenceClause;
                // Reference joins are added only for items shown by reference.
                if (refFrom != null && item.Option.Value == aisQueryColumnOptions.OptionViewRef)
                    sqlFrom.Add(refFrom);
                // Only root-table criteria and group-function criteria are handled here, since the
                // other tables' criteria are already in their joins. Group-function criteria go to
                // HAVING.
                string itemClause = (item.ParentTable.Aliace == root.Aliace) || item.IsGroupFn ? item.WhereCaluse : null;
                if (!string.IsNullOrEmpty(itemClause) && item != skipItem)
                    if (!item.IsGroupFn)
                        sqlCondition.Add(itemClause);
                    else
                        sqlHaving.Add(itemClause);
                if (item.Option.Value != aisQueryColumnOptions.OptionHide)
                {
                    if (item.Sorting.Value == aisQueryColumnSorting.SortAsc)
                        sqlOrder.Add(item.SQLaliace);
                    if (item.Sorting.Value == aisQueryColumnSorting.SortDesc)
                        sqlOrder.Add(item.SQLaliace + " desc");
                }
                // Visible non-aggregate items form the group by list. It is used only when some
                // item is aggregated.
                if (!item.IsGroupFn && item.Option.Value != aisQueryColumnOptions.OptionHide)
                    sqlGroup.Add(item.SQLfunction);
            }

            // Restricts the root rows to the chosen ids. Example: {5, 7} gives "alias.c_isso in
            // (5,7) ".
            if (IssoList != null && IssoList.Length > 0)
            {
                string iss = root.Aliace + ".c_isso in (";
                foreach (int i in IssoList)
                    iss += i + ",";
                sqlCondition.Add(iss.Substring(0, iss.Length - 1) + ") ");
            }

            // Both branches put the database restriction first. Because the parts are joined with
            // " and ", the first part carries the "where" keyword. Example: "where ... and a.x =
            // 1".
            if (sqlCondition.Count > 0)
                sqlCondition.Insert(0, $@"where {root.Aliace}.c_isso in (select c_isso from i_isso where c_database = {aisAppCoordinator.Instance.DatabaseId})");
            else
                sqlCondition.Add($@"where {root.Aliace}.c_isso in (select c_isso from i_isso where c_database = {aisAppCoordinator.Instance.DatabaseId})");

            sqlHaving.RemoveAll(i => string.IsNullOrEmpty(i));
            sqlOrder.RemoveAll(i => string.IsNullOrEmpty(i));
            sqlGroup.RemoveAll(i => string.IsNullOrEmpty(i));
            #endregion

            #region стоим полный запрос
            List<string> sql = new List<string>();
            // Distinct is added only when both UseDistinct and the parameter are true.
            sql.Add("select" + (UseDistinct && useDistinct ? " distinct " : ""));
            // A supplied select string replaces the column list, and then group by, having and
            // order by are left out.
            if (selectString != null)
                sql.Add(selectString);
            else for (int i = 0; i < sqlWhere.Count; i++)
                    if (i == sqlWhere.Count - 1)
                        sql.Add(sqlWhere[i]);
                    else
                        sql.Add(sqlWhere[i] + ",");
            sql.Add("from");
            sql.AddRange(sqlFrom.ToArray());
            sql.Add(string.Join(" and ", sqlCondition.ToArray()));
            if (selectString == null)
            {
                if (UsedGroupFn && sqlGroup.Count > 0)
                    sql.Add(" group by " + string.Join(", ", sqlGroup.ToArray()));
                if (sqlHaving.Count > 0)
                    sql.Add(" having " + string.Join(" and ", sqlHaving.ToArray()));
                if (sqlOrder.Count > 0)
                    sql.Add(" order by " + string.Join(", ", sqlOrder.ToArray()));
            }
            // Puts each part on its own line.
            string res = "";
            foreach (string s in sql)
                res += s + Environment.NewLine;
            // Cleared even when the SQL is built for the criterion dialog.
            Modified = false;
            return res;
            #endregion

        }

        #region serialize deserialize

        /// <summary>
        /// Saves the items in ItemOrd order together with UseDistinct as XML.
        /// </summary>
        public void ToFile(string fileName)
        {
            XmlSerializer s = new XmlSerializer(typeof(Saver));
            Saver r = new Saver() { Items = QueryItems.ToArray(), UseDistinct = UseDistinct };
            TextWriter tw = new StreamWriter(fileName);
            s.Serialize(tw, r);
            tw.Close();
        }
        /// <summary>
        /// Reads the file, closing it in the finally block even if deserialization fails. It then
        /// lower-cases the names, relinks each item through UpdateParent, and rebuilds the tree.
        /// </summary>
        public void FromFile(string fileName)
        {
            XmlSerializer s = new XmlSerializer(typeof(Saver));
            TextReader tr = new StreamReader(fileName);
            Saver r;
            try
            {
                r = (Saver)s.Deserialize(tr);
            }
            finally
            {
                tr.Close();
            }

            // Lower-cases the names before UpdateParent runs on each item.
            r.toLower();

            UseDistinct = r.UseDistinct;
            foreach (ais7QueryItem o in r.Items)
                    o.UpdateParent();
            QueryItems = r.Items.ToList();
            // Set after the setter, which has already raised QueryChanged.
            Modified = true;
        }
        /// <summary>
        /// Container for the XML file. XmlSerializer needs it to be public, with public read/write
        /// properties.
        /// </summary>
        public class Saver 
        {
            public ais7QueryItem[] Items { get; set; }
            public bool UseDistinct { get; set;}

            /// <summary>
            /// Lower-cases ColumnName and ParentTableName of every loaded item.
            /// </summary>
            internal void toLower() 
            {
                foreach (ais7QueryItem s in Items)
                {
                    s.ColumnName = s.ColumnName.ToLower();
                    s.ParentTableName = s.ParentTableName.ToLower();
                }
            }
        }
        #endregion
    }
}
