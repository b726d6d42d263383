using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using AisDatabaseCore;
using AisIssoCore.DefectsTree;
using AisModuleCore;

namespace Ais7IssoInfoView
{
    /// <summary>
    /// Информация о техническом состоянии сооружения: наименование, последняя оценка состояния и
    /// перечень дефектов (с местом, параметрами, категориями и ремонтной работой)
    /// </summary>
    public class ais7IssoInfoView : Form
    {
        public int CIsso { get; }
        /// <summary>Дефекты сооружения</summary>
        public ListView DefectList { get; } = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        /// <summary>Наименование и оценка состояния</summary>
        public Label IssoLabel { get; } = new Label { Dock = DockStyle.Top, Height = 48, Padding = new Padding(6) };

        public ais7IssoInfoView(aisModule module, int cIsso)
        {
            CIsso = cIsso;
            Text = "Информация о сооружении";
            Size = new Size(900, 500);
            StartPosition = FormStartPosition.CenterParent;
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            string descr = Convert.ToString(db.ExecSQLReader("select IssoDescrUser(@c_isso)",
                new[] { new aisDbParam { PName = "c_isso", PType = aisDbDataType.db_integer, PValue = cIsso } }).Rows[0][0]);
            DataRow otc = null;
            foreach (DataRow r in db.GetTable("I_OTC", cIsso).Select("", "data_otc desc"))
            {
                otc = r;
                break;
            }
            IssoLabel.Text = descr + Environment.NewLine + (otc == null ? "Оценка состояния не выполнялась"
                : string.Format("Оценка состояния от {0:d}: {1}", otc["data_otc"], otc["otc_exp"] == DBNull.Value ? "" : db.GetReferenceTableValue("S_OTC_EXP", Convert.ToInt32(otc["otc_exp"]))));

            DefectList.Columns.Add("№", 40);
            DefectList.Columns.Add("Дефект", 220);
            DefectList.Columns.Add("Место", 180);
            DefectList.Columns.Add("Параметры", 160);
            DefectList.Columns.Add("Категории", 90);
            DefectList.Columns.Add("Ремонтная работа", 180);
            foreach (aisIssoDefect d in aisIssoDefect.Create(cIsso, "true"))
                DefectList.Items.Add(new ListViewItem(new[] { d.NDef.ToString(), d.NDefect, d.Location, d.Params, d.Category, d.RemontInfo }));

            var close = new Button { Text = "Закрыть", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            CancelButton = close;
            Controls.Add(DefectList);
            Controls.Add(IssoLabel);
            Controls.Add(close);
        }
    }
}
