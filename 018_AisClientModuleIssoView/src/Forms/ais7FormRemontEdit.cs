/*
 * Edits the works recorded in i_rem_plan for the structures currently picked in the client. The
 * grid shows one row per work, with a count of how many of those structures carry it. InitIssoList
 * must run first: it loads the structure ids into IssoList and calls RefreshRemList, which reloads
 * the grid and rebuilds the work-type and construction-group filter lists. The Add and Delete
 * buttons insert or remove i_rem_plan rows for every listed structure and then reload. The docked
 * cycle panel writes per-month cycle counts for the selected works and recalculates prices, while
 * the filter combos narrow the grid through its BindingSource and the name box through the grid's
 * own column filter.
 */
using AisConfig;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AisDatabaseCore;
using AisDatabaseCore.Drivers;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using AisModuleCore;
using AisModuleCoreUI;
using Ais7UI.ClientInterface;
using AisDatabaseUI;
using AisDatabaseUI.Drivers.CatalogForms;
using System.Reflection;
using Ais7Price;

namespace AisClientModuleIssoView.Forms
{
    public partial class ais7FormRemontEdit : ais7ClientModuleForm
    {
        private ContextMenuStrip contextMenuStripFormula;
        private ToolStripMenuItem tsmCut;
        private ToolStripMenuItem tsmCopy;
        private ToolStripMenuItem tsmPaste;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem toolStripMenuItem7;
        private ToolStripMenuItem toolStripMenuItem8;
        private ToolStripMenuItem toolStripMenuItem9;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem toolStripMenuItem10;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;


        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraEditors.LabelControl labelIssoCount;
        private DevExpress.XtraGrid.GridControl gcWork;
        private DevExpress.XtraGrid.Views.Grid.GridView gvWorks;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnIndUnit;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnIndComment;
        /// <summary>
        /// Shared database access used by every query in the form; it is fetched from the app
        /// coordinator inside the constructor.
        /// </summary>
        protected IaisDatabase database = null;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;

        private DevExpress.XtraBars.Docking.DockPanel dockPanelCycle;
        private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
        private Panel panel1;
        private Panel panel2;
        private DevExpress.XtraVerticalGrid.VGridControl vGridControlCycle;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit riSpinEditN;
        private DevExpress.XtraVerticalGrid.Rows.CategoryRow categoryRowCycle;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow1;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow2;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow3;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow4;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow5;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow6;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow7;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow8;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow9;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow10;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow11;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow12;
        private DevExpress.XtraEditors.SimpleButton buttonApply;
        private DevExpress.XtraBars.Docking.AutoHideContainer hideContainerRight;
        private Panel panel5;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TextEdit teNameFilter;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ComboBoxEdit cbRemType;
        private DevExpress.XtraEditors.CheckedComboBoxEdit cbElem;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDelete;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAdd;

        /// <summary>
        /// Captures whichever client module is active at the moment the form is constructed.
        /// </summary>
        aisClientInterfaceModule activeModuleAtStart = aisUICoordinator.Instance.ActiveModule;

