/*
 * Adds a basic access setup drop-down to the host button's popup menu, with one entry per
 * sys_access row. Picking an entry shows a wait panel. It rewrites sys_roleaccess for the focused
 * role across the treeListIsso tree, then rebuilds sys_rolemodule for the modules under
 * treeListModule's first root, then calls form.updateRole. The disabledColumns entries cap the
 * access given to named columns of named tables. The constructor holds C_DATABASE and NAME_EXP of
 * V_ISSO and I_ISSO at READ. Each column's delete and insert go to the database in one ExecSQL
 * call.
 */
using Ais7ClientModuleAdmin.Forms;
using Ais7ClientModuleAdmin.SecurityTemplates;
using Ais7UI.ClientInterface;
using AisIssoCore.IssoTree;
using AisIssoManagementUI.IssoTree;
using AisModuleCore;
using AisModuleCoreUI;
using AisSysUtils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Ais7ClientModuleAdmin.SequrityTemplates
{
    public class ais7STMainRights:ais7SequrityTemplate
    {
        /// <summary>
        /// Ties a table name to a set of column names whose access is capped at AccessId.
        /// </summary>
        class disabledColumns
        {
            public string TableName { get; protected set; }
            public aisAccess AccessId { get; protected set; }
            public String[] Columns { get; protected set; }  
            
            /// <summary>
            /// Column names match case-insensitively. On a match with a READ cap the result is READ
            /// whatever aId is, DEFAULT included, and otherwise it is the smaller numeric value of
            /// aId and the cap. Unmatched columns keep aId. Example: a FULL request for NAME_EXP on
            /// V_ISSO returns READ.
            /// </summary>
            public aisAccess GetAccessId(string column, aisAccess aId)
            {
                //Если столбец находтся в запрещенных - проверяем число. Иначе возвращаем предыдущий
                return Columns.Where(item => item.ToLower() == column.ToLower()).Count() > 0 ? (AccessId == aisAccess.READ ? aisAccess.READ : (aisAccess)Math.Min((int)aId, (int)AccessId)) : aId;
            }
            
          
            public disabledColumns(string tableName, aisAccess accessId, string column)
            {
                TableName = tableName;
                AccessId = accessId;
                Columns = new string[] { column };
            }

            public disabledColumns(string tableName, aisAccess accessId, string[] columns)
            {
                TableName = tableName;
                AccessId = accessId;                
                Columns = columns;

            }     

        }

        /// <summary>
        /// Filled once in the constructor and read by SetAccess for each table node.
        /// </summary>
        List<disabledColumns> dColumns;
        public ais7STMainRights(FrmAis7Security form, BarButtonItem button, RibbonPage page)
            : base(form, button, page)
        {
            dColumns = new List<disabledColumns>();

            BarButtonItem bSet = ais7ClientInterfaceControls.CreateButton(@"Базовая настройка прав доступа", null, null, null, null);
            bSet.ButtonStyle = BarButtonStyle.DropDown;
            PopupMenu pmMenu = button.DropDownControl as PopupMenu;
            page.Ribbon.Items.Add(bSet);
            pmMenu.BeginInit();
            pmMenu.AddItem(bSet);
            pmMenu.EndInit();
            PopupMenu pmSet = new PopupMenu();
            bSet.DropDownControl = pmSet;

            //Получаем записи из SYS_ACCESS
            var set = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLReader("select * from sys_access");
            foreach (System.Data.DataRow r in set.Rows)
            {
                BarButtonItem bAcc = ais7ClientInterfaceControls.CreateButton(r[1].ToString(), null, null, null, null);
                // Tag holds a boxed aisAccess, the exact type bSetValue_ItemClick unboxes to.
                bAcc.Tag = (aisAccess)(short)r[0];
                page.Ribbon.Items.Add(bAcc);
                pmSet.ItemLinks.Add(bAcc);
                bAcc.ItemClick += bSetValue_ItemClick;
            }



            // Table names here are later compared with == and so must match the node table's Name
            // exactly, case included.
            dColumns.Add(new disabledColumns("V_ISSO", aisAccess.READ, new [] {"C_DATABASE", "NAME_EXP"}));
            dColumns.Add(new disabledColumns("I_ISSO", aisAccess.READ,new[] { "C_DATABASE", "NAME_EXP" }));
        }

        private void SetAccess(TreeListNode node, aisAccess accessId)
        {
            aisIssoTreeNodeUI table = (aisIssoTreeNodeUI)node.GetValue(0);
            if (table.DisabledInTree)
                return;


            ais7AdminTreeListItem role = (ais7AdminTreeListItem)form.treeListAdmin.FocusedNode.GetValue(0);
            aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQL(string.Format("delete from sys_roleaccess where c_role={0} and c_gr_constr={1} and n_field =''",
               role.Id, table.NodeTable.C_gr_constr));

            // Only caps for this node's table apply; most tables get none, and then every column
            // receives accessId unchanged.
            var disColumns = dColumns.Where(item => item.TableName == table.NodeTable.Name).ToArray();

            if (accessId != aisAccess.DEFAULT)
                aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQL(string.Format("insert into sys_roleaccess (c_role, c_gr_constr, n_field, c_access) values ({0}, {1}, '', {2})",
                    role.Id, table.NodeTable.C_gr_constr, (short)accessId));

            foreach (var column in table.NodeTable.Columns.Cast<AisDatabaseCore.dbObjects.aisDbColumn>())
            {
                // Caps are applied in list order, each one seeing the result of the previous, so
                // several entries for one table combine.
                aisAccess colAccId = accessId;

                foreach (var item in disColumns)
                    colAccId = item.GetAccessId(column.Name, colAccId);


                updateColumn(table.NodeTable, column, role, colAccId);
            }

            // Children receive the uncapped accessId, so caps never carry over from one table to
            // another.
            foreach (TreeListNode n in node.Nodes)
                SetAccess(n, accessId);
        }

        private void bSetValue_ItemClick(object sender, ItemClickEventArgs e)
        {

            // The wait panel closes when the using block ends. DoEvents lets pending UI messages,
            // such as drawing the panel, run before the long loop.
            using (aisProgressPanel.StartWait(null))
            {
                Application.DoEvents();

                BarButtonItem b = (BarButtonItem)e.Item;
                aisAccess accId = (aisAccess)b.Tag;
                SetAccess(form.treeListIsso.Nodes[0], accId);


                SetModuleAccess(accId);

                form.updateRole(((ais7AdminTreeListItem)form.treeListAdmin.FocusedNode.GetValue(0)).Id);
            }

        }
        

        /// <summary>
        /// Deletes every module row of the focused role, then inserts one row per child of the
        /// first module root, a DEFAULT choice included. Modules 50 to 240 in the first case group
        /// always get READ. Module 110 gets WRITE only when WRITE or FULL is chosen and READ
        /// otherwise. Any other id gets FULL, so choosing READ still leaves those modules at FULL.
        /// </summary>
        private void SetModuleAccess(aisAccess accessId)
        {
            //SYS_ROLEMODULE
            ais7AdminTreeListItem role = (ais7AdminTreeListItem)form.treeListAdmin.FocusedNode.GetValue(0);
            aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQL(string.Format("delete from sys_rolemodule where c_role={0}", role.Id));

            foreach (TreeListNode m in form.treeListModule.Nodes[0].Nodes)
            {
                ais7AdminTreeListItem module = (ais7AdminTreeListItem)m.GetValue(0);
                aisAccess accId = aisAccess.FULL;

                switch (module.Id)
                {
                    case 50: //Основные функции                
                    case 115: //Модуль работы с письмами
                    case 120: //Электронные письма (входящие)
                    case 190: //Структура набора данных
                    case 200://Входы
                    case 210://Выходы
                    case 220: //Формы (v_form, frm_form)
                    case 230: //Модуль "Узлы" - Внесение доп измерений узлов факторов
                    case 240: // Модуль "Формулы"
                       
                        accId = aisAccess.READ;
                        break;
                    case 110: //Модуль "Структура данных"
                        accId = accessId == aisAccess.WRITE || accessId == aisAccess.FULL ? aisAccess.WRITE : aisAccess.READ;
                        break;
                   
                    default: accId = aisAccess.FULL;
                        break;
                }


                // The insert names no columns and relies on sys_rolemodule ordering role, module,
                // access.
                string query = string.Format("insert into sys_rolemodule values ({0}, {1}, {2})", role.Id, module.Id, (int)accId);

                aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQL(query);
            }
         

        }
        
        /// <summary>
        /// Sends the delete and the optional insert as one batch separated by semicolons. A null
        /// column name formats as empty, which targets the table-level row.
        /// </summary>
        void updateColumn(AisDatabaseCore.dbObjects.aisDbTable table, AisDatabaseCore.dbObjects.aisDbColumn column, ais7AdminTreeListItem role, aisAccess aId)
        {                
            string columnName = column.Name == null ? null : column.Name.Replace("'", "''");
            string query = string.Format("delete from sys_roleaccess where c_role={0} and c_gr_constr={1} and n_field='{2}';",
                   role.Id, table.C_gr_constr, columnName) + Environment.NewLine;

            if (aId != aisAccess.DEFAULT)
                query += string.Format("insert into sys_roleaccess (c_role, c_gr_constr, n_field, c_access) values ({0}, {1}, '{2}', {3});",
                  role.Id, table.C_gr_constr, columnName, (int)aId);


            aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQL(query);
        }
    }

}
