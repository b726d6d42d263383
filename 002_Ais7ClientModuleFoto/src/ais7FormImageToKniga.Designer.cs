namespace Ais7ClientModuleFoto
{
  partial class ais7FormImageToKniga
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
      DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
      this.components = new System.ComponentModel.Container();
      this.panelPage1 = new System.Windows.Forms.Panel();
      this.wizardToKniga = new DevExpress.XtraWizard.WizardControl();
      this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
      this.label1 = new System.Windows.Forms.Label();
      this.completionWizardPage1 = new DevExpress.XtraWizard.CompletionWizardPage();
      this.memoEditSummary = new DevExpress.XtraEditors.MemoEdit();
      this.wizardPagePhoto = new DevExpress.XtraWizard.WizardPage();
      this.panel2 = new System.Windows.Forms.Panel();
      this.flowLayoutPanelPhoto = new System.Windows.Forms.FlowLayoutPanel();
      this.panel5 = new System.Windows.Forms.Panel();
      this.peSelectNonePhoto = new System.Windows.Forms.PictureBox();
      this.peSelectInvertPhoto = new System.Windows.Forms.PictureBox();
      this.peSelectAllPhoto = new System.Windows.Forms.PictureBox();
      this.panel10 = new System.Windows.Forms.Panel();
      this.label2 = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.wizardSettingsPage1 = new DevExpress.XtraWizard.WizardPage();
      this.labelColor = new System.Windows.Forms.Label();
      this.comboBoxEditColor = new DevExpress.XtraEditors.ComboBoxEdit();
      this.checkEditDelPhoto = new DevExpress.XtraEditors.CheckEdit();
      this.label5 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.memoEditDescrip = new DevExpress.XtraEditors.MemoEdit();
      this.dateEditDataKn = new DevExpress.XtraEditors.DateEdit();
      this.comboBoxEditCKniga = new DevExpress.XtraEditors.TreeListLookUpEdit();
      this.treeListLookUpEdit1TreeList = new DevExpress.XtraTreeList.TreeList();
      this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItemCalc = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemExam = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemOTC = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemAddBlank = new System.Windows.Forms.ToolStripMenuItem();
      this.ToolStripMenuItemCalcBlank = new System.Windows.Forms.ToolStripMenuItem();
      this.ToolStripMenuItemExamBlank = new System.Windows.Forms.ToolStripMenuItem();
      this.ToolStripMenuItemOTCBlank = new System.Windows.Forms.ToolStripMenuItem();
      this.ToolStripMenuItemFileBlank = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemLoadFile = new System.Windows.Forms.ToolStripMenuItem();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.panelPage1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.wizardToKniga)).BeginInit();
      this.wizardToKniga.SuspendLayout();
      this.welcomeWizardPage1.SuspendLayout();
      this.completionWizardPage1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.memoEditSummary.Properties)).BeginInit();
      this.wizardPagePhoto.SuspendLayout();
      this.panel2.SuspendLayout();
      this.panel5.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.peSelectNonePhoto)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.peSelectInvertPhoto)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.peSelectAllPhoto)).BeginInit();
      this.panel10.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.wizardSettingsPage1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditColor.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditDelPhoto.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.memoEditDescrip.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dateEditDataKn.Properties.CalendarTimeProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dateEditDataKn.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditCKniga.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.treeListLookUpEdit1TreeList)).BeginInit();
      this.contextMenuStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelPage1
      // 
      this.panelPage1.Controls.Add(this.wizardToKniga);
      this.panelPage1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelPage1.Location = new System.Drawing.Point(0, 0);
      this.panelPage1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.panelPage1.Name = "panelPage1";
      this.panelPage1.Size = new System.Drawing.Size(1525, 694);
      this.panelPage1.TabIndex = 6;
      // 
      // wizardToKniga
      // 
      this.wizardToKniga.Controls.Add(this.welcomeWizardPage1);
      this.wizardToKniga.Controls.Add(this.completionWizardPage1);
      this.wizardToKniga.Controls.Add(this.wizardPagePhoto);
      this.wizardToKniga.Controls.Add(this.wizardSettingsPage1);
      this.wizardToKniga.Dock = System.Windows.Forms.DockStyle.Fill;
      this.wizardToKniga.FinishText = "Готово";
      this.wizardToKniga.LookAndFeel.SkinName = "Default";
      this.wizardToKniga.LookAndFeel.UseDefaultLookAndFeel = false;
      this.wizardToKniga.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.wizardToKniga.MinimumSize = new System.Drawing.Size(150, 146);
      this.wizardToKniga.Name = "wizardToKniga";
      this.wizardToKniga.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.welcomeWizardPage1,
            this.wizardPagePhoto,
            this.wizardSettingsPage1,
            this.completionWizardPage1});
      this.wizardToKniga.Size = new System.Drawing.Size(1525, 694);
      this.wizardToKniga.Text = "Перенос изображений в Книгу ИССО";
      this.wizardToKniga.UseCancelButton = false;
      this.wizardToKniga.WizardStyle = DevExpress.XtraWizard.WizardStyle.WizardAero;
      this.wizardToKniga.SelectedPageChanged += new DevExpress.XtraWizard.WizardPageChangedEventHandler(this.wizardControl1_SelectedPageChanged);
      this.wizardToKniga.FinishClick += new System.ComponentModel.CancelEventHandler(this.wizardControl1_FinishClick);
      // 
      // welcomeWizardPage1
      // 
      this.welcomeWizardPage1.Controls.Add(this.label1);
      this.welcomeWizardPage1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.welcomeWizardPage1.Name = "welcomeWizardPage1";
      this.welcomeWizardPage1.Size = new System.Drawing.Size(1465, 483);
      this.welcomeWizardPage1.Text = "Добро пожаловать в мастер";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(4, 5);
      this.label1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(784, 228);
      this.label1.TabIndex = 0;
      this.label1.Text = "Мастер позволит сформировать запись в группе параметров \"Книга ИССО\" и перенести в нее выделенные изображения.";
      // 
      // completionWizardPage1
      // 
      this.completionWizardPage1.Controls.Add(this.memoEditSummary);
      this.completionWizardPage1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.completionWizardPage1.Name = "completionWizardPage1";
      this.completionWizardPage1.Size = new System.Drawing.Size(1465, 483);
      this.completionWizardPage1.Text = "Сводка";
      // 
      // memoEditSummary
      // 
      this.memoEditSummary.Dock = System.Windows.Forms.DockStyle.Fill;
      this.memoEditSummary.Location = new System.Drawing.Point(0, 0);
      this.memoEditSummary.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.memoEditSummary.Name = "memoEditSummary";
      this.memoEditSummary.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
      this.memoEditSummary.Properties.Appearance.Options.UseBackColor = true;
      this.memoEditSummary.Properties.Appearance.Options.UseTextOptions = true;
      this.memoEditSummary.Properties.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
      this.memoEditSummary.Properties.AppearanceReadOnly.BackColor2 = System.Drawing.Color.Transparent;
      this.memoEditSummary.Properties.ReadOnly = true;
      this.memoEditSummary.Size = new System.Drawing.Size(1465, 483);
      this.memoEditSummary.TabIndex = 1;
      // 
      // wizardPagePhoto
      // 
      this.wizardPagePhoto.Controls.Add(this.panel2);
      this.wizardPagePhoto.Controls.Add(this.panel5);
      this.wizardPagePhoto.Controls.Add(this.panel10);
      this.wizardPagePhoto.DescriptionText = "Выберите фотографии, которые должны быть напечатаны";
      this.wizardPagePhoto.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.wizardPagePhoto.Name = "wizardPagePhoto";
      this.wizardPagePhoto.Size = new System.Drawing.Size(1465, 483);
      this.wizardPagePhoto.Text = "Фотографии сооружения";
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.flowLayoutPanelPhoto);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point(0, 47);
      this.panel2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(1465, 400);
      this.panel2.TabIndex = 1;
      // 
      // flowLayoutPanelPhoto
      // 
      this.flowLayoutPanelPhoto.AutoScroll = true;
      this.flowLayoutPanelPhoto.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flowLayoutPanelPhoto.Location = new System.Drawing.Point(0, 0);
      this.flowLayoutPanelPhoto.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.flowLayoutPanelPhoto.Name = "flowLayoutPanelPhoto";
      this.flowLayoutPanelPhoto.Size = new System.Drawing.Size(1465, 400);
      this.flowLayoutPanelPhoto.TabIndex = 0;
      // 
      // panel5
      // 
      this.panel5.Controls.Add(this.peSelectNonePhoto);
      this.panel5.Controls.Add(this.peSelectInvertPhoto);
      this.panel5.Controls.Add(this.peSelectAllPhoto);
      this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel5.Location = new System.Drawing.Point(0, 0);
      this.panel5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.panel5.Name = "panel5";
      this.panel5.Size = new System.Drawing.Size(1465, 47);
      this.panel5.TabIndex = 2;
      // 
      // peSelectNonePhoto
      // 
      this.peSelectNonePhoto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.peSelectNonePhoto.BackColor = System.Drawing.Color.Transparent;
      this.peSelectNonePhoto.Image = global::Ais7ClientModuleFoto.Properties.Resources.selectionNone;
      this.peSelectNonePhoto.Location = new System.Drawing.Point(1421, 11);
      this.peSelectNonePhoto.Margin = new System.Windows.Forms.Padding(2);
      this.peSelectNonePhoto.Name = "peSelectNonePhoto";
      this.peSelectNonePhoto.Size = new System.Drawing.Size(26, 27);
      this.peSelectNonePhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.peSelectNonePhoto.TabIndex = 7;
      this.peSelectNonePhoto.TabStop = false;
      this.peSelectNonePhoto.Tag = 2;
      this.toolTip1.SetToolTip(this.peSelectNonePhoto, "Очистить выделение");
      // 
      // peSelectInvertPhoto
      // 
      this.peSelectInvertPhoto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.peSelectInvertPhoto.BackColor = System.Drawing.Color.Transparent;
      this.peSelectInvertPhoto.Image = global::Ais7ClientModuleFoto.Properties.Resources.selectionInvert;
      this.peSelectInvertPhoto.Location = new System.Drawing.Point(1394, 11);
      this.peSelectInvertPhoto.Margin = new System.Windows.Forms.Padding(2);
      this.peSelectInvertPhoto.Name = "peSelectInvertPhoto";
      this.peSelectInvertPhoto.Size = new System.Drawing.Size(26, 27);
      this.peSelectInvertPhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.peSelectInvertPhoto.TabIndex = 6;
      this.peSelectInvertPhoto.TabStop = false;
      this.peSelectInvertPhoto.Tag = 1;
      this.toolTip1.SetToolTip(this.peSelectInvertPhoto, "Инвертировать выделение");
      // 
      // peSelectAllPhoto
      // 
      this.peSelectAllPhoto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.peSelectAllPhoto.BackColor = System.Drawing.Color.Transparent;
      this.peSelectAllPhoto.Image = global::Ais7ClientModuleFoto.Properties.Resources.selectionAll;
      this.peSelectAllPhoto.Location = new System.Drawing.Point(1367, 11);
      this.peSelectAllPhoto.Margin = new System.Windows.Forms.Padding(2);
      this.peSelectAllPhoto.Name = "peSelectAllPhoto";
      this.peSelectAllPhoto.Size = new System.Drawing.Size(26, 27);
      this.peSelectAllPhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.peSelectAllPhoto.TabIndex = 5;
      this.peSelectAllPhoto.TabStop = false;
      this.peSelectAllPhoto.Tag = 0;
      this.toolTip1.SetToolTip(this.peSelectAllPhoto, "Выбрать все");
      // 
      // panel10
      // 
      this.panel10.Controls.Add(this.label2);
      this.panel10.Controls.Add(this.pictureBox1);
      this.panel10.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel10.Location = new System.Drawing.Point(0, 447);
      this.panel10.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.panel10.Name = "panel10";
      this.panel10.Size = new System.Drawing.Size(1465, 36);
      this.panel10.TabIndex = 4;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(33, 9);
      this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(688, 19);
      this.label2.TabIndex = 9;
      this.label2.Text = "Выбор/отмена выбора изображения осуществляется нажатием на нем левой кнопкой мыши";
      // 
      // pictureBox1
      // 
      this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
      this.pictureBox1.Image = global::Ais7ClientModuleFoto.Properties.Resources.lightbulb;
      this.pictureBox1.Location = new System.Drawing.Point(2, 6);
      this.pictureBox1.Margin = new System.Windows.Forms.Padding(2);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(27, 27);
      this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pictureBox1.TabIndex = 8;
      this.pictureBox1.TabStop = false;
      this.pictureBox1.Tag = 2;
      this.toolTip1.SetToolTip(this.pictureBox1, "Очистить выделение");
      // 
      // wizardSettingsPage1
      // 
      this.wizardSettingsPage1.Controls.Add(this.labelColor);
      this.wizardSettingsPage1.Controls.Add(this.comboBoxEditColor);
      this.wizardSettingsPage1.Controls.Add(this.checkEditDelPhoto);
      this.wizardSettingsPage1.Controls.Add(this.label5);
      this.wizardSettingsPage1.Controls.Add(this.label4);
      this.wizardSettingsPage1.Controls.Add(this.label3);
      this.wizardSettingsPage1.Controls.Add(this.memoEditDescrip);
      this.wizardSettingsPage1.Controls.Add(this.dateEditDataKn);
      this.wizardSettingsPage1.Controls.Add(this.comboBoxEditCKniga);
      this.wizardSettingsPage1.Margin = new System.Windows.Forms.Padding(2);
      this.wizardSettingsPage1.Name = "wizardSettingsPage1";
      this.wizardSettingsPage1.Size = new System.Drawing.Size(1465, 483);
      this.wizardSettingsPage1.Text = "Параметры записи";
      // 
      // labelColor
      // 
      this.labelColor.AutoSize = true;
      this.labelColor.Location = new System.Drawing.Point(22, 230);
      this.labelColor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.labelColor.Name = "labelColor";
      this.labelColor.Size = new System.Drawing.Size(85, 19);
      this.labelColor.TabIndex = 8;
      this.labelColor.Text = "Цветность";
      // 
      // comboBoxEditColor
      // 
      this.comboBoxEditColor.Location = new System.Drawing.Point(162, 226);
      this.comboBoxEditColor.Name = "comboBoxEditColor";
      this.comboBoxEditColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.comboBoxEditColor.Size = new System.Drawing.Size(521, 28);
      this.comboBoxEditColor.TabIndex = 7;
      // 
      // checkEditDelPhoto
      // 
      this.checkEditDelPhoto.Location = new System.Drawing.Point(25, 292);
      this.checkEditDelPhoto.Margin = new System.Windows.Forms.Padding(2);
      this.checkEditDelPhoto.Name = "checkEditDelPhoto";
      this.checkEditDelPhoto.Properties.Caption = "Удалить выделенные изображения";
      this.checkEditDelPhoto.Size = new System.Drawing.Size(657, 25);
      this.checkEditDelPhoto.TabIndex = 6;
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(22, 85);
      this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(80, 19);
      this.label5.TabIndex = 5;
      this.label5.Text = "Описание";
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(22, 55);
      this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(115, 19);
      this.label4.TabIndex = 4;
      this.label4.Text = "Дата создания";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(22, 24);
      this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(118, 19);
      this.label3.TabIndex = 3;
      this.label3.Text = "Раздел (папка)";
      // 
      // memoEditDescrip
      // 
      this.memoEditDescrip.Location = new System.Drawing.Point(162, 83);
      this.memoEditDescrip.Margin = new System.Windows.Forms.Padding(2);
      this.memoEditDescrip.Name = "memoEditDescrip";
      this.memoEditDescrip.Size = new System.Drawing.Size(521, 138);
      this.memoEditDescrip.TabIndex = 2;
      // 
      // dateEditDataKn
      // 
      this.dateEditDataKn.EditValue = null;
      this.dateEditDataKn.Location = new System.Drawing.Point(162, 51);
      this.dateEditDataKn.Margin = new System.Windows.Forms.Padding(2);
      this.dateEditDataKn.Name = "dateEditDataKn";
      this.dateEditDataKn.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.dateEditDataKn.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.dateEditDataKn.Size = new System.Drawing.Size(521, 28);
      this.dateEditDataKn.TabIndex = 1;
      // 
      // comboBoxEditCKniga
      // 
      this.comboBoxEditCKniga.Location = new System.Drawing.Point(161, 19);
      this.comboBoxEditCKniga.Margin = new System.Windows.Forms.Padding(2);
      this.comboBoxEditCKniga.Name = "comboBoxEditCKniga";
      this.comboBoxEditCKniga.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus, "Добавить поддиректорию", -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
      this.comboBoxEditCKniga.Properties.DisplayMember = "name";
      this.comboBoxEditCKniga.Properties.TreeList = this.treeListLookUpEdit1TreeList;
      this.comboBoxEditCKniga.Properties.ValueMember = "n";
      this.comboBoxEditCKniga.Size = new System.Drawing.Size(521, 28);
      this.comboBoxEditCKniga.TabIndex = 0;
      this.comboBoxEditCKniga.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.comboBoxEditCKniga_ButtonClick);
      // 
      // treeListLookUpEdit1TreeList
      // 
      this.treeListLookUpEdit1TreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
      this.treeListLookUpEdit1TreeList.KeyFieldName = "n";
      this.treeListLookUpEdit1TreeList.Location = new System.Drawing.Point(0, 0);
      this.treeListLookUpEdit1TreeList.Name = "treeListLookUpEdit1TreeList";
      this.treeListLookUpEdit1TreeList.OptionsView.ShowColumns = false;
      this.treeListLookUpEdit1TreeList.OptionsView.ShowIndentAsRowStyle = true;
      this.treeListLookUpEdit1TreeList.OptionsView.ShowIndicator = false;
      this.treeListLookUpEdit1TreeList.OptionsView.ShowRoot = false;
      this.treeListLookUpEdit1TreeList.ParentFieldName = "parent";
      this.treeListLookUpEdit1TreeList.Size = new System.Drawing.Size(400, 200);
      this.treeListLookUpEdit1TreeList.TabIndex = 0;
      // 
      // treeListColumn1
      // 
      this.treeListColumn1.Caption = "treeListColumn1";
      this.treeListColumn1.FieldName = "name";
      this.treeListColumn1.Name = "treeListColumn1";
      this.treeListColumn1.Visible = true;
      this.treeListColumn1.VisibleIndex = 0;
      // 
      // contextMenuStrip1
      // 
      this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCalc,
            this.toolStripMenuItemExam,
            this.toolStripMenuItemOTC,
            this.toolStripMenuItemAddBlank,
            this.toolStripMenuItemLoadFile});
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new System.Drawing.Size(261, 164);
      // 
      // toolStripMenuItemCalc
      // 
      this.toolStripMenuItemCalc.Name = "toolStripMenuItemCalc";
      this.toolStripMenuItemCalc.Size = new System.Drawing.Size(260, 32);
      this.toolStripMenuItemCalc.Text = "ПЗ по расчету";
      // 
      // toolStripMenuItemExam
      // 
      this.toolStripMenuItemExam.Name = "toolStripMenuItemExam";
      this.toolStripMenuItemExam.Size = new System.Drawing.Size(260, 32);
      this.toolStripMenuItemExam.Text = "ПЗ по обследованию";
      // 
      // toolStripMenuItemOTC
      // 
      this.toolStripMenuItemOTC.Name = "toolStripMenuItemOTC";
      this.toolStripMenuItemOTC.Size = new System.Drawing.Size(260, 32);
      this.toolStripMenuItemOTC.Text = "ПЗ к ОТС";
      // 
      // toolStripMenuItemAddBlank
      // 
      this.toolStripMenuItemAddBlank.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemCalcBlank,
            this.ToolStripMenuItemExamBlank,
            this.ToolStripMenuItemOTCBlank,
            this.ToolStripMenuItemFileBlank});
      this.toolStripMenuItemAddBlank.Name = "toolStripMenuItemAddBlank";
      this.toolStripMenuItemAddBlank.Size = new System.Drawing.Size(260, 32);
      this.toolStripMenuItemAddBlank.Text = "Пустая страница";
      // 
      // ToolStripMenuItemCalcBlank
      // 
      this.ToolStripMenuItemCalcBlank.Name = "ToolStripMenuItemCalcBlank";
      this.ToolStripMenuItemCalcBlank.Size = new System.Drawing.Size(380, 34);
      this.ToolStripMenuItemCalcBlank.Tag = "0";
      this.ToolStripMenuItemCalcBlank.Text = "В раздел \"ПЗ по расчету\"";
      // 
      // ToolStripMenuItemExamBlank
      // 
      this.ToolStripMenuItemExamBlank.Name = "ToolStripMenuItemExamBlank";
      this.ToolStripMenuItemExamBlank.Size = new System.Drawing.Size(380, 34);
      this.ToolStripMenuItemExamBlank.Tag = "1";
      this.ToolStripMenuItemExamBlank.Text = "В раздел \"ПЗ по обследованию\"";
      // 
      // ToolStripMenuItemOTCBlank
      // 
      this.ToolStripMenuItemOTCBlank.Name = "ToolStripMenuItemOTCBlank";
      this.ToolStripMenuItemOTCBlank.Size = new System.Drawing.Size(380, 34);
      this.ToolStripMenuItemOTCBlank.Tag = "2";
      this.ToolStripMenuItemOTCBlank.Text = "В раздел \"ПЗ к ОТС\"";
      // 
      // ToolStripMenuItemFileBlank
      // 
      this.ToolStripMenuItemFileBlank.Name = "ToolStripMenuItemFileBlank";
      this.ToolStripMenuItemFileBlank.Size = new System.Drawing.Size(380, 34);
      this.ToolStripMenuItemFileBlank.Tag = "3";
      this.ToolStripMenuItemFileBlank.Text = "В раздел \"Прочие документы\"";
      // 
      // toolStripMenuItemLoadFile
      // 
      this.toolStripMenuItemLoadFile.Name = "toolStripMenuItemLoadFile";
      this.toolStripMenuItemLoadFile.Size = new System.Drawing.Size(260, 32);
      this.toolStripMenuItemLoadFile.Text = "Произвольный файл";
      // 
      // toolTip1
      // 
      this.toolTip1.ShowAlways = true;
      // 
      // ais7FormImageToKniga
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1525, 694);
      this.Controls.Add(this.panelPage1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
      this.Name = "ais7FormImageToKniga";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Перенос изображений в Книгу ИССО";
      this.panelPage1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.wizardToKniga)).EndInit();
      this.wizardToKniga.ResumeLayout(false);
      this.welcomeWizardPage1.ResumeLayout(false);
      this.completionWizardPage1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.memoEditSummary.Properties)).EndInit();
      this.wizardPagePhoto.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.panel5.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.peSelectNonePhoto)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.peSelectInvertPhoto)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.peSelectAllPhoto)).EndInit();
      this.panel10.ResumeLayout(false);
      this.panel10.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.wizardSettingsPage1.ResumeLayout(false);
      this.wizardSettingsPage1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditColor.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEditDelPhoto.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.memoEditDescrip.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dateEditDataKn.Properties.CalendarTimeProperties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dateEditDataKn.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditCKniga.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.treeListLookUpEdit1TreeList)).EndInit();
      this.contextMenuStrip1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Panel panelPage1;
    private DevExpress.XtraWizard.WizardControl wizardToKniga;
    private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage1;
    private DevExpress.XtraWizard.CompletionWizardPage completionWizardPage1;
    private DevExpress.XtraWizard.WizardPage wizardPagePhoto;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Panel panel5;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelPhoto;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCalc;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExam;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddBlank;
    private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemCalcBlank;
    private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemExamBlank;
    private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemFileBlank;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLoadFile;
    private System.Windows.Forms.PictureBox peSelectNonePhoto;
    private System.Windows.Forms.PictureBox peSelectInvertPhoto;
    private System.Windows.Forms.PictureBox peSelectAllPhoto;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOTC;
    private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemOTCBlank;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.Panel panel10;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.PictureBox pictureBox1;
    private DevExpress.XtraWizard.WizardPage wizardSettingsPage1;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private DevExpress.XtraEditors.MemoEdit memoEditDescrip;
    private DevExpress.XtraEditors.DateEdit dateEditDataKn;
    private DevExpress.XtraEditors.CheckEdit checkEditDelPhoto;
    private DevExpress.XtraEditors.MemoEdit memoEditSummary;
    private DevExpress.XtraEditors.TreeListLookUpEdit comboBoxEditCKniga;
    private DevExpress.XtraTreeList.TreeList treeListLookUpEdit1TreeList;
    private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
    private System.Windows.Forms.Label labelColor;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditColor;
  }
}
