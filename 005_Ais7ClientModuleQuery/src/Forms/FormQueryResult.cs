/*
 * Shows the result of a user-built query in a read-only, multi-select grid and keeps the module's
 * ribbon buttons in step with it. The constructor builds the context menu and status item and
 * hooks the module's delete and copy buttons. Show must then be called with a query manager: it
 * runs the generated SQL, builds a typed table with one column per visible query item, copies the
 * rows in, binds the grid and opens the form. Deletion, the status line, GetIssoList and closing
 * all share the private table, and closing writes the grid's visible column order back to the
 * query items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using AisModuleCore;
using AisModuleCoreUI;

using AisSysUtils;

using AisDatabaseCore;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraBars;

using DevExpress.Data;

using Ais7UI.ClientInterface;

namespace Ais7ClientModuleQuery.Forms
{
    public partial class FormQueryResult : ais7ClientModuleForm
    {
        /// <summary>
        /// Assigned only in Show; UpdateTitles and the FormClosed handler both read it.
        /// </summary>
        private ais7QueryManager qManader;

        private ContextMenuStrip cmPopup = new ContextMenuStrip();

        private ais7BarManager statusBar = null;
        private BarStaticItem toolStripStatusLabel = null;

        /// <summary>
        /// The grid is bound to this table, so removing a row from it also removes that row from
        /// the grid.
        /// </summary>
        private DataTable table = new DataTable();

        /// <summary>
        /// The result form that was activated last; the module's ribbon buttons act on it only.
        /// </summary>
        private static FormQueryResult activeResultForm = null;

        /// <summary>
        /// Number of result forms that are currently open.
        /// </summary>
        private static int openFormCount = 0;

        public FormQueryResult(aisModule module, int id)
            : base(module)
        {
            InitializeComponent();

            // Each time the form is activated, the ribbon switches to the module's page, so the
            // module's buttons act on the active result form.
            this.Activated += (sender, e) =>
            {
                activeResultForm = this;
                if(aisUICoordinator.Instance.ApplicationRibbon.SelectedPage != (module as ais7ClientModuleQuery).ModulePage)
                    aisUICoordinator.Instance.ApplicationRibbon.SelectedPage = (module as ais7ClientModuleQuery).ModulePage;
            };


            // The menu items call the same handlers as the ribbon buttons with null arguments, and
            // those handlers do not read their arguments.
            cmPopup.Items.Add("Копировать в буфер", Ais7ClientModuleQuery.Properties.Resources.copyTabeToClipboard).Click += (sender, e) =>
            {
                bCopy_ItemClick(null, null);
            };
            cmPopup.Items.Add("Удалить строки", Ais7ClientModuleQuery.Properties.Resources.delete).Click += (sender, e) =>
            {
                bDelete_ItemClick(null, null);
            };
            cmPopup.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            cmPopup.Items.Add("Выделить все записи", Ais7ClientModuleQuery.Properties.Resources.selectionAll).Click += (sender, e) =>
            {
                gridView.SelectAll();
            };
            cmPopup.Items.Add("Инвертировать выделение", Ais7ClientModuleQuery.Properties.Resources.selectionInvert).Click += (sender, e) =>
            {
                // Each data row index is turned into a row handle and its selection is inverted.
                // If nothing is left selected afterwards, the focused row is selected again; for
                // example, with 3 rows all selected, inverting clears them all and then the
                // focused row is reselected.
                for (int i = 0; i < (gridControl.DataSource as DataTable).Rows.Count; i++)
                    (gridControl.MainView as GridView).InvertRowSelection((gridControl.MainView as GridView).GetRowHandle(i));
                if ((gridControl.MainView as GridView).GetSelectedRows().Length == 0) (gridControl.MainView as GridView).SelectRow((gridControl.MainView as GridView).FocusedRowHandle);
            };

            gridControl.ContextMenuStrip = cmPopup;


            this.Icon = Ais7ClientModuleQuery.Properties.Resources.execute;

            statusBar = new ais7BarManager(this, new ais7BarManagerItem[1]);

            Text = "Результаты запроса #" + id;

            ais7ClientInterfaceControls.UpdateGridControlView(gridControl, true);
        
            this.FormClosed += FormQueryResult_FormClosed;

            (Module as ais7ClientModuleQuery).bDelete.ItemClick += bDelete_ItemClick;
            (Module as ais7ClientModuleQuery).bCopyToClpb.ItemClick += bCopy_ItemClick;


            // The label must exist before UpdateStatus runs, because UpdateStatus writes its
            // Caption.
            toolStripStatusLabel = statusBar.AddStaticItem("", default(ais7BarManagerItem));
            UpdateStatus();
        }

        /// <summary>
        /// Uses the first column whose name contains "_C_ISSO" and returns its distinct non-null
        /// values as ints, or null if there is no such column; for example, the values 5, DBNull,
        /// 5, 7 give [5, 7].
        /// </summary>
        public int[] GetIssoList()
        {
            var fieldName = table.Columns.Cast<DataColumn>().
                Where(c => c.ColumnName.Contains("_C_ISSO")).Select(c => c.ColumnName).Take(1).ToArray();
            if (fieldName == null || fieldName.Length == 0) return null;
            return table.Rows.Cast<DataRow>().Where(r => r[fieldName[0]] != DBNull.Value).
                Select(r => Convert.ToInt32(r[fieldName[0]])).Distinct().ToArray();
        }

        private void UpdateStatus()
        {
            toolStripStatusLabel.Caption = string.Format("Всего записей - {0}, выделено - {1}", table.Rows.Count, gridView.GetSelectedRows().Length);
        }
        
        private void bCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (e != null && activeResultForm != this) return;
            gridView.CopyToClipboard();
        }

        void FormQueryResult_FormClosed(object sender, FormClosedEventArgs e)
        {
            (Module as ais7ClientModuleQuery).bDelete.ItemClick -= bDelete_ItemClick;
            (Module as ais7ClientModuleQuery).bCopyToClpb.ItemClick -= bCopy_ItemClick;
            if (activeResultForm == this) activeResultForm = null;

            if (--openFormCount <= 0)
            {
                openFormCount = 0;
                (Module as ais7ClientModuleQuery).bCopyToClpb.Enabled = false;
                if ((Module as ais7ClientModuleQuery).bToTable != null) (Module as ais7ClientModuleQuery).bToTable.Enabled = false;
                if ((Module as ais7ClientModuleQuery).bToPlan != null) (Module as ais7ClientModuleQuery).bToPlan.Enabled = false;
                (Module as ais7ClientModuleQuery).bDelete.Enabled = false;
            }

            // Only visible query items whose alias still matches a grid column get ItemOrd, stored
            // as the column's 1-based visible position.
            foreach (ais7QueryItem column in qManader.QueryItems)
                if (column.Option != aisQueryColumnOptions.OptionHide)
                {
                    GridColumn col = gridView.Columns.ColumnByFieldName(column.SQLaliace);
                    if (col != null) column.ItemOrd = col.VisibleIndex + 1;
                }
        }

        private void bDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (e != null && activeResultForm != this) return;
            // The first selected handle is re-read on every pass because removing a row shifts the
            // handles and changes the selection; the loop ends once nothing is selected.
            while (gridView.GetSelectedRows().Length != 0)
            {
                int handle = gridView.GetSelectedRows()[0];
                DataRowView rv = gridView.GetRow(handle) as DataRowView;
                DataRow r = rv != null ? rv.Row : null;
                if (r != null) table.Rows.Remove(r); else gridView.UnselectRow(handle);
            }
            (Module as ais7ClientModuleQuery).bCopyToClpb.Enabled = table.Rows.Count > 0;
            if ((Module as ais7ClientModuleQuery).bToTable != null) (Module as ais7ClientModuleQuery).bToTable.Enabled &= table.Rows.Count > 0;
            if ((Module as ais7ClientModuleQuery).bToPlan != null) (Module as ais7ClientModuleQuery).bToPlan.Enabled &= table.Rows.Count > 0;
        }

        public void Show(ais7QueryManager manager)
        {
            // The SQL is generated before the try block so that the catch block can put it on the
            // clipboard.
            string SQL = manager.GenerateSQL();
            qManader = manager;

            try
            {

                DataTable data = aisAppCoordinator.Instance.GetModule<Iais7Database>().ExecSQLReader(SQL);

                

                    List<ais7QueryItem> columns = manager.QueryItems;
                    foreach (ais7QueryItem column in columns)
                    {
                        if (column.Option == aisQueryColumnOptions.OptionHide) continue;

                        // View, Min and Max keep the source column's type, Sum and Avg become
                        // double, Count becomes int, and reference views and anything else become
                        // string.
                        Type tp = typeof(string);

                        switch (column.Option)
                        {
                            case aisQueryColumnOptions.OptionView:
                            case aisQueryColumnOptions.OptionMin:
                            case aisQueryColumnOptions.OptionMax:
                                tp = aisDbDataTypeEnumerator.ToSystemType(column.Column.Column.DataType);
                                break;
                            case aisQueryColumnOptions.OptionSum:
                            case aisQueryColumnOptions.OptionAvg:
                                tp = typeof(double);
                                break;
                            case aisQueryColumnOptions.OptionCount:
                                tp = typeof(int);
                                break;
                            case aisQueryColumnOptions.OptionViewRef:
                                default:
                                    tp = typeof(string);
                                    break;
                        }

                        // Columns are added in query-item order under their aliases. The rows
                        // below are copied by position from ItemArray, so the reader's columns
                        // must match the visible items in count and order.
                        DataColumn newCol = table.Columns.Add(column.SQLaliace, tp);

                        // The |= switches ToTable and ToPlan on as soon as any visible item is the
                        // C_ISSO column and never switches them off here.
                        if ((Module as ais7ClientModuleQuery).bToTable != null) (Module as ais7ClientModuleQuery).bToTable.Enabled |= column.Column.Column.Name == "C_ISSO";
                        if ((Module as ais7ClientModuleQuery).bToPlan != null) (Module as ais7ClientModuleQuery).bToPlan.Enabled |= column.Column.Column.Name == "C_ISSO";
                    }

                    foreach (DataRow dr in data.Rows)
                        table.Rows.Add(dr.ItemArray);

                gridControl.DataSource = table;

                ais7ClientInterfaceControls.UpdateColumnsWidth(gridControl);

                (gridControl.MainView as GridView).SelectionChanged += FormQueryResult_SelectionChanged;
                (Module as ais7ClientModuleQuery).bCopyToClpb.Enabled = table.Rows.Count > 0;

                UpdateTitles();

                UpdateStatus();
                this.Show();
                openFormCount++;
            }
            catch (Exception ex)
            {
                // When the query fails, the SQL goes to the clipboard and an error box is shown,
                // and the form is not opened.
                (Module as ais7ClientModuleQuery).bDelete.ItemClick -= bDelete_ItemClick;
                (Module as ais7ClientModuleQuery).bCopyToClpb.ItemClick -= bCopy_ItemClick;
                Clipboard.SetText(SQL);
                MessageBox.Show("Ошибка при выполнении запроса: " + ex.Message, "Ошибка", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        void FormQueryResult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (Module as ais7ClientModuleQuery).bDelete.Enabled = (gridControl.MainView as GridView).GetSelectedRows().Length != 0;

            UpdateStatus();
        }

        /// <summary>
        /// The grid column index advances only for non-hidden items, which matches the order in
        /// which Show added table columns. For example, the items [A visible, B hidden, C visible]
        /// give grid columns 0 and 1 the captions of A and C.
        /// </summary>
        public void UpdateTitles()
        {
            int index = 0;
            foreach (ais7QueryItem column in qManader.QueryItems)
            {
                if (column.Option != aisQueryColumnOptions.OptionHide)
                {
                    (gridControl.MainView as GridView).Columns[index].Caption = column.Column.ToString();
                    (gridControl.MainView as GridView).Columns[index].SortMode = ColumnSortMode.Value;

                    index++;
                }
            }
        }
    }
}
