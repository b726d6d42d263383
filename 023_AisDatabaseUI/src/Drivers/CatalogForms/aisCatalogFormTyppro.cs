/*
 * Lets the user pick one S_TYPPRO record from a tree that can be narrowed by ticking S_GRTP groups
 * in a drop-down tree and by typing a text fragment. The constructor fills the drop-down with
 * groups, wires the events and calls UpdateList. Each tick change reruns UpdateList, which maps
 * the ticked groups to S_TYPPRO keys through S_GRPR and rebuilds the main tree from
 * ais7TypproCatalogItem objects. Typing reapplies the node filter. Apply or a double-click closes
 * the form with OK, and the caller reads the focused item through SelectedItems. Init(int,
 * DataRow) can focus a known key once the form is built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Controls;
using System.Data;
using AisDatabaseCore.Drivers;
using AisModuleCore;
using AisModuleCoreUI;
using AisSysUtils;
using AisDatabaseCore;
using AisDatabaseUI.Drivers.CatalogForms;
using Ais7UI.ClientInterface;

namespace AisDatabaseUI.Drivers.CatalogForms
{
    /// <summary>
    /// Catalog form that returns a single chosen item through SelectedItems and DialogResult.
    /// </summary>
    public class aisCatalogFormTyppro : ais7ClientModuleForm, IaisCatalogForm
    {
        private Panel panel1;
        private SimpleButton buttonCancel;
        private SimpleButton buttonApply;
        private Panel panel2;
        private PopupContainerEdit pcTypproContain;
        private TextEdit textEdit1;
        private Label label2;
        private Label label1;
        private TreeList treeList1;
        private Label labelPrim;
        private Label label3;
        private TreeListColumn treeListColumn1;
        private TreeListColumn treeListColumn2;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private TreeListColumn treeListColumn3;
        private TreeListColumn treeListColumn4;

        /// <summary>
        /// These tables are loaded by field initializers, so they are filled before the constructor
        /// body runs, and UpdateList relies on them being ready.
        /// </summary>
        DataTable sTypPro = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("S_TYPPRO");
        DataTable sGrPr = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("S_GRPR");
        /// <summary>
        /// Drop-down tree built in code rather than in InitializeComponent; the constructor places
        /// it inside the popup of pcTypproContain.
        /// </summary>
        TreeList dropDownList = new TreeList();
        DataTable sSorg = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("S_SORG");

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Node value for the group drop-down; id -1 marks the placeholder item made by the
        /// parameterless constructor.
        /// </summary>
        private class typproTypeItem
        {
            public short id { get; protected set; }
            public string name { get; protected set; }
            public short parent { get; protected set; }

            public typproTypeItem()
            {
                id = -1;
                name = "[тип не указан]";
                parent = -1;
            }
            public typproTypeItem(short id, string name)
            {
                this.id = id;
                this.name = name;
                this.parent = -1;
            }
            public typproTypeItem(short id, string name, short parent)
            {
                this.id = id;
                this.name = name;
                this.parent = parent;
            }
            public override string ToString()
            {
                return name;
            }
            private static void AppendItem(TreeList tList, short id, string name)
            {
                typproTypeItem newItem = new typproTypeItem(id, name);
                tList.AppendNode(new object[] { newItem }, null);
            }
            /// <summary>
            /// Looks for the parent only among root nodes, so a child lands under its parent only
            /// if that parent was added as a root earlier. If no root matches, the child becomes a
            /// root. If several roots share the id, the child is appended under each of them.
            /// </summary>
            private static void AppendItem(TreeList tList, short id, string name, short parent)
            {
                typproTypeItem newItem = new typproTypeItem(id, name, parent);
                bool found = false;
                foreach (TreeListNode item in tList.Nodes)
                {
                    object nodeObj = item.GetValue(0);
                    if ((nodeObj is typproTypeItem) && (nodeObj as typproTypeItem).id == parent)
                    {
                        tList.AppendNode(new object[] { newItem }, item);
                        item.Expanded = true;
                        found = true;
                    }
                }
                if (!found) tList.AppendNode(new object[] { newItem }, null);
            }
            /// <summary>
            /// додает элемент до дерева с учетом указанного узла - если узла нет, добавляет в корень
            /// </summary>
            /// <param name="tList">дерево (TreeList)</param>
            /// <param name="id">ключ добавляемого элемента</param>
            /// <param name="name">название добавляемого элемента</param>
            /// <param name="parent">ключ родительского элемента</param>
            public static void AppendItem(TreeList tList, short id, string name, object parent)
            {
                // A DBNull parent means a top-level group; any other value is converted to short
                // and looked up among the roots.
                if (parent != DBNull.Value) AppendItem(tList, id, name, Convert.ToInt16(parent));
                else AppendItem(tList, id, name);
            }
            /// <summary>
            /// Adds a placeholder item at the root and one more under every root that already has
            /// children, so the placeholders must be added after the real items.
            /// </summary>
            public static void AddNullItems(TreeList tList)
            {
                tList.AppendNode(new object[] { new typproTypeItem() }, null);
                foreach (TreeListNode item in tList.Nodes)
                    if (item.Nodes.Count > 0) tList.AppendNode(new object[] { new typproTypeItem() }, item);
            }
            /// <summary>
            /// Builds the text shown in the popup editor from every checked node at any depth, in
            /// tree order. For example, checked items A and B give "A, B, ", and trimming the last
            /// two characters leaves "A, B". With nothing checked it returns "Все...".
            /// </summary>
            public static string GetFilterText(TreeList tList)
            {
                string result = "";
                foreach (TreeListNode item in tList.Nodes) result += GetFilterText(item);
                if (result.Length > 0) return result.Substring(0, result.Length - 2);
                else return "Все...";
            }
            private static string GetFilterText(TreeListNode tListNode)
            {
                string result = "";
                if (tListNode.Checked) result = tListNode.GetValue(0).ToString() + ", ";
                foreach (TreeListNode item in tListNode.Nodes) result += GetFilterText(item);
                return result;
            }
            /// <summary>
            /// Collects the ids of checked nodes at any depth into a DataTable.Select expression.
            /// For example, ids 3 and 5 give "3,5,", which becomes "c_grtp in (3,5)". With nothing
            /// checked it returns an empty string, and Select treats that as no filter.
            /// </summary>
            public static string GetFilterValue(TreeList tList)
            {
                string result = "";
                foreach (TreeListNode item in tList.Nodes) result += GetFilterValue(item);
                if (result.Length > 0) return string.Format("c_grtp in ({0})", result.Substring(0, result.Length - 1));
                else return "";
            }
            private static string GetFilterValue(TreeListNode tListNode)
            {
                string result = "";
                // Casts with as, so every checked node must hold a typproTypeItem.
                if (tListNode.Checked) result = ((tListNode.GetValue(0) as typproTypeItem).id).ToString() + ",";
                foreach (TreeListNode item in tListNode.Nodes) result += GetFilterValue(item);
                return result;
            }
        }

        public aisCatalogFormTyppro(aisModule module, ais7CatalogFormMode mode)
            : base(module)
        {
            InitializeComponent();
            // Cancel is the default result, so closing with the Cancel button or the window frame
            // reports Cancel. Only buttonApply_Click sets OK.
            DialogResult = DialogResult.Cancel;
            // Apply stays disabled until a node gets focus, because SelectedItems is null before
            // that.
            buttonApply.Enabled = false;
            dropDownList.Columns.Add().VisibleIndex = 1;

            ais7ClientInterfaceControls.UpdateTreeListView(dropDownList);
            ais7ClientInterfaceControls.UpdateTreeListView(treeList1);

            //раскраска дерева-дропдауна
            treeList1.Appearance.VertLine.BackColor = Color.Silver;
            treeList1.Appearance.VertLine.Options.UseBackColor = true;
            treeList1.Appearance.HorzLine.BackColor = Color.Silver;
            treeList1.Appearance.HorzLine.Options.UseBackColor = true;
            dropDownList.OptionsView.ShowColumns = false;
            dropDownList.OptionsView.ShowIndicator = false;
            dropDownList.OptionsView.ShowCheckBoxes = true;
            pcTypproContain.Properties.PopupControl = new PopupContainerControl();
            pcTypproContain.Properties.PopupControl.Controls.Add(dropDownList);
            dropDownList.Dock = DockStyle.Fill;
            pcTypproContain.Properties.PopupControl.Size = new System.Drawing.Size(450, 300);
            pcTypproContain.Properties.PopupControl.Padding = new Padding(2);
            // When the popup closes, the editor text is replaced with the summary of the checked
            // groups.
            pcTypproContain.CloseUp += (sender, e) =>
            {
                e.AcceptValue = true;
                e.Value = typproTypeItem.GetFilterText(dropDownList);
            };

            // Loads only the groups that S_GRPR references. Column 0 is read as the id, 1 as the
            // name and 2 as the parent. Top-level groups must come before their children in the
            // row order so that AppendItem can nest them.
            foreach (DataRow row in aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("S_GRTP", "c_grtp in (select c_grtp from s_grpr)").Rows)
                typproTypeItem.AppendItem(dropDownList, Convert.ToInt16(row[0]), row[1].ToString(), row[2]);
            // Subscribed after the tree is filled, so adding the groups does not trigger
            // UpdateList.
            dropDownList.AfterCheckNode += dropDownList_AfterCheckNode;
            //фильтр дерева
            treeList1.FilterNode += (sender, e) =>
            {
                // Looks only at direct children. A node whose only match is a grandchild stays
                // visible only if that grandchild's own parent matches.
                bool FindChildren = false;      //признак наличия найденных непосредственных дочерних узлов
                if (e.Node.Nodes.Count > 0)
                {
                    foreach (TreeListNode item in e.Node.Nodes)
                    {
                        FindChildren |= isNodeVisible(item); //обход непосредственных дочерних узлов
                    }
                }
                e.Node.Visible = FindChildren || isNodeVisible(e.Node); //отображение при наличии любого непосредственного дочернего узла подходящего под условие или самого текущего, подходящего под условие
                if (FindChildren && textEdit1.Text != null && textEdit1.Text != "") e.Node.Expanded = true;
                // Handled tells the TreeList to keep the Visible value set here instead of
                // applying its own filtering.
                e.Handled = true;
            };

            //треелист
            treeList1.OptionsBehavior.EnableFiltering = true;
            textEdit1.EditValueChanging += (sender, e) => { treeList1.FilterNodes(); };
            // Refreshes the note label for the newly focused item. The cast requires every node
            // value to be an ais7TypproCatalogItem, which UpdateList ensures.
            treeList1.FocusedNodeChanged += (sender, e) =>
            {
                buttonApply.Enabled = (SelectedItems != null);
                if (SelectedItems != null) labelPrim.Text = (SelectedItems[0] as ais7TypproCatalogItem).prim;
            };

            UpdateList();
        }

        /// <summary>
        /// Returns a one-element array holding the focused node's value, or null when no node has
        /// focus.
        /// </summary>
        public aisListItem<int>[] SelectedItems
        {
            get
            {
                return (treeList1.FocusedNode != null) ? new aisListItem<int>[] { (aisListItem<int>)treeList1.FocusedNode.GetValue(0) } : null;
            }
        }

        #region filter functions

        /// <summary>
        /// An empty search text shows every node. Otherwise the node matches when the text appears
        /// in Name or in info, ignoring case.
        /// </summary>
        private bool isNodeVisible(TreeListNode node)
        {
            ais7TypproCatalogItem item = (ais7TypproCatalogItem)node.GetValue(0);
            return (textEdit1.Text == null) || (textEdit1.Text == "") || (item.Name.ToLower()).IndexOf(textEdit1.Text.ToLower()) != -1 || //признак совпадения в наименовании текстовки
                                                                        (item.info.ToLower()).IndexOf(textEdit1.Text.ToLower()) != -1; //признак совпадения в примечании текстовки
        }
        #endregion

        /// <summary>
        /// Depth-first search over the whole tree that returns the first node whose aisListItem Id
        /// equals id, or null if none does.
        /// </summary>
        private TreeListNode locateNode(int id)
        {
            foreach (TreeListNode item in treeList1.Nodes)
            {
                TreeListNode result = locateNode(id, item);
                if (result != null) return result;
            }
            return null;
        }

        private TreeListNode locateNode(int id, TreeListNode node)
        {
            if ((node.GetValue(0) as aisListItem<int>).Id == id) return node;
            foreach (TreeListNode item in node.Nodes)
            {
                TreeListNode result = locateNode(id, item);
                if (result != null) return result;
            }
            return null;
        }

        /// <summary>
        /// Expands only the direct parent before focusing, which is enough because AddInTree nests
        /// nodes at most one level deep. Focusing also fires FocusedNodeChanged, which enables
        /// Apply and shows the note.
        /// </summary>
        public void Init(int curValue, DataRow curRow)
        {
            TreeListNode curNode = locateNode(curValue);
            if (curNode != null)
            {
                if (curNode.ParentNode != null) curNode.ParentNode.Expanded = true;
                treeList1.FocusedNode = curNode;
            }
        }

        /// <summary>
        /// Rebuilds the main tree from the current tick state. Ticked groups select S_GRPR rows,
        /// and column 0 of each row is collected as a c_typpro key. With no groups ticked, all
        /// S_GRPR rows are selected, so the list shows every project linked to some group.
        /// BeginUpdate and EndUpdate wrap the clear-and-refill so the tree redraws only once.
        /// </summary>
        private void UpdateList()
        {
            pcTypproContain.EditValue = typproTypeItem.GetFilterText(dropDownList);
            string filter = "";
            foreach (DataRow row in sGrPr.Select(typproTypeItem.GetFilterValue(dropDownList)))
                filter += row[0].ToString() + ",";
            if (filter.Length > 0) filter = "c_typpro in (" + filter.Substring(0, filter.Length - 1) + ")";

            treeList1.BeginUpdate();
            treeList1.Nodes.Clear();
            foreach (DataRow row in sTypPro.Select(filter))
                new ais7TypproCatalogItem(row, sSorg).AddInTree(treeList1, true);
            treeList1.EndUpdate();

        }
        /// <summary>
        /// Copies the new check state to the direct children. The parent becomes checked only if
        /// all of its children are checked, otherwise unchecked. The list is then rebuilt.
        /// </summary>
        private void dropDownList_AfterCheckNode(object sender, NodeEventArgs e)
        {
            if (e.Node.Nodes.Count > 0)
            {
                foreach (TreeListNode item in e.Node.Nodes) item.Checked = e.Node.Checked;
            }
            if (e.Node.ParentNode != null)
            {
                bool check = true;
                foreach (TreeListNode item in e.Node.ParentNode.Nodes)
                    check &= item.Checked;
                e.Node.ParentNode.Checked = check;
            }
            UpdateList();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            // The guard is needed because a double-click on treeList1 also calls this handler,
            // even when Apply is disabled.
            if (buttonApply.Enabled)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        public void Init(object[] paramList)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. Columns 1 and 2 use a memo editor for multi-line
        /// text. A double-click on the tree is routed to buttonApply_Click.
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new Panel();
            buttonCancel = new SimpleButton();
            buttonApply = new SimpleButton();
            labelPrim = new Label();
            label3 = new Label();
            panel2 = new Panel();
            pcTypproContain = new PopupContainerEdit();
            textEdit1 = new TextEdit();
            label2 = new Label();
            label1 = new Label();
            treeList1 = new TreeList();
            treeListColumn1 = new TreeListColumn();
            repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            treeListColumn2 = new TreeListColumn();
            treeListColumn3 = new TreeListColumn();
            treeListColumn4 = new TreeListColumn();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pcTypproContain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemMemoEdit1)).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(buttonCancel);
            panel1.Controls.Add(buttonApply);
            panel1.Controls.Add(labelPrim);
            panel1.Controls.Add(label3);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(4, 364);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(818, 67);
            panel1.TabIndex = 4;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Location = new Point(740, 41);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 8;
            buttonCancel.Text = "Отмена";
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            // 
            // buttonApply
            // 
            buttonApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonApply.Enabled = false;
            buttonApply.Location = new Point(659, 41);
            buttonApply.Name = "buttonApply";
            buttonApply.Size = new System.Drawing.Size(75, 23);
            buttonApply.TabIndex = 7;
            buttonApply.Text = "Применить";
            buttonApply.Click += new EventHandler(buttonApply_Click);
            // 
            // labelPrim
            // 
            labelPrim.Location = new Point(3, 20);
            labelPrim.Name = "labelPrim";
            labelPrim.Size = new System.Drawing.Size(334, 46);
            labelPrim.TabIndex = 1;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            label3.Location = new Point(3, 3);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(77, 13);
            label3.TabIndex = 0;
            label3.Text = "Примечание";
            // 
            // panel2
            // 
            panel2.AutoSize = true;
            panel2.Controls.Add(pcTypproContain);
            panel2.Controls.Add(textEdit1);
            panel2.Controls.Add(label2);
            panel2.Controls.Add(label1);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(4, 4);
            panel2.Name = "panel2";
            panel2.Padding = new Padding(0, 0, 0, 3);
            panel2.Size = new System.Drawing.Size(818, 29);
            panel2.TabIndex = 5;
            // 
            // pcTypproContain
            // 
            pcTypproContain.AllowDrop = true;
            pcTypproContain.Location = new Point(102, 3);
            pcTypproContain.Name = "pcTypproContain";
            pcTypproContain.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            pcTypproContain.Size = new System.Drawing.Size(264, 20);
            pcTypproContain.TabIndex = 8;
            // 
            // textEdit1
            // 
            textEdit1.Location = new Point(484, 3);
            textEdit1.Name = "textEdit1";
            textEdit1.Size = new System.Drawing.Size(309, 20);
            textEdit1.TabIndex = 7;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(372, 6);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(106, 13);
            label2.TabIndex = 6;
            label2.Text = "Фрагмент названия";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(3, 6);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(93, 13);
            label1.TabIndex = 5;
            label1.Text = "Тип конструкции";
            // 
            // treeList1
            // 
            treeList1.Appearance.HorzLine.BackColor = Color.Silver;
            treeList1.Appearance.HorzLine.Options.UseBackColor = true;
            treeList1.Appearance.VertLine.BackColor = Color.Silver;
            treeList1.Appearance.VertLine.Options.UseBackColor = true;
            treeList1.Columns.AddRange(new TreeListColumn[] { treeListColumn1, treeListColumn2, treeListColumn3, treeListColumn4 });
            treeList1.Dock = DockStyle.Fill;
            treeList1.Location = new Point(4, 33);
            treeList1.Name = "treeList1";
            treeList1.OptionsBehavior.Editable = false;
            treeList1.OptionsView.ShowIndicator = false;
            treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemMemoEdit1 });
            treeList1.Size = new System.Drawing.Size(818, 331);
            treeList1.TabIndex = 6;
            treeList1.DoubleClick += new EventHandler(buttonApply_Click);
            // 
            // treeListColumn1
            // 
            treeListColumn1.Caption = "Серия, номер";
            treeListColumn1.ColumnEdit = repositoryItemMemoEdit1;
            treeListColumn1.FieldName = "Серия, номер";
            treeListColumn1.Name = "treeListColumn1";
            treeListColumn1.Visible = true;
            treeListColumn1.VisibleIndex = 0;
            treeListColumn1.Width = 153;
            // 
            // repositoryItemMemoEdit1
            // 
            repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // treeListColumn2
            // 
            treeListColumn2.Caption = "Название";
            treeListColumn2.ColumnEdit = repositoryItemMemoEdit1;
            treeListColumn2.FieldName = "Название";
            treeListColumn2.Name = "treeListColumn2";
            treeListColumn2.Visible = true;
            treeListColumn2.VisibleIndex = 1;
            treeListColumn2.Width = 409;
            // 
            // treeListColumn3
            // 
            treeListColumn3.Caption = "Автор";
            treeListColumn3.FieldName = "Автор";
            treeListColumn3.Name = "treeListColumn3";
            treeListColumn3.Visible = true;
            treeListColumn3.VisibleIndex = 2;
            treeListColumn3.Width = 156;
            // 
            // treeListColumn4
            // 
            treeListColumn4.Caption = "Год";
            treeListColumn4.FieldName = "Год";
            treeListColumn4.Name = "treeListColumn4";
            treeListColumn4.Visible = true;
            treeListColumn4.VisibleIndex = 3;
            treeListColumn4.Width = 82;
            // 
            // aisCatalogFormTyppro
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(826, 435);
            Controls.Add(treeList1);
            Controls.Add(panel2);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "ais7CatalogFormTyppro";
            Padding = new Padding(4);
            StartPosition = FormStartPosition.CenterParent;
            Text = "Каталог типовых проектов";
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pcTypproContain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(textEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemMemoEdit1)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// One S_TYPPRO row as a list item. Id comes from column 0 and the name from column 2. The item
    /// also carries the columns shown in the main tree.
    /// </summary>
    public class ais7TypproCatalogItem : aisListItem<int>
    {
        public string info { get; protected set; }
        public string org { get; protected set; }
        /// <summary>
        /// Kept as object so a missing year is stored as null rather than DBNull.
        /// </summary>
        public object year { get; protected set; }
        public string prim { get; protected set; }
        /// <summary>
        /// -1 means the row has no P_TYPPRO parent.
        /// </summary>
        public int parent { get; protected set; }

        /// <summary>
        /// по строковому представлению записи в DataTable (создана на сюнове S_TYPPRO в aisDataTableDriver
        /// </summary>
        /// <param name="row"></param>
        /// <param name="sSorg">S_SORG - список организаций</param>
        public ais7TypproCatalogItem(DataRow row, DataTable sSorg) : base(Convert.ToInt32(row[0]), row[2].ToString())
        {
            info = (row["N_TYPPRO"]).ToString();
            year = row["G_TYPPRO"];
            if (year == DBNull.Value) year = null;
            prim = (row["PRIM"] != DBNull.Value) ? row["PRIM"].ToString() : "";
            parent = (row["P_TYPPRO"] != DBNull.Value) ? Convert.ToInt32(row["P_TYPPRO"]) : -1;
            // The organisation name is read only when A_TYPPRO is set. It comes from the first
            // S_SORG row whose kor matches, in the column given by the S_SORG driver's
            // valueColumn, so a matching row must exist.
            if (row["A_TYPPRO"] != DBNull.Value)
            {
                int kor = Convert.ToInt32(row["A_TYPPRO"]);
                aisDataTableDriver driver = aisDataTableDriver.Create("S_SORG");
                org = sSorg.Select("kor=" + kor.ToString())[0][(int)driver.valueColumn].ToString();
            }
        }

        /// <summary>
        /// Fills four cells: the item itself, info, org and year. With inTree set and a parent
        /// present, it searches only root nodes, adds the node under each root whose Id matches and
        /// falls back to the root when none matches. Otherwise the node always goes to the root.
        /// </summary>
        public void AddInTree(DevExpress.XtraTreeList.TreeList tList, bool inTree)
        {
            if (parent != -1 & inTree)
            {
                bool notFound = true;
                foreach (TreeListNode item in tList.Nodes)
                    if ((item.GetValue(0) as ais7TypproCatalogItem).Id == parent)
                    {
                        tList.AppendNode(new object[] { this, info, org, year }, item);
                        notFound = false;
                    }
                if (notFound) tList.AppendNode(new object[] { this, info, org, year }, null);
            }
            else tList.AppendNode(new object[] { this, info, org, year }, null);
        }

    }
}
