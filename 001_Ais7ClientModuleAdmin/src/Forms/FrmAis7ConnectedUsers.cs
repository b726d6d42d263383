/*
 * Shows the users returned by the admin client in a tree list that refreshes every second, and
 * adds a ribbon group whose three buttons send a message code to the module ids of the selected
 * users. The constructor wires up the buttons and the timer. updateList brings the rows in line
 * with the server list, and button_ItemClick reads the selection and sends the message. Column 0
 * of each row holds the whole info object, which both methods read back to get moduleId.
 */
using System;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System.Collections.Generic;
using Ais7Admin.WCF;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars;
using Ais7Admin;
using Ais7UI.ClientInterface;
using Ais7Utils;
using IAis7Connect;
using Ais7UI.Forms;
using AisModuleCoreUI;
using AisModuleCore;
using System.Windows.Forms;
namespace Ais7ClientModuleAdmin.Forms
{
    public partial class FrmAis7ConnectedUsers : ais7ClientModuleForm
    {
        private ais7AdminClient adminProxy;

        public FrmAis7ConnectedUsers(aisModule module, RibbonPage adminPage): base(module)
        {
            InitializeComponent();
            ais7ClientInterfaceControls.UpdateTreeListView(treeListConnectedUsers);

            // The group goes on a page this form does not own, so the FormClosing handler below
            // removes it again.
            adminPage.Groups.Add(groupConnected);
            adminProxy = aisAppCoordinator.Instance.GetModule<ais7AdminClient>();

            BarButtonItem btn = ais7ClientInterfaceControls.CreateButton("Завершить сеанс",
                "Завершить сеанс работы выделенных пользователей",
                Ais7ClientModuleAdmin.Properties.Resources.delete);
            BarButtonItem btnExit = ais7ClientInterfaceControls.CreateButton("Завершить сеанс аварийно",
                "Завершить сеанс работы выделенных пользователей аварийно! Система завершит работу приложения без уведомления пользователя",
                Ais7ClientModuleAdmin.Properties.Resources.deleteAll);
            BarButtonItem btnMsg = ais7ClientInterfaceControls.CreateButton("Отправить сообщение",
                "Отправить текстовое сообщение выделенным пользователям",
                Ais7ClientModuleAdmin.Properties.Resources.messageToUser);

            groupConnected.ItemLinks.Add(btn);
            groupConnected.ItemLinks.Add(btnExit);
            groupConnected.ItemLinks.Add(btnMsg);

            // Each button carries its message code in Tag, so one shared handler serves all three.
            btn.Tag = ais7ModuleMessageId.saUsersExit;
            btnExit.Tag = ais7ModuleMessageId.saKillUsers;
            btnMsg.Tag = ais7ModuleMessageId.saText; 

            btn.ItemClick += button_ItemClick;
            btnExit.ItemClick += button_ItemClick;
            btnMsg.ItemClick += button_ItemClick;

            Timer timer = new Timer();
            // Stopping the timer here keeps ticks from calling updateList once the form starts
            // closing.
            this.FormClosing += new FormClosingEventHandler((sender, e) => 
            {
                timer.Stop();
                adminPage.Groups.Remove(groupConnected);
            });
            timer.Interval = 1000;
            timer.Tick += new System.EventHandler((sender, e) => updateList());
            // Filling the list once before the timer starts means rows appear without waiting for
            // the first one-second tick.
            updateList();
            timer.Start();

        }

        private void button_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Only top-level nodes are scanned, which covers every row because updateList appends
            // each row at the root (parent -1).
            List<Guid> selIds = new List<Guid>();
            foreach (TreeListNode node in treeListConnectedUsers.Nodes)
                if (node.Selected) 
                    selIds.Add((node.GetValue(0) as ais7UserConnectedInfoShort).moduleId);
            
            // With nothing selected, no prompt appears and no message is sent.
            if (selIds.Count > 0)
            {
                ais7ModuleMessageId msgCode = (ais7ModuleMessageId)e.Item.Tag;
                string msgText = "";
                // Only the text message asks for input, and cancelling the dialog returns before
                // anything is sent. The other codes go out with an empty string.
                if (msgCode == ais7ModuleMessageId.saText)
                {
                    using (ais7FormInputText frm = new ais7FormInputText("Сообщение", "Введите текст сообщения"))
                    {
                        if(frm.ShowDialog(this) == DialogResult.Cancel)
                            return;
                        msgText = frm.Value;
                    }
                }
                adminProxy.DoMessage(selIds, new aisMessage4User((int)msgCode, msgText));
            }
        }

        void updateList()
        {
            List<ais7UserConnectedInfoShort> cu = adminProxy.GetConnectedUsers();
            foreach (ais7UserConnectedInfoShort item in cu)
            {
                // Rows are matched by moduleId, so a user who is already listed is not added
                // twice.
                TreeListNode existNode = null;
                foreach (TreeListNode node in treeListConnectedUsers.Nodes)
                    if ((node.GetValue(0) as ais7UserConnectedInfoShort).moduleId == item.moduleId)
                        existNode = node;
                if (existNode == null)
                    treeListConnectedUsers.AppendNode(new object[] {item, 
                        item.ipAddress, item.connected},-1);
            }

            // The index advances only when no row was removed, because RemoveAt shifts the next
            // row into position i. For example, removing row 1 of 3 leaves the former row 2 at
            // index 1, where it is checked next.
            for(int i =0; i < treeListConnectedUsers.Nodes.Count; )
            {
                ais7UserConnectedInfoShort val = (ais7UserConnectedInfoShort)treeListConnectedUsers.Nodes[i].GetValue(0);
                // Presence is decided by IndexOf on the fresh list against the object stored in
                // column 0, not by moduleId.
                if (cu.IndexOf(val) == -1)
                    treeListConnectedUsers.Nodes.RemoveAt(i);
                else 
                    i++;
            }
        }
    } // public partial class FrmAis7ConnectedUsers : ais7ClientModuleForm
} //namespace Ais7ClientModuleAdmin.Forms