        /// <summary>
        /// Ids of the structures the form works on; null until InitIssoList runs, and the handlers
        /// that read its Length or iterate it rely on it having been set.
        /// </summary>
        int[] IssoList = null;
        #region SkipFilteredEvents *
        bool skipFilter = false; // разрешает / запрещает обработку событий контроллов, влияющих на фильтр 
        #endregion
        /// <summary>
        /// Wires every event handler; the form holds no data until InitIssoList is called
        /// afterwards.
        /// </summary>
        public ais7FormRemontEdit(aisModule module) : base(module)
        {
            InitializeComponent();

            // Данный вызов метода синхронизирует представление, соответствующее этой форме и форму с внешним представлением, хранящимся в пользовательском профиле
            ais7ClientInterfaceControls.UpdateGridControlView(gcWork, true);

            simpleButtonAdd.Click += (sender, e) =>
            {
                // Driver for the S_REM catalog, whose type tells the catalog service which list
                // form to open.
                aisDataTableDriver aisDriver = aisDataTableDriver.Create("S_REM");

                var fsforms = aisAppCoordinator.Instance.GetModule<aisDatabaseUI>();
                aisListItem<int>[] adr;
                // The catalog form opens in request-list mode with the structure ids as its
                // argument; a null result means nothing was chosen and nothing is written.
                if ((adr = fsforms.ShowForm(base.Module, ais7CatalogFormMode.RequestList, new object[] { IssoList }, aisDriver.GetType())) != null)
                {
                    foreach (aisListItem<int> adritem in adr)
                    {
                        foreach (int issoid in IssoList)
                        {
                            // Existing pairs are skipped, so adding a work again to a structure
                            // that already has it never creates a second plan row.
                            var count = Convert.ToInt32(database.ExecSQLScalar($"select count(*) from i_rem_plan where c_isso={issoid} and c_rem={adritem.Id}"));
                            if (count != 0) continue;

                            // добавление работы по уходу
                            double V = 0;
                            // New rows start with every month set to 0; the loop builds matching
                            // column and value lists, e.g. "c_isso, c_rem, enabled, N1, …, N12"
                            // and "15,7,1, 0, …, 0", and sum stays 0.
                            var massives = new byte[12];
                            string spisok_1 = "c_isso, c_rem, enabled", spisok_2 = $"{issoid},{adritem.Id},1";
                            var sum = 0;
                            for (int i = 0; i < 12; i++)
                            {
                                sum += massives[i];
                                spisok_1 += $", N{i + 1}";
                                spisok_2 += $", {massives[i]}";
                            }
                            // A result of -1 stops the whole operation after reloading the grid;
                            // rows inserted before that point stay in the table.
                            if (database.ExecSQL($"insert into i_rem_plan ({spisok_1}) values ({spisok_2}) ") == -1)
                            {
                                RefreshRemList();
                                return;
                            }

                            // Computes the price of the new pair from its volume, V times the
                            // month sum (here 0), and the resulting UpdateSQL statement is run
                            // right away.
                            var remprice = aisRemWorkPriceCalculate.CalculateRabPrice(issoid, adritem.Id, double.IsNaN(V) ? 0 : V * sum);
                            if (database.ExecSQL(remprice.UpdateSQL()) == -1)
                            {
                                RefreshRemList();
                                return;
                            }
                        }
                    }
                    // One reload after all inserts refreshes the cnt values and both filter lists.
                    RefreshRemList();
                }
            };

            simpleButtonDelete.Click += (sender, e) =>
            {
                if (MessageBox.Show($"Подтверждаете удаление выделенных в списке работ по уходу ({gvWorks.GetSelectedRows().Length} шт.) для текущего перечня сооружений?",
                    Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The list starts with -1 so the IN clause is never empty; selecting works 5
                    // and 7 gives "-1,5,7" once the trailing comma is cut.
                    string removelist = "-1,";
                    foreach (int rowhandle in gvWorks.GetSelectedRows())
                        removelist += Convert.ToInt32(gvWorks.GetDataRow(rowhandle)["c_rem"]).ToString() + ",";
                    removelist = removelist.Remove(removelist.Length - 1);

                    foreach (int issoid in IssoList)
                    {
                        // As with adding, a -1 result reloads and stops, leaving deletions already
                        // done for earlier structures in place.
                        if (database.ExecSQL($"delete from i_rem_plan where c_isso={issoid} and c_rem in ({removelist})") == -1)
                        {
                            RefreshRemList();
                            return;
                        }
                    }
                    RefreshRemList();
                }
            };

            // The click handlers above read this field only when clicked, after the constructor
            // has finished, so assigning it here is early enough.
            database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // фильтр
            cbElem.EditValueChanged += cbElem_SelectedValueChanged;
            // Both combos share one handler that rebuilds the whole filter from their current
            // values.
            cbRemType.EditValueChanged += cbElem_SelectedValueChanged;


            gvWorks.CustomDrawCell += (sender, e) =>
            {
                DataRow dr = gvWorks.GetDataRow(e.RowHandle);
                // cnt equals the number of structures only when the work is planned on every one
                // of them, e.g. 3 of 3; such rows get a translucent green background with alpha
                // 60.
                if (Convert.ToInt32(dr["cnt"]) == IssoList.Length)
                {
                    // Selected rows are not tinted, so the selection highlight still shows.
                    if (gvWorks.GetSelectedRows().ToList().IndexOf(e.RowHandle) == -1)
                    {
                        e.Appearance.BackColor = Color.FromArgb(60, 0, 255, 0);
                        e.Appearance.Options.UseBackColor = true;
                    }
                }
            };


            riSpinEditN.EditValueChanged += (sender, e) =>
            {
                // Copies the editor's value into the focused row at once, so the row already holds
                // the new value for the check below and for Cycle.
                if (sender != null)
                    vGridControlCycle.FocusedRow.Properties.Value = (sender as DevExpress.XtraEditors.BaseEdit).EditValue;

                bool flag = false;
                // ChildRows 0–11 are the January–December rows; Apply is enabled while any month
                // has a value and disabled again when all are empty.
                for (short i = 0; i < 12; i++)
                    flag |= (categoryRowCycle.ChildRows[i] as DevExpress.XtraVerticalGrid.Rows.EditorRow).Properties.Value != null;
                buttonApply.Enabled = flag;
            };

            teNameFilter.EditValueChanged += (s, e) =>
            {
                // Empty text clears every active filter in the view, not only the name filter.
                string strValue = (s as DevExpress.XtraEditors.TextEdit).EditValue != null ? (s as DevExpress.XtraEditors.TextEdit).EditValue.ToString() : null;
                // соответствующе меняем значения фильтра в ColumnView
                if (!string.IsNullOrEmpty(strValue))
                {
                    // Quotes are doubled because the text is placed inside a quoted string in the
                    // filter expression.
                    strValue = strValue.Replace("'", "''");
                    // The filter is keyed to the first grid column, the n_rem name column, so
                    // further typing replaces that one filter instead of adding another.
                    var filter = gvWorks.ActiveFilter[gvWorks.Columns.First()];
                    if (filter == null)
                        gvWorks.ActiveFilter.Add(gvWorks.Columns.First(), new DevExpress.XtraGrid.Columns.ColumnFilterInfo($"[n_rem] Like '%{strValue}%'", ""));
                    else
                        filter.Filter = new DevExpress.XtraGrid.Columns.ColumnFilterInfo($"[n_rem] Like '%{strValue}%'", "");
                }
                else
                    gvWorks.ActiveFilter.Clear();
            };

            gvWorks.ActiveFilter.Changed += (s, e) =>
            {
                // Keeps the text box in step when the view's filter is cleared some other way; the
                // non-empty check ends the loop that clearing the box would otherwise start
                // through its own handler.
                if (gvWorks.ActiveFilter.IsEmpty && !string.IsNullOrEmpty((teNameFilter.EditValue)?.ToString()))
                    teNameFilter.EditValue = "";
            };

            buttonApply.Click += bApplyCycle_ItemClick;

        }

        /// <summary>
        /// Builds a BindingSource filter from the work-type combo and the checked construction
        /// groups, and does nothing while RefreshRemList is refilling those combos.
        /// </summary>
        private void cbElem_SelectedValueChanged(object sender, EventArgs e)
        {
            if (skipFilter) return;

            string rfilter = "";
            // The "Все" item has id -1, so choosing it adds no type condition.
            if (cbRemType.EditValue is aisListItem<int> && (cbRemType.EditValue as aisListItem<int>).Id > 0)
                rfilter += $"c_typrem={(cbRemType.EditValue as aisListItem<int>).Id.ToString()}";

            var classes = "-1,";
            // Checked group ids are gathered behind a -1 sentinel, e.g. "-1,2,4" with groups 2 and
            // 4 checked.
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in cbElem.Properties.Items)
                if (item.CheckState == CheckState.Checked) classes += (item.Value as aisListItem<int>).Id.ToString() + ",";
            classes = classes.Substring(0, classes.Length - 1);
            var remlist = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("S_REM_CONSTR");
            string rems = "-1,";
            // Works linked to those groups with main_f=0 are collected from S_REM_CONSTR into the
            // same kind of list.
            foreach (DataRow dr in remlist.Select($"c_gr_constr in ({classes}) and main_f=0"))
                rems += dr["c_rem"].ToString() + ",";
            rems = rems.Substring(0, rems.Length - 1);
            // A length above 2 means at least one id follows "-1"; with no match the grid is not
            // narrowed by group at all.
            if (rems.Length > 2)
                if (rfilter != "") rfilter += " and c_rem in (" + rems + ")"; else rfilter += "c_rem in (" + rems + ")";
            (gcWork.DataSource as System.Windows.Forms.BindingSource).Filter = rfilter;
        }

