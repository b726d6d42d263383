using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AisClientModuleIssoView.Forms
{
    /// <summary>
    /// Столбец элементов (дефектов или ремонтных работ) формы связей: элементы один под другим с отступом,
    /// видны только прошедшие фильтр; выбор элемента передаётся событием OnSelect
    /// </summary>
    internal class DefRemItemsPanel : Panel
    {
        /// <summary>Цвет рамки элемента</summary>
        public static Color ItemColor = Color.SteelBlue;

        readonly panelLocation location;
        readonly List<DefRemItem> items = new List<DefRemItem>();
        double scale = 1;

        public DefRemItemsPanel(panelLocation location)
        {
            this.location = location;
            AutoScroll = true;
            Width = DefRemItem.itemWidth(1) + 2 * DefRemItem.delta + SystemInformation.VerticalScrollBarWidth;
        }

        /// <summary>Выбор элементов</summary>
        public event SelectedEventHandler OnSelect;

        /// <summary>Масштаб элементов</summary>
        public double Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                Width = DefRemItem.itemWidth(scale) + 2 * DefRemItem.delta + SystemInformation.VerticalScrollBarWidth;
                foreach (var i in items) i.SetScale(scale);
                AutoAlign();
            }
        }

        public IEnumerable<DefRemItem> SelectedItems => items.Where(i => i.Visible && i.Selected);

        public void AddItem(DefRemItem item)
        {
            items.Add(item);
            item.SetScale(scale);
            item.OnSelect += (s, e) => OnSelect?.Invoke(this, new SelectItemsArgs { SelectedItems = new[] { (DefRemItem)s } });
            Controls.Add(item);
        }

        public DefRemItem LocateItem(int itemN) => items.FirstOrDefault(i => i.itemN == itemN);

        /// <summary>Располагает видимые элементы по порядку сверху вниз</summary>
        public void AutoAlign()
        {
            int y = DefRemItem.delta - VerticalScroll.Value;
            int x = location == panelLocation.Left ? DefRemItem.delta : Width - SystemInformation.VerticalScrollBarWidth - DefRemItem.delta - DefRemItem.itemWidth(scale);
            foreach (var i in items.Where(i => i.Visible).OrderBy(i => i.orderN))
            {
                i.Location = new Point(Math.Max(x, 0), y);
                y += i.Height + DefRemItem.delta;
            }
            Invalidate();
        }

        /// <summary>Показывает только элементы с номерами из списка (null - все)</summary>
        public void ApplyFilter(List<int> filter)
        {
            foreach (var i in items) i.Visible = filter == null || filter.Contains(i.itemN);
            AutoAlign();
        }

        public void ClearSelection(bool all)
        {
            foreach (var i in items) if (all || i.Visible) i.Deselect();
        }

        public void SelectItem(int itemN)
        {
            ClearSelection(true);
            LocateItem(itemN)?.Select();
        }
    }
}
