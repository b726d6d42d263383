using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AisModuleCore;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

namespace Ais7UI.Forms
{
    /// <summary>
    /// Ввод значений новой записи: строки сетки - поля, которые нужно заполнить; по "ОК" значения
    /// переносятся в запись (строку таблицы) по имени поля
    /// </summary>
    public class ais7AddRecordForm : DevExpress.XtraEditors.XtraForm
    {
        public VGridControl vGridControlData { get; } = new VGridControl { Dock = DockStyle.Fill };
        readonly aisModule module;
        DataRow row;

        public ais7AddRecordForm(aisModule module)
        {
            this.module = module;
            Size = new Size(520, 360);
            StartPosition = FormStartPosition.CenterParent;
            var ok = new Button { Text = "ОК", DialogResult = DialogResult.OK, Width = 90 };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(vGridControlData);
            Controls.Add(buttons);
            FormClosing += (s, e) => { if (DialogResult == DialogResult.OK) e.Cancel = !Apply(); };
        }

        /// <summary>Показывает форму для заполнения записи row</summary>
        public DialogResult ShowDialog(IWin32Window owner, DataRow row)
        {
            this.row = row;
            return ShowDialog(owner);
        }

        /// <summary>Переносит значения строк в запись (false - значение не подходит к полю)</summary>
        public bool Apply()
        {
            vGridControlData.CloseEditor();
            if (row == null) return true;
            foreach (BaseRow category in vGridControlData.Rows)
                foreach (BaseRow r in category.ChildRows)
                    if (r is EditorRow && row.Table.Columns.Contains(r.Properties.FieldName))
                    {
                        try
                        {
                            object value = r.Properties.Value;
                            var column = row.Table.Columns[r.Properties.FieldName];
                            row[column] = value == null || value is string s && s == "" && column.DataType != typeof(string)
                                ? DBNull.Value : column.DataType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, column.DataType);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(this, string.Format("Неверное значение поля \"{0}\": {1}", r.Properties.Caption, ex.Message), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                    }
            return true;
        }
    }
}
