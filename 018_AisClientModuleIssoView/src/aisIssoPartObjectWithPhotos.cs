/*
 * Shows a grid of records for one part of an object together with a photo panel that follows the
 * focused record. On each focus change the photos for that record are read into fotoData, and the
 * gallery is refreshed from that table. Picking a gallery item shows its image in the viewer and
 * fills the date and description editors, whose edits write back into the matching fotoData row.
 * Adding, replacing and deleting photos go to the database at once through UpdateData, while
 * editor edits stay pending until Save or Undo. Derived classes must override the table and column
 * name properties, which the constructor already reads before any derived constructor body runs.
 */
using AisDatabaseCore;
using AisImageCore;
using ZaldeVex;
using AisIssoCore;
using AisModuleCore;
using AisModuleCoreUI;
using Ais7Sequrity;
using Ais7UI;
using Ais7UI.ClientInterface;
using Ais7UI.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace AisClientModuleIssoView {

  public class aisIssoPartObjectWithPhotos : aisIssoPartObject {

    /// <summary>
    /// Built in the constructor over fotoData and the key and column names; it raises FotoSelected,
    /// which drives the viewer and the editors.
    /// </summary>
    protected aisGalleryDb gallery;
    private TextEdit descrTextEdit;
    private DateEdit dateEdit;

    #region Объявления кнопок

    private DevExpress.XtraBars.BarButtonItem bAddFoto;
    private DevExpress.XtraBars.BarButtonItem bDeleteFoto;
    private DevExpress.XtraBars.BarButtonItem bOpenFoto;
    private DevExpress.XtraBars.BarButtonItem bSave;
    private DevExpress.XtraBars.BarButtonItem bUndo;
    private BarButtonItem bSavePDF;
    private BarButtonItem bSaveToFile;
    private BarCheckItem bColorGray;

    #endregion

    /// <summary>
    /// The getters for the table name, root key, photo, title and date columns throw, so a derived
    /// class must override all of them.
    /// </summary>
    protected virtual string fotoTableName { get => throw new NotImplementedException(); }
    protected virtual string rootKeyColumnName { get => throw new NotImplementedException(); }
    /// <summary>
    /// Defaults to the root key column, so the gallery links photos by the same key unless
    /// overridden.
    /// </summary>
    protected virtual string childKeyColumnName { get => rootKeyColumnName; }
    protected virtual string fotoColumnName { get => throw new NotImplementedException(); }
    protected virtual string titrColumnName { get => throw new NotImplementedException(); }
    protected virtual string dateColumnName { get => throw new NotImplementedException(); }
    /// <summary>
    /// Photo rows of the focused root record; it is replaced on focus change and after a delete,
    /// and the new table is handed to the gallery through updateGallery.
    /// </summary>
    private DataTable fotoData;

    /// <summary>
    /// Null when the grid has no focused record.
    /// </summary>
    protected DataRow currentRow => rootGrid.FocusedRecord;

    /// <summary>
    /// Selects all photo columns plus a copy of the third column named ord, filtered by CIsso and
    /// the focused record's key; for example CIsso 12 and key 7 give "where c_isso = 12 and
    /// &lt;root key&gt; = 7". With no focused record the key 1 is used.
    /// </summary>
    protected virtual DataTable getFotoData() {
      int i = currentRow == null ? 1 : Convert.ToInt32(currentRow[rootKeyColumnName]);
      string sql = string.Format("select *, {0} as ord from {1} where c_isso = {2} and {3} = {4}",
        ThirdKeyName, fotoTableName, CIsso, rootKeyColumnName, i);
      DataTable result = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql);
      // Naming the table after the photo table; the save paths set the same name again before each
      // UpdateData call.
      result.TableName = fotoTableName;
      return result;
    }

    private Panel p2;
    System.Windows.Forms.Panel photoPanel = new Panel() { Dock = DockStyle.Fill };
    private zaldeVex viewer = new zaldeVex() { Dock = DockStyle.Fill, UserEnabled = true };

    /// <summary>
    /// Photo data must be loaded before the gallery is created, because the gallery is built over
    /// that table.
    /// </summary>
    public aisIssoPartObjectWithPhotos(aisIssoViewForm form) :base(form) {
      fotoData = getFotoData();
      gallery = new aisGalleryDb(form.IssoModule, fotoData, rootKeyColumnName, fotoColumnName, titrColumnName, childKeyColumnName);
      descrTextEdit = new TextEdit() { Dock = DockStyle.Fill };
      dateEdit = new DateEdit() { Dock = DockStyle.Right };

      rootGrid.FocusedRecordChanged += RootGrid_FocusedRecordChanged;
      // Adding, deleting or changing grid records can change Save and the photo buttons, so each
      // of these events reapplies EnableButtons.
      rootGrid.AfterAddNewRecord += (object s, ais7GridControl.ais7RowArgs e) => EnableButtons();
      rootGrid.AfterDeleteRecord += (object s, EventArgs e) => EnableButtons();
      rootGrid.BeforeDeleteRecord += BeforeDeleteRecord;
      rootGrid.DataChanged += (object _, EventArgs __) => EnableButtons();

      gallery.FotoSelected += (object _, FotoSelectedArgs e) => {
        // The flag stops the two EditValueChanged handlers from copying the loaded values back
        // into the row, which would otherwise mark it changed and enable Save on a mere selection.
        lockEditValueChanged = true;
        viewer.ImageData = e.Item == null ? null : e.Item.FotoImage;
        // bColorGray is null until AlignButtons runs, so the colour mode is applied to each new
        // image only once the button exists.
        if (bColorGray != null)
          viewer.SetViewType(bColorGray.Checked ? zaldeVex.ImageViewType.etPalette: zaldeVex.ImageViewType.etNormal);
        dateEdit.EditValue = currentFotoRow != null ? currentFotoRow[dateColumnName] : null;
        descrTextEdit.EditValue = currentFotoRow != null ? currentFotoRow[titrColumnName] : null;
        viewer.Invalidate();
        lockEditValueChanged = false;
        EnableButtons();
      };

      dateEdit.EditValueChanged += (object _, EventArgs __) => {
        // Writes the date only for a user edit on a selected photo; the modified row makes
        // fotoData.GetChanges non-null, which enables Save.
        if (!lockEditValueChanged && currentFotoRow != null) {
          currentFotoRow[dateColumnName] = dateEdit.EditValue;
          EnableButtons();
        }
      };

      descrTextEdit.EditValueChanged += (object _, EventArgs __) => {
        if (!lockEditValueChanged && currentFotoRow != null) {
          currentFotoRow[titrColumnName] = descrTextEdit.EditValue;
          // The gallery item's title is also updated so its caption matches the row without a
          // reload.
          gallery.FocusedItem.Titr = descrTextEdit.EditValue.ToString();
          EnableButtons();
        }
      };
    }

    bool lockEditValueChanged = false;

    /// <summary>
    /// Runs before the grid removes a record and deletes all of that record's photos directly in
    /// the database, for example every row with c_isso = 12 and root key 7.
    /// </summary>
    protected virtual void BeforeDeleteRecord(object sender, ais7GridControl.ais7BeforeEventArgs e) {
      if (currentRow != null) {
        int i = Convert.ToInt32(currentRow[rootKeyColumnName]);
        string sql = string.Format(@"delete from {0} where c_isso = {1} and {2} = {3}",
          fotoTableName, CIsso, rootKeyColumnName, i);
        aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(sql);
      }
    }

    /// <summary>
    /// Skips buttons that were never created, so EnableButtons can run in read-only mode or before
    /// AlignButtons.
    /// </summary>
    void doEnabled(BarItem bbi, bool value) { if (bbi != null) bbi.Enabled = value; }

    /// <summary>
    /// Photo buttons need a focused record, and delete or replace also need a focused gallery item.
    /// Save is on when the grid has its own pending edit or fotoData has changes, and Undo follows
    /// Save. Export follows the delete state, and the colour toggle is only offered for JPEG
    /// images.
    /// </summary>
    protected virtual void EnableButtons() {
      doEnabled(bAddFoto, rootGrid.FocusedRecord != null);
      doEnabled(bDeleteFoto, rootGrid.FocusedRecord != null && gallery.FocusedItem != null);
      doEnabled(bOpenFoto, rootGrid.FocusedRecord != null && gallery.FocusedItem != null);
      // GetChanges returns null when no row is added, modified or deleted.
      var changes = fotoData.GetChanges();
      doEnabled(bSave, rootGrid.bSave.Enabled || changes != null);
      // Stays disabled when bSave does not exist, since null compared with true is false.
      doEnabled(bUndo, bSave?.Enabled == true);
      if (bDeleteFoto != null) {
        doEnabled(bSavePDF, bDeleteFoto.Enabled);
        doEnabled(bSaveToFile, bDeleteFoto.Enabled);
        if (gallery.FocusedItem != null && gallery.FocusedItem.FotoImage != null)
          doEnabled(bColorGray, bDeleteFoto.Enabled && aisDetectImageType.getExt(gallery.FocusedItem.FotoImage) == aisImageType.itJPEG);
        else doEnabled(bColorGray, false);
      }
      aisUICoordinator.Instance.ApplicationRibbon.Refresh();
    }

    private void saveImageToDisk() {
      SaveFileDialog sfd = new SaveFileDialog();
      // The filter is built from the viewer's image description and extension pattern, and the
      // viewer's current bytes are written unchanged.
      sfd.Filter = string.Format("{0}|{1}", viewer.ImageInfo, viewer.ImageFilter);
      if (sfd.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
        File.WriteAllBytes(sfd.GetFileName(), viewer.ImageData.ToArray());
    }

    private void exportToPdf() {
      SaveFileDialog sfd = new SaveFileDialog();
      sfd.Filter = "Файлы Pdf|*.pdf";
      if (sfd.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
        viewer.ExportToPDF(sfd.GetFileName());
    }

    /// <summary>
    /// In edit mode this creates the save, undo and photo buttons next to the grid's own row
    /// buttons. In read-only mode only the flip button is added and the editors are disabled. The
    /// export and colour buttons are added in both modes.
    /// </summary>
    public override void AlignButtons() {

      #region Кнопки управления формой

      var bFlip = ais7ClientInterfaceControls.CreateButton("Вид таблицы", "Изменить вид представления данных: горизонтальная или вертикальная таблица",
        null, Properties.Resources.flipGrid);
      bFlip.ItemClick += (object sender, ItemClickEventArgs e) => { doFlipCurrentGrid(); };

#region if (AllowEdit)
      if (AllowEdit) {
        bSave = ais7ClientInterfaceControls.CreateButton("Сохранить изменения", "Сохранить внесенные изменения", null, Properties.Resources.saveBig);
        bUndo = ais7ClientInterfaceControls.CreateButton("Отменить изменения", "Отменить внесенные изменения", null, Properties.Resources.undoBig);

        bAddFoto = ais7ClientInterfaceControls.CreateButton("Добавить изображение", "Добавить новое изображение для записи",
          Properties.Resources.addNew, null);
        // As a drop-down, a click on the button itself adds photos without a date, while its menu
        // offers the two variants that stamp a date.
        bAddFoto.ButtonStyle = BarButtonStyle.DropDown;
        bAddFoto.DropDownControl = new PopupMenu();
        var bAddAutoDate = ais7ClientInterfaceControls.CreateButton("Добавить изображения с добавлением даты автоматически", null, null, null);
        var bAddOneDate = ais7ClientInterfaceControls.CreateButton("Добавить изображения с добавлением даты...", null, null, null);
        (bAddFoto.DropDownControl as PopupMenu).ItemLinks.Add(bAddAutoDate);
        (bAddFoto.DropDownControl as PopupMenu).ItemLinks.Add(bAddOneDate);
        myModuleForm.IssoModule.AddBarItem(bAddAutoDate);
        myModuleForm.IssoModule.AddBarItem(bAddOneDate);
        bAddAutoDate.ItemClick += (_, __) => DoAddNewFoto(true);
        // The typed text is parsed with DateTime.TryParse under the current culture; Cancel or
        // text that does not parse adds nothing.
        bAddOneDate.ItemClick += (_, __) => {
          var f = new ais7FormInputText("Добавить изображения с добавлением даты...", "Укажите дату для добавления на изображения", null);
          if (f.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK &&
            DateTime.TryParse(f.Value, out DateTime t))
            DoAddNewFoto(true, t);
        };


        bAddFoto.ItemClick += (object s, ItemClickEventArgs e) => DoAddNewFoto(false);

        bDeleteFoto = ais7ClientInterfaceControls.CreateButton("Удалить изображение", "Удалить текущее изображение",
          Properties.Resources.deleteSmall, null);
        bOpenFoto = ais7ClientInterfaceControls.CreateButton("Загрузить изображение", "Загрузить новое изображение",
          Properties.Resources.open, null);

        // The photo table is written first and then accepted, so GetChanges becomes null; after
        // that the grid saves its own edits and the buttons are recomputed.
        bSave.ItemClick += (_, __) => {
          aisAppCoordinator.Instance.GetModule<IaisDatabase>().UpdateData(fotoData);
          fotoData.AcceptChanges();
          rootGrid.DoSave();
          EnableButtons();
        };

        // Pending photo edits are rolled back in memory before UpdateData runs, and the grid
        // cancels its own edits afterwards.
        bUndo.ItemClick += (_, __) => {
          fotoData.RejectChanges();
          aisAppCoordinator.Instance.GetModule<IaisDatabase>().UpdateData(fotoData);
          rootGrid.DoCancel();
          EnableButtons();
        };

        bSave.ItemShortcut = new BarShortcut(Keys.Control | Keys.S);
        bUndo.ItemShortcut = new BarShortcut(Keys.Control | Keys.Z);

        myGroup.ItemLinks.Add(bSave);
        myGroup.ItemLinks.Add(bUndo);
        myGroup.ItemLinks.Add(rootGrid.bNewRow);
        myGroup.ItemLinks.Add(rootGrid.bDeleteRow);

        myGroup.ItemLinks.Add(bFlip);
        // The true argument starts a new visual group before the add button.
        myGroup.ItemLinks.Add(bAddFoto, true);
        myGroup.ItemLinks.Add(bDeleteFoto);
        myGroup.ItemLinks.Add(bOpenFoto);

        bDeleteFoto.ItemClick += (object s, ItemClickEventArgs e) => { DoDeleteFoto(); };
        bOpenFoto.ItemClick += (object s, ItemClickEventArgs e) => { DoOpenFoto(); };

        EnableButtons();
      }
#endregion
      else {
        dateEdit.Enabled = false;
        descrTextEdit.Enabled = false;

        myGroup.ItemLinks.Add(bFlip);
      }
#endregion


#region for foto
      bSavePDF = ais7ClientInterfaceControls.CreateButton("Экспортировать изображение в файл pdf", null, Properties.Resources.pdf_3737, null);
      bSaveToFile = ais7ClientInterfaceControls.CreateButton("Сохранить изображение в файл на диске", null, Properties.Resources.fotoSave, null);
      bColorGray = ais7ClientInterfaceControls.CreateCheckButton("Цветной/Черно-белый", null, Properties.Resources.blockdevice, null);
      // Starts in colour, which matches the normal view set on the next line.
      bColorGray.Checked = false;
      viewer.SetViewType(  bColorGray.Checked ? zaldeVex.ImageViewType.etPalette : zaldeVex.ImageViewType.etNormal);
      myGroup.ItemLinks.Add(bSavePDF, true);
      myGroup.ItemLinks.Add(bSaveToFile);
      myGroup.ItemLinks.Add(bColorGray);

      bSavePDF.ItemClick += (_, __) => exportToPdf();
      bSaveToFile.ItemClick += (_, __) => saveImageToDisk();
      // Applies the palette view when the button is checked and the normal view otherwise, then
      // repaints.
      bColorGray.ItemClick += (object sender, ItemClickEventArgs e) => {
        viewer.SetViewType(bColorGray.Checked ? zaldeVex.ImageViewType.etPalette : zaldeVex.ImageViewType.etNormal);
        viewer.Refresh();
      };
#endregion
    }

    /// <summary>
    /// Third column (index 2) of the photo table as described by the security module; it serves as
    /// the per-photo key, and getFotoData also selects it as ord.
    /// </summary>
    protected string ThirdKeyName => AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(fotoTableName).Columns[2].Name;

    /// <summary>
    /// Largest third-key value among the loaded rows plus one, for example keys 1, 2 and 5 give 6;
    /// an empty table gives 1.
    /// </summary>
    protected virtual object NewKeyValue => fotoData.Rows.Count == 0 ? 1 :
      fotoData.Select().ToList().Max(i => Convert.ToInt32(i[ThirdKeyName])) + 1;

    /// <summary>
    /// Returns the possibly packed and date-stamped image bytes, or null on cancel, on an
    /// IOException, or when packing yields null. fileName is the name without extension, and
    /// fileDate is the known date or DateTime.MinValue. A given photoDate takes precedence over the
    /// capture date read from the image.
    /// </summary>
    protected byte[] openFile(bool printDate, DateTime? photoDate, out string fileName, out DateTime fileDate) {
      fileDate = DateTime.MinValue;
      OpenFileDialog ofd = new OpenFileDialog() { Filter = aisDetectImageType.FilesFilter };

      try {
        if (ofd.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK) {
          byte[] result = File.ReadAllBytes(ofd.FileName);

          if (!photoDate.HasValue) {
            // Any exception while decoding the image or reading its capture date is swallowed, and
            // the date then stays unknown.
            try {
              using (MemoryStream ms = new MemoryStream(result))
              using (Image img = Image.FromStream(ms))
                photoDate = aisImageProcessing.GetCaptureDate(img);
            } catch {
            }
          }

          fileDate = photoDate.HasValue ? photoDate.Value : DateTime.MinValue;

          bool canPack = aisDetectImageType.CanPackImage(result);
          // Images the detector can pack are replaced by their packed form, and all later steps
          // use those bytes.
          if (canPack) result = ais7ImageBase.PackImage(result);

          fileName = Path.GetFileNameWithoutExtension(ofd.FileName);
          if (result == null) return null;

          // The date is stamped only on a packable image with a known date; otherwise printDate
          // has no effect.
          if (printDate & canPack && photoDate.HasValue) {
            using (MemoryStream ms = new MemoryStream(result))
            using (Image img = Image.FromStream(ms))
              result = aisImageProcessing.PrintDate(img, photoDate.Value);
          }

          return result;
        }
      }
      catch (IOException) {
        // An IOException, for example a file locked by another program, shows a warning and falls
        // through to return null; other exceptions propagate.
        MessageBox.Show(string.Format("Файл \"{0}\" открыт в другом приложении. Загрузка в данный момент невозможна",
          ofd.FileName), "Загрузка изображения", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      // The out parameters must be assigned on the cancel and error paths too.
      fileName = null;
      return null;
    }

    /// <summary>
    /// Метод, вызываемый при нажатии кнопки "Добавить изображение"
    /// </summary>
    protected virtual void DoAddNewFoto(bool printDate, DateTime? photoDate = null)
    {

      
      // Only reached from bAddFoto and its menu items, which EnableButtons enables only while a
      // grid record is focused, so currentRow is non-null below.
      byte[] data = openFile(printDate, photoDate, out string filename, out DateTime fileDate);
      if (data != null) {

        //// Первичный ключ новой записи для определения в базе
        int keyValue = (int)NewKeyValue;

        //Фотография добавляется в базу сразу (без Post-а записи)
        fotoData.TableName = fotoTableName;
        DataRow newRow = fotoData.NewRow();

        // Fills columns by position: 0 gets the object code, 1 is copied from the focused record's
        // second column, and 2 gets the new per-photo key.
        newRow[0] = CIsso;
        newRow[1] = currentRow[1];
        newRow[2] = keyValue;

        // это может быть не всегда верно. Тогда - определять ключь по содержимому;
        newRow[fotoColumnName] = data;
        newRow[titrColumnName] = filename;
        // When the date is unknown the date column keeps DBNull.
        if (fileDate != DateTime.MinValue)
          newRow[dateColumnName] = fileDate;

        fotoData.Rows.Add(newRow);
        // The new row is stored at once and accepted, so it never counts as a pending change for
        // Save or Undo.
        aisAppCoordinator.Instance.GetModule<IaisDatabase>().UpdateData(fotoData);
        fotoData.AcceptChanges();
        updateGallery();
        EnableButtons();
      }
    }

    /// <summary>
    /// Finds the fotoData row whose third-key value matches the focused gallery item, for example
    /// the filter "&lt;third key&gt;=3", and takes the first match.
    /// </summary>
    protected DataRow currentFotoRow => gallery.FocusedItem == null ? null :
      fotoData.Select(ThirdKeyName + "=" + ThirdKeyValue).First();

    /// <summary>
    /// Reads the focused item's key by the third column's name; the item must be an aisFotoItemDb.
    /// </summary>
    protected virtual string ThirdKeyValue => ((gallery.FocusedItem as aisFotoItemDb)[ThirdKeyName]).ToString();

    /// <summary>
    /// Метод, вызываемый при нажатии кнопки "Удалить изображение"
    /// </summary>
    protected virtual void DoDeleteFoto()
    {
      // The row is deleted and written, and then the table is reloaded from the database, so the
      // gallery is rebuilt from stored data.
      fotoData.TableName = fotoTableName;

      DataRow row = currentFotoRow;
      row.Delete();
      aisAppCoordinator.Instance.GetModule<IaisDatabase>().UpdateData(fotoData);

      fotoData = getFotoData();
      updateGallery();

      EnableButtons();
    }

    protected void updateGallery() {
      // The focused item's Id is remembered so the same photo can be reselected after the gallery
      // takes the new table.
      int? current = gallery.FocusedItem == null ? (int?)null : gallery.FocusedItem.Id;
      gallery.UpdateData(fotoData);
      if (current != null)
        gallery.SelectByID((short)current);
    }

    protected virtual void DoOpenFoto() {
      // The local fotoData holds the new image bytes and hides the field, which is why the table
      // is reached through this.fotoData. The title and date stay unchanged, and the new image is
      // written immediately.
      byte[] fotoData = openFile(false, null, out string filename, out DateTime fileDate);
      if (fotoData != null) {
        this.fotoData.TableName = fotoTableName;
        currentFotoRow[fotoColumnName] = fotoData;
        aisAppCoordinator.Instance.GetModule<IaisDatabase>().UpdateData(this.fotoData);
        updateGallery();
        EnableButtons();
      }
    }

    /// <summary>
    /// Stores the bottom photo panel height for this view; p2 exists only after Init has run.
    /// </summary>
    public override IEnumerable<aisIssoNamedValue> NamedConfigValues {
      get {
        var result = new List<aisIssoNamedValue> {
          new aisIssoNamedValue { Name = "bottomPanelHeight", Value = p2.Height },
        };
        return result;
      }
    }

    public override bool Close() {
      bool result = base.Close();
      // bAddFoto is non-null only in edit mode, so the three photo buttons are removed from the
      // ribbon only when they were created and the base close succeeded.
      if (result && bAddFoto != null) {
        ribbon.Items.Remove(bAddFoto);
        ribbon.Items.Remove(bDeleteFoto);
        ribbon.Items.Remove(bOpenFoto);
      }
      return result;
    }

    /// <summary>
    /// Builds the layout: a splitter and a bottom panel hold the caption and photo area, and the
    /// grid fills the rest. Inside the photo area the gallery sits on the right and the viewer
    /// fills the space with the editor strip above it. A saved panel height, if any, is restored
    /// last.
    /// </summary>
    public override void Init(int CIsso, AisIssoCore.IssoTree.aisIssoTreeTable myObject, RibbonControl ribbon) {
      base.Init(CIsso, myObject, ribbon);

      var lCaption = new System.Windows.Forms.Panel() { Text = "Графические материалы", Padding = new Padding(4), Dock = DockStyle.Top, AutoSize = true };
      var llC = new System.Windows.Forms.Label() { Text = "Графические материалы", AutoSize = true };
      lCaption.Controls.Add(llC);
      // Keeps the caption label centred whenever the caption panel changes width.
      lCaption.Resize += (_, __) => { llC.Left = (lCaption.Width - llC.Width) / 2; };

      Controls.Add(new SplitterControl() { Dock = DockStyle.Bottom });
      p2 = new Panel() { Dock = DockStyle.Bottom };
      Controls.Add(p2);
      p2.Controls.Add(photoPanel);
      p2.Controls.Add(lCaption);

      rootGrid.Dock = DockStyle.Fill;
      // A fill-docked control must be frontmost so that it takes only the space left by the
      // bottom-docked splitter and panel.
      rootGrid.BringToFront();

      var p3 = new System.Windows.Forms.Panel() { Dock = DockStyle.Fill };
      photoPanel.Controls.Add(p3);

      gallery.Dock = DockStyle.Right;
      photoPanel.Controls.Add(gallery);
      p3.Controls.Add(viewer);

      var p4 = new System.Windows.Forms.Panel() { Padding = new Padding(3, 3, 3, 3 + 5), Dock = DockStyle.Top };
      var lbDescr = new System.Windows.Forms.Label() { Text = "Описание: ", Padding = new Padding(0, 4, 0, 0), TextAlign = System.Drawing.ContentAlignment.MiddleLeft, Dock = DockStyle.Left, AutoSize = true };
      p4.Controls.Add(lbDescr);
      var lbDate = new System.Windows.Forms.Label() { Text = " Дата создания: ", Padding = new Padding(0, 4, 0, 0), TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Dock = DockStyle.Right, AutoSize = true };
      p4.Controls.Add(lbDate);
      p4.Controls.Add(dateEdit);
      // DateTime.MinValue is treated as the empty date, which matches the MinValue used for
      // unknown photo dates.
      dateEdit.Properties.NullDate = DateTime.MinValue;
      p4.Controls.Add(descrTextEdit);
      // Sized to fit the date editor plus the panel's padding.
      p4.Height = dateEdit.Height + p4.Padding.Top + p4.Padding.Bottom;
      // Brought to the front so the fill-docked description box takes only the width left between
      // the left label and the right-docked date controls.
      descrTextEdit.BringToFront();
      p3.Controls.Add(p4);

      viewer.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
      zaldeVex.AddZoomButtons(viewer.ContextMenuStrip);

      EnableButtons();

      // Restores the bottom panel height saved through NamedConfigValues when such a value exists.
      var ncv = RestoreNamedConfigValues();
      if (ncv != null && ncv.Any(i => i.Name == "bottomPanelHeight"))
        p2.Height = (int)ncv.First(i => i.Name == "bottomPanelHeight").Value;
    }


    /// <summary>
    /// Reloads the photos of the newly focused record, refreshes the gallery and recomputes the
    /// buttons.
    /// </summary>
    private void RootGrid_FocusedRecordChanged(object sender, ais7GridControl.ais7RowArgs e) {
      fotoData = getFotoData();
      updateGallery();
      EnableButtons();
    }
  }
}
