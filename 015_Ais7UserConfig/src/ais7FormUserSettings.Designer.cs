namespace Ais7UserConfig
{
	partial class ais7FormUserSettings
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.buttonApply = new DevExpress.XtraEditors.SimpleButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.treeListSettings = new DevExpress.XtraTreeList.TreeList();
			this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeListSettings)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.Location = new System.Drawing.Point(1108, 8);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(6);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(150, 44);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "Отмена";
			// 
			// buttonApply
			// 
			this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonApply.Location = new System.Drawing.Point(854, 8);
			this.buttonApply.Margin = new System.Windows.Forms.Padding(6);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(242, 44);
			this.buttonApply.TabIndex = 4;
			this.buttonApply.Text = "Применить";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonCancel);
			this.panel1.Controls.Add(this.buttonApply);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(8, 461);
			this.panel1.Margin = new System.Windows.Forms.Padding(6);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1264, 58);
			this.panel1.TabIndex = 6;
			// 
			// treeListSettings
			// 
			this.treeListSettings.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.treeListColumn1,
			this.treeListColumn2});
			this.treeListSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeListSettings.FixedLineWidth = 4;
			this.treeListSettings.Location = new System.Drawing.Point(8, 8);
			this.treeListSettings.Margin = new System.Windows.Forms.Padding(6);
			this.treeListSettings.MinWidth = 40;
			this.treeListSettings.Name = "treeListSettings";
			this.treeListSettings.OptionsView.ShowIndicator = false;
			this.treeListSettings.Size = new System.Drawing.Size(1264, 453);
			this.treeListSettings.TabIndex = 7;
			this.treeListSettings.TreeLevelWidth = 36;
			// 
			// treeListColumn1
			// 
			this.treeListColumn1.Caption = "Параметр";
			this.treeListColumn1.FieldName = "Параметр";
			this.treeListColumn1.MinWidth = 40;
			this.treeListColumn1.Name = "treeListColumn1";
			this.treeListColumn1.Visible = true;
			this.treeListColumn1.VisibleIndex = 0;
			this.treeListColumn1.Width = 614;
			// 
			// treeListColumn2
			// 
			this.treeListColumn2.Caption = "Значение";
			this.treeListColumn2.FieldName = "Значение";
			this.treeListColumn2.MinWidth = 40;
			this.treeListColumn2.Name = "treeListColumn2";
			this.treeListColumn2.OptionsColumn.FixedWidth = true;
			this.treeListColumn2.Visible = true;
			this.treeListColumn2.VisibleIndex = 1;
			this.treeListColumn2.Width = 400;
			// 
			// ais7FormUserSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1280, 527);
			this.Controls.Add(this.treeListSettings);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Margin = new System.Windows.Forms.Padding(12);
			this.Name = "ais7FormUserSettings";
			this.Padding = new System.Windows.Forms.Padding(8);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Настройки";
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeListSettings)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private DevExpress.XtraEditors.SimpleButton buttonCancel;
		private DevExpress.XtraEditors.SimpleButton buttonApply;
		private System.Windows.Forms.Panel panel1;
		private DevExpress.XtraTreeList.TreeList treeListSettings;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
	}
}
