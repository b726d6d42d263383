using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Ais7ReportCore;
using AisModuleCore;
using AisModuleCoreUI;

namespace AisClientModuleReportCore.Forms
{
    /// <summary>
    /// Выбор отчета из найденных в сборках (кроме скрытых) и его запуск по сооружениям активного модуля
    /// </summary>
    public class ais7FormReports : XtraForm
    {
        readonly ListBox list = new ListBox { Dock = DockStyle.Fill };

        ais7FormReports(aisReportInList[] reports)
        {
            Text = "Отчеты";
            StartPosition = FormStartPosition.CenterParent;
            var description = new Label { Dock = DockStyle.Bottom, Height = 40 };
            var ok = new Button { Text = "Сформировать", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            // отчеты по группам: заголовок группы (описание вида отчета), под ним ее отчеты
            foreach (var group in reports.GroupBy(r => r.ReportAttrib.ReportType))
            {
                list.Items.Add("— " + AisSysUtils.aisEnum.GetEnumDescription(group.Key) + " —");
                list.Items.AddRange(group.ToArray());
            }
            list.SelectedIndexChanged += (s, e) => description.Text = Selected?.ReportAttrib.Description;
            list.DoubleClick += (s, e) => DialogResult = DialogResult.OK;
            list.SelectedIndex = 1;
            Controls.AddRange(new Control[] { list, description, ok });
            AcceptButton = ok;
        }

        aisReportInList Selected => list.SelectedItem as aisReportInList;

        public static void ShowForm()
        {
            int[] issoList = aisUICoordinator.Instance.ActiveIssoList;
            var reports = ais7ReportBase.GetReports(issoList.Length > 0).Where(r => r.ReportAttrib.ReportType != aisReportType.Hidden)
                .OrderBy(r => r.ReportAttrib.ReportType).ThenBy(r => r.ReportAttrib.Order).ToArray();
            if (reports.Length == 0)
            {
                MessageBox.Show("Нет отчетов, доступных для выбранных сооружений", "Отчеты");
                return;
            }
            using (var form = new ais7FormReports(reports))
                if (form.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK && form.Selected != null)
                    ais7ClientModuleReport.StartReport((ais7ReportBase)Activator.CreateInstance(aisAppCoordinator.GetType(form.Selected.ReportTypeAsStr)), new ais7ReportParams(issoList));
        }
    }
}
