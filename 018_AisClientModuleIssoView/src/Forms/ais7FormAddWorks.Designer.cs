namespace AisClientModuleIssoView.Forms
{
  partial class ais7FormAddWorks
  {
    /// <summary>
    /// Обязательная переменная конструктора.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Освободить все используемые ресурсы.
    /// </summary>
    /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Код, автоматически созданный конструктором форм Windows

    /// <summary>
    /// Требуемый метод для поддержки конструктора — не изменяйте 
    /// содержимое этого метода с помощью редактора кода.
    /// </summary>
    private void InitializeComponent()
    {
      this.panel1 = new System.Windows.Forms.Panel();
      this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
      this.panel2 = new System.Windows.Forms.Panel();
      this.treeListWorks = new DevExpress.XtraTreeList.TreeList();
      this.treeListColumnWorkItem = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.treeListColumncRem = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.treeListWorks)).BeginInit();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.simpleButtonCancel);
      this.panel1.Controls.Add(this.simpleButtonOk);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel1.Location = new System.Drawing.Point(0, 307);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(848, 36);
      this.panel1.TabIndex = 0;
      // 
      // simpleButtonCancel
      // 
      this.simpleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.simpleButtonCancel.Location = new System.Drawing.Point(761, 6);
      this.simpleButtonCancel.Name = "simpleButtonCancel";
      this.simpleButtonCancel.Size = new System.Drawing.Size(75, 23);
      this.simpleButtonCancel.TabIndex = 0;
      this.simpleButtonCancel.Text = "Отмена";
      this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
      // 
      // simpleButtonOk
      // 
      this.simpleButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.simpleButtonOk.Location = new System.Drawing.Point(633, 6);
      this.simpleButtonOk.Name = "simpleButtonOk";
      this.simpleButtonOk.Size = new System.Drawing.Size(122, 23);
      this.simpleButtonOk.TabIndex = 0;
      this.simpleButtonOk.Text = "Применить";
      this.simpleButtonOk.Click += new System.EventHandler(this.simpleButtonOk_Click);
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.treeListWorks);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point(0, 0);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(848, 307);
      this.panel2.TabIndex = 1;
      // 
      // treeListWorks
      // 
      this.treeListWorks.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumnWorkItem,
            this.treeListColumncRem});
      this.treeListWorks.Dock = System.Windows.Forms.DockStyle.Fill;
      this.treeListWorks.Location = new System.Drawing.Point(0, 0);
      this.treeListWorks.Name = "treeListWorks";
      this.treeListWorks.OptionsBehavior.Editable = false;
      this.treeListWorks.OptionsView.ShowCheckBoxes = true;
      this.treeListWorks.OptionsView.ShowIndicator = false;
      this.treeListWorks.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
      this.treeListWorks.Size = new System.Drawing.Size(848, 307);
      this.treeListWorks.TabIndex = 0;
      this.treeListWorks.BeforeCheckNode += new DevExpress.XtraTreeList.CheckNodeEventHandler(this.treeListWorks_BeforeCheckNode);
      this.treeListWorks.CustomDrawNodeCheckBox += new DevExpress.XtraTreeList.CustomDrawNodeCheckBoxEventHandler(this.treeListWorks_CustomDrawNodeCheckBox);
      // 
      // treeListColumnWorkItem
      // 
      this.treeListColumnWorkItem.Caption = "Наименование работы";
      this.treeListColumnWorkItem.FieldName = "Наименование работы";
      this.treeListColumnWorkItem.MinWidth = 32;
      this.treeListColumnWorkItem.Name = "treeListColumnWorkItem";
      this.treeListColumnWorkItem.OptionsColumn.AllowSort = false;
      this.treeListColumnWorkItem.Visible = true;
      this.treeListColumnWorkItem.VisibleIndex = 0;
      this.treeListColumnWorkItem.Width = 466;
      // 
      // treeListColumncRem
      // 
      this.treeListColumncRem.Caption = "treeListColumn1";
      this.treeListColumncRem.FieldName = "treeListColumn1";
      this.treeListColumncRem.Name = "treeListColumncRem";
      this.treeListColumncRem.SortOrder = System.Windows.Forms.SortOrder.Ascending;
      // 
      // ais7FormAddWorks
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(848, 343);
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.panel1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Name = "ais7FormAddWorks";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Добавление работ нормативного содержания, рекомендованных для сооружения";
      this.panel1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.treeListWorks)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel2;
    private DevExpress.XtraTreeList.TreeList treeListWorks;
    private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnWorkItem;
    private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
    private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
    private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumncRem;
  }
}
