namespace AisIssoManagementUI.IssoDocs
{
  partial class aisFormDocManager
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.panel1 = new System.Windows.Forms.Panel();
      this.panel3 = new System.Windows.Forms.Panel();
      this.buttonClose = new DevExpress.XtraEditors.SimpleButton();
      this.treeListDoc = new DevExpress.XtraTreeList.TreeList();
      this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.sbDrop = new DevExpress.XtraEditors.SimpleButton();
      this.panel1.SuspendLayout();
      this.panel3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.treeListDoc)).BeginInit();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.sbDrop);
      this.panel1.Controls.Add(this.panel3);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel1.Location = new System.Drawing.Point(3, 278);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(725, 32);
      this.panel1.TabIndex = 0;
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.buttonClose);
      this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
      this.panel3.Location = new System.Drawing.Point(612, 0);
      this.panel3.Name = "panel3";
      this.panel3.Size = new System.Drawing.Size(113, 32);
      this.panel3.TabIndex = 10;
      // 
      // buttonClose
      // 
      this.buttonClose.Location = new System.Drawing.Point(25, 4);
      this.buttonClose.Name = "buttonClose";
      this.buttonClose.Size = new System.Drawing.Size(85, 23);
      this.buttonClose.TabIndex = 7;
      this.buttonClose.Text = "Закрыть";
      this.buttonClose.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // treeListDoc
      // 
      this.treeListDoc.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
      this.treeListDoc.Dock = System.Windows.Forms.DockStyle.Fill;
      this.treeListDoc.Location = new System.Drawing.Point(3, 3);
      this.treeListDoc.Name = "treeListDoc";
      this.treeListDoc.OptionsBehavior.Editable = false;
      this.treeListDoc.OptionsSelection.MultiSelect = true;
      this.treeListDoc.OptionsView.ShowIndicator = false;
      this.treeListDoc.Size = new System.Drawing.Size(725, 275);
      this.treeListDoc.TabIndex = 1;
      // 
      // treeListColumn1
      // 
      this.treeListColumn1.Caption = "Редактируемый документ";
      this.treeListColumn1.FieldName = "treeListColumn1";
      this.treeListColumn1.Name = "treeListColumn1";
      this.treeListColumn1.Visible = true;
      this.treeListColumn1.VisibleIndex = 0;
      this.treeListColumn1.Width = 573;
      // 
      // sbDrop
      // 
      this.sbDrop.Location = new System.Drawing.Point(3, 4);
      this.sbDrop.Name = "sbDrop";
      this.sbDrop.Size = new System.Drawing.Size(139, 23);
      this.sbDrop.TabIndex = 11;
      this.sbDrop.Text = "Разорвать связь";
      // 
      // aisFormDocManager
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(731, 313);
      this.Controls.Add(this.treeListDoc);
      this.Controls.Add(this.panel1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Name = "aisFormDocManager";
      this.Padding = new System.Windows.Forms.Padding(3);
      this.Text = "Менеджер открытых документов";
      this.panel1.ResumeLayout(false);
      this.panel3.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.treeListDoc)).EndInit();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Panel panel1;
    private DevExpress.XtraTreeList.TreeList treeListDoc;
    private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
    private System.Windows.Forms.Panel panel3;
    private DevExpress.XtraEditors.SimpleButton buttonClose;
    private DevExpress.XtraEditors.SimpleButton sbDrop;
  }
}
