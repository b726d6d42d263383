namespace Ais7ClientModuleAdmin.Forms
{
    partial class FrmAis7ConnectedUsers
    {
        private System.ComponentModel.IContainer components = null;
        public DevExpress.XtraTreeList.TreeList treeListConnectedUsers;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListIpAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListConnected;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup groupConnected = 
            new DevExpress.XtraBars.Ribbon.RibbonPageGroup("Управление пользователями") 
            {  ShowCaptionButton = false  };


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.treeListConnectedUsers = new DevExpress.XtraTreeList.TreeList();
            this.treeListName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListIpAddress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListConnected = new DevExpress.XtraTreeList.Columns.TreeListColumn();

            ((System.ComponentModel.ISupportInitialize)(this.treeListConnectedUsers)).BeginInit();
            this.SuspendLayout();

            this.treeListConnectedUsers.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListName,
            this.treeListIpAddress,
            this.treeListConnected});
            this.treeListConnectedUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListConnectedUsers.Location = new System.Drawing.Point(0, 0);
            this.treeListConnectedUsers.Name = "treeListConnectedUsers";
            this.treeListConnectedUsers.OptionsSelection.MultiSelect = true;
            this.treeListConnectedUsers.OptionsView.ShowHorzLines = false;
            this.treeListConnectedUsers.OptionsView.ShowIndicator = false;
            this.treeListConnectedUsers.OptionsView.ShowRoot = false;
            this.treeListConnectedUsers.OptionsView.ShowVertLines = false;
            this.treeListConnectedUsers.Size = new System.Drawing.Size(703, 296);
            this.treeListConnectedUsers.TabIndex = 11;

            this.treeListName.Caption = "Пользователь";
            this.treeListName.FieldName = "treeListColumn1";
            this.treeListName.Name = "treeListName";
            this.treeListName.OptionsColumn.AllowEdit = false;
            this.treeListName.Visible = true;
            this.treeListName.VisibleIndex = 0;
            this.treeListName.Width = 237;

            this.treeListIpAddress.Caption = "Адрес";
            this.treeListIpAddress.FieldName = "treeListColumn2";
            this.treeListIpAddress.Name = "treeListIpAddress";
            this.treeListIpAddress.OptionsColumn.AllowEdit = false;
            this.treeListIpAddress.Visible = true;
            this.treeListIpAddress.VisibleIndex = 1;

            this.treeListConnected.Caption = "Подключен";
            this.treeListConnected.FieldName = "treeListColumn3";
            this.treeListConnected.Name = "treeListConnected";
            this.treeListConnected.OptionsColumn.AllowEdit = false;
            this.treeListConnected.Visible = true;
            this.treeListConnected.VisibleIndex = 2;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(703, 296);
            this.Controls.Add(this.treeListConnectedUsers);
            this.Name = "FrmAis7ConnectedUsers";
            this.ShowIcon = false;
            this.Text = "Управление пользователями";
            ((System.ComponentModel.ISupportInitialize)(this.treeListConnectedUsers)).EndInit();
            this.ResumeLayout(false);

        }
    }
} // namespace Ais7ClientModuleAdmin.Forms
