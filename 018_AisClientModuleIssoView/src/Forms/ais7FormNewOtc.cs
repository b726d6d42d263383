using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AisDatabaseCore;
using AisIssoCore;
using AisIssoCore.IssoOTC;
using AisIssoManagementUI.IssoCalculateExt;
using AisModuleCore;

namespace AisClientModuleIssoView.Forms
{
    /// <summary>
    /// Новая запись оценки технического состояния (раздел I_OTC карточки): при открытии выполняются расчеты сооружения
    /// (027: оценка по ОДМ, безопасная скорость, рекомендации), их результаты показаны в сводке и по конструкциям (028);
    /// пользователь задает дату оценки (не раньше следующего дня после последней), оценку эксперта (по умолчанию -
    /// категория, полученная расчетом) и виды обследования.
    /// </summary>
    public class ais7FormNewOtc : DevExpress.XtraEditors.XtraForm
    {
        readonly DateTimePicker date = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };
        readonly ComboBox otcExp = list(), typobsl = list(), typDopobsl = list();
        readonly DevExpress.XtraTab.XtraTabControl results = new DevExpress.XtraTab.XtraTabControl { Dock = DockStyle.Fill };

        static ComboBox list() => new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 320 };

        public ais7FormNewOtc(string caption)
        {
            Text = caption + " - новая запись";
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
            var fields = new TableLayoutPanel { Dock = DockStyle.Top, Height = 120, ColumnCount = 2 };
            foreach (var f in new[] { Tuple.Create("Дата оценки", (Control)date), Tuple.Create("Оценка эксперта", (Control)otcExp),
                Tuple.Create("Вид обследования", (Control)typobsl), Tuple.Create("Дополнительное обследование", (Control)typDopobsl) })
            {
                fields.Controls.Add(new Label { Text = f.Item1, AutoSize = true, Anchor = AnchorStyles.Left });
                fields.Controls.Add(f.Item2);
            }
            var ok = new Button { Text = "ОК", DialogResult = DialogResult.OK, Width = 90 };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(results);
            Controls.Add(fields);
            Controls.Add(buttons);
        }

        /// <summary>Расчеты сооружения, выполненные для новой записи (сохраняются вызывающим на ее дату)</summary>
        public List<ais7IssoCalculate> ClcObjects { get; private set; } = new List<ais7IssoCalculate>();

        public DateTime DataOtc => date.Value.Date;
        public object OtcExp => otcExp.SelectedValue ?? DBNull.Value;
        public object Typobsl => typobsl.SelectedValue ?? DBNull.Value;
        public object TypDopobsl => typDopobsl.SelectedValue ?? DBNull.Value;

        /// <summary>
        /// Выполняет расчеты сооружения и показывает их результаты; false - один из расчетов не выполнен
        /// </summary>
        /// <param name="minDate">Наименьшая дата новой оценки</param>
        public bool Init(int cIsso, DateTime minDate)
        {
            ClcObjects = ais7IssoCalculate.GetObjects(cIsso, ais7IssoCalculate.ClcGroup.I_OTC);
            bool executed = true;
            foreach (var clc in ClcObjects)
                executed &= clc.Execute(true);
            if (!executed)
                return false;

            date.MinDate = minDate > DateTimePicker.MinimumDateTime ? minDate.Date : DateTimePicker.MinimumDateTime;
            date.Value = DateTime.Today > date.MinDate ? DateTime.Today : date.MinDate;
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            fill(otcExp, db.GetTable("S_OTC_EXP"));
            fill(typobsl, db.GetTable("S_TYPOBSL"));
            fill(typDopobsl, db.GetTable("S_TYPOBSL"));
            var miit = ClcObjects.OfType<ais7IssoOtcMIIT>().FirstOrDefault();
            if (miit != null && miit.IssoKat.IsValueExist(ais7ICValueType.Calculate, ais7ICDefValueType.All))
                select(otcExp, miit.IssoKat[ais7ICValueType.Calculate, ais7ICDefValueType.All]);

            var summary = results.TabPages.Add(ais7IssoCalculate.SummaryControlCaption);
            summary.Controls.Add(aisIssoCalculateUI.GetSummaryControl(cIsso, ClcObjects.ToArray(), false));
            var details = aisIssoCalculateUI.DetailsControl;
            results.TabPages.Add(ais7IssoCalculate.DetailsControlCaptions[0]).Controls.Add(details);
            foreach (var clc in ClcObjects)
                aisIssoCalculateUI.Create(clc).AddDetailsToControl(new[] { details });
            return true;
        }

        // справочник: первый столбец - код, второй - наименование; без выбора
        static void fill(ComboBox box, DataTable table)
        {
            box.DisplayMember = table.Columns[1].ColumnName;
            box.ValueMember = table.Columns[0].ColumnName;
            box.DataSource = table;
            box.SelectedIndex = -1;
        }

        static void select(ComboBox box, object code)
        {
            var table = (DataTable)box.DataSource;
            var row = table.Rows.Cast<DataRow>().FirstOrDefault(r => Convert.ToInt64(r[0]) == Convert.ToInt64(code));
            if (row != null)
                box.SelectedIndex = table.Rows.IndexOf(row);
        }
    }
}
