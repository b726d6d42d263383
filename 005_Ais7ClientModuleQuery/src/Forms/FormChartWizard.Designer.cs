namespace Ais7ClientModuleQuery.Forms
{
    partial class FormChartWizard
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Код, автоматически созданный конструктором форм Windows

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

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraBars.Ribbon.GalleryItemGroup galleryItemGroup1 = new DevExpress.XtraBars.Ribbon.GalleryItemGroup();
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.wizardPageChartType = new DevExpress.XtraWizard.WizardPage();
            this.galleryControl1 = new DevExpress.XtraBars.Ribbon.GalleryControl();
            this.galleryControlClient1 = new DevExpress.XtraBars.Ribbon.GalleryControlClient();
            this.completionWizardPage1 = new DevExpress.XtraWizard.CompletionWizardPage();
            this.panelFinishPreview = new System.Windows.Forms.Panel();
            this.chartControl1 = new DevExpress.XtraCharts.ChartControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.simpleButtonSaveImg = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCopyToClpbrd = new DevExpress.XtraEditors.SimpleButton();
            this.wizardPageData = new DevExpress.XtraWizard.WizardPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.treeListSeries = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxEditAxisX = new DevExpress.XtraEditors.ComboBoxEdit();
            this.wizardPageSettings = new DevExpress.XtraWizard.WizardPage();
            this.panelAppearancePreview = new System.Windows.Forms.Panel();
            this.splitterControl3 = new DevExpress.XtraEditors.SplitterControl();
            this.xtraTabControlMain = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageDiagram = new DevExpress.XtraTab.XtraTabPage();
            this.spinEditShadow = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.colorEditBackgroundPane = new DevExpress.XtraEditors.ColorEdit();
            this.colorEditBackground = new DevExpress.XtraEditors.ColorEdit();
            this.checkEditShowShadow = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl8 = new DevExpress.XtraEditors.GroupControl();
            this.memoEditTitleText = new DevExpress.XtraEditors.MemoEdit();
            this.checkEditFontAntialiasing = new DevExpress.XtraEditors.CheckEdit();
            this.fontEdit = new DevExpress.XtraEditors.FontEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl27 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditPalette = new DevExpress.XtraEditors.ComboBoxEdit();
            this.xtraTabPageAxis = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabControlSelectAxisMain = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageAxisXMain = new DevExpress.XtraTab.XtraTabPage();
            this.panelAxisMain = new System.Windows.Forms.Panel();
            this.comboBoxEditAxisTitleAlingment = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkEditDisplayAxis = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditFlipAxis = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditMarksAngleAxis = new DevExpress.XtraEditors.SpinEdit();
            this.textEditAxisTitleText = new DevExpress.XtraEditors.TextEdit();
            this.checkEditLogScale = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditAlternateColorAxis = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditShowLines = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditDisplayMarks = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditStepMarksAxis = new DevExpress.XtraEditors.CheckEdit();
            this.xtraTabPageAxisYMain = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPageLegend = new DevExpress.XtraTab.XtraTabPage();
            this.comboBoxEditLegendHAlignment = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditLegendVAlignment = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditLegendPosition = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkEditShowLegend = new DevExpress.XtraEditors.CheckEdit();
            this.xtraTabPageMarks = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditLabelTextTemplate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEditLabelOrientation = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxEditLabelPosition = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkEditLabelsShow = new DevExpress.XtraEditors.CheckEdit();
            this.wizardPageExtraElements = new DevExpress.XtraWizard.WizardPage();
            this.panelExtraPreview = new System.Windows.Forms.Panel();
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this.panelXtraElements = new System.Windows.Forms.Panel();
            this.xtraTabControlXtra = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageAxisX = new DevExpress.XtraTab.XtraTabPage();
            this.panelAxis = new System.Windows.Forms.Panel();
            this.treeListExtraElements = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumnParam = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnEdit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditTitle = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemCheckEditShowLabel = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEditLegend = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemTextEditValue = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemTextEditEndValue = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.repositoryItemCheckEditBehind = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.panel4 = new System.Windows.Forms.Panel();
            this.simpleButtonRemove = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonAdd = new DevExpress.XtraEditors.SimpleButton();
            this.xtraTabPageAxisY = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPageExplodedPoints = new DevExpress.XtraTab.XtraTabPage();
            this.spinEditExplodedDist = new DevExpress.XtraEditors.SpinEdit();
            this.comboBoxEditExplodedPts = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.wizardPageRotation = new DevExpress.XtraWizard.WizardPage();
            this.panelRotationPreview = new System.Windows.Forms.Panel();
            this.splitterControl2 = new DevExpress.XtraEditors.SplitterControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupControl12 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl26 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl25 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
            this.trackBarControlZ = new DevExpress.XtraEditors.TrackBarControl();
            this.trackBarControlY = new DevExpress.XtraEditors.TrackBarControl();
            this.trackBarControlX = new DevExpress.XtraEditors.TrackBarControl();
            this.radioGroupRotation = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardControl1.SuspendLayout();
            this.wizardPageChartType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.galleryControl1)).BeginInit();
            this.galleryControl1.SuspendLayout();
            this.completionWizardPage1.SuspendLayout();
            this.panelFinishPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
            this.panel2.SuspendLayout();
            this.wizardPageData.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListSeries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditAxisX.Properties)).BeginInit();
            this.wizardPageSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlMain)).BeginInit();
            this.xtraTabControlMain.SuspendLayout();
            this.xtraTabPageDiagram.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditShadow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorEditBackgroundPane.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorEditBackground.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowShadow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl8)).BeginInit();
            this.groupControl8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditTitleText.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFontAntialiasing.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fontEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditPalette.Properties)).BeginInit();
            this.xtraTabPageAxis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlSelectAxisMain)).BeginInit();
            this.xtraTabControlSelectAxisMain.SuspendLayout();
            this.xtraTabPageAxisXMain.SuspendLayout();
            this.panelAxisMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditAxisTitleAlingment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDisplayAxis.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFlipAxis.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMarksAngleAxis.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAxisTitleText.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLogScale.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAlternateColorAxis.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLines.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDisplayMarks.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStepMarksAxis.Properties)).BeginInit();
            this.xtraTabPageLegend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLegendHAlignment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLegendVAlignment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLegendPosition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLegend.Properties)).BeginInit();
            this.xtraTabPageMarks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLabelTextTemplate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLabelOrientation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLabelPosition.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLabelsShow.Properties)).BeginInit();
            this.wizardPageExtraElements.SuspendLayout();
            this.panelXtraElements.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlXtra)).BeginInit();
            this.xtraTabControlXtra.SuspendLayout();
            this.xtraTabPageAxisX.SuspendLayout();
            this.panelAxis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListExtraElements)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTitle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditShowLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditLegend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditEndValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBehind)).BeginInit();
            this.panel4.SuspendLayout();
            this.xtraTabPageExplodedPoints.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditExplodedDist.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditExplodedPts.Properties)).BeginInit();
            this.wizardPageRotation.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl12)).BeginInit();
            this.groupControl12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlZ.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupRotation.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPageChartType);
            this.wizardControl1.Controls.Add(this.completionWizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPageData);
            this.wizardControl1.Controls.Add(this.wizardPageSettings);
            this.wizardControl1.Controls.Add(this.wizardPageExtraElements);
            this.wizardControl1.Controls.Add(this.wizardPageRotation);
            this.wizardControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardControl1.Location = new System.Drawing.Point(0, 0);
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.welcomeWizardPage1,
            this.wizardPageChartType,
            this.wizardPageData,
            this.wizardPageSettings,
            this.wizardPageExtraElements,
            this.wizardPageRotation,
            this.completionWizardPage1});
            this.wizardControl1.Size = new System.Drawing.Size(830, 513);
            this.wizardControl1.Text = "Мастер формирования диаграмм";
            this.wizardControl1.WizardStyle = DevExpress.XtraWizard.WizardStyle.WizardAero;
            this.wizardControl1.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(this.wizardControl1_SelectedPageChanging);
            this.wizardControl1.CustomizeCommandButtons += new DevExpress.XtraWizard.WizardCustomizeCommandButtonsEventHandler(this.wizardControl1_CustomizeCommandButtons);
            // 
            // welcomeWizardPage1
            // 
            this.welcomeWizardPage1.Name = "welcomeWizardPage1";
            this.welcomeWizardPage1.Size = new System.Drawing.Size(770, 351);
            // 
            // wizardPageChartType
            // 
            this.wizardPageChartType.Controls.Add(this.galleryControl1);
            this.wizardPageChartType.Name = "wizardPageChartType";
            this.wizardPageChartType.Size = new System.Drawing.Size(770, 351);
            this.wizardPageChartType.Text = "Тип диаграммы";
            // 
            // galleryControl1
            // 
            this.galleryControl1.Controls.Add(this.galleryControlClient1);
            this.galleryControl1.DesignGalleryGroupIndex = 0;
            this.galleryControl1.DesignGalleryItemIndex = 0;
            this.galleryControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryControl1.Gallery.FixedImageSize = false;
            galleryItemGroup1.Caption = "";
            this.galleryControl1.Gallery.Groups.AddRange(new DevExpress.XtraBars.Ribbon.GalleryItemGroup[] {
            galleryItemGroup1});
            this.galleryControl1.Gallery.ItemCheckMode = DevExpress.XtraBars.Ribbon.Gallery.ItemCheckMode.SingleRadio;
            this.galleryControl1.Location = new System.Drawing.Point(0, 0);
            this.galleryControl1.Name = "galleryControl1";
            this.galleryControl1.Size = new System.Drawing.Size(770, 351);
            this.galleryControl1.TabIndex = 0;
            this.galleryControl1.Text = "galleryControl1";
            // 
            // galleryControlClient1
            // 
            this.galleryControlClient1.GalleryControl = this.galleryControl1;
            this.galleryControlClient1.Location = new System.Drawing.Point(2, 2);
            this.galleryControlClient1.Size = new System.Drawing.Size(749, 347);
            // 
            // completionWizardPage1
            // 
            this.completionWizardPage1.Controls.Add(this.panelFinishPreview);
            this.completionWizardPage1.Controls.Add(this.panel2);
            this.completionWizardPage1.Name = "completionWizardPage1";
            this.completionWizardPage1.Size = new System.Drawing.Size(770, 351);
            // 
            // panelFinishPreview
            // 
            this.panelFinishPreview.Controls.Add(this.chartControl1);
            this.panelFinishPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFinishPreview.Location = new System.Drawing.Point(0, 0);
            this.panelFinishPreview.Name = "panelFinishPreview";
            this.panelFinishPreview.Size = new System.Drawing.Size(570, 351);
            this.panelFinishPreview.TabIndex = 2;
            // 
            // chartControl1
            // 
            this.chartControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartControl1.Location = new System.Drawing.Point(0, 0);
            this.chartControl1.Name = "chartControl1";
            this.chartControl1.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            sideBySideBarSeriesLabel1.LineVisibility = DevExpress.Utils.DefaultBoolean.True;
            this.chartControl1.SeriesTemplate.Label = sideBySideBarSeriesLabel1;
            this.chartControl1.Size = new System.Drawing.Size(570, 351);
            this.chartControl1.TabIndex = 0;
            this.chartControl1.ObjectHotTracked += new DevExpress.XtraCharts.HotTrackEventHandler(this.chartControl1_ObjectHotTracked);
            this.chartControl1.ObjectSelected += new DevExpress.XtraCharts.HotTrackEventHandler(this.chartControl1_ObjectSelected);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.simpleButtonSaveImg);
            this.panel2.Controls.Add(this.simpleButtonCopyToClpbrd);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(570, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(200, 351);
            this.panel2.TabIndex = 1;
            // 
            // simpleButtonSaveImg
            // 
            this.simpleButtonSaveImg.Location = new System.Drawing.Point(6, 39);
            this.simpleButtonSaveImg.Name = "simpleButtonSaveImg";
            this.simpleButtonSaveImg.Size = new System.Drawing.Size(191, 30);
            this.simpleButtonSaveImg.TabIndex = 0;
            this.simpleButtonSaveImg.Text = "Сохранить как ...";
            this.simpleButtonSaveImg.Click += new System.EventHandler(this.simpleButtonSaveImg_Click);
            // 
            // simpleButtonCopyToClpbrd
            // 
            this.simpleButtonCopyToClpbrd.Location = new System.Drawing.Point(6, 3);
            this.simpleButtonCopyToClpbrd.Name = "simpleButtonCopyToClpbrd";
            this.simpleButtonCopyToClpbrd.Size = new System.Drawing.Size(191, 30);
            this.simpleButtonCopyToClpbrd.TabIndex = 0;
            this.simpleButtonCopyToClpbrd.Text = "Скопировать в буфер обмена";
            this.simpleButtonCopyToClpbrd.Click += new System.EventHandler(this.simpleButtonCopyToClpbrd_Click);
            // 
            // wizardPageData
            // 
            this.wizardPageData.Controls.Add(this.panel1);
            this.wizardPageData.Name = "wizardPageData";
            this.wizardPageData.Size = new System.Drawing.Size(770, 351);
            this.wizardPageData.Text = "Данные";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupControl2);
            this.panel1.Controls.Add(this.groupControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(1);
            this.panel1.Size = new System.Drawing.Size(770, 351);
            this.panel1.TabIndex = 4;
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.treeListSeries);
            this.groupControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl2.Location = new System.Drawing.Point(1, 51);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(768, 299);
            this.groupControl2.TabIndex = 2;
            this.groupControl2.Text = "Данные по оси Y";
            // 
            // treeListSeries
            // 
            this.treeListSeries.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2});
            this.treeListSeries.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListSeries.Location = new System.Drawing.Point(2, 21);
            this.treeListSeries.Name = "treeListSeries";
            this.treeListSeries.OptionsView.ShowCheckBoxes = true;
            this.treeListSeries.Size = new System.Drawing.Size(764, 276);
            this.treeListSeries.TabIndex = 0;
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "Значение";
            this.treeListColumn1.FieldName = "Caption";
            this.treeListColumn1.MinWidth = 32;
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.OptionsColumn.AllowEdit = false;
            this.treeListColumn1.OptionsColumn.ReadOnly = true;
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "Имя ряда";
            this.treeListColumn2.FieldName = "Name";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 1;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.comboBoxEditAxisX);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupControl1.Location = new System.Drawing.Point(1, 1);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Padding = new System.Windows.Forms.Padding(5);
            this.groupControl1.Size = new System.Drawing.Size(768, 50);
            this.groupControl1.TabIndex = 1;
            this.groupControl1.Text = "Данные по оси Х";
            // 
            // comboBoxEditAxisX
            // 
            this.comboBoxEditAxisX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxEditAxisX.Location = new System.Drawing.Point(7, 26);
            this.comboBoxEditAxisX.Name = "comboBoxEditAxisX";
            this.comboBoxEditAxisX.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditAxisX.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditAxisX.Size = new System.Drawing.Size(754, 20);
            this.comboBoxEditAxisX.TabIndex = 0;
            // 
            // wizardPageSettings
            // 
            this.wizardPageSettings.Controls.Add(this.panelAppearancePreview);
            this.wizardPageSettings.Controls.Add(this.splitterControl3);
            this.wizardPageSettings.Controls.Add(this.xtraTabControlMain);
            this.wizardPageSettings.Name = "wizardPageSettings";
            this.wizardPageSettings.Size = new System.Drawing.Size(770, 351);
            this.wizardPageSettings.Text = "Настройки внешнего вида";
            // 
            // panelAppearancePreview
            // 
            this.panelAppearancePreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAppearancePreview.Location = new System.Drawing.Point(0, 0);
            this.panelAppearancePreview.Name = "panelAppearancePreview";
            this.panelAppearancePreview.Size = new System.Drawing.Size(387, 351);
            this.panelAppearancePreview.TabIndex = 0;
            // 
            // splitterControl3
            // 
            this.splitterControl3.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterControl3.Location = new System.Drawing.Point(387, 0);
            this.splitterControl3.Name = "splitterControl3";
            this.splitterControl3.Size = new System.Drawing.Size(4, 351);
            this.splitterControl3.TabIndex = 4;
            this.splitterControl3.TabStop = false;
            // 
            // xtraTabControlMain
            // 
            this.xtraTabControlMain.Dock = System.Windows.Forms.DockStyle.Right;
            this.xtraTabControlMain.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
            this.xtraTabControlMain.Location = new System.Drawing.Point(391, 0);
            this.xtraTabControlMain.Name = "xtraTabControlMain";
            this.xtraTabControlMain.SelectedTabPage = this.xtraTabPageDiagram;
            this.xtraTabControlMain.Size = new System.Drawing.Size(379, 351);
            this.xtraTabControlMain.TabIndex = 3;
            this.xtraTabControlMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageDiagram,
            this.xtraTabPageAxis,
            this.xtraTabPageLegend,
            this.xtraTabPageMarks});
            // 
            // xtraTabPageDiagram
            // 
            this.xtraTabPageDiagram.Controls.Add(this.spinEditShadow);
            this.xtraTabPageDiagram.Controls.Add(this.labelControl15);
            this.xtraTabPageDiagram.Controls.Add(this.colorEditBackgroundPane);
            this.xtraTabPageDiagram.Controls.Add(this.colorEditBackground);
            this.xtraTabPageDiagram.Controls.Add(this.checkEditShowShadow);
            this.xtraTabPageDiagram.Controls.Add(this.groupControl8);
            this.xtraTabPageDiagram.Controls.Add(this.checkEditFontAntialiasing);
            this.xtraTabPageDiagram.Controls.Add(this.fontEdit);
            this.xtraTabPageDiagram.Controls.Add(this.labelControl1);
            this.xtraTabPageDiagram.Controls.Add(this.labelControl14);
            this.xtraTabPageDiagram.Controls.Add(this.labelControl27);
            this.xtraTabPageDiagram.Controls.Add(this.labelControl13);
            this.xtraTabPageDiagram.Controls.Add(this.comboBoxEditPalette);
            this.xtraTabPageDiagram.Name = "xtraTabPageDiagram";
            this.xtraTabPageDiagram.Size = new System.Drawing.Size(354, 346);
            this.xtraTabPageDiagram.Text = "Диаграмма";
            // 
            // spinEditShadow
            // 
            this.spinEditShadow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.spinEditShadow.EditValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.spinEditShadow.Location = new System.Drawing.Point(246, 131);
            this.spinEditShadow.Name = "spinEditShadow";
            this.spinEditShadow.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditShadow.Properties.IsFloatValue = false;
            this.spinEditShadow.Properties.Mask.EditMask = "N00";
            this.spinEditShadow.Properties.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spinEditShadow.Properties.MinValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.spinEditShadow.Size = new System.Drawing.Size(97, 20);
            this.spinEditShadow.TabIndex = 2;
            this.spinEditShadow.EditValueChanged += new System.EventHandler(this.spinEditShadow_EditValueChanged);
            // 
            // labelControl15
            // 
            this.labelControl15.Location = new System.Drawing.Point(172, 134);
            this.labelControl15.Name = "labelControl15";
            this.labelControl15.Size = new System.Drawing.Size(68, 13);
            this.labelControl15.TabIndex = 3;
            this.labelControl15.Text = "Отступ тени:";
            // 
            // colorEditBackgroundPane
            // 
            this.colorEditBackgroundPane.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.colorEditBackgroundPane.EditValue = System.Drawing.Color.Empty;
            this.colorEditBackgroundPane.Location = new System.Drawing.Point(121, 54);
            this.colorEditBackgroundPane.Name = "colorEditBackgroundPane";
            this.colorEditBackgroundPane.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colorEditBackgroundPane.Size = new System.Drawing.Size(227, 20);
            this.colorEditBackgroundPane.TabIndex = 7;
            this.colorEditBackgroundPane.EditValueChanged += new System.EventHandler(this.colorEditBackground_EditValueChanged);
            // 
            // colorEditBackground
            // 
            this.colorEditBackground.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.colorEditBackground.EditValue = System.Drawing.Color.Empty;
            this.colorEditBackground.Location = new System.Drawing.Point(121, 29);
            this.colorEditBackground.Name = "colorEditBackground";
            this.colorEditBackground.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colorEditBackground.Size = new System.Drawing.Size(227, 20);
            this.colorEditBackground.TabIndex = 7;
            this.colorEditBackground.EditValueChanged += new System.EventHandler(this.colorEditBackground_EditValueChanged_1);
            // 
            // checkEditShowShadow
            // 
            this.checkEditShowShadow.Location = new System.Drawing.Point(8, 131);
            this.checkEditShowShadow.Name = "checkEditShowShadow";
            this.checkEditShowShadow.Properties.Caption = "Отображать тень";
            this.checkEditShowShadow.Size = new System.Drawing.Size(156, 19);
            this.checkEditShowShadow.TabIndex = 0;
            this.checkEditShowShadow.CheckedChanged += new System.EventHandler(this.checkEditShowShadow_CheckedChanged);
            // 
            // groupControl8
            // 
            this.groupControl8.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl8.Controls.Add(this.memoEditTitleText);
            this.groupControl8.Location = new System.Drawing.Point(5, 157);
            this.groupControl8.Name = "groupControl8";
            this.groupControl8.Size = new System.Drawing.Size(343, 180);
            this.groupControl8.TabIndex = 3;
            this.groupControl8.Text = "Заголовок";
            // 
            // memoEditTitleText
            // 
            this.memoEditTitleText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memoEditTitleText.Location = new System.Drawing.Point(2, 21);
            this.memoEditTitleText.Name = "memoEditTitleText";
            this.memoEditTitleText.Size = new System.Drawing.Size(339, 157);
            this.memoEditTitleText.TabIndex = 0;
            this.memoEditTitleText.EditValueChanged += new System.EventHandler(this.memoEditTitleText_EditValueChanged);
            // 
            // checkEditFontAntialiasing
            // 
            this.checkEditFontAntialiasing.Location = new System.Drawing.Point(5, 106);
            this.checkEditFontAntialiasing.Name = "checkEditFontAntialiasing";
            this.checkEditFontAntialiasing.Properties.Caption = "Использовать сглаживание шрифтов";
            this.checkEditFontAntialiasing.Size = new System.Drawing.Size(343, 19);
            this.checkEditFontAntialiasing.TabIndex = 5;
            this.checkEditFontAntialiasing.CheckedChanged += new System.EventHandler(this.checkEditFontAntialiasing_CheckedChanged);
            // 
            // fontEdit
            // 
            this.fontEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fontEdit.Location = new System.Drawing.Point(121, 80);
            this.fontEdit.Name = "fontEdit";
            this.fontEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.fontEdit.Size = new System.Drawing.Size(227, 20);
            this.fontEdit.TabIndex = 4;
            this.fontEdit.SelectedIndexChanged += new System.EventHandler(this.fontEdit_SelectedIndexChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(10, 57);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(70, 13);
            this.labelControl1.TabIndex = 3;
            this.labelControl1.Text = "Фон графика:";
            // 
            // labelControl14
            // 
            this.labelControl14.Location = new System.Drawing.Point(10, 83);
            this.labelControl14.Name = "labelControl14";
            this.labelControl14.Size = new System.Drawing.Size(40, 13);
            this.labelControl14.TabIndex = 3;
            this.labelControl14.Text = "Шрифт:";
            // 
            // labelControl27
            // 
            this.labelControl27.Location = new System.Drawing.Point(10, 32);
            this.labelControl27.Name = "labelControl27";
            this.labelControl27.Size = new System.Drawing.Size(83, 13);
            this.labelControl27.TabIndex = 3;
            this.labelControl27.Text = "Фон диаграммы:";
            // 
            // labelControl13
            // 
            this.labelControl13.Location = new System.Drawing.Point(10, 6);
            this.labelControl13.Name = "labelControl13";
            this.labelControl13.Size = new System.Drawing.Size(86, 13);
            this.labelControl13.TabIndex = 3;
            this.labelControl13.Text = "Цветовая схема:";
            // 
            // comboBoxEditPalette
            // 
            this.comboBoxEditPalette.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEditPalette.Location = new System.Drawing.Point(121, 3);
            this.comboBoxEditPalette.Name = "comboBoxEditPalette";
            this.comboBoxEditPalette.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditPalette.Size = new System.Drawing.Size(227, 20);
            this.comboBoxEditPalette.TabIndex = 2;
            this.comboBoxEditPalette.SelectedValueChanged += new System.EventHandler(this.ComboBoxEdit1_SelectedValueChanged);
            // 
            // xtraTabPageAxis
            // 
            this.xtraTabPageAxis.Controls.Add(this.xtraTabControlSelectAxisMain);
            this.xtraTabPageAxis.Name = "xtraTabPageAxis";
            this.xtraTabPageAxis.Size = new System.Drawing.Size(354, 346);
            this.xtraTabPageAxis.Text = "Оси";
            // 
            // xtraTabControlSelectAxisMain
            // 
            this.xtraTabControlSelectAxisMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControlSelectAxisMain.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControlSelectAxisMain.Name = "xtraTabControlSelectAxisMain";
            this.xtraTabControlSelectAxisMain.SelectedTabPage = this.xtraTabPageAxisXMain;
            this.xtraTabControlSelectAxisMain.Size = new System.Drawing.Size(354, 346);
            this.xtraTabControlSelectAxisMain.TabIndex = 6;
            this.xtraTabControlSelectAxisMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageAxisXMain,
            this.xtraTabPageAxisYMain});
            this.xtraTabControlSelectAxisMain.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControlSelectAxisMain_SelectedPageChanged);
            // 
            // xtraTabPageAxisXMain
            // 
            this.xtraTabPageAxisXMain.Controls.Add(this.panelAxisMain);
            this.xtraTabPageAxisXMain.Name = "xtraTabPageAxisXMain";
            this.xtraTabPageAxisXMain.Size = new System.Drawing.Size(349, 321);
            this.xtraTabPageAxisXMain.Text = "Ось X";
            // 
            // panelAxisMain
            // 
            this.panelAxisMain.Controls.Add(this.comboBoxEditAxisTitleAlingment);
            this.panelAxisMain.Controls.Add(this.checkEditDisplayAxis);
            this.panelAxisMain.Controls.Add(this.labelControl10);
            this.panelAxisMain.Controls.Add(this.checkEditFlipAxis);
            this.panelAxisMain.Controls.Add(this.spinEditMarksAngleAxis);
            this.panelAxisMain.Controls.Add(this.textEditAxisTitleText);
            this.panelAxisMain.Controls.Add(this.checkEditLogScale);
            this.panelAxisMain.Controls.Add(this.labelControl8);
            this.panelAxisMain.Controls.Add(this.checkEditAlternateColorAxis);
            this.panelAxisMain.Controls.Add(this.labelControl9);
            this.panelAxisMain.Controls.Add(this.checkEditShowLines);
            this.panelAxisMain.Controls.Add(this.checkEditDisplayMarks);
            this.panelAxisMain.Controls.Add(this.checkEditStepMarksAxis);
            this.panelAxisMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAxisMain.Location = new System.Drawing.Point(0, 0);
            this.panelAxisMain.Name = "panelAxisMain";
            this.panelAxisMain.Size = new System.Drawing.Size(349, 321);
            this.panelAxisMain.TabIndex = 5;
            // 
            // comboBoxEditAxisTitleAlingment
            // 
            this.comboBoxEditAxisTitleAlingment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEditAxisTitleAlingment.Location = new System.Drawing.Point(146, 230);
            this.comboBoxEditAxisTitleAlingment.Name = "comboBoxEditAxisTitleAlingment";
            this.comboBoxEditAxisTitleAlingment.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditAxisTitleAlingment.Size = new System.Drawing.Size(200, 20);
            this.comboBoxEditAxisTitleAlingment.TabIndex = 4;
            this.comboBoxEditAxisTitleAlingment.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditAxisTitleAlingment_EditValueChanged);
            // 
            // checkEditDisplayAxis
            // 
            this.checkEditDisplayAxis.EditValue = true;
            this.checkEditDisplayAxis.Location = new System.Drawing.Point(3, 3);
            this.checkEditDisplayAxis.Name = "checkEditDisplayAxis";
            this.checkEditDisplayAxis.Properties.Caption = "Отображать";
            this.checkEditDisplayAxis.Size = new System.Drawing.Size(203, 19);
            this.checkEditDisplayAxis.TabIndex = 0;
            this.checkEditDisplayAxis.CheckedChanged += new System.EventHandler(this.checkEditDisplayAxis_CheckedChanged);
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(7, 233);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(133, 13);
            this.labelControl10.TabIndex = 1;
            this.labelControl10.Text = "Выравнивание заголовка:";
            // 
            // checkEditFlipAxis
            // 
            this.checkEditFlipAxis.EditValue = true;
            this.checkEditFlipAxis.Location = new System.Drawing.Point(3, 28);
            this.checkEditFlipAxis.Name = "checkEditFlipAxis";
            this.checkEditFlipAxis.Properties.Caption = "Перевернуть";
            this.checkEditFlipAxis.Size = new System.Drawing.Size(203, 19);
            this.checkEditFlipAxis.TabIndex = 0;
            this.checkEditFlipAxis.CheckedChanged += new System.EventHandler(this.checkEditFlipAxis_CheckedChanged);
            // 
            // spinEditMarksAngleAxis
            // 
            this.spinEditMarksAngleAxis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.spinEditMarksAngleAxis.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinEditMarksAngleAxis.Location = new System.Drawing.Point(146, 178);
            this.spinEditMarksAngleAxis.Name = "spinEditMarksAngleAxis";
            this.spinEditMarksAngleAxis.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditMarksAngleAxis.Properties.IsFloatValue = false;
            this.spinEditMarksAngleAxis.Properties.Mask.EditMask = "N00";
            this.spinEditMarksAngleAxis.Properties.MaxValue = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.spinEditMarksAngleAxis.Properties.MinValue = new decimal(new int[] {
            360,
            0,
            0,
            -2147483648});
            this.spinEditMarksAngleAxis.Size = new System.Drawing.Size(200, 20);
            this.spinEditMarksAngleAxis.TabIndex = 2;
            this.spinEditMarksAngleAxis.EditValueChanged += new System.EventHandler(this.spinEditMarksAngleAxis_EditValueChanged);
            // 
            // textEditAxisTitleText
            // 
            this.textEditAxisTitleText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textEditAxisTitleText.Location = new System.Drawing.Point(146, 204);
            this.textEditAxisTitleText.Name = "textEditAxisTitleText";
            this.textEditAxisTitleText.Size = new System.Drawing.Size(200, 20);
            this.textEditAxisTitleText.TabIndex = 3;
            this.textEditAxisTitleText.EditValueChanged += new System.EventHandler(this.textEditAxisTitleText_EditValueChanged);
            // 
            // checkEditLogScale
            // 
            this.checkEditLogScale.Location = new System.Drawing.Point(3, 53);
            this.checkEditLogScale.Name = "checkEditLogScale";
            this.checkEditLogScale.Properties.Caption = "Логарифмическая шкала";
            this.checkEditLogScale.Size = new System.Drawing.Size(200, 19);
            this.checkEditLogScale.TabIndex = 0;
            this.checkEditLogScale.CheckedChanged += new System.EventHandler(this.checkEditLogScale_CheckedChanged);
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(7, 181);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(28, 13);
            this.labelControl8.TabIndex = 1;
            this.labelControl8.Text = "Угол:";
            // 
            // checkEditAlternateColorAxis
            // 
            this.checkEditAlternateColorAxis.Location = new System.Drawing.Point(3, 78);
            this.checkEditAlternateColorAxis.Name = "checkEditAlternateColorAxis";
            this.checkEditAlternateColorAxis.Properties.Caption = "Чередовать цвета";
            this.checkEditAlternateColorAxis.Size = new System.Drawing.Size(177, 19);
            this.checkEditAlternateColorAxis.TabIndex = 0;
            this.checkEditAlternateColorAxis.CheckedChanged += new System.EventHandler(this.checkEditAlternateColorAxis_CheckedChanged);
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(7, 207);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(57, 13);
            this.labelControl9.TabIndex = 1;
            this.labelControl9.Text = "Заголовок:";
            // 
            // checkEditShowLines
            // 
            this.checkEditShowLines.Location = new System.Drawing.Point(3, 103);
            this.checkEditShowLines.Name = "checkEditShowLines";
            this.checkEditShowLines.Properties.Caption = "Отображать линии сетки";
            this.checkEditShowLines.Size = new System.Drawing.Size(177, 19);
            this.checkEditShowLines.TabIndex = 0;
            this.checkEditShowLines.CheckedChanged += new System.EventHandler(this.checkEditShowLines_CheckedChanged);
            // 
            // checkEditDisplayMarks
            // 
            this.checkEditDisplayMarks.Location = new System.Drawing.Point(5, 128);
            this.checkEditDisplayMarks.Name = "checkEditDisplayMarks";
            this.checkEditDisplayMarks.Properties.Caption = "Отображать подписи";
            this.checkEditDisplayMarks.Size = new System.Drawing.Size(203, 19);
            this.checkEditDisplayMarks.TabIndex = 0;
            this.checkEditDisplayMarks.CheckedChanged += new System.EventHandler(this.checkEditDisplayMarks_CheckedChanged);
            // 
            // checkEditStepMarksAxis
            // 
            this.checkEditStepMarksAxis.Location = new System.Drawing.Point(5, 153);
            this.checkEditStepMarksAxis.Name = "checkEditStepMarksAxis";
            this.checkEditStepMarksAxis.Properties.Caption = "Подписи в шахматном порядке";
            this.checkEditStepMarksAxis.Size = new System.Drawing.Size(248, 19);
            this.checkEditStepMarksAxis.TabIndex = 0;
            this.checkEditStepMarksAxis.CheckedChanged += new System.EventHandler(this.checkEditStepMarksAxis_CheckedChanged);
            // 
            // xtraTabPageAxisYMain
            // 
            this.xtraTabPageAxisYMain.Name = "xtraTabPageAxisYMain";
            this.xtraTabPageAxisYMain.Size = new System.Drawing.Size(349, 321);
            this.xtraTabPageAxisYMain.Text = "Ось Y";
            // 
            // xtraTabPageLegend
            // 
            this.xtraTabPageLegend.Controls.Add(this.comboBoxEditLegendHAlignment);
            this.xtraTabPageLegend.Controls.Add(this.labelControl5);
            this.xtraTabPageLegend.Controls.Add(this.labelControl3);
            this.xtraTabPageLegend.Controls.Add(this.comboBoxEditLegendVAlignment);
            this.xtraTabPageLegend.Controls.Add(this.labelControl4);
            this.xtraTabPageLegend.Controls.Add(this.comboBoxEditLegendPosition);
            this.xtraTabPageLegend.Controls.Add(this.checkEditShowLegend);
            this.xtraTabPageLegend.Name = "xtraTabPageLegend";
            this.xtraTabPageLegend.Size = new System.Drawing.Size(354, 346);
            this.xtraTabPageLegend.Text = "Легенда";
            // 
            // comboBoxEditLegendHAlignment
            // 
            this.comboBoxEditLegendHAlignment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEditLegendHAlignment.Location = new System.Drawing.Point(169, 80);
            this.comboBoxEditLegendHAlignment.Name = "comboBoxEditLegendHAlignment";
            this.comboBoxEditLegendHAlignment.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditLegendHAlignment.Size = new System.Drawing.Size(179, 20);
            this.comboBoxEditLegendHAlignment.TabIndex = 6;
            this.comboBoxEditLegendHAlignment.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditLegendHAlignment_SelectedIndexChanged);
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(10, 83);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(143, 13);
            this.labelControl5.TabIndex = 5;
            this.labelControl5.Text = "Положение по горизонтали:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(10, 31);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(90, 13);
            this.labelControl3.TabIndex = 5;
            this.labelControl3.Text = "Порядок данных:";
            // 
            // comboBoxEditLegendVAlignment
            // 
            this.comboBoxEditLegendVAlignment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEditLegendVAlignment.Location = new System.Drawing.Point(169, 54);
            this.comboBoxEditLegendVAlignment.Name = "comboBoxEditLegendVAlignment";
            this.comboBoxEditLegendVAlignment.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditLegendVAlignment.Size = new System.Drawing.Size(179, 20);
            this.comboBoxEditLegendVAlignment.TabIndex = 6;
            this.comboBoxEditLegendVAlignment.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditLegendVAlignment_SelectedIndexChanged);
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(10, 57);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(133, 13);
            this.labelControl4.TabIndex = 5;
            this.labelControl4.Text = "Положение по вертикали:";
            // 
            // comboBoxEditLegendPosition
            // 
            this.comboBoxEditLegendPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEditLegendPosition.Location = new System.Drawing.Point(169, 28);
            this.comboBoxEditLegendPosition.Name = "comboBoxEditLegendPosition";
            this.comboBoxEditLegendPosition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditLegendPosition.Size = new System.Drawing.Size(179, 20);
            this.comboBoxEditLegendPosition.TabIndex = 4;
            this.comboBoxEditLegendPosition.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditLegendPosition_SelectedIndexChanged);
            // 
            // checkEditShowLegend
            // 
            this.checkEditShowLegend.Location = new System.Drawing.Point(10, 3);
            this.checkEditShowLegend.Name = "checkEditShowLegend";
            this.checkEditShowLegend.Properties.Caption = "Отображать";
            this.checkEditShowLegend.Size = new System.Drawing.Size(343, 19);
            this.checkEditShowLegend.TabIndex = 0;
            this.checkEditShowLegend.CheckedChanged += new System.EventHandler(this.checkEditShowLegend_CheckedChanged);
            // 
            // xtraTabPageMarks
            // 
            this.xtraTabPageMarks.Controls.Add(this.labelControl11);
            this.xtraTabPageMarks.Controls.Add(this.labelControl7);
            this.xtraTabPageMarks.Controls.Add(this.labelControl6);
            this.xtraTabPageMarks.Controls.Add(this.comboBoxEditLabelTextTemplate);
            this.xtraTabPageMarks.Controls.Add(this.comboBoxEditLabelOrientation);
            this.xtraTabPageMarks.Controls.Add(this.comboBoxEditLabelPosition);
            this.xtraTabPageMarks.Controls.Add(this.checkEditLabelsShow);
            this.xtraTabPageMarks.Name = "xtraTabPageMarks";
            this.xtraTabPageMarks.Size = new System.Drawing.Size(354, 346);
            this.xtraTabPageMarks.Text = "Подписи данных";
            // 
            // labelControl11
            // 
            this.labelControl11.Location = new System.Drawing.Point(10, 83);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(82, 13);
            this.labelControl11.TabIndex = 7;
            this.labelControl11.Text = "Шаблон текста:";
            // 
            // labelControl7
            // 
            this.labelControl7.Location = new System.Drawing.Point(10, 57);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(66, 13);
            this.labelControl7.TabIndex = 7;
            this.labelControl7.Text = "Ориентация:";
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(10, 31);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(77, 13);
            this.labelControl6.TabIndex = 7;
            this.labelControl6.Text = "Расположение:";
            // 
            // comboBoxEditLabelTextTemplate
            // 
            this.comboBoxEditLabelTextTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEditLabelTextTemplate.Location = new System.Drawing.Point(121, 80);
            this.comboBoxEditLabelTextTemplate.Name = "comboBoxEditLabelTextTemplate";
            this.comboBoxEditLabelTextTemplate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditLabelTextTemplate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditLabelTextTemplate.Size = new System.Drawing.Size(230, 20);
            this.comboBoxEditLabelTextTemplate.TabIndex = 6;
            this.comboBoxEditLabelTextTemplate.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditLabelTextTemplate_SelectedIndexChanged);
            // 
            // comboBoxEditLabelOrientation
            // 
            this.comboBoxEditLabelOrientation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEditLabelOrientation.Location = new System.Drawing.Point(121, 54);
            this.comboBoxEditLabelOrientation.Name = "comboBoxEditLabelOrientation";
            this.comboBoxEditLabelOrientation.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditLabelOrientation.Size = new System.Drawing.Size(230, 20);
            this.comboBoxEditLabelOrientation.TabIndex = 6;
            this.comboBoxEditLabelOrientation.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditLabelOrientation_SelectedIndexChanged);
            // 
            // comboBoxEditLabelPosition
            // 
            this.comboBoxEditLabelPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxEditLabelPosition.Location = new System.Drawing.Point(121, 28);
            this.comboBoxEditLabelPosition.Name = "comboBoxEditLabelPosition";
            this.comboBoxEditLabelPosition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditLabelPosition.Size = new System.Drawing.Size(230, 20);
            this.comboBoxEditLabelPosition.TabIndex = 6;
            this.comboBoxEditLabelPosition.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditLabelPosition_SelectedIndexChanged);
            // 
            // checkEditLabelsShow
            // 
            this.checkEditLabelsShow.Location = new System.Drawing.Point(10, 3);
            this.checkEditLabelsShow.Name = "checkEditLabelsShow";
            this.checkEditLabelsShow.Properties.Caption = "Отображать";
            this.checkEditLabelsShow.Size = new System.Drawing.Size(343, 19);
            this.checkEditLabelsShow.TabIndex = 1;
            this.checkEditLabelsShow.CheckedChanged += new System.EventHandler(this.checkEditLabelsShow_CheckedChanged);
            // 
            // wizardPageExtraElements
            // 
            this.wizardPageExtraElements.Controls.Add(this.panelExtraPreview);
            this.wizardPageExtraElements.Controls.Add(this.splitterControl1);
            this.wizardPageExtraElements.Controls.Add(this.panelXtraElements);
            this.wizardPageExtraElements.Name = "wizardPageExtraElements";
            this.wizardPageExtraElements.Size = new System.Drawing.Size(770, 351);
            this.wizardPageExtraElements.Text = "Дополнительные элементы диаграммы";
            // 
            // panelExtraPreview
            // 
            this.panelExtraPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelExtraPreview.Location = new System.Drawing.Point(0, 0);
            this.panelExtraPreview.Name = "panelExtraPreview";
            this.panelExtraPreview.Size = new System.Drawing.Size(387, 351);
            this.panelExtraPreview.TabIndex = 0;
            // 
            // splitterControl1
            // 
            this.splitterControl1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterControl1.Location = new System.Drawing.Point(387, 0);
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.Size = new System.Drawing.Size(4, 351);
            this.splitterControl1.TabIndex = 1;
            this.splitterControl1.TabStop = false;
            // 
            // panelXtraElements
            // 
            this.panelXtraElements.Controls.Add(this.xtraTabControlXtra);
            this.panelXtraElements.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelXtraElements.Location = new System.Drawing.Point(391, 0);
            this.panelXtraElements.Name = "panelXtraElements";
            this.panelXtraElements.Size = new System.Drawing.Size(379, 351);
            this.panelXtraElements.TabIndex = 3;
            // 
            // xtraTabControlXtra
            // 
            this.xtraTabControlXtra.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControlXtra.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControlXtra.Name = "xtraTabControlXtra";
            this.xtraTabControlXtra.SelectedTabPage = this.xtraTabPageAxisX;
            this.xtraTabControlXtra.Size = new System.Drawing.Size(379, 351);
            this.xtraTabControlXtra.TabIndex = 5;
            this.xtraTabControlXtra.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageAxisX,
            this.xtraTabPageAxisY,
            this.xtraTabPageExplodedPoints});
            this.xtraTabControlXtra.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControlXtra_SelectedPageChanged);
            // 
            // xtraTabPageAxisX
            // 
            this.xtraTabPageAxisX.Controls.Add(this.panelAxis);
            this.xtraTabPageAxisX.Name = "xtraTabPageAxisX";
            this.xtraTabPageAxisX.Size = new System.Drawing.Size(374, 326);
            this.xtraTabPageAxisX.Text = "Ось X";
            // 
            // panelAxis
            // 
            this.panelAxis.Controls.Add(this.treeListExtraElements);
            this.panelAxis.Controls.Add(this.panel4);
            this.panelAxis.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAxis.Location = new System.Drawing.Point(0, 0);
            this.panelAxis.Name = "panelAxis";
            this.panelAxis.Size = new System.Drawing.Size(374, 326);
            this.panelAxis.TabIndex = 5;
            // 
            // treeListExtraElements
            // 
            this.treeListExtraElements.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumnParam,
            this.treeListColumnValue,
            this.treeListColumnEdit});
            this.treeListExtraElements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListExtraElements.Location = new System.Drawing.Point(0, 0);
            this.treeListExtraElements.Name = "treeListExtraElements";
            this.treeListExtraElements.OptionsView.ShowIndicator = false;
            this.treeListExtraElements.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditTitle,
            this.repositoryItemCheckEditShowLabel,
            this.repositoryItemCheckEditLegend,
            this.repositoryItemTextEditValue,
            this.repositoryItemTextEditEndValue,
            this.repositoryItemColorEdit1,
            this.repositoryItemCheckEditBehind});
            this.treeListExtraElements.Size = new System.Drawing.Size(374, 295);
            this.treeListExtraElements.TabIndex = 2;
            this.treeListExtraElements.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.treeListExtraElements_CustomNodeCellEdit);
            this.treeListExtraElements.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeListExtraElements_FocusedNodeChanged);
            this.treeListExtraElements.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeListExtraElements_ShowingEditor);
            // 
            // treeListColumnParam
            // 
            this.treeListColumnParam.Caption = "Параметр";
            this.treeListColumnParam.FieldName = "Параметр";
            this.treeListColumnParam.Name = "treeListColumnParam";
            this.treeListColumnParam.OptionsColumn.AllowEdit = false;
            this.treeListColumnParam.OptionsColumn.ReadOnly = true;
            this.treeListColumnParam.Visible = true;
            this.treeListColumnParam.VisibleIndex = 0;
            // 
            // treeListColumnValue
            // 
            this.treeListColumnValue.Caption = "Значение";
            this.treeListColumnValue.FieldName = "Значение";
            this.treeListColumnValue.Name = "treeListColumnValue";
            this.treeListColumnValue.Visible = true;
            this.treeListColumnValue.VisibleIndex = 1;
            // 
            // treeListColumnEdit
            // 
            this.treeListColumnEdit.Caption = "treeListColumn3";
            this.treeListColumnEdit.FieldName = "treeListColumn3";
            this.treeListColumnEdit.Name = "treeListColumnEdit";
            // 
            // repositoryItemTextEditTitle
            // 
            this.repositoryItemTextEditTitle.AutoHeight = false;
            this.repositoryItemTextEditTitle.Name = "repositoryItemTextEditTitle";
            this.repositoryItemTextEditTitle.EditValueChanged += new System.EventHandler(this.repositoryItemTextEditTitle_EditValueChanged);
            // 
            // repositoryItemCheckEditShowLabel
            // 
            this.repositoryItemCheckEditShowLabel.AutoHeight = false;
            this.repositoryItemCheckEditShowLabel.GlyphAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.repositoryItemCheckEditShowLabel.Name = "repositoryItemCheckEditShowLabel";
            this.repositoryItemCheckEditShowLabel.CheckedChanged += new System.EventHandler(this.repositoryItemCheckEditShowLabel_CheckedChanged);
            //  
            // repositoryItemCheckEditLegend
            // 
            this.repositoryItemCheckEditLegend.AutoHeight = false;
            this.repositoryItemCheckEditLegend.GlyphAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.repositoryItemCheckEditLegend.Name = "repositoryItemCheckEditLegend";
            this.repositoryItemCheckEditLegend.CheckedChanged += new System.EventHandler(this.repositoryItemCheckEditLegend_CheckedChanged);
            // 
            // repositoryItemTextEditValue
            // 
            this.repositoryItemTextEditValue.AutoHeight = false;
            this.repositoryItemTextEditValue.Name = "repositoryItemTextEditValue";
            this.repositoryItemTextEditValue.EditValueChanged += new System.EventHandler(this.repositoryItemTextEditValue_EditValueChanged);
            // 
            // repositoryItemTextEditEndValue
            // 
            this.repositoryItemTextEditEndValue.AutoHeight = false;
            this.repositoryItemTextEditEndValue.Name = "repositoryItemTextEditEndValue";
            this.repositoryItemTextEditEndValue.EditValueChanged += new System.EventHandler(this.repositoryItemTextEditEndValue_EditValueChanged);
            // 
            // repositoryItemColorEdit1
            // 
            this.repositoryItemColorEdit1.AutoHeight = false;
            this.repositoryItemColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
            this.repositoryItemColorEdit1.ColorChanged += new System.EventHandler(this.repositoryItemColorEdit1_ColorChanged);
            // 
            // repositoryItemCheckEditBehind
            // 
            this.repositoryItemCheckEditBehind.AutoHeight = false;
            this.repositoryItemCheckEditBehind.GlyphAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.repositoryItemCheckEditBehind.Name = "repositoryItemCheckEditBehind";
            this.repositoryItemCheckEditBehind.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEditBehind_EditValueChanged);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.simpleButtonRemove);
            this.panel4.Controls.Add(this.simpleButtonAdd);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(0, 295);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(374, 31);
            this.panel4.TabIndex = 3;
            // 
            // simpleButtonRemove
            // 
            this.simpleButtonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonRemove.Location = new System.Drawing.Point(296, 5);
            this.simpleButtonRemove.Name = "simpleButtonRemove";
            this.simpleButtonRemove.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonRemove.TabIndex = 3;
            this.simpleButtonRemove.Text = "Удалить";
            this.simpleButtonRemove.Click += new System.EventHandler(this.simpleButtonRemove_Click);
            // 
            // simpleButtonAdd
            // 
            this.simpleButtonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButtonAdd.Location = new System.Drawing.Point(215, 5);
            this.simpleButtonAdd.Name = "simpleButtonAdd";
            this.simpleButtonAdd.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonAdd.TabIndex = 4;
            this.simpleButtonAdd.Text = "Добавить";
            this.simpleButtonAdd.Click += new System.EventHandler(this.simpleButtonAdd_Click);
            // 
            // xtraTabPageAxisY
            // 
            this.xtraTabPageAxisY.Name = "xtraTabPageAxisY";
            this.xtraTabPageAxisY.Size = new System.Drawing.Size(374, 326);
            this.xtraTabPageAxisY.Text = "Ось Y";
            // 
            // xtraTabPageExplodedPoints
            // 
            this.xtraTabPageExplodedPoints.Controls.Add(this.spinEditExplodedDist);
            this.xtraTabPageExplodedPoints.Controls.Add(this.comboBoxEditExplodedPts);
            this.xtraTabPageExplodedPoints.Controls.Add(this.labelControl12);
            this.xtraTabPageExplodedPoints.Controls.Add(this.labelControl2);
            this.xtraTabPageExplodedPoints.Name = "xtraTabPageExplodedPoints";
            this.xtraTabPageExplodedPoints.Size = new System.Drawing.Size(374, 326);
            this.xtraTabPageExplodedPoints.Text = "Исключенные точки";
            // 
            // spinEditExplodedDist
            // 
            this.spinEditExplodedDist.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinEditExplodedDist.Location = new System.Drawing.Point(116, 29);
            this.spinEditExplodedDist.Name = "spinEditExplodedDist";
            this.spinEditExplodedDist.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditExplodedDist.Properties.IsFloatValue = false;
            this.spinEditExplodedDist.Properties.Mask.EditMask = "N00";
            this.spinEditExplodedDist.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEditExplodedDist.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinEditExplodedDist.Size = new System.Drawing.Size(254, 20);
            this.spinEditExplodedDist.TabIndex = 2;
            this.spinEditExplodedDist.EditValueChanged += new System.EventHandler(this.spinEditExplodedDist_EditValueChanged);
            // 
            // comboBoxEditExplodedPts
            // 
            this.comboBoxEditExplodedPts.Location = new System.Drawing.Point(116, 3);
            this.comboBoxEditExplodedPts.Name = "comboBoxEditExplodedPts";
            this.comboBoxEditExplodedPts.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditExplodedPts.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditExplodedPts.Size = new System.Drawing.Size(254, 20);
            this.comboBoxEditExplodedPts.TabIndex = 1;
            this.comboBoxEditExplodedPts.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditExplodedPts_SelectedIndexChanged);
            // 
            // labelControl12
            // 
            this.labelControl12.Location = new System.Drawing.Point(5, 32);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(80, 13);
            this.labelControl12.TabIndex = 0;
            this.labelControl12.Text = "Расстояние, %:";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(5, 6);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(94, 13);
            this.labelControl2.TabIndex = 0;
            this.labelControl2.Text = "Исключить точки:";
            // 
            // wizardPageRotation
            // 
            this.wizardPageRotation.Controls.Add(this.panelRotationPreview);
            this.wizardPageRotation.Controls.Add(this.splitterControl2);
            this.wizardPageRotation.Controls.Add(this.panel3);
            this.wizardPageRotation.Name = "wizardPageRotation";
            this.wizardPageRotation.Size = new System.Drawing.Size(770, 351);
            this.wizardPageRotation.Text = "Вращение";
            // 
            // panelRotationPreview
            // 
            this.panelRotationPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRotationPreview.Location = new System.Drawing.Point(0, 0);
            this.panelRotationPreview.Name = "panelRotationPreview";
            this.panelRotationPreview.Size = new System.Drawing.Size(387, 351);
            this.panelRotationPreview.TabIndex = 0;
            // 
            // splitterControl2
            // 
            this.splitterControl2.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterControl2.Location = new System.Drawing.Point(387, 0);
            this.splitterControl2.Name = "splitterControl2";
            this.splitterControl2.Size = new System.Drawing.Size(4, 351);
            this.splitterControl2.TabIndex = 1;
            this.splitterControl2.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.groupControl12);
            this.panel3.Controls.Add(this.radioGroupRotation);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(391, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(379, 351);
            this.panel3.TabIndex = 2;
            // 
            // groupControl12
            // 
            this.groupControl12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl12.Controls.Add(this.labelControl26);
            this.groupControl12.Controls.Add(this.labelControl25);
            this.groupControl12.Controls.Add(this.labelControl21);
            this.groupControl12.Controls.Add(this.trackBarControlZ);
            this.groupControl12.Controls.Add(this.trackBarControlY);
            this.groupControl12.Controls.Add(this.trackBarControlX);
            this.groupControl12.Location = new System.Drawing.Point(8, 67);
            this.groupControl12.Name = "groupControl12";
            this.groupControl12.Size = new System.Drawing.Size(368, 171);
            this.groupControl12.TabIndex = 3;
            this.groupControl12.Text = "Углы";
            // 
            // labelControl26
            // 
            this.labelControl26.Location = new System.Drawing.Point(5, 131);
            this.labelControl26.Name = "labelControl26";
            this.labelControl26.Size = new System.Drawing.Size(10, 13);
            this.labelControl26.TabIndex = 1;
            this.labelControl26.Text = "Z:";
            // 
            // labelControl25
            // 
            this.labelControl25.Location = new System.Drawing.Point(5, 85);
            this.labelControl25.Name = "labelControl25";
            this.labelControl25.Size = new System.Drawing.Size(10, 13);
            this.labelControl25.TabIndex = 1;
            this.labelControl25.Text = "Y:";
            // 
            // labelControl21
            // 
            this.labelControl21.Location = new System.Drawing.Point(5, 34);
            this.labelControl21.Name = "labelControl21";
            this.labelControl21.Size = new System.Drawing.Size(10, 13);
            this.labelControl21.TabIndex = 1;
            this.labelControl21.Text = "X:";
            // 
            // trackBarControlZ
            // 
            this.trackBarControlZ.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBarControlZ.EditValue = null;
            this.trackBarControlZ.Location = new System.Drawing.Point(21, 121);
            this.trackBarControlZ.Name = "trackBarControlZ";
            this.trackBarControlZ.Properties.Maximum = 360;
            this.trackBarControlZ.Properties.TickFrequency = 360;
            this.trackBarControlZ.Size = new System.Drawing.Size(342, 45);
            this.trackBarControlZ.TabIndex = 0;
            this.trackBarControlZ.EditValueChanged += new System.EventHandler(this.trackBarControlZ_EditValueChanged);
            // 
            // trackBarControlY
            // 
            this.trackBarControlY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBarControlY.EditValue = null;
            this.trackBarControlY.Location = new System.Drawing.Point(21, 75);
            this.trackBarControlY.Name = "trackBarControlY";
            this.trackBarControlY.Properties.Maximum = 360;
            this.trackBarControlY.Properties.TickFrequency = 360;
            this.trackBarControlY.Size = new System.Drawing.Size(342, 45);
            this.trackBarControlY.TabIndex = 0;
            this.trackBarControlY.EditValueChanged += new System.EventHandler(this.trackBarControlY_EditValueChanged);
            // 
            // trackBarControlX
            // 
            this.trackBarControlX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBarControlX.EditValue = null;
            this.trackBarControlX.Location = new System.Drawing.Point(21, 24);
            this.trackBarControlX.Name = "trackBarControlX";
            this.trackBarControlX.Properties.Maximum = 360;
            this.trackBarControlX.Properties.TickFrequency = 360;
            this.trackBarControlX.Size = new System.Drawing.Size(342, 45);
            this.trackBarControlX.TabIndex = 0;
            this.trackBarControlX.EditValueChanged += new System.EventHandler(this.trackBarControlX_EditValueChanged);
            // 
            // radioGroupRotation
            // 
            this.radioGroupRotation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioGroupRotation.Location = new System.Drawing.Point(6, 3);
            this.radioGroupRotation.Name = "radioGroupRotation";
            this.radioGroupRotation.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Вращение мышью"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Задать углы")});
            this.radioGroupRotation.Size = new System.Drawing.Size(370, 58);
            this.radioGroupRotation.TabIndex = 2;
            this.radioGroupRotation.SelectedIndexChanged += new System.EventHandler(this.radioGroupRotation_SelectedIndexChanged);
            // 
            // FormChartWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(830, 513);
            this.Controls.Add(this.wizardControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FormChartWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Мастер формирования диаграмм";
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            this.wizardPageChartType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.galleryControl1)).EndInit();
            this.galleryControl1.ResumeLayout(false);
            this.completionWizardPage1.ResumeLayout(false);
            this.panelFinishPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.wizardPageData.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListSeries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditAxisX.Properties)).EndInit();
            this.wizardPageSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlMain)).EndInit();
            this.xtraTabControlMain.ResumeLayout(false);
            this.xtraTabPageDiagram.ResumeLayout(false);
            this.xtraTabPageDiagram.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditShadow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorEditBackgroundPane.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorEditBackground.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowShadow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl8)).EndInit();
            this.groupControl8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoEditTitleText.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFontAntialiasing.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fontEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditPalette.Properties)).EndInit();
            this.xtraTabPageAxis.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlSelectAxisMain)).EndInit();
            this.xtraTabControlSelectAxisMain.ResumeLayout(false);
            this.xtraTabPageAxisXMain.ResumeLayout(false);
            this.panelAxisMain.ResumeLayout(false);
            this.panelAxisMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditAxisTitleAlingment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDisplayAxis.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFlipAxis.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMarksAngleAxis.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAxisTitleText.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLogScale.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAlternateColorAxis.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLines.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDisplayMarks.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditStepMarksAxis.Properties)).EndInit();
            this.xtraTabPageLegend.ResumeLayout(false);
            this.xtraTabPageLegend.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLegendHAlignment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLegendVAlignment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLegendPosition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditShowLegend.Properties)).EndInit();
            this.xtraTabPageMarks.ResumeLayout(false);
            this.xtraTabPageMarks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLabelTextTemplate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLabelOrientation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditLabelPosition.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLabelsShow.Properties)).EndInit();
            this.wizardPageExtraElements.ResumeLayout(false);
            this.panelXtraElements.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControlXtra)).EndInit();
            this.xtraTabControlXtra.ResumeLayout(false);
            this.xtraTabPageAxisX.ResumeLayout(false);
            this.panelAxis.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListExtraElements)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTitle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditShowLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditLegend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditEndValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBehind)).EndInit();
            this.panel4.ResumeLayout(false);
            this.xtraTabPageExplodedPoints.ResumeLayout(false);
            this.xtraTabPageExplodedPoints.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditExplodedDist.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditExplodedPts.Properties)).EndInit();
            this.wizardPageRotation.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl12)).EndInit();
            this.groupControl12.ResumeLayout(false);
            this.groupControl12.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlZ.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlY.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupRotation.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage1;
        private DevExpress.XtraWizard.WizardPage wizardPageChartType;
        private DevExpress.XtraWizard.CompletionWizardPage completionWizardPage1;
        private DevExpress.XtraBars.Ribbon.GalleryControl galleryControl1;
        private DevExpress.XtraBars.Ribbon.GalleryControlClient galleryControlClient1;
        private DevExpress.XtraWizard.WizardPage wizardPageData;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraTreeList.TreeList treeListSeries;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditAxisX;
        private DevExpress.XtraCharts.ChartControl chartControl1;
        private System.Windows.Forms.Panel panel2;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSaveImg;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCopyToClpbrd;
        private DevExpress.XtraWizard.WizardPage wizardPageSettings;
        private System.Windows.Forms.Panel panelAppearancePreview;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditPalette;
        private System.Windows.Forms.Panel panelFinishPreview;
        private DevExpress.XtraEditors.SplitterControl splitterControl3;
        private DevExpress.XtraTab.XtraTabControl xtraTabControlMain;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageDiagram;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageAxis;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageLegend;
        private DevExpress.XtraEditors.CheckEdit checkEditLogScale;
        private DevExpress.XtraEditors.CheckEdit checkEditFlipAxis;
        private DevExpress.XtraEditors.CheckEdit checkEditDisplayAxis;
        private DevExpress.XtraEditors.CheckEdit checkEditAlternateColorAxis;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditAxisTitleAlingment;
        private DevExpress.XtraEditors.TextEdit textEditAxisTitleText;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.SpinEdit spinEditMarksAngleAxis;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.CheckEdit checkEditStepMarksAxis;
        private DevExpress.XtraEditors.CheckEdit checkEditDisplayMarks;
        private DevExpress.XtraEditors.GroupControl groupControl8;
        private DevExpress.XtraEditors.MemoEdit memoEditTitleText;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageMarks;
        private DevExpress.XtraEditors.CheckEdit checkEditFontAntialiasing;
        private DevExpress.XtraEditors.FontEdit fontEdit;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.SpinEdit spinEditShadow;
        private DevExpress.XtraEditors.CheckEdit checkEditShowShadow;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraEditors.CheckEdit checkEditShowLines;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLegendPosition;
        private DevExpress.XtraEditors.CheckEdit checkEditShowLegend;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLegendHAlignment;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLegendVAlignment;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLabelOrientation;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLabelPosition;
        private DevExpress.XtraEditors.CheckEdit checkEditLabelsShow;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLabelTextTemplate;
        private DevExpress.XtraWizard.WizardPage wizardPageExtraElements;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private System.Windows.Forms.Panel panelExtraPreview;
        private DevExpress.XtraWizard.WizardPage wizardPageRotation;
        private System.Windows.Forms.Panel panelRotationPreview;
        private DevExpress.XtraEditors.SplitterControl splitterControl2;
        private System.Windows.Forms.Panel panel3;
        private DevExpress.XtraEditors.GroupControl groupControl12;
        private DevExpress.XtraEditors.LabelControl labelControl26;
        private DevExpress.XtraEditors.LabelControl labelControl25;
        private DevExpress.XtraEditors.LabelControl labelControl21;
        private DevExpress.XtraEditors.TrackBarControl trackBarControlZ;
        private DevExpress.XtraEditors.TrackBarControl trackBarControlY;
        private DevExpress.XtraEditors.TrackBarControl trackBarControlX;
        private DevExpress.XtraEditors.RadioGroup radioGroupRotation;
        private DevExpress.XtraEditors.ColorEdit colorEditBackground;
        private DevExpress.XtraEditors.LabelControl labelControl27;
        private DevExpress.XtraTreeList.TreeList treeListExtraElements;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnParam;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnValue;
        private System.Windows.Forms.Panel panelXtraElements;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAdd;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRemove;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditTitle;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditShowLabel;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditLegend;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditEndValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditBehind;
        private DevExpress.XtraEditors.ColorEdit colorEditBackgroundPane;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnEdit;
        private System.Windows.Forms.Panel panelAxisMain;
        private DevExpress.XtraTab.XtraTabControl xtraTabControlSelectAxisMain;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageAxisXMain;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageAxisYMain;
        private DevExpress.XtraTab.XtraTabControl xtraTabControlXtra;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageAxisX;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageAxisY;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageExplodedPoints;
        private System.Windows.Forms.Panel panelAxis;
        private System.Windows.Forms.Panel panel4;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditExplodedPts;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SpinEdit spinEditExplodedDist;
        private DevExpress.XtraEditors.LabelControl labelControl12;
    }
}
