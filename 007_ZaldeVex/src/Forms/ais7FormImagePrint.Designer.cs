namespace ZaldeVex.Forms
{
    partial class ais7FormImagePrint
    {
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
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuZoomFit = new System.Windows.Forms.ToolStripMenuItem();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.treeListParams = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.buttonPrint = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this.printPreviewControl = new System.Windows.Forms.PrintPreviewControl();
            this.contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuZoomIn,
            this.MenuZoomOut,
            this.MenuZoomFit});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(192, 70);
            // 
            // MenuZoomIn
            // 
            this.MenuZoomIn.Image = global::ZaldeVex.Properties.Resources.zoomIn;
            this.MenuZoomIn.Name = "MenuZoomIn";
            this.MenuZoomIn.Size = new System.Drawing.Size(191, 22);
            this.MenuZoomIn.Text = "Увеличить масштаб";
            this.MenuZoomIn.Click += new System.EventHandler(this.MenuZoom_Click);
            // 
            // MenuZoomOut
            // 
            this.MenuZoomOut.Image = global::ZaldeVex.Properties.Resources.zoomOut;
            this.MenuZoomOut.Name = "MenuZoomOut";
            this.MenuZoomOut.Size = new System.Drawing.Size(191, 22);
            this.MenuZoomOut.Text = "Уменьшить масштаб";
            this.MenuZoomOut.Click += new System.EventHandler(this.MenuZoom_Click);
            // 
            // MenuZoomFit
            // 
            this.MenuZoomFit.Image = global::ZaldeVex.Properties.Resources.zoomFit;
            this.MenuZoomFit.Name = "MenuZoomFit";
            this.MenuZoomFit.Size = new System.Drawing.Size(191, 22);
            this.MenuZoomFit.Text = "Вписать в окно";
            this.MenuZoomFit.Click += new System.EventHandler(this.MenuZoom_Click);
            // 
            // panelControl3
            // 
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl3.Controls.Add(this.treeListParams);
            this.panelControl3.Controls.Add(this.panelControl1);
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelControl3.Location = new System.Drawing.Point(630, 3);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new System.Drawing.Size(259, 419);
            this.panelControl3.TabIndex = 17;
            // 
            // treeListParams
            // 
            this.treeListParams.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.treeListParams.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2});
            this.treeListParams.CustomizationFormBounds = new System.Drawing.Rectangle(854, 349, 216, 183);
            this.treeListParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListParams.Location = new System.Drawing.Point(0, 0);
            this.treeListParams.Name = "treeListParams";
            this.treeListParams.OptionsBehavior.PopulateServiceColumns = true;
            this.treeListParams.OptionsSelection.InvertSelection = true;
            this.treeListParams.OptionsSelection.UseIndicatorForSelection = true;
            this.treeListParams.OptionsView.ShowColumns = false;
            this.treeListParams.OptionsView.ShowIndicator = false;
            this.treeListParams.OptionsView.ShowPreview = true;
            this.treeListParams.Padding = new System.Windows.Forms.Padding(3);
            this.treeListParams.Size = new System.Drawing.Size(259, 386);
            this.treeListParams.TabIndex = 17;
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "treeListColumn1";
            this.treeListColumn1.FieldName = "treeListColumn1";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            this.treeListColumn1.Width = 91;
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "treeListColumn2";
            this.treeListColumn2.FieldName = "treeListColumn2";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 1;
            this.treeListColumn2.Width = 168;
            // 
            // panelControl1
            // 
            this.panelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl1.AutoSize = true;
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.buttonPrint);
            this.panelControl1.Controls.Add(this.buttonCancel);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl1.Location = new System.Drawing.Point(0, 386);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Padding = new System.Windows.Forms.Padding(3);
            this.panelControl1.Size = new System.Drawing.Size(259, 33);
            this.panelControl1.TabIndex = 16;
            // 
            // buttonPrint
            // 
            this.buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPrint.Location = new System.Drawing.Point(47, 7);
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Size = new System.Drawing.Size(100, 23);
            this.buttonPrint.TabIndex = 2;
            this.buttonPrint.Text = "Печать";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(153, 7);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Отмена";
            // 
            // splitterControl1
            // 
            this.splitterControl1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterControl1.Location = new System.Drawing.Point(626, 3);
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.Size = new System.Drawing.Size(4, 419);
            this.splitterControl1.TabIndex = 18;
            this.splitterControl1.TabStop = false;
            // 
            // printPreviewControl
            // 
            this.printPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printPreviewControl.Location = new System.Drawing.Point(3, 3);
            this.printPreviewControl.Name = "printPreviewControl";
            this.printPreviewControl.Size = new System.Drawing.Size(623, 419);
            this.printPreviewControl.TabIndex = 19;
            // 
            // ais7FormImagePrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(892, 425);
            this.Controls.Add(this.printPreviewControl);
            this.Controls.Add(this.splitterControl1);
            this.Controls.Add(this.panelControl3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ais7FormImagePrint";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Печать";
            this.contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            this.panelControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem MenuZoomIn;
        private System.Windows.Forms.ToolStripMenuItem MenuZoomOut;
        private System.Windows.Forms.ToolStripMenuItem MenuZoomFit;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraTreeList.TreeList treeListParams;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton buttonPrint;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private System.Windows.Forms.PrintPreviewControl printPreviewControl;
    }
}
