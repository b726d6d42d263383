/*
 * Adds a drop-down "scheme" ribbon button to a master-detail record area, so that each record's
 * binary SXEMA value can be viewed, loaded from a file on disk, or written out to a file. Init
 * builds the drop-down menu and subscribes grid events to EnableButtons. EnableButtons works out
 * which actions the focused record allows, and switches the main button's hint and glyph between
 * the view and load actions. Loading reads the whole file, puts its bytes into the focused record
 * and saves through the grid. Saving writes those bytes back unchanged.
 */
using AisIssoCore.IssoTree;
using System;
using AisModuleCoreUI;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using AisModuleCore;
using AisClientModuleIssoView.ColumnsHider;
using AisClientModuleIssoView.Properties;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraVerticalGrid;
using DevExpress.Utils;
using AisClientModuleIssoView.ais7GridControl;
using System.Drawing.Drawing2D;
using DevExpress.XtraTreeList.Nodes;
using Ais7Utils;
using DevExpress.XtraGrid.Views.Base;
using Ais7Price;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList;
using AisDatabaseCore;
using System.Data;
using Ais7Sequrity;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using ZaldeVex;
using ZaldeVex.Forms;
using Ais7UI;
using System.IO;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_CONCRETE_SFCURVE: aisIssoPartObject_WSubItem
    {
        /// <summary>
        /// Main ribbon entry point; its drop-down holds the view, load and save buttons declared
        /// below.
        /// </summary>
        BarButtonItem bSxema = Ais7UI.ClientInterface.ais7ClientInterfaceControls.
            CreateButton("Схема", "Открыть схему", null, Resources.package_graphics, null);
        BarButtonItem bView = Ais7UI.ClientInterface.ais7ClientInterfaceControls.
    CreateButton("Открыть схему в окне", "Открыть схему в окне", null, null, null);
     BarButtonItem bLoadSx = Ais7UI.ClientInterface.ais7ClientInterfaceControls.
            CreateButton("Загрузить из файла", "Загрузить схему из файла на диске", Resources.open, null, null);
        BarButtonItem bSaveSx = Ais7UI.ClientInterface.ais7ClientInterfaceControls.
            CreateButton("Сохранить в файл", "Сохранить файл схемы в файл на диске", Resources.save, null, null);


        public aisIssoPartObject_CONCRETE_SFCURVE(aisIssoViewForm form): base(form)
        {
        }

        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);

            // DropDown style makes the button clickable itself, while its arrow opens the popup
            // menu assigned next.
            bSxema.ButtonStyle = BarButtonStyle.DropDown;
            PopupMenu pmenu = new PopupMenu();
            bSxema.DropDownControl = pmenu;

            pmenu.ItemLinks.AddRange(new BarItem[] { bView, bLoadSx, bSaveSx });           
            // Besides sitting in the popup, the three sub-buttons are also handed to the module's
            // AddBarItem.
            myModuleForm.IssoModule.AddBarItem(new BarItem[] { bView, bLoadSx, bSaveSx });

            bSaveSx.ItemClick += bSaveSx_ItemClick;
            bLoadSx.ItemClick += bLoadSx_ItemClick;
            bView.ItemClick += BView_ItemClick;
            // Default click action: view when a scheme is stored, otherwise load when loading is
            // enabled, otherwise nothing. The handlers ignore their arguments, so passing nulls is
            // enough.
            bSxema.ItemClick += (sender, e) => 
            {
                if (bView.Enabled)
                    BView_ItemClick(null, null);
                else if (bLoadSx.Enabled)
                    bLoadSx_ItemClick(null, null);
            };

            // Focus changes, added rows and deleted rows can all change whether a record or a
            // scheme exists, so the button states are recalculated after each.
            rootGrid.FocusedRecordChanged += (sender, e) => EnableButtons();
            rootGrid.AfterAddNewRecord += (sender, e) => EnableButtons();
            rootGrid.AfterDeleteRecord += (sender, e) => EnableButtons();
            // Marks records that hold a scheme in the N cell, for example N = 3 with a non-null
            // SXEMA displays "3 (сх)".
            rootGrid.CustomDrawRowValueCell += (sender, e) => 
            {

                // Any exception while building the text, such as a missing column, is swallowed
                // and the cell keeps its default text.
                try
                {
                    if (e.FieldName == "N" && e.Row != null)
                    {
                        string s = e.Row["N"].ToString();
                        if (e.Row["SXEMA"] != DBNull.Value)
                            s += " (сх)";
                        e.DisplayText = s;
                    }
                }
                catch { }
            };
            // Sets the initial state once, since no grid event has fired yet.
            EnableButtons();
        }

        private void BView_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Title joins the table caption and the focused record's N, for example caption
            // "Кривая" and N 5 give "Кривая. Схема для записи №5".
            string caption = string.Format("{0}. Схема для записи №{1}", Object.NodeTable.Caption, rootGrid.FocusedRecord["N"]);
            // Reached only when bView is enabled, which requires SXEMA not to be DBNull, so the
            // cast receives a byte array.
            ais7FormViewImage su = new ais7FormViewImage((byte[])rootGrid.FocusedRecord["SXEMA"], caption);
            su.ShowDialog(aisUICoordinator.Instance.ApplicationForm);
        }

        private void bSaveSx_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog sf = new SaveFileDialog();
            DataTable t = myDataSet.Tables[rootGrid.DataSource.DataMember];

            string ext = "dwg";
            string filter = string.Format("Чертежи AutoCAD|*.{0}", ext);
            sf.Filter = filter;

            // Cancelling the dialog writes nothing; the filter offers only the dwg extension.
            if (sf.ShowDialog(AisModuleCoreUI.aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                SaveSxema(sf.GetFileName());
        }

        private void bLoadSx_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog sf = new OpenFileDialog();
            string ext = "dwg";
            sf.Filter = string.Format("Чертежи AutoCAD|*.{0}", ext);
            try
            {
                if (sf.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                    LoadSxema(sf.FileName);
                // Runs even when the dialog is cancelled, so the buttons reflect the record after
                // a successful load.
                EnableButtons();
            }
            catch (IOException)
            {
                // An IOException that LoadSxema does not catch itself (it handles
                // FileLoadException) ends up here as a warning naming the file.
                MessageBox.Show(String.Format("Файл \"{0}\" открыт в другом приложении. Загрузка в данный момент невозможна", sf.FileName),
                    myModuleForm.IssoModule.ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Copies the entire file into memory and stores the bytes in the focused record's SXEMA,
        /// replacing any earlier scheme, then persists it with the grid's DoSave.
        /// </summary>
        private void LoadSxema(string fileName)
        {
            try
            {
                DataRow row = rootGrid.FocusedRecord;
                MemoryStream dataStream = new MemoryStream();
                // The using block closes the file before the record is saved, so the file is not
                // held open during the database write.
                using (FileStream fs = File.OpenRead(fileName))
                {
                    fs.CopyTo(dataStream);
                }

                rootGrid.FocusedRecord["SXEMA"]= dataStream.ToArray();

                rootGrid.DoSave();
            }
            catch (FileLoadException)
            {
                MessageBox.Show("Невозможно загрузить документ. Возможно он открыт в другом приложении", Object.NodeTable.Caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void EnableButtons()
        {
            // The row-count and null-focus tests come first, so the SXEMA indexer is evaluated
            // only on an existing record. View and save both need a stored scheme.
            bSaveSx.Enabled = myDataSet.Tables[0].Rows.Count > 0 && rootGrid.FocusedRecord != null && rootGrid.FocusedRecord["SXEMA"] != DBNull.Value;
            bView.Enabled = bSaveSx.Enabled;
            // Loading needs edit rights and a focused record, but no existing scheme.
            bLoadSx.Enabled = AllowEdit && myDataSet.Tables[0].Rows.Count > 0 && rootGrid.FocusedRecord != null;

            // The hint and glyph of the main button follow the action its click will actually run.
            if (bView.Enabled)
            {
                bSxema.Hint = bView.Hint;
                bSxema.LargeGlyph = Resources.package_graphics;
            }
            else
            {
                bSxema.Hint = bLoadSx.Hint;
                bSxema.LargeGlyph = Resources.sxemaOpen;
            }
            // The main button stays enabled whenever the grid has records, even when both
            // sub-actions are disabled.
            bSxema.Enabled = rootGrid.Count > 0;

            // The ribbon is refreshed so the changed states and glyphs appear at once.
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }

        /// <summary>
        /// Builds a path under the user application folder's kniga subfolder, creating the folder
        /// when needed. For example, CIsso 12, N 3 and FILETYPE "dwg" give "...\kniga\12_3.dwg".
        /// </summary>
        private string SaveKniga()
        {
            string newDir = aisAppCoordinator.UserAppDir + "\\kniga";
            if (!Directory.Exists(newDir))
                Directory.CreateDirectory(newDir);
            DataTable t = myDataSet.Tables[rootGrid.DataSource.DataMember];

            string path = String.Format("{0}\\{1}_{2}.{3}", newDir, CIsso, rootGrid.FocusedRecord["N"], rootGrid.FocusedRecord["FILETYPE"]);
            return SaveSxema(path);
        }

        /// <summary>
        /// Writes the focused record's SXEMA bytes to fileName, replacing an existing file, and
        /// returns the same name to the caller.
        /// </summary>
        private string SaveSxema(string fileName)
        {            
            short N = (short)rootGrid.FocusedRecord["N"];
            File.WriteAllBytes(fileName, (byte[])rootGrid.FocusedRecord["SXEMA"]);
            return fileName;
        }

        public override void AlignButtons()
        {
            base.AlignButtons();
            // The true argument starts a new group in the ribbon, so the scheme button is set
            // apart from the base buttons.
            myGroup.ItemLinks.Add(bSxema, true);
        }
    }

}
