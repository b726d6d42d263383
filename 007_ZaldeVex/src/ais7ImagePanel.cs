/*
 * Builds a database-backed photo list item that the user can mark as selected and, optionally,
 * switch between colour and gray output. Selection lives in the row's "enabled" column. The
 * constructor reads that column into Selected, and both click handlers flip Selected, write it
 * back to the row and raise SelectedChanged. A second corner icon flips InColour and raises
 * ColorChanged; that icon stays hidden until UseColorSelector is set.
 */
using System;

using System.Data;
using System.Drawing;
using System.Windows.Forms;

using AisImageCore;
using AisModuleCoreUI;
using AisModuleCore;
using AisDatabaseCore;

namespace ZaldeVex {
    public class ais7ImagePanel : aisFotoItemDb {

        bool selected = false;
        /// <summary>
        /// Setting Selected also shows or hides the checkmark picture, so the marker and the flag
        /// change together.
        /// </summary>
        public bool Selected {
            get {
                return selected;
            }
            set {
                checkedPicture.Visible = value;
                selected = value;
            }
        }

        ImageList clImges = new ImageList() { ImageSize = new Size(32, 32) };

        PictureBox checkedPicture = new PictureBox() { Visible = true, Image = global::ZaldeVex.Properties.Resources.selectionAll, Size = new Size(16, 16), Location = new Point(2, 2), BackColor = Color.Transparent };
        PictureBox colorPicture = new PictureBox() { Visible = true, Image = global::ZaldeVex.Properties.Resources.selectionAll, Size = new Size(32, 32), Location = new Point(2, 2), BackColor = Color.Transparent };
        
        public event EventHandler SelectedChanged;

        /// <summary>
        /// PictureImage and PictureSize act on the selection marker, not on the photo shown by the
        /// item.
        /// </summary>
        public Image PictureImage {
            get {
                return checkedPicture.Image;
            }
            set {
                checkedPicture.Image = value;
            }
        }

        public event EventHandler ColorChanged;
        /// <summary>
        /// Starts true, so the colour icon at index 1 of clImges is shown first; index 0 holds the
        /// gray icon.
        /// </summary>
        bool inColour = true;
        public bool InColour {
            get {
                return inColour;
            }
        }

        public bool UseColorSelector {
            get {
                return colorPicture.Visible;
            }
            set {
                colorPicture.Visible = value;
            }
        }

        /// <summary>
        /// Assigns the cursor both to this panel and to the base item, while the getter reads only
        /// the panel's own Cursor.
        /// </summary>
        public override Cursor ItemCursor {
            get {
                return this.Cursor;
            }
            set {
                this.Cursor = value;
                base.ItemCursor = value;
            }
        }

        public Size PictureSize {
            get {
                return checkedPicture.Size;
            }
            set {
                checkedPicture.Size = value;
            }
        }

        public ais7ImagePanel(DataRow row, bool enabled, string imageColumn, string dateColumn, string titrColumn)
            : base(row, false, imageColumn, dateColumn, titrColumn, false, "N") {

            clImges.Images.Add(global::ZaldeVex.Properties.Resources.gray);
            clImges.Images.Add(global::ZaldeVex.Properties.Resources.color);
            Controls.Add(checkedPicture);
            checkedPicture.Parent = this;
            // The 16-pixel marker size is converted through aisWindowsUI using this control's
            // graphics, which are released right afterwards.
            var scaleGraphics = CreateGraphics();
            var ss = aisWindowsUI.ConvertWithScale(16, scaleGraphics);
            scaleGraphics.Dispose();
            checkedPicture.Size = new Size(ss,ss);
            checkedPicture.SizeMode = PictureBoxSizeMode.StretchImage;
            checkedPicture.BringToFront();
            checkedPicture.BackColor = Color.Transparent;

            // A PictureBox with a transparent back colour shows only its parent behind it, so
            // moving the marker onto myImageViewer lets the photo show through around it.
            checkedPicture.Parent = myImageViewer;

            checkedPicture.Click += (sender, e) => {
                Selected = !Selected;
                fotoDataRow["enabled"] = Selected;
                if (SelectedChanged != null)
                    SelectedChanged(this, new EventArgs());
            };

            OnClick += (sender, e) => {
                Selected = !Selected;
                fotoDataRow["enabled"] = Selected;
                if (SelectedChanged != null)
                    SelectedChanged(this, new EventArgs());
            };

            // The initial selection comes from the row, and the assignment goes through the
            // setter, so the marker's visibility is set as well.
            Selected = Convert.ToBoolean(fotoDataRow["enabled"]);
            Controls.Add(colorPicture);
            colorPicture.Visible = false;
            // The colour icon sits 34 pixels from the right edge, a 32-pixel icon plus a 2-pixel
            // gap, and the top-right anchor keeps it there when the panel resizes.
            colorPicture.Location = new Point(this.Width - 34, 2);
            colorPicture.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            colorPicture.Parent = this;
            colorPicture.Image = (clImges.Images[inColour ? 1 : 0]);
            colorPicture.BringToFront();
            colorPicture.Click += (sender, e) => {
                inColour = !inColour;
                var previousImage = colorPicture.Image;
                colorPicture.Image = (clImges.Images[inColour ? 1 : 0]);
                if (previousImage != null)
                    previousImage.Dispose();
                if (ColorChanged != null)
                    ColorChanged(this, new EventArgs());
            };

        }

        protected override void Dispose(bool disposing) {
            if (PictureImage != null)
                PictureImage.Dispose();
            if (checkedPicture != null)
            if (checkedPicture.Image != null)
                checkedPicture.Image.Dispose();
            if (colorPicture != null)
            if (colorPicture.Image != null)
                colorPicture.Image.Dispose();
            base.Dispose(disposing);
        }

    }
}
