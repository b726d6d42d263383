/*
 * Adds two drop-down entries to the host button's popup menu, each opening a submenu with one
 * button per sys_access row, where column 0 is the access id kept in Tag and column 1 the caption.
 * A table-menu click walks the treeListIsso tree from its first root and, for the role focused in
 * treeListAdmin, rewrites the table-level sys_roleaccess row (empty n_field) and every column row
 * of each enabled node. A column-menu click rewrites only the columns listed in treeListColumns.
 * DEFAULT deletes rows without inserting, and both handlers end by passing the role id to
 * form.updateRole.
 */
using Ais7UI.ClientInterface;
using AisIssoCore.IssoTree;
using AisIssoManagementUI.IssoTree;
using AisModuleCore;
using AisSysUtils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Linq;
using Ais7ClientModuleAdmin.Forms;

namespace Ais7ClientModuleAdmin.SecurityTemplates
{
	public class ais7STBaseOp:ais7SequrityTemplate
	{
		public ais7STBaseOp(FrmAis7Security form,BarButtonItem button,RibbonPage page)
			:base(form, button, page)
		{
            BarButtonItem bSetTable = ais7ClientInterfaceControls.CreateButton("Применить тип доступа ко всем таблицам БД", null, null, null, null);
            BarButtonItem bSetField = ais7ClientInterfaceControls.CreateButton("Применить тип доступа ко всем полям таблицы", null, null, null, null);
			
            bSetField.ButtonStyle = BarButtonStyle.DropDown;
            bSetTable.ButtonStyle = BarButtonStyle.DropDown;

            // The host button's DropDownControl must be a PopupMenu; otherwise pmMenu is null and
            // BeginInit below throws.
            PopupMenu pmMenu = button.DropDownControl as PopupMenu;
			
            page.Ribbon.Items.Add(bSetTable);
            page.Ribbon.Items.Add(bSetField);
            
			pmMenu.BeginInit();
            pmMenu.AddItem(bSetTable);
            pmMenu.AddItem(bSetField);
			pmMenu.EndInit();


            
            PopupMenu pmTable = new PopupMenu();
            PopupMenu pmColumn = new PopupMenu();

            bSetField.DropDownControl = pmColumn;
            bSetTable.DropDownControl = pmTable;

            //Получаем записи из SYS_ACCESS
            var set = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLReader("select * from sys_access");

             // Each access row yields two separate buttons, one per submenu, because the two menus
             // need different ItemClick handlers.
             foreach (System.Data.DataRow r in set.Rows)
             {
                 BarButtonItem bAcc = ais7ClientInterfaceControls.CreateButton(r[1].ToString(), null, null, null, null);
                 // The (short) cast unboxes, so column 0 must arrive as an Int16 value; any other
                 // boxed type throws InvalidCastException.
                 bAcc.Tag = (short)r[0];
                 page.Ribbon.Items.Add(bAcc);
                 pmTable.ItemLinks.Add(bAcc);
                 bAcc.ItemClick += bAccTable_ItemClick;


                 bAcc = ais7ClientInterfaceControls.CreateButton(r[1].ToString(), null, null, null, null);
                 bAcc.Tag = (short)r[0];
                 page.Ribbon.Items.Add(bAcc);
                 pmColumn.ItemLinks.Add(bAcc);
                 bAcc.ItemClick += bAccColumn_ItemClick;

             }


        }
			
        /// <summary>
        /// Deletes the role's existing row for this table and column, then inserts a new one unless
        /// aId is DEFAULT, so DEFAULT just clears the explicit setting. Single quotes in the name
        /// are doubled; a null name formats as empty and so addresses the table-level row.
        /// </summary>
        private void updateColumn(AisDatabaseCore.dbObjects.aisDbTable table,AisDatabaseCore.dbObjects.aisDbColumn column, ais7AdminTreeListItem role, short aId)
		{
            string columnName = column.Name == null ? null : column.Name.Replace("'", "''");
			string query = string.Format("delete from sys_roleaccess where c_role={0} and c_gr_constr={1} and n_field='{2}'",role.Id, table.C_gr_constr, columnName);

			aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQL(query);

            if(aId!=(short)aisAccess.DEFAULT)
			{
				query =string.Format("insert into sys_roleaccess (c_role, c_gr_constr, n_field, c_access) values ({0}, '{1}', '{2}', {3})",
                    role.Id, table.C_gr_constr, columnName, aId);
				
                aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQL(query);
			}

		}
        private void bAccColumn_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The first row of treeListColumns decides the table: its column's owner name is
            // looked up in treeListIsso, and every listed column is written against that table. An
            // empty list throws here.
            aisIssoTreeColumn cNode = (aisIssoTreeColumn)form.treeListColumns.Nodes[0].GetValue(0);
			aisIssoTreeNodeUI t=aisIssoTreeUI.GetTable((cNode.Column.Owner as AisDatabaseCore.dbObjects.aisDbTable).Name, form.treeListIsso.Nodes);
			
            ais7AdminTreeListItem role = (ais7AdminTreeListItem)form.treeListAdmin.FocusedNode.GetValue(0);
      
            BarButtonItem b = (BarButtonItem)e.Item;
            short aId = (short)b.Tag;

            foreach (TreeListNode tn in form.treeListColumns.Nodes)
            {
                cNode =(aisIssoTreeColumn)tn.GetValue(0);
                updateColumn(t.NodeTable, cNode.Column,  role, aId);
                    
            }

            form.updateRole(role.Id);

        }

        /// <summary>
        /// Disabled nodes return before any write, so their whole subtree is skipped as well. Every
        /// column gets the same accessId, which resets column overrides to the table value.
        /// </summary>
        private void setAccess(TreeListNode node, short accessId)
        {
			aisIssoTreeNodeUI t=(aisIssoTreeNodeUI)node.GetValue(0);
			if(t.DisabledInTree)
				return;
				
			
			
            ais7AdminTreeListItem role = (ais7AdminTreeListItem)form.treeListAdmin.FocusedNode.GetValue(0);
            aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQL(string.Format("delete from sys_roleaccess where c_role={0} and c_gr_constr={1} and n_field =''",
                    role.Id, t.NodeTable.C_gr_constr));

            if (accessId != (short)aisAccess.DEFAULT)
                aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQL(string.Format("insert into sys_roleaccess (c_role, c_gr_constr, n_field, c_access) values ({0}, {1}, '', {2})", 
                    role.Id, t.NodeTable.C_gr_constr, accessId));

            foreach (AisDatabaseCore.dbObjects.aisDbColumn column in t.NodeTable.Columns)
                updateColumn(t.NodeTable,column, role, accessId);

            foreach (TreeListNode tn in node.Nodes)
                setAccess(tn, accessId);

        }

        private void bAccTable_ItemClick(object sender, ItemClickEventArgs e)
        {
            BarButtonItem b =(BarButtonItem)e.Item;
            short aId = (short)b.Tag;

            // Only the first root node and its descendants are processed.
            setAccess(form.treeListIsso.Nodes[0], aId);

            form.updateRole(((ais7AdminTreeListItem)form.treeListAdmin.FocusedNode.GetValue(0)).Id);
        }
	}
	
	
}
