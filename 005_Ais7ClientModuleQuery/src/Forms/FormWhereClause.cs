/*
 * The criterion dialog of the query designer: a double click (or a menu command) on a criteria cell
 * of a field row opens it for the item's where condition at whereIndex (an existing one is edited, the
 * empty last column adds one). The user picks the kind of condition and types the values ('; ' between
 * several) or picks them from the column's distinct values, which the SQL the designer passes returns
 * (column 0 the value, a second column its reference text). OK parses the text by the column's type and,
 * when the values fit the kind, writes the condition into the item's WhereItems. With a kind given by a
 * menu command the condition is written at once when it needs no values (or keeps valid old ones).
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using AisDatabaseCore;
using AisModuleCore;
using AisQueryCore;

namespace Ais7ClientModuleQuery.Forms
{
    public class FormWhereClause : Form
    {
        readonly aisQueryItem item;
        readonly int whereIndex;
        readonly string sql;
        readonly ComboBox cbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        readonly TextBox tbValue = new TextBox { Dock = DockStyle.Top };
        readonly Label lHint = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 32 };
        readonly ListBox lbValues = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        /// <summary>Условие, которое правит окно</summary>
        public aisQueryItemWhereItem WhereItem { get; private set; }

        public FormWhereClause(ais7ClientModuleQuery module, string sql, aisQueryItem item, int whereIndex, ais7QueryColumnWhereType? whereType)
        {
            this.item = item;
            this.whereIndex = whereIndex;
            this.sql = sql;
            var old = whereIndex < item.WhereItems.Count ? item.WhereItems[whereIndex] : null;
            WhereItem = new aisQueryItemWhereItem(item, whereType ?? old?.WhereType ?? ais7QueryColumnWhereType.WhereEq);
            if (old != null) WhereItem.Values.AddRange(old.Values);
            if (whereType != null && WhereItem.IsValueValid) Store();

            Text = "Условие отбора: " + item.Column;
            Width = 420; Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            var bOk = new Button { Text = "OK", Dock = DockStyle.Right };
            var bCancel = new Button { Text = "Отмена", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.AddRange(new Control[] { bOk, bCancel });
            Controls.AddRange(new Control[] { lbValues, new Label { Text = "Значения в базе данных:", Dock = DockStyle.Top }, lHint, tbValue, cbType, buttons });
            AcceptButton = bOk; CancelButton = bCancel;

            foreach (var t in AisSysUtils.aisEnum.GetList<ais7QueryColumnWhereType>()) cbType.Items.Add(t);
            cbType.DisplayMember = "Description";
            cbType.SelectedItem = cbType.Items.Cast<AisSysUtils.aisListItem<ais7QueryColumnWhereType>>().First(t => t.Value == WhereItem.WhereType);
            cbType.SelectedIndexChanged += (s, e) => ShowType();
            tbValue.Text = WhereItem.ValueToString();
            tbValue.KeyPress += (s, e) => e.Handled = !char.IsControl(e.KeyChar) && !WhereItem.IsKeyValid(e.KeyChar);
            lbValues.DoubleClick += (s, e) => PickValue();
            bOk.Click += (s, e) => Accept();
            ShowType();
        }

        void ShowType()
        {
            WhereItem.WhereType = ((AisSysUtils.aisListItem<ais7QueryColumnWhereType>)cbType.SelectedItem).Value;
            lHint.Text = WhereItem.EditorHint;
            tbValue.Enabled = WhereItem.EditorHint != null;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // the column's distinct values under the other criteria of the query
            DataTable values = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(sql);
            lbValues.DisplayMember = values.Columns[values.Columns.Count - 1].ColumnName;
            lbValues.DataSource = values;
        }

        void PickValue()
        {
            if (!(lbValues.SelectedItem is DataRowView row) || row[0] == DBNull.Value || !tbValue.Enabled) return;
            var v = Convert.ToString(row[0]);
            bool several = WhereItem.WhereType == ais7QueryColumnWhereType.WhereIn || WhereItem.WhereType == ais7QueryColumnWhereType.WhereNotIn || WhereItem.WhereType == ais7QueryColumnWhereType.WhereBetween;
            tbValue.Text = several && tbValue.Text.Length > 0 ? tbValue.Text + ";" + v : v;
        }

        void Accept()
        {
            WhereItem.Parse(tbValue.Enabled ? tbValue.Text : "");
            if (!WhereItem.IsValueValid)
            {
                MessageBox.Show(WhereItem.EditorHint ?? "Неверное значение условия", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Store();
            DialogResult = DialogResult.OK;
        }

        void Store()
        {
            if (whereIndex < item.WhereItems.Count) item.WhereItems[whereIndex] = WhereItem;
            else item.WhereItems.Add(WhereItem);
        }
    }
}
