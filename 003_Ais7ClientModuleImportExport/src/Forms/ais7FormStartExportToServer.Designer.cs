namespace Ais7ClientModuleImportExport.Forms
{
  partial class ais7FormStartExportToServer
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
      this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
      this.panel1 = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.vGridControl1 = new DevExpress.XtraVerticalGrid.VGridControl();
      this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.repositoryItemTextEditPhone = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.repositoryItemTextEditEMail = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.repositoryItemTextEditDigit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
      this.repositoryItemButtonEditDoc = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      this.rowName = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
      this.rowPhone = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
      this.rowEMail = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
      this.rowItem = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
      this.rowContract = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
      this.rowStep = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
      this.rowAddons = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
      this.rowDocument = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.vGridControl1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPhone)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditEMail)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDigit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditDoc)).BeginInit();
      this.SuspendLayout();
      // 
      // simpleButtonCancel
      // 
      this.simpleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.simpleButtonCancel.Location = new System.Drawing.Point(590, 6);
      this.simpleButtonCancel.Name = "simpleButtonCancel";
      this.simpleButtonCancel.Size = new System.Drawing.Size(75, 23);
      this.simpleButtonCancel.TabIndex = 9;
      this.simpleButtonCancel.Text = "Отмена";
      this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
      // 
      // simpleButtonOk
      // 
      this.simpleButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.simpleButtonOk.Location = new System.Drawing.Point(446, 6);
      this.simpleButtonOk.Name = "simpleButtonOk";
      this.simpleButtonOk.Size = new System.Drawing.Size(139, 23);
      this.simpleButtonOk.TabIndex = 8;
      this.simpleButtonOk.Text = "Выполнить экспорт";
      this.simpleButtonOk.Click += new System.EventHandler(this.simpleButtonOk_Click);
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.label1);
      this.panel1.Controls.Add(this.simpleButtonCancel);
      this.panel1.Controls.Add(this.simpleButtonOk);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel1.Location = new System.Drawing.Point(0, 291);
      this.panel1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(667, 34);
      this.panel1.TabIndex = 11;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(10, 3);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(162, 13);
      this.label1.TabIndex = 10;
      this.label1.Text = "* - обязательно к заполнению";
      // 
      // vGridControl1
      // 
      this.vGridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.vGridControl1.Location = new System.Drawing.Point(0, 0);
      this.vGridControl1.Name = "vGridControl1";
      this.vGridControl1.RecordWidth = 479;
      this.vGridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemTextEditPhone,
            this.repositoryItemTextEditEMail,
            this.repositoryItemTextEditDigit,
            this.repositoryItemMemoEdit1,
            this.repositoryItemButtonEditDoc});
      this.vGridControl1.RowHeaderWidth = 216;
      this.vGridControl1.Rows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.rowName,
            this.rowPhone,
            this.rowEMail,
            this.rowItem,
            this.rowContract,
            this.rowStep,
            this.rowAddons,
            this.rowDocument});
      this.vGridControl1.Size = new System.Drawing.Size(667, 291);
      this.vGridControl1.TabIndex = 12;
      // 
      // repositoryItemTextEditName
      // 
      this.repositoryItemTextEditName.AutoHeight = false;
      this.repositoryItemTextEditName.Mask.EditMask = "((\\w){2,}\\ ){3}";
      this.repositoryItemTextEditName.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
      this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
      // 
      // repositoryItemTextEditPhone
      // 
      this.repositoryItemTextEditPhone.AutoHeight = false;
      this.repositoryItemTextEditPhone.Mask.EditMask = "\\([0-9]{3}\\)\\-[0-9]{3}\\-[0-9]{2}\\-[0-9]{2}";
      this.repositoryItemTextEditPhone.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
      this.repositoryItemTextEditPhone.Name = "repositoryItemTextEditPhone";
      // 
      // repositoryItemTextEditEMail
      // 
      this.repositoryItemTextEditEMail.AutoHeight = false;
      this.repositoryItemTextEditEMail.Mask.EditMask = "(\\w|[\\.\\-])+@(\\w|[\\-]+\\.)*(\\w|[\\-]){2,63}\\.[a-zA-Z]{2,4}";
      this.repositoryItemTextEditEMail.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
      this.repositoryItemTextEditEMail.Name = "repositoryItemTextEditEMail";
      // 
      // repositoryItemTextEditDigit
      // 
      this.repositoryItemTextEditDigit.Appearance.Options.UseTextOptions = true;
      this.repositoryItemTextEditDigit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      this.repositoryItemTextEditDigit.AutoHeight = false;
      this.repositoryItemTextEditDigit.Mask.EditMask = "[0-9]+";
      this.repositoryItemTextEditDigit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
      this.repositoryItemTextEditDigit.Name = "repositoryItemTextEditDigit";
      // 
      // repositoryItemMemoEdit1
      // 
      this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
      // 
      // repositoryItemButtonEditDoc
      // 
      this.repositoryItemButtonEditDoc.AutoHeight = false;
      this.repositoryItemButtonEditDoc.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.repositoryItemButtonEditDoc.Name = "repositoryItemButtonEditDoc";
      this.repositoryItemButtonEditDoc.ReadOnly = true;
      this.repositoryItemButtonEditDoc.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
      this.repositoryItemButtonEditDoc.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemButtonEditDoc_ButtonClick);
      // 
      // rowName
      // 
      this.rowName.Name = "rowName";
      this.rowName.Properties.Caption = "Фамилия имя отчество *";
      this.rowName.Properties.RowEdit = this.repositoryItemTextEditName;
      // 
      // rowPhone
      // 
      this.rowPhone.Name = "rowPhone";
      this.rowPhone.Properties.Caption = "Контактный телефон *";
      this.rowPhone.Properties.RowEdit = this.repositoryItemTextEditPhone;
      this.rowPhone.Visible = false;
      // 
      // rowEMail
      // 
      this.rowEMail.Name = "rowEMail";
      this.rowEMail.Properties.Caption = "Контактный E-mail *";
      this.rowEMail.Properties.RowEdit = this.repositoryItemTextEditEMail;
      // 
      // rowItem
      // 
      this.rowItem.Name = "rowItem";
      this.rowItem.Properties.Caption = "Лот №";
      this.rowItem.Properties.RowEdit = this.repositoryItemTextEditDigit;
      // 
      // rowContract
      // 
      this.rowContract.Name = "rowContract";
      this.rowContract.Properties.Caption = "Гос. контракт № *";
      // 
      // rowStep
      // 
      this.rowStep.Name = "rowStep";
      this.rowStep.Properties.Caption = "Этап № *";
      this.rowStep.Properties.RowEdit = this.repositoryItemTextEditDigit;
      // 
      // rowAddons
      // 
      this.rowAddons.Height = 100;
      this.rowAddons.Name = "rowAddons";
      this.rowAddons.Properties.Caption = "Дополнительные сведения";
      this.rowAddons.Properties.RowEdit = this.repositoryItemMemoEdit1;
      // 
      // rowDocument
      // 
      this.rowDocument.Name = "rowDocument";
      this.rowDocument.Properties.Caption = "Сопроводительный документ *";
      this.rowDocument.Properties.FieldName = "Document";
      this.rowDocument.Properties.RowEdit = this.repositoryItemButtonEditDoc;
      // 
      // ais7FormStartExportToServer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(667, 325);
      this.Controls.Add(this.vGridControl1);
      this.Controls.Add(this.panel1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      this.Name = "ais7FormStartExportToServer";
      this.Text = "Сведения к экспорту данных на центральный сервер";
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.vGridControl1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPhone)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditEMail)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDigit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditDoc)).EndInit();
      this.ResumeLayout(false);
    }

    private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
    private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
    private System.Windows.Forms.Panel panel1;
    private DevExpress.XtraVerticalGrid.VGridControl vGridControl1;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditPhone;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditEMail;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditDigit;
    private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
    private DevExpress.XtraVerticalGrid.Rows.EditorRow rowName;
    private DevExpress.XtraVerticalGrid.Rows.EditorRow rowPhone;
    private DevExpress.XtraVerticalGrid.Rows.EditorRow rowEMail;
    private DevExpress.XtraVerticalGrid.Rows.EditorRow rowItem;
    private DevExpress.XtraVerticalGrid.Rows.EditorRow rowContract;
    private DevExpress.XtraVerticalGrid.Rows.EditorRow rowStep;
    private DevExpress.XtraVerticalGrid.Rows.EditorRow rowAddons;
    private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditDoc;
    private DevExpress.XtraVerticalGrid.Rows.EditorRow rowDocument;
    private System.Windows.Forms.Label label1;
  }
}
