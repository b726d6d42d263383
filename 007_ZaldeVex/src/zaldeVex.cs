/*
 * Windows Forms viewer that shows one ais7ImageBase, either a CAD drawing or a bitmap, and adds
 * panning, wheel and button zoom, scrolling, a Ctrl-drag selection rectangle, printing and PDF
 * export. Setting ImageData builds the image and shows a loading text until the image raises
 * OnLoad, which fits it to the window and raises the control's own OnLoad. The view state is
 * ImageLeft/ImageTop, the image's top-left corner in control pixels, plus ScaleValue. Zoom, pan
 * and scroll change these values and invalidate, and pictureBox_Paint draws the image into the
 * resulting rectangle and syncs the scroll position. The selection is mouseMoveClip plus
 * clipWidth/clipHeight, kept on the same image area during zoom and scroll and handed to the image
 * when printing.
 */
using AisImageCore;
using TallaRel;
using CADImport;
using CADImport.FaceModule;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace ZaldeVex
{
    public class zaldeVex : CADPictureBox
    {
        /// <summary>
        /// Null until ImageData receives non-null bytes or Clone copies a source image.
        /// </summary>
        private ais7ImageBase image;

        /// <summary>
        /// Установить режим просмотра CAD-изображения
        /// </summary>
        /// <param name="vType"></param>
        public void SetViewType(ImageViewType vType)
        {
            // Only CAD images take a view mode; for bitmaps or no image the call does nothing.
            if (image is ais7ImageCad)
                (image as ais7ImageCad).SetViewType(vType);
        }

        /// <summary>
        /// Признак, что был клик в проекции
        /// </summary>
        private bool clickOnClip { get; set; }

        /// <summary>
        /// Ширина проекции
        /// </summary>
        public float clipWidth { get; protected set; }

        /// <summary>
        /// Высота проекции
        /// </summary>
        public float clipHeight { get; protected set; }

        /// <summary>
        /// Значение скейла
        /// </summary>
        public float ScaleValue { get; protected set; }

        /// <summary>
        /// Размер картинки
        /// </summary>
        public Point ImageSize
        {
            get
            {
                // AbsSize is truncated to whole pixels, so 1023.7 becomes 1023; without an image
                // the size is (0,0).
                return image != null ? new Point((int)image.AbsSize.X, (int)image.AbsSize.Y) : new Point(0, 0);
            } 
        }

        /// <summary>
        /// Событие скейла, сработает при изменении масштабирования
        /// </summary>
        public event EventHandler OnScale;
        /// <summary>
        /// Called after each change of ScaleValue so that subscribers can read the new scale.
        /// </summary>
        private void DoScale()
        {
            if (OnScale != null)  OnScale(this, new EventArgs());
        }

        /// <summary>
        /// Событие, возникает когда мы инициировали перетаскивание мышкой
        /// </summary>
        public event EventHandler OnStartDrag;

        /// <summary>
        /// Аттач данных в контроль
        /// </summary>
        public event EventHandler OnLoad;

        /// <summary>
        /// Признак, что бинарные данные загружены в контрол
        /// </summary>
        public bool IsLoaded { get => image != null && image.ImageData != null && image.ImageData.Length > 0; }

        /// <summary>
        /// Признак, что в контроле находится чертеж dwg
        /// </summary>
        public bool IsDWGImage { get => IsLoaded && image.ImageExtI == aisImageType.DWG; }

        /// <summary>
        /// Признак того, что в контроле находится растровое изображение
        /// </summary>
        public bool RasterImage { get => IsLoaded && image.RasterImage; }

        /// <summary>
        /// Отвечает за лево изображения
        /// </summary>
        public float ImageLeft { get; protected set; } = 0;

        /// <summary>
        /// Отвечает за верх изображения
        /// </summary>
        public float ImageTop { get; protected set; } = 0;

        /// <summary>
        /// Состояние контрола
        /// </summary>
        private Point mouseMovePoint = Point.Empty;
        /// <summary>
        /// Top-left corner of the selection rectangle in control pixels. Wheel zoom, scrolling and
        /// dragging shift it so it stays over the same part of the image.
        /// </summary>
        public Point mouseMoveClip = Point.Empty;
        /// <summary>
        /// Точка, откуда стартует мышка при перетаскивании
        /// </summary>
        protected Point mouseDownPoint = new Point(0, 0);
        /// <summary>
        /// Признак, что в настоящий момент контролл находится в состоянии перепаковки данных
        /// </summary>
        private bool inLoadingState = false;

        /// <summary>
        /// Запрет перемещения изображения мышкой
        /// </summary>
        public bool BlockMoving { get; set; } = false;

        /// <summary>
        /// Shown when NullString is null or empty.
        /// </summary>
        private string defNullString = "[изображение отсутствует]";

        /// <summary>
        /// Both constructors run the same Init.
        /// </summary>
        public zaldeVex() :base()
        {
            Init();
        }

        /// <summary>
        /// Для старых контролов
        /// </summary>
        /// <param name="waitSize"></param>
        public zaldeVex(double waitSize) : base()
        {
            // waitSize is not read; this constructor behaves like the parameterless one.
            Init();
        }

        /// <summary>
        /// Добавить к контекстному меню стандартные функции зума
        /// </summary>
        /// <param name="cMenu"></param>
        public static void AddZoomButtons(ContextMenuStrip cMenu)
        {
            // The separator is added only when the menu already has items, so the zoom group never
            // starts with a divider.
            if( cMenu.Items.Count > 0 )
                cMenu.Items.Add(new ToolStripSeparator());
            // Each handler finds its target through SourceControl at click time, so one menu can
            // be shared by several viewers. Clicks from other controls are ignored.
            cMenu.Items.Add("Увеличить масштаб", ZaldeVex.Properties.Resources.zoomIn).Click += (s, e) =>
            {
                if (cMenu.SourceControl != null && cMenu.SourceControl is zaldeVex)
                    (cMenu.SourceControl as zaldeVex).ZoomIn();
            };
            cMenu.Items.Add("Уменьшить масштаб", ZaldeVex.Properties.Resources.zoomOut).Click += (s, e) =>
            {
                if (cMenu.SourceControl != null && cMenu.SourceControl is zaldeVex)
                    (cMenu.SourceControl as zaldeVex).ZoomOut();
            };
            cMenu.Items.Add("Реальный размер", ZaldeVex.Properties.Resources.zoom100).Click += (s, e) =>
            {
                if (cMenu.SourceControl != null && cMenu.SourceControl is zaldeVex)
                    (cMenu.SourceControl as zaldeVex).Zoom100();
            };
            cMenu.Items.Add("Вписать в окно", ZaldeVex.Properties.Resources.zoomFit).Click += (s, e) =>
            {
                if (cMenu.SourceControl != null && cMenu.SourceControl is zaldeVex)
                    (cMenu.SourceControl as zaldeVex).FitToScreen();
            };
            cMenu.Items.Add(new ToolStripSeparator());
            cMenu.Items.Add("Печать изображения...", ZaldeVex.Properties.Resources.report).Click += (s, e) =>
            {
                if (cMenu.SourceControl != null && cMenu.SourceControl is zaldeVex)
                    (cMenu.SourceControl as zaldeVex).PrintPreview();
            };
            // Copying works only for bitmap images; in every other case a message box explains
            // that copying is not possible.
            cMenu.Items.Add("Копировать в буфер обмена").Click += (s, e) =>
            {
                if (cMenu.SourceControl != null && cMenu.SourceControl is zaldeVex 
                    && (cMenu.SourceControl as zaldeVex).CanCopyToClipboard)
                    (cMenu.SourceControl as zaldeVex).CopyToClipboard();
                else
                    MessageBox.Show("Текущее изображение скопировать в буфер обмена невозможно", "Работа с изображениями", MessageBoxButtons.OK, MessageBoxIcon.Information);
            };
        }

        /// <summary>
        /// Признак, что текущая картинка растровая и может быть скопирована в буфер обмена
        /// </summary>
        public bool CanCopyToClipboard
        {
            get
            {
                // Only ais7ImageBitmap qualifies, so CAD drawings cannot be copied.
                return image != null && image is ais7ImageBitmap;
            }
        }

        /// <summary>
        /// Скопировать картинку в буфер обмена
        /// </summary>
        private void CopyToClipboard()
        {
            // The cast assumes a bitmap image, so callers must check CanCopyToClipboard first, as
            // the menu handler does.
            Clipboard.SetImage((image as ais7ImageBitmap).myImage);
        }

        private void Init()
        {
            // Starts unfitted on a white background and subscribes the Paint handler that draws
            // the image and the selection.
            Fitted = false;
            this.BackColor = System.Drawing.Color.White;
            this.Paint += new PaintEventHandler(pictureBox_Paint);
        }

        /// <summary>
        /// Клонировать состояние
        /// </summary>
        /// <param name="source"></param>
        public void Clone(zaldeVex source = null)
        {
            // Only the image is taken from the source, through ais7ImageBase.Clone; offsets, scale
            // and selection stay as they are. A null source, or a source with no image, clears the
            // image.
            image = (source != null && source.image != null) ? ais7ImageBase.Clone(source.image) : null;
            // Leaving the loading state stops OnPaint from drawing the loading text over the
            // cloned image.
            if (image != null) HideWait();
            this.Invalidate();
        }

        /// <summary>
        /// Пользовательское ручное управление скрелом
        /// </summary>
        public bool UserEnabled
        {
            // UserEnabled mirrors AutoScroll and also decides which mouse handlers are attached.
            get { return AutoScroll; }
            set
            {
                // When true, wheel zoom, scroll, pan, selection and middle double-click handlers
                // are subscribed. When false they are removed, and two lambdas are added that only
                // detect the start of a drag.
                AutoScroll = value;
                if (AutoScroll)
                {
                    /// Установка событий
                    MouseWheel += new MouseEventHandler(pictureBox_MouseWheel);
                    ScrollEvent += new ScrollEventHandlerExt(pictureBox_ScrollEvent);
                    MouseMove += new MouseEventHandler(pictureBox_MouseMove);
                    MouseDown += new MouseEventHandler(pictureBox_MouseDown);
                    MouseUp += new MouseEventHandler(pictureBox_MouseUp);
                    MouseDoubleClick += new MouseEventHandler(pictureBox_MouseDoubleClick);
                }
                else
                {
                    /// Снятие событий
                    MouseWheel -= new MouseEventHandler(pictureBox_MouseWheel);
                    ScrollEvent -= new ScrollEventHandlerExt(pictureBox_ScrollEvent);
                    MouseMove -= new MouseEventHandler(pictureBox_MouseMove);
                    MouseDown -= new MouseEventHandler(pictureBox_MouseDown);
                    MouseUp -= new MouseEventHandler(pictureBox_MouseUp);
                    MouseDoubleClick -= new MouseEventHandler(pictureBox_MouseDoubleClick);

                    // The lambdas record the left-button press point and raise OnStartDrag once
                    // the pointer has moved more than 2 pixels in Manhattan distance. For example,
                    // a press at (10,10) and a move to (12,11) gives 2+1=3, so the event is
                    // raised. It is raised again on every later move beyond that distance.
                    MouseDown += new MouseEventHandler((s, e) =>
                    {
                        if (e.Button == System.Windows.Forms.MouseButtons.Left)
                            mouseDownPoint = new Point(e.X, e.Y);
                    });
                    MouseMove += new MouseEventHandler((s, e) =>
                    {
                        if ((e.Button == System.Windows.Forms.MouseButtons.Left)
                            && (Math.Abs(mouseDownPoint.X - e.X) + Math.Abs(mouseDownPoint.Y - e.Y) > 2))
                            if (OnStartDrag != null) OnStartDrag(this, new EventArgs());
                    });
                }
            }
        }

        /// <summary>
        /// With Ctrl held, the press point becomes the new selection corner. The strict inside test
        /// then fails because e.X equals the corner, so the old size resets to 0 and a new
        /// rectangle starts. Without Ctrl, a press inside the selection lets the drag move it, and
        /// a press outside clears it. The test expects a positive width and height, so a selection
        /// drawn up or to the left counts every click as outside.
        /// </summary>
        private void pictureBox_MouseDown(object s, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control )
                    mouseMoveClip = new Point(e.X, e.Y);
                if (e.X > mouseMoveClip.X && e.X < mouseMoveClip.X + clipWidth && e.Y > mouseMoveClip.Y && e.Y < mouseMoveClip.Y + clipHeight)
                    clickOnClip = true;
                else
                {
                    clickOnClip = false;
                    clipHeight = 0;
                    clipWidth = 0;
                    this.Invalidate();
                }
                // This becomes the base for drag deltas in pictureBox_MouseMove; MouseUp resets it
                // to Point.Empty so that later moves do nothing.
                mouseMovePoint = new Point(e.X, e.Y);
            }
        }

        private void pictureBox_MouseUp(object s, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
                mouseMovePoint = Point.Empty;
        }

        private void pictureBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A middle-button double-click fits the image to the window.
            if (e.Button == System.Windows.Forms.MouseButtons.Middle)
                FitToScreen();
        }

        /// <summary>
        /// mouseDownPoint is written only by the lambda attached when UserEnabled is set to false.
        /// </summary>
        public int MouseDownY
        {
            get { return mouseDownPoint.Y; }
        }

        public string ImageExt
        {
            get
            {
                // Returns an empty string when there is no image or no extension.
                return image != null && image.ImageExt != null ? image.ImageExt : "";
            }
        }

        public string ImageInfo
        {
            get
            {
                return image != null && image.ImageExt != null ? "Файл в формате " + image.ImageExt : "Неизвестный формат";
            }
        }

        public string ImageFilter
        {
            get
            {
                return image != null && image.ImageExt != null ? "*." + image.ImageExt : "*.*";
            }
        }

        public int ImageSizekB
        {
            get
            {
                // Integer division truncates, so 1500 bytes report as 1 kB.
                return image != null && image.ImageData != null ? image.ImageData.Length / 1024 : 0;
            }
        }

        public byte[] ImageData
        {
            get
            {
                return image != null ? image.ImageData : null;
            }
            set
            {
                // If the new bytes equal the current data element by element, the setter returns
                // early and keeps the image, view and selection unchanged.
                if ( image != null)
                    if (value != null && image.ImageData != null && image.ImageData.ToArray().SequenceEqual(value.ToArray()))
                        return;

                // The old image's resources are released before it is replaced or cleared.
                FreeImage();
                inLoadingState = false;
                if (value != null)
                {
                    // The loading flag keeps OnPaint showing the loading text until the image
                    // raises OnLoad. That handler clears the flag, fits the image to the window
                    // and then raises the control's OnLoad.
                    inLoadingState = true;
                    image = ais7ImageBase.Create(value, this, false);
                    image.OnLoad += new EventHandler((s, e) => {
                        inLoadingState = false;
                        FitToScreen();
                        if (OnLoad != null) OnLoad(this, new EventArgs());
                    });
                }
                else
                    image = null;

                // OnScale is raised after every data change, including a change to null.
                Refresh();

                if (OnScale != null) OnScale(this, new EventArgs());
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            String NullString = null;
            // With no image, or with zero-length data, the placeholder is NullString or the
            // default text; the loading text overrides both. The text is centred using only the
            // clip rectangle's width and height.
            if (image == null || (image.ImageData != null && image.ImageData.Length == 0)) NullString = String.IsNullOrEmpty(this.NullString) ? defNullString : this.NullString;
            if (inLoadingState) NullString = "Загрузка изображения...";
            if (!String.IsNullOrEmpty(NullString))
            {
                SizeF ss = e.Graphics.MeasureString(NullString, Font);
                e.Graphics.DrawString(NullString, Font, 
                            System.Drawing.Brushes.Black, 
                            new PointF(e.ClipRectangle.Width / 2 - ss.Width / 2, e.ClipRectangle.Height / 2 - ss.Height / 2));
            }
            else
                base.OnPaint(e);
        }

        /// <summary>
        /// Выйти из состояния ожидания
        /// </summary>
        public void HideWait()
        {
            // HideWait and ShowWait only toggle the flag that OnPaint reads, then repaint.
            inLoadingState = false;
            Invalidate();
        }

        /// <summary>
        /// Перевести контрол в состояния ожидания
        /// </summary>
        public void ShowWait()
        {
            inLoadingState = true;
            Invalidate();
        }

        /// <summary>
        /// Финализация контрола
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The image is freed for both values of disposing, before the base class disposes.
            FreeImage();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Освободить ресурсы
        /// </summary>
        public void FreeImage()
        {
            if (image != null)
                image.FreeImage();
        }

        /// <summary>
        /// Определение масштаба нормально вписавшегося на экран изображения
        /// </summary>
        private float fitScale
        {
            get
            {
                // The smaller of the two ratios makes the whole image fit. For example, an 800x600
                // control and a 1600x900 image give min(0.5, 0.667) = 0.5. Without an image, or
                // with a non-positive size, the result is 1.
                return image != null && image.AbsSize.X > 0 && image.AbsSize.Y > 0 ? Math.Min((float)Width / image.AbsSize.X, (float)Height / image.AbsSize.Y) : 1;
            }
        }

        private void pictureBox_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Wheel events outside the client area are ignored.
            if (!this.ClientRectangle.Contains(new Point(e.X, e.Y)))
               return;
            Fitted = false;
            float f;
            // Wheel down scales by 0.8 and wheel up by 1.25. Because 0.8 is 1/1.25, one step up
            // followed by one step down restores the scale.
            if (e.Delta < 0)
                f = 0.8f;
            else
                f = 1.25f;
            // The formula (offset − cursor)·f + cursor keeps the image point under the cursor
            // fixed. For example, ImageLeft 100, cursor 300 and f 1.25 give (100−300)·1.25+300 =
            // 50.
            ImageLeft = (ImageLeft - e.X) * f + e.X;
            ImageTop = (ImageTop - e.Y) * f + e.Y;
            // The selection corner gets the same transform, truncated to int, and its size is
            // scaled by f, so it stays on the same image area.
            mouseMoveClip.X = (int)((mouseMoveClip.X - e.X) * f + e.X);
            mouseMoveClip.Y = (int)((mouseMoveClip.Y - e.Y) * f + e.Y);
            clipWidth *= f;
            clipHeight *= f;
            ScaleValue *= f;

            Invalidate();
            DoScale();
        }

        private void pictureBox_ScrollEvent(object sender, ScrollEventArgsExt e)
        {
            // When both values are 0 and the thumb was not dragged, NewValue is forced to −5, so
            // the step moves the image 5 pixels toward its start.
            if (e.NewValue == 0 && e.OldValue == 0 && e.Type != System.Windows.Forms.ScrollEventType.ThumbPosition)
                e.NewValue = -5;
            if (e.ScrollOrientation == CADImport.FaceModule.ScrollOrientation.VerticalScroll)
            {
                // The image moves opposite to the scroll value: scrolling down by 20 lowers
                // ImageTop by 20, and the selection moves with it.
                ImageTop -= (e.NewValue - e.OldValue);
                mouseMoveClip.Y -= (e.NewValue - e.OldValue);
            }
            if (e.ScrollOrientation == CADImport.FaceModule.ScrollOrientation.HorizontalScroll)
            {
                ImageLeft -= (e.NewValue - e.OldValue);
                mouseMoveClip.X -= (e.NewValue - e.OldValue);
            }
            Invalidate();
        }

        /// <summary>
        /// Текст, отображаемый если изображения нет
        /// </summary>
        public String NullString { get; set; }

        private void pictureBox_Paint(object sender, PaintEventArgs e)
        {
            // With no image or an image not yet loaded, the clip area is filled with BackColor and
            // the placeholder is centred inside it, offset by the clip's Left and Top.
            if (image == null || image.ImageLoadedState == ais7ImageBase.ImageState.NotLoaded)
            {
                String nullText = String.IsNullOrEmpty(NullString) ? defNullString : NullString;
                using (SolidBrush backBrush = new System.Drawing.SolidBrush(BackColor))
                    e.Graphics.FillRectangle(backBrush, e.ClipRectangle);
                SizeF ss = e.Graphics.MeasureString(nullText, Font);
                using (SolidBrush textBrush = new System.Drawing.SolidBrush(ForeColor))
                e.Graphics.DrawString(nullText, Font,
                            textBrush, 
                            new PointF(e.ClipRectangle.Width / 2 + e.ClipRectangle.Left  - ss.Width / 2, e.ClipRectangle.Height / 2 + e.ClipRectangle.Top - ss.Height / 2));
            }
            else
            {
                // Any state other than NotLoaded or Loaded draws nothing.
                if (image != null && image.ImageLoadedState == ais7ImageBase.ImageState.Loaded)
                {
                    // An image without an absolute size is not drawn.
                    if (!image.IsAbsSize) return;
                    RectangleF rcBitmap = new RectangleF(ImageLeft, ImageTop, image.AbsSize.X * ScaleValue, image.AbsSize.Y * ScaleValue);
                    // The scroll position and virtual size are synced with the drawn rectangle on
                    // each paint, using the NoInvalidate variants inside the paint handler.
                    SetPictureBoxPosition(new aisPoint(ImageLeft, ImageTop));
                    base.SetVirtualSizeNoInvalidate(new Size(Convert.ToInt32(image.AbsSize.X * ScaleValue), Convert.ToInt32(image.AbsSize.Y * ScaleValue)));

                    image.Draw(e.Graphics, rcBitmap);

                    // The selection is drawn only when both sizes are non-zero. Four translucent
                    // gray bands (alpha 100) cover everything around rec, leaving the selection
                    // clear, and a dashed orange-red outline marks its edge.
                    if (this.clipWidth != 0 && clipHeight != 0)
                    {
                        Pen pen = new Pen(Color.OrangeRed);
                        pen.DashStyle = DashStyle.Dash;
                        Rectangle rec = GetClip(mouseMoveClip,
                                        new System.Drawing.Point((int)(mouseMoveClip.X + clipWidth), (int)(mouseMoveClip.Y + clipHeight)));
                        SolidBrush brush = new SolidBrush(Color.FromArgb(100, Color.Gray));
                        // не заливать область выделения
                        e.Graphics.FillRectangle(brush, new Rectangle(0, 0, e.ClipRectangle.Width, rec.Top));
                        e.Graphics.FillRectangle(brush, new Rectangle(0, rec.Bottom, e.ClipRectangle.Width, e.ClipRectangle.Height));
                        e.Graphics.FillRectangle(brush, new Rectangle(0, rec.Top, rec.Left, rec.Height));
                        e.Graphics.FillRectangle(brush, new Rectangle(rec.Right, rec.Top, e.ClipRectangle.Width, rec.Height));
                        e.Graphics.DrawRectangle(pen, rec);
                        pen.Dispose();
                        brush.Dispose();
                    }
                }
            }
            
        }

        /// <summary>
        /// Если максимально возможная позиция отличается, то ставим в нее
        /// </summary>
        /// <param name="value"></param>
        private void SetPictureBoxPosition(aisPoint value)
        {
            // A positive offset means the image starts inside the view, so the scroll position is
            // 0. A negative offset becomes the scroll position, capped at the virtual size; for
            // example, ImageLeft −150 gives x = 150.
            int x = value.X > 0 ? 0 : (int)Math.Abs(value.X);
            if (x > VirtualSize.Width) x = VirtualSize.Width;
            int y = value.Y > 0 ? 0 : (int)Math.Abs(value.Y);
            if (y > VirtualSize.Height) y = VirtualSize.Height;
            SetPositionNoInvalidate(new Point(x, y));
        }

        private void pictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            // BlockMoving stops both panning and drawing or moving the selection.
            if (BlockMoving) return;
            if (e.Button == System.Windows.Forms.MouseButtons.Left && mouseMovePoint != Point.Empty)
            {
                // Ctrl-drag sizes the selection from its corner to the cursor, so the width and
                // height go negative when dragging up or left.
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control )
                {
                    clipWidth = e.X - mouseMoveClip.X;
                    clipHeight = e.Y - mouseMoveClip.Y;
                    Invalidate();
                }
                else
                {
                    // A drag that started inside the selection moves only the selection. Any other
                    // drag clears the selection and pans the image by the cursor movement since
                    // the last event.
                    if (clickOnClip)
                    {
                        mouseMoveClip.X += e.X - mouseMovePoint.X;
                        mouseMoveClip.Y += e.Y - mouseMovePoint.Y;
                    }
                    else
                    {
                        clipHeight = 0;
                        clipWidth = 0;
                        ImageTop += e.Y - mouseMovePoint.Y;
                        ImageLeft += e.X - mouseMovePoint.X;
                    }
                    // Updating the base point makes each move add only its own increment.
                    mouseMovePoint = new Point(e.X, e.Y);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Признак, что была команда вписать картинку в окно
        /// </summary>
        public bool Fitted { get; protected set; }

        public void FormResize()
        {
            // The image is refitted on resize only while the last view was a fit.
            if (Fitted) FitToScreen();
        }

        /// <summary>
        /// Вписать в окно
        /// </summary>
        public void FitToScreen()
        {
            if (image == null) return;
            Fitted = true;
            ScaleValue = fitScale;
            // Centres the scaled image. For example, with 800x600 and a 1600x900 image at 0.5, the
            // scaled size is 800x450, so ImageLeft = 0 and ImageTop = 75.
            ImageLeft = (float)(Width - image.AbsSize.X * ScaleValue) / 2;
            ImageTop = (float)(Height - image.AbsSize.Y * ScaleValue) / 2;
            Invalidate();
            DoScale();
        }

        /// <summary>
        /// Увеличить масштаб в 1.25 раз
        /// </summary>
        public void ZoomIn()
        {
            Fitted = false;
            float f = 1.25f;
            // Zooms around the control centre (Width/2 uses integer division). Unlike the wheel,
            // the selection is not rescaled here.
            ImageLeft = (ImageLeft - Width / 2) * f + Width / 2;
            ImageTop = (ImageTop - Height / 2) * f + Height / 2;
            ScaleValue *= f;

            Invalidate();
            DoScale();
        }

        /// <summary>
        /// Уменьшить масштаб в 1.25 раз
        /// </summary>
        public void ZoomOut()
        {
            Fitted = false;
            float f = 0.8f;
            ImageLeft = (ImageLeft - Width / 2) * f + Width / 2;
            ImageTop = (ImageTop - Height / 2) * f + Height / 2;
            ScaleValue *= f;

            Invalidate();
            DoScale();
        }

        /// <summary>
        /// Восстановить реальный размер
        /// </summary>
        public void Zoom100()
        {
            Fitted = false;
            // Resets the scale to 1 but keeps ImageLeft/ImageTop, so the image grows or shrinks
            // from its current top-left corner.
            ScaleValue = 1;
            Invalidate();
            DoScale();
        }

        /// <summary>
        /// Увеличить скейл на i вокруг точки pt
        /// </summary>
        /// <param name="i"></param>
        /// <param name="pt"></param>
        public void Zoom(float i, aisPoint pt)
        {
            if (image == null) return;

            Fitted = false;
            // The scale is clamped to a minimum of 0.005; the arguments do not change the view.
            if (ScaleValue < 0.005f) ScaleValue = 0.005f;
            Invalidate();
            DoScale();
        }

        /// <summary>
        /// Определение окна из координат
        /// </summary>
        /// <param name="clickPos"></param>
        /// <param name="mouseMovePos"></param>
        /// <returns></returns>
        public Rectangle GetClip(Point clickPos, Point mouseMovePos)
        {
            // Turns a corner and its opposite point into a rectangle with a non-negative size,
            // whatever the drag direction. The middle branches read clipWidth/clipHeight, so they
            // match only when mouseMovePos is the corner plus that size, as both callers pass. For
            // example, corner (100,50) with a size of −40x30 gives mouseMovePos (60,80) and rect
            // (60,50,40,30).
            Rectangle rec;
            if (clickPos.X < mouseMovePos.X && clickPos.Y < mouseMovePos.Y)
                rec = new Rectangle(clickPos, new Size(mouseMovePos.X - clickPos.X, mouseMovePos.Y - clickPos.Y));
            else if (clickPos.Y < mouseMovePos.Y)
                rec = new Rectangle(new Point((int)(clickPos.X + clipWidth), clickPos.Y), new Size(clickPos.X - mouseMovePos.X, mouseMovePos.Y - clickPos.Y));
            else if (clickPos.X < mouseMovePos.X)
                rec = new Rectangle(new Point(clickPos.X, (int)(clickPos.Y + clipHeight)), new Size(mouseMovePos.X - clickPos.X, clickPos.Y - mouseMovePos.Y));
            else
                rec = new Rectangle(mouseMovePos, new Size(clickPos.X - mouseMovePos.X, clickPos.Y - mouseMovePos.Y));
            return rec;
        }

        public void PrintPreview()
        {
            if (image == null) return;
            // Passes the on-screen image rectangle and the current selection (zero size if none)
            // to the image before it opens the preview.
            image.ImageRect = new RectangleF(ImageLeft, ImageTop, image.AbsSize.X * ScaleValue, image.AbsSize.Y * ScaleValue);
            image.ClipRect = GetClip(mouseMoveClip,
                            new System.Drawing.Point((int)(mouseMoveClip.X + clipWidth), (int)(mouseMoveClip.Y + clipHeight)));
            image.PrintPreview();
        }

        /// <summary>
        /// Признак того, что изображение в контроле можно экспортировать в pdf
        /// </summary>
        public bool CanExportToPdf { get => image != null && image.CanExportPdf; }

        /// <summary>
        /// Экспорт в pdf
        /// </summary>
        /// <param name="filename"></param>
        public void ExportToPDF(string filename)
        {
            // Requires a loaded image; with image null the call throws NullReferenceException, so
            // check CanExportToPdf first.
            image.ExportToPdf(filename);
        }

        /// <summary>
        /// Режимы просмотра CAD-изображений
        /// </summary>
        public enum ImageViewType
        {
            /// <summary>
            /// В цвете
            /// </summary>
            [Description("В цвете")]
            Color,
            /// <summary>
            /// Черно-белое
            /// </summary>
            [Description("Черно-белое")]
            GrayScale,
            /// <summary>
            /// The aliases map onto the two base values, so every name here compares equal to
            /// either Color or GrayScale.
            /// </summary>
            Grayscale = GrayScale,
            NativeColor = Color,
            Colored = Color,
            NativeBlackWhite = GrayScale,
            BlackWhite = GrayScale,
            etNormal = Color,
            etPalette = GrayScale,
            viwColor = Color,
            viwWhiteBackground = GrayScale,
        }
    }


}
