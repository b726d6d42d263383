using AisDatabaseCore;
using Ais7UI.ClientInterface;
using System;
using System.Windows.Forms;
using Ais7UI;
using AisDatabaseCore.Drivers;

namespace AisClientModuleIssoView.Forms
{
    partial class ais7FormRemontEdit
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
            this.components = new System.ComponentModel.Container();
            this.contextMenuStripFormula = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmCut = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.labelIssoCount = new DevExpress.XtraEditors.LabelControl();
            this.gcWork = new DevExpress.XtraGrid.GridControl();
            this.gvWorks = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnIndUnit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnIndComment = new DevExpress.XtraGrid.Columns.GridColumn();
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.hideContainerRight = new DevExpress.XtraBars.Docking.AutoHideContainer();
            this.dockPanelCycle = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.vGridControlCycle = new DevExpress.XtraVerticalGrid.VGridControl();
            this.riSpinEditN = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.categoryRowCycle = new DevExpress.XtraVerticalGrid.Rows.CategoryRow();
            this.editorRow1 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.editorRow2 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.editorRow3 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.editorRow4 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.editorRow5 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.editorRow6 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.editorRow7 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.editorRow8 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.editorRow9 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.editorRow10 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.editorRow11 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.editorRow12 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonApply = new DevExpress.XtraEditors.SimpleButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.teNameFilter = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.cbRemType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbElem = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.simpleButtonAdd = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonDelete = new DevExpress.XtraEditors.SimpleButton();
            this.contextMenuStripFormula.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcWork)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvWorks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.hideContainerRight.SuspendLayout();
            this.dockPanelCycle.SuspendLayout();
            this.dockPanel1_Container.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vGridControlCycle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riSpinEditN)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teNameFilter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRemType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbElem.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStripFormula
            // 
            this.contextMenuStripFormula.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStripFormula.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmCut,
            this.tsmCopy,
            this.tsmPaste,
            this.toolStripSeparator1,
            this.toolStripMenuItem4,
            this.toolStripMenuItem5,
            this.toolStripMenuItem6,
            this.toolStripMenuItem7,
            this.toolStripMenuItem8,
            this.toolStripMenuItem9,
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripSeparator2,
            this.toolStripMenuItem10});
            this.contextMenuStripFormula.Name = "contextMenuStripFormula";
            this.contextMenuStripFormula.Size = new System.Drawing.Size(584, 400);
            // 
            // tsmCut
            // 
            this.tsmCut.Image = global::AisClientModuleIssoView.Properties.Resources.STD_cut;
            this.tsmCut.Name = "tsmCut";
            this.tsmCut.Size = new System.Drawing.Size(583, 32);
            this.tsmCut.Text = "Вырезать";
            // 
            // tsmCopy
            // 
            this.tsmCopy.Image = global::AisClientModuleIssoView.Properties.Resources.STD_copy;
            this.tsmCopy.Name = "tsmCopy";
            this.tsmCopy.Size = new System.Drawing.Size(583, 32);
            this.tsmCopy.Text = "Копировать";
            // 
            // tsmPaste
            // 
            this.tsmPaste.Image = global::AisClientModuleIssoView.Properties.Resources.STD_paste;
            this.tsmPaste.Name = "tsmPaste";
            this.tsmPaste.Size = new System.Drawing.Size(583, 32);
            this.tsmPaste.Text = "Вставить";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(580, 6);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(583, 32);
            this.toolStripMenuItem4.Tag = "ЗпРаб";
            this.toolStripMenuItem4.Text = "Вставить значение \"Заработная плата рабочих\"";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(583, 32);
            this.toolStripMenuItem5.Tag = "ЗпМаш";
            this.toolStripMenuItem5.Text = "Вставить значение \"Заработная плата машинистов\"";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(583, 32);
            this.toolStripMenuItem6.Tag = "СтМат";
            this.toolStripMenuItem6.Text = "Вставить значение \"Стоимость материалов\"";
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(583, 32);
            this.toolStripMenuItem7.Tag = "СтМех";
            this.toolStripMenuItem7.Text = "Вставить значение \"Стоимость использования механизмов\"";
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(583, 32);
            this.toolStripMenuItem8.Tag = "Накл";
            this.toolStripMenuItem8.Text = "Вставить значение \"Накладные расходы\"";
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(583, 32);
            this.toolStripMenuItem9.Tag = "Приб";
            this.toolStripMenuItem9.Text = "Вставить значение \"Прибыль\"";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(583, 32);
            this.toolStripMenuItem1.Tag = "НДС";
            this.toolStripMenuItem1.Text = "Вставить значение \"НДС\"";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(583, 32);
            this.toolStripMenuItem2.Tag = "Ксл";
            this.toolStripMenuItem2.Text = "Вставить значение \"Коэффициент сложности работ\"";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(580, 6);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Image = global::AisClientModuleIssoView.Properties.Resources.checkFormulaSmall;
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(583, 32);
            this.toolStripMenuItem10.Text = "Проверить формулу";
            // 
            // gridView1
            // 
            this.gridView1.Name = "gridView1";
            // 
            // gridView2
            // 
            this.gridView2.Name = "gridView2";
            // 
            // labelIssoCount
            // 
            this.labelIssoCount.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelIssoCount.Location = new System.Drawing.Point(4, 608);
            this.labelIssoCount.Margin = new System.Windows.Forms.Padding(4);
            this.labelIssoCount.Name = "labelIssoCount";
            this.labelIssoCount.Padding = new System.Windows.Forms.Padding(4);
            this.labelIssoCount.Size = new System.Drawing.Size(102, 27);
            this.labelIssoCount.TabIndex = 33;
            this.labelIssoCount.Text = "labelControl6";
            // 
            // gcWork
            // 
            this.gcWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcWork.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(4);
            this.gcWork.Location = new System.Drawing.Point(4, 96);
            this.gcWork.MainView = this.gvWorks;
            this.gcWork.Margin = new System.Windows.Forms.Padding(4);
            this.gcWork.Name = "gcWork";
            this.gcWork.Size = new System.Drawing.Size(1179, 512);
            this.gcWork.TabIndex = 37;
            this.gcWork.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvWorks});
            // 
            // gvWorks
            // 
            this.gvWorks.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumnIndUnit,
            this.gridColumnIndComment});
            this.gvWorks.DetailHeight = 512;
            this.gvWorks.FixedLineWidth = 3;
            this.gvWorks.GridControl = this.gcWork;
            this.gvWorks.Name = "gvWorks";
            this.gvWorks.OptionsBehavior.Editable = false;
            this.gvWorks.OptionsBehavior.ReadOnly = true;
            this.gvWorks.OptionsSelection.MultiSelect = true;
            this.gvWorks.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "Наименование работы";
            this.gridColumn1.FieldName = "n_rem";
            this.gridColumn1.MinWidth = 30;
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 0;
            this.gridColumn1.Width = 691;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = "Тип работы";
            this.gridColumn2.FieldName = "n_typrem";
            this.gridColumn2.MinWidth = 30;
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 1;
            this.gridColumn2.Width = 213;
            // 
            // gridColumnIndUnit
            // 
            this.gridColumnIndUnit.Caption = "Ед. изм.";
            this.gridColumnIndUnit.FieldName = "sn_unit_dime";
            this.gridColumnIndUnit.MinWidth = 30;
            this.gridColumnIndUnit.Name = "gridColumnIndUnit";
            this.gridColumnIndUnit.Visible = true;
            this.gridColumnIndUnit.VisibleIndex = 2;
            this.gridColumnIndUnit.Width = 100;
            // 
            // gridColumnIndComment
            // 
            this.gridColumnIndComment.Caption = "Комментарий к объему";
            this.gridColumnIndComment.FieldName = "ind_comment";
            this.gridColumnIndComment.MinWidth = 30;
            this.gridColumnIndComment.Name = "gridColumnIndComment";
            this.gridColumnIndComment.Visible = true;
            this.gridColumnIndComment.VisibleIndex = 3;
            this.gridColumnIndComment.Width = 219;
            // 
            // dockManager1
            // 
            this.dockManager1.AutoHideContainers.AddRange(new DevExpress.XtraBars.Docking.AutoHideContainer[] {
            this.hideContainerRight});
            this.dockManager1.Form = this;
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // hideContainerRight
            // 
            this.hideContainerRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.hideContainerRight.Controls.Add(this.dockPanelCycle);
            this.hideContainerRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.hideContainerRight.Location = new System.Drawing.Point(1183, 4);
            this.hideContainerRight.Margin = new System.Windows.Forms.Padding(4);
            this.hideContainerRight.Name = "hideContainerRight";
            this.hideContainerRight.Size = new System.Drawing.Size(28, 631);
            // 
            // dockPanelCycle
            // 
            this.dockPanelCycle.Controls.Add(this.dockPanel1_Container);
            this.dockPanelCycle.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanelCycle.ID = new System.Guid("39222123-e25a-4c75-8b98-c6446f7cf7dc");
            this.dockPanelCycle.Location = new System.Drawing.Point(0, 0);
            this.dockPanelCycle.Margin = new System.Windows.Forms.Padding(4);
            this.dockPanelCycle.Name = "dockPanelCycle";
            this.dockPanelCycle.Options.AllowDockBottom = false;
            this.dockPanelCycle.Options.AllowDockFill = false;
            this.dockPanelCycle.Options.AllowDockLeft = false;
            this.dockPanelCycle.Options.AllowDockTop = false;
            this.dockPanelCycle.Options.AllowFloating = false;
            this.dockPanelCycle.Options.FloatOnDblClick = false;
            this.dockPanelCycle.Options.ShowCloseButton = false;
            this.dockPanelCycle.Options.ShowMaximizeButton = false;
            this.dockPanelCycle.OriginalSize = new System.Drawing.Size(301, 200);
            this.dockPanelCycle.Padding = new System.Windows.Forms.Padding(3);
            this.dockPanelCycle.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.dockPanelCycle.SavedIndex = 0;
            this.dockPanelCycle.Size = new System.Drawing.Size(301, 631);
            this.dockPanelCycle.Text = "Изменить цикличность";
            this.dockPanelCycle.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            // 
            // dockPanel1_Container
            // 
            this.dockPanel1_Container.Controls.Add(this.panel2);
            this.dockPanel1_Container.Controls.Add(this.panel1);
            this.dockPanel1_Container.Location = new System.Drawing.Point(9, 30);
            this.dockPanel1_Container.Margin = new System.Windows.Forms.Padding(4);
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            this.dockPanel1_Container.Size = new System.Drawing.Size(286, 595);
            this.dockPanel1_Container.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.vGridControlCycle);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(286, 548);
            this.panel2.TabIndex = 1;
            // 
            // vGridControlCycle
            // 
            this.vGridControlCycle.BandsInterval = 3;
            this.vGridControlCycle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.vGridControlCycle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGridControlCycle.Location = new System.Drawing.Point(0, 0);
            this.vGridControlCycle.Margin = new System.Windows.Forms.Padding(4);
            this.vGridControlCycle.Name = "vGridControlCycle";
            this.vGridControlCycle.OptionsView.FixedLineWidth = 3;
            this.vGridControlCycle.OptionsView.MinRowAutoHeight = 15;
            this.vGridControlCycle.RecordWidth = 91;
            this.vGridControlCycle.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riSpinEditN});
            this.vGridControlCycle.RowHeaderWidth = 319;
            this.vGridControlCycle.Rows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.categoryRowCycle});
            this.vGridControlCycle.Size = new System.Drawing.Size(286, 548);
            this.vGridControlCycle.TabIndex = 12;
            // 
            // riSpinEditN
            // 
            this.riSpinEditN.AutoHeight = false;
            this.riSpinEditN.Mask.EditMask = "D";
            this.riSpinEditN.Mask.UseMaskAsDisplayFormat = true;
            this.riSpinEditN.Name = "riSpinEditN";
            // 
            // categoryRowCycle
            // 
            this.categoryRowCycle.ChildRows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.editorRow1,
            this.editorRow2,
            this.editorRow3,
            this.editorRow4,
            this.editorRow5,
            this.editorRow6,
            this.editorRow7,
            this.editorRow8,
            this.editorRow9,
            this.editorRow10,
            this.editorRow11,
            this.editorRow12});
            this.categoryRowCycle.Name = "categoryRowCycle";
            this.categoryRowCycle.Properties.Caption = "Помесячная цикличность нормативных работ";
            // 
            // editorRow1
            // 
            this.editorRow1.Name = "editorRow1";
            this.editorRow1.Properties.Caption = "Январь. Количество циклов";
            this.editorRow1.Properties.RowEdit = this.riSpinEditN;
            this.editorRow1.Tag = ((short)(1));
            // 
            // editorRow2
            // 
            this.editorRow2.Height = 25;
            this.editorRow2.Name = "editorRow2";
            this.editorRow2.Properties.Caption = "Февраль. Количество циклов";
            this.editorRow2.Properties.RowEdit = this.riSpinEditN;
            this.editorRow2.Tag = ((short)(2));
            // 
            // editorRow3
            // 
            this.editorRow3.Name = "editorRow3";
            this.editorRow3.Properties.Caption = "Март. Количество циклов";
            this.editorRow3.Properties.RowEdit = this.riSpinEditN;
            this.editorRow3.Tag = ((short)(3));
            // 
            // editorRow4
            // 
            this.editorRow4.Name = "editorRow4";
            this.editorRow4.Properties.Caption = "Апрель. Количество циклов";
            this.editorRow4.Properties.RowEdit = this.riSpinEditN;
            this.editorRow4.Tag = ((short)(4));
            // 
            // editorRow5
            // 
            this.editorRow5.Name = "editorRow5";
            this.editorRow5.Properties.Caption = "Май. Количество циклов";
            this.editorRow5.Properties.RowEdit = this.riSpinEditN;
            this.editorRow5.Tag = ((short)(5));
            // 
            // editorRow6
            // 
            this.editorRow6.Name = "editorRow6";
            this.editorRow6.Properties.Caption = "Июнь. Количество циклов";
            this.editorRow6.Properties.RowEdit = this.riSpinEditN;
            this.editorRow6.Tag = ((short)(6));
            // 
            // editorRow7
            // 
            this.editorRow7.Name = "editorRow7";
            this.editorRow7.Properties.Caption = "Июль. Количество циклов";
            this.editorRow7.Properties.RowEdit = this.riSpinEditN;
            this.editorRow7.Tag = ((short)(7));
            // 
            // editorRow8
            // 
            this.editorRow8.Name = "editorRow8";
            this.editorRow8.Properties.Caption = "Август. Количество циклов";
            this.editorRow8.Properties.RowEdit = this.riSpinEditN;
            this.editorRow8.Tag = ((short)(8));
            // 
            // editorRow9
            // 
            this.editorRow9.Name = "editorRow9";
            this.editorRow9.Properties.Caption = "Сентябрь. Количество циклов";
            this.editorRow9.Properties.RowEdit = this.riSpinEditN;
            this.editorRow9.Tag = ((short)(9));
            // 
            // editorRow10
            // 
            this.editorRow10.Name = "editorRow10";
            this.editorRow10.Properties.Caption = "Октябрь. Количество циклов";
            this.editorRow10.Properties.RowEdit = this.riSpinEditN;
            this.editorRow10.Tag = ((short)(10));
            // 
            // editorRow11
            // 
            this.editorRow11.Name = "editorRow11";
            this.editorRow11.Properties.Caption = "Ноябрь. Количество циклов";
            this.editorRow11.Properties.RowEdit = this.riSpinEditN;
            this.editorRow11.Tag = ((short)(11));
            // 
            // editorRow12
            // 
            this.editorRow12.Name = "editorRow12";
            this.editorRow12.Properties.Caption = "Декабрь. Количество циклов";
            this.editorRow12.Properties.RowEdit = this.riSpinEditN;
            this.editorRow12.Tag = ((short)(12));
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonApply);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 548);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(286, 47);
            this.panel1.TabIndex = 0;
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApply.Enabled = false;
            this.buttonApply.Location = new System.Drawing.Point(132, 4);
            this.buttonApply.Margin = new System.Windows.Forms.Padding(4);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(148, 34);
            this.buttonApply.TabIndex = 10;
            this.buttonApply.Text = "Применить";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.simpleButtonDelete);
            this.panel5.Controls.Add(this.simpleButtonAdd);
            this.panel5.Controls.Add(this.labelControl5);
            this.panel5.Controls.Add(this.teNameFilter);
            this.panel5.Controls.Add(this.labelControl4);
            this.panel5.Controls.Add(this.labelControl1);
            this.panel5.Controls.Add(this.cbRemType);
            this.panel5.Controls.Add(this.cbElem);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(4, 4);
            this.panel5.Margin = new System.Windows.Forms.Padding(4);
            this.panel5.Name = "panel5";
            this.panel5.Padding = new System.Windows.Forms.Padding(6);
            this.panel5.Size = new System.Drawing.Size(1179, 92);
            this.panel5.TabIndex = 40;
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(404, 18);
            this.labelControl5.Margin = new System.Windows.Forms.Padding(4);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(149, 19);
            this.labelControl5.TabIndex = 22;
            this.labelControl5.Text = "Группа конструкций";
            // 
            // teNameFilter
            // 
            this.teNameFilter.Location = new System.Drawing.Point(186, 51);
            this.teNameFilter.Margin = new System.Windows.Forms.Padding(4);
            this.teNameFilter.Name = "teNameFilter";
            this.teNameFilter.Size = new System.Drawing.Size(724, 28);
            this.teNameFilter.TabIndex = 21;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(18, 56);
            this.labelControl4.Margin = new System.Windows.Forms.Padding(4);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(142, 19);
            this.labelControl4.TabIndex = 20;
            this.labelControl4.Text = "Фрагмент названия";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(18, 18);
            this.labelControl1.Margin = new System.Windows.Forms.Padding(4);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(76, 19);
            this.labelControl1.TabIndex = 19;
            this.labelControl1.Text = "Тип работ";
            // 
            // cbRemType
            // 
            this.cbRemType.Location = new System.Drawing.Point(186, 13);
            this.cbRemType.Margin = new System.Windows.Forms.Padding(4);
            this.cbRemType.Name = "cbRemType";
            this.cbRemType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbRemType.Size = new System.Drawing.Size(208, 28);
            this.cbRemType.TabIndex = 17;
            // 
            // cbElem
            // 
            this.cbElem.EditValue = "";
            this.cbElem.Location = new System.Drawing.Point(568, 13);
            this.cbElem.Margin = new System.Windows.Forms.Padding(4);
            this.cbElem.Name = "cbElem";
            this.cbElem.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbElem.Properties.SeparatorChar = ';';
            this.cbElem.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cbElem.Size = new System.Drawing.Size(342, 28);
            this.cbElem.TabIndex = 18;
            // 
            // simpleButtonAdd
            // 
            this.simpleButtonAdd.ImageOptions.Image = global::AisClientModuleIssoView.Properties.Resources.addNew;
            this.simpleButtonAdd.Location = new System.Drawing.Point(917, 10);
            this.simpleButtonAdd.Name = "simpleButtonAdd";
            this.simpleButtonAdd.Size = new System.Drawing.Size(202, 34);
            this.simpleButtonAdd.TabIndex = 42;
            this.simpleButtonAdd.Text = "Добавить работы";
            // 
            // simpleButtonDelete
            // 
            this.simpleButtonDelete.ImageOptions.Image = global::AisClientModuleIssoView.Properties.Resources.deleteSmall;
            this.simpleButtonDelete.Location = new System.Drawing.Point(917, 48);
            this.simpleButtonDelete.Name = "simpleButtonDelete";
            this.simpleButtonDelete.Size = new System.Drawing.Size(202, 34);
            this.simpleButtonDelete.TabIndex = 43;
            this.simpleButtonDelete.Text = "Удалить работы";
            // 
            // ais7FormRemontEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
            this.ClientSize = new System.Drawing.Size(1215, 639);
            this.Controls.Add(this.gcWork);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.labelIssoCount);
            this.Controls.Add(this.hideContainerRight);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "ais7FormRemontEdit";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Редактирование работ нормативного содержания";
            this.contextMenuStripFormula.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcWork)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvWorks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.hideContainerRight.ResumeLayout(false);
            this.dockPanelCycle.ResumeLayout(false);
            this.dockPanel1_Container.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vGridControlCycle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riSpinEditN)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teNameFilter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbRemType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbElem.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


    }
}
