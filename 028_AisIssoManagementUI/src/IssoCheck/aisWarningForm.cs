using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ais7IssoManagement.IssoCheck;
using AisModuleCore;

namespace AisIssoManagementUI.IssoCheck
{
    /// <summary>
    /// Перечень сообщений (предупреждений) модуля: раздел, сообщение, пояснение
    /// </summary>
    public class aisWarningForm : Form
    {
        public aisModule Module { get; }
        public int CIsso { get; }

        public aisWarningForm(aisModule module, int cIsso, List<ais7WarningItem> items)
        {
            Module = module;
            CIsso = cIsso;
            Text = "Предупреждения";
            Size = new Size(800, 400);
            StartPosition = FormStartPosition.CenterParent;
            var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("Раздел", 180);
            list.Columns.Add("Сообщение", 400);
            list.Columns.Add("Пояснение", 180);
            foreach (var item in items)
                list.Items.Add(new ListViewItem(new[] { item.GrName, item.Text, item.ExText ?? "" }) { Tag = item });
            Controls.Add(list);
        }
    }
}
