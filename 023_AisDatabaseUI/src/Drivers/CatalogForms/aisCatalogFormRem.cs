namespace AisDatabaseUI.Drivers.CatalogForms
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using AisDatabaseCore;
    using AisDatabaseCore.Drivers;
    using AisModuleCore;
    using AisModuleCoreUI;
    using AisSysUtils;

    /// <summary>
    /// Каталог работ (S_REM) для выбора: список работ базы данных (fn_s_rem драйвера S_REM); в режиме выбора нескольких
    /// значений работы отмечаются, в остальных выбирается одна (при выборе работы к дефекту - предложенная для него).
    /// Так же выбирается из других каталогов (catalog): код и наименование - первые два поля запроса драйвера таблицы.
    /// </summary>
    [DriverForm(driverType = typeof(aisDataTableDriver_S_REM))]
    public class aisCatalogFormRem : ais7ClientModuleForm, IaisCatalogForm
    {
        readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        readonly bool multiSelect;
        protected string catalog = "S_REM";

        public aisCatalogFormRem(aisModule module, ais7CatalogFormMode mode) : base(module)
        {
            multiSelect = mode == ais7CatalogFormMode.Multiselect;
            Text = "Выбор работ";
            Size = new Size(600, 420);
            StartPosition = FormStartPosition.CenterParent;
            list.CheckOnClick = multiSelect;
            var ok = new Button { Text = "ОК", DialogResult = DialogResult.OK, Width = 90 };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            list.DoubleClick += (s, e) => { if (!multiSelect && list.SelectedItem != null) { DialogResult = DialogResult.OK; Close(); } };
            Controls.Add(list);
            Controls.Add(buttons);
        }

        public void Init(object[] paramList)
        {
            // при выборе работы к дефекту второй параметр - работа, предложенная для дефекта
            Init(paramList != null && paramList.Length > 1 && paramList[1] is int ? (int)paramList[1] : 0, null);
        }

        public void Init(int curValue, DataRow curRow)
        {
            aisDataTableDriver driver = aisDataTableDriver.Create(catalog);
            DataTable works = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(driver.GetSql().ToString());
            list.Items.Clear();
            foreach (DataRow row in works.Rows)
            {
                int id = Convert.ToInt32(row[0]);
                list.Items.Add(new aisListItem<int>(id, row[1].ToString()));
                if (id == curValue) list.SelectedIndex = list.Items.Count - 1;
            }
        }

        /// <summary>Отмечает работу (выбор нескольких) или делает ее текущей</summary>
        public void Select(int cRem)
        {
            for (int i = 0; i < list.Items.Count; i++)
                if (((aisListItem<int>)list.Items[i]).Id == cRem)
                {
                    if (multiSelect) list.SetItemChecked(i, true); else list.SelectedIndex = i;
                }
        }

        public aisListItem<int>[] SelectedItems => multiSelect
            ? list.CheckedItems.Cast<aisListItem<int>>().ToArray()
            : list.SelectedItem == null ? new aisListItem<int>[0] : new[] { (aisListItem<int>)list.SelectedItem };
    }
}
