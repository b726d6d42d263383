/*
 * Shows a stored picture in a tool window, with a status bar that reports its type, size and zoom,
 * and footer buttons for saving, PDF export, zoom steps and a colour/greyscale switch. The
 * constructor builds the viewer and the bar but only keeps the bytes. The bytes are handed to the
 * viewer in the Load handler, and the status captions are refreshed after that. Every rescale of
 * the viewer refreshes the captions again through OnScale.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using ZaldeVex.Properties;
using AisModuleCoreUI;
using Ais7UI;
using Ais7UI.ClientInterface;

namespace ZaldeVex.Forms
{
    public class ais7FormViewImage : ais7ClientModuleForm
    {
        BarButtonItem bSaveImage, bExportPdf;
        BarCheckItem bColorGray = null;
        ais7BarManager statusStrip = null;
        BarStaticItem lcStatus1, lcStatus2, lcStatus3 = null;
        zaldeVex image;
        /// <summary>
        /// Raw picture bytes from the caller, kept until the Load event assigns them to the viewer.
        /// </summary>
        byte[] source;
        System.ComponentModel.IContainer components = null;

        public ais7FormViewImage(byte[] source, string title)
        {
            InitializeComponent();
            Text = title;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;

            image = new zaldeVex() { UserEnabled = true, Dock = DockStyle.Fill };
            Controls.Add(image);

            this.source = source;
            // The image data is assigned only when the form loads, not here, so the captions stay
            // on their placeholder or no-data text until then.
            Load += Ais7FormViewImage_Load;

            statusStrip = new ais7BarManager(this, ais7BarManagerItem.Top, ais7BarManagerItem.Footer);
            // Each static caption starts with ".." placeholders, which UpdateFormTitle overwrites.
            lcStatus1 = statusStrip.AddStaticItem("Тип изображения - ..", ais7BarManagerItem.Left);
            lcStatus2 = statusStrip.AddStaticItem("Размер изображения - ..x.. (..кБ)", ais7BarManagerItem.Left);
            lcStatus3 = statusStrip.AddStaticItem("Масштаб - ..%", ais7BarManagerItem.Left);
            bSaveImage = statusStrip.AddButtonItem("Сохранить изображение в файл на диске", null, Resources.save, null, ais7BarManagerItem.Footer);
            bSaveImage.ItemClick += bSaveImage_LinkClicked;
            bExportPdf = statusStrip.AddButtonItem("Экспортировать изображение в файл pdf", null, Resources.pdf, null, ais7BarManagerItem.Footer);
            bExportPdf.ItemClick += bExportPdf_ItemClick;

            var zoomIn = statusStrip.AddButtonItem("Увеличить масштаб", null, Resources.zoomIn, null, ais7BarManagerItem.Footer, true);
            zoomIn.ItemClick += delegate (object sender, ItemClickEventArgs e) { image.ZoomIn(); };
            var zoomOut = statusStrip.AddButtonItem("Уменьшить масштаб", null, Resources.zoomOut, null, ais7BarManagerItem.Footer);
            zoomOut.ItemClick += delegate (object sender, ItemClickEventArgs e) { image.ZoomOut(); };
            var zoom100 = statusStrip.AddButtonItem("Реальный размер", null, Resources.zoom100, null, ais7BarManagerItem.Footer);
            zoom100.ItemClick += delegate (object sender, ItemClickEventArgs e) { image.Zoom100(); };
            var zoomFit = statusStrip.AddButtonItem("Вписать в окно", null, Resources.zoomFit, null, ais7BarManagerItem.Footer);
            zoomFit.ItemClick += delegate (object sender, ItemClickEventArgs e) { image.FitToScreen(); };

            bColorGray = statusStrip.AddCheckButtonItem("Цветной/Черно-белый", null, Resources.blockdevice, null, ais7BarManagerItem.Footer);
            bColorGray.Checked = false;
            // Reads Checked when clicked: checked selects Grayscale and unchecked selects Color,
            // and Refresh repaints the viewer in the new mode.
            bColorGray.ItemClick += delegate (object sender, ItemClickEventArgs e) { 
                image.SetViewType(bColorGray.Checked ? zaldeVex.ImageViewType.Grayscale : zaldeVex.ImageViewType.Color);
                image.Refresh();
            };

            image.ContextMenuStrip = new ContextMenuStrip();
            zaldeVex.AddZoomButtons(image.ContextMenuStrip);
            // Keeps the zoom caption in step with every scale change, whether it comes from the
            // footer buttons, the context menu or fitting to the window.
            image.OnScale += (object sender, EventArgs e) => UpdateFormTitle();

            // Replaces the ".." placeholders before the form is first shown.
            UpdateFormTitle();
        }

        void Ais7FormViewImage_Load(object sender, EventArgs e)
        {
            image.ImageData = source;
            UpdateFormTitle();
        }

        protected void UpdateFormTitle()
        {
            // Both a loaded image and a non-empty size are needed; otherwise all three captions
            // fall back to the no-data text.
            if (image.IsLoaded && !image.ImageSize.IsEmpty)
            {
                lcStatus1.Caption = "Тип изображения - " + image.ImageExt;
                lcStatus2.Caption = string.Format("Размер изображения - {0} x {1} ({2}кБ)", image.IsLoaded ? image.ImageSize.X : 0, image.IsLoaded ? image.ImageSize.Y : 0, image.ImageSizekB);
                // The percentage is the scale times 100, rounded by Convert.ToInt32: 0.75 gives 75
                // and 0.125 gives 12, because ties round to even. An infinite scale shows 0.
                lcStatus3.Caption = string.Format("Масштаб - {0}%", (image.IsLoaded && !Double.IsInfinity(image.ScaleValue)) ? Convert.ToInt32(image.ScaleValue * 100f) : 0);
            } else
            {
                lcStatus1.Caption = "Тип изображения - нет данных ";
                lcStatus2.Caption = "Размер изображения - нет данных ";
                lcStatus3.Caption = "Масштаб - нет данных ";
            }
        }

        private void bExportPdf_ItemClick(object sender, ItemClickEventArgs e)
        {
            var dlg = new SaveFileDialog();
            dlg.Filter = "Файлы Pdf|*.pdf";
            // Cancelling the dialog does nothing; OK passes the chosen path to the viewer's own
            // PDF export.
            if (dlg.ShowDialog() == DialogResult.OK)
                image.ExportToPDF(dlg.GetFileName());
        }

        private void bSaveImage_LinkClicked(object sender, ItemClickEventArgs e)
        {
            var dlg = new SaveFileDialog();
            // The filter is built from the viewer's description and pattern for the loaded
            // picture, so the dialog offers only that picture's format.
            dlg.Filter = $"{image.ImageInfo}|{image.ImageFilter}";
            // The dialog is owned by the application's main form. File.WriteAllBytes replaces any
            // existing file at the chosen path.
            if (dlg.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                File.WriteAllBytes(dlg.GetFileName(), image.ImageData.ToArray());
        }

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; base.Dispose handles the controls
            // added to the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a 950x439 client size with font-based scaling; the constructor then replaces Text
        /// with the caller's title.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(950, 439);
            Name = "ais7FormViewImage";
            Text = "ais7FormViewImage";
            ResumeLayout(false);
        }
    }
}
