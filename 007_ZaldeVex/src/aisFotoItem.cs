/*
 * An abstract photo tile is a panel holding a zooming viewer, a caption docked at the bottom and
 * an "archived" icon laid over the viewer. Subclasses supply the data through the abstract
 * properties and load the picture in updateFoto, which Refresh calls. Clicks and wheel turns on
 * the children are raised again with the tile as sender, so a containing aisGallery can treat the
 * tile as one control. The viewer's paint hook draws the tile's 1-based position in its gallery.
 * The tile also starts drag-and-drop of itself.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AisImageCore;

namespace ZaldeVex
{
    public abstract class aisFotoItem : Panel, IDisposable
    {
        // размер по-умолчанию
        public const short BaseItemWidth = 152;
        /// <summary>
        /// Base height before scaling; ItemHeight scales it the same way as the width.
        /// </summary>
        private const short baseV = 122;

        /// <summary>
        /// Each read creates a throwaway panel and its Graphics only to pass BaseItemWidth through
        /// ConvertWithScale, so repeated reads repeat that work.
        /// </summary>
        public static short ItemWidth { get { using (Panel p = new Panel()) using (Graphics g = p.CreateGraphics()) return AisModuleCoreUI.aisWindowsUI.ConvertWithScale(BaseItemWidth, g); } }
        public static short ItemHeight { get { using (Panel p = new Panel()) using (Graphics g = p.CreateGraphics()) return AisModuleCoreUI.aisWindowsUI.ConvertWithScale(baseV, g); } }

        public static int GetWidth() =>  aisFotoItem.ItemWidth;

        // контейнер
        public aisGallery ParentGallery { get; set; } = null;
        //ключ
        public abstract short Id { get; }

        // подпись		
        protected Label lTitle = new Label { ForeColor = Color.Black };

        protected ToolTip toolTip = new ToolTip();
        /// <summary>
        /// Highlight colour for the panel and caption when Refresh(true) marks the tile focused.
        /// </summary>
        private static Color HColor = Color.FromArgb(255, 189, 105);

        // пиктограмма "в архиве"
        protected PictureBox archivePicture = new PictureBox { Visible = false };

        // просмотрщик изображения
        protected PreviewBox myImageViewer = new PreviewBox();

        // расположения пиктограммы
        public enum ArchiveLocation { LeftTop = 0, RightTop = 1, RigthBottom = 2, TopRight = RightTop };
        /// <summary>
        /// Backing field of ArchivePictureLocation; the constructor overwrites it with RightTop.
        /// </summary>
        protected ArchiveLocation apl = ArchiveLocation.LeftTop;

        public abstract string Titr { get; set; }
        public abstract DateTime FotoDate { get; set; }
        public abstract short Ord { get; set; }
        public abstract bool Modified { get; }
        public abstract bool IsArchive { get; set; }
        public abstract System.Byte[] FotoImage { get; set; }
        /// <summary>
        /// Проверяет битое ли фото, инициализировать при вызове/обновлении фото
        /// </summary>
        public bool IsBroken { get; protected set; }
        /// <summary>
        /// Returns 0 when there are no bytes; otherwise the type is detected from the image bytes
        /// on every read.
        /// </summary>
        public aisImageType ImageType { get => (FotoImage == null) ? 0 : aisDetectImageType.getExt(FotoImage); }
        /// <summary>
        /// Возвращает порядок отображения в галлерее
        /// </summary>
        public int OrderNumber { get => (ParentGallery != null) ? ParentGallery.OrderedItems.ToList().IndexOf(this) + 1 : 0; }
        /// <summary>
        /// Смещает элемент по вертикали при перетаскивании
        /// </summary>
        public void SetDragPos(int Y)
        {
            // Only Top changes. A cursor Y of 200 with the press made 30 px down the viewer gives
            // 170.
            Location = new Point(Location.X, Y - InternalViewer.MouseDownY);
        }

        public Label LabelTitr { get => lTitle; }

        /// <summary>
        /// Создает элемент, при необходимости с поддержкой перетаскивания
        /// </summary>
        internal aisFotoItem(bool dragAndDrop = true)
        {
            // The size must be set before ArchivePictureLocation below, because the RightTop
            // placement uses Width.
            Size = new Size(ItemWidth, ItemHeight);
            // обрабатываем перетаскивание и вызывем свое
            if (dragAndDrop)
                myImageViewer.OnStartDrag += (sender, e) =>
                {
                    this.BringToFront();
                    // The tile itself is the drag payload, and Move is the only effect offered.
                    // BringToFront keeps the dragged tile drawn above its neighbours.
                    DoDragDrop(this, DragDropEffects.Move);
                };
            // обработка загрузки просмотрщика
            myImageViewer.OnLoad += (sender, e) =>
            {
                // The viewer's load event is raised again with the tile as sender, which AddItem's
                // doOnLoad handler uses to select the tile.
                if (OnLoad != null)
                    OnLoad(this, new EventArgs());
            };

            // пиктограмма "в архиве"
            archivePicture.Image = ZaldeVex.Properties.Resources.archive;
            // The 16 px icon size is scaled for the display, the same way as the tile size.
            int rz;
            using (Graphics g = CreateGraphics())
                rz = AisModuleCoreUI.aisWindowsUI.ConvertWithScale(16, g);
            archivePicture.Size = new Size(rz, rz);
            archivePicture.SizeMode = PictureBoxSizeMode.StretchImage;
            // The setter reads the subclass IsArchive before the subclass constructor has run:
            // aisFotoItemDb has no row yet and returns false, so the icon starts hidden.
            this.ArchivePictureLocation = ArchiveLocation.RightTop;
            archivePicture.BackColor = Color.Transparent;
            // панель
            this.Padding = new Padding(2);
            this.BackColor = Color.LightGray;
            this.Controls.Add(myImageViewer);

            myImageViewer.MouseClick += (sender, e) =>
            {
                // A viewer click is raised as the tile's OnClick with the tile as sender.
                if (this.OnClick != null)
                    OnClick(this, e);
            };
            myImageViewer.MouseWheel += (sender, e) =>
            {
                // The wheel is forwarded through the MouseWheel event declared in this class,
                // which hides the inherited one, so the gallery's handler gets the tile as sender.
                if (this.MouseWheel != null)
                    MouseWheel(this, e);
            };

            // CAption
            lTitle.Dock = DockStyle.Bottom;
            lTitle.BackColor = SystemColors.Window;
            // The caption keeps its font family but drops to size 6.
            lTitle.Font = new Font(lTitle.Font.FontFamily, 6);
            lTitle.MouseClick += (sender, e) =>
            {
                if (this.OnClick != null)
                    OnClick(this, e);
            };
            // Titr is read here before subclass fields exist: aisFotoItemDb returns "" and
            // aisFotoItemMem returns null. The caption only gets its real text on a later Refresh.
            lTitle.Text = Titr;
            toolTip.SetToolTip(lTitle, Titr);
            this.Controls.Add(lTitle);
            // пиктограмма в архиве
            this.Controls.Add(archivePicture);
            archivePicture.BringToFront();
            // After being added to the panel, the icon is reparented onto the viewer, so it draws
            // over the picture and its transparent background shows the image.
            archivePicture.Parent = myImageViewer;

            myImageViewer.Paint += myImageViewer_Paint;
        }

        public event MouseEventHandler OnClick;
        public event MouseEventHandler MouseWheel;
        public event EventHandler OnLoad;

        public int EnabledPhotosCount { get => this.ParentGallery == null ? 1 : this.ParentGallery.EnabledPhotosCount; }

        private void myImageViewer_Paint(object sender, PaintEventArgs e)
        {
            if (OrderNumber > 0)
            {
                // The number sits 8 px from the top and right edges, in Arial 40, black at alpha
                // 178 of 255. A 148 px viewer with text 30 px wide gives x = 148 - 30 - 8 = 110.
                int distToBorder = 8;
                int transparency = 178;
                using (Font nDrawFont = new Font("Arial", 40))
                using (SolidBrush nBrush = new SolidBrush(Color.FromArgb(transparency, Color.Black)))
                {
                    SizeF sizef = e.Graphics.MeasureString(this.OrderNumber.ToString(), nDrawFont);
                    e.Graphics.DrawString(this.OrderNumber.ToString(), nDrawFont, nBrush, myImageViewer.Width - sizef.Width - distToBorder, distToBorder);
                }
            }
        }
        /// <summary>
        /// Empty hook: subclasses load the picture here, and Refresh(bool) calls it on every
        /// refresh.
        /// </summary>
        protected virtual void updateFoto()
        {
        }
        public virtual void Delete()
        {

        }

        // изменяет расположение архива
        public ArchiveLocation ArchivePictureLocation
        {
            get
            {
                return apl;
            }
            // TopRight has the same value as RightTop, so it takes the RightTop case. The margin
            // is 2 px: a 152 px tile with a 16 px icon gives x = 134. The position is computed
            // only when this setter runs, not on resize.
            set
            {
                apl = value;
                switch (apl)
                {
                    case ArchiveLocation.LeftTop:
                        archivePicture.Location = new Point(2, 2);
                        break;
                    case ArchiveLocation.RightTop:
                        archivePicture.Location = new Point(this.Width - archivePicture.Width - 2, 2);
                        break;
                    case ArchiveLocation.RigthBottom:
                        archivePicture.Location = new Point(this.Width - archivePicture.Width - 2, this.Height - archivePicture.Height - 2);
                        break;
                }
                archivePicture.BringToFront();
                archivePicture.Visible = this.IsArchive;
            }
        }

        // обновление информации
        public void Refresh()
        {
            // Redraws the tile in the unfocused look.
            this.Refresh(false);
        }
        public virtual Cursor ItemCursor
        {
            get
            {
                return Cursor;
            }
            set
            {
                // The cursor is set on the panel and on both children that cover it.
                Cursor = value;
                myImageViewer.Cursor = value;
                lTitle.Cursor = value;
            }
        }
        public void Refresh(Boolean focused)
        {
            // Icon visibility, caption and tooltip are read again from the abstract properties,
            // and the picture is reloaded. Then the panel and caption take the highlight colour
            // when focused, or grey and window colour otherwise.
            archivePicture.BringToFront();
            archivePicture.Visible = this.IsArchive;
            lTitle.Text = Titr;
            toolTip.SetToolTip(lTitle, Titr);
            this.updateFoto();
            this.BackColor = (!focused) ? Color.LightGray : HColor;
            lTitle.BackColor = (!focused) ? SystemColors.Window : HColor;
            base.Refresh();
        }

        public PreviewBox InternalViewer
        {
            get
            {
                return this.myImageViewer;
            }
        }
        public virtual void Dispose()
        {
            // The viewer's image is disposed first, then the viewer, then the panel.
            this.InternalViewer.Image?.Dispose();
            this.InternalViewer.Dispose();
            base.Dispose();
        } 
    }
}
