using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ais7IssoManagement.IssoCheck;
using AisModuleCoreUI;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

namespace AisIssoManagementUI.IssoCheck
{
    /// <summary>
    /// Предупреждения о данных сооружения (проверки ais7Warning): кнопка на ленте с их числом и список,
    /// из которого предупреждение, допускающее исправление, исправляется (aisWarningFix)
    /// </summary>
    public class aisWarningUI
    {
        /// <summary>Проверки сооружения</summary>
        public ais7Warning warningItem { get; }

        readonly BarButtonItem button = new BarButtonItem { Caption = "Предупреждения", Hint = "Список предупреждений о данных сооружения" };
        string nodeName;

        public aisWarningUI(ais7Warning warning)
        {
            warningItem = warning;
            button.ItemClick += (s, e) => ShowForm(aisUICoordinator.Instance?.ApplicationForm);
        }

        /// <summary>Предупреждения раздела (null - все)</summary>
        public List<ais7WarningItem> Messages(string tableName)
        {
            return warningItem.Items.Where(i => tableName == null || string.Equals(i.GrKod, tableName, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>Выполняет проверки заново и обновляет кнопку</summary>
        public bool Refresh()
        {
            bool any = warningItem.Refresh();
            UpdateButton(nodeName);
            return any;
        }

        /// <summary>Кнопка на ленте</summary>
        public BarButtonItem GetButtonItem(RibbonPageGroup group)
        {
            group?.ItemLinks.Add(button);
            return button;
        }

        /// <summary>Число предупреждений на кнопке: всего и для раздела</summary>
        public void UpdateButton(string tableName)
        {
            nodeName = tableName;
            int all = warningItem.Items.Count, part = tableName == null ? all : Messages(tableName).Count;
            button.Caption = all == 0 ? "Предупреждений нет" : tableName == null || part == all
                ? string.Format("Предупреждения ({0})", all) : string.Format("Предупреждения ({0} из {1})", part, all);
        }

        /// <summary>Список показывает предупреждения раздела (null - все)</summary>
        public void ShowAllMessages(string tableName)
        {
            UpdateButton(tableName);
        }

        /// <summary>
        /// Список предупреждений: раздел, сообщение, пояснение; "Исправить" - для допускающих исправление
        /// </summary>
        public Form CreateForm()
        {
            var form = new Form { Text = "Предупреждения", Size = new Size(800, 400), StartPosition = FormStartPosition.CenterParent };
            var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false };
            list.Columns.Add("Раздел", 180);
            list.Columns.Add("Предупреждение", 380);
            list.Columns.Add("Пояснение", 200);
            var fix = new Button { Text = "Исправить", Dock = DockStyle.Bottom, Enabled = false };
            Action fill = () =>
            {
                list.Items.Clear();
                foreach (var item in Messages(nodeName).Count > 0 ? Messages(nodeName) : warningItem.Items)
                    list.Items.Add(new ListViewItem(new[] { item.GrName, item.Text, item.ExText ?? "" }) { Tag = item });
            };
            list.SelectedIndexChanged += (s, e) => fix.Enabled = list.SelectedItems.Count == 1 && ((ais7WarningItem)list.SelectedItems[0].Tag).CanFix;
            fix.Click += (s, e) =>
            {
                var item = (ais7WarningItem)list.SelectedItems[0].Tag;
                if (aisWarningFix.DoFix(item))
                {
                    Refresh();
                    fill();
                }
            };
            fill();
            form.Controls.Add(list);
            form.Controls.Add(fix);
            return form;
        }

        public void ShowForm(IWin32Window owner)
        {
            using (var form = CreateForm())
                form.ShowDialog(owner);
        }
    }
}
