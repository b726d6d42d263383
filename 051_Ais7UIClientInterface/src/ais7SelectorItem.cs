using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ais7UI.ClientInterface
{
    /// <summary>
    /// Класс ais7SelectorItem реализует элемент палитры для конструктора форм.
    /// </summary>
    public class ais7SelectorItem : Panel
    {
        private Panel innerPanel = new Panel();

        /// <summary>
        /// Инициализирует экземпляр класса ais7SelectorItem.
        /// </summary>
        public ais7SelectorItem()
        {
            // Внешняя граница
            BackColor = Color.White;
            Size = new System.Drawing.Size(24, 28);
            Padding = new System.Windows.Forms.Padding(1);

            // Средняя граница
            innerPanel.BackColor = Color.White;
            innerPanel.Dock = DockStyle.Fill;
            innerPanel.Padding = new System.Windows.Forms.Padding(1);

            // Внутренний чистый контрол, который не имеет никакой границы
            Panel p = new Panel();
            p.BackColor = System.Drawing.Color.White;
            p.Dock = DockStyle.Fill;

            Controls.Add(innerPanel);
            innerPanel.Controls.Add(p);

            // Перенаправляем событие
            innerPanel.Click += (sender, e) => { OnClick(new EventArgs()); };
            p.Click += (sender, e) => { OnClick(new EventArgs()); };
            innerPanel.MouseEnter += (sender, e) => { OnMouseEnter(new EventArgs()); };
            innerPanel.MouseLeave += (sender, e) => { OnMouseLeave(new EventArgs()); };

            Deselect();
        }

        /// <summary>
        /// Переключает состояния элемента палитры в обычное состояние.
        /// </summary>
        public void Deselect()
        {
            innerPanel.BackColor = Color.FromArgb(100, 100, 100);
            BackColor = Color.White;
        }

        /// <summary>
        /// Переключает состояния элемента палитры в состояния активного выбора.
        /// </summary>
        public void Select()
        {
            innerPanel.BackColor = Color.FromArgb(255, 226, 148);
            BackColor = Color.FromArgb(239, 72, 16);
        }
    }
}
