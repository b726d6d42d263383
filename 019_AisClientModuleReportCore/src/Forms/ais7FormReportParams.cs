using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Ais7Utils;

namespace AisClientModuleReportCore.Forms
{
    /// <summary>
    /// Выбор частей отчета: список с флажками (отмечены выбранные по умолчанию), результат — отмеченные элементы
    /// </summary>
    public class ais7FormReportParams : XtraForm
    {
        readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        readonly bool multiSelect, allowEmpty;

        /// <param name="multiSelect">можно отметить несколько элементов</param>
        /// <param name="allowEmpty">можно не отметить ни одного</param>
        public ais7FormReportParams(IEnumerable<ais7ListItem> items, bool multiSelect, bool allowEmpty)
        {
            this.multiSelect = multiSelect;
            this.allowEmpty = allowEmpty;
            Text = "Параметры отчета";
            StartPosition = FormStartPosition.CenterParent;
            foreach (var item in items)
                list.Items.Add(item, item.SelectedByDefault);
            var ok = new Button { Text = "Сформировать", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            list.ItemCheck += (s, e) =>
            {
                if (!multiSelect && e.NewValue == CheckState.Checked)
                    for (int i = 0; i < list.Items.Count; i++)
                        if (i != e.Index) list.SetItemChecked(i, false);
                BeginInvoke(new MethodInvoker(() => ok.Enabled = allowEmpty || list.CheckedItems.Count > 0));
            };
            ok.Enabled = allowEmpty || list.CheckedItems.Count > 0;
            Controls.AddRange(new Control[] { list, ok });
            AcceptButton = ok;
        }

        public ais7ListItem[] SelectedItems => list.CheckedItems.Cast<ais7ListItem>().ToArray();
    }
}
