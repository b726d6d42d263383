namespace Ais7ClientModuleImportExport.Forms {
    partial class ais7FormImportWizard {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent() {
            this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.wizardPageSelectSource = new DevExpress.XtraWizard.WizardPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.treeListImportCheck = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemProgressBar3 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.panel2 = new System.Windows.Forms.Panel();
            this.progressBarControlCheckFile = new DevExpress.XtraEditors.ProgressBarControl();
            this.beFileSelect = new DevExpress.XtraEditors.ButtonEdit();
            this.completionWizardPage1 = new DevExpress.XtraWizard.CompletionWizardPage();
            this.simpleButtonSave = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonSaveList = new DevExpress.XtraEditors.SimpleButton();
            this.wizardPageConflicts = new DevExpress.XtraWizard.WizardPage();
            this.treeListResolveConflicts = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.rCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.treeListColumn5 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn6 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.wizardPageImport = new DevExpress.XtraWizard.WizardPage();
            this.treeListImportProcess = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn8 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn13 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemProgressBar2 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.panel3 = new System.Windows.Forms.Panel();
            this.progressBarControlImport = new DevExpress.XtraEditors.ProgressBarControl();
            this.wizardPageSummary = new DevExpress.XtraWizard.WizardPage();
            this.memoEditPriview = new DevExpress.XtraEditors.MemoEdit();
            this.wizardPageCheckSchema = new DevExpress.XtraWizard.WizardPage();
            this.treeListCheckSchema = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn7 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.wizardPageIssoList = new DevExpress.XtraWizard.WizardPage();
            this.treeListIssoList = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn14 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn15 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditToImport = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.panel4 = new System.Windows.Forms.Panel();
            this.simpleButtonSaveFileList = new DevExpress.XtraEditors.SimpleButton();
            this.repositoryItemCheckEditOwner = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditOwner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardControl1.SuspendLayout();
            this.wizardPageSelectSource.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListImportCheck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar3)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlCheckFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFileSelect.Properties)).BeginInit();
            this.completionWizardPage1.SuspendLayout();
            this.wizardPageConflicts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListResolveConflicts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit5)).BeginInit();
            this.wizardPageImport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListImportProcess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar2)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlImport.Properties)).BeginInit();
            this.wizardPageSummary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditPriview.Properties)).BeginInit();
            this.wizardPageCheckSchema.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListCheckSchema)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
            this.wizardPageIssoList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListIssoList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditToImport)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
            this.SuspendLayout();
            // 
            // repositoryItemCheckEditOwner
            // 
            this.repositoryItemCheckEditOwner.AutoHeight = false;
            this.repositoryItemCheckEditOwner.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.repositoryItemCheckEditOwner.Name = "repositoryItemCheckEditOwner";
            this.repositoryItemCheckEditOwner.RadioGroupIndex = 0;
            // 
            // wizardControl1
            // 
            this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPageSelectSource);
            this.wizardControl1.Controls.Add(this.completionWizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPageConflicts);
            this.wizardControl1.Controls.Add(this.wizardPageImport);
            this.wizardControl1.Controls.Add(this.wizardPageSummary);
            this.wizardControl1.Controls.Add(this.wizardPageCheckSchema);
            this.wizardControl1.Controls.Add(this.wizardPageIssoList);
            this.wizardControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardControl1.FinishText = "Готово";
            this.wizardControl1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.wizardControl1.MinimumSize = new System.Drawing.Size(167, 177);
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.welcomeWizardPage1,
            this.wizardPageSelectSource,
            this.wizardPageCheckSchema,
            this.wizardPageIssoList,
            this.wizardPageConflicts,
            this.wizardPageSummary,
            this.wizardPageImport,
            this.completionWizardPage1});
            this.wizardControl1.Size = new System.Drawing.Size(1444, 817);
            this.wizardControl1.WizardStyle = DevExpress.XtraWizard.WizardStyle.WizardAero;
            this.wizardControl1.SelectedPageChanged += new DevExpress.XtraWizard.WizardPageChangedEventHandler(this.wizardControl1_SelectedPageChanged);
            this.wizardControl1.NextClick += new DevExpress.XtraWizard.WizardCommandButtonClickEventHandler(this.wizardControl1_NextClick);
            // 
            // welcomeWizardPage1
            // 
            this.welcomeWizardPage1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.welcomeWizardPage1.Name = "welcomeWizardPage1";
            this.welcomeWizardPage1.Size = new System.Drawing.Size(1384, 578);
            this.welcomeWizardPage1.Text = "Добро пожаловать в мастер импорта сведений";
            // 
            // wizardPageSelectSource
            // 
            this.wizardPageSelectSource.Controls.Add(this.panel1);
            this.wizardPageSelectSource.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.wizardPageSelectSource.Name = "wizardPageSelectSource";
            this.wizardPageSelectSource.Size = new System.Drawing.Size(1384, 578);
            this.wizardPageSelectSource.Text = "Выбор файла импорта";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.treeListImportCheck);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.beFileSelect);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 11, 0, 0);
            this.panel1.Size = new System.Drawing.Size(1384, 578);
            this.panel1.TabIndex = 2;
            // 
            // treeListImportCheck
            // 
            this.treeListImportCheck.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn2,
            this.treeListColumn3});
            this.treeListImportCheck.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListImportCheck.FixedLineWidth = 3;
            this.treeListImportCheck.Location = new System.Drawing.Point(0, 123);
            this.treeListImportCheck.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.treeListImportCheck.MinWidth = 33;
            this.treeListImportCheck.Name = "treeListImportCheck";
            this.treeListImportCheck.OptionsView.ShowColumns = false;
            this.treeListImportCheck.OptionsView.ShowIndicator = false;
            this.treeListImportCheck.OptionsView.ShowRoot = false;
            this.treeListImportCheck.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar3});
            this.treeListImportCheck.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
            this.treeListImportCheck.Size = new System.Drawing.Size(1384, 455);
            this.treeListImportCheck.TabIndex = 16;
            this.treeListImportCheck.TreeLevelWidth = 30;
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "treeListColumn2";
            this.treeListColumn2.FieldName = "treeListColumn2";
            this.treeListColumn2.MinWidth = 81;
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.OptionsColumn.AllowEdit = false;
            this.treeListColumn2.OptionsColumn.ReadOnly = true;
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 0;
            this.treeListColumn2.Width = 594;
            // 
            // treeListColumn3
            // 
            this.treeListColumn3.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumn3.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.treeListColumn3.Caption = "treeListColumn3";
            this.treeListColumn3.ColumnEdit = this.repositoryItemProgressBar3;
            this.treeListColumn3.FieldName = "treeListColumn3";
            this.treeListColumn3.MinWidth = 33;
            this.treeListColumn3.Name = "treeListColumn3";
            this.treeListColumn3.OptionsColumn.AllowEdit = false;
            this.treeListColumn3.OptionsColumn.ReadOnly = true;
            this.treeListColumn3.Visible = true;
            this.treeListColumn3.VisibleIndex = 1;
            this.treeListColumn3.Width = 248;
            // 
            // repositoryItemProgressBar3
            // 
            this.repositoryItemProgressBar3.Name = "repositoryItemProgressBar3";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.progressBarControlCheckFile);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 47);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(0, 8, 0, 8);
            this.panel2.Size = new System.Drawing.Size(1384, 76);
            this.panel2.TabIndex = 17;
            // 
            // progressBarControlCheckFile
            // 
            this.progressBarControlCheckFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBarControlCheckFile.Location = new System.Drawing.Point(0, 8);
            this.progressBarControlCheckFile.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.progressBarControlCheckFile.Name = "progressBarControlCheckFile";
            this.progressBarControlCheckFile.Size = new System.Drawing.Size(1384, 60);
            this.progressBarControlCheckFile.TabIndex = 2;
            // 
            // beFileSelect
            // 
            this.beFileSelect.Dock = System.Windows.Forms.DockStyle.Top;
            this.beFileSelect.Location = new System.Drawing.Point(0, 11);
            this.beFileSelect.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.beFileSelect.Name = "beFileSelect";
            this.beFileSelect.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beFileSelect.Properties.NullText = "Выберите файл импорта";
            this.beFileSelect.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.beFileSelect.Size = new System.Drawing.Size(1384, 36);
            this.beFileSelect.TabIndex = 0;
            this.beFileSelect.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEdit1_ButtonClick);
            // 
            // completionWizardPage1
            // 
            this.completionWizardPage1.AllowCancel = false;
            this.completionWizardPage1.Controls.Add(this.simpleButtonSave);
            this.completionWizardPage1.Controls.Add(this.simpleButtonSaveList);
            this.completionWizardPage1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.completionWizardPage1.Name = "completionWizardPage1";
            this.completionWizardPage1.Size = new System.Drawing.Size(1384, 578);
            this.completionWizardPage1.Text = "Импорт сведений завершен";
            // 
            // simpleButtonSave
            // 
            this.simpleButtonSave.ImageOptions.Image = global::Ais7ClientModuleImportExport.Properties.Resources.save;
            this.simpleButtonSave.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.simpleButtonSave.Location = new System.Drawing.Point(197, 5);
            this.simpleButtonSave.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.simpleButtonSave.Name = "simpleButtonSave";
            this.simpleButtonSave.Size = new System.Drawing.Size(182, 131);
            this.simpleButtonSave.TabIndex = 1;
            this.simpleButtonSave.Text = "Сохранить список";
            this.simpleButtonSave.Click += new System.EventHandler(this.simpleButtonTable_Click);
            // 
            // simpleButtonSaveList
            // 
            this.simpleButtonSaveList.ImageOptions.Image = global::Ais7ClientModuleImportExport.Properties.Resources.importBig;
            this.simpleButtonSaveList.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.simpleButtonSaveList.Location = new System.Drawing.Point(4, 5);
            this.simpleButtonSaveList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.simpleButtonSaveList.Name = "simpleButtonSaveList";
            this.simpleButtonSaveList.Size = new System.Drawing.Size(182, 131);
            this.simpleButtonSaveList.TabIndex = 2;
            this.simpleButtonSaveList.Text = "В \"Рабочий список\"";
            this.simpleButtonSaveList.Click += new System.EventHandler(this.simpleButtonSaveList_Click);
            // 
            // wizardPageConflicts
            // 
            this.wizardPageConflicts.Controls.Add(this.treeListResolveConflicts);
            this.wizardPageConflicts.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.wizardPageConflicts.Name = "wizardPageConflicts";
            this.wizardPageConflicts.Size = new System.Drawing.Size(1384, 578);
            this.wizardPageConflicts.Text = "Проверка конфликта сооружений";
            // 
            // treeListResolveConflicts
            // 
            this.treeListResolveConflicts.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn4,
            this.treeListColumn5,
            this.treeListColumn6});
            this.treeListResolveConflicts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListResolveConflicts.FixedLineWidth = 3;
            this.treeListResolveConflicts.Location = new System.Drawing.Point(0, 0);
            this.treeListResolveConflicts.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.treeListResolveConflicts.MinWidth = 33;
            this.treeListResolveConflicts.Name = "treeListResolveConflicts";
            this.treeListResolveConflicts.OptionsView.ShowIndicator = false;
            this.treeListResolveConflicts.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit3,
            this.repositoryItemCheckEdit4,
            this.repositoryItemCheckEdit5});
            this.treeListResolveConflicts.Size = new System.Drawing.Size(1384, 578);
            this.treeListResolveConflicts.TabIndex = 17;
            this.treeListResolveConflicts.TreeLevelWidth = 30;
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "Описание сооружения";
            this.treeListColumn1.FieldName = "Описание сооружения";
            this.treeListColumn1.MinWidth = 33;
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.OptionsColumn.AllowEdit = false;
            this.treeListColumn1.OptionsColumn.AllowMove = false;
            this.treeListColumn1.OptionsColumn.AllowSort = false;
            this.treeListColumn1.OptionsColumn.ReadOnly = true;
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            this.treeListColumn1.Width = 124;
            // 
            // treeListColumn4
            // 
            this.treeListColumn4.Caption = "Пропустить";
            this.treeListColumn4.ColumnEdit = this.rCheckEdit;
            this.treeListColumn4.FieldName = "Пропустить";
            this.treeListColumn4.MinWidth = 74;
            this.treeListColumn4.Name = "treeListColumn4";
            this.treeListColumn4.OptionsColumn.AllowMove = false;
            this.treeListColumn4.OptionsColumn.AllowSize = false;
            this.treeListColumn4.OptionsColumn.AllowSort = false;
            this.treeListColumn4.OptionsColumn.FixedWidth = true;
            this.treeListColumn4.Visible = true;
            this.treeListColumn4.VisibleIndex = 1;
            this.treeListColumn4.Width = 100;
            // 
            // rCheckEdit
            // 
            this.rCheckEdit.AutoHeight = false;
            this.rCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.rCheckEdit.Name = "rCheckEdit";
            this.rCheckEdit.RadioGroupIndex = 0;
            // 
            // treeListColumn5
            // 
            this.treeListColumn5.Caption = "Заменить";
            this.treeListColumn5.ColumnEdit = this.rCheckEdit;
            this.treeListColumn5.FieldName = "Заменить";
            this.treeListColumn5.MinWidth = 74;
            this.treeListColumn5.Name = "treeListColumn5";
            this.treeListColumn5.OptionsColumn.AllowMove = false;
            this.treeListColumn5.OptionsColumn.AllowSize = false;
            this.treeListColumn5.OptionsColumn.AllowSort = false;
            this.treeListColumn5.OptionsColumn.FixedWidth = true;
            this.treeListColumn5.Visible = true;
            this.treeListColumn5.VisibleIndex = 2;
            this.treeListColumn5.Width = 100;
            // 
            // treeListColumn6
            // 
            this.treeListColumn6.Caption = "Создать";
            this.treeListColumn6.ColumnEdit = this.repositoryItemCheckEdit3;
            this.treeListColumn6.FieldName = "Создать";
            this.treeListColumn6.MinWidth = 74;
            this.treeListColumn6.Name = "treeListColumn6";
            this.treeListColumn6.OptionsColumn.AllowMove = false;
            this.treeListColumn6.OptionsColumn.AllowSize = false;
            this.treeListColumn6.OptionsColumn.AllowSort = false;
            this.treeListColumn6.OptionsColumn.FixedWidth = true;
            this.treeListColumn6.Width = 74;
            // 
            // repositoryItemCheckEdit3
            // 
            this.repositoryItemCheckEdit3.AutoHeight = false;
            this.repositoryItemCheckEdit3.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.repositoryItemCheckEdit3.Name = "repositoryItemCheckEdit3";
            this.repositoryItemCheckEdit3.RadioGroupIndex = 0;
            // 
            // repositoryItemCheckEdit4
            // 
            this.repositoryItemCheckEdit4.AutoHeight = false;
            this.repositoryItemCheckEdit4.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.repositoryItemCheckEdit4.Name = "repositoryItemCheckEdit4";
            this.repositoryItemCheckEdit4.RadioGroupIndex = 0;
            // 
            // repositoryItemCheckEdit5
            // 
            this.repositoryItemCheckEdit5.AutoHeight = false;
            this.repositoryItemCheckEdit5.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.repositoryItemCheckEdit5.Name = "repositoryItemCheckEdit5";
            this.repositoryItemCheckEdit5.RadioGroupIndex = 0;
            // 
            // wizardPageImport
            // 
            this.wizardPageImport.Controls.Add(this.treeListImportProcess);
            this.wizardPageImport.Controls.Add(this.panel3);
            this.wizardPageImport.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.wizardPageImport.Name = "wizardPageImport";
            this.wizardPageImport.Size = new System.Drawing.Size(1384, 578);
            this.wizardPageImport.Text = "Импорт сведений";
            // 
            // treeListImportProcess
            // 
            this.treeListImportProcess.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn8,
            this.treeListColumn13});
            this.treeListImportProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListImportProcess.FixedLineWidth = 3;
            this.treeListImportProcess.Location = new System.Drawing.Point(0, 68);
            this.treeListImportProcess.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.treeListImportProcess.MinWidth = 33;
            this.treeListImportProcess.Name = "treeListImportProcess";
            this.treeListImportProcess.OptionsView.ShowColumns = false;
            this.treeListImportProcess.OptionsView.ShowIndicator = false;
            this.treeListImportProcess.OptionsView.ShowRoot = false;
            this.treeListImportProcess.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar2});
            this.treeListImportProcess.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
            this.treeListImportProcess.Size = new System.Drawing.Size(1384, 510);
            this.treeListImportProcess.TabIndex = 17;
            this.treeListImportProcess.TreeLevelWidth = 30;
            // 
            // treeListColumn8
            // 
            this.treeListColumn8.Caption = "treeListColumn2";
            this.treeListColumn8.FieldName = "treeListColumn2";
            this.treeListColumn8.MinWidth = 81;
            this.treeListColumn8.Name = "treeListColumn8";
            this.treeListColumn8.OptionsColumn.AllowEdit = false;
            this.treeListColumn8.OptionsColumn.ReadOnly = true;
            this.treeListColumn8.Visible = true;
            this.treeListColumn8.VisibleIndex = 0;
            this.treeListColumn8.Width = 594;
            // 
            // treeListColumn13
            // 
            this.treeListColumn13.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumn13.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.treeListColumn13.Caption = "treeListColumn3";
            this.treeListColumn13.ColumnEdit = this.repositoryItemProgressBar2;
            this.treeListColumn13.FieldName = "treeListColumn3";
            this.treeListColumn13.MinWidth = 33;
            this.treeListColumn13.Name = "treeListColumn13";
            this.treeListColumn13.OptionsColumn.AllowEdit = false;
            this.treeListColumn13.OptionsColumn.ReadOnly = true;
            this.treeListColumn13.Visible = true;
            this.treeListColumn13.VisibleIndex = 1;
            this.treeListColumn13.Width = 248;
            // 
            // repositoryItemProgressBar2
            // 
            this.repositoryItemProgressBar2.Name = "repositoryItemProgressBar2";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.progressBarControlImport);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.panel3.Size = new System.Drawing.Size(1384, 68);
            this.panel3.TabIndex = 18;
            // 
            // progressBarControlImport
            // 
            this.progressBarControlImport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBarControlImport.Location = new System.Drawing.Point(0, 0);
            this.progressBarControlImport.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.progressBarControlImport.Name = "progressBarControlImport";
            this.progressBarControlImport.Size = new System.Drawing.Size(1384, 60);
            this.progressBarControlImport.TabIndex = 15;
            // 
            // wizardPageSummary
            // 
            this.wizardPageSummary.Controls.Add(this.memoEditPriview);
            this.wizardPageSummary.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.wizardPageSummary.Name = "wizardPageSummary";
            this.wizardPageSummary.Size = new System.Drawing.Size(1384, 578);
            this.wizardPageSummary.Text = "Предварительный просмотр";
            // 
            // memoEditPriview
            // 
            this.memoEditPriview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memoEditPriview.Location = new System.Drawing.Point(0, 0);
            this.memoEditPriview.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.memoEditPriview.Name = "memoEditPriview";
            this.memoEditPriview.Properties.ReadOnly = true;
            this.memoEditPriview.Size = new System.Drawing.Size(1384, 578);
            this.memoEditPriview.TabIndex = 0;
            // 
            // wizardPageCheckSchema
            // 
            this.wizardPageCheckSchema.Controls.Add(this.treeListCheckSchema);
            this.wizardPageCheckSchema.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.wizardPageCheckSchema.Name = "wizardPageCheckSchema";
            this.wizardPageCheckSchema.Size = new System.Drawing.Size(1384, 578);
            this.wizardPageCheckSchema.Text = "Проверка структуры данных";
            // 
            // treeListCheckSchema
            // 
            this.treeListCheckSchema.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn7});
            this.treeListCheckSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListCheckSchema.FixedLineWidth = 3;
            this.treeListCheckSchema.Location = new System.Drawing.Point(0, 0);
            this.treeListCheckSchema.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.treeListCheckSchema.MinWidth = 33;
            this.treeListCheckSchema.Name = "treeListCheckSchema";
            this.treeListCheckSchema.OptionsView.ShowColumns = false;
            this.treeListCheckSchema.OptionsView.ShowIndicator = false;
            this.treeListCheckSchema.OptionsView.ShowRoot = false;
            this.treeListCheckSchema.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.treeListCheckSchema.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar1});
            this.treeListCheckSchema.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
            this.treeListCheckSchema.Size = new System.Drawing.Size(1384, 578);
            this.treeListCheckSchema.TabIndex = 17;
            this.treeListCheckSchema.TreeLevelWidth = 30;
            // 
            // treeListColumn7
            // 
            this.treeListColumn7.Caption = "treeListColumn2";
            this.treeListColumn7.FieldName = "treeListColumn2";
            this.treeListColumn7.MinWidth = 81;
            this.treeListColumn7.Name = "treeListColumn7";
            this.treeListColumn7.OptionsColumn.AllowEdit = false;
            this.treeListColumn7.OptionsColumn.ReadOnly = true;
            this.treeListColumn7.Visible = true;
            this.treeListColumn7.VisibleIndex = 0;
            this.treeListColumn7.Width = 594;
            // 
            // repositoryItemProgressBar1
            // 
            this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            // 
            // wizardPageIssoList
            // 
            this.wizardPageIssoList.Controls.Add(this.treeListIssoList);
            this.wizardPageIssoList.Controls.Add(this.panel4);
            this.wizardPageIssoList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.wizardPageIssoList.Name = "wizardPageIssoList";
            this.wizardPageIssoList.Size = new System.Drawing.Size(1384, 578);
            this.wizardPageIssoList.Text = "Список сооружений в файле";
            // 
            // treeListIssoList
            // 
            this.treeListIssoList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn14,
            this.treeListColumn15});
            this.treeListIssoList.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeListIssoList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListIssoList.FixedLineWidth = 3;
            this.treeListIssoList.Location = new System.Drawing.Point(0, 46);
            this.treeListIssoList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.treeListIssoList.MinWidth = 33;
            this.treeListIssoList.Name = "treeListIssoList";
            this.treeListIssoList.OptionsView.ShowIndicator = false;
            this.treeListIssoList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEditToImport});
            this.treeListIssoList.Size = new System.Drawing.Size(1384, 532);
            this.treeListIssoList.TabIndex = 19;
            this.treeListIssoList.TreeLevelWidth = 30;
            // 
            // treeListColumn14
            // 
            this.treeListColumn14.Caption = "Описание сооружения";
            this.treeListColumn14.FieldName = "Описание сооружения";
            this.treeListColumn14.MinWidth = 33;
            this.treeListColumn14.Name = "treeListColumn14";
            this.treeListColumn14.OptionsColumn.AllowEdit = false;
            this.treeListColumn14.OptionsColumn.AllowMove = false;
            this.treeListColumn14.OptionsColumn.AllowSort = false;
            this.treeListColumn14.OptionsColumn.ReadOnly = true;
            this.treeListColumn14.Visible = true;
            this.treeListColumn14.VisibleIndex = 0;
            this.treeListColumn14.Width = 1241;
            // 
            // treeListColumn15
            // 
            this.treeListColumn15.Caption = "Импортировать";
            this.treeListColumn15.ColumnEdit = this.repositoryItemCheckEditToImport;
            this.treeListColumn15.FieldName = "Пропустить";
            this.treeListColumn15.MinWidth = 74;
            this.treeListColumn15.Name = "treeListColumn15";
            this.treeListColumn15.OptionsColumn.AllowMove = false;
            this.treeListColumn15.OptionsColumn.AllowSize = false;
            this.treeListColumn15.OptionsColumn.AllowSort = false;
            this.treeListColumn15.OptionsColumn.FixedWidth = true;
            this.treeListColumn15.Visible = true;
            this.treeListColumn15.VisibleIndex = 1;
            this.treeListColumn15.Width = 143;
            // 
            // repositoryItemCheckEditToImport
            // 
            this.repositoryItemCheckEditToImport.AutoHeight = false;
            this.repositoryItemCheckEditToImport.Name = "repositoryItemCheckEditToImport";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.simpleButtonSaveFileList);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new System.Windows.Forms.Padding(4, 5, 0, 5);
            this.panel4.Size = new System.Drawing.Size(1384, 46);
            this.panel4.TabIndex = 20;
            // 
            // simpleButtonSaveFileList
            // 
            this.simpleButtonSaveFileList.Dock = System.Windows.Forms.DockStyle.Right;
            this.simpleButtonSaveFileList.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.TopCenter;
            this.simpleButtonSaveFileList.Location = new System.Drawing.Point(1121, 5);
            this.simpleButtonSaveFileList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.simpleButtonSaveFileList.Name = "simpleButtonSaveFileList";
            this.simpleButtonSaveFileList.Size = new System.Drawing.Size(263, 36);
            this.simpleButtonSaveFileList.TabIndex = 3;
            this.simpleButtonSaveFileList.Text = "Сохранить Рабочий список";
            this.simpleButtonSaveFileList.Click += new System.EventHandler(this.simpleButtonTable_Click);
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.RadioGroupIndex = 0;
            // 
            // repositoryItemCheckEdit2
            // 
            this.repositoryItemCheckEdit2.AutoHeight = false;
            this.repositoryItemCheckEdit2.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            this.repositoryItemCheckEdit2.RadioGroupIndex = 0;
            // 
            // ais7FormImportWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 23F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1444, 817);
            this.Controls.Add(this.wizardControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "ais7FormImportWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Импорт сведений";
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditOwner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            this.wizardPageSelectSource.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListImportCheck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar3)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlCheckFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFileSelect.Properties)).EndInit();
            this.completionWizardPage1.ResumeLayout(false);
            this.wizardPageConflicts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListResolveConflicts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit5)).EndInit();
            this.wizardPageImport.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListImportProcess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar2)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlImport.Properties)).EndInit();
            this.wizardPageSummary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoEditPriview.Properties)).EndInit();
            this.wizardPageCheckSchema.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListCheckSchema)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            this.wizardPageIssoList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListIssoList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditToImport)).EndInit();
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage1;
        private DevExpress.XtraWizard.WizardPage wizardPageSelectSource;
        private DevExpress.XtraWizard.CompletionWizardPage completionWizardPage1;
        private DevExpress.XtraEditors.ButtonEdit beFileSelect;
        private DevExpress.XtraWizard.WizardPage wizardPageConflicts;
        private DevExpress.XtraWizard.WizardPage wizardPageImport;
        private DevExpress.XtraWizard.WizardPage wizardPageSummary;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit rCheckEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditOwner;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraWizard.WizardPage wizardPageCheckSchema;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControlCheckFile;
        private DevExpress.XtraTreeList.TreeList treeListImportCheck;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar3;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControlImport;
        private DevExpress.XtraTreeList.TreeList treeListResolveConflicts;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn5;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn6;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit4;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit5;
        private DevExpress.XtraTreeList.TreeList treeListCheckSchema;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn7;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
        private DevExpress.XtraTreeList.TreeList treeListImportProcess;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn8;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn13;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar2;
        private System.Windows.Forms.Panel panel2;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSave;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSaveList;
        private System.Windows.Forms.Panel panel3;
        private DevExpress.XtraWizard.WizardPage wizardPageIssoList;
        private DevExpress.XtraTreeList.TreeList treeListIssoList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn14;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn15;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditToImport;
        private DevExpress.XtraEditors.MemoEdit memoEditPriview;
        private System.Windows.Forms.Panel panel4;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSaveFileList;
    }
}
