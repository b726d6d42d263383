/*
 * Builds a scrollable picker of road signs from the S_ZNAK table. Each row becomes an ais7ZnakItem
 * tile showing the sign's picture and GOST designation, and the tiles are laid out in rows that
 * wrap at the form width, under one caption per C_GROUP. A context menu lists the captions and
 * scrolls to the chosen one, and on first show the panel scrolls to the sign matching the value
 * given to Init. Clicking a sign sets DialogResult to OK, records that sign for SelectedItems and
 * closes the form.
 */
namespace AisDatabaseUI.Drivers.CatalogForms
{
    using AisModuleCore;
    using AisModuleCoreUI;
    using AisSysUtils;
    using System;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;
    using System.Collections.Generic;

    [DriverForm(driverType = typeof(AisDatabaseCore.Drivers.aisDataTableDriver_S_ZNAK))]
    public partial class aisCatalogFormZnak : ais7ClientModuleForm, IaisCatalogForm
    {
        private System.Windows.Forms.ToolTip toolTipMain;
        /// <summary>
        /// Gap in pixels used as the left margin and as the spacing between signs and between rows.
        /// </summary>
        private const int dlm = 3;

        #region методы формы каталога
        public void Init(object[] paramList)
        {
            // Passes 0 as the current value, so a sign is highlighted only if its Id is 0.
            Init(0, null);
        }

        /// <summary>
        /// Captions are picked by C_GROUP - 1, so group numbers must run from 1 to 8.
        /// </summary>
        string[] grpNames = new string[]{"Предупреждающие знаки",
                                         "Знаки приоритета",
                                         "Запрещающие знаки",
                                         "Предписывающие знаки",
                                         "Знаки особых предписаний",
                                         "Информационные знаки",
                                         "Знаки сервиса",
                                         "Знаки дополнительной информации (таблички)"
                                        };

        public void Init(int curValue, DataRow curRow)
        {
            // curX and curY mark the next free position inside mainPanel. nextH is the tallest
            // sign in the current row; it advances curY and gives every sign of a finished row the
            // same height.
            int curY = dlm, curX = dlm, nextH = 0;
            this.AutoScroll = true;

            ContextMenuStrip cms = new ContextMenuStrip();
            List<ais7ZnakItem> items = new List<ais7ZnakItem>();

            AisDatabaseCore.IaisDatabase db = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            Int16 curGroup = -1;
            System.Data.DataTable tabZnaki = db.GetTable("S_ZNAK");
            foreach (DataRow curRec in tabZnaki.Select("", "C_GROUP, ORD"))
            {
                ais7ZnakItem cZnakRec = new ais7ZnakItem(toolTipMain, curRec);

                if (curGroup != cZnakRec.Group)
                {
                    // Convert.ToInt32 of the bool adds 9 extra pixels only before the second and
                    // later captions, so the first caption sits at y = 3.
                    curY += nextH + 9 * Convert.ToInt32(curGroup != -1);
                    curGroup = cZnakRec.Group;
                    Label lblGroupName = new Label();
                    lblGroupName.Text = string.Format(" Раздел {0}. {1}.", cZnakRec.Group, grpNames[cZnakRec.Group - 1]);
                    lblGroupName.AutoSize = true;
                    lblGroupName.Location = new Point(dlm, curY);
                    mainPanel.Controls.Add(lblGroupName);

                    // Equalises the heights of the row just finished; the hiding Height setter
                    // also re-centres each picture.
                    foreach (ais7ZnakItem item in items) item.Height = nextH;
                    items.Clear();
                    nextH = 0;
                    curX = dlm;
                    curY += dlm + lblGroupName.Height;
                    // Each caption gets a menu entry whose Tag is the caption label; the click
                    // handler reads it back to scroll to that label.
                    var menuItem = cms.Items.Add(lblGroupName.Text);
                    menuItem.Click += new EventHandler(ais7IssoCatalogZnak_Click);
                    menuItem.Tag = lblGroupName;
                }

                cZnakRec.IsCurrent = cZnakRec.Id == curValue;
                if (cZnakRec.IsCurrent) cZnak = cZnakRec;

                // Wraps before a sign would run under the vertical scroll bar. For example, with
                // client width 584 and a 17-pixel scroll bar, a 60-wide sign at curX 510 reaches
                // 570, which exceeds 567, so it starts a new row.
                if (curX + cZnakRec.Width > ClientSize.Width - SystemInformation.VerticalScrollBarWidth)
                {
                    curX = dlm;
                    curY += nextH + dlm;
                    foreach (ais7ZnakItem item in items) item.Height = nextH;
                    items.Clear();
                    nextH = 0;
                }

                nextH = Math.Max(nextH, cZnakRec.Height);
                cZnakRec.Location = new Point(curX, curY);
                curX += cZnakRec.Width + dlm;

                mainPanel.Controls.Add(cZnakRec);
                items.Add(cZnakRec);

                cZnakRec.ItemSelected += (sender, e) =>
                {
                    DialogResult = DialogResult.OK;
                    focusedItem = sender as ais7ZnakItem;
                    Close();
                };

            }

            this.Shown += new System.EventHandler(this.ais7IssoCatalogZnak_Shown);

            this.ContextMenuStrip = cms;
        }

