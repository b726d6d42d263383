using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisIssoCore.DefectsTree;
using AisIssoEnum;
using AisModuleCore;
using AisSysUtils;

namespace AisClientModuleIssoView.Forms
{
    /// <summary>
    /// Новая запись раздела "Материалы и изделия" (I_MATIZD): конструкция, к которой относится материал (группа и номер
    /// экземпляра конструкции этого сооружения; у ствола опоры - пролет, у проезда и тротуара - сторона). Выбор
    /// возвращается в rowItem; запись заполняет и сохраняет раздел.
    /// </summary>
    public class aisFormNewMatidz : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>Выбранная конструкция новой записи</summary>
        public class RowItem
        {
            public int c_gr_constr;
            public int n_constr;
            public int c_whe;
            public int n_ps;
        }

        public RowItem rowItem { get; } = new RowItem();

        readonly int cIsso;
        readonly aisDbTable table;
        readonly ComboBox cbConstr = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        readonly ComboBox cbPs = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        readonly ComboBox cbConstrN = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        readonly ComboBox cbWhe = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        readonly Label lPs = new Label { Text = "Пролетное строение", Dock = DockStyle.Top, Height = 18 };
        readonly Label lWhe = new Label { Text = "Сторона", Dock = DockStyle.Top, Height = 18 };
        readonly Button ok = new Button { Text = "ОК", Width = 90 };

        public aisFormNewMatidz(DataRow row, int cIsso, aisDbTable table)
        {
            this.cIsso = cIsso;
            this.table = table;
            Text = table.Caption + " - новая запись";
            Size = new Size(420, 300);
            StartPosition = FormStartPosition.CenterParent;

            var defTree = aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>();
            foreach (aisConstructCode code in Enum.GetValues(typeof(aisConstructCode)))
            {
                var node = defTree.LocateNode((int)code);
                if (node != null)
                    cbConstr.Items.Add(new aisListItem<int>((int)code, node.NGrConstr));
            }
            cbConstr.DisplayMember = "Name";
            cbPs.DisplayMember = "Name";
            cbWhe.DisplayMember = "Name";
            foreach (DataRow r in aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader($"select n_ps from i_ps where c_isso = {cIsso} order by n_ps").Rows)
                cbPs.Items.Add(new aisListItem<int>(Convert.ToInt32(r[0]), "№" + r[0]));
            foreach (var w in new[] { ais7EnumS_WHE.w_proezd_Enum_Einziges, ais7EnumS_WHE.w_proezd_Enum_Links, ais7EnumS_WHE.w_proezd_Enum_Rechts })
                cbWhe.Items.Add(new aisListItem<int>((int)w, w.GetEnumDescription()));

            cbConstr.SelectedIndexChanged += (s, e) => { showFields(); fillConstrN(); };
            cbPs.SelectedIndexChanged += (s, e) => fillConstrN();
            cbConstrN.SelectedIndexChanged += (s, e) => checkOk();
            cbWhe.SelectedIndexChanged += (s, e) => checkOk();

            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            ok.Click += (s, e) =>
            {
                rowItem.c_gr_constr = ((aisListItem<int>)cbConstr.SelectedItem).Id;
                rowItem.n_constr = Convert.ToInt32(((DataRowView)cbConstrN.SelectedItem)["id"]);
                rowItem.n_ps = cbPs.Visible && cbPs.SelectedItem != null ? ((aisListItem<int>)cbPs.SelectedItem).Id : 0;
                rowItem.c_whe = cbWhe.Visible && cbWhe.SelectedItem != null ? ((aisListItem<int>)cbWhe.SelectedItem).Id : 0;
                DialogResult = DialogResult.OK;
            };
            CancelButton = cancel;

            Controls.Add(cbWhe);
            Controls.Add(lWhe);
            Controls.Add(cbConstrN);
            Controls.Add(new Label { Text = table.Columns["n_constr"].Caption, Dock = DockStyle.Top, Height = 18 });
            Controls.Add(cbPs);
            Controls.Add(lPs);
            Controls.Add(cbConstr);
            Controls.Add(new Label { Text = table.Columns["c_gr_constr"].Caption, Dock = DockStyle.Top, Height = 18 });
            Controls.Add(buttons);

            if (row != null && row["c_gr_constr"] != DBNull.Value)
                cbConstr.SelectedItem = cbConstr.Items.Cast<aisListItem<int>>().FirstOrDefault(i => i.Id == Convert.ToInt32(row["c_gr_constr"]));
            showFields();
            checkOk();
        }

        int constrCode => cbConstr.SelectedItem == null ? -1 : ((aisListItem<int>)cbConstr.SelectedItem).Id;

        /// <summary>Пролет - у ствола опоры, сторона - у проезда и тротуара</summary>
        void showFields()
        {
            lPs.Visible = cbPs.Visible = constrCode == (int)aisConstructCode.stvol;
            lWhe.Visible = cbWhe.Visible = constrCode == (int)aisConstructCode.proezd || constrCode == (int)aisConstructCode.trotyar;
        }

        /// <summary>Экземпляры выбранной конструкции на сооружении (у ствола опоры - на выбранном пролете)</summary>
        void fillConstrN()
        {
            cbConstrN.DataSource = null;
            if (constrCode != -1 && (!cbPs.Visible || cbPs.SelectedItem != null))
            {
                var item = aisIssoPartObject_I_MATIZD.GetRItem(cIsso, constrCode, table.Columns["n_constr"].Caption,
                    cbPs.Visible ? ((aisListItem<int>)cbPs.SelectedItem).Id : -1) as DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit;
                if (item != null)
                {
                    cbConstrN.DisplayMember = item.DisplayMember;
                    cbConstrN.DataSource = ((DataTable)item.DataSource).DefaultView;
                }
            }
            checkOk();
        }

        void checkOk()
        {
            ok.Enabled = cbConstrN.SelectedItem != null && (!cbWhe.Visible || cbWhe.SelectedItem != null);
        }
    }
}
