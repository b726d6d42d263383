/*
 * Runs the defect-editing page for one object. The page has a grid of defects and, for the focused
 * defect, a tree of its dated degree records with their parameter rows. Below them sit an editor
 * for the shown record's extra fields, a photo viewer and a calculation summary with a forecast
 * mode. Init builds the controls and wires their events. The data lives in per-object DataTables:
 * IDefect, IDefMod, IDefDescr and IFotoDefect, plus IFotoDefInfo with photo counts per defect and
 * date. Focus flows from the grid through reloadDataInForm4Defect to the tree, then through
 * reloadDefectInfo to the detail grid, whose Tag holds the shown record's date so edit handlers
 * can find its IDefMod row. DoSaveAll writes the tables parent first and DoCancelAll rejects them,
 * while deletions and photo clearing go to the database directly by SQL.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Ais7Sequrity;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars.Ribbon;
using AisDatabaseCore;
using DevExpress.XtraEditors;
using Ais7UI.ClientInterface;
using AisIssoCore;
using AisIssoCore.IssoTree;
using DevExpress.XtraBars;
using AisDatabaseCore.dbObjects;
using AisDatabaseCore.Drivers;
using AisClientModuleIssoView.Forms;
using Ais7UserConfig;
using Ais7PortalIntegration;
using System.Threading;
using System.Collections.Concurrent;
using Ais7Utils;
using Ais7IssoManagement;
using AisIssoManagementUI.IssoCalculateExt;
using AisIssoCore.DefectsTree;
using System.Linq.Expressions;
using Ais7UI;
using System.IO;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using ZaldeVex;
using AisDatabaseUI.Drivers.CatalogForms;
using System.Xml.XPath;
using Ais7UI.Forms;
using DevExpress.Utils.Menu;
using AisSysUtils;
using AisIssoEnum;

namespace AisClientModuleIssoView {
  public class aisIssoPartObject_I_DEFECT : aisIssoPartObject {
    /// <summary>
    /// Date confirmed in the last new-defect or new-record form. It is passed to the next
    /// ais7FormNewDefect so the form opens with that date. It stays MinValue until a form is first
    /// confirmed.
    /// </summary>
    protected DateTime newDefLastDate = DateTime.MinValue;
    /// <summary>
    /// Construction group code confirmed in the last new-defect form, fed back into the next one.
    /// It stays -1 until such a form is confirmed.
    /// </summary>
    protected int newdefLastCGrConstr = -1;
    public override System.String HelpAddress { get { return ".I_DEFECT";  } }

    /// <summary>
    /// Photo viewer for the focused degree record. It starts hidden, docks to the right of pnBottom
    /// in the normal layout and fills the page in image view.
    /// </summary>
    private ZaldeVex.zaldeVex defectFotoControl = new ZaldeVex.zaldeVex() { UserEnabled = true };
    protected GridControl mainGrid = new GridControl();
    /// <summary>
    /// Calculation objects for this object, created in Init and executed again by
    /// RefreshClcSummaryControl.
    /// </summary>
    protected AisIssoCore.ais7IssoCalculate[] clcObjects = null;
    /// <summary>
    /// Summary tree of calculation results. It shares the right side of the bottom panel with the
    /// photo viewer, and the two swap visibility in photo mode.
    /// </summary>
    protected Control issoClcSummaryControl = null;
    public ais7SpellChecker spellChecker = new ais7SpellChecker();
    /// <summary>
    /// Executes every calculation object and repaints the summary, going through Invoke when called
    /// off the UI thread. In forecast mode the selected row handles become the defects' NDef
    /// numbers and that array is passed to Execute; otherwise null is passed. For example, selected
    /// handles {0, 2} over rows with NDef 5 and 9 give {5, 9}. The update button is hidden
    /// afterwards because the results again match the selection. Both issoClcSummaryControl and
    /// clcObjects must already be set, so Init creates them before its first call.
    /// </summary>
    protected void RefreshClcSummaryControl() {
      if(issoClcSummaryControl.InvokeRequired)
        issoClcSummaryControl.Invoke(new Action(issoClcSummaryControl.Invalidate));
      else issoClcSummaryControl.Invalidate();
      int[] cGrConsrsSelected = null;
      if(bForecast.Checked) {
        cGrConsrsSelected = (mainGrid.MainView as GridView).GetSelectedRows();
        cGrConsrsSelected = cGrConsrsSelected.ToList().ConvertAll<int>(item => ((mainGrid.MainView as GridView).GetRow(item) as ais7DefectRowInTable).NDef).ToArray();
      }
      foreach(ais7IssoCalculate clcObj in clcObjects)
        clcObj.Execute(true,cGrConsrsSelected);
      sbUpdateForecast.Visible = false;
      if(issoClcSummaryControl.InvokeRequired)
        issoClcSummaryControl.Invoke(new Action(issoClcSummaryControl.Invalidate));
      else issoClcSummaryControl.Invalidate();
    }

    /// <summary>
    /// Defect classifier tree, fetched from the coordinator on each access. Here it is used to map
    /// a construction group code to its construction node for the filter.
    /// </summary>
    protected aisIssoDefectsTree IssoDefTree { get { return aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>(); } }
    /// <summary>
    /// Tree with one root node per dated IDefMod record of the focused defect. Each root's children
    /// are that date's IDefDescr parameter rows.
    /// </summary>
    TreeList treeDefModInfo = new TreeList();
    /// <summary>
    /// Vertical grid editing L_DEF, W_DEF, C_REM and V_REM of one record. Its Tag stores that
    /// record's date, and every editor handler uses the Tag to locate the IDefMod row it writes to.
    /// </summary>
    VGridControl gridDefInfo = new VGridControl();
    RepositoryItemMemoEdit editLDef = new RepositoryItemMemoEdit(), editWDef = new RepositoryItemMemoEdit();
    /// <summary>
    /// Index of the extra item added to the memo editor's context menu. It is -1 until
    /// BeforeShowMenu first adds it.
    /// </summary>
    int adParamsMenu = -1;
    RepositoryItemLookUpEdit editDRem = new RepositoryItemLookUpEdit();
    RepositoryItemSpinEdit sEdit = new RepositoryItemSpinEdit();
    /// <summary>
    /// Ribbon filter over construction groups. Its checked ids and its "all items" state decide
    /// which IDefect rows reloadDataInForm shows.
    /// </summary>
    protected ais7RibbonListFilter defectsFilter;
    /// <summary>
    /// Working tables for this object. IDefect, IDefMod and IDefDescr come from LoadData.
    /// IFotoDefect receives photo rows per defect on demand. IFotoDefInfo holds photo counts per
    /// defect and date. SDefect is the S_DEFECT table used when building grid rows.
    /// </summary>
    System.Data.DataTable IDefect = null, SDefect = null, IDefMod = null, IDefDescr = null, IFotoDefInfo = null, IFotoDefect = null;
    protected BarButtonItem bNewDefMod = ais7ClientInterfaceControls.CreateButton("Добавить степень развития дефекта", "Добавить новую запись степени развития для текущего дефекта", AisClientModuleIssoView.Properties.Resources.addHistory);
    protected BarButtonItem bDeleteDefMod = ais7ClientInterfaceControls.CreateButton("Удалить степень развития дефекта", "Удалить текущую запись степени развития текущего дефекта", AisClientModuleIssoView.Properties.Resources.delHistory);
    protected BarCheckItem bForecast = ais7ClientInterfaceControls.CreateCheckButton("Прогноз состояния", "Включить/выключить режим прогноза состояния ИССО", null, AisClientModuleIssoView.Properties.Resources.bullet_question);
    /// <summary>
    /// Button laid over the summary in forecast mode. While it is visible, the shown results are
    /// out of date for the current selection, and the summary's cell painter greys them out.
    /// </summary>
    protected SimpleButton sbUpdateForecast = new SimpleButton() { Text = "Обновить", Width = 180, Height = 80, Visible = false };
    protected BarButtonGroup addRemoveBGroup = new BarButtonGroup();
    protected BarStaticItem item1 = new BarStaticItem() { Caption = " " };
    protected BarStaticItem item2 = new BarStaticItem() { Caption = "Редактирование дефектов " };
    protected BarCheckItem bFotoDef = ais7ClientInterfaceControls.CreateCheckButton("Фотографии дефектов","Просмотр и редактирование фотографий дефектов",null,AisClientModuleIssoView.Properties.Resources.fotoDefect);
    protected BarButtonItem bLoadFoto = ais7ClientInterfaceControls.CreateButton("Загрузить","Загрузить изображение с диска" ,AisClientModuleIssoView.Properties.Resources.open);
    protected BarButtonItem bSaveFoto = ais7ClientInterfaceControls.CreateButton("Сохранить","Сохранить изображение в файл на диске" ,AisClientModuleIssoView.Properties.Resources.save);
    protected BarButtonItem bClearFoto  = ais7ClientInterfaceControls.CreateButton("Очистить","Очистить текущее изображение",AisClientModuleIssoView.Properties.Resources.clear);
    protected BarButtonItem bZoomIn = ais7ClientInterfaceControls.CreateButton("Увеличить масштаб",null,AisClientModuleIssoView.Properties.Resources.zoomIn);
    protected BarButtonItem bZoomOut = ais7ClientInterfaceControls.CreateButton("Уменьшить масштаб", null, AisClientModuleIssoView.Properties.Resources.zoomOut);
    protected BarButtonItem bZoom100 = ais7ClientInterfaceControls.CreateButton("Реальный размер", null, AisClientModuleIssoView.Properties.Resources.zoom100);
    protected BarButtonItem bZoomFit = ais7ClientInterfaceControls.CreateButton("Вписать в окно", null, null,AisClientModuleIssoView.Properties.Resources.zoomFitBig);

    private DevExpress.XtraVerticalGrid.Rows.BaseRow rowLDef, rowWDef;
    private DevExpress.XtraVerticalGrid.Rows.EditorRow rowRemRab=new EditorRow(), rowRemRabVolume=new EditorRow();
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup grpDefect;
    /// <summary>
    /// Default shows the defect grid and bottom panel; ImageView lets the photo viewer fill the
    /// whole page.
    /// </summary>
    protected enum ViewMode { Default, ImageView }
    protected ViewMode viewMode = ViewMode.Default;
    /// <summary>
    /// Context-menu item that toggles the view mode. SetViewMode switches its text between expand
    /// and collapse.
    /// </summary>
    protected ToolStripItem tsiChangeView = null;
    /// <summary>
    /// In ImageView the focused row handle is saved in lastRow before mainPanel is removed, and the
    /// viewer is re-docked to fill the page. Default puts mainPanel back, docks the viewer at the
    /// right of pnBottom again and restores the saved focus. The photo toggle is disabled while in
    /// ImageView, so photo mode cannot hide a viewer that fills the page. This relies on
    /// tsiChangeView, which Init creates near its end.
    /// </summary>
    protected void SetViewMode(ViewMode viewMode) {
      this.viewMode = viewMode;
      switch(viewMode) {
        case ViewMode.Default:
          this.Controls.Remove(defectFotoControl);
          this.Controls.Add(mainPanel);
          defectFotoControl.Dock = DockStyle.Right;
          pnBottom.Controls.Add(defectFotoControl);
          tsiChangeView.Text = "Развернуть изображение";
          (mainGrid.FocusedView as GridView).FocusedRowHandle = lastRow;
          break;
        case ViewMode.ImageView:
          lastRow = (mainGrid.FocusedView as GridView).FocusedRowHandle;
          Controls.Remove(mainPanel);

          pnBottom.Controls.Remove(defectFotoControl);
          defectFotoControl.Dock = DockStyle.Fill;
          Controls.Add(defectFotoControl);
          tsiChangeView.Text = "Свернуть изображение";
          break;
      }
      // After either switch the image is fitted to the viewer's new size and the viewer takes
      // focus so keyboard zoom works at once.
      defectFotoControl.FitToScreen();
      defectFotoControl.Focus();
      bFotoDef.Enabled = this.viewMode== ViewMode.Default;
      aisUICoordinator.Instance.ApplicationRibbon.Refresh();
    }

    /// <summary>
    /// Row handle saved on entering image view. CurDefRow also uses it as an index into the grid's
    /// data list when the view reports no focused row; -1 means none.
    /// </summary>
    protected int lastRow = -1;

    public aisIssoPartObject_I_DEFECT(aisIssoViewForm form)
        : base(form)
    {
      // Only multi-selection of the base class's root grid is set here; everything else waits for
      // Init, which needs the object and ribbon.
      rootGrid.MultiSelect = false;
    }

    /// <summary>
    /// mainPanel holds the defect grid, a splitter and pnBottom, and image view takes it out of the
    /// page. pnBottom holds the tree, the detail grid, the summary and the photo viewer.
    /// </summary>
    Panel mainPanel = new Panel() { Dock = DockStyle.Fill };
    Panel pnBottom = new Panel();
    /// <summary>
    /// Builds the page for one object, and the order of steps matters. The calculation objects and
    /// summary control exist before the first RefreshClcSummaryControl. The filter is created
    /// before reloadDataFromDB rebuilds its item list. SDefect is loaded before reloadDataInForm,
    /// which builds grid rows from it. The wiring makes grid focus reload the tree, tree focus
    /// reload the detail grid and photo, and editor changes write to the IDefMod row of the date in
    /// gridDefInfo.Tag.
    /// </summary>
    public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon) {
      Object = myObject;
      this.CIsso = CIsso;
      this.ribbon = ribbon;

      clcObjects = AisIssoCore.ais7IssoCalculate.GetObjects(CIsso,true).ToArray();

      // Asks the security module for access to this object's group. With full access the group is
      // locked for this user; otherwise the returned text becomes the form's access message.
      lockGroupByAnotherUser = aisAppCoordinator.Instance.GetModule<IaisSequrity>().GetIssoAccess(CIsso,new aisSequrityServerModule.accessParams() { groupName = Object.NodeTable.Name });
      if(lockGroupByAnotherUser.Item1 == aisAccess.FullAccess) lockIssoGroup(); else myModuleForm.AccessString = lockGroupByAnotherUser.Item2;

      issoClcSummaryControl = AisIssoManagementUI.IssoCalculateExt.aisIssoCalculateUI.GetSummaryControl(CIsso, clcObjects,false);
      // The first calculation runs while bForecast is still unchecked, so null is passed and the
      // not-yet-filled grid is never read.
      RefreshClcSummaryControl();
      issoClcSummaryControl.Dock = DockStyle.Right;
      (issoClcSummaryControl as TreeList).CustomDrawNodeCell += (sender, e) => {
        if(bForecast.Checked && e.Column.VisibleIndex > 0)
          e.Appearance.ForeColor = Color.Orange;
        else
          e.Appearance.ForeColor = SystemColors.WindowText;
        e.Appearance.Options.UseForeColor = true;
        if(sbUpdateForecast.Visible) {
          if(e.Column.VisibleIndex > 0 && e.CellText.Length>0) e.CellText = "-";
          e.Appearance.ForeColor = (issoClcSummaryControl as TreeList).Appearance.FocusedRow.ForeColor.Blend(System.Drawing.Color.White, 0.5);
        } else
          e.Appearance.ForeColor = (issoClcSummaryControl as TreeList).Appearance.FocusedRow.ForeColor;
      };
      issoClcSummaryControl.Controls.Add(sbUpdateForecast);
      sbUpdateForecast.Parent = issoClcSummaryControl;
      sbUpdateForecast.Click += (sender, e) => RefreshClcSummaryControl();
      // Keeps the update button centred over the summary. For a 400×300 control and the 180×80
      // button, the location is ((400−180)/2, (300−80)/2) = (110, 110).
      issoClcSummaryControl.Resize += (sender, e) => sbUpdateForecast.Location = new Point((issoClcSummaryControl.Width - sbUpdateForecast.Width) / 2, (issoClcSummaryControl.Height - sbUpdateForecast.Height) / 2) ;
      myModuleForm.IssoModule.AddBarItem(bDeleteRow);
      myModuleForm.IssoModule.AddBarItem(item1);
      myModuleForm.IssoModule.AddBarItem(item2);
      myModuleForm.IssoModule.AddBarItem(bNewDefMod);
      myModuleForm.IssoModule.AddBarItem(bDeleteDefMod);
      myModuleForm.IssoModule.AddBarItem(bForecast);
      // The add and delete defect buttons appear only with full access to the node's table. The
      // record add and delete buttons below need full access to I_DEF_MOD instead.
      if(myObject.NodeTable.Access == aisAccess.FullAccess) {
        bDeleteRow.Visibility = BarItemVisibility.Always;
        bNewRow.Visibility = BarItemVisibility.Always;
      }
      aisDbTable secTable = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo("I_DEF_MOD");
      if(secTable.Access == aisAccess.FullAccess) {
        bNewDefMod.Visibility = BarItemVisibility.Always;
        bDeleteDefMod.Visibility = BarItemVisibility.Always;
      }
      treeDefModInfo.OptionsBehavior.Editable = false;
      // Save and undo are hidden when neither kind of add button became visible, since nothing
      // could then be changed here.
      if(bNewRow.Visibility != BarItemVisibility.Always && bNewDefMod.Visibility != BarItemVisibility.Always) {
        bSaveChanges.Visibility = BarItemVisibility.Never;
        bUndoChanges.Visibility = BarItemVisibility.Never;
      }
      // Group 0 carries the node caption, later extended with counts by UpdateTitle, plus the
      // filter. Group 1 holds the photo buttons, and AlignButtons fills both groups.
      myGroups = new List<RibbonPageGroup>();
      grpDefect = new RibbonPageGroup(myObject.NodeTable.Caption) { ShowCaptionButton = false };
      myGroups.Add(grpDefect);
      myGroups.Add(new RibbonPageGroup("Фотографии дефектов") { ShowCaptionButton = false });

      Dock = DockStyle.Fill;
      // The base-class data set gets the node's own table and each child table in view, all loaded
      // for this object.
      rootTable = LoadData(myObject.NodeTable.Name, CIsso);
      myDataSet.Tables.Add(rootTable);
      foreach(aisIssoTreeTable dbTable in myObject.ChildrenInView)
        myDataSet.Tables.Add(LoadData(dbTable.NodeTable.Name, CIsso));

      Controls.Add(mainPanel);
      mainPanel.Controls.Clear();

      mainGrid.Dock = DockStyle.Fill;
      GridView gGridMainView = new GridView();
      // Turning forecast on shows the update button and allows multi-row selection. Turning it off
      // hides the button and recalculates with no selection. The group title then gains or drops
      // the selected count.
      bForecast.CheckedChanged += (sender, e) => {
        if(bForecast.Checked)
          sbUpdateForecast.Show();
        else {
          sbUpdateForecast.Hide();
          RefreshClcSummaryControl();
        }
        issoClcSummaryControl.Invalidate();
        gGridMainView.OptionsSelection.MultiSelect = bForecast.Checked;
        UpdateTitle();
      };
      // In forecast mode a selection change only marks the summary stale and updates the count.
      // Recalculation waits for the update button, so selecting many rows does not run the
      // calculation each time.
      gGridMainView.SelectionChanged += (sender, e) => {
        if(bForecast.Checked) {
          sbUpdateForecast.Show(); 
          issoClcSummaryControl.Invalidate();
          UpdateTitle();
        }
      };
      gGridMainView.Name = "gridControlMainView";
      mainGrid.MainView = gGridMainView;
      mainGrid.ViewCollection.Add(gGridMainView);
      // Passes the focused record on to the base class's handler. A second FocusedRowChanged
      // handler, added further down, rebuilds the degree tree.
      gGridMainView.FocusedRowChanged += (sender, e) => ExecFocusedRecordChanged(new ais7GridControl.ais7RowArgs(gGridMainView.GetDataRow(e.FocusedRowHandle), null));

      mainPanel.Controls.Add(mainGrid);

      // Underline font created on first use inside the closure and reused for every later cell.
      System.Drawing.Font underlineFont = null;
      // Draws defect grid cells. Column clN is underlined for rows whose Life flag is set. Column
      // clUser shows the portal user name for mUser, followed by " от dd.MM.yyyy" when mDate is
      // set. If the portal module is absent or the lookup throws, the placeholder text stays.
      gGridMainView.CustomDrawCell += (sender, e) => {
        ais7DefectRowInTable row = (ais7DefectRowInTable)gGridMainView.GetRow(e.RowHandle);
        if(row.Life && e.Column.Name == "clN")
          e.Appearance.Font = underlineFont ?? (underlineFont = new System.Drawing.Font(e.Appearance.Font, FontStyle.Underline));
        if(e.Column.Name =="clUser" && row.mUser != 0) {
          string userName = "[нет данных]";
          IaisPortalIntegration portalIntegration = aisAppCoordinator.Instance.GetModule<IaisPortalIntegration>();
          if(portalIntegration != null) {
            try {
              userName = portalIntegration.PortalUserInfo(row.mUser, UserSource.Job).ToString();
            } catch { }
          }
          e.DisplayText = userName + (row.mDate != DateTime.MinValue?" от " + row.mDate.ToString("dd.MM.yyyy"):"");
        }
      };

      SplitterControl spcBottom = new SplitterControl();
      spcBottom.Dock = DockStyle.Bottom;
      mainPanel.Controls.Add(spcBottom);

      pnBottom.Dock = DockStyle.Bottom;
      mainPanel.Controls.Add(pnBottom);

      // The bottom panel is 300 units converted for the screen's scaling by ConvertWithScale.
      pnBottom.Height = aisWindowsUI.ConvertWithScale(300, pnBottom.CreateGraphics());

      Panel pnLeft = new Panel();
      pnLeft.Dock = DockStyle.Fill;
      pnBottom.Controls.Add(pnLeft);

      SplitterControl spc = new SplitterControl();
      spc.Dock = DockStyle.Right;
      pnBottom.Controls.Add(spc);

      pnBottom.Controls.Add(issoClcSummaryControl);
      // The viewer starts hidden with the summary's width on the same dock side, so toggling photo
      // mode swaps them in place. A double-click on it toggles image view.
      defectFotoControl.Visible = false;
      defectFotoControl.Width = issoClcSummaryControl.Width;
      defectFotoControl.Dock = DockStyle.Right;
      pnBottom.Controls.Add(defectFotoControl);
      defectFotoControl.DoubleClick += (sender, e) => SetViewMode(viewMode == ViewMode.Default ? ViewMode.ImageView : ViewMode.Default);

      gridDefInfo.Dock = DockStyle.Bottom;
      treeDefModInfo.Dock = DockStyle.Fill;
      pnLeft.Controls.Add(treeDefModInfo);

      SplitterControl spcDefInfo = new SplitterControl();
      spcDefInfo.Dock = DockStyle.Bottom;
      pnLeft.Controls.Add(spcDefInfo);

      pnLeft.Controls.Add(gridDefInfo);

      defectsFilter = new ais7RibbonListFilter(aisUICoordinator.Instance.ApplicationRibbon, "Фильтр", "Настройка фильтра для отображения дефектов сооружения");
      defectsFilter.AllItemsText = "Все дефекты в т.ч. устраненные";
      // Filter changes rebuild the grid and try to keep the same defect focused.
      defectsFilter.FilterChanged += (sender, e) => reloadDataInForm(CurDefect);

      ais7DefectRowInTable.PrepareDefectsGrid(mainGrid);
      (mainGrid.Views[0] as GridView).ColumnFilterChanged += (sender, e) => reloadDataInForm4Defect();
      gGridMainView.FocusedRowChanged += (sender, e) => reloadDataInForm4Defect();
      Graphics graphics = Graphics.FromHwnd(gridDefInfo.Handle);

      rowLDef = new EditorRow();
      rowWDef = new EditorRow();

      // Minimum row height is the measured height of one line of text plus 5 pixels. The two memo
      // rows below get twice that.
      gridDefInfo.OptionsView.MinRowAutoHeight = Convert.ToInt32(graphics.MeasureString("T", gridDefInfo.Font).Height + 5);
      gridDefInfo.Rows.Add(new CategoryRow("Дополнительные характеристики дефекта"));
      // Editing in the detail grid is turned off unless the base class allows editing.
      if(!AllowEdit)
        gridDefInfo.OptionsBehavior.Editable = false;
      rowLDef.Properties.Caption = "Локализация";
      editLDef.NullText = "[локализация не указана]";
      rowLDef.Properties.RowEdit = editLDef;
      rowLDef.Height = gridDefInfo.OptionsView.MinRowAutoHeight * 2;
      gridDefInfo.Rows[0].ChildRows.Add(rowLDef);
      editLDef.EditValueChangedDelay = 1000;

      rowWDef.Properties.Caption = "Дополнительная информация";
      editWDef.NullText = "[дополнительной информации нет]";
      rowWDef.Properties.RowEdit = editWDef;
      rowWDef.Height = gridDefInfo.OptionsView.MinRowAutoHeight * 2;
      gridDefInfo.Rows[0].ChildRows.Add(rowWDef);

      gridDefInfo.Rows.Add(new CategoryRow("Характеристика дефекта по ремонтопригодности"));
      rowRemRab.Properties.Caption = "Прямая ремонтная работа";
      editDRem.NullText = "[нет данных]";
      rowRemRab.Properties.RowEdit = editDRem;
      rowRemRab.Height = gridDefInfo.OptionsView.MinRowAutoHeight;
      gridDefInfo.Rows[1].ChildRows.Add(rowRemRab);
      (rowRemRab.Properties.RowEdit as RepositoryItemLookUpEdit).DataSource = ais7DefRemontRab.GetList();
      (rowRemRab.Properties.RowEdit as RepositoryItemLookUpEdit).ValueMember = "cRem";
      (rowRemRab.Properties.RowEdit as RepositoryItemLookUpEdit).DisplayMember = "nRem";
      (rowRemRab.Properties.RowEdit as RepositoryItemLookUpEdit).Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("nRem", "Прямая ремонтная работа"));
      (rowRemRab.Properties.RowEdit as RepositoryItemButtonEdit).Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton());
      (rowRemRab.Properties.RowEdit as RepositoryItemLookUpEdit).ButtonClick+=(sender, e)=> {
        // Opens the S_REM catalog form in select-and-include mode. It passes the object, the
        // current repair code (-1 if empty), the defect code and the construction group. The first
        // item returned becomes the row value, and UpdateVolumeRow applies it to the IDefMod row
        // inside a data-update bracket so the grid redraws once.
        if(e.Button.Index == 1) {
          int rid = -1;
          if(rowRemRab.Properties.Value != null && rowRemRab.Properties.Value!=DBNull.Value)
            rid =Convert.ToInt32(rowRemRab.Properties.Value);
          AisSysUtils.aisListItem<int>[] result= aisAppCoordinator.Instance.GetModule<AisDatabaseUI.aisDatabaseUI>().ShowForm(myModuleForm.IssoModule,
            ais7CatalogFormMode.SelectAndInclude,
            new object[] { CIsso, rid, CurDefRow.CDefect, CurDefRow.CGrConstr }, aisDataTableDriver.Create("S_REM").GetType());
          if(result != null) {
            gridDefInfo.BeginDataUpdate();
            rowRemRab.Properties.Value = result.First().Id;
            UpdateVolumeRow(rowRemRab.Properties.RowEdit as RepositoryItemLookUpEdit);
            gridDefInfo.EndDataUpdate();
          }
        }
      };
      // The repair row is one measured line plus 15 pixels tall; the volume row copies this height
      // further down.
      float indent = gridDefInfo.CreateGraphics().MeasureString("1", gridDefInfo.Font).Height;
      rowRemRab.Height = (int)(indent + 15);

      rowRemRabVolume.Properties.Caption = "Объем ремонтной работы";
      rowRemRabVolume.Enabled = false;

      // Volume editor with no spin buttons, taking a fractional value shown with three decimals.
      sEdit.Buttons.Clear();
      sEdit.IsFloatValue = true;
      sEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
      sEdit.Mask.EditMask = "F3";
      sEdit.Mask.UseMaskAsDisplayFormat = true;
      sEdit.ValidateOnEnterKey = true;
      // Rejects a non-empty value of zero or less, while an empty field passes so the volume can
      // be cleared. When a value is rejected, the grid shows the error text set in the handler
      // below. For example, typing 0 is refused and 0.5 is accepted.
      sEdit.Validating += (sender, e) => {
        e.Cancel = (sender as DevExpress.XtraEditors.SpinEdit).Text!=null&&(sender as DevExpress.XtraEditors.SpinEdit).Text!="" && (sender as DevExpress.XtraEditors.SpinEdit).Value <= 0;
      };
      gridDefInfo.ValidatingEditor += (sender, e) => {
        e.ErrorText = "Объем рем. работы должен быть больше нуля";
      };
      gridDefInfo.Resize += (sender, e) => {
        // The record column fills the grid's width minus the row header, a vertical scrollbar and
        // 10 pixels.
        gridDefInfo.RecordWidth = gridDefInfo.Width - gridDefInfo.RowHeaderWidth - SystemInformation.VerticalScrollBarWidth-10;
      };
      rowRemRabVolume.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      rowRemRabVolume.Appearance.Options.UseTextOptions = true;

      rowRemRabVolume.Height = gridDefInfo.OptionsView.MinRowAutoHeight;
      rowRemRabVolume.Properties.RowEdit = sEdit;
      gridDefInfo.Rows[1].ChildRows.Add(rowRemRabVolume);
      gridDefInfo.OptionsView.AutoScaleBands = true;

      // Choosing a repair in the dropdown applies it to the current record through
      // UpdateVolumeRow.
      rowRemRab.Properties.RowEdit.EditValueChanged += (sender, e) => {
        UpdateVolumeRow(sender as LookUpEdit);
      };

      // Writes a positive volume into V_REM of the IDefMod row for the focused defect and the date
      // in gridDefInfo.Tag. It writes only when the value differs from the stored one, then
      // enables save and undo. It assumes such a row exists, because filterTable(...)[0] throws
      // when none matches.
      sEdit.EditValueChanged += (sender, e) => {
        DataRow defMode = filterTable(IDefMod, CurDefRow.NDef, Convert.ToDateTime(gridDefInfo.Tag))[0];
        if((defMode["V_REM"] == DBNull.Value || Convert.ToDouble(defMode["V_REM"]) != (double)(sender as SpinEdit).Value) && (sender as SpinEdit).Value > 0) {
          defMode["V_REM"] = (sender as DevExpress.XtraEditors.SpinEdit).Text==null || (sender as DevExpress.XtraEditors.SpinEdit).Text=="" ? DBNull.Value : (object)(sender as SpinEdit).Value;
          bSaveChanges.Enabled = true; bUndoChanges.Enabled = true;
          aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }
      };

      ais7ClientInterfaceControls.UpdateGridControlView(gridDefInfo, false);
      rowRemRabVolume.Height = rowRemRab.Height;

      gridDefInfo.RowHeaderWidth = 200;
      gridDefInfo.RecordWidth = 450;
      // Detail grid height covers the two category rows, the two memo rows, the two repair rows
      // and 15 pixels of margin.
      gridDefInfo.Height = gridDefInfo.OptionsView.MinRowAutoHeight * 2 + rowLDef.Height * 2 + rowRemRabVolume.Height * 2 + 15;

      // Writes the memo text to L_DEF of the shown record only when it differs from the stored
      // text, so an unchanged value does not enable save.
      editLDef.EditValueChanged += (sender, e) => {
        DataRow row = filterTable(IDefMod, CurDefRow.NDef, Convert.ToDateTime(gridDefInfo.Tag))[0];
        if(row["L_DEF"].ToString() != (sender as DevExpress.XtraEditors.MemoEdit).Text) {
          row["L_DEF"] = (sender as DevExpress.XtraEditors.MemoEdit).Text;
          bSaveChanges.Enabled = true; bUndoChanges.Enabled = true;
          aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }
      };
      // Same pattern as the location memo, for W_DEF.
      editWDef.EditValueChanged += (sender, e) => {
        DataRow row = filterTable(IDefMod, CurDefRow.NDef, Convert.ToDateTime(gridDefInfo.Tag))[0];
        if(row["W_DEF"].ToString() != (sender as DevExpress.XtraEditors.MemoEdit).Text) {
          row["W_DEF"] = (sender as DevExpress.XtraEditors.MemoEdit).Text;
          bSaveChanges.Enabled = true; bUndoChanges.Enabled = true;
          aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }
      };
      editWDef.DoubleClick += repositoryItemMemoEditWdef_DoubleClick;
      // Adds the "additional parameters" menu item once and remembers its index. It is enabled
      // only when the focused defect's classifier item has a non-empty wDef list to choose from.
      editWDef.BeforeShowMenu += (sender, e) => {
        if(adParamsMenu == -1)
          adParamsMenu = e.Menu.Items.Add(new DXMenuItem("Дополняющие параметры", repositoryItemMemoEditWdef_DoubleClick));
        e.Menu.Items[adParamsMenu].Enabled = CurDefRow != null && CurDefRow.DefectItem != null && !string.IsNullOrEmpty(CurDefRow.DefectItem.wDef);
      };

      // Image 0 marks root nodes (dated records) and image 1 their parameter children, as assigned
      // in reloadDataInForm4Defect.
      ImageList images = new ImageList();
      images.ImageSize = new System.Drawing.Size(16, 16);
      images.ColorDepth = ColorDepth.Depth32Bit;
      images.Images.Add(Properties.Resources.clock);
      images.Images.Add(Properties.Resources.imgNull);
      treeDefModInfo.StateImageList = images;

      RepositoryItemSpinEdit seEdit = new RepositoryItemSpinEdit();
      seEdit.IsFloatValue = false;
      seEdit.Buttons.Clear();
      RepositoryItemSpinEdit seBR = new RepositoryItemSpinEdit();
      seBR.IsFloatValue = false;
      seBR.Buttons.Clear();
      seBR.ReadOnly = true;
      RepositoryItemSpinEdit seEdit2 = new RepositoryItemSpinEdit();
      seEdit2.IsFloatValue = true;
      seEdit2.Buttons.Clear();
      seEdit2.Mask.EditMask = "F3";
      seEdit2.Mask.UseMaskAsDisplayFormat = true;
      // Tree columns by collection index: 0 is the parameter description, 1 the value with three
      // decimals, and 2–5 the narrow columns cl1B, cl1D, cl1R and cl1G. Root nodes write their
      // summary strings to indexes 2–5.
      var column = treeDefModInfo.Columns.Add();
      column.VisibleIndex = 0;
      column.Width = 380;
      column.Caption = "Степень развития. Определяющие параметры";
      column.OptionsColumn.ReadOnly = true;

      var column1 = treeDefModInfo.Columns.Add();
      column1.VisibleIndex = 1;
      column1.Width = 90;
      column1.OptionsColumn.FixedWidth = true;
      column1.Caption = "Значение";
      column1.ColumnEdit = seEdit2;
      column1.OptionsColumn.ReadOnly = true;

      var column2 = treeDefModInfo.Columns.Add();
      column2.Caption = "Б";
      column2.VisibleIndex = 2;
      column2.Width = 50;
      column2.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      column2.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      column2.OptionsColumn.ReadOnly = true;

      var column4 = treeDefModInfo.Columns.Add();
      column4.Caption = "Д";
      column4.VisibleIndex = 4;
      column4.Width = 50;
      column4.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      column4.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      column4.OptionsColumn.ReadOnly = true;

      var column6 = treeDefModInfo.Columns.Add();
      column6.Caption = "Р";
      column6.VisibleIndex = 6;
      column6.Width = 50;
      column6.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      column6.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      column6.OptionsColumn.ReadOnly = true;

      var column7 = treeDefModInfo.Columns.Add();
      column7.Caption = "Г";
      column7.VisibleIndex = 8;
      column7.Width = 50;
      column7.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      column7.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

      // Each column's design width is kept in its Tag so reloadDefectInfo can restore the widths
      // when it resets the layout.
      foreach(TreeListColumn col in treeDefModInfo.Columns)
        col.Tag = col.Width;

      column.OptionsColumn.AllowSort = column2.OptionsColumn.AllowSort = column1.OptionsColumn.AllowSort = false;
      column.OptionsColumn.AllowMove = column2.OptionsColumn.AllowMove = column1.OptionsColumn.AllowMove = column4.OptionsColumn.AllowMove = column6.OptionsColumn.AllowMove = column7.OptionsColumn.AllowMove = false;
      column2.OptionsColumn.FixedWidth = true;
      column2.OptionsColumn.AllowSort = false;
      column1.OptionsColumn.FixedWidth = true;
      column1.OptionsColumn.AllowSort = false;
      column4.OptionsColumn.FixedWidth = true;
      column4.OptionsColumn.AllowSort = false;
      column6.OptionsColumn.FixedWidth = true;
      column6.OptionsColumn.AllowSort = false;
      column7.OptionsColumn.FixedWidth = true;
      column7.OptionsColumn.AllowSort = false;

      column2.Name = "cl1B";
      column4.Name = "cl1D";
      column6.Name = "cl1R";
      column7.Name = "cl1G";
      column2.AppearanceCell.BackColor = Color.LightGray;
      column4.AppearanceCell.BackColor = Color.LightGray;
      column6.AppearanceCell.BackColor = Color.LightGray;
      column7.AppearanceCell.BackColor = Color.LightGray;
      ais7ClientInterfaceControls.UpdateTreeListView(treeDefModInfo);
      treeDefModInfo.OptionsView.ShowIndicator = false;

      // Record deletion is enabled only when there is more than one root node and focus is on the
      // last root or one of its children. This matches DeleteDefectMod, which removes the last
      // root's date. The detail grid and, in photo mode, the photo then follow the new focus.
      treeDefModInfo.FocusedNodeChanged += (sender, e) => {
        if(treeDefModInfo.Nodes.Count <= 1) bDeleteDefMod.Enabled = false;
        else {
          TreeListNode topNode = treeDefModInfo.Nodes[treeDefModInfo.Nodes.Count - 1];
          bDeleteDefMod.Enabled = treeDefModInfo.FocusedNode == topNode || treeDefModInfo.FocusedNode.ParentNode == topNode;
        }
        aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        reloadDefectInfo();
        if(bFotoDef.Checked)
          updateFotoInForm();
      };

      bNewRow.ItemClick += (sender, e) => {
        AddNewDefect();
      };
      bNewDefMod.ItemClick += (sender, e) => {
        AddNewDefMod();
      };
      // Per-object tables are loaded before SDefect is fetched. reloadDataInForm needs both, and
      // -1 asks it to focus no particular defect.
      reloadDataFromDB();
      SDefect = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("S_DEFECT");
      reloadDataInForm(-1);
      bDeleteRow.ItemClick += (sender, e) => {
        DeleteDefect();
      };
      bDeleteDefMod.ItemClick += (sender, e) => {
        DeleteDefectMod();
      };

      bSaveChanges.ItemClick += (sender, e) => {
        DoSaveAll();
      };
      bUndoChanges.ItemClick += (sender, e) => {
        DoCancelAll();
      };
      bFotoDef.ItemClick += (sender,e)=>{
        // Photo mode swaps the summary for the viewer at the same width. When turned on, it loads
        // the focused defect's photos from the database and shows the one for the focused record.
        if(bFotoDef.Checked) defectFotoControl.Width = issoClcSummaryControl.Width; else issoClcSummaryControl.Width = defectFotoControl.Width;
        defectFotoControl.Visible = bFotoDef.Checked;
        issoClcSummaryControl.Visible = !defectFotoControl.Visible;
        fotoManageButtonsEnabled(defectFotoControl.Visible);
        if(bFotoDef.Checked) {
          doLoadFotoDefects(CurDefect);
          updateFotoInForm();
        }
      };
      fotoManageButtonsEnabled(false);
      bZoom100.ItemClick += (sender, e) => defectFotoControl.Zoom100();
      bZoomFit.ItemClick += (sender, e) => defectFotoControl.FitToScreen();
      bZoomIn.ItemClick += (sender, e) => defectFotoControl.ZoomIn();
      bZoomOut.ItemClick += (sender, e) => defectFotoControl.ZoomOut();
      // Writes the current image bytes to the chosen file. The dialog filter is built as
      // "description|pattern" from the viewer's image info.
      bSaveFoto.ItemClick += (sender, e) => {
        SaveFileDialog dialog = new SaveFileDialog();
        dialog.Filter = string.Format("{0}|{1}", defectFotoControl.ImageInfo, defectFotoControl.ImageFilter);
        if(dialog.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
          File.WriteAllBytes(dialog.GetFileName(), defectFotoControl.ImageData.ToArray());
      };
      // The load button gets a dropdown with two variants: one stamps the record's own date on the
      // image, the other stamps a date typed into a dialog. Clicking the button itself loads
      // without any stamp.
      bLoadFoto.ButtonStyle = BarButtonStyle.DropDown;
      bLoadFoto.DropDownControl = new PopupMenu();
      var bExcelLoad = ais7ClientInterfaceControls.CreateButton("Загрузить с добавлением даты...", "Загрузить изображение с диска с добавлением на него даты");
      var bImportDateLoad = ais7ClientInterfaceControls.CreateButton("Загрузить с указанием даты...", "Загрузить изображение с диска с добавлением на него даты, указаной через диалог");
      (bLoadFoto.DropDownControl as PopupMenu).ItemLinks.Add(bExcelLoad);
      (bLoadFoto.DropDownControl as PopupMenu).ItemLinks.Add(bImportDateLoad);
      (myModuleForm.IssoModule).AddBarItem(bExcelLoad, bImportDateLoad);
      bExcelLoad.ItemClick += (_, __) => loadImage(true);
      bImportDateLoad.ItemClick += (_, __) => loadImage();
      bLoadFoto.ItemClick += (sender, e) => loadImage(false);
      // Clears the photo of the focused record after confirmation. It removes the row from
      // IFotoDefect and deletes it in the database immediately, not on save; if the SQL returns -1
      // the method stops with only the memory row gone. Otherwise counts are read again, the
      // defect's Foto flag is recomputed from IFotoDefInfo, and the root caption is rewritten
      // without the photo mark.
      bClearFoto.ItemClick += (sender, e) => {
        TreeListNode node = treeDefModInfo.FocusedNode;
        // A root node carries only its caption, so the record's date is read from its first
        // parameter child.
        if(node.Level == 0) node = node.Nodes[0];
        aisDefectParamValue dm = (aisDefectParamValue)node.GetValue(0);
        if(MessageBox.Show(string.Format("Удалить фотографию для степени развития от {0} дефекта №{1}?", dm.Date.ToShortDateString(), CurDefRow.NDef), Object.NodeTable.Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
          DataRow[] fotoForDelete = filterTable(IFotoDefect, CurDefRow.NDef, dm.Date);
          if(fotoForDelete.Length == 1)
            IFotoDefect.Rows.Remove(fotoForDelete[0]);
          if(dbClient.ExecSQL(string.Format("delete from i_foto_def where c_isso ={2} and n_def={0} and date={1}",
            CurDefRow.NDef, aisExtensions.DateToDbString(dm.Date),CIsso)) == -1) return;
          defectFotoControl.ImageData = null;
          refreshFotoInfo();
          CurDefRow.Foto = IFotoDefInfo.Select(string.Format("N_def={0} and cnt>0", CurDefRow.NDef)).Length != 0;
          mainGrid.Refresh();
          node.ParentNode.SetValue(0, "Состояние дефекта от " + dm.Date.ToShortDateString());
          fotoManageButtonsEnabled(bFotoDef.Checked);
        }
      };
      // The viewer's context menu holds the view-mode toggle plus the zoom items added by the
      // ZaldeVex control.
      ContextMenuStrip menu = new ContextMenuStrip();
      tsiChangeView = menu.Items.Add("Развернуть изображение");
      tsiChangeView.Click += (sender,e) => SetViewMode(viewMode == ViewMode.Default ? ViewMode.ImageView : ViewMode.Default);
      ZaldeVex.zaldeVex.AddZoomButtons(menu);
      defectFotoControl.ContextMenuStrip = menu;
      gridDefInfo.ShownEditor +=new EventHandler(gridDefInfo_ShownEditor);
      aCopy.ItemClick += aCopy_ItemClick;
    }
    /// <summary>
    /// Appends entries picked from the classifier's wDef list, split on ';', to the
    /// extra-information text. With current text "crack " and picks "a" and "b", the text is
    /// trimmed to "crack" and gets a period. The picks join to "a; b" and are capitalised to "A;
    /// b", giving "crack. A; b". With empty current text the result is just "A; b".
    /// </summary>
    private void repositoryItemMemoEditWdef_DoubleClick(object sender, EventArgs e) {
      string parsString = CurDefRow != null && CurDefRow.DefectItem!=null? CurDefRow.DefectItem.wDef:"";
      
      if(!String.IsNullOrEmpty(parsString)) {
        // When opened from the context-menu item, the sender is not a MemoEdit, so the grid's
        // active editor is edited instead.
        var wmEdit = (sender is MemoEdit) ? (sender as MemoEdit) : gridDefInfo.ActiveEditor;
        string[] source = parsString.Split(';');
        ais7FormSelectFromList dlg = new ais7FormSelectFromList("Дополняющие параметры", true);
        for(int i = 0; i < source.Length; i++)
          dlg.Add(new Ais7Utils.ais7ListItem(i, source[i]), false);
        if(dlg.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK && dlg.SelectedItems.Length>0) {
          string newItems = string.Join("; ", dlg.SelectedItems.ToList().ConvertAll<string>(i => i.Name).ToArray());
          string curWD = wmEdit.EditValue==null?"":(wmEdit.EditValue).ToString();
          if(!string.IsNullOrEmpty(curWD)) {
            curWD = curWD.Trim();
            if(curWD.Last() != '.') curWD += ".";
          }
          newItems = newItems.Substring(0, 1).ToUpper() + newItems.Substring(1);
          curWD = !string.IsNullOrEmpty(curWD) ? curWD + " " + newItems : newItems;
          wmEdit.EditValue = curWD;
        }
      }
    }
    /// <summary>
    /// Spell-checks the editor that was just shown, in on-demand mode. Handlers are removed before
    /// being added so repeated editor openings do not stack them. The two form-showing handlers
    /// mark their events handled so no checker dialog appears, and the finish handler stops
    /// checking after the main part.
    /// </summary>
    void gridDefInfo_ShownEditor(object sender, EventArgs e) {
      var wmEdit = gridDefInfo.ActiveEditor;
      spellChecker.SpellCheckMode = DevExpress.XtraSpellChecker.SpellCheckMode.OnDemand;
      spellChecker.SetShowSpellCheckMenu(wmEdit, true);
      spellChecker.CheckCompleteFormShowing -= new DevExpress.XtraSpellChecker.FormShowingEventHandler(spellChecker_CheckCompleteFormShowing);
      spellChecker.SpellingFormShowing -= new DevExpress.XtraSpellChecker.SpellingFormShowingEventHandler(spellChecker_SpellingFormShowing);
      spellChecker.FinishCheckingMainPart -= new DevExpress.XtraSpellChecker.FinishCheckingMainPartEventHandler(spellChecker_FinishCheckingMainPart);
      spellChecker.CheckCompleteFormShowing += new DevExpress.XtraSpellChecker.FormShowingEventHandler(spellChecker_CheckCompleteFormShowing);
      spellChecker.SpellingFormShowing += new DevExpress.XtraSpellChecker.SpellingFormShowingEventHandler(spellChecker_SpellingFormShowing);
      spellChecker.Check(wmEdit);
      spellChecker.FinishCheckingMainPart += new DevExpress.XtraSpellChecker.FinishCheckingMainPartEventHandler(spellChecker_FinishCheckingMainPart);
    }
    /// <summary>
    /// Asks for the stamp date as text. Only text that DateTime.TryParse accepts leads to loading,
    /// with that date printed on the image.
    /// </summary>
    void loadImage() {
      ais7FormInputText form = new ais7FormInputText("Добавить изображения с указанием впечатываемой даты...", "Укажите дату для добавления на изображения", null);
      DateTime date;
      if(form.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK && DateTime.TryParse(form.Value, out date)) loadImage(true, date);
    }
    /// <summary>
    /// Loads an image file for the focused record. PackImage may shrink it or return null, and null
    /// stops loading. With withDate, the given date, or else the record's date, is printed onto the
    /// image. One photo is kept per defect and date: an existing row gets the new bytes, otherwise
    /// a new row is added. Nothing reaches the database until DoSaveAll.
    /// </summary>
    void loadImage(bool withDate, DateTime? dt = null) {
      OpenFileDialog dialog = new OpenFileDialog();
      dialog.Filter = AisImageCore.aisDetectImageType.FilesFilter;
      try {
        if(dialog.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK) {
          TreeListNode node = treeDefModInfo.FocusedNode;
          if(node.Level == 0) node = node.Nodes[0];
          aisDefectParamValue dm = (aisDefectParamValue)node.GetValue(0);
          byte[] data = PackImage(File.ReadAllBytes(dialog.FileName));
          if(data == null) return;
          if(withDate) {
            using(MemoryStream stream = new MemoryStream(data))
              using(Image img = Image.FromStream(stream))
                data = ZaldeVex.aisImageProcessing.PrintDate(img, dt != null ? dt.Value : dm.Date);
          }
          DataRow[] fotoForUpdate = filterTable(IFotoDefect, CurDefRow.NDef, dm.Date);
          if(fotoForUpdate.Length == 1)
            fotoForUpdate[0]["foto"] = data.ToArray();
          else {
            DataRow foto = IFotoDefect.NewRow();
            foto["c_isso"] = CIsso;
            foto["n_def"] = CurDefRow.NDef;
            foto["date"] = dm.Date.Date;
            foto["foto"] = data.ToArray();
            IFotoDefect.Rows.Add(foto);
            CurDefRow.Foto = true;
            mainGrid.Refresh();
            node.ParentNode.SetValue(0, node.ParentNode.GetValue(0).ToString() + " (ф)");
            DataRow[] fotoInfo = filterTable(IFotoDefInfo, CurDefRow.NDef, dm.Date);
            fotoInfo[0]["cnt"] = Convert.ToInt32(fotoInfo[0]["cnt"]) + 1;
          }
          defectFotoControl.ImageData = data;
          bSaveChanges.Enabled = true; bUndoChanges.Enabled = true;
          aisUICoordinator.Instance.ApplicationRibbon.Refresh();
          fotoManageButtonsEnabled(bFotoDef.Checked);
        }
      } catch(IOException) {
        MessageBox.Show(String.Format("Файл \"{0}\" открыт в другом приложении. Загрузка в данный момент невозможна", dialog.FileName), myModuleForm.IssoModule.ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    void spellChecker_FinishCheckingMainPart(object sender, DevExpress.XtraSpellChecker.FinishCheckingMainPartEventArgs e) {
      e.NeedCheckRemainingPart = false;
    }

    void spellChecker_SpellingFormShowing(object sender, DevExpress.XtraSpellChecker.SpellingFormShowingEventArgs e) {
      ((DevExpress.XtraSpellChecker.FormShowingEventArgs)e).Handled = true;
    }

    void spellChecker_CheckCompleteFormShowing(object sender, DevExpress.XtraSpellChecker.FormShowingEventArgs e) {
      e.Handled = true;
    }
    /// <summary>
    /// The page counts as modified exactly when the save button is enabled.
    /// </summary>
    public override bool Modified { get { return bSaveChanges.Enabled; } }
    public override string FocusedDataSet { get { return Object.NodeTable.Name; } }
    /// <summary>
    /// Copying needs at least one grid row. Pasting onto this page needs clipboard data from the
    /// same table. Pasting as new needs more than one set.
    /// </summary>
    public override bool IsCanCopyClipboard() { return (mainGrid.DefaultView as GridView).RowCount > 0; }
    public override bool IsCanPasteClipboard(Ais7ClientModuleClipboard.ais7ClientModuleClipboard clpb) { return clpb.DataPage == Object.NodeTable.Name; }
    public override bool IsCanPasteNewClipboard(Ais7ClientModuleClipboard.ais7ClientModuleClipboard clpb) { return !clpb.IsSingleSet; }
    public override bool IsMultiCopyMode { get { return true; } }
    protected BarButtonItem aCopy=ais7ClientInterfaceControls.CreateButton("Скопировать дефект целиком", "Скопировать дефект полностью вместе с расширенными параметрами");
    public override BarButtonItem AlternativeCopy() {
      return aCopy;
    }
    /// <summary>
    /// Copies the whole defect as three row sets in one entry: its IDefect row, the IDefMod row for
    /// the date in gridDefInfo.Tag, and that date's IDefDescr rows. When the defect has several
    /// records, the user must confirm that only the current state is copied. Data is sent to the
    /// clipboard only if some set has values.
    /// </summary>
    void aCopy_ItemClick(object sender, ItemClickEventArgs e) {
      Ais7ClientModuleClipboard.ais7ClientModuleClipboard clpb = aisAppCoordinator.Instance.GetModule<Ais7ClientModuleClipboard.ais7ClientModuleClipboard>();
      if(clpb == null) return;
      if(treeDefModInfo.Nodes.Count>1) {
        if(MessageBox.Show(string.Format("Для дефекта {0} имеется более одной степени развития.Скопировать текущее состояние дефекта?", CurDefRow.NDef), myModuleForm.IssoModule.ModuleDescription, MessageBoxButtons.YesNo) == DialogResult.No)
          return;
      }
      Ais7ClientModuleClipboard.ais7CopyedRows[] clipbSets = new Ais7ClientModuleClipboard.ais7CopyedRows[1];
      Ais7ClientModuleClipboard.ais7CopyedRows rowSets = clipbSets[0] = new Ais7ClientModuleClipboard.ais7CopyedRows(CIsso);
      DataRow defModRow = filterTable(IDefMod, CurDefRow.NDef, Convert.ToDateTime(gridDefInfo.Tag).Date)[0];
      DataRow defectSetRow = IDefect.Select("n_def = " +  CurDefRow.NDef.ToString()).First();

      rowSets.Add(Ais7ClientModuleClipboard.ais7CopyedRow.Create(new DataRow[] { defectSetRow }, IDefect.TableName));
      rowSets.Add(Ais7ClientModuleClipboard.ais7CopyedRow.Create(new DataRow[] { defModRow }, IDefMod.TableName));
      rowSets.Add(Ais7ClientModuleClipboard.ais7CopyedRow.Create(filterTable(IDefDescr, CurDefRow.NDef, Convert.ToDateTime(gridDefInfo.Tag).Date), IDefDescr.TableName));
      if(clipbSets != null && clipbSets.Length > 0)
        if(clipbSets.Any(item => item.Any(row => row.rowValues.Count > 0))) 
          clpb.SetData(FocusedDataSet, clipbSets, CIsso);

    }
    /// <summary>
    /// A plain copy carries only the current record's IDefMod row, which SetClipboardData pastes
    /// over the current record.
    /// </summary>
    public override Ais7ClientModuleClipboard.ais7CopyedRows[] GetClipboardData(bool justSelected = true) {
      Ais7ClientModuleClipboard.ais7CopyedRows[] clipbSets = new Ais7ClientModuleClipboard.ais7CopyedRows[1];
      Ais7ClientModuleClipboard.ais7CopyedRows rowSets = clipbSets[0] = new Ais7ClientModuleClipboard.ais7CopyedRows(CIsso);

      DataRow defModRow = filterTable(IDefMod, CurDefRow.NDef, Convert.ToDateTime(gridDefInfo.Tag).Date)[0];
      rowSets.Add(Ais7ClientModuleClipboard.ais7CopyedRow.Create(new DataRow[] { defModRow }, IDefMod.TableName));
      return clipbSets;
    }
    /// <summary>
    /// A set with more than one table is a whole defect. Its parameters are rebuilt into a table
    /// for ais7FormNewDefect, and on OK new defects are created the same way as in AddNewDefect. A
    /// single-table set overwrites L_DEF, W_DEF, C_REM and V_REM of the current record. Afterwards
    /// the detail grid is reloaded by force and save and undo are enabled. Without the portal user
    /// id, the paste stops after showing the error.
    /// </summary>
    public override void SetClipboardData(bool intoCurrent, Ais7ClientModuleClipboard.ais7CopyedRows[] Data) {
      int userId = 0;
      try {
        userId = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings.PortalUserId;
      } catch(Exception exc) {
        MessageBox.Show(exc.Message, myModuleForm.IssoModule.ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      for(int ns = 0; ns < Data.Length; ns++) {
        Ais7ClientModuleClipboard.ais7CopyedRows dataSet = Data[ns];
        if(dataSet.Count > 1) {
          // Parameter table handed to the form, with one row per copied IDefDescr row holding its
          // code, the eight flag columns, the value and a date.
          DataTable dm = new DataTable();
          dm.Columns.Add("C_DEFPARAM", typeof(int));
          dm.Columns.Add("B1", typeof(int));
          dm.Columns.Add("R1", typeof(int));
          dm.Columns.Add("G1", typeof(int));
          dm.Columns.Add("D1", typeof(int));
          dm.Columns.Add("B", typeof(int));
          dm.Columns.Add("R", typeof(int));
          dm.Columns.Add("G", typeof(int));
          dm.Columns.Add("D", typeof(int));
          dm.Columns.Add("Value", typeof(double));
          dm.Columns.Add("DATE", typeof(DateTime));
          for(int indMod = 0; indMod < dataSet[IDefDescr.TableName].rowValues.Count; indMod++) {
            DataRow row = dm.NewRow();
            row["C_DEFPARAM"] = dataSet[IDefDescr.TableName].rowValues[indMod]["C_DEFPARAM"];
            row["B1"] = dataSet[IDefDescr.TableName].rowValues[indMod]["B1"];
            row["R1"] = dataSet[IDefDescr.TableName].rowValues[indMod]["R1"];
            row["G1"] = dataSet[IDefDescr.TableName].rowValues[indMod]["G1"];
            row["D1"] = dataSet[IDefDescr.TableName].rowValues[indMod]["D1"];
            row["B"] = dataSet[IDefDescr.TableName].rowValues[indMod]["B"];
            row["R"] = dataSet[IDefDescr.TableName].rowValues[indMod]["R"];
            row["G"] = dataSet[IDefDescr.TableName].rowValues[indMod]["G"];
            row["D"] = dataSet[IDefDescr.TableName].rowValues[indMod]["D"];
            row["Date"] = dataSet[IDefDescr.TableName].rowValues[indMod]["Date"] == null ? DBNull.Value : dataSet[IDefDescr.TableName].rowValues[indMod]["Date"];
            row["Value"] = dataSet[IDefDescr.TableName].rowValues[indMod]["VALUE"] == null ? DBNull.Value: dataSet[IDefDescr.TableName].rowValues[indMod]["VALUE"];
            row["Date"] = new DateTime();
            dm.Rows.Add(row);
          }
          // The form is prefilled with the copied defect code, construction group, texts, repair
          // code and volume; -1 stands for a missing repair code or volume.
          ais7FormNewDefect form = new ais7FormNewDefect(myModuleForm.IssoModule, Object.NodeTable.Caption, CIsso,
            Convert.ToInt32(dataSet[IDefect.TableName].rowValues[0]["C_DEFECT"]), Convert.ToInt32(dataSet[IDefect.TableName].rowValues[0]["C_GR_CONSTR"]),
            dataSet[IDefMod.TableName].rowValues[0]["L_DEF"].ToString(), dataSet[IDefMod.TableName].rowValues[0]["W_DEF"].ToString(), dataSet[IDefMod.TableName].rowValues[0]["C_REM"] == DBNull.Value ? -1 : Convert.ToInt32(dataSet[IDefMod.TableName].rowValues[0]["C_REM"]),
            dataSet[IDefMod.TableName].rowValues[0]["V_REM"] == DBNull.Value ? -1 : Convert.ToDouble(dataSet[IDefMod.TableName].rowValues[0]["V_REM"]), dm);
          if(form.ShowDialog(aisUICoordinator.Instance.ApplicationRibbon) == DialogResult.OK) {
            newDefLastDate = form.DefectDate;
            newdefLastCGrConstr = form.CGrConstr;
            aisDataTableDriver driver = aisDataTableDriver.Create("I_DEFECT");
            // New defect numbers start at the next free secondary key for this object and rise by
            // one for each chosen construction.
            short nDef = (short)driver.getNextFreeKey(driver.SecondaryKeyName, "c_isso = " + CIsso.ToString());
            short insertFirstDef = nDef;
            foreach(short key in form.ConstructionList) {
              DataRow defectRow = IDefect.NewRow();
              defectRow["C_ISSO"] = CIsso;
              defectRow[driver.SecondaryKeyName] = nDef;
              defectRow["C_DEFECT"] = form.CDefect;
              defectRow["C_GR_CONSTR"] = form.CGrConstr;
              defectRow["mUser"] = userId;
              defectRow["mDate"] = DateTime.Today;
              if(key != short.MinValue) defectRow["N_CONSTR"] = key;
              defectRow["DATE"] = form.DefectDate;
              IDefect.Rows.Add(defectRow);

              DataRow defModRow = IDefMod.NewRow();
              defModRow["C_ISSO"] = CIsso;
              defModRow[driver.SecondaryKeyName] = nDef;
              defModRow["DATE"] = form.DefectDate;
              if(form.LDef != "") defModRow["L_DEF"] = form.LDef;
              if(form.WDef != "") defModRow["W_DEF"] = form.WDef;
              if(form.CRem != -1) {
                defModRow["C_REM"] = form.CRem != -1 ? form.CRem : (object)DBNull.Value;
                defModRow["V_REM"] = Double.IsNaN(form.VRem) ? DBNull.Value : (object)form.VRem;
              }
              IDefMod.Rows.Add(defModRow);
              short modB = 0, modB1 = 0, modD = 0, modD1 = 0, modR = 0, modR1 = 0;
              bool modG = false, modG1 = false;
              foreach(aisDefectParamValue param in form.DefectValues) {
                DataRow dRemRow = IDefDescr.NewRow();
                dRemRow["C_ISSO"] = CIsso;
                dRemRow[driver.SecondaryKeyName] = nDef;
                dRemRow["DATE"] = form.DefectDate;
                dRemRow["C_DEFPARAM"] = param.CDefParam;
                if(!param.IsQual) dRemRow["VALUE"] = param.ItemValue;
                dRemRow["B"] = param.B;
                modB = Math.Max(modB, param.B);
                dRemRow["B1"] = param.B1;
                modB1 = Math.Max(modB1, param.B1);
                dRemRow["D"] = param.D;
                modD = Math.Max(modD, param.D);
                dRemRow["D1"] = param.D1;
                modD1 = Math.Max(modD1, param.D1);
                dRemRow["R"] = param.R;
                modR = Math.Max(modR, param.R);
                dRemRow["R1"] = param.R1;
                modR1 = Math.Max(modR1, param.R1);
                dRemRow["G"] = param.G;
                modG |= param.G;
                dRemRow["G1"] = param.G1;
                modG1 |= param.G1;
                IDefDescr.Rows.Add(dRemRow);
              }
              defectRow["B"] = modB;
              defectRow["B1"] = modB1;
              defectRow["D"] = modD;
              defectRow["D1"] = modD1;
              defectRow["R"] = modR;
              defectRow["R1"] = modR1;
              defectRow["G"] = modG;
              defectRow["G1"] = modG1;
              nDef++;
            };
            // A failed save rejects all pending changes in the three tables, which drops the rows
            // just added, before DoCancelAll resets the page.
            if(!DoSaveAll()) {
              IDefDescr.RejectChanges();
              IDefMod.RejectChanges();
              IDefect.RejectChanges();
              DoCancelAll();
            }
            reloadDataInForm(insertFirstDef);
            reloadFilterList();
            myModuleForm.RefreshWarnings();
            RefreshClcSummaryControl();
          }
        } else {
          // Single-set paste writes into the IDefMod row of the shown date; the values stay
          // pending until saved.
          DataRow defModRow = filterTable(IDefMod, CurDefRow.NDef, Convert.ToDateTime(gridDefInfo.Tag).Date)[0];
          defModRow["L_DEF"] = dataSet[IDefMod.TableName].rowValues[0]["L_DEF"];
          defModRow["W_DEF"] = dataSet[IDefMod.TableName].rowValues[0]["W_DEF"];
          defModRow["C_REM"] = dataSet[IDefMod.TableName].rowValues[0]["C_REM"];
          defModRow["V_REM"] = dataSet[IDefMod.TableName].rowValues[0]["V_REM"];
        }
      }
      reloadDefectInfo(true);
      bSaveChanges.Enabled = true; bUndoChanges.Enabled = true;
      aisUICoordinator.Instance.ApplicationRibbon.Refresh();
    }
    /// <summary>
    /// This overload reads the row's stored value, while the next one reads the live editor's
    /// EditValue; both end in UpdateVolumeRow(object).
    /// </summary>
    protected void UpdateVolumeRow(RepositoryItemLookUpEdit sender) {
      UpdateVolumeRow(rowRemRab.Properties.Value);
    }
    protected void UpdateVolumeRow(LookUpEdit sender) {
      UpdateVolumeRow(sender.EditValue);
    }
    /// <summary>
    /// The volume row is enabled only for a non-empty repair code that aisRem.IsSpecial does not
    /// mark. Its caption then gets the unit from the matching lookup item. A special code gets a
    /// caption saying no volume is needed. When the code differs from C_REM of the current record,
    /// it is written there and save and undo are enabled. A null or special code also clears V_REM
    /// and the volume editor.
    /// </summary>
    protected void UpdateVolumeRow(object value) {
      bool remSpecial = value!=null && value != DBNull.Value && aisRem.IsSpecial((ais7EnumRem)value);
      rowRemRabVolume.Enabled = value!=null && value.ToString()!="" && !remSpecial;
      if(rowRemRabVolume.Enabled) {
        ais7DefRemontRab dRem = (ais7DefRemontRab)editDRem.GetDataSourceRowByKeyValue(value);
        rowRemRabVolume.Properties.Caption = "Объем ремонтной работы, " + dRem.nUnit;
      } else if(remSpecial) rowRemRabVolume.Properties.Caption = "Объем ремонтной работы не требуется";
      else rowRemRabVolume.Properties.Caption = "Объем ремонтной работы";
      rowRemRab.Properties.Value = value;
      DataRow defModRow = filterTable(IDefMod, CurDefRow.NDef, Convert.ToDateTime(gridDefInfo.Tag).Date)[0];
      if(value == null || defModRow["C_REM"].ToString() != value.ToString()) {
        defModRow["C_REM"] = value!=null?value:DBNull.Value;
        if(value==null || value==DBNull.Value || aisRem.IsSpecial((ais7EnumRem)value)) {
          rowRemRabVolume.Properties.Value = null;
          defModRow["V_REM"] = DBNull.Value;
        }
        bSaveChanges.Enabled = true; bUndoChanges.Enabled = true;
        aisUICoordinator.Instance.ApplicationRibbon.Refresh();
      }
    }
    /// <summary>
    /// Loading needs only photo mode. Saving, clearing and zoom also need an image loaded in the
    /// viewer.
    /// </summary>
    protected void fotoManageButtonsEnabled(bool enabled) {
      bSaveFoto.Enabled = enabled&&defectFotoControl.IsLoaded;
      bLoadFoto.Enabled = enabled;
      bClearFoto.Enabled = enabled && defectFotoControl.IsLoaded;
      bZoom100.Enabled = enabled && defectFotoControl.IsLoaded;
      bZoomFit.Enabled = enabled && defectFotoControl.IsLoaded;
      bZoomIn.Enabled = enabled && defectFotoControl.IsLoaded;
      bZoomOut.Enabled = enabled && defectFotoControl.IsLoaded;
      aisUICoordinator.Instance.ApplicationRibbon.Refresh();
    }
    /// <summary>
    /// Reads one defect's photos from the database and adds those whose date is not yet in
    /// IFotoDefect. AcceptChanges marks each added row unchanged, so saving does not insert it
    /// again, and photos already in memory are never overwritten by this read.
    /// </summary>
    protected void doLoadFotoDefects(short nDef) {
      DataTable fDefs = dbClient.ExecSQLReader(string.Format("select * from i_foto_def where c_isso={0} and n_def={1}", CIsso, nDef));
      foreach(DataRow row in fDefs.Rows) {
        DateTime date = Convert.ToDateTime(row["date"]);
        if(filterTable(IFotoDefect, nDef, date.Date).Length == 0) {
          DataRow addedRow = IFotoDefect.Rows.Add(row.ItemArray);
          addedRow.AcceptChanges();
        }
      }
    }
    /// <summary>
    /// Shows the photo of the focused record's date, or clears the viewer when there is no focused
    /// node or no photo row. A root without children leaves the image as it is, since no date can
    /// be read from it.
    /// </summary>
    protected void updateFotoInForm() {
      ais7DefectRowInTable row = CurDefRow;
      TreeListNode node = treeDefModInfo.FocusedNode;
      if(node == null) {
        defectFotoControl.ImageData = null; return;
      }
      if(node.Level == 0 && node.Nodes.Count == 0) return;
      if(node.Level == 0) node = node.Nodes[0];
      aisDefectParamValue dm = (aisDefectParamValue)node.GetValue(0);
      DataRow[] cfDefect = filterTable(IFotoDefect, row.NDef, dm.Date.Date);
      if(cfDefect.Length == 1 && cfDefect[0]["foto"] is byte[]) defectFotoControl.ImageData = (byte[])cfDefect[0]["foto"];
      else defectFotoControl.ImageData = null;
      fotoManageButtonsEnabled(bFotoDef.Checked);
    }
    /// <summary>
    /// Number of the focused defect, or -1 when there is none.
    /// </summary>
    protected short CurDefect { get { return CurDefRow == null ? (short)-1 : CurDefRow.NDef; } }
    /// <summary>
    /// Rebuilds the filter from IDefect rows with n_def &gt; 0, ordered by construction group. Each
    /// row adds the construction node that its group maps to in the classifier tree. Ids checked
    /// before the rebuild stay checked.
    /// </summary>
    protected void reloadFilterList() {
      List<int> checkedItems = defectsFilter.SelectedInt32List().ToList();
      defectsFilter.Clear();
      foreach(DataRow defectRow in IDefect.Select("n_def>0", "c_gr_constr")) {
        int cGrConstr = Convert.ToInt32(defectRow["C_GR_CONSTR"]);
        aisIssoDefectsTree DefTree = IssoDefTree;
        aisIssoDefectsTreeNode constrNode = DefTree.LocateNode(cGrConstr);
        constrNode = constrNode.GetConstrNode();
        defectsFilter.AddFilterItem(constrNode.CGrConstr,constrNode.NGrConstr,(checkedItems.IndexOf(constrNode.CGrConstr)!=-1));
      }
    }
    /// <summary>
    /// Copies the B1, D1, R1 and G1 values of one parameter into its IDefDescr row, writing only
    /// what differs. It then recomputes the defect totals for that date: the maximum of each number
    /// column and the OR of G1. For example, rows with B1 = 2 and 3 give B1 = 3. Changed totals go
    /// to CurDefRow and the IDefect row, and any change enables save and undo.
    /// </summary>
    protected void UpdateCategory(aisDefectParamValue param) {
      bool wasChanged = false;
      DataRow[] defDescr = filterTable(IDefDescr, CurDefRow.NDef, param.Date, string.Format("c_defparam={0}", param.CDefParam));
      if(defDescr.Length != 0) {
        if(Convert.ToInt16(defDescr[0]["B1"]) != param.B1) {
          defDescr[0]["B1"] = param.B1;
          wasChanged = true;
        }
        if(Convert.ToInt16(defDescr[0]["D1"]) != param.D1) {
          defDescr[0]["D1"] = param.D1;
          wasChanged = true;
        }
        if(Convert.ToInt16(defDescr[0]["R1"]) != param.R1) {
          defDescr[0]["R1"] = param.R1;
          wasChanged = true;
        }
        if(Convert.ToBoolean(defDescr[0]["G1"]) != param.G1) {
          defDescr[0]["G1"] = param.G1;
          wasChanged = true;
        }
      }
      short B = 0, D = 0, R = 0;
      bool G = false;
      foreach(DataRow descr in filterTable(IDefDescr, CurDefRow.NDef, param.Date)) {
        B = Math.Max(B, Convert.ToInt16(descr["B1"]));
        D = Math.Max(D, Convert.ToInt16(descr["D1"]));
        R = Math.Max(R, Convert.ToInt16(descr["R1"]));
        G |= Convert.ToBoolean(descr["G1"]);
      }
      if(CurDefRow.B1 != B || CurDefRow.D1 != D || CurDefRow.R1 != R || CurDefRow.G1 != G) {
        CurDefRow.B1 = B;
        CurDefRow.D1 = D;
        CurDefRow.R1 = R;
        CurDefRow.G1 = G;
        mainGrid.RefreshDataSource();
        wasChanged = true;
        DataRow defectRow4Update = IDefect.Select("N_DEF=" + CurDefRow.NDef.ToString())[0];
        defectRow4Update["B1"] = B;
        defectRow4Update["D1"] = D;
        defectRow4Update["R1"] = R;
        defectRow4Update["G1"] = G;
      }
      if(wasChanged) {
        bSaveChanges.Enabled = true; bUndoChanges.Enabled = true;
        aisUICoordinator.Instance.ApplicationRibbon.Refresh();
      }
    }
    /// <summary>
    /// Photo size limit in bytes; a configured 500 KB gives 512000.
    /// </summary>
    protected int MaxFileSize { get { return Ais7ClientModuleFoto.ais7ClientModuleFoto.MaxFotoSize * 1024; } }
    /// <summary>
    /// Returns the source unchanged when it fits the limit. For larger files of a packable type,
    /// the user is asked about compression. Yes returns the packed bytes, or null after an error
    /// message if packing failed; No returns null. Unpackable types get a warning and null, and
    /// callers treat null as cancelling the load.
    /// </summary>
    protected byte[] PackImage(byte[] source) {
      if(MaxFileSize == -1 || source.Length <= MaxFileSize) return source;
      if(AisImageCore.aisDetectImageType.CanPackImage(source))
        switch(MessageBox.Show(string.Format("Размер изображения (файла) превышает максимально возможный ({0}кБ). Выполнить автоматическое сжатие?", MaxFileSize / 1024), myModuleForm.IssoModule.ModuleDescription, MessageBoxButtons.YesNo, MessageBoxIcon.Question)) {
          case DialogResult.Yes:
            byte[] sourceComressed = ais7ImageBase.PackImage(source, MaxFileSize);
            if(sourceComressed == null)
              MessageBox.Show("При выполнении сжатия произошла непредвиденная ошибка. Воспользуйтесь специализированным программным обеспечением", "Сжатие изображения", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return sourceComressed;
          case DialogResult.No:
            return null;
        }
      else {
        MessageBox.Show(string.Format("Размер изображения (файла) превышает максимально возможный ({0}кБ). Автоматическое сжатие для этого типа файлов не поддерживается. Воспользуйтесь специализированным программным обеспечением", MaxFileSize / 1024), myModuleForm.IssoModule.ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return null;
      }
      return source;
    }
    /// <summary>
    /// Counts photos per defect and date over all records of this object. The outer join gives
    /// records without photos a count of 0, so each record has a row. The cnt column is made
    /// writable so loadImage can increment it locally.
    /// </summary>
    protected void refreshFotoInfo() {
      IFotoDefInfo = dbClient.ExecSQLReader(string.Format("select i_def_mod.n_def, i_def_mod.date, count(i_foto_def.n_def) as cnt " +
                      " from i_def_mod left outer join i_foto_def on " +
                      "       (i_def_mod.c_isso=i_foto_def.c_isso and i_def_mod.n_def=i_foto_def.n_def and " +
                      "       i_def_mod.date=i_foto_def.date) " +
                      "  where i_def_mod.c_isso={0} " +
                      " group by i_def_mod.n_def, i_def_mod.date", CIsso));
      IFotoDefInfo.Columns["cnt"].ReadOnly = false;
    }
    /// <summary>
    /// Reloads the three defect tables and photo counts from the database, then refreshes the
    /// filter items. Pending changes in those tables are discarded by the reload.
    /// </summary>
    protected void reloadDataFromDB() {
      IDefect = LoadData("I_DEFECT", CIsso);
      IDefMod = LoadData("I_DEF_MOD", CIsso);
      IDefDescr = LoadData("I_DEF_DESCR", CIsso);
      refreshFotoInfo();
      // IFotoDefect is created once from I_FOTO_DEF with the filter c_isso=0. Rows for this object
      // enter it through doLoadFotoDefects and loadImage.
      if(IFotoDefect == null) IFotoDefect = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("I_FOTO_DEF", "c_isso=0");
      reloadFilterList();
    }
    /// <summary>
    /// Removes a defect's photo rows and count rows from memory only. DateTime.MinValue matches
    /// every date, which DeleteDefect uses.
    /// </summary>
    void deleteDefFoto(short nDef, DateTime date) {
      foreach(DataRow row in filterTable(IFotoDefect, nDef, date)) IFotoDefect.Rows.Remove(row);
      foreach(DataRow row in filterTable(IFotoDefInfo, nDef, date)) IFotoDefInfo.Rows.Remove(row);
    }
    /// <summary>
    /// Offers to save pending changes first, and Cancel aborts. The defect is refused while
    /// i_def_rem links it to repair works. After confirmation, rows are deleted directly in the
    /// database, then everything is reloaded with no defect focused and save and undo are disabled.
    /// </summary>
    protected void DeleteDefect() {
      if(Modified) switch(MessageBox.Show("Данные были изменены. Сохранить изменения перед удалением дефекта?", Object.NodeTable.Caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning)) {
          case DialogResult.Cancel: return;
          case DialogResult.Yes: DoSaveAll(); break;
        }
      // object_id yields NULL for a table that does not exist, so the repair-link check runs only
      // where i_def_rem is present.
      object remjoint = dbClient.ExecSQLScalar("select object_id('i_def_rem')");
      if(remjoint != DBNull.Value) {
        short[] rems = dbClient.ExecSQLReader(string.Format("select n_rem from i_def_rem where c_isso = {0} and n_def ={1}", CIsso, CurDefRow.NDef)).Select().ToList().ConvertAll<short>(item => Convert.ToInt16(item["n_rem"])).ToArray();
        if(rems.Length != 0) {
          MessageBox.Show(string.Format("Дефект №{0} связан с ремонтными работами (№{1}). Для удаления дефекта необходимо удалить связанные с ним ремонтные работы или разорвать эти связи", CurDefRow.NDef, rems.ToListStr()), Object.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
      }
      if(MessageBox.Show(string.Format("Подтверждаете удаление дефекта №{0} и всех связанных с ним данных?", CurDefRow.NDef), Object.NodeTable.Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
        // Child tables are deleted before i_defect: photos, parameters, records, then the defect.
        // Each table is skipped if missing, and a -1 from any delete stops the method.
        string[] tables = new string[] { "i_foto_def", "i_def_descr", "i_def_mod", "i_defect" };
        foreach(string tableName in tables) {
          object obj = dbClient.ExecSQLScalar(string.Format("select object_id('{0}')", tableName));
          if(obj != DBNull.Value)
            if(dbClient.ExecSQL(string.Format("delete from {2} where c_isso={0} and n_def={1}",
              CIsso, CurDefRow.NDef, tableName)) == -1) return;
        }
        deleteDefFoto(CurDefRow.NDef, DateTime.MinValue);
        reloadDataFromDB();
        reloadDataInForm(-1);
        bSaveChanges.Enabled = false; bUndoChanges.Enabled = false;
        reloadFilterList();
        aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        RefreshClcSummaryControl();
      }
      myModuleForm.RefreshWarnings();
    }
    /// <summary>
    /// Deletes the last record, meaning the last root node's date, from the photo, parameter and
    /// record tables directly in the database. It then recomputes the defect's totals from the
    /// previous root's parameter nodes and saves IDefect. This needs at least two root nodes, which
    /// the FocusedNodeChanged handler requires before enabling the button.
    /// </summary>
    protected void DeleteDefectMod() {
      aisDefectParamValue lstDM = (aisDefectParamValue)treeDefModInfo.Nodes[treeDefModInfo.Nodes.Count - 1].Nodes[0].GetValue(0);
      short nDef = CurDefRow.NDef;
      if(MessageBox.Show(string.Format("Подтверждаете удаление степени развития для дефекта №{0} за {1}?", CurDefRow.NDef, lstDM.Date.ToShortDateString()), Object.NodeTable.Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
        string[] tables = new string[] { "i_foto_def", "i_def_descr", "i_def_mod" };
        foreach(string tableName in tables) {
          if(dbClient.ExecSQL(string.Format("delete from {2} where c_isso={0} and n_def={1} and date={3}",
            CIsso, CurDefRow.NDef, tableName, aisExtensions.DateToDbString(lstDM.Date))) == -1) return;
        }
        deleteDefFoto(CurDefRow.NDef, lstDM.Date);
        // Totals are the maximum of each number column and the OR of each flag over the previous
        // record's parameters; for example B values 1 and 3 give B = 3.
        short B = 0, B1 = 0, D = 0, D1 = 0, R = 0, R1 = 0;
        bool G = false, G1 =false;
        foreach(TreeListNode node in treeDefModInfo.Nodes[treeDefModInfo.Nodes.Count - 2].Nodes) {
          aisDefectParamValue dm = (aisDefectParamValue)node.GetValue(0);
          B = Math.Max(B, dm.B);
          B1 = Math.Max(B1, dm.B1);
          D = Math.Max(D, dm.D);
          D1 = Math.Max(D1, dm.D1);
          R = Math.Max(R, dm.R);
          R1 = Math.Max(R1, dm.R1);
          G |= dm.G;
          G1 |= dm.G1;
        }
        DataRow row = IDefect.Select("N_DEF=" + nDef.ToString())[0];
        row["B"] = B;
        row["D"] = D;
        row["R"] = R;
        row["G"] = G;
        row["B1"] = B1;
        row["D1"] = D1;
        row["R1"] = R1;
        row["G1"] = G1;
        // If saving IDefect fails, pending changes are rejected; the reload below then shows the
        // database state.
        if(dbClient.UpdateData(IDefect) == int.MinValue) DoCancelAll();
        reloadDataFromDB();
        reloadDataInForm(nDef);
        bSaveChanges.Enabled = false; bUndoChanges.Enabled = false;
        aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        RefreshClcSummaryControl();
      }
    }
    /// <summary>
    /// Adds a new dated record to the focused defect. The form is prefilled from the latest record:
    /// texts, repair code and volume, with -1 meaning no repair. Its parameter values become
    /// IDefDescr rows, and their totals replace the defect's totals both in IDefect and in the grid
    /// row. mUser and mDate are stamped, and everything is saved and reloaded.
    /// </summary>
    protected void AddNewDefMod() {
      int userId = 0;
      try {
        userId = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings.PortalUserId;
      } catch(Exception exc) {
        MessageBox.Show(exc.Message, myModuleForm.IssoModule.ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      short nDef = CurDefRow.NDef;
      // The latest record is the last root node, whose first child gives its date.
      aisDefectParamValue lstDM = (aisDefectParamValue)treeDefModInfo.Nodes[treeDefModInfo.Nodes.Count - 1].Nodes[0].GetValue(0);
      DataRow mRow = filterTable(IDefMod, nDef, lstDM.Date)[0];
      string LDef = "";
      if(mRow["L_DEF"] != DBNull.Value) LDef = mRow["L_DEF"].ToString();
      string WDef = "";
      if(mRow["W_DEF"] != DBNull.Value) WDef = mRow["W_DEF"].ToString();
      int CRem = -1;
      double VRem = 0;
      if(mRow["C_REM"] != DBNull.Value) {
        CRem = (int)mRow["C_REM"];
        if(mRow["V_REM"] != DBNull.Value) VRem = (double)mRow["V_REM"];
      }
      ais7FormNewDefect form = new ais7FormNewDefect(myModuleForm.IssoModule, Object.NodeTable.Caption, CIsso, newDefLastDate,
                      CurDefRow.CDefect, CurDefRow.CGrConstr, lstDM.Date, LDef, WDef, CRem, VRem);
      if(form.ShowDialog(aisUICoordinator.Instance.ApplicationRibbon) != DialogResult.OK) return;
      newDefLastDate = form.DefectDate;
      aisDataTableDriver driver = aisDataTableDriver.Create("I_DEFECT");
      DataRow modRow = IDefMod.NewRow();
      modRow["C_ISSO"] = CIsso;
      modRow[driver.SecondaryKeyName] = nDef;
      modRow["DATE"] = form.DefectDate;
      if(form.LDef != "") modRow["L_DEF"] = form.LDef;
      if(form.WDef != "") modRow["W_DEF"] = form.WDef;
      if(form.CRem != -1) {
        modRow["C_REM"] = form.CRem != -1 ? form.CRem : (object)DBNull.Value;
        modRow["V_REM"] = Double.IsNaN(form.VRem) ? DBNull.Value : (object)form.VRem;
      }
      IDefMod.Rows.Add(modRow);
      short modB = 0, modB1 = 0, modD = 0, modD1 = 0, modR = 0, modR1 = 0;
      bool modG = false, modG1 = false;
      foreach(aisDefectParamValue param in form.DefectValues) {
        DataRow dRemRow = IDefDescr.NewRow();
        dRemRow["C_ISSO"] = CIsso;
        dRemRow[driver.SecondaryKeyName] = nDef;
        dRemRow["DATE"] = form.DefectDate;
        dRemRow["C_DEFPARAM"] = param.CDefParam;
        if(!param.IsQual) dRemRow["VALUE"] = param.ItemValue;
        dRemRow["B"] = param.B;
        modB = Math.Max(modB, param.B);
        dRemRow["B1"] = param.B1;
        modB1 = Math.Max(modB1, param.B1);
        dRemRow["D"] = param.D;
        modD = Math.Max(modD, param.D);
        dRemRow["D1"] = param.D1;
        modD1 = Math.Max(modD1, param.D1);
        dRemRow["R"] = param.R;
        modR = Math.Max(modR, param.R);
        dRemRow["R1"] = param.R1;
        modR1 = Math.Max(modR1, param.R1);
        dRemRow["G"] = param.G;
        dRemRow["G1"] = param.G1;
        IDefDescr.Rows.Add(dRemRow);
        modG |= param.G;
        modG1 |= param.G1;
      }
      DataRow row = IDefect.Select("N_DEF=" + nDef.ToString())[0];
      row["B"] = modB;
      row["B1"] = modB1;
      row["D"] = modD;
      row["D1"] = modD1;
      row["R"] = modR;
      row["R1"] = modR1;
      row["G"] = modG;
      row["G1"] = modG1;
      row["mUser"] = userId;
      row["mDate"] = DateTime.Today;
      CurDefRow.B = modB;
      CurDefRow.B1 = modB1;
      CurDefRow.D = modD;
      CurDefRow.D1 = modD1;
      CurDefRow.R = modR;
      CurDefRow.R1 = modR1;
      CurDefRow.G = modG;
      CurDefRow.G1 = modG1;
      DoSaveAll();
      reloadDataInForm(nDef);
      RefreshClcSummaryControl();
    }
    /// <summary>
    /// Creates one defect per construction chosen in the form, numbered consecutively from the next
    /// free key. For example, constructions {3, 5} with next free key 12 become defects 12 and 13.
    /// Each defect gets one record for the form's date and one parameter row per form value, and
    /// its totals are the maxima and ORs of those values. Afterwards everything is saved and the
    /// first new defect is focused.
    /// </summary>
    protected void AddNewDefect() {
      int userId = 0;
      try {
        userId = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings.PortalUserId;
      } catch(Exception exc) {
        MessageBox.Show(exc.Message, myModuleForm.IssoModule.ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      ais7FormNewDefect form = new ais7FormNewDefect(myModuleForm.IssoModule, Object.NodeTable.Caption, CIsso, newDefLastDate, newdefLastCGrConstr);
      if(form.ShowDialog(aisUICoordinator.Instance.ApplicationRibbon) == DialogResult.OK) {
        newDefLastDate = form.DefectDate; newdefLastCGrConstr = form.CGrConstr;
        aisDataTableDriver driver = aisDataTableDriver.Create("I_DEFECT");
        short nDef = (short)driver.getNextFreeKey(driver.SecondaryKeyName, "c_isso = " + CIsso.ToString());
        short insertFirstDef = nDef;
        foreach(short key in form.ConstructionList) {
          DataRow defectRow = IDefect.NewRow();
          defectRow["C_ISSO"] = CIsso;
          defectRow[driver.SecondaryKeyName] = nDef;
          defectRow["C_DEFECT"] = form.CDefect;
          defectRow["C_GR_CONSTR"] = form.CGrConstr;
          defectRow["mUser"] = userId;
          defectRow["mDate"] = DateTime.Today;
          // A key of short.MinValue means no construction number, and N_CONSTR is then left unset.
          if(key != short.MinValue) defectRow["N_CONSTR"] = key;
          defectRow["DATE"] = form.DefectDate;
          IDefect.Rows.Add(defectRow);

          DataRow defModRow = IDefMod.NewRow();
          defModRow["C_ISSO"] = CIsso;
          defModRow[driver.SecondaryKeyName] = nDef;
          defModRow["DATE"] = form.DefectDate;
          if(form.LDef != "") defModRow["L_DEF"] = form.LDef;
          if(form.WDef != "") defModRow["W_DEF"] = form.WDef;
          if(form.CRem != -1) {
            defModRow["C_REM"] = form.CRem != -1 ? form.CRem : (object)DBNull.Value;
            defModRow["V_REM"] = Double.IsNaN(form.VRem) ? DBNull.Value : (object)form.VRem;
          }
          IDefMod.Rows.Add(defModRow);
          short modB = 0, modB1 = 0, modD = 0, modD1 = 0, modR = 0, modR1 = 0;
          bool modG = false, modG1 = false;
          foreach(aisDefectParamValue param in form.DefectValues) {
            DataRow dRemRow = IDefDescr.NewRow();
            dRemRow["C_ISSO"] = CIsso;
            dRemRow[driver.SecondaryKeyName] = nDef;
            dRemRow["DATE"] = form.DefectDate;
            dRemRow["C_DEFPARAM"] = param.CDefParam;
            if(!param.IsQual) dRemRow["VALUE"] = param.ItemValue;
            dRemRow["B"] = param.B;
            modB = Math.Max(modB, param.B);
            dRemRow["B1"] = param.B1;
            modB1 = Math.Max(modB1, param.B1);
            dRemRow["D"] = param.D;
            modD = Math.Max(modD, param.D);
            dRemRow["D1"] = param.D1;
            modD1 = Math.Max(modD1, param.D1);
            dRemRow["R"] = param.R;
            modR = Math.Max(modR, param.R);
            dRemRow["R1"] = param.R1;
            modR1 = Math.Max(modR1, param.R1);
            dRemRow["G"] = param.G;
            modG |= param.G;
            dRemRow["G1"] = param.G1;
            modG1 |= param.G1;
            IDefDescr.Rows.Add(dRemRow);
          }
          defectRow["B"] = modB;
          defectRow["B1"] = modB1;
          defectRow["D"] = modD;
          defectRow["D1"] = modD1;
          defectRow["R"] = modR;
          defectRow["R1"] = modR1;
          defectRow["G"] = modG;
          defectRow["G1"] = modG1;
          nDef++;
        };
        // If saving fails, all pending changes in the three tables are rejected, which drops the
        // new rows.
        if(!DoSaveAll()) {
          IDefDescr.RejectChanges();
          IDefMod.RejectChanges();
          IDefect.RejectChanges();
          DoCancelAll();
        }
        reloadDataInForm(insertFirstDef);
        reloadFilterList();
        myModuleForm.RefreshWarnings();
        RefreshClcSummaryControl();
      }
    }
    /// <summary>
    /// Lists each IDefMod row that has a repair code but an empty or zero volume, unless
    /// aisRem.IsSpecial marks the code. Defects 4 and 7 build "4,7,"; the trailing comma is cut and
    /// saving is refused with that list.
    /// </summary>
    protected bool canSaveAll() {
      string wrong = "";
      foreach(DataRow row in IDefMod.Rows) {
        if((row["C_REM"]!=DBNull.Value) &&  (row["V_REM"] == DBNull.Value || Convert.ToDouble(row["V_REM"]) == 0) &&
          !aisRem.IsSpecial((ais7EnumRem)row["C_REM"]))
          wrong += row["N_DEF"].ToString() + ",";
      }
      if(wrong != "") {
        MessageBox.Show(string.Format("Сохранение данных невозможно поскольку для дефектов: №№{0} объем прямой ремонтной работы не указан или равен нулю", wrong.Substring(0, wrong.Length - 1)), Object.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;
      } else return true;
    }
    /// <summary>
    /// Validates first, then writes IDefect, IDefMod, IDefDescr and IFotoDefect in that order,
    /// accepting each table after it is written. A failure on IDefect rejects everything through
    /// DoCancelAll. A failure on a later table returns false, and the tables already written stay
    /// accepted. On success, photo counts are reread and the calculations run again.
    /// </summary>
    public override bool DoSaveAll() {
      if(!canSaveAll()) return false;
      if(dbClient.UpdateData(IDefect) == int.MinValue) {
        DoCancelAll();
        return false;
      } else {
        IDefect.AcceptChanges();
        if(dbClient.UpdateData(IDefMod) == int.MinValue) return false;
        IDefMod.AcceptChanges();
        if(dbClient.UpdateData(IDefDescr) == int.MinValue) return false;
        IDefDescr.AcceptChanges();
        if(dbClient.UpdateData(IFotoDefect) == int.MinValue) return false;
        IFotoDefect.AcceptChanges();
        refreshFotoInfo();
        bSaveChanges.Enabled = false; bUndoChanges.Enabled = false;
        aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        RefreshClcSummaryControl();
        return true;
      }
    }
    /// <summary>
    /// Rejects pending changes in all four tables and reloads the grid on the same defect. If no
    /// grid row is focused, it returns without rejecting anything.
    /// </summary>
    protected override void DoCancelAll() {
      if((mainGrid.Views[0] as GridView).FocusedRowHandle < 0) return;
      short nDef = ((mainGrid.Views[0] as GridView).GetRow((mainGrid.Views[0] as GridView).FocusedRowHandle) as ais7DefectRowInTable).NDef;
      IDefect.RejectChanges();
      IDefMod.RejectChanges();
      IDefDescr.RejectChanges();
      IFotoDefect.RejectChanges();
      refreshFotoInfo();
      bSaveChanges.Enabled = false; bUndoChanges.Enabled = false;
      aisUICoordinator.Instance.ApplicationRibbon.Refresh();
      reloadDataInForm(nDef);
      RefreshClcSummaryControl();
    }
    /// <summary>
    /// Shows defects with no datef, or every defect with n_def &gt; 0 when the filter's "all items"
    /// is chosen. With some groups checked, only defects whose construction node is among them
    /// remain. It then refocuses nDef if it is shown, sets button states from pending changes and
    /// row count, rebuilds the tree, photo and title, and reports the totals to the filter.
    /// </summary>
    protected void reloadDataInForm(short nDef) {
      List<int> grContrs = defectsFilter.SelectedInt32List().ToList();
      List<ais7DefectRowInTable> filteredSource = new List<ais7DefectRowInTable>();
      string filter = "datef is null";
      if(defectsFilter.AllItemsSelected) filter = "n_def>0";
      foreach(DataRow row in IDefect.Select(filter)) {
        ais7DefectRowInTable item = ais7DefectRowInTable.Create(row, SDefect, IFotoDefInfo);
        if(!defectsFilter.AllItemsSelected && grContrs.Count>0) {
          aisIssoDefectsTree DefTree = IssoDefTree;
          aisIssoDefectsTreeNode constrNode = DefTree.LocateNode(item.CGrConstr);
          constrNode = constrNode.GetConstrNode();
          if(grContrs.Contains(constrNode.CGrConstr)) filteredSource.Add(item);
        } else filteredSource.Add(item);
      }

      mainGrid.DataSource = filteredSource;
      if(nDef != -1) {
        // When nDef is not among the shown rows, IndexOf gets -1 and the handle check below leaves
        // focus unchanged.
        int hgrid = (mainGrid.Views[0] as GridView).GetRowHandle(filteredSource.IndexOf(filteredSource.FirstOrDefault(i => i.NDef == nDef)));
        if(hgrid >= 0)
          (mainGrid.Views[0] as GridView).FocusedRowHandle = hgrid;
      }
      // Save and undo are enabled when IDefect, IDefMod or IDefDescr has pending changes.
      bSaveChanges.Enabled = !(IDefect.GetChanges() == null && IDefMod.GetChanges() == null) || IDefDescr.GetChanges() != null;
      bUndoChanges.Enabled = bSaveChanges.Enabled;
      bDeleteRow.Enabled = filteredSource.Count > 0;
      bNewDefMod.Enabled = filteredSource.Count > 0;
      bFotoDef.Enabled = bNewDefMod.Enabled;
      bDeleteDefMod.Enabled = bNewDefMod.Enabled && treeDefModInfo.Nodes.Count > 0;
      aisUICoordinator.Instance.ApplicationRibbon.Refresh();
      reloadDataInForm4Defect();
      updateFotoInForm();
      UpdateTitle();
      defectsFilter.AllItemsCount = IDefect.Rows.Count;
      defectsFilter.ItemsCount = filteredSource.Count;
    }
    /// <summary>
    /// The group caption shows the total number of defects and the number shown. In forecast mode
    /// it also shows the number of selected rows.
    /// </summary>
    private void UpdateTitle() {
      grpDefect.Text = Object.NodeTable.Caption + string.Format(". Всего {0}, показано {1}", IDefect.Rows.Count,(mainGrid.DataSource as List<ais7DefectRowInTable>).Count);
      if(bForecast.Checked)
        grpDefect.Text += ", выделено " + (mainGrid.MainView as GridView).GetSelectedRows().Count().ToString();
    }
    /// <summary>
    /// Returns the focused grid row. When the view has no focused row, it falls back to the entry
    /// at lastRow in the data list, the handle SetViewMode saved, if that index is in range;
    /// otherwise it returns null.
    /// </summary>
    protected ais7DefectRowInTable CurDefRow {
      get
      {
        ais7DefectRowInTable row = (ais7DefectRowInTable)(mainGrid.Views[0] as GridView).GetFocusedRow();
        if(row != null) return row; else if(lastRow >= 0 && lastRow < (mainGrid.DataSource as List<ais7DefectRowInTable>).Count) {
          return (mainGrid.DataSource as List<ais7DefectRowInTable>)[lastRow];
        } else return null;
      }
    }
    /// <summary>
    /// Rebuilds the tree for the focused defect. Each IDefMod row becomes a root captioned with its
    /// date plus " (ф)" when it has photos, and its IDefDescr rows become children. Each root shows
    /// per-column totals, the maximum of B and of B1 for example, as "2" when equal or "2/3" when
    /// they differ; flags use the yes/no words. The last root is expanded and focused, and the
    /// detail grid is then reloaded by force.
    /// </summary>
    protected void reloadDataInForm4Defect() {
      treeDefModInfo.Nodes.Clear();
      if((mainGrid.Views[0] as GridView).FocusedRowHandle >= 0 && (mainGrid.Views[0] as GridView).FocusedRowHandle < (mainGrid.DataSource as List<ais7DefectRowInTable>).Count) {
        TreeListNode lastDefModNode = null;
        foreach(DataRow defMod in IDefMod.Select("N_DEF=" + CurDefRow.NDef.ToString())) {
          DataRow[] fotoInfo = filterTable(IFotoDefInfo, CurDefRow.NDef, Convert.ToDateTime(defMod["DATE"]), "cnt>0");
          string caption = "Состояние дефекта от " + Convert.ToDateTime(defMod["DATE"]).ToShortDateString();
          if(fotoInfo.Length != 0) caption += " (ф)";
          TreeListNode defInfo = treeDefModInfo.AppendNode(new object[] { caption }, null);
          lastDefModNode = defInfo;
          defInfo.StateImageIndex = 0;
          short childB = 0, childD = 0, childR = 0; 
          short childB1 = 0, childD1 = 0, childR1 = 0;
          bool childG= false, childG1 = false;
          foreach(DataRow descr in filterTable(IDefDescr, CurDefRow.NDef, Convert.ToDateTime(defMod["DATE"]))) {
            aisDefectParamValue param = aisDefectParamValue.FromIDefDescr(CurDefRow.CDefect, CurDefRow.CGrConstr, descr);
            treeDefModInfo.AppendNode(param.Values3(), defInfo).StateImageIndex = 1;
            childB = Math.Max(childB, param.B);
            childB1 = Math.Max(childB1, param.B1);
            childD = Math.Max(childD, param.D);
            childD1 = Math.Max(childD1, param.D1);
            childR = Math.Max(childR, param.R);
            childR1 = Math.Max(childR1, param.R1);
            childG |= param.G;
            childG1 |= param.G1;
          }
          defInfo.SetValue(2, childB == childB1 ? childB.ToString() : String.Format("{0}/{1}", childB, childB1));
          defInfo.SetValue(3, childD == childD1 ? childD.ToString() : String.Format("{0}/{1}", childD, childD1));
          defInfo.SetValue(4, childR == childR1 ? childR.ToString() : String.Format("{0}/{1}", childR, childR1));
          defInfo.SetValue(5, childG == childG1 ? childG ? "да" : "нет" : String.Format("{0}/{1}", childG ? "да" : "нет", childG1? "да":"нет"));
        }
        if(lastDefModNode != null) {
          lastDefModNode.Expanded = true;
          treeDefModInfo.FocusedNode = lastDefModNode;
          reloadDefectInfo();
        }
        if(bFotoDef.Checked) {
          doLoadFotoDefects(CurDefRow.NDef);
          fotoManageButtonsEnabled(bFotoDef.Checked);
          updateFotoInForm();
        }
        reloadDefectInfo(true);
      }
    }
    /// <summary>
    /// Filters table rows by the extra condition first, then by defect number and date.
    /// </summary>
    static internal DataRow[] filterTable(DataTable table, short nDef, DateTime date, string filter) {
      return filterTable(table.Select(filter), nDef, date);
    }
    static internal DataRow[] filterTable(DataTable table, short nDef, DateTime date) {
      return filterTable(table.Select("n_def>=0"), nDef, date);
    }
    /// <summary>
    /// Keeps rows whose n_def equals nDef and whose date has the same calendar day as date, or any
    /// date when date is DateTime.MinValue. The n_def column must hold Int16 values for the cast to
    /// succeed.
    /// </summary>
    static internal DataRow[] filterTable(DataRow[] rows, short nDef, DateTime date) {
      List<DataRow> data = new List<DataRow>();
      foreach(DataRow row in rows)
        if((short)row["n_def"] == nDef && (((DateTime)row["date"]).Date == date.Date || date == DateTime.MinValue))
          data.Add(row);
      return data.ToArray();
    }
    protected void reloadDefectInfo() { reloadDefectInfo(false); }
    /// <summary>
    /// Takes the date of the focused record, from the node itself or from a root's first child.
    /// When it differs from the date in gridDefInfo.Tag, or force is set, it stores the new date
    /// and loads that record's fields into the detail grid. It then applies the repair code and
    /// restores column order and the widths kept in each column's Tag.
    /// </summary>
    protected void reloadDefectInfo(bool force) {
      if(treeDefModInfo.FocusedNode != null)
        if(treeDefModInfo.FocusedNode.Level == 1 || (treeDefModInfo.FocusedNode.Level == 0 && treeDefModInfo.FocusedNode.Nodes.Count > 0)) {
          DateTime nodeFocusedDate,valTag;
          if(treeDefModInfo.FocusedNode.Level == 1) {
            valTag=(treeDefModInfo.FocusedNode.GetValue(0) as aisDefectParamValue).Date;
            nodeFocusedDate = valTag.Date;
          } else {
            valTag = (treeDefModInfo.FocusedNode.Nodes[0].GetValue(0) as aisDefectParamValue).Date;
            nodeFocusedDate = valTag.Date;
          }
          if((gridDefInfo.Tag == null || (valTag=Convert.ToDateTime(gridDefInfo.Tag)).Date.CompareTo(nodeFocusedDate) != 0) || force) {
            gridDefInfo.Tag = nodeFocusedDate.Date;
            DataRow defModInfo = filterTable(IDefMod, CurDefRow.NDef, nodeFocusedDate)[0];
            rowLDef.Properties.Value = defModInfo["L_DEF"];
            rowWDef.Properties.Value = defModInfo["W_DEF"];
            rowRemRab.Properties.Value = defModInfo["C_REM"];
            rowRemRabVolume.Properties.Value = defModInfo["V_REM"];
            UpdateVolumeRow(rowRemRab.Properties.RowEdit as RepositoryItemLookUpEdit);
            treeDefModInfo.BeginUpdate();
            // Visible columns are renumbered by collection index and hidden ones get -1, so layout
            // changes made in the tree do not survive a reload.
            for(int i = 0; i < treeDefModInfo.Columns.Count; i++) if(treeDefModInfo.Columns[i].Visible) {
              treeDefModInfo.Columns[i].VisibleIndex = i + 1;
              treeDefModInfo.Columns[i].Width = (int)(treeDefModInfo.Columns[i].Tag);
            } else treeDefModInfo.Columns[i].VisibleIndex = -1;
            treeDefModInfo.EndUpdate();
          }
        }
    }
    /// <summary>
    /// Rebuilds the ribbon groups. The edit buttons (save, undo, add and delete, photo load and
    /// clear) are added only with full access to the node's table and editing allowed. The filter,
    /// forecast, photo save and zoom buttons are always added. The main group is hidden when it
    /// ends up empty.
    /// </summary>
    public override void AlignButtons() {
      myModuleForm.IssoModule.AddBarItem(aCopy);
      myGroup.ItemLinks.Clear();
      myGroups[1].ItemLinks.Clear();
      myGroups[1].ItemLinks.Add(bFotoDef);

      bDeleteRow.LargeGlyph = null;
      bDeleteRow.Glyph = Properties.Resources.deleteSmall;
      bNewRow.Caption = "Добавить дефект";
      bDeleteRow.Caption = "Удалить выделенный дефект";
      if(Object.NodeTable.Access == aisAccess.FullAccess && AllowEdit) {
        addRemoveBGroup.ItemLinks.AddRange(new BarItem[] { item2,bDeleteRow, item1, bNewDefMod, bDeleteDefMod});
        myGroup.ItemLinks.AddRange(new BarItem[] { bSaveChanges, bUndoChanges, bNewRow });
        myGroup.ItemLinks.Add(addRemoveBGroup,false,"","",false);
        myGroups[1].ItemLinks.Add(bLoadFoto);
        myGroups[1].ItemLinks.Add(bClearFoto);
      }
      myGroups[0].ItemLinks.Add(defectsFilter);
      myGroup.ItemLinks.Add(bForecast, true);
      myGroups[1].ItemLinks.Add(bSaveFoto);
      myGroups[1].ItemLinks.Add(bZoomFit, true);
      myGroups[1].ItemLinks.Add(bZoomIn);
      myGroups[1].ItemLinks.Add(bZoomOut);
      myGroups[1].ItemLinks.Add(bZoom100);
      myGroup.Visible = myGroup.ItemLinks.Count > 0;
    }
  }
}
