/*
 * Shows the assessment records stored in i_otc for one structure: a grid of records on top, and
 * below it a tab control with calculation results for whichever record has focus. Each record can
 * hold two stored documents, the columns PZ and title_page. The grid loads only flags for them,
 * and the bytes are fetched on demand, cached per assessment date in pzData and titleData, and
 * zipped on upload. Uploads set the record's flag, save the grid row, then write the bytes with a
 * separate update keyed by c_isso and data_otc. Init wires every event and ribbon item, and
 * EnableButtons recomputes button states after each focus change or document action. New records
 * pass a portal-user and license-key check before being created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid.Events;
using AisModuleCore;
using AisIssoCore;
using AisIssoCore.IssoTree;
using AisIssoManagementUI;
using AisModuleCoreUI;
using AisDatabaseCore;
using AisSysUtils;
using AisClientModuleIssoView.ais7GridControl;
using Ais7ClientModuleClipboard;
using System.IO.Compression;
using DevExpress.XtraSplashScreen;
using Ais7UserConfig;
using ZaldeVex;
using AisIssoManagementUI.IssoDocs;
using Ais7ReportCore;
using DevExpress.XtraBars;
using Ais7UI;
using AisClientModuleIssoView.Forms;
using AisDatabaseCore.WCF;
using System.IO;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using DevExpress.XtraEditors;
using Ais7Admin.WCF;
using ClientInterface = Ais7UI.ClientInterface;
using IssoCalculateExt = AisIssoManagementUI.IssoCalculateExt;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_OTC : aisIssoPartObject
    {
        /// <summary>
        /// Calculation objects of clcGroup for this structure. Init loads and executes each one
        /// once, and RefreshInfo reloads them from the database for the focused record's date.
        /// </summary>
        protected List<ais7IssoCalculate> clcObjects;

        /// <summary>
        /// Tab page whose first child control RefreshInfo casts to ais7IssoCalculateData, so Init
        /// must add the summary control to it before any other control.
        /// </summary>
        protected DevExpress.XtraTab.XtraTabPage pSummary;

        /// <summary>
        /// Help key for this panel.
        /// </summary>
        public override string HelpAddress
        {
            get
            {
                return ".I_OTC";
            }
        }
        public delegate void LoadKnigaDelegate(string fileName, short knigaId);

        /// <summary>
        /// Main ribbon button. A click opens the stored document when bRead is enabled and
        /// otherwise starts loading one from a file. EnableButtons switches its hint and large
        /// glyph to match, and its dropdown holds every document and title-page action.
        /// </summary>
        private BarButtonItem bPz =
            ClientInterface.ais7ClientInterfaceControls.CreateButton("Документы к ОТС", "Открыть документ к ОТС в соответствующем приложении",
            null, Properties.Resources.readKniga);

        /// <summary>
        /// Enabled under exactly the same condition as bSaveKn and bCopyKn, because EnableButtons
        /// assigns all three together.
        /// </summary>
        private BarButtonItem bRead =
            ClientInterface.ais7ClientInterfaceControls.CreateButton("Открыть в соответствующем приложении", "Открыть документ к ОТС в соответствующем приложении",
            null, null);

        private BarButtonItem bOpenKn =
            ClientInterface.ais7ClientInterfaceControls.CreateButton("Загрузить из файла", "Загрузить документ к ОТС из файла на диске",
            Properties.Resources.open, null);

        /// <summary>
        /// Enabled only by bMenu.BeforePopup, and only when the clipboard holds exactly one .doc or
        /// .docx file and loading from file is allowed.
        /// </summary>
        private BarButtonItem bPasteKn =
            ClientInterface.ais7ClientInterfaceControls.CreateButton("Вставить из буфера", "Загрузить документ к ОТС из файла в буфере обмена",
            Properties.Resources.STD_paste, null);

        private BarButtonItem bSaveKn =
            ClientInterface.ais7ClientInterfaceControls.CreateButton("Сохранить в файл", "Сохранить документ к ОТС в файл на диске",
            Properties.Resources.save, null);

        private BarButtonItem bCopyKn =
           ClientInterface.ais7ClientInterfaceControls.CreateButton("Скопировать файл", "Скопировать документ к ОТС в буфер обмена",
           Properties.Resources.STD_copy, null);


        /// <summary>
        /// Clears the document by resetting pz_status and filetype on the grid row and nulling PZ
        /// directly in i_otc.
        /// </summary>
        private BarButtonItem bClearKn =
            ClientInterface.ais7ClientInterfaceControls.CreateButton("Очистить", "Очистить данные документа к ОТС",
            Properties.Resources.clear, null);

        /// <summary>
        /// Enabled when the focused record's title_status is true.
        /// </summary>
        private BarButtonItem bReadTitle =
            ClientInterface.ais7ClientInterfaceControls.CreateButton("Открыть титульный лист", "Открыть титульный лист к ОТС в соответствующем приложении",
            null, null);

        private BarButtonItem bLoadTile =
            ClientInterface.ais7ClientInterfaceControls.CreateButton("Загрузить титульный лист", "Загрузить титульный лист к ОТС из файла на диске",
            Properties.Resources.open, null);

        /// <summary>
        /// Builds the title page from a chosen .doc/.docx through aisPasportDoc and stores the
        /// resulting PDF bytes.
        /// </summary>
        private BarButtonItem bCreateTile =
            ClientInterface.ais7ClientInterfaceControls.CreateButton("Сформировать из шаблона...", "Сформировать титульный лист из шаблона и загрузить...",
            null, null);


        private BarButtonItem bClearTitle =
            ClientInterface.ais7ClientInterfaceControls.CreateButton("Очистить титульный лист", "Очистить данные титульного листа к ОТС",
            Properties.Resources.clear, null);
        /// <summary>
        /// Runs checkIsActual against the latest assessment date.
        /// </summary>
        private BarButtonItem bCheck =
           ClientInterface.ais7ClientInterfaceControls.CreateButton("Проверить", "Проверить актуальность сведений, сохраненных в ОТС", null, Properties.Resources.dialog_question);


        /// <summary>
        /// Zipped document bytes keyed by assessment date. Readers fill an entry from column PZ
        /// only when it is missing, and writers replace the entry. Removing an entry forces the
        /// next read to go to the database again.
        /// </summary>
        Dictionary<DateTime, byte[]> pzData = new Dictionary<DateTime, byte[]>();
        /// <summary>
        /// Same cache as pzData, but for the title_page column.
        /// </summary>
        Dictionary<DateTime, byte[]> titleData = new Dictionary<DateTime, byte[]>();


        /// <summary>
        /// Holds the summary and details tabs. RefreshInfo shows it only while a record has focus
        /// and shows dsLabel in its place otherwise.
        /// </summary>
        protected DevExpress.XtraTab.XtraTabControl mainControl = new DevExpress.XtraTab.XtraTabControl();
        protected Label dsLabel = new Label() { Dock = DockStyle.Fill, Text = "Данные отсутствуют", TextAlign = ContentAlignment.MiddleCenter };
        protected Panel dsPanel = new Panel() { Dock = DockStyle.Fill };

        /// <summary>
        /// Lets the first Paint event move the grid to its last record, which is the latest date
        /// because LoadData sorts by DATA_OTC. Later paints do nothing.
        /// </summary>
        protected bool firstPaint = true;

        public aisIssoPartObject_I_OTC(aisIssoViewForm form) : base(form) { }


        /// <summary>
        /// The panel opts out of clipboard copying.
        /// </summary>
        public override bool IsCanCopyClipboard()
        {
            return false;
        }

        /// <summary>
        /// Selects which calculation objects Init loads. A subclass can override it to show another
        /// group on the same layout.
        /// </summary>
        protected virtual ais7IssoCalculate.ClcGroup clcGroup
        {
            get { return ais7IssoCalculate.ClcGroup.I_OTC; }
        }

        /// <summary>
        /// Builds the panel. The fill panel and a top splitter are added, then base.Init runs, then
        /// rootGrid is configured and docked at the top. The rest of the method hooks grid events
        /// and ribbon items, and it ends with EnableButtons so that button states match the initial
        /// focus.
        /// </summary>
        public override void Init(int CIsso, aisIssoTreeTable myObject, DevExpress.XtraBars.Ribbon.RibbonControl ribbon)
        {
            this.Controls.Add(dsPanel);
            dsPanel.Dock = DockStyle.Fill;
            this.Controls.Add(new DevExpress.XtraEditors.SplitterControl() { Dock = DockStyle.Top });

            base.Init(CIsso, myObject, ribbon);

            // The expert name column is made editable with a portal-user editor, even where the
            // grid would otherwise mark it read-only.
            var propBProtokol = (rootGrid as ais7VGridControl).GridColumns["name_exp"];
            propBProtokol.HGridColumn.OptionsColumn.ReadOnly = false;
            propBProtokol.VGridRow.Properties.ReadOnly = false;
            propBProtokol.VGridRow.Properties.RowEdit = new ClientInterface.RepositoryItemPortalUser();
            rootGrid.Dock = DockStyle.Top;
            // Height of 220 units converted for the current display scale using this control's
            // Graphics.
            rootGrid.Height = aisWindowsUI.ConvertWithScale(220, CreateGraphics());
            rootGrid.LoadConfig();


            mainControl.Dock = DockStyle.Fill;
            dsPanel.Controls.Add(dsLabel);
            dsPanel.Controls.Add(mainControl);

            // Each calculation object is executed once here and adds its rows to the single shared
            // details control in the second tab. RefreshInfo later loads stored values for the
            // summary tab.
            clcObjects = ais7IssoCalculate.GetObjects(CIsso, clcGroup);
            pSummary = mainControl.TabPages.Add(ais7IssoCalculate.SummaryControlCaption);
            var pCalcs = mainControl.TabPages.Add(ais7IssoCalculate.DetailsControlCaptions[0]);
            var calcDetails = IssoCalculateExt.aisIssoCalculateUI.DetailsControl;

            pCalcs.Controls.Add(calcDetails);
            pSummary.Controls.Add(IssoCalculateExt.aisIssoCalculateUI.GetSummaryControl());

            foreach (ais7IssoCalculate clcObject in clcObjects)
            {
                clcObject.Execute();
                IssoCalculateExt.aisIssoCalculateUI.Create(clcObject).AddDetailsToControl(new[] { calcDetails });
            }

            // Focus changes reload the calculation values for the newly focused date.
            rootGrid.FocusedRecordChanged += (sender, e) => { RefreshInfo(); };

            rootGrid.BeforeAddNewRecord += rootGrid_BeforeAddNewRecord;
            // After a grid save, the module's structure list is refreshed.
            rootGrid.AfterSave += (sender, e) => myModuleForm.IssoModule.RefreshIssoList();
            // Only the last loaded row, which is the latest date, may be deleted. For example,
            // with rows for 2019, 2021 and 2023 and focus on 2021, CanAddOrDelete is false. The
            // same check also puts the whole grid into read-only mode, which is forced whenever
            // AllowEdit is false.
            rootGrid.CanDeleteRow += (sender, e) => {
                e.CanAddOrDelete = rootTable.Rows.Count > 0 && rootTable.Rows[rootTable.Rows.Count - 1] == rootGrid.FocusedRecord;
                rootGrid.ReadOnly = !e.CanAddOrDelete || !AllowEdit;
            };
            // Before the record itself is removed, its calculation rows in i_isso_clc are deleted,
            // matching c_isso and the date part of the focused record's data_otc.
            rootGrid.BeforeDeleteRecord += (sender, e) =>
            {
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(String.Format("delete from i_isso_clc where c_isso={0} and data_otc={1}",
                    CIsso, ((DateTime)rootGrid.FocusedRecord["data_otc"]).Date.DateToDbString()));
            };

            RefreshInfo();
            // Jumps to the newest record once the panel is first drawn.
            Paint += (sender, e) =>
            {
                if (firstPaint)
                    (rootGrid as ais7VGridControl).Last();
                firstPaint = false;
            };

            // Новые записи
            PopupMenu bNewRecord = new PopupMenu();
            // Оценке не подлежит
            object cOtcExpImposible = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select c_otc_exp from s_otc_exp where c_otc_exp = 10");
            // The "not subject to assessment" item is created only when code 10 is present in
            // s_otc_exp. A null or DBNull result means the code is absent.
            if (cOtcExpImposible != null && cOtcExpImposible != DBNull.Value)
            {
                BarButtonItem bNewRateImposible = ClientInterface.ais7ClientInterfaceControls.CreateButton("Новая запись \"Оценке не подлежит\"");

                myModuleForm.IssoModule.AddBarItem(bNewRateImposible);
                bNewRecord.ItemLinks.Add(bNewRateImposible);
                bNewRateImposible.ItemClick += new ItemClickEventHandler(bNewRateImposible_ItemClick);

            }

            object cOtcExpDelayed = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select c_otc_exp from s_otc_exp where c_otc_exp = 11");
            // The "assessment deferred" item is created only when code 11 is present in s_otc_exp.
            if (cOtcExpDelayed != null && cOtcExpDelayed != DBNull.Value)
            {
                BarButtonItem bNewRateDelayed = ClientInterface.ais7ClientInterfaceControls.CreateButton("Новая запись \"Оценка отсрочена\"");

                myModuleForm.IssoModule.AddBarItem(bNewRateDelayed);
                bNewRecord.ItemLinks.Add(bNewRateDelayed);
                bNewRateDelayed.ItemClick += new ItemClickEventHandler(bNewRateDelayed_ItemClick);

            }

            // If at least one special item exists, a bold regular "new record" item is inserted
            // first and the grid's new-row button becomes a dropdown showing this menu. Otherwise
            // the new-row button keeps its plain behaviour.
            if (bNewRecord.ItemLinks.Count > 0)
            {
                BarButtonItem bNewRegular = ClientInterface.ais7ClientInterfaceControls.CreateButton("Новая запись");

                myModuleForm.IssoModule.AddBarItem(bNewRegular);
                bNewRecord.ItemLinks.Insert(0, bNewRegular);
                // A regular add goes through DoAddNew, which raises BeforeAddNewRecord and so
                // reaches AddNewOtc.
                bNewRegular.ItemClick += (sender, e) =>
                {
                    rootGrid.DoAddNew();
                };
                bNewRegular.Appearance.Font = new Font(bNewRegular.Appearance.Font, System.Drawing.FontStyle.Bold);
                rootGrid.bNewRow.ButtonStyle = BarButtonStyle.DropDown;
                rootGrid.bNewRow.DropDownControl = bNewRecord;
            }

            bPz.ButtonStyle = BarButtonStyle.DropDown;
            PopupMenu bMenu = new PopupMenu();
            bPz.DropDownControl = bMenu;
            bMenu.ItemLinks.AddRange(new BarItem[] { bOpenKn, bRead, bSaveKn, bClearKn, bCopyKn, bPasteKn });
            // The true argument starts a new group, which visually separates the title-page items
            // from the document items.
            bMenu.ItemLinks.Add(bReadTitle, true);
            bMenu.ItemLinks.Add(bLoadTile);
            bMenu.ItemLinks.Add(bCreateTile);
            bMenu.ItemLinks.Add(bClearTitle);
            myModuleForm.IssoModule.AddBarItem(new BarItem[] { bOpenKn, bRead, bSaveKn, bClearKn, bCopyKn, bPasteKn, bCheck, bReadTitle, bLoadTile, bCreateTile, bClearTitle });

            // Recomputes paste availability each time the menu opens. For example, one copied file
            // named Report.DOCX has its extension lowercased to .docx and is accepted. Two files,
            // a .pdf, or a clipboard without a file-drop list disable the item. The first
            // assignment is overwritten on both branches.
            bMenu.BeforePopup+= (sender,e)=>
            {
                bPasteKn.Enabled = bOpenKn.Enabled;
                if (Clipboard.ContainsData(DataFormats.FileDrop))
                {
                    System.Collections.Specialized.StringCollection fileList = Clipboard.GetFileDropList();
                    bPasteKn.Enabled = bOpenKn.Enabled && fileList.Count == 1 && (new string[] { ".doc", ".docx" }.Contains(Path.GetExtension(fileList[0]).ToLower()));
                }
                else bPasteKn.Enabled = false;
            };
            bPz.ItemClick += (sender, e) => { if (bRead.Enabled) bRead_ItemClick(null, null); else bOpenKn_ItemClick(null, null); };
            bRead.ItemClick += bRead_ItemClick;
            bSaveKn.ItemClick += bSaveKn_ItemClick;
            bOpenKn.ItemClick += bOpenKn_ItemClick;
            bLoadTile.ItemClick += BLoadTile_ItemClick;
            bCreateTile.ItemClick += BCreateTile_ItemClick;
            bCopyKn.ItemClick += BCopyKn_ItemClick;
            bPasteKn.ItemClick += BPasteKn_ItemClick; ;
            // PZ is not part of the grid query, so it is nulled with a direct update after the
            // flag and file type are saved. The cache entry is dropped so that nothing stale is
            // served later.
            bClearKn.ItemClick += (sender,e)=>{
                rootGrid.FocusedRecord["pz_status"] = 0;
                rootGrid.FocusedRecord["filetype"] = DBNull.Value;
                rootGrid.DoSave();
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(string.Format("update i_otc set pz = null where c_isso = {0} and data_otc = {1}", CIsso, ((DateTime)rootGrid.FocusedRecord["DATA_OTC"]).DateToDbString()));
                DateTime dt = (DateTime)rootGrid.FocusedRecord["data_otc"];
                if (pzData.ContainsKey(dt)) pzData.Remove(dt);
                EnableButtons();
            };
            // Mirrors bClearKn for the title page: it resets title_status and tpage_ftype, nulls
            // title_page, and drops the titleData entry.
            bClearTitle.ItemClick += (sender, e) =>
            {
                rootGrid.FocusedRecord["title_status"] = 0;
                rootGrid.FocusedRecord["tpage_ftype"] = DBNull.Value;
                rootGrid.DoSave();
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(string.Format("update i_otc set title_page = null where c_isso = {0} and data_otc = {1}", CIsso, ((DateTime)rootGrid.FocusedRecord["DATA_OTC"]).DateToDbString()));
                DateTime dt = (DateTime)rootGrid.FocusedRecord["data_otc"];
                if (titleData.ContainsKey(dt)) titleData.Remove(dt);
                EnableButtons();
            };
            // Fetches the title bytes for the focused date if they are not cached, then hands them
            // to the document manager with SaveTitleDoc as the callback. The returned id is kept
            // in OpenedDocID.
            bReadTitle.ItemClick += (s, e) =>
            {
                DateTime dt = (DateTime)rootGrid.FocusedRecord["data_otc"];
                if (!titleData.ContainsKey(dt))
                    titleData.Add(dt, (byte[])aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(string.Format("select title_page from i_otc where c_isso = {0} and data_otc={1}", CIsso, dt.DateToDbString())));
                OpenedDocID.Add(aisAppCoordinator.Instance.GetModule<aisClientModuleDocManager>().OpenDocument(Object.NodeTable, rootGrid.FocusedRecord, "title_page", rootGrid.FocusedRecord["tpage_ftype"].ToString(), SaveTitleDoc, titleData[dt]));

            };
            // Button states follow the focused record. This handler runs alongside the RefreshInfo
            // handler attached earlier.
            rootGrid.FocusedRecordChanged += (s, e) => EnableButtons();
            // Appends markers for stored documents to the date cell: "д" for PZ and "т" for the
            // title page. For example, 2021-03-05 with both documents is drawn as "05.03.2021
            // (д,т)", and with neither as "05.03.2021". Any exception, such as a missing column,
            // is swallowed so drawing continues with the default text.
            rootGrid.CustomDrawRowValueCell += (sender, e) =>
            {
                try {
                    if (e.FieldName == "data_otc" && e.Row != null)
                    {
                        List<string> attributes = new List<string>();
                        if (e.Row["pz_status"] != DBNull.Value && (bool)e.Row["pz_status"]) attributes.Add("д");
                        if (e.Row["title_status"] != DBNull.Value && (bool)e.Row["title_status"]) attributes.Add("т");
                        string attr = String.Join(",", attributes);
                        e.DisplayText = ((DateTime)e.Row["data_otc"]).ToString("dd.MM.yyyy") +
                            (String.IsNullOrEmpty(attr) ? "" : " (" + attr + ")");
                    }
                }
                catch { }
            };
            (rootGrid as ais7VGridControl).GridColumns["kor"].Visible = false;
            // The check is wired here, and AlignButtons places its button in the ribbon.
            bCheck.ItemClick += (sender, e) => checkIsActual();

            EnableButtons();

        }

        /// <summary>
        /// After the user picks a Word file, aisPasportDoc is created for this structure and the
        /// focused record's date, and it converts the file into a PDF image. Those bytes are stored
        /// as the title page with extension "pdf". An IOException while reading shows a "file is
        /// open in another application" message.
        /// </summary>
        private void BCreateTile_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Файлы *.doc, *.docx|*.doc;*.docx";
            try
            {
                if (ofd.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                {
                    aisPasportDoc doc = new aisPasportDoc(CIsso);
                    doc.Date = (DateTime)rootGrid.FocusedRecord["data_otc"];
                    ais7ImagePdf image = doc.OpenDocument(ofd.FileName);
                    byte[] data = image.ImageData;
                    LoadTitle(data, "pdf");

                    MessageBox.Show("Титульный лист сформирован и загружен в текущую запись об оценке технического состояния сооружения",
                        myModuleForm.IssoModule.ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // Runs after a cancelled dialog as well as after a successful load.
                EnableButtons();
            }
            catch (IOException)
            {
                MessageBox.Show(String.Format("Файл \"{0}\" открыт в другом приложении. Загрузка в данный момент невозможна", ofd.FileName),
                    myModuleForm.IssoModule.ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }

        /// <summary>
        /// Accepts PDF only, and goes through LoadTitle(string) so that the 15 MB limit applies.
        /// </summary>
        private void BLoadTile_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Файлы *.pdf|*.pdf";
            try
            {
                if (ofd.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                {
                    LoadTitle(ofd.FileName);
                }
                EnableButtons();
            }
            catch (IOException)
            {
                MessageBox.Show(String.Format("Файл \"{0}\" открыт в другом приложении. Загрузка в данный момент невозможна", ofd.FileName),
                    myModuleForm.IssoModule.ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Takes the first path of the file-drop list. BeforePopup enables this item only when the
        /// list holds exactly one .doc or .docx file.
        /// </summary>
        private void BPasteKn_ItemClick(object sender, ItemClickEventArgs e)
        {
            LoadKniga(Clipboard.GetFileDropList()[0]);
            EnableButtons();
        }

        /// <summary>
        /// Makes sure the zipped bytes for the focused date are cached. The document manager then
        /// writes them to a file using the record's filetype and returns its path. That path goes
        /// on the clipboard as a file drop, and the true argument keeps it available after the
        /// application exits.
        /// </summary>
        private void BCopyKn_ItemClick(object sender, ItemClickEventArgs e)
        {
            DateTime dt = (DateTime)rootGrid.FocusedRecord["data_otc"];
            if (!pzData.ContainsKey(dt))
                pzData.Add(dt, (byte[])aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(string.Format("select pz from i_otc where c_isso = {0} and data_otc={1}", CIsso, dt.DateToDbString())));
            var doc1 = new aisClientModuleDocManager.Document(null);
            var path = doc1.SaveDocument(pzData[dt], rootGrid.FocusedRecord["filetype"].ToString());
            var dataObject = new DataObject();
            dataObject.SetData(DataFormats.FileDrop, true, new string[] { path });
            Clipboard.SetDataObject(dataObject, true);
        }

        /// <summary>
        /// Compares the stored calculations of the newest assessment with a fresh run. For each
        /// calculation object not flagged SkipWhenCheckIsso, values are loaded for the latest
        /// DATA_OTC, and a new instance of the same type is built for CIsso and executed. A single
        /// mismatch switches the result to the warning message. If the table has no rows, the
        /// method returns without any message.
        /// </summary>
        private void checkIsActual()
        {
            var otcRows = myDataSet.Tables["I_OTC"].Select();
            if (otcRows.Length == 0) return;
            var lastOtcDate = otcRows.ToList().ConvertAll(row => (DateTime)row["DATA_OTC"]).Max();
            // This uses the GetObjects overload with false, not clcGroup, so the set checked can
            // differ from the set shown in the tabs.
            var clcList = ais7IssoCalculate.GetObjects(CIsso, false);
            var equals = true;
            foreach (var clcObject in clcList.Where(i => !i.SkipWhenCheckIsso))
            {
                clcObject.LoadFromDB(lastOtcDate);
                var newClcObject = (ais7IssoCalculate)Activator.CreateInstance(clcObject.GetType(), CIsso);
                newClcObject.Execute(true);
                equals &= clcObject.Equals(newClcObject);
            }
            var otcCaption = Object.NodeTable.Caption;
            if (equals) MessageBox.Show("Сведения, сохраненные в последней записи оценки ТС, актуальны", otcCaption + " - проверка актуальности ОТС",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            else MessageBox.Show("Сведения, сохраненные в последней записи оценки ТС, не актуальны", otcCaption + " - проверка актуальности ОТС",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);

        }

        /// <summary>
        /// Only i_otc is loaded here, and every other table falls through to the base loader.
        /// </summary>
        protected override System.Data.DataTable LoadData(string tableName, int cIsso)
        {

            switch (tableName.ToLower())
            {
                case "i_otc":
                    // The kor_id column exists only in some schemas, so information_schema is
                    // queried first. When it is absent, the select list reads "KOR,  PRIM_EXP" and
                    // the grid has no kor_id column. Later code checks
                    // rootTable.Columns.Contains("kor_id") for this reason.
                    bool kor_id_exists = !string.IsNullOrEmpty(aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<string>(
                                         @"SELECT column_name 
                                  FROM information_schema.columns
                                  WHERE table_name = 'i_otc' and column_name = 'kor_id'"));
                    string kor_id_col = kor_id_exists ? "kor_id, " : "";
                    // The two document columns are replaced by boolean flags, so the grid never
                    // loads the document bytes. Rows are sorted by DATA_OTC, and the last-row
                    // delete rule and the Last() calls depend on that order.
                    string sql = String.Format(@"select C_ISSO, DATA_OTC, OTC_EXP, C_TYPOBSL, C_DOBSL, NAME_EXP, KOR, {0} PRIM_EXP,
                            	case when pz is null then cast(0 as boolean) else cast(1 as boolean) end as pz_status, 
                            	case when title_page is null then cast(0 as boolean) else cast(1 as boolean) end as title_status, 
                            	filetype, tpage_ftype
                            from I_OTC where c_isso = {1} order by DATA_OTC", kor_id_col, cIsso);
                    var dt = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql);

                    // Computed columns come back read-only, but the document handlers write these
                    // flags directly, so they are made writable.
                    dt.Columns["pz_status"].ReadOnly = false;
                    dt.Columns["title_status"].ReadOnly = false;
                    dt.TableName = "I_OTC";
                    return dt;
            }
            return base.LoadData(tableName, cIsso);
        }

        /// <summary>
        /// bSaveKn needs a focused, non-deleted record whose pz_status is true, and it is then
        /// copied to bCopyKn and bRead. bClearKn also requires AllowEdit, and bOpenKn requires
        /// AllowEdit plus a focused record.
        /// </summary>
        private void EnableButtons()
        {
            bSaveKn.Enabled =
                   rootGrid.FocusedRecord != null
                && rootGrid.FocusedRecord.RowState != DataRowState.Deleted
                && rootGrid.FocusedRecord["pz_status"] != null
                && rootGrid.FocusedRecord["pz_status"] != DBNull.Value
                && (bool)rootGrid.FocusedRecord["pz_status"];
            bCopyKn.Enabled = bRead.Enabled = bSaveKn.Enabled;
            bClearKn.Enabled = bSaveKn.Enabled && AllowEdit;
            bOpenKn.Enabled = AllowEdit && rootGrid.FocusedRecord != null;
            // When a document exists, bPz advertises opening it with the read glyph. Otherwise it
            // advertises loading one with the open glyph.
            if (bRead.Enabled)
            {
                bPz.Hint = bRead.Hint;
                bPz.LargeGlyph = Properties.Resources.readKniga;
            }
            else
            {
                bPz.Hint = bOpenKn.Hint;
                bPz.LargeGlyph = Properties.Resources.openKniga;
            }

            // Title reading follows the same rule as the document, using title_status. bLoadTile
            // depends only on AllowEdit.
            bReadTitle.Enabled = rootGrid.FocusedRecord != null
                                && rootGrid.FocusedRecord.RowState != DataRowState.Deleted
                                && rootGrid.FocusedRecord["title_status"] != DBNull.Value
                                && (bool)rootGrid.FocusedRecord["title_status"];
            bClearTitle.Enabled = bReadTitle.Enabled && AllowEdit;
            bLoadTile.Enabled = AllowEdit;
            // bPz is enabled when at least one of the listed actions is available, and the ribbon
            // is refreshed so new states show at once.
            bPz.Enabled = bSaveKn.Enabled || bRead.Enabled || bClearKn.Enabled || bOpenKn.Enabled || bLoadTile.Enabled || bClearTitle.Enabled || bReadTitle.Enabled;
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }
        /// <summary>
        /// Accepts any file type. FILETYPE is set here from the lowercased extension, for example
        /// "Scan.PDF" gives "pdf", and LoadKniga then assigns FILETYPE again from the extension.
        /// </summary>
        void bOpenKn_ItemClick(object sender, ItemClickEventArgs e)
        {

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Все файлы|*.*";
            try
            {
                if (ofd.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                {
                    rootGrid.FocusedRecord["FILETYPE"] = Path.GetExtension(ofd.FileName).TrimStart('.').ToLower();
                    LoadKniga(ofd.FileName);
                }
                EnableButtons();
            }
            catch (IOException)
            {
                MessageBox.Show(String.Format("Файл \"{0}\" открыт в другом приложении. Загрузка в данный момент невозможна", ofd.FileName),
                    myModuleForm.IssoModule.ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }



        }

        /// <summary>
        /// The filter follows the stored file type. For example, "xlsx" gives "Документы MS Office
        /// Excel|*.xlsx", and "pdf" gives the generic "Документы pdf|*.pdf". The chosen path is
        /// passed to SaveKniga, which unzips the cached bytes there.
        /// </summary>
        void bSaveKn_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            DataTable t = myDataSet.Tables[rootGrid.DataSource.DataMember];
            string ftype = rootGrid.FocusedRecord["FILETYPE"].ToString().ToLower();
            string filter = String.Format("Документы {0}|*.{0}", ftype);

            if (ftype == "doc" || ftype == "docx")
                filter = String.Format("Документы MS Office Word|*.{0}", ftype);
            if (ftype == "xls" || ftype == "xlsx")
                filter = String.Format("Документы MS Office Excel|*.{0}", ftype);
            if (ftype == "txt")
                filter = String.Format("Текстовые документы|*.{0}", ftype);

            sfd.Filter = filter;
            if (sfd.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                SaveKniga(sfd.GetFileName());
        }

        /// <summary>
        /// Fetches PZ for the focused date if it is not cached, then opens it through the document
        /// manager. SaveDoc is the callback, so changes made in the external application are
        /// written back to i_otc.
        /// </summary>
        private void bRead_ItemClick(object sender, ItemClickEventArgs e)
        {
            DateTime dt = (DateTime)rootGrid.FocusedRecord["data_otc"];
            if (!pzData.ContainsKey(dt))
                pzData.Add(dt, (byte[])aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(string.Format("select pz from i_otc where c_isso = {0} and data_otc={1}", CIsso, dt.DateToDbString())));
            OpenedDocID.Add(aisAppCoordinator.Instance.GetModule<aisClientModuleDocManager>().OpenDocument(Object.NodeTable, rootGrid.FocusedRecord, "PZ", rootGrid.FocusedRecord["filetype"].ToString(), SaveDoc, pzData[dt]));

        }

        /// <summary>
        /// Binds the shared saver to the PZ cache, flag and column.
        /// </summary>
        private void SaveDoc(DataRow row, byte[] data) => SaveDoc(row, data, pzData, "pz_status", "PZ");

        /// <summary>
        /// Binds the shared saver to the title-page cache, flag and column.
        /// </summary>
        private void SaveTitleDoc(DataRow row, byte[] data) => SaveDoc(row, data, titleData, "title_status", "title_page");

        /// <summary>
        /// Replaces the cached bytes for the row's date and sets the flag. The grid row is saved
        /// first and the bytes are then written with a separate update, because the grid query does
        /// not carry the blob columns. The bytes are stored as the caller passed them.
        /// </summary>
        private void SaveDoc(DataRow row, byte[] data, Dictionary<DateTime, byte[]> docData, string statusColumn, string dataColumn)
        {
            DateTime dt = (DateTime)row["data_otc"];
            if (docData.ContainsKey(dt)) docData.Remove(dt);
            docData.Add(dt, data);
            row[statusColumn] = 1;

            rootGrid.DoSave();
            aisAppCoordinator.Instance.GetModule<aisDatabaseClient>().ExecSQLUpdate("i_otc",
                new Dictionary<string, object>
                {
                    { dataColumn, docData[dt] }
                },
                String.Format("where c_isso = {0} and data_otc = {1}", CIsso, dt.DateToDbString()), null);
        }

        /// <summary>
        /// Rejects files above 15 MB using whole megabytes from integer division. A 15.9 MB file
        /// gives 15, which is not greater than 15, so it is accepted. A 16.2 MB file gives 16 and
        /// is refused with a message before anything is changed.
        /// </summary>
        void LoadKniga(string fileName)
        {
            try
            {
                int bigFileSize = 15;
                FileInfo f = new FileInfo(fileName);
                if (f.Length / 1024 / 1024 > bigFileSize)
                {
                    MessageBox.Show(
                        String.Format("Размер, выбранного Вами файла, первышает {0}Мб. Загрузка таких документов не допускается", bigFileSize),
                        Object.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                DataRow row = rootGrid.FocusedRecord;
                DateTime dt = (DateTime)rootGrid.FocusedRecord["DATA_OTC"];

                rootGrid.FocusedRecord["FILETYPE"] = Path.GetExtension(fileName).TrimStart('.');
                // Entry name inside the zip. For CIsso 42, date 2021-03-05 and extension docx, it
                // reads "pz42_05032021.docx".
                string tempFile = String.Format("pz{0}_{1}.{2}",
                    CIsso, ((DateTime)rootGrid.FocusedRecord["DATA_OTC"]).ToString("ddMMyyyy"),
                    rootGrid.FocusedRecord["FILETYPE"]);
                byte[] bytes = aisZip.ZipFile(tempFile, fileName);
                // Cache, flag, grid save and blob update follow the same order as SaveDoc, so the
                // flag and the stored bytes change together.
                if (pzData.ContainsKey(dt)) pzData.Remove(dt);
                pzData.Add(dt, bytes);
                rootGrid.FocusedRecord["pz_status"] = 1;

                rootGrid.DoSave();
                aisAppCoordinator.Instance.GetModule<aisDatabaseClient>().ExecSQLUpdate("i_otc",
                    new Dictionary<string, object>
                    {
                        { "PZ", pzData[dt] }
                    },
                    String.Format("where c_isso = {0} and data_otc = {1}", CIsso, dt.DateToDbString()), null);

            }
            catch (IOException)
            {
                MessageBox.Show(
                   "Невозможно загрузить документ. Возможно он открыт в другом приложении"
                   ,
                    Object.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
        }

        /// <summary>
        /// Stores raw bytes as the title page. The bytes are zipped under the entry name "title."
        /// plus the extension, for example "title.pdf", then cached, flagged, saved and written to
        /// title_page. Only FileLoadException is caught here.
        /// </summary>
        void LoadTitle(byte[] data, string ext)
        {
            try
            {
                DataRow row = rootGrid.FocusedRecord;
                DateTime dt = (DateTime)rootGrid.FocusedRecord["DATA_OTC"];

                rootGrid.FocusedRecord["tpage_ftype"] = ext;
                string tempFile = String.Format("title{0}_{1}.{2}",
                    CIsso, ((DateTime)rootGrid.FocusedRecord["DATA_OTC"]).ToString("ddMMyyyy"),
                    rootGrid.FocusedRecord["tpage_ftype"]);
                byte[] bytes = aisZip.ZipFile(data, "title." + ext);
                if (titleData.ContainsKey(dt)) titleData.Remove(dt);
                titleData.Add(dt, bytes);
                rootGrid.FocusedRecord["title_status"] = 1;
                rootGrid.DoSave();
                aisAppCoordinator.Instance.GetModule<aisDatabaseClient>().ExecSQLUpdate("i_otc",
                    new Dictionary<string, object>
                    {
                        { "title_page", titleData[dt] }
                    },
                    String.Format("where c_isso = {0} and data_otc = {1}", CIsso, dt.DateToDbString()), null);
            }
            catch (FileLoadException)
            {
                MessageBox.Show(
                   "Невозможно загрузить документ. Возможно он открыт в другом приложении"
                   ,
                    Object.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;

            }

        }
        /// <summary>
        /// Applies the same 15 MB whole-megabyte limit as LoadKniga. It then reads the file and
        /// passes its extension without the leading dot, for example "scan.pdf" gives "pdf".
        /// </summary>
        void LoadTitle(string fileName)
        {
            try
            {
                int bigFileSize = 15;
                FileInfo f = new FileInfo(fileName);
                if (f.Length / 1024 / 1024 > bigFileSize)
                {
                    MessageBox.Show(
                        String.Format("Размер, выбранного Вами файла, первышает {0}Мб. Загрузка таких документов не допускается", bigFileSize),
                        Object.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                LoadTitle(File.ReadAllBytes(fileName), new string(Path.GetExtension(fileName).Skip(1).ToArray()));
            }
            catch (FileLoadException)
            {
                MessageBox.Show(
                   "Невозможно загрузить документ. Возможно он открыт в другом приложении"
                   ,
                    Object.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
        }

        /// <summary>
        /// Сохраняет файл книги в рабочей папке по умолчанию
        /// </summary>
        /// <returns>Полный путь к сохраненному файлу</returns>
        string SaveKniga()
        {
            // Default target is a kniga folder under the user application directory, created on
            // demand. For CIsso 42 and date 2021-03-05 with filetype docx, the path ends in
            // "kniga\pz42_05032021.docx".
            string temDir = aisAppCoordinator.UserAppDir + "\\kniga";
            if (!Directory.Exists(temDir)) Directory.CreateDirectory(temDir);
            string fileName = String.Format("{0}\\pz{1}_{2}.{3}",
                temDir, CIsso, ((DateTime)rootGrid.FocusedRecord["DATA_OTC"]).ToString("ddMMyyyy"),
                rootGrid.FocusedRecord["FILETYPE"]);
            return SaveKniga(fileName);
        }

        /// <summary>
        /// Сохраняет файл пояснительной записки
        /// </summary>
        /// <param name="fileName">Полный путь к файлу</param>
        /// <returns>Полный путь к сохраненному файлу</returns>
        string SaveKniga(string fileName)
        {
            // Loads PZ for the focused date if it is not cached, then unzips the stored archive
            // from memory into fileName and returns that same path.
            DateTime dt = (DateTime)rootGrid.FocusedRecord["data_otc"];
            if (!pzData.ContainsKey(dt))
                pzData.Add(dt, (byte[])aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(string.Format("select pz from i_otc where c_isso = {0} and data_otc={1}", CIsso, dt.DateToDbString())));

            using (MemoryStream stream = new MemoryStream(pzData[dt]))
            {
                aisZip.UnzipFile(stream, fileName);
            }
            return fileName;
        }

        /// <summary>
        /// Builds the name stored in NAME_EXP from the settings module's portal user id, for
        /// example id 17 gives "PortalUser:17". If reading the settings throws, the message is
        /// shown and null is returned, and every caller stops on null.
        /// </summary>
        string getUserName()
        {
            try
            {
                int portalUserId = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings.PortalUserId;
                return String.Format("PortalUser:{0}", portalUserId);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, myModuleForm.IssoModule.ModuleDescription,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
        }

        /// <summary>
        /// The latest existing date is read before the new row is added, so it refers to the
        /// previous record. The row is then created with preset values and no dialog, after the
        /// same user and license-key checks as a regular add.
        /// </summary>
        void bNewRateDelayed_ItemClick(object sender, ItemClickEventArgs e)
        {
            object maxData = dbClient.ExecSQLScalar(@"select max(data_otc) from i_otc where c_isso = " + CIsso);
            string userName = getUserName();
            if (userName == null) return;
            long keyId = aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.ais7AdminClient>().GetKeyID();

            if (keyId == 0)
            {
                MessageBox.Show(String.Format("Лицензионный ключ не обнаружен. Добавление записи в разделе \"{0}\" невозможно",
                  Object.NodeTable.Caption), "Создание записи", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            var cv = new ais7CopyedValues("I_OTC");
            cv.Add(ais7CopyedValue.Create("C_ISSO", CIsso));
            cv.Add(ais7CopyedValue.Create("OTC_EXP", 11));
            cv.Add(ais7CopyedValue.Create("NAME_EXP", userName));
            cv.Add(ais7CopyedValue.Create("KOR", keyId));
            if (rootTable.Columns.Contains("kor_id"))
                cv.Add(ais7CopyedValue.Create("KOR_ID",
                    aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.ais7AdminClient>().GetOrgByKeyID(keyId)));
            // A fixed C_DOBSL value is preset for deferred records.
            cv.Add(ais7CopyedValue.Create("C_DOBSL", 70));


            var newRecord = rootGrid.DoAddNew(null, cv, true);
            // If a row was created and an earlier record existed, that record's calculation rows
            // are copied under the new date with a single INSERT ... SELECT. The deferred record
            // therefore keeps the previous calculation values.
            if (newRecord !=null && maxData != DBNull.Value && maxData != null)
            {
                var newOTCDate = (DateTime)newRecord[rootTable.Columns.IndexOf("DATA_OTC")];
                var sql = $@"insert into I_ISSO_CLC (C_ISSO, C_CLCPARAM, DATA_OTC, C_GR_CONSTR, N_CONSTR, DEF_TYPE, VALUE_1, VALUE_2, VALUE_3)
                    select C_ISSO, C_CLCPARAM, {newOTCDate.DateToDbString()}, C_GR_CONSTR, N_CONSTR, DEF_TYPE, VALUE_1, VALUE_2, VALUE_3 from I_ISSO_CLC where C_ISSO = {CIsso} and DATA_OTC = {((DateTime)maxData).DateToDbString()}";
                dbClient.ExecSQL(sql);
            }
        }

        /// <summary>
        /// Creates a record with OTC_EXP 10, preset without a dialog, after the same user and key
        /// checks. Unlike the deferred variant, no calculation rows are copied, and the maxData
        /// read is not used afterwards.
        /// </summary>
        void bNewRateImposible_ItemClick(object sender, ItemClickEventArgs e)
        {
            object maxData = dbClient.ExecSQLScalar(@"select max(data_otc) from i_otc where c_isso = " + CIsso);
            string userName = getUserName();
            if (userName == null) return;


            long keyId = aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.ais7AdminClient>().GetKeyID();

            if (keyId == 0)
            {
                MessageBox.Show(String.Format("Лицензионный ключ не обнаружен. Добавление записи в разделе \"{0}\" невозможно",
                    Object.NodeTable.Caption), "Создание записи", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            var cv = new ais7CopyedValues("I_OTC");
            cv.Add(ais7CopyedValue.Create("C_ISSO", CIsso));
            cv.Add(ais7CopyedValue.Create("OTC_EXP", 10));
            cv.Add(ais7CopyedValue.Create("NAME_EXP", userName));
            cv.Add(ais7CopyedValue.Create("KOR", keyId));
            if (rootTable.Columns.Contains("kor_id"))
                cv.Add(ais7CopyedValue.Create("KOR_ID",
                    aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.ais7AdminClient>().GetOrgByKeyID(keyId)));

            rootGrid.DoAddNew(null, cv, true);
        }

        /// <summary>
        /// Formats an AD principal. With a given name and surname it returns "Surname GivenName
        /// (upn)". With only a display name it returns the display name followed by the current
        /// Windows identity name in parentheses. With neither it returns null.
        /// </summary>
        protected string userName(UserPrincipal up)
        {
            if (up.GivenName != null && up.GivenName != "" && up.Surname != null && up.Surname != "")
                return String.Format("{0} {1} ({2})", up.Surname, up.GivenName, up.UserPrincipalName);
            else if (up.DisplayName != null && up.DisplayName != "")
            {
                return String.Format("{0} ({1})", up.DisplayName, WindowsIdentity.GetCurrent().Name);
            }
            else return null;
        }

        /// <summary>
        /// Proceed is set to true before the checks. When a user name and a nonzero license key are
        /// found, AddNewOtc builds and saves the record through its own dialog.
        /// </summary>
        protected void rootGrid_BeforeAddNewRecord(object sender, ais7BeforeEventArgs e)
        {
            e.Proceed = true;

            string userName = getUserName();
            if (userName == null) return;

            long keyId = aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.ais7AdminClient>().GetKeyID();

            if (keyId == 0)
            {
                MessageBox.Show(String.Format("Лицензионный ключ не обнаружен. Добавление записи в разделе \"{0}\" невозможно",
                    Object.NodeTable.Caption), "Создание записи", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            AddNewOtc(userName, keyId);
        }

        /// <summary>
        /// Новая запись оценки (за проверкой ключа): расчеты и значения записи в форме ais7FormNewOtc
        /// </summary>
        protected void AddNewOtc(string userName, long keyId)
        {
            // The proposed date is one day after the latest existing date, for example rows
            // 2020-06-01 and 2021-03-05 give 2021-03-06. With no rows, it stays DateTime.MinValue.
            DataRow row = rootTable.NewRow();
            row["C_ISSO"] = CIsso;
            DateTime dt = DateTime.MinValue;
            foreach (DataRow r in rootTable.Rows)
                dt = MaxDate(dt, ((DateTime)r["data_otc"]).AddDays(1));
            row["name_exp"] = userName;
            row["kor"] = keyId;
            if (row.Table.Columns.Contains("kor_id"))
                row["kor_id"] = aisAppCoordinator.Instance.GetModule<Ais7Admin.WCF.ais7AdminClient>().GetOrgByKeyID(keyId);
            ais7FormNewOtc form = new ais7FormNewOtc(Object.NodeTable.Caption);
            // form.Init runs the calculations for the proposed date. A false result means some
            // calculation could not be done, so the error is shown and nothing is added.
            if (!form.Init(CIsso, dt))
                MessageBox.Show("Расчет одной или нескольких характеристик сооружения не может быть выполнен по причине отсутствия или недостоверности данных. Добавление записи невозможно", form.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            else if (form.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
            {
                // Only the date part of the chosen date is stored, to match the date-only
                // comparisons used elsewhere.
                row["data_otc"] = form.DataOtc.Date;
                row["otc_exp"] = form.OtcExp;
                row["c_typobsl"] = form.Typobsl;
                row["c_dobsl"] = form.TypDopobsl;
                rootTable.Rows.Add(row);
                // If the save fails, the pending row is cancelled. If it succeeds, each
                // calculation from the dialog is written for the chosen date, which ties the
                // calculations to the new record.
                if (!rootGrid.DoSave()) rootGrid.DoCancel();
                else
                    foreach (ais7IssoCalculate clcObject in form.ClcObjects)
                    {
                        clcObject.SaveToDB(form.DataOtc);
                    }
                RefreshInfo();
                ((ais7VGridControl)rootGrid).Last();
            }
        }

        /// <summary>
        /// Returns the later of the two dates, and v1 when they are equal.
        /// </summary>
        protected DateTime MaxDate(DateTime v1, DateTime v2)
        {
            return v1.CompareTo(v2) < 0 ? v2 : v1;
        }

        /// <summary>
        /// Toggles between the tabs and the "no data" label. For a focused record, every
        /// calculation object is reloaded for the record's date part and the summary control in
        /// pSummary is refilled. Button states are then recomputed.
        /// </summary>
        protected void RefreshInfo()
        {
            mainControl.Visible = rootGrid.FocusedRecord != null;
            dsLabel.Visible = !mainControl.Visible;
            var summary = (ais7IssoCalculateData)pSummary.Controls[0];
            if (rootGrid.FocusedRecord != null)
            {
                DateTime date = (DateTime)rootGrid.FocusedRecord["data_otc"];
                foreach (ais7IssoCalculate clcObject in clcObjects) clcObject.LoadFromDB(date.Date);
                summary.LoadData(clcObjects.ToArray());
            }
            EnableButtons();
        }

        private void rootGrid_CustomRecordCellEdit(object sender, GetCustomRowCellEditEventArgs e)
        {
        }

        /// <summary>
        /// Adds bPz after the base buttons, and bCheck with true so that it starts its own group in
        /// the ribbon.
        /// </summary>
        public override void AlignButtons()
        {
            base.AlignButtons();
            myGroup.ItemLinks.Add(bPz);
            myGroup.ItemLinks.Add(bCheck, true);
        }

    }


}