        private void ais7IssoCatalogZnak_Click(object sender, EventArgs e)
        {
            // Child Top values shift with the scroll position, so scrolling back to 0 first makes
            // the label's Top its offset within the whole content. The target then lands 2 pixels
            // above the caption.
            mainPanel.VerticalScroll.Value = 0;
            mainPanel.PerformLayout();
            mainPanel.VerticalScroll.Value = (((sender as ToolStripItem).Tag as Label).Top - 2);
            mainPanel.PerformLayout();
        }

        private void ais7IssoCatalogZnak_Shown(object sender, EventArgs e)
        {
            // cZnak.Top is used as the scroll offset that brings the current sign to the top;
            // nothing happens when all signs fit without scrolling.
            if (cZnak != null && mainPanel.VerticalScroll.Visible)
            {
                mainPanel.VerticalScroll.Value = cZnak.Top;
                mainPanel.PerformLayout();
            }
        }

        public aisListItem<int>[] SelectedItems
        {
            get
            {
                // Returns null until a sign is clicked; after that, returns a single entry pairing
                // the sign's Id with its GOST designation.
                return focusedItem == null ? null :  new aisListItem<int>[] { new aisListItem<int>(focusedItem.Id, focusedItem.NGost) };
            }
        }

        #endregion
        #region конструктор

        ais7ZnakItem cZnak = null;
        Panel mainPanel = new Panel();
        ais7ZnakItem focusedItem = null;
        public aisCatalogFormZnak(aisModule module, ais7CatalogFormMode mode) : base(module)
        {
            mainPanel.AutoScroll = true;
            mainPanel.Dock = DockStyle.Fill;
            mainPanel.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(mainPanel);

            this.toolTipMain = new System.Windows.Forms.ToolTip();

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Text = "Каталог дорожных знаков";
            this.Size = new Size(600, 350);
            this.StartPosition = FormStartPosition.CenterParent;

        }

        #endregion
    }
    #region вспомогательные классы
    /// <summary>
    /// One sign tile. A 1-pixel padding around a white inner panel lets the tile's BackColor show
    /// as a frame, which IsCurrent switches between the skin highlight and light gray.
    /// </summary>
    public class ais7ZnakItem : Panel
    {
        #region Свойства
        /// <summary>
        /// Признак того, что это текущий элемент
        /// </summary>
        public bool IsCurrent
        {
            get
            {
                return isCurrent;
            }
            set
            {
                isCurrent = value;
                if (isCurrent) BackColor = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default).Colors["Highlight"];
                else BackColor = Color.LightGray;
            }
        }

        /// <summary>
        /// Идентификатор элемента (знака)
        /// </summary>
        public Int16 Id
        {
            get;
            protected set;
        }
        /// <summary>
        /// Группа знаков
        /// </summary>
        public Int16 Group
        {
            get;
            protected set;
        }
        /// <summary>
        /// Обозначение знака по ГОСТ
        /// </summary>
        public string NGost
        {
            get;
            protected set;
        }
        /// <summary>
        /// Наименование знака
        /// </summary>
        public string Name
        {
            get;
            protected set;
        }

        public new int Height
        {
            get { return base.Height; }
            set {
                base.Height = value;
                // Centres the picture in the space above the label; for example, height 80,
                // picture 50 and label 12 give y = (80 - 50 - 12) / 2 = 9. This runs only when
                // Height is set through an ais7ZnakItem reference.
                picture.Location = new Point(2, (Height - picture.Height - lName.Height) / 2);
            }
        }
        #endregion

        #region События
        public event System.EventHandler ItemSelected;
        #endregion

        PictureBox picture = new PictureBox();
        Label lName = new Label();
        protected bool isCurrent = false;

        #region Конструктор
        public ais7ZnakItem(ToolTip toolTip, DataRow source)
        {
            this.BackColor = Color.LightGray;
            // C_ZNAK and C_GROUP are unboxed as Int16, so those columns must hold short values.
            // PICT must hold image bytes that Image.FromStream can read.
            Id = (Int16)source["C_ZNAK"];
            Group = (Int16)source["C_GROUP"];
            NGost = source["N_GOST"].ToString();
            Name = source["NAME"].ToString();

            picture.Image = Image.FromStream(new MemoryStream((byte[])source["PICT"]));
            Panel pChild = new Panel();
            pChild.BackColor = System.Drawing.SystemColors.Window;
            pChild.Dock = DockStyle.Fill;
            this.BackColor = Color.LightGray;
            this.Padding = new Padding(1);
            this.Controls.Add(pChild);
            pChild.Controls.Add(picture);

            toolTip.SetToolTip(picture, Name);
            picture.Width = picture.Image.Width;
            picture.Height = picture.Image.Height;
            picture.Location = new Point(2, 2);
            picture.Cursor = Cursors.Hand;
            picture.Click += (sender, e) =>
            {
                // The tile itself, not the picture, is passed as sender, and the form casts it
                // back to ais7ZnakItem.
                if(ItemSelected != null) ItemSelected.Invoke(this, e);
            };

            lName.Text = NGost;
            lName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lName.Dock = DockStyle.Bottom;
            lName.Font = new System.Drawing.Font(lName.Font.FontFamily, 6f);
            pChild.Controls.Add(lName);

            // Six pixels cover the 1-pixel padding and the 2-pixel picture offset on each side.
            this.Width = picture.Image.Width + 6;
            Height = picture.Image.Height + 6 + lName.Height;
        }
        #endregion
    }

    #endregion
}
