using Ais7UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZaldeVex
{

    /// <summary>
    /// Контейнер с элементами типа aisFotoItem
    /// </summary>
    public class aisGallery : PanelControl
    {
        #region Поля
        /// <summary>
        /// Отступ от левого края до фотографий
        /// </summary>
        protected const short dxy = 2;
        /// <summary>
        /// Текущий элемент, отмеченный как выбранный
        /// </summary>
        public aisFotoItem FocusedItem { get; protected set; }
        /// <summary>
        /// Лимит на количество активных фотографий
        /// </summary>
        public int EnabledPhotosCount { get; set; } = 1;
        /// <summary>
        /// Количество загруженных видимых изображений 
        /// </summary>
        public int FotoCount { get => this.OrderedItems.Count(); }
        /// Список изображений необходим для удаления об освобождения памяти.
        protected List<aisFotoItem> fotoItems = new List<aisFotoItem>();
        #endregion

        #region Делегаты
        protected delegate void AddControlDelegate(Control cntr);
        protected enum posAtItem { beforeCenter, afterCenter }
        #endregion

        #region События
        public event FotoSelectedHandler FotoSelected;
        #endregion

        /// <summary>
        /// создает галерею фоток 
        /// </summary>
        public aisGallery()
        {
            this.BorderStyle = BorderStyles.NoBorder;
            this.BackColor = SystemColors.Window;

            this.Width = aisFotoItem.GetWidth() + 4 + SystemInformation.VerticalScrollBarWidth;
            this.AutoScroll = true;

            this.MouseWheel += fotoList_MouseWheel;

            this.AllowDrop = true;
        }

        protected aisFotoItem itemForRow(DataRow row)
        {
            foreach (aisFotoItem item in this.Controls)
                if (item is aisFotoItemDb)
                    if ((item as aisFotoItemDb).Equals(row)) return (item as aisFotoItemDb);

            return null;
        }
        /// <summary>
        /// Выдает информацию о наличии и положении в элемента в заданной координате
        /// </summary>
        protected aisFotoItem itemAtPos(Point point, int skipId, out posAtItem pos)
        {
            pos = posAtItem.beforeCenter;
            foreach (aisFotoItem itm in this.Controls)
            {
                Rectangle r = new Rectangle(itm.Bounds.Left - dxy, itm.Bounds.Top - dxy, itm.Bounds.Width, itm.Bounds.Height);
                if ((itm.Id != skipId) && (itm.Visible) && r.IsInRect(point))
                {
                    if (point.Y > r.Top + r.Height / 2) pos = posAtItem.afterCenter;
                    return itm;
                }
            }

            return null;
        }
        /// <summary>
        /// Выдает отсортированные по ORD в дисплее элементы
        /// </summary>
        public virtual IEnumerable<aisFotoItem> OrderedItems
        {
            get => from a in Controls.Cast<aisFotoItem>() orderby (a.Ord * 1000 + a.Id) select a;
        }
        /// <summary>
        /// Добавляет новый элемент
        /// </summary>
        /// <param name="item">Добавляемый элемент</param>
        /// <param name="doOnLoad">Выбирать элемент после загрузки изображения</param>
        public aisFotoItem AddItem(aisFotoItem item, bool doOnLoad = false)
        {
            item.ParentGallery = this;

            item.Visible = false;

            item.MouseWheel += fotoList_MouseWheel;
            item.OnClick += item_OnClick;

            if (doOnLoad)
            {
                item.OnLoad += (sender, e) =>
                {
                    if (InvokeRequired)
                        BeginInvoke(new MouseEventHandler(item_OnClick), item, null);
                    else
                        item_OnClick(item, null);
                };
            }

            fotoItems.Add(item);

            if (InvokeRequired)
                BeginInvoke(new AddControlDelegate(AddControl), item);
            else
                Controls.Add(item);

            return item;
        }
        int loadedCount = 0;
        /// <summary>
        /// Перечитывает иконки в оторбражаемом порядке
        /// </summary>
        public virtual void RefreshList()
        {
            this.SuspendLayout();
            int yLocation = dxy - VerticalScroll.Value;

            IEnumerable<aisFotoItem> flist = OrderedItems;
            foreach (aisFotoItem itm in flist)
            {
                itm.Refresh(itm == FocusedItem);
                itm.Top = yLocation; itm.Visible = true;
                yLocation += itm.Height + dxy;
            }

            foreach (aisFotoItem i in Controls.OfType<aisFotoItem>().Where(i => !flist.Contains(i))) i.Visible = false;
            if (flist.Count() == 0) FocusedItem = null;

            if (!((loadedCount != Controls.Count) && (FocusedItem != null) && FocusedItem.Visible))
                item_OnClick(OrderedItems.FirstOrDefault(), null);

            this.ResumeLayout();
            Visible = flist.Count() > EnabledPhotosCount;
        }
        /// <summary>
        /// Изменяет порядковый номер согласно положению на форме 
        /// </summary>
        public void RefreshOrd()
        {
            short order = 1;
            foreach (aisFotoItem fi in from aisFotoItem i in Controls orderby i.Top select i) fi.Ord = order++;
        }
        /// <summary>
        /// Перечитывает иконки в оторбражаемом порядке
        /// </summary>
        public void Refresh()
        {
            foreach (Control i in Controls)
                if (i is aisFotoItem)
                {
                    var flist = i as aisFotoItem;
                    flist.Refresh(flist == FocusedItem); // обновляет только существующие элементы
                }
            base.Refresh();
        }
        /// <summary>
        /// Очищает галерею от всех фоток
        /// </summary>
        public void ClearList()
        {
            loadedCount = 0;
            FocusedItem = null;

            Controls.Clear();

            foreach (aisFotoItem item in fotoItems)
                item.Dispose();

            fotoItems.Clear();
        }
        /// <summary>
        /// Внутр. обработчик колесика мыши
        /// </summary>
        public void fotoList_MouseWheel(object sender, MouseEventArgs e)
        {
            if (VerticalScroll.Value - e.Delta / 2 > 0)
                VerticalScroll.Value -= e.Delta / 2;
            else VerticalScroll.Value = 0;
        }
        // метод для делегата
        protected void AddControl(Control cntr)
        {
            Controls.Add(cntr);
        }
        /// <summary>
        /// Удаляет foto из галереи
        /// </summary>
        public virtual void RemoveItem(aisFotoItem item)
        {
            var orderedfotoitems = new LinkedList<aisFotoItem>(OrderedItems);
            var nextItem = orderedfotoitems.Find(item);
            var nextSelected = nextItem != null ? (nextItem.Next != null ? nextItem.Next.Value : nextItem.Previous?.Value) : null;
            item.Delete();
            fotoItems.Remove(item);
            Controls.Remove(item);
            RefreshList();
            if (nextSelected != null) item_OnClick(nextSelected, null);
        }
        /// <summary>
        /// Первое изображение в галлерее
        /// </summary>
        public aisFotoItem FirstVisibleItem { get => OrderedItems.FirstOrDefault(); }
        /// <summary>
        /// Обрабатывает выбор в галерее
        /// </summary>
        protected void item_OnClick(object sender, MouseEventArgs e)
        {
            var item = (aisFotoItem)sender;
            var oldItem = FocusedItem;

            if ((oldItem == null) || (item == null) || (oldItem.Id != item.Id))
            {
                FocusedItem = item;
                if (FotoSelected != null) FotoSelected(this, new FotoSelectedArgs(FocusedItem));
                oldItem?.Refresh(false);
                item?.Refresh(true);
            }
        }

        public void Dispose()
        {
            // очищаем список от фотоОбъектов
            this.ClearList();
            base.Dispose();
        }
        /// <summary>
        /// Выдает элемент с изображением с заданным ID
        /// </summary>
        /// <param name="itemId">Идентификатор элемента</param>
        /// <returns>Изображение</returns>
        public aisFotoItem ItemByID(short itemId)
        {
            foreach (aisFotoItem item in fotoItems)
                if (item.Id == itemId)
                    return item;
            return null;
        }


        /// <summary>
        /// Отмечает элемент с заданным ключом активным в галереи
        /// </summary>
        /// <param name="newId">Ключ элемента</param>
        public void SelectByID(short newId)
        {
            foreach (aisFotoItem item in fotoItems)
                if (item.Id == newId)
                {
                    aisFotoItem old = FocusedItem;
                    FocusedItem = item;
                    if (old != null)
                        old.Refresh();
                    FocusedItem.Refresh(true);
                    if (FotoSelected != null) FotoSelected(this, new FotoSelectedArgs(FocusedItem));
                }
        }
    }
}

namespace ZaldeVex
{
    static class aisRectangleExtensions
    {
        /// <summary>
        /// Точка внутри прямоугольника (границы включительно)
        /// </summary>
        public static bool IsInRect(this Rectangle r, Point p) => r.Left <= p.X && p.X <= r.Right && r.Top <= p.Y && p.Y <= r.Bottom;
    }
}
