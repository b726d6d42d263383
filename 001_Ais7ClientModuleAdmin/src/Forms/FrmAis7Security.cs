using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ais7ClientModuleAdmin.SecurityTemplates;
using Ais7ClientModuleAdmin.SequrityTemplates;
using Ais7UI.ClientInterface;
using AisDatabaseCore;
using AisIssoCore.IssoTree;
using AisIssoManagementUI.IssoTree;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Ais7ClientModuleAdmin.Forms
{
    /// <summary>
    /// Элемент дерева администрирования: пользователь, группа или роль (SYS_ITEM, c_itemtype 1, 2, 3) либо модуль (SYS_MODULE)
    /// </summary>
    public class ais7AdminTreeListItem
    {
        public int Id { get; protected set; }
        public string Name { get; protected set; }
        public int ItemType { get; protected set; }

        public ais7AdminTreeListItem(int id, string name, int itemType)
        {
            Id = id;
            Name = name;
            ItemType = itemType;
        }

        public override string ToString() => Name;
    }

    /// <summary>
    /// Управление безопасностью: роли пользователей и групп в наборах сведений; права ролей на таблицы и поля
    /// (дерево таблиц дает модуль безопасности сервера) и на модули. Права меняют шаблоны кнопки "Шаблоны прав доступа"
    /// </summary>
    public class FrmAis7Security : ais7ClientModuleForm
    {
        public TreeList treeListAdmin;
        public TreeList treeListIsso;
        public TreeList treeListColumns;
        public TreeList treeListModule;
        FlowLayoutPanel panelRoles;
        TabControl tabRights;
        BarButtonItem bTemplates;
        Dictionary<short, string> accessNames = new Dictionary<short, string>();
        DataRow[] roleAccess = new DataRow[0];
        RibbonPageGroup groupSecurity = new RibbonPageGroup("Права доступа") { ShowCaptionButton = false };

        static IaisDatabase db => aisAppCoordinator.Instance.GetModule<IaisDatabase>();

        static TreeList newTree(string caption, string accessCaption)
        {
            TreeList tree = new TreeList() { Dock = DockStyle.Fill };
            tree.Columns.Add().Caption = caption;
            if (accessCaption != null)
                tree.Columns.Add().Caption = accessCaption;
            foreach (var c in tree.Columns)
            {
                c.Visible = true;
                c.OptionsColumn.AllowEdit = false;
            }
            tree.OptionsView.ShowIndicator = false;
            tree.UpdateTreeListView();
            return tree;
        }

        public FrmAis7Security(aisModule module, RibbonPage adminPage) : base(module)
        {
            Text = "Управление безопасностью";
            Size = new System.Drawing.Size(900, 500);

            treeListAdmin = newTree("Пользователи, группы и роли", null);
            treeListIsso = newTree("Таблица", "Доступ");
            treeListColumns = newTree("Поле", "Доступ");
            treeListModule = newTree("Модуль", "Доступ");
            panelRoles = new FlowLayoutPanel() { Dock = DockStyle.Fill, AutoScroll = true };

            SplitContainer tables = new SplitContainer() { Dock = DockStyle.Fill };
            tables.Panel1.Controls.Add(treeListIsso);
            tables.Panel2.Controls.Add(treeListColumns);
            tabRights = new TabControl() { Dock = DockStyle.Fill };
            tabRights.TabPages.Add("Таблицы и поля");
            tabRights.TabPages[0].Controls.Add(tables);
            tabRights.TabPages.Add("Модули");
            tabRights.TabPages[1].Controls.Add(treeListModule);

            SplitContainer split = new SplitContainer() { Dock = DockStyle.Fill, SplitterDistance = 250 };
            split.Panel1.Controls.Add(treeListAdmin);
            split.Panel2.Controls.Add(tabRights);
            split.Panel2.Controls.Add(panelRoles);
            Controls.Add(split);

            foreach (DataRow r in db.ExecSQLReader("select * from sys_access").Rows)
                accessNames[(short)r[0]] = r[1].ToString();

            var items = db.ExecSQLReader("select c_item, name, c_itemtype from sys_item order by name").Rows.Cast<DataRow>();
            foreach (var kind in new[] { new { type = 1, name = "Пользователи" }, new { type = 2, name = "Группы" }, new { type = 3, name = "Роли" } })
            {
                TreeListNode root = treeListAdmin.AppendNode(new object[] { new ais7AdminTreeListItem(0, kind.name, 0) }, null);
                foreach (DataRow r in items.Where(i => Convert.ToInt32(i[2]) == kind.type))
                    treeListAdmin.AppendNode(new object[] { new ais7AdminTreeListItem(Convert.ToInt32(r[0]), r[1].ToString(), kind.type) }, root);
                root.Expanded = true;
            }

            TreeListNode modules = treeListModule.AppendNode(new object[] { new ais7AdminTreeListItem(0, "Модули", 0) }, null);
            foreach (DataRow r in db.ExecSQLReader("select id, name from sys_module order by id").Rows)
                treeListModule.AppendNode(new object[] { new ais7AdminTreeListItem(Convert.ToInt32(r[0]), r[1].ToString(), 0) }, modules);
            modules.Expanded = true;

            aisIssoTreeUI.MakeTree(treeListIsso, aisIssoTree.MakeTree());
            treeListIsso.FocusedNodeChanged += (sender, e) => fillColumns();
            treeListAdmin.FocusedNodeChanged += (sender, e) => showItem();

            bTemplates = ais7ClientInterfaceControls.CreateButton("Шаблоны прав доступа", "Назначить выбранной роли права доступа по шаблону");
            bTemplates.ButtonStyle = BarButtonStyle.DropDown;
            bTemplates.DropDownControl = new PopupMenu();
            groupSecurity.ItemLinks.Add(bTemplates);
            adminPage.Groups.Add(groupSecurity);
            new ais7STMainRights(this, bTemplates, adminPage);
            new ais7STBaseOp(this, bTemplates, adminPage);

            FormClosing += (sender, e) => adminPage.Groups.Remove(groupSecurity);
            showItem();
        }

        ais7AdminTreeListItem focusedItem => treeListAdmin.FocusedNode?.GetValue(0) as ais7AdminTreeListItem;

        /// <summary>
        /// Для пользователя и группы - их роли в каждом наборе сведений, для роли - ее права
        /// </summary>
        void showItem()
        {
            var item = focusedItem;
            bool isRole = item != null && item.ItemType == 3 && item.Id != 0;
            bTemplates.Enabled = isRole;
            tabRights.Visible = isRole;
            panelRoles.Visible = item != null && item.Id != 0 && !isRole;
            panelRoles.Controls.Clear();
            if (panelRoles.Visible)
            {
                var rights = db.ExecSQLReader("select c_item, c_role, c_database from sys_itemrights").Rows.Cast<DataRow>()
                    .Where(r => Convert.ToInt32(r[0]) == item.Id).ToList();
                foreach (DataRow d in db.ExecSQLReader("select c_database, n_database from sys_database order by c_database").Rows)
                {
                    int dbId = Convert.ToInt32(d[0]);
                    panelRoles.Controls.Add(new ais7RoleControlPanel(item.Id, dbId, d[1].ToString(),
                        rights.Where(r => Convert.ToInt32(r[2]) == dbId).Select(r => Convert.ToInt32(r[1])).ToList()));
                }
            }
            if (isRole)
                updateRole(item.Id);
        }

        string accessName(IEnumerable<DataRow> rows)
        {
            var row = rows.FirstOrDefault();
            return row == null ? accessNames[(short)aisAccess.DEFAULT] : accessNames[Convert.ToInt16(row["c_access"])];
        }

        string tableAccess(aisIssoTreeNodeUI table, string field) =>
            accessName(roleAccess.Where(r => Convert.ToInt32(r["c_gr_constr"]) == table.NodeTable.C_gr_constr && r["n_field"].ToString() == field));

        void showTables(TreeListNodes nodes)
        {
            foreach (TreeListNode n in nodes)
            {
                n.SetValue(1, tableAccess((aisIssoTreeNodeUI)n.GetValue(0), ""));
                showTables(n.Nodes);
            }
        }

        void fillColumns()
        {
            var table = treeListIsso.FocusedNode?.GetValue(0) as aisIssoTreeNodeUI;
            if (table == null)
                return;
            table.FillColumnList(treeListColumns, aisIssoTreeView.Both);
            foreach (TreeListNode n in treeListColumns.Nodes)
                n.SetValue(1, tableAccess(table, ((aisIssoTreeColumn)n.GetValue(0)).Column.Name));
        }

        /// <summary>
        /// Права роли, прочитанные заново: на таблицы, на поля выбранной таблицы, на модули
        /// </summary>
        public void updateRole(int roleId)
        {
            roleAccess = db.ExecSQLReader("select c_role, c_gr_constr, n_field, c_access from sys_roleaccess").Rows.Cast<DataRow>()
                .Where(r => Convert.ToInt32(r["c_role"]) == roleId).ToArray();
            showTables(treeListIsso.Nodes);
            fillColumns();

            var modules = db.ExecSQLReader("select c_role, id_module, c_access from sys_rolemodule").Rows.Cast<DataRow>()
                .Where(r => Convert.ToInt32(r["c_role"]) == roleId).ToArray();
            foreach (TreeListNode n in treeListModule.Nodes[0].Nodes)
                n.SetValue(1, accessName(modules.Where(r => Convert.ToInt32(r["id_module"]) == ((ais7AdminTreeListItem)n.GetValue(0)).Id)));
        }
    }
}
