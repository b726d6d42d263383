/*
 * Runs one window that shows and edits the image rows of one structure, stored in the table that
 * currentPreset names. Start builds the window and gives FotoDataSet its columns, and loadData
 * fills it with the structure's rows. The gallery fotoList is bound to that table, and selecting
 * an item shows its full image in the viewer mainFoto. Full image bytes live in fotoCache, keyed
 * by the row number N, and are loaded lazily. Edits to the title and date go through the gallery
 * item, while image replacements go into fotoCache. doSave writes the table first and then every
 * cached image. isBindingDisabled keeps code-driven editor updates from counting as user edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Drawing.Imaging;
using System.Drawing;
using System.ComponentModel;
using Ais7UserConfig;
using DevExpress.XtraBars;
using AisModuleCore;
using DevExpress.XtraEditors;
using AisModuleCoreUI;
using Ais7UI;
using Ais7UI.ClientInterface;
using Ais7UI.Forms;
using ZaldeVex;
using Ais7Utils;
using AisSysUtils;
using AisWinServer;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using Ais7ReportCore;
using Ais7Sequrity;
using AisImageCore;

namespace Ais7ClientModuleFoto
{
    public class ais7ClientModuleFoto : aisClientInterfaceModule, IClientModuleFotoParent
    {
        /// <summary>
        /// Keys of the four status bar captions that Start creates and updateInfo rewrites.
        /// </summary>
        private enum ssItem { Type, Size, Zoom, Count }
        #region Resources
        #region Property
        /// <summary>
        /// Reads the size limit from modulePreset's static member; nothing in this class reads it.
        /// </summary>
        public static int MaxFotoSize => modulePreset.MaxFotoSize;
        /// <summary>
        /// The small flag only moves the icon from the third argument of CreateButton to the
        /// fourth; the caption and hint are the same either way.
        /// </summary>
        public static BarButtonItem GetModuleButton(ais7FotoView view, Boolean small = false)
        {
            switch (view)
            {
                case ais7FotoView.Foto:
                    return small
                        ? ais7ClientInterfaceControls.CreateButton("Фотографии", "Отобразить фотографии выбранного сооружения", Properties.Resources.foto1)
                        : ais7ClientInterfaceControls.CreateButton("Фотографии", "Отобразить фотографии выбранного сооружения", null, Properties.Resources.foto1);
                case ais7FotoView.CAD:
                    return small
                        ? ais7ClientInterfaceControls.CreateButton("Чертежи", "Отобразить чертежи выбранного сооружения", Properties.Resources.sxema1)
                        : ais7ClientInterfaceControls.CreateButton("Чертежи", "Отобразить чертежи выбранного сооружения", null, Properties.Resources.sxema1);
                case ais7FotoView.Rating:
                    return small
                        ? ais7ClientInterfaceControls.CreateButton("Фотографии к оценке ситуации", "Отобразить фотографии выбранного сооружения модуля \"Оценка ситуации\"", Properties.Resources.rating_foto)
                        : ais7ClientInterfaceControls.CreateButton("Фотографии к оценке ситуации", "Отобразить фотографии выбранного сооружения модуля \"Оценка ситуации\"", null, Properties.Resources.rating_foto);
            }
            // Reached for any view value other than Foto, CAD and Rating, so callers must expect
            // null.
            return null;
        }

        /// <summary>
        /// Casts the module parameter's Value to int, so the CIsso parameter must be present when
        /// this is read; loadData and Start check for it before querying.
        /// </summary>
        public int CIsso => (int)MParams[aisModuleParamKey.CIsso].Value;
        #region override
        /// <summary>
        /// Always a single-element array with the current structure key, whatever getType asks for.
        /// </summary>
        public override int[] IssoList(aisGetIssoListType getType)
            => new[] { (int)MParams[aisModuleParamKey.CIsso].Value };
        public override int FocusedIsso()
            => (int)MParams[aisModuleParamKey.CIsso].Value;
        /// <summary>
        /// Runs from ModuleForm_FormClosed. The gallery list is cleared and the viewer disposed
        /// before the base termination runs.
        /// </summary>
        public override void Terminate()
        {
            mainFoto.Clone();
            fotoList.ClearList();
            mainFoto.Dispose();
            base.Terminate();
        }
        public override string ModuleName
        {
            get => currentPreset.ModuleName;
        }
        public override string ModuleDescription
        {
            get => ModuleName;
        }
        /// <summary>
        /// Called when the host switches this module to another structure. Pending edits are
        /// offered for saving, the parameters are replaced, the row count and the archive button
        /// are recomputed, and loadData reloads everything.
        /// </summary>
        public override void UpdateParams(aisModuleParams mParams)
        {
            // Only Yes saves. Modified is cleared either way, and loadData then rebuilds the table
            // from the database, so answering No drops the unsaved edits.
            if (Modified) if (MessageBox.Show("Данные были изменены. Сохранить изменения?", ModuleName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) doSave();
            Modified = false;
            mainFoto.Clone();
            mainFoto.ShowWait();
            base.UpdateParams(mParams);
            // fotosCount only decides which message ModuleForm_Paint draws while the image panel
            // is hidden.
            if (mParams[aisModuleParamKey.CIsso] != null) fotosCount = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>($"select count(*) from {currentPreset.SourceTable} where c_isso = {mParams[aisModuleParamKey.CIsso].Value}");
            var database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // The archive toggle is shown only when at least one row of this structure has state =
            // true.
            bArchiveFilter.Visibility = currentPreset.ArchiveButtonVisible && database.ExecSQLScalar<bool>($"select case when count(*)>0 then true else false end from {currentPreset.SourceTable} where state = true and c_isso = {FocusedIsso()}") ? BarItemVisibility.Always : BarItemVisibility.Never;
            loadData();
        }
        #endregion
        #endregion

        #region UI
        /// <summary>
        /// Shared by every addItem call. Once packImage gets a Yes it sets this to true, and later
        /// oversized files are compressed without asking again for the rest of the module's life.
        /// </summary>
        private bool forcePack = false;
        /// <summary>
        /// Backing field of Modified; set it through the property so the save and undo buttons
        /// follow.
        /// </summary>
        private bool modifyed = false;
        /// <summary>
        /// Attached to descrTextEdit at the end of Start and checks only on demand.
        /// </summary>
        public ais7SpellChecker spellChecker = new ais7SpellChecker();
        /// <summary>
        /// Filled once in Start; updateInfo only changes the captions.
        /// </summary>
        private Dictionary<ssItem, BarStaticItem> statusStripItems = new Dictionary<ssItem, BarStaticItem>();
        BarButtonItem bArchiveFilter;
        /// <summary>
        /// Viewer for the focused item's full image. Its Tag holds that item's N as a short, which
        /// doDelete reads.
        /// </summary>
        ZaldeVex.zaldeVex mainFoto;
        Panel mainPanel;
        /// <summary>
        /// Picked in Start from the ModuleType parameter. It supplies the source table, the column
        /// names, the size limit, the file filters and the query.
        /// </summary>
        internal modulePreset currentPreset;
        TextEdit descrTextEdit;
        DateEdit dateEdit;
        ais7BarManager statusStrip;
        /// <summary>
        /// Gallery bound to FotoDataSet.Tables[0], with "N" as the item Id; each item Id is the key
        /// used by fotoCache and by the SQL updates.
        /// </summary>
        aisGalleryDb fotoList;
        /// <summary>
        /// Edit buttons exist only when the module is not ReadOnly, so code that touches them
        /// checks ReadOnly or null first.
        /// </summary>
        BarButtonItem bSaveNB, bUndoNB, bDeleteNB, bLoadNB, bAddFromClb, bLoadFromClb, bSaveImage, bExportPdf, bBrightness, bToKniga, bCrop;
        BarCheckItem bColorGray;
        ToolStripMenuItem tsPasteFromClb;
        /// <summary>
        /// Holds a single table with the current structure's rows; the code always reaches it as
        /// Tables[0].
        /// </summary>
        protected DataSet FotoDataSet;
        /// <summary>
        /// While true, the date and description handlers return at once, so code that fills the
        /// editors neither writes back into the gallery item nor sets Modified.
        /// </summary>
        private bool isBindingDisabled = false;
        #endregion
        #region Methods
        #region FormFoto
        #region Send to kniga
        /// <summary>
        /// Copies the images chosen in ais7FormImageToKniga into a new i_kniga row. For photos, a
        /// report filtered to the chosen numbers is exported as one PDF. For drawings, each drawing
        /// becomes a PDF entry in a zip. The result is wrapped in another zip, stored in docu with
        /// its extension in filetype, and the source rows can then be deleted.
        /// </summary>
        private void sendToKniga()
        {
            Type t = aisAppCoordinator.GetType("Ais7ClientModuleReportCommon.SingleIsso.ais7ReportFotoToKniga");
            // The report type is required only for the Foto view; the CAD branch builds its PDFs
            // itself through ais7ImageCad.
            if (t == null && currentPreset.View == ais7FotoView.Foto)
            {
                MessageBox.Show("Формирование отчетного документа для переноса изображений не поддерживается в данной версии приложения. Перенос изображений невозможен", ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ais7FormImageToKniga form = new ais7FormImageToKniga(FocusedIsso(), currentPreset);
            if (form.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
            {
                // The selected values are gallery Ids, that is N values of the source table, and
                // they feed every n in (...) filter below.
                short[] ids = form.Selected.ToArray();
                byte[] data = null;
                string ext = null;
                switch (currentPreset.View)
                {
                    case ais7FotoView.Foto:
                        ais7ReportParams repPar = new ais7ReportParams(FocusedIsso());
                        repPar[ais7ReportExParam.fotoName] = form.Descr;
                        repPar[ais7ReportExParam.query] = $"I_FOTO.c_isso = {FocusedIsso()} and n in ({ids.ToListStr()})";
                        var report = ((ais7ReportBase)Activator.CreateInstance(t)).Execute(repPar);
                        using (MemoryStream ms = new MemoryStream())
                        {
                            report.ExportToPdf(ms);
                            data = ms.ToArray();
                        }
                        ext = "pdf";
                        break;
                    case ais7FotoView.CAD:
                        using (MemoryStream ms = new MemoryStream())
                        {
                            // The archive is created with leaveOpen true, so ms stays usable after
                            // the archive is disposed. The archive writes its central directory on
                            // dispose, which is why ms.ToArray runs only after this block closes.
                            using (ZipArchive archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
                            {
                                using (DataTable dt = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(
                                    $@"select n, {currentPreset.DataColumn}, {currentPreset.DateColumn}, {currentPreset.TitrColumn} from {currentPreset.SourceTable} 
                                                where c_isso = {FocusedIsso()}  and n in ({ids.ToListStr()})"))
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        // Rows whose data column is NULL add no entry, so the zip
                                        // may hold fewer files than were selected.
                                        var image = dr[currentPreset.DataColumn] != DBNull.Value ? (byte[])dr[currentPreset.DataColumn] : null;
                                        if (image != null)
                                        {
                                            // The entry name is the title, or N when there is no
                                            // title, then the date as dd.MM.yyyy in parentheses
                                            // when present, then .pdf. A row with no title, no
                                            // date and N = 7 gives 7.pdf.
                                            var imageName = ((dr[currentPreset.TitrColumn] != DBNull.Value ? dr[currentPreset.TitrColumn].ToString() : dr["n"].ToString())
                                                + (dr[currentPreset.DateColumn] != DBNull.Value ? " (" + ((DateTime)dr[currentPreset.DateColumn]).ToString("dd.MM.yyyy") + ")" : "")
                                                + ".pdf");
                                            // Removes every character that is invalid in file
                                            // names or paths, so a title "A/B: c" becomes "AB c".
                                            foreach (var c in new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars()))
                                                imageName = imageName.Replace(c.ToString(), "");
                                            // The file type passed to ais7ImageCad comes from the
                                            // bytes themselves, not from the row.
                                            var cad = new ais7ImageCad(image, aisDetectImageType.getExt(image));
                                            // The color or black-and-white choice made in the form
                                            // decides how each drawing is rendered to PDF.
                                            cad.SetViewType(form.viewType);
                                            byte[] pdfData = cad.ExportToPdf();
                                            var entry = archive.CreateEntry(
                                                imageName,
                                                CompressionLevel.Optimal);
                                            using (Stream entryStream = entry.Open())
                                            {
                                                using (MemoryStream dataMs = new MemoryStream(pdfData))
                                                {
                                                    dataMs.CopyTo(entryStream);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            data = ms.ToArray();
                        }
                        ext = "zip";
                        break;
                }
                // Next free book number for this structure: with existing numbers 1, 2 and 4 this
                // gives 5, and with none it gives 1.
                var n = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>($"select coalesce(max(n)+1, 1) from i_kniga where c_isso = {FocusedIsso()} ");
                byte[] fileData;
                // The payload is zipped once more as a single entry named "." plus the extension,
                // such as ".pdf" or ".zip"; this zip is what goes into docu.
                using (MemoryStream zipMS = new MemoryStream())
                {
                    using (ZipArchive archive = new ZipArchive(zipMS, ZipArchiveMode.Create, true))
                    {
                        var entry = archive.CreateEntry("." + ext, CompressionLevel.Optimal);
                        using (Stream entryStream = entry.Open())
                        {
                            using (MemoryStream dataMS = new MemoryStream(data))
                            {
                                dataMS.CopyTo(entryStream);
                            }
                        }
                    }
                    fileData = zipMS.ToArray();
                }
                // n was just computed as max+1, so this query returns no rows but brings the
                // i_kniga columns. The name is set so UpdateData knows which table to insert into.
                var knigaTable = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader($"select * from i_kniga where c_isso = {FocusedIsso()} and n = {n}");
                knigaTable.TableName = "i_kniga";
                var knigaRow = knigaTable.NewRow();
                knigaRow["c_isso"] = FocusedIsso();
                knigaRow["n"] = n;
                knigaRow["c_kniga"] = form.CKniga;
                knigaRow["folder"] = form.Folder;
                knigaRow["data_kn"] = form.DKniga;
                knigaRow["descrip"] = form.Descr;
                knigaRow["docu"] = fileData;
                knigaRow["filetype"] = ext;
                knigaTable.Rows.Add(knigaRow);
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().UpdateData(knigaTable);
                // Source rows are deleted only after the book row has been written.
                if (form.DeleteSourceItems)
                    deleteItems(ids);
                MessageBox.Show($"Новая запись №{n} в группе параметров \"Книга ИССО\" создана{(form.DeleteSourceItems ? ", исходные изображения удалены." : ".")}", ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The count and the gallery are rebuilt because deleteItems changed only the
                // database and the gallery, not FotoDataSet.
                fotosCount = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>($"select count(*) from {currentPreset.SourceTable} where c_isso = {FocusedIsso()}");
                loadData();
            }
        }
        /// <summary>
        /// Deletes straight in the database and drops the gallery items; FotoDataSet and fotoCache
        /// are brought in line by the loadData that sendToKniga runs afterwards.
        /// </summary>
        private void deleteItems(short[] ids)
        {
            aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL($"delete from {currentPreset.SourceTable} where c_isso = {FocusedIsso()} and n in ({ids.ToListStr()})");
            foreach (var id in ids)
                fotoList.RemoveItem(fotoList.ItemByID(id));
        }
        #endregion


        /// <summary>
        /// Writes the viewer's current bytes as they are, including an image that was replaced but
        /// not yet saved. The dialog owner is the main window when the module lives inside it.
        /// </summary>
        private void saveImageToDisk()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = $"{mainFoto.ImageInfo}|{mainFoto.ImageFilter}";
            if (dialog.ShowDialog(isFormInsideMainWindow ? aisUICoordinator.Instance.ApplicationForm : ModuleForm) == DialogResult.OK)
                File.WriteAllBytes(dialog.GetFileName(), mainFoto.ImageData.ToArray());
        }
        /// <summary>
        /// The viewer does the PDF rendering; updateInfo enables this button only for DWG images.
        /// </summary>
        private void exportToPdf()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Файлы Pdf|*.pdf";
            if (dialog.ShowDialog(isFormInsideMainWindow ? aisUICoordinator.Instance.ApplicationForm : ModuleForm) == DialogResult.OK)
                mainFoto.ExportToPDF(dialog.GetFileName());
        }
        /// <summary>
        /// The clipboard image is re-encoded as PNG and added as a new row titled "[новое
        /// изображение]", without a printed date. The button is enabled only while the clipboard
        /// holds an image.
        /// </summary>
        private void addFromClipboard()
        {
            Image img = Clipboard.GetImage();
            using (MemoryStream ms = new MemoryStream())
            {
                img.Save(ms, ImageFormat.Png);
                addItem(ms, "[новое изображение]", false);
            }
        }
        /// <summary>
        /// Replaces the focused item's image with the clipboard image re-encoded as PNG. The change
        /// stays in fotoCache until doSave.
        /// </summary>
        private void pasteFromClipboard()
        {
            Image img = Clipboard.GetImage();
            using (MemoryStream ms = new MemoryStream())
            {
                img.Save(ms, ImageFormat.Png);
                setFotoImage(ms.ToArray());
            }
        }
        /// <summary>
        /// Same steps as pasteFromClipboard; it is the entry in the Load button's dropdown.
        /// </summary>
        private void loadFromClipboard()
        {
            Image img = Clipboard.GetImage();
            using (MemoryStream ms = new MemoryStream())
            {
                img.Save(ms, ImageFormat.Png);
                setFotoImage(ms.ToArray());
            }
        }
        /// <summary>
        /// Replaces the focused item's image with a file from disk. When printDate is set, the date
        /// is stamped before packing, so the size check sees the stamped image. The date is the
        /// given one or the capture date read from the image.
        /// </summary>
        private void loadImageToCurrent(Boolean printDate, DateTime? photoDate = null)
        {
            OpenFileDialog ofd = new OpenFileDialog() { Filter = aisDetectImageType.FilesFilter };
            try
            {
                if (ofd.ShowDialog(isFormInsideMainWindow ? aisUICoordinator.Instance.ApplicationForm : ModuleForm) == DialogResult.OK)
                {
                    // A fresh false flag here means the compression question is asked on every
                    // load, and a Yes does not carry over as it does with forcePack.
                    Boolean force = false;
                    byte[] foto = File.ReadAllBytes(ofd.FileName);
                    if (printDate)
                    {
                        using (var ms = new MemoryStream(foto))
                        {
                            if (!photoDate.HasValue)
                            {
                                using (Image image = Image.FromStream(ms))
                                    photoDate = aisImageProcessing.GetCaptureDate(image);
                            }
                            using (Image image = Image.FromStream(ms))
                                foto = aisImageProcessing.PrintDate(image, photoDate.Value);
                        }

                    }
                    byte[] packed = packImage(foto, ref force);
                    // Null means the user refused compression or the file cannot be packed, so the
                    // focused item stays as it was.
                    if (packed == null) return;
                    using (MemoryStream ms = new MemoryStream(packed))
                    {
                        // An existing title is kept. Only an empty one takes the file name without
                        // its extension, so IMG_0012.jpg gives IMG_0012.
                        if (fotoList.FocusedItem.Titr == null || fotoList.FocusedItem.Titr.Length == 0)
                            fotoList.FocusedItem.Titr = Path.GetFileNameWithoutExtension(ofd.FileName);
                        // setFotoImage marks the module Modified; nothing reaches the database
                        // until doSave.
                        setFotoImage(ms.ToArray());
                    }
                }
            }
            catch (IOException)
            {
                MessageBox.Show(
                    $"Файл \"{ofd.FileName}\" открыт в другом приложении. Загрузка в данный момент невозможна",
                    ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Adds one image as a new row and saves it at once. Photos get their capture date when
        /// none is given. The bytes are packed under the size limit and stamped when printDate is
        /// set. The row is then built, cached and saved, and the full bytes are written by a direct
        /// update.
        /// </summary>
        private void addItem(MemoryStream ms, string name, Boolean printDate, DateTime? photoDate = null)
        {
            // Вычисление даты создания фотографии
            if (currentPreset.View == ais7FotoView.Foto && !photoDate.HasValue)
            {
                using (Image image = Image.FromStream(ms))
                    photoDate = aisImageProcessing.GetCaptureDate(image);
            }
            // Упаковка изображения
            byte[] foto = packImage(ms.ToArray(), ref forcePack);
            if (foto == null) return;
            // Впечатывание даты
            if (printDate)
            {
                using (var ms1 = new MemoryStream(foto))
                using (Image image = Image.FromStream(ms1))
                    foto = aisImageProcessing.PrintDate(image, photoDate.Value);
            }
            mainFoto.Clone();
            DataRow newRow = FotoDataSet.Tables[0].NewRow();
            newRow[currentPreset.DateColumn] = photoDate == null ? DBNull.Value : (object)photoDate;
            newRow[currentPreset.PreviewColumn] = ais7ImageBase.PackToPreview(foto, aisFotoItem.GetWidth() * 2).ToArray();
            newRow["C_ISSO"] = MParams[aisModuleParamKey.CIsso].Value;
            short n = 1;
            // Takes the N of the last row in ascending N order among rows with N > 0 and adds one.
            // Rows with N 1, 2 and 5 give 6, and an empty table starts at 1. ord starts equal to
            // N.
            if (FotoDataSet.Tables[0].Rows.Count != 0) n = (short)((short)FotoDataSet.Tables[0].Select("N>0", "N")[FotoDataSet.Tables[0].Rows.Count - 1]["N"] + 1);
            newRow["N"] = n;
            newRow["STATE"] = 0;
            // Titles are cut to their first 100 characters.
            if (name.Length > 100) name = name.Substring(0, 100);
            newRow[currentPreset.TitrColumn] = name;
            newRow["ord"] = n;
            // Caching the bytes under the new N makes the doSave below write them too.
            if (fotoCache.ContainsKey(n)) fotoCache[n] = foto; else fotoCache.Add(n, foto);
            DisableBinding();
            // The row is added with binding off, so editor events caused by the new row don't
            // write back into the gallery. The gallery item is added only when doSave succeeds; on
            // failure doSave has already run doCancel, which rejects the added row.
            FotoDataSet.Tables[0].Rows.Add(newRow);
            // Обнавление из DataRow
            if (doSave())
                fotoList.AddItem(newRow);

            // After doSave has inserted the row, the packed bytes are written once more into the
            // data column, keyed by this structure and N.
            var database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            var param = new Dictionary<string, object>();
            param.Add(currentPreset.DataColumn, foto);
            database.ExecSQL(
                aisDbHelper.UpdateSQL(
                    currentPreset.SourceTable,
                    param,
                    $"c_isso = {newRow["C_ISSO"]} and n = {n}"));
            // Binding is turned back on before the new item is selected, so later user edits are
            // tracked again.
            EnableBinding();
            fotoList.RefreshList();
            fotoList.SelectByID(n);
            noIntemsFound(FotoDataSet.Tables[0].Rows.Count == 0);
        }
        /// <summary>
        /// Each chosen file goes through addItem on its own, with the same photoDate for all of
        /// them. A locked file shows a warning and the loop moves on to the next one.
        /// </summary>
        private void addItems(Boolean printDate, DateTime? photoDate = null)
        {
            OpenFileDialog ofd = new OpenFileDialog() { Filter = currentPreset.FilesFilter, Multiselect = true };
            if (ofd.ShowDialog(isFormInsideMainWindow ? aisUICoordinator.Instance.ApplicationForm : ModuleForm) != DialogResult.OK) return;
            foreach (string fileName in ofd.FileNames)
            {
                try
                {
                    using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(fileName)))
                    {
                        string name = Path.GetFileNameWithoutExtension(fileName);
                        addItem(ms, name, printDate, photoDate);
                    }
                }
                catch (IOException)
                {
                    MessageBox.Show(
                        $"Файл \"{fileName}\" открыт в другом приложении. Загрузка в данный момент невозможна",
                        ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        /// <summary>
        /// Makes source the focused item's image. It rebuilds the 304-pixel gallery thumbnail,
        /// shows the item title, loads the viewer, caches a copy for doSave, applies the color mode
        /// to drawings, fits the view and marks the module Modified. A gallery item must be
        /// focused.
        /// </summary>
        private void setFotoImage(byte[] source)
        {
            fotoList.FocusedItem.FotoImage = ais7ImageBase.PackToPreview(source, 304);
            // Shows a title that loadImageToCurrent may have just set from the file name.
            descrTextEdit.EditValue = fotoList.FocusedItem.Titr;
            mainFoto.ImageData = source;
            // ToArray stores a separate copy, so changes to the caller's array don't reach what
            // doSave writes.
            fotoCache[fotoList.FocusedItem.Id] = source.ToArray();
            // bColorGray is checked for null because this can run before Start creates the toggle.
            if (mainFoto.IsDWGImage && bColorGray != null)
                mainFoto.SetViewType(bColorGray.Checked ? ZaldeVex.zaldeVex.ImageViewType.NativeColor : ZaldeVex.zaldeVex.ImageViewType.NativeBlackWhite);
            mainFoto.FitToScreen();
            fotoList.Refresh();
            Modified = true;
        }
        /// <summary>
        /// Returns the bytes to store, or null to cancel. The limit is MaxFileSize kilobytes, and
        /// -1 turns it off. With MaxFileSize 500, anything over 512000 bytes needs packing. A true
        /// force skips the question and compresses at once.
        /// </summary>
        private byte[] packImage(byte[] source, ref Boolean force)
        {
            if (source != null && currentPreset.MaxFileSize != -1 && source.Length > currentPreset.MaxFileSize * 1024)
            {
                // Only types that aisDetectImageType can pack get the compression question; other
                // oversized files get a warning and null.
                if (aisDetectImageType.CanPackImage(source))
                    switch (force
                        ? DialogResult.Yes
                        : MessageBox.Show(
                            $"Размер изображения (файла) превышает максимально возможный ({currentPreset.MaxFileSize}кБ). Выполнить автоматическое сжатие?",
                            ModuleDescription, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        case DialogResult.Yes:
                            byte[] packed = ais7ImageBase.PackImage(source, currentPreset.MaxFileSize * 1024);
                            if (packed == null)
                                MessageBox.Show(
                                    "При выполнении сжатия произошла непредвиденная ошибка. Воспользуйтесь специализированным программным обеспечением",
                                    "Сжатие изображения", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            // After one Yes the caller's flag turns true, so a caller that keeps
                            // the flag compresses later files without asking.
                            force = true;
                            return packed;
                        // A YesNo box returns only Yes or No, so these two cases cover every
                        // answer.
                        case DialogResult.No:
                            return null;
                    }
                else
                {
                    MessageBox.Show(
                        $"Размер изображения (файла) превышает максимально возможный ({currentPreset.MaxFileSize}кБ). Автоматическое сжатие для этого типа файлов не поддерживается. Воспользуйтесь специализированным программным обеспечением",
                        ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
            }
            // A null source, a disabled limit or a small enough file passes through unchanged.
            return source;
        }

        /// <summary>
        /// Saves in two steps. UpdateData pushes the table changes, and an int.MinValue result
        /// sends everything back through doCancel and returns false. Then each cached image is
        /// written by N under bkCIsso, which updateInfo keeps at the current structure.
        /// </summary>
        private Boolean doSave()
        {
            var database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            DataTable fotoTbl = FotoDataSet.Tables[0];
            // Обновление таблицы данных
            if (database.UpdateData(fotoTbl) == int.MinValue)
            {
                doCancel();
                return false;
            }
            // Обновление изображений
            if (fotoCache.Count != 0)
            {
                // Every cached image is rewritten, including ones that were only viewed, because
                // the cache also holds images loaded for display.
                foreach (var foto in fotoCache)
                {
                    Dictionary<string, object> values = new Dictionary<string, object>();
                    values.Add(currentPreset.DataColumn, foto.Value);
                    // Clearing the preview column makes the next loadData ask IaisWinServerCAD to
                    // rebuild those previews.
                    if (!string.IsNullOrEmpty(currentPreset.PreviewColumn))
                        values.Add(currentPreset.PreviewColumn, null);
                    database.ExecSQL(
                        aisDbHelper.UpdateSQL(
                            currentPreset.SourceTable,
                            values,
                            $"c_isso = {bkCIsso} and n = {foto.Key}"));
                }
                // AcceptChanges runs only when something was cached; it marks the rows unchanged
                // so the next UpdateData doesn't send them again.
                FotoDataSet.Tables[0].AcceptChanges();
            }
            Modified = false;
            return true;
        }
        /// <summary>
        /// These members let the gallery and the crop form, which both get this module as their
        /// parent, switch binding, check read-only access and read the structure key.
        /// </summary>
        void IClientModuleFotoParent.EnableBinding() => EnableBinding();
        bool IClientModuleFotoParent.ReadOnly() => ReadOnly;
        public int GetCIsso() => CIsso;
        /// <summary>
        /// Drops unsaved edits. Table rows go back to their last accepted state, and the editors
        /// are refilled with binding off. Only the focused item's image is read again from the
        /// database, into fotoCache and the viewer.
        /// </summary>
        private void doCancel()
        {
            mainFoto.Clone();
            // Rows added since the last accept are removed, and edited rows get back their
            // original values.
            FotoDataSet.Tables[0].RejectChanges();
            fotoCache.Clear();
            fotoList.RefreshList();
            Modified = false;
            DisableBinding();
            if (fotoList.FocusedItem != null)
            {
                dateEdit.EditValue = fotoList.FocusedItem.FotoDate;
                descrTextEdit.EditValue = fotoList.FocusedItem.Titr;
                var database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                var raw = database.ExecSQLScalar($"select {currentPreset.DataColumn} from {currentPreset.SourceTable} where c_isso = {CIsso} and n = {fotoList.FocusedItem.Id}");
                var tmp = (raw == DBNull.Value || raw == null) ? null : (byte[])raw;
                if (tmp != null)
                    fotoCache[fotoList.FocusedItem.Id] = tmp;
                mainFoto.ImageData = tmp;
                mainFoto.FitToScreen();
            }
            else
            {
                // DateTime.MinValue is the editor's NullDate set in Start, so the date field shows
                // empty.
                dateEdit.EditValue = DateTime.MinValue;
                descrTextEdit.EditValue = null;
            }
            EnableBinding();
        }

        /// <summary>
        /// Deletes the image shown in the viewer, after a confirmation. Pending edits are saved
        /// first, so the final doSave carries only the removal plus the cached images. If the SQL
        /// delete reports -1, doCancel restores the view and nothing else changes.
        /// </summary>
        private void doDelete()
        {
            if (MessageBox.Show("Удалить выбраннное изображение?", ModuleName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                if (Modified) doSave();
                var database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                int CIsso = (int)MParams[aisModuleParamKey.CIsso].Value;
                // mainFoto.Tag holds the item Id as a boxed short, which is why it is unboxed to
                // short for the cache key.
                fotoCache.Remove((short)mainFoto.Tag);
                if (database.ExecSQL($"delete from {currentPreset.SourceTable} where c_isso={CIsso} and n={mainFoto.Tag}") == -1)
                {
                    doCancel();
                    return;
                }
                // The gallery item is removed only after the database delete succeeded.
                fotoList.RemoveItem(fotoList.FocusedItem);
                doSave();
            }
        }
        #endregion
        /// <summary>
        /// Refreshes the window title, the status captions and which buttons are enabled. It also
        /// keeps bkIssoName and bkCIsso in step with the current structure, which doSave relies on.
        /// </summary>
        protected void updateInfo()
        {
            // The display name is queried only when the structure key differs from the remembered
            // one; -1 forces the first query.
            if (bkCIsso == -1 || !(bkCIsso == (int)MParams[aisModuleParamKey.CIsso].Value))
            {
                bkIssoName = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select IssoDescrUser(" + MParams[aisModuleParamKey.CIsso].Value + ")").ToString();
                bkCIsso = (int)MParams[aisModuleParamKey.CIsso].Value;
            }
            // An asterisk after the module name marks unsaved edits, as in "Name*. Structure (Код
            // ИССО: 123)".
            string title = $"{ModuleName}{(Modified ? "*" : "")}. {bkIssoName} (Код ИССО: {MParams[aisModuleParamKey.CIsso].Value})";
            ModuleForm.Text = title;
            // Image details are shown only for a loaded, visible image of non-empty size;
            // otherwise each caption reads "нет данных".
            if (mainFoto.IsLoaded && !mainFoto.ImageSize.IsEmpty && mainFoto.Visible)
            {
                statusStripItems[ssItem.Type].Caption = "Тип изображения - " + mainFoto.ImageExt;
                statusStripItems[ssItem.Size].Caption = $"Размер изображения - {(!mainFoto.IsLoaded ? 0 : mainFoto.ImageSize.X)} x {(!mainFoto.IsLoaded ? 0 : mainFoto.ImageSize.Y)} ({mainFoto.ImageSizekB}кБ)";
                // Scale shown as a rounded percentage: 0.756 shows 76%, and an infinite scale
                // shows 0.
                statusStripItems[ssItem.Zoom].Caption = $"Масштаб - {(mainFoto.IsLoaded && !float.IsInfinity(mainFoto.ScaleValue) ? Convert.ToInt32(mainFoto.ScaleValue * 100F) : 0)}%";
            }
            else
            {
                statusStripItems[ssItem.Type].Caption = "Тип изображения - нет данных ";
                statusStripItems[ssItem.Size].Caption = "Размер изображения - нет данных ";
                statusStripItems[ssItem.Zoom].Caption = "Масштаб - нет данных ";
            }
            // The total counts all table rows, while the shown count is what the gallery displays,
            // which the archive toggle can reduce.
            statusStripItems[ssItem.Count].Caption = $"Всего - {FotoDataSet.Tables[0].Rows.Count}, показано - {fotoList.FotoCount}";
            // These buttons exist only when the module is not ReadOnly, hence the guard.
            if (!ReadOnly)
            {
                bToKniga.Enabled = bLoadNB.Enabled = bDeleteNB.Enabled = fotoList.FotoCount > 0;
                // Brightness and crop are off for DWG drawings, and crop follows brightness.
                bBrightness.Enabled = fotoList.FotoCount > 0 && !mainFoto.IsDWGImage;
                bCrop.Enabled = bBrightness.Enabled;
            }
            bSaveImage.Enabled = fotoList.FotoCount > 0;
            // PDF export is enabled only when a DWG drawing is shown.
            bExportPdf.Enabled = fotoList.FotoCount > 0 && mainFoto.IsDWGImage;
        }
        #endregion
        /// <summary>
        /// All setup happens in Start.
        /// </summary>
        public ais7ClientModuleFoto()
        {

        }
        public Boolean Modified
        {
            get => modifyed;
            // The null checks matter because the save and undo buttons are created only when the
            // module is not ReadOnly.
            protected set
            {
                modifyed = value;
                if (bSaveNB != null)
                    bSaveNB.Enabled = value;
                if (bUndoNB != null)
                    bUndoNB.Enabled = value;
            }
        }
        /// <summary>
        /// Full image bytes by N for the current structure. Filled when an item is selected, when
        /// loadData preloads the first item and when an image is edited. Emptied by loadData. Every
        /// entry is written back by doSave.
        /// </summary>
        private Dictionary<short, byte[]> fotoCache = new Dictionary<short, byte[]>();
        /// <summary>
        /// Display name of the structure, looked up by IssoDescrUser and reused until the key
        /// changes.
        /// </summary>
        private string bkIssoName = null;
        /// <summary>
        /// Key that bkIssoName belongs to, and the c_isso that doSave writes under; -1 means
        /// nothing has been looked up yet.
        /// </summary>
        private int bkCIsso = -1;
        /// <summary>
        /// Row count of the source table for the structure; zero makes the paint handler say no
        /// images were found.
        /// </summary>
        private int fotosCount = 0;
        /// <summary>
        /// Recomputed on every read from the security module. It is true when the preset is
        /// read-only or the user lacks Full access to the source table.
        /// </summary>
        public Boolean ReadOnly
        {
            get
            {
                IaisSequrity sequrity = aisAppCoordinator.Instance.GetModule<IaisSequrity>();
                aisDbTable sourceTableInfo = sequrity.DbTableInfo(currentPreset.SourceTable);
                return currentPreset.ReadOnly || !(sourceTableInfo.Access == aisAccess.Full);
            }
        }
        /// <summary>
        /// True unless the FotoSxemaFormOutsideApp setting exists and is true; a missing setting
        /// counts as inside. It decides the MDI parent and which window owns the dialogs.
        /// </summary>
        private Boolean isFormInsideMainWindow => aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings[ais7UserSettings.Param.FotoSxemaFormOutsideApp] == null || !(Boolean)aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings[ais7UserSettings.Param.FotoSxemaFormOutsideApp];
        /// <summary>
        /// Builds the window and loads the first data. The preset comes from ModuleType, and the
        /// first query gives FotoDataSet its columns. Controls, toolbar and status captions are
        /// created, and edit tools only when not ReadOnly. After the window is shown, the editors
        /// are wired and loadData fills the gallery.
        /// </summary>
        public override Boolean Start(aisModuleParams mParams)
        {
            #region DATA

            mainPanel = new Panel()
            {
                Dock = DockStyle.Fill,
                Margin = new Padding(13)
            };
            mainFoto = new ZaldeVex.zaldeVex()
            {
                UserEnabled = true,
                Dock = DockStyle.Fill
            };
            mainFoto.ShowWait();
            descrTextEdit = new TextEdit() { Dock = DockStyle.Fill };
            dateEdit = new DateEdit() { Dock = DockStyle.Right };
            dateEdit.Properties.MinValue = aisConstants.MinDate;
            // The earliest date comes from aisConstants.MinDate and the latest is the time of
            // Start, so later dates can't be entered.
            dateEdit.Properties.MaxValue = DateTime.Now;

            FotoDataSet = new DataSet();
            #endregion
            MParams.Clear();
            if (mParams != null)
                MParams.AddRange(mParams);
            // Without a ModuleType parameter the module opens as the Foto view.
            currentPreset = modulePreset.getPreset(mParams[aisModuleParamKey.ModuleType] != null ? (ais7FotoView)mParams[aisModuleParamKey.ModuleType].Value : ais7FotoView.Foto);
            if (MParams[aisModuleParamKey.CIsso] != null) fotosCount = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>($"select count(*) from {currentPreset.SourceTable} where c_isso = {MParams[aisModuleParamKey.CIsso].Value}");
            IaisSequrity sequrity = aisAppCoordinator.Instance.GetModule<IaisSequrity>();
            aisDbTable sourceTableInfo = sequrity.DbTableInfo(currentPreset.SourceTable);
            // This query runs with -1 as the last argument; loadData runs the same query with
            // CIsso later. The table kept here mainly defines the columns that loadData copies
            // into.
            string query = currentPreset.GetQuery(sourceTableInfo, MParams, -1);
            var database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            DataTable tmp = database.ExecSQLReader(query);
            tmp.TableName = currentPreset.SourceTable;
            FotoDataSet.Tables.Add(tmp);
            // The gallery reads dates, images and titles through the preset's column names, and
            // uses N as the item Id.
            fotoList = new aisGalleryDb(this, FotoDataSet.Tables[0],
                currentPreset.DateColumn,
                currentPreset.DataColumn,
                currentPreset.TitrColumn,
                "N");
            fotoList.Dock = DockStyle.Right;
            fotoList.FotoSelected += fotoList_FotoSelected;
            // The splitter can't be dragged and is shown only while the gallery is shown.
            SplitterControl sp1 = new SplitterControl { Dock = DockStyle.Right, Enabled = false };
            fotoList.VisibleChanged += (sender, e) =>
            {
                sp1.Visible = fotoList.Visible;
            };

            // Inside the main window the form is an MDI child and stays on top; standalone it gets
            // its own taskbar button.
            ModuleForm = new aisFormFoto(this);
            if (isFormInsideMainWindow)
                ModuleForm.MdiParent = aisUICoordinator.Instance.ApplicationForm;
            ModuleForm.TopMost = ModuleForm.MdiParent != null;
            ModuleForm.Icon = currentPreset.ModuleIcon;
            ModuleForm.StartPosition = FormStartPosition.WindowsDefaultLocation;
            int width = 800;
            // Width 800 and height 800 / 5 * 3 = 480, a 5:3 window.
            ModuleForm.Size = new Size(width, width / 5 * 3);
            ModuleForm.Text = ModuleName;
            ModuleForm.ShowInTaskbar = ModuleForm.MdiParent == null;
            ModuleForm.FormClosed +=
                new FormClosedEventHandler(ModuleForm_FormClosed);
            // Resizing or first showing the window lets the viewer refit the image to the new
            // size.
            ModuleForm.Resize += delegate { mainFoto?.FormResize(); };
            ModuleForm.Shown += delegate { mainFoto?.FormResize(); };
            ModuleForm.FormClosing +=
                new FormClosingEventHandler(ModuleForm_FormClosing);
            ModuleForm.Paint += new PaintEventHandler(ModuleForm_Paint);
            // One bar manager holds both the status bar captions and the toolbar buttons.
            statusStrip = new ais7BarManager(ModuleForm, ais7BarManagerItem.StatusBar, ais7BarManagerItem.Toolbar);

            // Placeholder captions stay until the first updateInfo call.
            statusStripItems.Add(ssItem.Type, statusStrip.AddStaticItem("Тип изображения - ..", ais7BarManagerItem.StatusBar));
            statusStripItems.Add(ssItem.Size, statusStrip.AddStaticItem("Размер изображения - ..x.. (..кБ)", ais7BarManagerItem.StatusBar));
            statusStripItems.Add(ssItem.Zoom, statusStrip.AddStaticItem("Масштаб - ..%", ais7BarManagerItem.StatusBar));
            statusStripItems.Add(ssItem.Count, statusStrip.AddStaticItem("Всего - .., показано - ..", ais7BarManagerItem.StatusBar));

            // Add, delete, save, undo and load exist only with write access.
            if (!ReadOnly)
            {
                var bAddOptions = statusStrip.AddCheckButtonItem("Добавлять дату на изображение", "Добавлять в автоматическом режиме дату съемки на изображение в правый нижний угол", null, null, ais7BarManagerItem.Submenu);
                var bAdd = statusStrip.AddButtonItem("Добавить изображения...", null, Properties.Resources.addNew, null, ais7BarManagerItem.Toolbar);
                // Photos get a dropdown with adding from the clipboard and two ways of stamping
                // the date.
                if (currentPreset.View == ais7FotoView.Foto)
                {
                    bAdd.ButtonStyle = BarButtonStyle.DropDown;
                    bAdd.DropDownControl = new PopupMenu();
                    bAddFromClb = statusStrip.AddButtonItem(
                        "Добавить изображение из буфера обмена", null, Properties.Resources.paste2, null, ais7BarManagerItem.Submenu);
                    bAddFromClb.ItemClick += (_, __) => addFromClipboard();
                    // The enabled state follows the form's ClipboardChanged event, so the item is
                    // active only while the clipboard holds an image.
                    bAddFromClb.Enabled = Clipboard.ContainsImage();
                    (bAdd.DropDownControl as PopupMenu).ItemLinks.Add(bAddFromClb);
                    (ModuleForm as aisFormFoto).ClipboardChanged += (s, e) => bAddFromClb.Enabled = Clipboard.ContainsImage();
                    var bAddAuto = statusStrip.AddButtonItem("Добавить изображения с впечатыванием даты автоматически", null, null, null, ais7BarManagerItem.Submenu);
                    var bAddMan = statusStrip.AddButtonItem("Добавить изображения с указанием впечатываемой даты...", null, null, null, ais7BarManagerItem.Submenu);
                    (bAdd.DropDownControl as PopupMenu).ItemLinks.Add(bAddAuto);
                    (bAdd.DropDownControl as PopupMenu).ItemLinks.Add(bAddMan);
                    bAddAuto.ItemClick += (_, __) =>
                    {
                        addItems(true);
                        updateInfo();
                    };
                    // The typed text is parsed by DateTime.TryParse in the current culture; text
                    // that doesn't parse, or Cancel, adds nothing.
                    bAddMan.ItemClick += (_, __) =>
                    {
                        ais7FormInputText form = new ais7FormInputText("Добавить изображения с указанием впечатываемой даты...", "Укажите дату для добавления на изображения");
                        if (form.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK && DateTime.TryParse(form.Value, out DateTime val))
                        {
                            addItems(true, val);
                            updateInfo();
                        }
                    };
                }
                // The main Add button adds files without a printed date.
                bAdd.ItemClick += (_, __) =>
                {
                    addItems(false);
                    updateInfo();
                };
                bDeleteNB = statusStrip.AddButtonItem("Удалить изображение", null, Properties.Resources.deleteSmall, null, ais7BarManagerItem.Toolbar);
                bDeleteNB.ItemClick += (_, __) =>
                {
                    doDelete();
                    updateInfo();
                };
                bSaveNB = statusStrip.AddButtonItem("Сохранить изменения", null, Properties.Resources.save, null, ais7BarManagerItem.Toolbar);
                // Save and undo start disabled and are switched by the Modified setter.
                bSaveNB.Enabled = false;
                bSaveNB.ItemClick += (_, __) => doSave();
                bUndoNB = statusStrip.AddButtonItem("Отменить изменения", null, Properties.Resources.undoSmall, null, ais7BarManagerItem.Toolbar);
                bUndoNB.Enabled = false;
                bUndoNB.ItemClick += (sender, e) => doCancel();
                bLoadNB = statusStrip.AddButtonItem("Загрузить изображение с файла на диске", null, Properties.Resources.open, null, ais7BarManagerItem.Toolbar);
                // Loading replaces the focused item's image instead of adding a row.
                bLoadNB.ItemClick += (_, __) => loadImageToCurrent(false);

                // For photos the load button gets the same clipboard and date-stamping choices,
                // but each replaces the focused image.
                if (currentPreset.View == ais7FotoView.Foto)
                {
                    bLoadNB.ButtonStyle = BarButtonStyle.DropDown;
                    bLoadNB.DropDownControl = new PopupMenu();
                    bLoadFromClb = statusStrip.AddButtonItem(
                        "Вставить изображение из буфера обмена", null, Properties.Resources.paste2, null, ais7BarManagerItem.Submenu);
                    bLoadFromClb.ItemClick += (_, __) => loadFromClipboard();
                    bLoadFromClb.Enabled = Clipboard.ContainsImage();
                    (bLoadNB.DropDownControl as PopupMenu).ItemLinks.Add(bLoadFromClb);
                    (ModuleForm as aisFormFoto).ClipboardChanged += (s, e) => bLoadFromClb.Enabled = Clipboard.ContainsImage();
                    var bAddAuto = statusStrip.AddButtonItem("Вставить изображения с впечатыванием даты автоматически", null, null, null, ais7BarManagerItem.Submenu);
                    var bAddMan = statusStrip.AddButtonItem("Вставить изображения с указанием впечатываемой даты...", null, null, null, ais7BarManagerItem.Submenu);
                    (bLoadNB.DropDownControl as PopupMenu).ItemLinks.Add(bAddAuto);
                    (bLoadNB.DropDownControl as PopupMenu).ItemLinks.Add(bAddMan);
                    bAddAuto.ItemClick += (_, __) =>
                    {
                        loadImageToCurrent(true);
                        updateInfo();
                    };
                    bAddMan.ItemClick += (_, __) =>
                    {
                        ais7FormInputText form = new ais7FormInputText("Вставить изображения с указанием впечатываемой даты...", "Укажите дату для добавления на изображения");
                        if (form.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK && DateTime.TryParse(form.Value, out DateTime val))
                        {
                            loadImageToCurrent(true, val);
                            updateInfo();
                        }
                    };
                }
            }

            bSaveImage = statusStrip.AddButtonItem("Сохранить изображение в файл на диске", null, Properties.Resources.fotoSave, null, ais7BarManagerItem.Toolbar);
            bSaveImage.ItemClick += (_, __) => saveImageToDisk();

            bExportPdf = statusStrip.AddButtonItem("Экспортировать изображение в файл pdf", null, Properties.Resources.pdf, null, ais7BarManagerItem.Toolbar);
            bExportPdf.ItemClick += (_, __) => exportToPdf();

            if (!ReadOnly)
            {
                bBrightness = statusStrip.AddButtonItem("Настроить яркость/контраст изображения", null, Properties.Resources.brightness_2, null, ais7BarManagerItem.Toolbar);
                // The adjusted image from the dialog replaces the focused one through setFotoImage
                // and waits for doSave.
                bBrightness.ItemClick += (sender, e) =>
                {
                    // The dialog runs inside the using block because an Image made by FromStream
                    // needs its stream open while it is used.
                    using (MemoryStream ms = new MemoryStream(mainFoto.ImageData))
                    {
                        using (Image img = Image.FromStream(ms, true))
                        using (ais7FormBrightness form = new ais7FormBrightness(img))
                        {
                            if (form.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                                setFotoImage(form.Stream);
                        }
                    }
                };
                bBrightness.Visibility = ReadOnly ? BarItemVisibility.Never : BarItemVisibility.Always;


                // Crop gets a copy of the current bytes; the cut result replaces the focused image
                // through setFotoImage.
                bCrop = statusStrip.AddButtonItem("Вырезать часть изображения...", null, Properties.Resources.crop, null, ais7BarManagerItem.Toolbar);
                bCrop.ItemClick += (s, e) =>
                {
                    byte[] imageBytes = mainFoto.ImageData.ToArray();
                    var form = new aisFormCut(this, imageBytes);
                    if (form.ShowDialog(ModuleForm) == DialogResult.OK)
                        setFotoImage(form.Cropped);
                };
            }

            #region zoom
            statusStrip.AddButtonItem("Увеличить масштаб", null, Properties.Resources.zoomIn, null, ais7BarManagerItem.Toolbar, true).ItemClick += (sender, e) => mainFoto.ZoomIn();
            statusStrip.AddButtonItem("Уменьшить масштаб", null, Properties.Resources.zoomOut, null, ais7BarManagerItem.Toolbar).ItemClick += (sender, e) => mainFoto.ZoomOut();
            statusStrip.AddButtonItem("Реальный размер", null, Properties.Resources.zoom100, null, ais7BarManagerItem.Toolbar).ItemClick += (sender, e) => mainFoto.Zoom100();
            statusStrip.AddButtonItem("Вписать в окно", null, Properties.Resources.zoomFit, null, ais7BarManagerItem.Toolbar).ItemClick += (sender, e) => mainFoto.FitToScreen();
            #endregion

            // Checked means color and unchecked means black and white. The toggle is visible only
            // for drawings and starts unchecked.
            bColorGray = statusStrip.AddCheckButtonItem("Цветной/Черно-белый", null, Properties.Resources.blockdevice, null, ais7BarManagerItem.Toolbar);
            bColorGray.Checked = false;
            bColorGray.ItemClick += (sender, e) =>
            {

                mainFoto.SetViewType(bColorGray.Checked ? ZaldeVex.zaldeVex.ImageViewType.NativeColor : ZaldeVex.zaldeVex.ImageViewType.NativeBlackWhite);
                mainFoto.Refresh();
            };
            bColorGray.Visibility = currentPreset.View == ais7FotoView.CAD ? BarItemVisibility.Always : BarItemVisibility.Never;
            // The viewer starts in black-and-white mode, matching the unchecked toggle.
            mainFoto.SetViewType(bColorGray.Checked ? ZaldeVex.zaldeVex.ImageViewType.NativeColor : ZaldeVex.zaldeVex.ImageViewType.NativeBlackWhite);
            // Set after the buttons exist, so save and undo start disabled.
            Modified = false;
            if (!ReadOnly)
            {
                // The book icon is scaled to 16 by 16 pixels to fit the toolbar.
                bToKniga = statusStrip.AddButtonItem("Перенести в книгу ИССО...", null, new Bitmap(Properties.Resources.readKniga, new Size(16, 16)), null, ais7BarManagerItem.Toolbar, true);
                bToKniga.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                bToKniga.ItemClick += (_, __) => sendToKniga();
            }

            bArchiveFilter = statusStrip.AddButtonItem("Архивные изображения", null, Properties.Resources.archive, null, ais7BarManagerItem.Toolbar);
            bArchiveFilter.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            bArchiveFilter.ButtonStyle = BarButtonStyle.Check;
            // Shown only when the preset allows it and this structure has at least one row with
            // state = true.
            bArchiveFilter.Visibility = currentPreset.ArchiveButtonVisible && database.ExecSQLScalar<bool>($"select case when count(*)>0 then true else false end from {currentPreset.SourceTable} where state = true and c_isso = {FocusedIsso()}") ? BarItemVisibility.Always : BarItemVisibility.Never;
            // Pressing or releasing the toggle switches archived rows in or out of the gallery.
            bArchiveFilter.DownChanged += (_, __) => fotoList.ShowArchive = bArchiveFilter.Down;

            mainFoto.ContextMenuStrip = new ContextMenuStrip();
            // Each zoom change refreshes the scale caption in the status bar.
            mainFoto.OnScale += (sender, e) => updateInfo();
            ZaldeVex.zaldeVex.AddZoomButtons(mainFoto.ContextMenuStrip);
            mainFoto.ContextMenuStrip.Items.Add(new ToolStripSeparator());
            tsPasteFromClb = new ToolStripMenuItem(
                "Вставить изображение из буфера обмена", Properties.Resources.paste2);
            mainFoto.ContextMenuStrip.Items.Add(tsPasteFromClb);
            tsPasteFromClb.Click += (_, __) => pasteFromClipboard();
            tsPasteFromClb.Enabled = Clipboard.ContainsImage();
            // Ctrl+V pastes into the focused item; like the toolbar items, it is enabled only
            // while the clipboard holds an image.
            tsPasteFromClb.ShortcutKeys = Keys.Control | Keys.V;
            (ModuleForm as aisFormFoto).ClipboardChanged += (s, e) => tsPasteFromClb.Enabled = Clipboard.ContainsImage();

            #region Layout
            // Layout is suspended so the docked controls are arranged once, at ResumeLayout.
            ModuleForm.SuspendLayout();
            Panel labelPanel = new Panel()
            {
                Padding = new Padding(3, 3, 3, 8),
                Dock = DockStyle.Top
            };
            Label lFotoDescr = new Label()
            {
                Text = "Описание: ",
                Padding = new Padding(0, 4, 0, 0),
                TextAlign = ContentAlignment.MiddleLeft,
                Dock = DockStyle.Left,
                AutoSize = true
            };
            labelPanel.Controls.Add(lFotoDescr);
            Label lFotoDate = new Label()
            {
                Text = " Дата создания: ",
                Padding = new Padding(0, 4, 0, 0),
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Right,
                AutoSize = true
            };
            labelPanel.Controls.Add(lFotoDate);

            labelPanel.Controls.Add(dateEdit);
            dateEdit.Properties.NullDate = DateTime.MinValue;

            labelPanel.Controls.Add(descrTextEdit);
            // The label row is as tall as the date editor plus its top and bottom padding: editor
            // height + 3 + 8.
            labelPanel.Height = dateEdit.Height + labelPanel.Padding.Top + labelPanel.Padding.Bottom;
            // WinForms docks controls from the back of the z-order to the front. Bringing the Fill
            // editor to the front makes it take only the space left by the labels and the date
            // editor.
            descrTextEdit.BringToFront();
            mainPanel.Controls.Add(labelPanel);
            mainPanel.Controls.Add(mainFoto);
            mainFoto.Padding = new Padding(3);
            // The same rule lets the viewer fill what the label row leaves, and the main panel
            // fill what the gallery leaves.
            mainFoto.BringToFront();
            ModuleForm.Controls.Add(mainPanel);
            ModuleForm.Controls.Add(fotoList);
            mainPanel.Padding = new Padding(3);
            mainPanel.BringToFront();
            ModuleForm.ResumeLayout();
            #endregion
            // In read-only mode the date and description can be seen but not edited.
            labelPanel.Enabled = !ReadOnly;
            ModuleForm.Show();
            // Attached after the form is shown, so filling the editors during setup raises no
            // writes. MinValue stands for no date.
            dateEdit.EditValueChanged += (sender, e) =>
            {
                if (isBindingDisabled) return;
                if (dateEdit.EditValue != null && (DateTime)dateEdit.EditValue != DateTime.MinValue)
                    fotoList.FocusedItem.FotoDate = (DateTime)dateEdit.EditValue;
                else
                    fotoList.FocusedItem.FotoDate = DateTime.MinValue;
                // Modified follows the focused item's own flag instead of always becoming true.
                Modified = fotoList.FocusedItem.Modified;
            };
            descrTextEdit.EditValueChanged += (sender, e) =>
            {
                if (isBindingDisabled) return;
                if (isBindingDisabled) return;
                if (descrTextEdit.EditValue != null && (string)descrTextEdit.EditValue != "")
                    fotoList.FocusedItem.Titr = (string)descrTextEdit.EditValue;
                else
                    fotoList.FocusedItem.Titr = "";
                Modified = fotoList.FocusedItem.Modified;
            };
            // The panel is hidden first, so the paint handler shows the waiting message while
            // DoEvents repaints before the blocking load.
            noIntemsFound(true);
            mainFoto.ShowWait();
            Application.DoEvents();
            loadData();
            noIntemsFound(fotoList.FotoCount == 0);
            // Spell checking covers only the description editor and runs when asked.
            spellChecker.ParentContainer = descrTextEdit;
            spellChecker.SpellCheckMode = DevExpress.XtraSpellChecker.SpellCheckMode.OnDemand;
            return true;
        }
        internal void DisableBinding()
        {
            isBindingDisabled = true;
        }
        internal void EnableBinding()
        {
            isBindingDisabled = false;
        }
        /// <summary>
        /// Shows the newly selected gallery item. A null item hides the panel. A broken item shows
        /// a stock placeholder image. Otherwise the full image comes from fotoCache or the
        /// database, or from the item itself when the preset has no preview column. The viewer Tag
        /// is set to the item Id for doDelete.
        /// </summary>
        private void fotoList_FotoSelected(object sender, FotoSelectedArgs e)
        {
            aisFotoItem foto = e.Item;
            if (foto == null)
            {
                noIntemsFound(true);
                return;
            }
            // Binding is off so that filling the editors doesn't set Modified or write the same
            // values back.
            DisableBinding();
            dateEdit.EditValue = foto.FotoDate;
            descrTextEdit.EditValue = foto.Titr;
            EnableBinding();

            if (foto.IsBroken)
            {
                // ImageConverter turns the bitmap resource into the byte array the viewer expects;
                // the Tag is still set, so a broken item can be deleted.
                mainFoto.ImageData = (byte[])(new ImageConverter()).ConvertTo(Properties.Resources.Forbidde_image, typeof(byte[]));
                mainFoto.Tag = fotoList.FocusedItem.Id;
                noIntemsFound(false);
            }
            else
            {
                mainFoto.SetViewType(bColorGray.Checked ? ZaldeVex.zaldeVex.ImageViewType.NativeColor : ZaldeVex.zaldeVex.ImageViewType.NativeBlackWhite);
                byte[] fotoImage = null;
                var database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                // With a preview column, the gallery holds only thumbnails, so the full image is
                // fetched by N and cached.
                if (currentPreset.PreviewColumn != null)
                {
                    if (!fotoCache.ContainsKey(fotoList.FocusedItem.Id))
                    {
                        var tmp = database.ExecSQLScalar($"select {currentPreset.DataColumn} from {currentPreset.SourceTable} where c_isso = {CIsso} and n = {fotoList.FocusedItem.Id}");
                        // NULL data is not cached, so a later selection of the same item queries
                        // the database again.
                        fotoImage = (tmp == DBNull.Value || tmp == null) ? null : (byte[])tmp;
                        if (fotoImage != null)
                            fotoCache.Add(fotoList.FocusedItem.Id, fotoImage.ToArray());
                    }
                    else
                        fotoImage = fotoCache[fotoList.FocusedItem.Id];
                }
                else
                    fotoImage = foto.FotoImage;
                // The view type is set again after loading, because whether the image is a DWG
                // drawing is known only once the bytes are in the viewer.
                mainFoto.ImageData = fotoImage;
                if (mainFoto.IsDWGImage)
                    mainFoto.SetViewType(bColorGray.Checked ? ZaldeVex.zaldeVex.ImageViewType.NativeColor : ZaldeVex.zaldeVex.ImageViewType.NativeBlackWhite);
                mainFoto.Tag = foto.Id;
                noIntemsFound(false);
            }
            mainFoto.FitToScreen();
        }
        /// <summary>
        /// A true value hides the image panel, so the paint handler's message shows instead.
        /// </summary>
        private void noIntemsFound(Boolean v)
        {
            mainPanel.Visible = !v;
            // The gallery is shown only when there are at least two images; a single image fills
            // the window alone.
            fotoList.Visible = fotoList.FotoCount > 1;
            ModuleForm.Invalidate();
        }
        /// <summary>
        /// Reloads the current structure's rows from the database into the existing table. Missing
        /// previews are rebuilt on the server first. Rows are copied by column name with binding
        /// off, then marked unchanged. The first visible item's image is preloaded and that item
        /// selected. updateInfo runs last.
        /// </summary>
        private void loadData()
        {
            if (MParams[aisModuleParamKey.CIsso] != null)
            {
                fotoCache.Clear();
                var database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                // When the preset has a preview column and any row lacks a preview,
                // IaisWinServerCAD is asked to build them before the rows are read.
                if (currentPreset.PreviewColumn != null && database.ExecSQLScalar<int>($"select count(*) from {currentPreset.SourceTable} where {currentPreset.PreviewColumn} is null and c_isso = {CIsso}") != 0)
                    aisAppCoordinator.Instance.GetModule<IaisWinServerCAD>().UpdatePreview(CIsso, currentPreset.DataColumn, currentPreset.SourceTable);
                DisableBinding();
                fotoList.ClearList();
                FotoDataSet.Tables[0].Rows.Clear();
                IaisSequrity sequrity = aisAppCoordinator.Instance.GetModule<IaisSequrity>();
                aisDbTable sourceTableInfo = sequrity.DbTableInfo(currentPreset.SourceTable);
                // Same preset query as in Start, now with the real structure key.
                string query = currentPreset.GetQuery(sourceTableInfo, MParams, CIsso);
                using (DataTable tmp = database.ExecSQLReader(query))
                    foreach (DataRow tmpRow in tmp.Rows)
                    {

                        // Each target column takes the value of the same-named query column, or
                        // DBNull when the query lacks it. For table columns N, TITR, X and a query
                        // returning N and TITR, X gets DBNull.
                        object[] row = FotoDataSet.Tables[0].Columns.OfType<DataColumn>().ToList().ConvertAll(column => tmp.Columns.Contains(column.ColumnName) ? tmpRow[column.ColumnName] : DBNull.Value).ToArray();
                        FotoDataSet.Tables[0].Rows.Add(row);
                    }
                // Loaded rows become unchanged, so the next UpdateData doesn't insert them again.
                FotoDataSet.Tables[0].AcceptChanges();
                fotoList.UpdateList();
                EnableBinding();
                noIntemsFound(fotoList.FotoCount == 0);
                Modified = false;
                // Nothing is selected when the gallery has no visible item.
                if (fotoList.FirstVisibleItem != null)
                {
                    // The first image is cached before selection, so the selection handler finds
                    // it in fotoCache without another query.
                    if (currentPreset.PreviewColumn != null && (fotoCache.Count == 0 || !fotoCache.ContainsKey(fotoList.FirstVisibleItem.Id)))
                        fotoCache.Add(fotoList.FirstVisibleItem.Id, database.ExecSQLScalar<byte[]>($"select {currentPreset.DataColumn} from {currentPreset.SourceTable} where c_isso = {CIsso} and n = {fotoList.FirstVisibleItem.Id}"));
                    fotoList.SelectByID(fotoList.FirstVisibleItem.Id);
                }
            }
            else
                noIntemsFound(true);
            // Besides the captions, this refreshes bkCIsso, which doSave needs as its c_isso.
            updateInfo();
        }
        #region privat UI methods & events
        #region Module form
        /// <summary>
        /// After the window closes, the module releases its controls and removes itself from the
        /// coordinator.
        /// </summary>
        private void ModuleForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Terminate();
            aisAppCoordinator.Instance.RemoveModule(this);
        }

        /// <summary>
        /// With pending edits, Cancel keeps the window open, Yes saves and No closes without
        /// saving.
        /// </summary>
        private void ModuleForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Modified)
                switch (MessageBox.Show("Данные были изменены. Сохранить изменения?", ModuleName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                    case DialogResult.Yes:
                        mainFoto.Clone();
                        doSave();
                        break;
                    case DialogResult.No:
                        mainFoto.Clone();
                        break;
                }
        }

        /// <summary>
        /// Draws a centered message on the form while the image panel is hidden.
        /// </summary>
        private void ModuleForm_Paint(object sender, PaintEventArgs e)
        {
            if (!mainPanel.Visible)
            {
                // A zero count says no images were found, and any other count says loading is in
                // progress.
                var loadingText = fotosCount == 0 ? "Изображений не найдено" : "Выполняется загрузка сведений. Ожидайте...";
                SizeF s = e.Graphics.MeasureString(loadingText, (sender as Form).Font);
                // Centered in the visible area: a 200-pixel-wide text in an 800-pixel clip starts
                // at x = 300.
                PointF p = new PointF((float)((e.Graphics.VisibleClipBounds.Width - s.Width) / 2.0), (float)((e.Graphics.VisibleClipBounds.Height - s.Height) / 2.0));
                e.Graphics.DrawString(loadingText, (sender as Form).Font, Brushes.Black, p);
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
