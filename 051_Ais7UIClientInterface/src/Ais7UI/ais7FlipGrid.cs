using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraVerticalGrid;

namespace Ais7UI
{
    /// <summary>
    /// Таблица, показываемая вертикально (поля строками, записи столбцами) или горизонтально (записи строками);
    /// Flip переключает вид. Обе сетки показывают одну таблицу, каждая через свой BindingSource.
    /// </summary>
    public class ais7FlipGrid : UserControl
    {
        readonly VGridControl vGrid = new VGridControl { Dock = DockStyle.Fill };
        readonly GridControl gGrid = new GridControl { Dock = DockStyle.Fill };
        ais7VGridControlView viewType = ais7VGridControlView.Vertical;
        string filter = "";

        public ais7FlipGrid()
        {
            Controls.Add(vGrid);
            Controls.Add(gGrid);
            gGrid.Visible = false;
        }

        /// <summary>Вертикальная сетка</summary>
        public VGridControl VerticalGrid => vGrid;

        /// <summary>Горизонтальная сетка</summary>
        public GridControl HorizontalGrid => gGrid;

        /// <summary>Вид горизонтальной сетки</summary>
        public GridView HorizontalGridView => gGrid.MainView as GridView;

        /// <summary>Текущий вид</summary>
        public ais7VGridControlView ViewType => viewType;

        /// <summary>Разрешено ли переключение вида</summary>
        public bool FlipEnabled { get; set; } = true;

        /// <summary>Выбор нескольких записей</summary>
        public bool MultiSelect
        {
            get => gGrid.MultiSelect;
            set => gGrid.MultiSelect = value;
        }

        /// <summary>Источник данных текущего вида</summary>
        public BindingSource DataSource => (viewType == ais7VGridControlView.Vertical ? vGrid.DataSource : gGrid.DataSource) as BindingSource;

        IEnumerable<BindingSource> sources => new[] { vGrid.DataSource as BindingSource, gGrid.DataSource as BindingSource }.Where(s => s != null);

        /// <summary>Фильтр записей обеих сеток</summary>
        public string Filter
        {
            get => filter;
            set
            {
                filter = value ?? "";
                foreach (var s in sources) s.Filter = filter;
            }
        }

        /// <summary>Текущая запись</summary>
        public DataRow FocusedRecord
        {
            get => (DataSource?.Current as DataRowView)?.Row;
            set
            {
                if (value == null) return;
                foreach (var s in sources)
                    for (int i = 0; i < s.Count; i++)
                        if ((s[i] as DataRowView)?.Row == value) { s.Position = i; break; }
                if (viewType == ais7VGridControlView.Vertical) vGrid.FocusedRecord = vGridPosition;
                else HorizontalGridView.FocusedRowHandle = (gGrid.DataSource as BindingSource)?.Position ?? -1;
            }
        }

        int vGridPosition => (vGrid.DataSource as BindingSource)?.Position ?? 0;

        /// <summary>Выбранные записи (в вертикальном виде - текущая)</summary>
        public DataRow[] SelectedRecords
        {
            get
            {
                if (viewType == ais7VGridControlView.Horizontal)
                {
                    var rows = gGrid.SelectedRows.Cast<DataGridViewRow>().Select(r => (r.DataBoundItem as DataRowView)?.Row).Where(r => r != null).ToArray();
                    if (rows.Length > 0) return rows;
                }
                var row = FocusedRecord;
                return row == null ? new DataRow[0] : new[] { row };
            }
        }

        /// <summary>Индекс столбца горизонтальной сетки по имени поля</summary>
        public int HColumnIndex(string fieldName)
        {
            var column = HorizontalGridView.Columns[fieldName];
            return column == null ? -1 : column.AbsoluteIndex;
        }

        /// <summary>Переключает вид, сохраняя текущую запись</summary>
        public void Flip()
        {
            if (!FlipEnabled) return;
            var row = FocusedRecord;
            CloseEditor();
            viewType = viewType == ais7VGridControlView.Vertical ? ais7VGridControlView.Horizontal : ais7VGridControlView.Vertical;
            vGrid.Visible = viewType == ais7VGridControlView.Vertical;
            gGrid.Visible = !vGrid.Visible;
            FocusedRecord = row;
        }

        public void CloseEditor()
        {
            vGrid.CloseEditor();
            HorizontalGridView.CloseEditor();
        }

        public void DoEnabled(bool value)
        {
            vGrid.Enabled = value;
            gGrid.Enabled = value;
        }

        public void BeginUpdate() { vGrid.BeginUpdate(); gGrid.BeginUpdate(); }
        public void EndUpdate() { vGrid.EndUpdate(); gGrid.EndUpdate(); }
        public void BeginDataUpdate() => vGrid.BeginDataUpdate();
        public void EndDataUpdate() => vGrid.EndDataUpdate();

        public override void Refresh()
        {
            base.Refresh();
            vGrid.Refresh();
            gGrid.Refresh();
        }

        public new void Invalidate()
        {
            base.Invalidate(true);
        }
    }
}
