using Ais7ClientModuleImportExport.Properties;

namespace Ais7ClientModuleImportExport.Forms
{
    partial class ais7FormExportWizard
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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.memoEditTitle = new DevExpress.XtraEditors.MemoEdit();
            this.wizardPageExportData = new DevExpress.XtraWizard.WizardPage();
            this.treeListExport = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemProgressBar3 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.panel2 = new System.Windows.Forms.Panel();
            this.progressBarControlExport = new DevExpress.XtraEditors.ProgressBarControl();
            this.beFileSelect = new DevExpress.XtraEditors.ButtonEdit();
            this.completionWizardPage1 = new DevExpress.XtraWizard.CompletionWizardPage();
            this.simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonSaveList = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonShowInFolder = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardControl1.SuspendLayout();
            this.welcomeWizardPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditTitle.Properties)).BeginInit();
            this.wizardPageExportData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListExport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar3)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlExport.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFileSelect.Properties)).BeginInit();
            this.completionWizardPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPageExportData);
            this.wizardControl1.Controls.Add(this.completionWizardPage1);
            this.wizardControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardControl1.FinishText = "Готово";
            this.wizardControl1.Location = new System.Drawing.Point(0, 0);
            this.wizardControl1.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.wizardControl1.MinimumSize = new System.Drawing.Size(171, 156);
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.welcomeWizardPage1,
            this.wizardPageExportData,
            this.completionWizardPage1});
            this.wizardControl1.Size = new System.Drawing.Size(1733, 889);
            this.wizardControl1.WizardStyle = DevExpress.XtraWizard.WizardStyle.WizardAero;
            // 
            // welcomeWizardPage1
            // 
            this.welcomeWizardPage1.Controls.Add(this.memoEditTitle);
            this.welcomeWizardPage1.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.welcomeWizardPage1.Name = "welcomeWizardPage1";
            this.welcomeWizardPage1.Size = new System.Drawing.Size(1673, 613);
            this.welcomeWizardPage1.Text = "Добро пожаловать в мастер экспорта сведений";
            // 
            // memoEditTitle
            // 
            this.memoEditTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memoEditTitle.Location = new System.Drawing.Point(0, 0);
            this.memoEditTitle.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.memoEditTitle.Name = "memoEditTitle";
            this.memoEditTitle.Properties.ReadOnly = true;
            this.memoEditTitle.Size = new System.Drawing.Size(1673, 613);
            this.memoEditTitle.TabIndex = 0;
            // 
            // wizardPageExportData
            // 
            this.wizardPageExportData.Controls.Add(this.treeListExport);
            this.wizardPageExportData.Controls.Add(this.panel2);
            this.wizardPageExportData.Controls.Add(this.beFileSelect);
            this.wizardPageExportData.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.wizardPageExportData.Name = "wizardPageExportData";
            this.wizardPageExportData.Size = new System.Drawing.Size(1673, 613);
            this.wizardPageExportData.Text = "Экспорт данных";
            // 
            // treeListExport
            // 
            this.treeListExport.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn2,
            this.treeListColumn3});
            this.treeListExport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListExport.FixedLineWidth = 3;
            this.treeListExport.Location = new System.Drawing.Point(0, 123);
            this.treeListExport.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.treeListExport.MinWidth = 34;
            this.treeListExport.Name = "treeListExport";
            this.treeListExport.OptionsView.ShowColumns = false;
            this.treeListExport.OptionsView.ShowIndicator = false;
            this.treeListExport.OptionsView.ShowRoot = false;
            this.treeListExport.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar3});
            this.treeListExport.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedCell;
            this.treeListExport.Size = new System.Drawing.Size(1673, 490);
            this.treeListExport.TabIndex = 19;
            this.treeListExport.TreeLevelWidth = 31;
            this.treeListExport.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.treeListExport_CustomNodeCellEdit);
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "treeListColumn2";
            this.treeListColumn2.FieldName = "treeListColumn2";
            this.treeListColumn2.MinWidth = 84;
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.OptionsColumn.AllowEdit = false;
            this.treeListColumn2.OptionsColumn.ReadOnly = true;
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 0;
            this.treeListColumn2.Width = 612;
            // 
            // treeListColumn3
            // 
            this.treeListColumn3.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumn3.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.treeListColumn3.Caption = "treeListColumn3";
            this.treeListColumn3.ColumnEdit = this.repositoryItemProgressBar3;
            this.treeListColumn3.FieldName = "treeListColumn3";
            this.treeListColumn3.MinWidth = 34;
            this.treeListColumn3.Name = "treeListColumn3";
            this.treeListColumn3.OptionsColumn.AllowEdit = false;
            this.treeListColumn3.OptionsColumn.ReadOnly = true;
            this.treeListColumn3.Visible = true;
            this.treeListColumn3.VisibleIndex = 1;
            this.treeListColumn3.Width = 255;
            // 
            // repositoryItemProgressBar3
            // 
            this.repositoryItemProgressBar3.Name = "repositoryItemProgressBar3";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.progressBarControlExport);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 40);
            this.panel2.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(0, 9, 0, 9);
            this.panel2.Size = new System.Drawing.Size(1673, 83);
            this.panel2.TabIndex = 18;
            // 
            // progressBarControlExport
            // 
            this.progressBarControlExport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBarControlExport.Location = new System.Drawing.Point(0, 9);
            this.progressBarControlExport.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.progressBarControlExport.Name = "progressBarControlExport";
            this.progressBarControlExport.Size = new System.Drawing.Size(1673, 65);
            this.progressBarControlExport.TabIndex = 2;
            // 
            // beFileSelect
            // 
            this.beFileSelect.Dock = System.Windows.Forms.DockStyle.Top;
            this.beFileSelect.EditValue = "Выберите файл экспорта";
            this.beFileSelect.Location = new System.Drawing.Point(0, 0);
            this.beFileSelect.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.beFileSelect.Name = "beFileSelect";
            this.beFileSelect.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "Пуск экспорта", -1, true, false, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null)});
            this.beFileSelect.Properties.NullText = "Выберите файл импорта";
            this.beFileSelect.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.beFileSelect.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beFileSelect_Properties_ButtonClick);
            this.beFileSelect.Size = new System.Drawing.Size(1673, 40);
            this.beFileSelect.TabIndex = 1;
            // 
            // completionWizardPage1
            // 
            this.completionWizardPage1.AllowCancel = false;
            this.completionWizardPage1.Controls.Add(this.simpleButtonSave);
            this.completionWizardPage1.Controls.Add(this.simpleButtonSaveList);
            this.completionWizardPage1.Controls.Add(this.simpleButtonShowInFolder);
            this.completionWizardPage1.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.completionWizardPage1.Name = "completionWizardPage1";
            this.completionWizardPage1.Size = new System.Drawing.Size(1673, 613);
            this.completionWizardPage1.Text = "Экспорт сведений завершен";
            // 
            // simpleButtonSave
            // 
            this.simpleButtonSave.ImageOptions.Image = global::Ais7ClientModuleImportExport.Properties.Resources.save;
            this.simpleButtonSave.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButtonSave.Location = new System.Drawing.Point(466, 6);
            this.simpleButtonSave.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.simpleButtonSave.Name = "simpleButtonSave";
            this.simpleButtonSave.Size = new System.Drawing.Size(218, 142);
            this.simpleButtonSave.TabIndex = 0;
            this.simpleButtonSave.Text = "Сохранить список";
            this.simpleButtonSave.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // simpleButtonSaveList
            // 
            this.simpleButtonSaveList.ImageOptions.Image = global::Ais7ClientModuleImportExport.Properties.Resources.importBig;
            this.simpleButtonSaveList.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButtonSaveList.Location = new System.Drawing.Point(237, 6);
            this.simpleButtonSaveList.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.simpleButtonSaveList.Name = "simpleButtonSaveList";
            this.simpleButtonSaveList.Size = new System.Drawing.Size(218, 142);
            this.simpleButtonSaveList.TabIndex = 0;
            this.simpleButtonSaveList.Text = "В \"Рабочий список\"";
            this.simpleButtonSaveList.Click += new System.EventHandler(this.simpleButtonSaveList_Click);
            // 
            // simpleButtonShowInFolder
            // 
            this.simpleButtonShowInFolder.ImageOptions.Image = global::Ais7ClientModuleImportExport.Properties.Resources.ShowFolder;
            this.simpleButtonShowInFolder.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.simpleButtonShowInFolder.Location = new System.Drawing.Point(5, 6);
            this.simpleButtonShowInFolder.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.simpleButtonShowInFolder.Name = "simpleButtonShowInFolder";
            this.simpleButtonShowInFolder.Size = new System.Drawing.Size(218, 142);
            this.simpleButtonShowInFolder.TabIndex = 0;
            this.simpleButtonShowInFolder.Text = "Показать в папке";
            this.simpleButtonShowInFolder.Click += new System.EventHandler(this.simpleButtonShowInFolder_Click);
            // 
            // ais7FormExportWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(1733, 889);
            this.Controls.Add(this.wizardControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
            this.Name = "ais7FormExportWizard";
            this.Text = "Экспорт данных";
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            this.welcomeWizardPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoEditTitle.Properties)).EndInit();
            this.wizardPageExportData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListExport)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar3)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlExport.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFileSelect.Properties)).EndInit();
            this.completionWizardPage1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage1;
        private DevExpress.XtraWizard.WizardPage wizardPageExportData;
        private DevExpress.XtraWizard.CompletionWizardPage completionWizardPage1;
        private DevExpress.XtraEditors.ButtonEdit beFileSelect;
        private System.Windows.Forms.Panel panel2;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControlExport;
        private DevExpress.XtraTreeList.TreeList treeListExport;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar3;
        private DevExpress.XtraEditors.SimpleButton simpleButtonShowInFolder;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSaveList;
        private DevExpress.XtraEditors.MemoEdit memoEditTitle;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSave;
    }
}
