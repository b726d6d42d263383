/*
 * Registers the administration module. Init puts two buttons into the "Основные функции" group of
 * the "Администрирование" page: one opens the security form and the other the connected-users
 * form. Each form opens as an MDI child of the application form, and while one is visible,
 * clicking again activates it instead of opening another. ais7RoleControlPanel shows a checked
 * list of SYS_ITEM rows with c_itemtype 3, pre-checked from a given id list, and writes
 * SYS_ITEMRIGHTS rows as entries are checked or unchecked.
 */
using AisIssoManagementUI.IssoTree;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ais7UI.ClientInterface;
using Ais7ClientModuleAdmin.Forms;

namespace Ais7ClientModuleAdmin
{
    public class ais7ClientModuleAdmin : aisClientInterfaceModule
    {
        /// <summary>
        /// Kept so a second click can reuse a visible form instead of opening another.
        /// </summary>
        FrmAis7Security frmUsers;
        FrmAis7ConnectedUsers frmConnections;
        public override string ModuleName
        {
            get
            {
                return "Администрирование";
            }
        }

        public override string ModuleDescription
        {
            get
            {
                return ModuleName;
            }
        }

        public override aisModuleInitResult Init()
        {
            RibbonPageGroup pageGroupTable = ais7ClientInterfaceControls.GetPageGroup("Администрирование", "Основные функции");

            BarButtonItem bUsers = ais7ClientInterfaceControls.CreateButton("Управление безопасностью", "Настройка пользователей, групп пользователей и правами доступа к данным", null , Properties.Resources.security, null);
            bUsers.ItemClick += bUsers_ItemClick;

            BarButtonItem bConnectedUsers = ais7ClientInterfaceControls.CreateButton("Подключенные пользователи", "Управление пользователями, подключенными к системе", null, Properties.Resources.connectedUser, null);
            bConnectedUsers.ItemClick += bConnectedUsers_ItemClick;

            pageGroupTable.ItemLinks.Add(bUsers);
            pageGroupTable.ItemLinks.Add(bConnectedUsers);

            // Init always reports success; button creation errors are not caught here.
            return aisModuleInitResult.SUCCESS;
        }

        private void bConnectedUsers_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A hidden or closed form has Visible false, so a fresh instance replaces the stored
            // reference. It receives the page that owns the administration group.
            if (frmConnections != null && frmConnections.Visible)
                frmConnections.Activate();
            else
            {
                frmConnections = new FrmAis7ConnectedUsers(this, ais7ClientInterfaceControls.GetPageGroup("Администрирование", "Основные функции").Page);

                frmConnections.MdiParent = aisUICoordinator.Instance.ApplicationForm;
                frmConnections.Show();
            }
        }

        private void bUsers_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Same reuse rule as the connected-users form, for the security form.
            if (frmUsers != null && frmUsers.Visible)
                frmUsers.Activate();
            else
            {
                frmUsers = new FrmAis7Security(this, ais7ClientInterfaceControls.GetPageGroup("Администрирование", "Основные функции").Page);

                frmUsers.MdiParent = aisUICoordinator.Instance.ApplicationForm;
                frmUsers.Show();
            }
        }
    }

    /// <summary>
    /// Holds the ID and database id written into every SYS_ITEMRIGHTS row the list toggles.
    /// </summary>
    internal class ais7RoleControlPanel : Panel
    {
        DevExpress.XtraEditors.CheckedListBoxControl clb;
        int DBid;
        int ID;

        public ais7RoleControlPanel(int ID, int dbId, string dbName, List<int> roles)
        {
            clb = new DevExpress.XtraEditors.CheckedListBoxControl();
            clb.Dock = DockStyle.Fill;
            clb.CheckOnClick = true;
            Size = new System.Drawing.Size(400, 150);
            Margin = new Padding(10);
            BackColor = System.Drawing.SystemColors.ButtonFace;
            BorderStyle = BorderStyle.FixedSingle;

            Panel panel = new Panel() { Dock = DockStyle.Fill, Margin = new Padding(3) };
            clb.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            Controls.Add(panel);
            panel.Controls.Add(clb);

            clb.ItemCheck += clb_ItemCheck;

            Panel lblPanel = new Panel() { Margin = new Padding(8) };
            lblPanel.Height = 20;
            lblPanel.Dock = DockStyle.Top;
            Controls.Add(lblPanel);
            Label lblName = new Label() { Dock = DockStyle.Top };
            lblName.Text = string.Format("Набор сведений \"{0}\"", dbName);
            DBid = dbId;
            this.ID = ID;
            lblName.AutoSize = true;
            lblPanel.Controls.Add(lblName);

          
            // Each row becomes an aisListItem of id and name, checked at insertion when its id is
            // in roles.
            var dr = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLReader(@"select c_item, name from SYS_ITEM where c_itemtype = 3");
            foreach (System.Data.DataRow r in dr.Rows)
            {
                int rId = Convert.ToInt32(r[0]);
                clb.Items.Add(new AisSysUtils.aisListItem<int>(rId, r[1].ToString()), roles.Contains(rId));
            }

        }

        /// <summary>
        /// Checking inserts a row and unchecking deletes the matching one. The panel's ID goes to
        /// C_ITEM, the entry's id to C_ROLE and DBid to C_DATABASE.
        /// </summary>
        private void clb_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            // Items are all aisListItem<int>, so the as-cast yields non-null for entries added in
            // the constructor.
            var itm = clb.GetItemValue(e.Index) as AisSysUtils.aisListItem<int>;
            if (e.State == CheckState.Checked)
                AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQL(string.Format("insert into SYS_ITEMRIGHTS (C_ITEM, C_ROLE, C_DATABASE)values({0}, {1}, {2})", ID, itm.Id, DBid));
            else
                AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQL(string.Format("delete from SYS_ITEMRIGHTS  where C_ITEM = {0} and C_ROLE = {1} and C_DATABASE = {2}", ID, itm.Id, DBid));
        }
    }
   
}
