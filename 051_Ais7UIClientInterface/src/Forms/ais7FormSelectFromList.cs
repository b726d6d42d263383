using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ais7Utils;

namespace Ais7UI.Forms
{
    /// <summary>
    /// Выбор из списка: одного значения или нескольких (отметками)
    /// </summary>
    public class ais7FormSelectFromList : DevExpress.XtraEditors.XtraForm
    {
        readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
        readonly bool multiSelect;

        public ais7FormSelectFromList(string caption, bool multiSelect = false)
        {
            this.multiSelect = multiSelect;
            Text = caption;
            Size = new Size(420, 360);
            StartPosition = FormStartPosition.CenterParent;
            var ok = new Button { Text = "ОК", DialogResult = DialogResult.OK, Width = 90 };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            list.CheckOnClick = multiSelect;
            list.DoubleClick += (s, e) => { if (!multiSelect && list.SelectedItem != null) { DialogResult = DialogResult.OK; Close(); } };
            Controls.Add(list);
            Controls.Add(buttons);
        }

        public void Add(ais7ListItem item, bool selected)
        {
            list.Items.Add(new Item(item), selected);
        }

        public void Add(int id, string name) => Add(new ais7ListItem(id, name), false);

        /// <summary>Добавляет объект (в списке - его текст)</summary>
        public void Add(object obj) => list.Items.Add(new Item(new ais7ListItem(list.Items.Count, obj.ToString())) { Obj = obj });

        /// <summary>Текущий объект, добавленный Add(object)</summary>
        public object SelectedObject => (list.SelectedItem as Item)?.Obj;

        /// <summary>Выбранные значения: отмеченные (при выборе нескольких) или текущее</summary>
        public ais7ListItem[] SelectedItems => multiSelect
            ? list.CheckedItems.Cast<Item>().Select(i => i.Value).ToArray()
            : list.SelectedItem == null ? new ais7ListItem[0] : new[] { ((Item)list.SelectedItem).Value };

        public ais7ListItem SelectedItem => SelectedItems.FirstOrDefault();

        /// <summary>Число значений в списке</summary>
        public int Count => list.Items.Count;

        /// <summary>Отмечает (или делает текущим) значение с кодом id</summary>
        public void Select(int id)
        {
            for (int i = 0; i < list.Items.Count; i++)
                if (((Item)list.Items[i]).Value.Id == id)
                {
                    if (multiSelect) list.SetItemChecked(i, true); else list.SelectedIndex = i;
                }
        }

        class Item
        {
            public Item(ais7ListItem value) { Value = value; }
            public ais7ListItem Value { get; }
            public object Obj { get; set; }
            public override string ToString() => Value.Name;
        }
    }
}
