using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ais7Price;

namespace AisClientModuleIssoView.Forms
{
    /// <summary>
    /// Объемы работ плана содержания, определенные по данным сооружения (012 ais7RemWorkVolume): список работ с
    /// найденными объемами; при подтверждении объемы переносятся в план.
    /// </summary>
    public class ais7FormCalcVolume : DevExpress.XtraEditors.XtraForm
    {
        readonly Dictionary<int, double> volumes = new Dictionary<int, double>();
        readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        readonly Button ok = new Button { Text = "ОК", DialogResult = DialogResult.OK, Width = 90 };

        public ais7FormCalcVolume(bool readOnly)
        {
            Text = "Определение объемов работ";
            Size = new Size(640, 400);
            StartPosition = FormStartPosition.CenterParent;
            list.Columns.Add("Работа", 420);
            list.Columns.Add("Объем", 90);
            list.Columns.Add("Примечание", 100);
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            ok.Enabled = !readOnly;
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(list);
            Controls.Add(buttons);
        }

        /// <summary>
        /// Объемы работ плана (в порядке работ), для которых они определяются; false - ни одного
        /// </summary>
        public bool Init(int cIsso, DataTable plan, Dictionary<int, int> ordering)
        {
            var works = plan.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted)
                .Select(r => Convert.ToInt32(r["c_rem"])).Distinct()
                .OrderBy(c => ordering.ContainsKey(c) ? ordering[c] : c);
            foreach (int cRem in works)
            {
                bool aprox;
                double vol = ais7RemWorkVolume.GetVolume(cIsso, cRem, out aprox);
                if (double.IsNaN(vol)) continue;
                volumes[cRem] = vol;
                DataRow row = plan.Select("c_rem = " + cRem).First();
                string name = plan.Columns.Contains("n_rem") ? row["n_rem"].ToString() : cRem.ToString();
                list.Items.Add(new ListViewItem(new[] { name, vol.ToString("F0"), aprox ? "примерно" : "" }));
            }
            return volumes.Count > 0;
        }

        /// <summary>Определенные объемы по кодам работ</summary>
        public Dictionary<int, double> GetVolumes() => volumes;
    }
}
