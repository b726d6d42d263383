namespace AisIssoManagementUI.IssoCheck.FixForms
{
    partial class aisFormNewDefect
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

        private void InitializeComponent()
        {
            this.panel2 = new System.Windows.Forms.Panel();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.buttonCreate = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.vGridControlDefInfo = new DevExpress.XtraVerticalGrid.VGridControl();
            this.repositoryItemMemoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.repositoryItemSpinEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemDateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.repositoryItemComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.category = new DevExpress.XtraVerticalGrid.Rows.CategoryRow();
            this.rowCDefect = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.rowCat = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.rowCDefParam = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.rowValue = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.rowDate = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.rowConstr = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.category1 = new DevExpress.XtraVerticalGrid.Rows.CategoryRow();
            this.rowLDef = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.rowWDef = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.category2 = new DevExpress.XtraVerticalGrid.Rows.CategoryRow();
            this.rowRem = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.rowRemVol = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vGridControlDefInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.simpleButton1);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 373);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(720, 30);
            this.panel2.TabIndex = 16;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Image = global::AisIssoManagementUI.Properties.Resources.report;
            this.simpleButton1.Location = new System.Drawing.Point(12, 4);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(164, 23);
            this.simpleButton1.TabIndex = 10;
            this.simpleButton1.Text = "Аналогичные дефекты";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.buttonCreate);
            this.panel3.Controls.Add(this.buttonCancel);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(453, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(267, 30);
            this.panel3.TabIndex = 9;
            // 
            // buttonCreate
            // 
            this.buttonCreate.Location = new System.Drawing.Point(3, 4);
            this.buttonCreate.Name = "buttonCreate";
            this.buttonCreate.Size = new System.Drawing.Size(161, 23);
            this.buttonCreate.TabIndex = 11;
            this.buttonCreate.Text = "Добавить";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(170, 4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(85, 23);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Отмена";
            // 
            // vGridControlDefInfo
            // 
            this.vGridControlDefInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGridControlDefInfo.Location = new System.Drawing.Point(0, 0);
            this.vGridControlDefInfo.Name = "vGridControlDefInfo";
            this.vGridControlDefInfo.RecordWidth = 481;
            this.vGridControlDefInfo.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemMemoEdit,
            this.repositoryItemSpinEdit,
            this.repositoryItemTextEdit1,
            this.repositoryItemDateEdit,
            this.repositoryItemComboBox});
            this.vGridControlDefInfo.RowHeaderWidth = 200;
            this.vGridControlDefInfo.Rows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.category,
            this.category1,
            this.category2});
            this.vGridControlDefInfo.Size = new System.Drawing.Size(720, 373);
            this.vGridControlDefInfo.TabIndex = 17;
            // 
            // repositoryItemMemoEdit
            // 
            this.repositoryItemMemoEdit.Name = "repositoryItemMemoEdit";
            // 
            // repositoryItemSpinEdit
            // 
            this.repositoryItemSpinEdit.AutoHeight = false;
            this.repositoryItemSpinEdit.Mask.EditMask = "f3";
            this.repositoryItemSpinEdit.Mask.UseMaskAsDisplayFormat = true;
            this.repositoryItemSpinEdit.Name = "repositoryItemSpinEdit";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemDateEdit
            // 
            this.repositoryItemDateEdit.AutoHeight = false;
            this.repositoryItemDateEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit.Name = "repositoryItemDateEdit";
            this.repositoryItemDateEdit.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // repositoryItemComboBox
            // 
            this.repositoryItemComboBox.AutoHeight = false;
            this.repositoryItemComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox.Name = "repositoryItemComboBox";
            // 
            // category
            // 
            this.category.ChildRows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.rowCDefect,
            this.rowCat,
            this.rowCDefParam,
            this.rowValue,
            this.rowDate,
            this.rowConstr});
            this.category.Name = "category";
            this.category.Properties.Caption = "Параметры дефекта";
            // 
            // rowCDefect
            // 
            this.rowCDefect.Name = "rowCDefect";
            this.rowCDefect.Properties.Caption = "Наименование дефекта";
            this.rowCDefect.Properties.ReadOnly = true;
            // 
            // rowCat
            // 
            this.rowCat.Appearance.Options.UseTextOptions = true;
            this.rowCat.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.rowCat.Name = "rowCat";
            this.rowCat.Properties.Caption = "Категория дефекта";
            this.rowCat.Properties.ReadOnly = true;
            this.rowCat.Properties.RowEdit = this.repositoryItemTextEdit1;
            // 
            // rowCDefParam
            // 
            this.rowCDefParam.Name = "rowCDefParam";
            this.rowCDefParam.Properties.Caption = "Наименование параметра";
            this.rowCDefParam.Properties.ReadOnly = true;
            // 
            // rowValue
            // 
            this.rowValue.Appearance.Options.UseTextOptions = true;
            this.rowValue.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.rowValue.Name = "rowValue";
            this.rowValue.Properties.Caption = "Значение параметра";
            this.rowValue.Properties.ReadOnly = true;
            this.rowValue.Properties.RowEdit = this.repositoryItemSpinEdit;
            // 
            // rowDate
            // 
            this.rowDate.Appearance.Options.UseTextOptions = true;
            this.rowDate.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.rowDate.Name = "rowDate";
            this.rowDate.Properties.Caption = "Дата обнаружения";
            this.rowDate.Properties.RowEdit = this.repositoryItemDateEdit;
            // 
            // rowConstr
            // 
            this.rowConstr.Name = "rowConstr";
            this.rowConstr.Properties.Caption = "Положение дефекта на конструкции";
            this.rowConstr.Properties.RowEdit = this.repositoryItemComboBox;
            // 
            // category1
            // 
            this.category1.ChildRows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.rowLDef,
            this.rowWDef});
            this.category1.Name = "category1";
            this.category1.Properties.Caption = "Дополнительные характеристики дефекта";
            // 
            // rowLDef
            // 
            this.rowLDef.Height = 50;
            this.rowLDef.Name = "rowLDef";
            this.rowLDef.Properties.Caption = "Локализация дефекта";
            this.rowLDef.Properties.RowEdit = this.repositoryItemMemoEdit;
            // 
            // rowWDef
            // 
            this.rowWDef.Height = 50;
            this.rowWDef.Name = "rowWDef";
            this.rowWDef.Properties.Caption = "Дополнительная информация";
            this.rowWDef.Properties.RowEdit = this.repositoryItemMemoEdit;
            // 
            // category2
            // 
            this.category2.ChildRows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.rowRem,
            this.rowRemVol});
            this.category2.Name = "category2";
            this.category2.Properties.Caption = "Характеристика дефекта по ремонтопригодности";
            // 
            // rowRem
            // 
            this.rowRem.Name = "rowRem";
            this.rowRem.Properties.Caption = "Прямая ремонтная работа";
            // 
            // rowRemVol
            // 
            this.rowRemVol.Appearance.Options.UseTextOptions = true;
            this.rowRemVol.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.rowRemVol.Name = "rowRemVol";
            this.rowRemVol.Properties.Caption = "Объем ремонтной работы";
            this.rowRemVol.Properties.RowEdit = this.repositoryItemSpinEdit;
            // 
            // aisFormNewDefect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(720, 403);
            this.Controls.Add(this.vGridControlDefInfo);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ais7FormNewDefect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Создание нового дефекта";
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vGridControlDefInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private DevExpress.XtraEditors.SimpleButton buttonCreate;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraVerticalGrid.VGridControl vGridControlDefInfo;
        private DevExpress.XtraVerticalGrid.Rows.CategoryRow category;
        private DevExpress.XtraVerticalGrid.Rows.CategoryRow category1;
        private DevExpress.XtraVerticalGrid.Rows.CategoryRow category2;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowLDef;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowWDef;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowCDefect;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowCat;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowValue;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowCDefParam;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowRem;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowRemVol;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowConstr;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
    }
}
