namespace Ais7ClientModuleImportExport.Forms
{
    partial class ais7FormExportAttempts
    {
        private DevExpress.XtraTreeList.TreeList treeListExports;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnDateSent;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnStatus;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnUser;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnIssoCount;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnComments;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnFileName;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeListExports = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumnDateSent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnStatus = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnUser = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnIssoCount = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnComments = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnFileName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.treeListExports)).BeginInit();
            this.SuspendLayout();
            // 
            // treeList1
            // 
            this.treeListExports.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumnDateSent,
            this.treeListColumnStatus,
            this.treeListColumnUser,
            this.treeListColumnIssoCount,
            this.treeListColumnComments,
            this.treeListColumn1,
            this.treeListColumnFileName});
            this.treeListExports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListExports.Location = new System.Drawing.Point(0, 0);
            this.treeListExports.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.treeListExports.Name = "treeList1";
            this.treeListExports.OptionsBehavior.Editable = false;
            this.treeListExports.OptionsView.ShowRoot = false;
            this.treeListExports.Size = new System.Drawing.Size(1000, 445);
            this.treeListExports.TabIndex = 0;
            this.treeListExports.PopupMenuShowing += new DevExpress.XtraTreeList.PopupMenuShowingEventHandler(this.treeListExports_PopupMenuShowing);
            // 
            // treeListColumnDateSent
            // 
            this.treeListColumnDateSent.Caption = "Номер и дата формирования";
            this.treeListColumnDateSent.FieldName = "DateSent";
            this.treeListColumnDateSent.Name = "treeListColumnDateSent";
            this.treeListColumnDateSent.Visible = true;
            this.treeListColumnDateSent.VisibleIndex = 0;
            this.treeListColumnDateSent.Width = 133;
            // 
            // treeListColumnStatus
            // 
            this.treeListColumnStatus.Caption = "Статус";
            this.treeListColumnStatus.FieldName = "Status";
            this.treeListColumnStatus.Name = "treeListColumnStatus";
            this.treeListColumnStatus.Visible = true;
            this.treeListColumnStatus.VisibleIndex = 1;
            this.treeListColumnStatus.Width = 166;
            // 
            // treeListColumnUser
            // 
            this.treeListColumnUser.Caption = "Пользователь";
            this.treeListColumnUser.FieldName = "User";
            this.treeListColumnUser.Name = "treeListColumnUser";
            this.treeListColumnUser.Visible = true;
            this.treeListColumnUser.VisibleIndex = 2;
            this.treeListColumnUser.Width = 171;
            // 
            // treeListColumnIssoCount
            // 
            this.treeListColumnIssoCount.Caption = "Количество ИССО";
            this.treeListColumnIssoCount.FieldName = "Количество ИССО";
            this.treeListColumnIssoCount.Name = "treeListColumnIssoCount";
            this.treeListColumnIssoCount.Visible = true;
            this.treeListColumnIssoCount.VisibleIndex = 3;
            this.treeListColumnIssoCount.Width = 105;
            // 
            // treeListColumnComments
            // 
            this.treeListColumnComments.Caption = "Примечания";
            this.treeListColumnComments.FieldName = "Примечания";
            this.treeListColumnComments.Name = "treeListColumnComments";
            this.treeListColumnComments.Visible = true;
            this.treeListColumnComments.VisibleIndex = 4;
            this.treeListColumnComments.Width = 323;
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "treeListColumn1";
            this.treeListColumn1.FieldName = "treeListColumn1";
            this.treeListColumn1.Name = "treeListColumn1";
            // 
            // treeListColumnFileName
            // 
            this.treeListColumnFileName.Caption = "FileName";
            this.treeListColumnFileName.FieldName = "FileName";
            this.treeListColumnFileName.Name = "treeListColumnFileName";
            // 
            // ais7FormExportAttempts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 445);
            this.Controls.Add(this.treeListExports);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.Name = "ais7FormExportAttempts";
            this.Text = "Задания на экспорт сведений на центральный сервер";
            ((System.ComponentModel.ISupportInitialize)(this.treeListExports)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