        /// <summary>
        /// Loads the active structure list and fills the grid; returns false with a message,
        /// loading nothing, when no structure is selected.
        /// </summary>
        public bool InitIssoList()
        {
            IssoList = AisModuleCoreUI.aisUICoordinator.Instance.ActiveIssoList;
            if (IssoList.Length == 0)
            {
                MessageBox.Show("Для редактирования списка работ нормативного содержания необходимо выделить сооружения в Рабочем списке или в Списке сооружений", Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            labelIssoCount.Text = "Всего сооружений в списке - " + IssoList.Length.ToString();

            RefreshRemList();

            return true;
        }

        void RefreshRemList()
        {
            // IssoList must already be set; an empty list leaves the grid and combos as they were.
            if (IssoList.Length == 0) return;

            // Clearing and refilling the combos fires their EditValueChanged events; skipFilter
            // keeps the filter handler from running against half-built lists.
            skipFilter = true;

            string issoids = IssoList.Length == 0 ? "-1" : String.Join(",", (IssoList.Select(i => i.ToString())));
            // Groups the plan rows by work, so cnt counts how many listed structures have that
            // work; column 0, c_rem, is what Apply reads from each selected row.
            string query =                                //    0         1        2            3       4       5         6             7             8           9
                $@"select s_rem.c_rem, s_rem.c_typrem, n_typrem, n_rem, null, null, ind_value, sn_unit_dime, ind_comment, count(i_rem_plan.c_isso) as cnt 
                                from i_rem_plan 
                                     left outer join s_rem on s_rem.c_rem = i_rem_plan.c_rem 
                                     left outer join s_typrem on s_rem.c_typrem=s_typrem.c_typrem  
                                     left outer join s_unit_dimension on c_unit_dimen = ind_unit  
                 where i_rem_plan.c_isso in ({issoids}) 
                 group by s_rem.c_rem, s_rem.c_typrem, n_typrem, n_rem, ind_value, sn_unit_dime, ind_comment order by s_rem.c_rem";

            DataTable dt = database.ExecSQLReader(query);
            // A fresh BindingSource carries no filter, which matches the combos being reset below
            // to all types and all groups.
            gcWork.DataSource = new System.Windows.Forms.BindingSource(dt, null);

            query = $@"select distinct s_rem.c_typrem, n_typrem from s_rem
                      left outer join s_typrem on s_rem.c_typrem=s_typrem.c_typrem
                      left outer join s_unit_dimension on c_unit_dimen = ind_unit where c_rem in (select c_rem from i_rem_plan where c_isso in ({issoids})) order by 1";
            cbRemType.Properties.Items.Clear();
            cbRemType.Properties.Items.Add(new aisListItem<int>(-1, "Все"));
            // Only the first letter of each type name is upper-cased, e.g. "текущий" becomes
            // "Текущий".
            foreach (DataRow dr in database.ExecSQLReader(query).Rows)
                if (dr[0] != DBNull.Value)
                {
                    var str = dr[1].ToString();
                    if (str.Length == 1)
                        str = char.ToUpper(str[0]).ToString();
                    else str = char.ToUpper(str[0]) + str.Substring(1);
                    cbRemType.Properties.Items.Add(new aisListItem<int>(Convert.ToInt32(dr[0]), str));
                }
            // Selecting "Все" leaves the type part of the filter empty.
            cbRemType.EditValue = cbRemType.Properties.Items[0];

            // добавление данных в качестве фильтра
            query = $@"select distinct s_gr_constr.c_gr_constr, text from s_rem 
      left outer join s_rem_constr on s_rem_constr.c_rem = s_rem.c_rem left outer join s_gr_constr on s_gr_constr.c_gr_constr = s_rem_constr.c_gr_constr
 where main_f=false and s_rem.c_rem in (select c_rem from i_rem_plan where c_isso in ({issoids}))";
            cbElem.Properties.Items.Clear();
            foreach (DataRow dr in database.ExecSQLReader(query).Rows)
                if (dr[0] != DBNull.Value)
                {
                    int id = cbElem.Properties.Items.Add(new aisListItem<int>(Convert.ToInt32(dr[0]), dr[1].ToString()));
                    // Every group starts checked.
                    cbElem.Properties.Items[id].CheckState = CheckState.Checked;
                }

            skipFilter = false;

            // Delete is enabled only when the listed structures have at least one planned work.
            simpleButtonDelete.Enabled = dt.Rows.Count > 0;
        }



        /// <summary>
        /// Reads the twelve month rows in order; an empty row yields -1, which Apply treats as
        /// leaving that month unchanged.
        /// </summary>
        short[] Cycle
        {
            get
            {
                short[] pars = new short[12];
                for (int i = 0; i < 12; i++)
                {
                    var value = (categoryRowCycle.ChildRows[i] as DevExpress.XtraVerticalGrid.Rows.EditorRow).Properties.Value;
                    if (value == null)
                        pars[i] = -1;
                    else pars[i] = Convert.ToInt16(value);
                }
                return pars;
            }
        }

        /// <summary>
        /// Writes the chosen month counts into every selected work on every listed structure, then
        /// recalculates prices for that structure list.
        /// </summary>
        private void bApplyCycle_ItemClick(object sender, EventArgs e)
        {
            short[] pars = Cycle;
            if (MessageBox.Show($"Для выделенных в списке ремонтных работ ({gvWorks.GetSelectedRows().Count()}шт.) на списке сооружений, состоящем " +
                $"из {IssoList.Count()}шт., будет установлена следующая цикличность выполнения работ: {pars.ToListStr()}\nПродолжить?",
                Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) return;

            string spisok = "";
            // Only months with a value become assignments, e.g. January 2 and March 0 give
            // "N1=2,N3=0"; the button is enabled only while some month has a value.
            for (int i = 0; i < 12; i++)
            {
                if (pars[i] == -1) continue;
                spisok += $"N{i + 1}={pars[i]},";
            }
            spisok = spisok.Remove(spisok.Length - 1);

            // Work ids come from column 0 of each selected row, gathered behind a -1 sentinel.
            var rems = "-1,";
            foreach (int index in gvWorks.GetSelectedRows())
                rems += gvWorks.GetDataRow(index)[0].ToString() + ",";
            rems = rems.Remove(rems.Length - 1);

            foreach (var issoid in IssoList)
                if (database.ExecSQL($"update i_rem_plan set {spisok} where c_isso={issoid} and c_rem in ({rems})") == -1)
                {
                    // Prices are recalculated for the whole structure list both when the loop
                    // stops on a -1 result and when it finishes.
                    SubModules.ais7ClientModuleRemont.UpdatePrice(IssoList);
                    return;
                }
            SubModules.ais7ClientModuleRemont.UpdatePrice(IssoList);
        }

        /// <summary>
        /// Replaces the current selection in the editor that opened the context menu with the menu
        /// item's Tag and puts the caret right after it; with "a+b" and "b" selected, Tag "Ксл"
        /// gives "a+Ксл" and the caret at 5.
        /// </summary>
        private void ReplaceText(object menuItem)
        {
            var textEdit = getTextEdit(menuItem);
            string initialText = textEdit.Text;
            var newtext = initialText.Remove(textEdit.SelectionStart, textEdit.SelectionLength);
            newtext = newtext.Insert(textEdit.SelectionStart, (menuItem as ToolStripMenuItem).Tag as string);
            var start = textEdit.SelectionStart;
            textEdit.Text = newtext;
            textEdit.SelectionStart = start + (menuItem as ToolStripMenuItem).Tag.ToString().Length;
        }

        /// <summary>
        /// Walks from the clicked menu item to its ContextMenuStrip and the control that opened it,
        /// an inner mask box of a DevExpress editor, and returns that box's OwnerEdit; the direct
        /// casts throw if the menu was opened from any other kind of control.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit getTextEdit(object sender)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            ContextMenuStrip owner = (ContextMenuStrip)item.Owner;
            DevExpress.XtraEditors.TextBoxMaskBox box = (DevExpress.XtraEditors.TextBoxMaskBox)owner.SourceControl;
            return box.OwnerEdit;
        }

    }
}
