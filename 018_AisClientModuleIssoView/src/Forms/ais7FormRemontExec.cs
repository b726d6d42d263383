using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AisDatabaseCore;
using AisModuleCore;

namespace AisClientModuleIssoView.Forms
{
    /// <summary>
    /// Выполнение (или отмена выполнения) выбранных ремонтных работ сооружения: дата выполнения, список работ и
    /// дефектов, которые они устраняют. При подтверждении дата выполнения записывается работам (при отмене - снимается)
    /// и устраняемым дефектам.
    /// </summary>
    public class ais7FormRemontExec : DevExpress.XtraEditors.XtraForm
    {
        readonly int[] remIds;
        readonly aisIssoPartObject_I_REMONT owner;
        readonly bool exec;
        readonly DateTime minDate;
        readonly DateTimePicker date = new DateTimePicker { Format = DateTimePickerFormat.Short, Dock = DockStyle.Top };
        readonly ListBox list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        int[] defects;

        /// <summary>Дата выполнения работ</summary>
        public DateTime ExecDate => date.Value.Date;

        public ais7FormRemontExec(int[] remIds, aisIssoPartObject_I_REMONT owner, bool exec, DateTime minDate)
        {
            this.remIds = remIds;
            this.owner = owner;
            this.exec = exec;
            this.minDate = minDate;
            Text = exec ? "Выполнение ремонтных работ" : "Отмена выполнения ремонтных работ";
            Size = new Size(560, 380);
            StartPosition = FormStartPosition.CenterParent;

            defects = exec ? owner.DefListToFix : owner.DefListToUnFix;
            foreach (int n in remIds)
                list.Items.Add(owner.RemInfo(n));
            if (defects.Length > 0)
                list.Items.Add(exec ? "Будут устранены дефекты:" : "Будут восстановлены дефекты:");
            foreach (int n in defects)
            {
                var def = owner.DefInfo(n);
                list.Items.Add(def != null ? $"  №{n}. {def.NDefect}" : $"  №{n}");
            }

            date.Value = DateTime.Today;
            date.Enabled = exec;
            var ok = new Button { Text = "ОК", Width = 90 };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            ok.Click += (s, e) =>
            {
                if (exec && ExecDate < minDate.Date)
                {
                    MessageBox.Show($"Дата выполнения работ не может быть раньше даты последнего изменения устраняемых дефектов ({minDate:dd.MM.yyyy})",
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                DialogResult = DialogResult.OK;
            };
            CancelButton = cancel;
            Controls.Add(list);
            Controls.Add(date);
            Controls.Add(buttons);
        }

        /// <summary>
        /// Запись выполнения в базу при подтверждении: дата выполнения работ и устраняемых ими дефектов
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel || DialogResult != DialogResult.OK) return;
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            object value = exec ? (object)ExecDate : DBNull.Value;

            DataTable remonts = db.GetTable("I_REMONT", owner.CIsso);
            foreach (DataRow row in remonts.Rows.Cast<DataRow>().Where(r => remIds.Contains(Convert.ToInt32(r["n_rem"]))))
                row["datef"] = value;
            DataTable defTable = db.GetTable("I_DEFECT", owner.CIsso);
            foreach (DataRow row in defTable.Rows.Cast<DataRow>().Where(r => defects.Contains(Convert.ToInt32(r["n_def"]))))
                row["datef"] = value;
            if (db.UpdateData(remonts) == int.MinValue || (defects.Length > 0 && db.UpdateData(defTable) == int.MinValue))
            {
                MessageBox.Show("Не удалось сохранить выполнение ремонтных работ", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }
    }
}
