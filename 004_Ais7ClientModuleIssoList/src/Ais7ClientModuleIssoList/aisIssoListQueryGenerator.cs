/*
 * Holds the list's ribbon check items, list filters and edit box, and exposes their current values
 * through getters overridden from ais7IssoList. The constructor asks the database whether table
 * i_los_isso exists and stores the answer in losExists. UpdateFilter reloads each list filter
 * whose selection is "-1" from the database, narrowed by WhereClause; skipUpdate is held true
 * during the reload so that SkipUpdate reports it. PrepareGrid builds grid columns from field
 * descriptions and attaches a right-click column menu and handlers for the filter popups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AisDatabaseCore;
using AisModuleCore;
using Ais7IssoList;
using AisConfig;
using System.Data;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Ais7UI.ClientInterface;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views;
using Ais7UserConfig;
using System.Reflection;
using AisModuleCoreUI;

namespace Ais7ClientModuleIssoList
{
    public class aisIssoListQueryGenerator: ais7IssoList
    {

        #region boolBarItems and filters
        /// <summary>
        /// These controls start as null and are assigned from outside this class; the getters below
        /// cope with them being unassigned.
        /// </summary>
        public BarCheckItem bBridge = null;
        public BarCheckItem bTruba = null;
        public BarCheckItem bHuman = null;
        public BarCheckItem bWall = null;
        public BarCheckItem bLos = null;
        public BarCheckItem bOther = null;
        public BarCheckItem bSteel = null;
        public BarCheckItem bbBeton = null;
        public BarCheckItem bStone = null;
        public BarCheckItem bOtherMat = null;
        public ais7RibbonListFilter cbUpr = null;
        public ais7RibbonListFilter cbRegion = null;
        public ais7RibbonListFilter cbState = null;
        public ais7RibbonListFilter cbRa = null;
        public ais7RibbonListFilter cbDor = null;
        public ais7RibbonListFilter cbOrg = null;
        public BarEditItem tbWIsso = null;
        /// <summary>
        /// Set only in the constructor; it is false when no database module is loaded or the table
        /// is missing.
        /// </summary>
        public bool losExists { get; protected set; } = false;
        #endregion

        /// <summary>
        /// True only while UpdateFilter is refilling the filters.
        /// </summary>
        protected bool skipUpdate = false;
        public override bool SkipUpdate { get { return skipUpdate; } set { skipUpdate = value; } }
        public aisIssoListQueryGenerator()
        {
            // The query runs only if an IaisDatabase module is loaded. It matches the lowercased
            // table name against 'i_los_isso' in information_schema.tables and reads the single
            // boolean result.
            losExists = aisAppCoordinator.Instance.IsModuleTypeLoaded(typeof(IaisDatabase),false) ? aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<bool>(
                @"SELECT EXISTS (
                        SELECT 1  FROM information_schema.tables  WHERE lower( table_name) = 'i_los_isso')")
                : false;
        }


        #region Getters
        /// <summary>
        /// Each check getter reports true while its bar item is unassigned, so a missing item
        /// counts as checked.
        /// </summary>
        public override bool getBBridgeValue { get { return bBridge != null ? bBridge.Checked : true; } }
        public override bool getBTrubaValue { get { return bTruba != null ? bTruba.Checked : true; } }
        public override bool getBHumanValue { get { return bHuman != null ? bHuman.Checked : true; } }
        public override bool getBWallValue { get { return bWall != null ? bWall.Checked : true; } }
        public override bool getBLosValue { get { return bLos != null ? bLos.Checked : true; } }
        public override bool getBOtherValue { get { return bOther != null ? bOther.Checked : true; } }
        public override bool getBSteelValue { get { return bSteel != null ? bSteel.Checked : true; } }
        public override bool getBbBetonValue { get { return bbBeton != null ? bbBeton.Checked : true; } }
        public override bool getBStoneValue { get { return bStone != null ? bStone.Checked : true; } }
        public override bool getBOtherMatValue { get { return bOtherMat != null ? bOtherMat.Checked : true; } }

        /// <summary>
        /// Each list getter returns the filter's Selected4SQL text, or null when that filter is
        /// unassigned.
        /// </summary>
        public override string getCbUprValue { get { return cbUpr != null ? cbUpr.Selected4SQL() : null; } }
        public override string getCbRegionValue { get { return cbRegion != null ? cbRegion.Selected4SQL() : null; } }
        public override string getCbStateValue { get { return cbState != null ? cbState.Selected4SQL() : null; } }
        public override string getCbRaValue { get { return cbRa != null ? cbRa.Selected4SQL() : null; } }
        public override string getCbDorValue { get { return cbDor != null ? cbDor.Selected4SQL() : null; } }
        public override string getCbOrgValue { get { return cbOrg != null ? cbOrg.Selected4SQL() : null; } }
        #endregion

        /// <summary>
        /// Returns the edit box text, or "" when the box is unassigned or its value is null or
        /// empty.
        /// </summary>
        public override string getTbWIssoValue
        {
            get
            {
                if (this.tbWIsso != null && this.tbWIsso.EditValue != null && (string)this.tbWIsso.EditValue != "")
                    return (string)this.tbWIsso.EditValue;
                else return "";
            }
        }

        /// <summary>
        /// tbWIsso must already be assigned; unlike the getter, this method does not check for
        /// null.
        /// </summary>
        public override void SetEditValueTbWIsso(string value)
        {
             this.tbWIsso.EditValue = value;
        }

        public override void SetForeColorTbWIsso(string foreColor)
        {
            // Only the exact string "Red" gives red text; any other value restores the system
            // window text color.
            this.tbWIsso.Appearance.ForeColor = foreColor == "Red" ? System.Drawing.Color.Red : System.Drawing.SystemColors.WindowText;
        }

        /// <summary>
        /// Sets a boolean property chosen by name: "Checked" is appended to nameItem, so "Bridge"
        /// targets "BridgeChecked". The scan covers the public properties of the runtime type,
        /// compares names case-sensitively and sets the first match only. If no property matches,
        /// nothing happens.
        /// </summary>
        public override void UpdateCheckedState(string nameItem, bool valueItem)
        {
            var nameState = nameItem + "Checked";
            PropertyInfo[] props = this.GetType().GetProperties();

            foreach (PropertyInfo p in props)
            {
                if (p.Name == nameState)
                {
                    p.SetValue(this, valueItem);
                    break;
                }
            }
        }
        #region Init and Update
        /// <summary>
        /// Fills the given filter with the distinct UPR codes of the current database, paired with
        /// their S_SORG short name and ordered by ord. row[0] is unboxed as int, so that column
        /// must come back as Int32.
        /// </summary>
        public void Init(ais7RibbonListFilter cbUpr)
        {
            var dbase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            DataTable dt = dbase.ExecSQLReader(
                String.Format("SELECT DISTINCT T1.UPR, T2.SNAM, ord FROM I_ISSO T1, S_SORG T2 WHERE t1.c_database={0} and T1.UPR=T2.KOR order by ord", 
                aisAppCoordinator.Instance.DatabaseId));
            foreach (DataRow row in dt.Rows)
                cbUpr.AddFilterItem((int)row[0], row[1].ToString());
        }

        /// <summary>
        /// Returns -1 when the item or its value is missing; otherwise it returns the id of the
        /// selected ais7IssoListFilterItem, which EditValue is expected to hold.
        /// </summary>
        protected int getEditorID(BarEditItem editItem)
        {
            if (editItem == null || editItem.EditValue == null)
                return -1;
            return (editItem.EditValue as ais7IssoListFilterItem).id;
        }

        #endregion

        #region Grids
        /// <summary>
        /// Copies width, field name and caption from the description and keeps the description in
        /// Tag. The filter popup becomes a checked list only when a user settings module is loaded
        /// and its filter type is MULTYSELECT.
        /// </summary>
        DevExpress.XtraGrid.Columns.GridColumn gridColumnFromDescr(ais7QgFieldDescription source)
        {
            var result = new DevExpress.XtraGrid.Columns.GridColumn();
            result.Width = source.ColumnWidth;
            result.FieldName = source.ColumnName;
            result.Caption = source.Description;
            result.Tag = source;
            if (aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>() != null && aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings.FilterType == ais7UserSettings.ColumnFilterType.MULTYSELECT)
                result.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
            return result;
        }

        public void PrepareGrid(GridControl grid, ais7QgFieldDescription.GridType gType, IssoListType issoListType)
        {
            ais7ClientInterfaceControls.UpdateGridControlView(grid, true);

            // Every later step assumes the grid's first view is a GridView.
            var gw = grid.Views[0] as DevExpress.XtraGrid.Views.Grid.GridView;
            gw.OptionsMenu.EnableColumnMenu = false;
            gw.OptionsView.ColumnAutoWidth = false;

            // Columns get visible indexes 1..n in the order of the field descriptions, and the
            // menu handlers below renumber them the same way.
            int visIndex = 1;
            gw.Columns.Clear();
            var flist = ais7QgFieldDescription.Fields(gType, issoListType);
            foreach (var f in flist)
            {
                var column = gridColumnFromDescr(f);
                // A Graphics object is created for each column so ConvertWithScale can scale the
                // width; the using block disposes it each time.
                using (var g = grid.CreateGraphics())
                    column.Width = aisWindowsUI.ConvertWithScale(column.Width, g);
                column.VisibleIndex = visIndex++;
                gw.Columns.Add(column);
            }

            // Each name in SortColumns that exists in the grid gets an ascending sort by value, in
            // list order. Missing names use no index, so [A, X, B] without column X gives A=0 and
            // B=1.
            int idx = 0;
            foreach (var colName in ais7QgFieldDescription.SortColumns)
                if (gw.Columns[colName] != null)
                {
                    gw.Columns[colName].SortIndex = idx++;
                    gw.Columns[colName].SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
                    gw.Columns[colName].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                }

            // Captured by the handler so that each new right-click disposes the previous menu
            // before building the next one.
            System.Windows.Forms.ContextMenuStrip lastMenu = null;
            //Обработка нажатия правой кнопки мыши по полям сетки
            gw.MouseDown += delegate (object sender, MouseEventArgs e)
            {
                DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = gw.CalcHitInfo(e.Location);
                // Right Click at column
                if (e.Button == MouseButtons.Right && info != null && info.InColumn)
                {
                    if (lastMenu != null)
                        lastMenu.Dispose();
                    System.Windows.Forms.ContextMenuStrip m = new System.Windows.Forms.ContextMenuStrip();
                    lastMenu = m;
                    // Item 0 hides the column that was clicked; info is captured separately for
                    // each click.
                    m.Items.Add("Cкрыть колонку").Click += delegate (object ss, EventArgs ee)
                    {
                        info.Column.Visible = false;
                    };

                    // Item 1 lists each hidden column by caption. Choosing one shows it and
                    // renumbers the visible columns from 1 in field order, so the column returns
                    // to its original position relative to the others.
                    var columnsMenu = (ToolStripMenuItem)m.Items.Add("Отобразить колонку");
                    foreach (DevExpress.XtraGrid.Columns.GridColumn col in gw.Columns)
                        if (!col.Visible)
                            columnsMenu.DropDownItems.Add(col.Caption).Click += delegate(object s2, EventArgs e2)
                            {
                                col.Visible=true;
                                int q = 1;
                                foreach (var f in ais7QgFieldDescription.Fields(gType, issoListType))
                                {
                                    if (gw.Columns[f.ColumnName].Visible)
                                        gw.Columns[f.ColumnName].VisibleIndex = q++;
                                }
                            };

                    // Item 2 gives every described column an index from 1 in field order; a
                    // non-negative VisibleIndex also makes a hidden column visible again.
                    m.Items.Add("Отобразить все колонки").Click += delegate (object ss, EventArgs ee)
                    {
                        int q = 1;
                        foreach (var f in ais7QgFieldDescription.Fields(gType, issoListType))
                        {
                            gw.Columns[f.ColumnName].VisibleIndex = q++;
                        }
                    };

                    // Item 2 starts disabled and becomes enabled if any column is hidden; item 1
                    // copies that state, so both are disabled when nothing is hidden.
                    m.Items[2].Enabled = false;
                    foreach (DevExpress.XtraGrid.Columns.GridColumn col in gw.Columns)
                        m.Items[2].Enabled |= !col.Visible;

                    m.Items[1].Enabled = m.Items[2].Enabled;
                    m.Items.Add(new ToolStripSeparator());

                    // Restores the field-description order for the visible columns only; hidden
                    // columns stay hidden.
                    m.Items.Add("Восстановить порядок колонок").Click += delegate(object ss, EventArgs ee)
                     {
                         int q = 1;
                         foreach (var f in ais7QgFieldDescription.Fields(gType, issoListType))
                         {
                             if (gw.Columns[f.ColumnName].Visible)
                                 gw.Columns[f.ColumnName].VisibleIndex = q++;
                         }
                     };
                
                     // Clears the sort on every column, then reapplies the default sort. The
                     // shared idx captured from the outer method is reset to 0 first, otherwise
                     // numbering would continue from the earlier count.
                     m.Items.Add("Восстановить сортировку").Click += delegate (object ss, EventArgs ee)
                     {
                         foreach (DevExpress.XtraGrid.Columns.GridColumn col in gw.Columns)
                         {
                             col.SortIndex = -1;
                         }
                         
                         idx = 0;
                         foreach (var colName in ais7QgFieldDescription.SortColumns)
                         {
                             if (gw.Columns[colName] == null)
                                 continue;
                             gw.Columns[colName].SortIndex = idx++;
                             gw.Columns[colName].SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
                             gw.Columns[colName].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                         }
                     };
                     // e.Location is relative to the grid, so the menu opens at the click point.
                     m.Show(grid, e.Location);
                }
            };


            // For columns whose description has a column driver, each checked-list entry's text is
            // replaced with fd.ConvertValue of its value. The description is found by field name,
            // ignoring case.
            grid.Views.OfType<GridView>().First().ShowFilterPopupCheckedListBox += new FilterPopupCheckedListBoxEventHandler
                ((object sender, FilterPopupCheckedListBoxEventArgs e) =>
                {
                    //metric src texts.
                    var fd = flist.FirstOrDefault(i => i.ColumnName.Equals(e.Column.FieldName, StringComparison.CurrentCultureIgnoreCase));                   
                    if (fd != null && fd.HasColumnDriver)
                    {
                        foreach (var it in e.CheckedComboBox.Items.OfType<DevExpress.XtraEditors.Controls.CheckedListBoxItem>())
                        {
                            (it.Value as FilterItem).Text = fd.ConvertValue((it.Value as FilterItem).Value);
                        }
                    }
                });

            grid.Views.OfType<GridView>().First().ShowFilterPopupListBox += new FilterPopupListBoxEventHandler
                ((object sender, FilterPopupListBoxEventArgs e) =>
                {
                    //customized filter dropdown lists.

                    //Remove blank row if present
                    var fd = flist.FirstOrDefault(i => i.ColumnName.Equals(e.Column.FieldName, StringComparison.CurrentCultureIgnoreCase));
                    if (fd != null && fd.HasColumnDriver)
                    {
                        // Leading entries that are plain strings or that wrap a ColumnFilterInfo
                        // are removed. Removal stops at the first ordinary value, so only special
                        // entries at the top are dropped.
                        while (e.ComboBox.Items.Count > 0 && (e.ComboBox.Items[0] is System.String  || (e.ComboBox.Items[0] as FilterItem).Value is ColumnFilterInfo))
                            e.ComboBox.Items.RemoveAt(0);

                        //metric src texts.
                        foreach (var obj in e.ComboBox.Items.OfType<FilterItem>())
                            if( obj.Value is int)
                                obj.Text = fd.ConvertValue(obj.Value);
                    }
                });
        }
        #endregion

        #region Update filter
        /// <summary>
        /// Reloads only the filters whose current selection is "-1". cbDor, cbOrg, cbRa, cbRegion
        /// and cbUpr must all be assigned before this is called.
        /// </summary>
        public override void UpdateFilter()
        {

            skipUpdate = true;

            if (cbDor.Selected4SQL() == "-1")
            {
                // Selects distinct road codes and names for the current database, adds WhereClause
                // when it is set, and orders by the second column (the name).
                var sql = String.Format(
                    "SELECT DISTINCT i_isso.C_DOR, T2.N_DOR FROM I_ISSO, S_DOR T2 WHERE i_isso.c_database={0} and i_isso.C_DOR=T2.C_DOR ",
                        aisAppCoordinator.Instance.DatabaseId);
                if (!String.IsNullOrEmpty(WhereClause)) sql += " AND " + WhereClause;
                sql += " ORDER BY 2";
                cbDor.Clear();
                var dbase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                DataTable dt = dbase.ExecSQLReader(sql);
                foreach (DataRow row in dt.Rows)
                    cbDor.AddFilterItem((int)row[0], (string)row[1]);
            };

            if (cbOrg.Selected4SQL() == "-1")
            {
                // Only organization links with c_typ_org = 2 and no god_end are considered.
                var sql = String.Format(
                    "SELECT DISTINCT i_sorg.c_org, T2.SNAM FROM I_ISSO, S_SORG T2, i_sorg " +
            " WHERE i_isso.c_database={0} and i_sorg.c_org=T2.KOR and i_isso.c_isso=i_sorg.c_isso and i_sorg.c_typ_org=2 and i_sorg.god_end is null ",
                        aisAppCoordinator.Instance.DatabaseId );
                if (!String.IsNullOrEmpty(WhereClause)) sql += " AND " + WhereClause;
                sql += " ORDER BY 2";
                cbOrg.Clear();
                var dbase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                DataTable dt = dbase.ExecSQLReader(sql);
                foreach (DataRow row in dt.Rows)
                    cbOrg.AddFilterItem((int)row[0], (string)row[1]);
            };

            if (cbRa.Selected4SQL() == "-1")
            {
                var sql = String.Format(
                    "SELECT DISTINCT i_isso.KRA, T2.NRA FROM I_ISSO, S_RA T2 WHERE i_isso.c_database={0} and i_isso.KRA=T2.KRA",
                        aisAppCoordinator.Instance.DatabaseId);
                if (!String.IsNullOrEmpty(WhereClause)) sql += " AND " + WhereClause;
                sql += " ORDER BY 2";
                cbRa.Clear();
                var dbase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                DataTable dt = dbase.ExecSQLReader(sql);
                foreach (DataRow row in dt.Rows)
                    cbRa.AddFilterItem((int)row[0], (string)row[1]);
            };


            // Regions are not narrowed by WhereClause. They are limited to the regions of
            // districts that hold objects whose upr is in the cbUpr selection, or all such objects
            // when that selection contains -1.
            if (cbRegion.Selected4SQL() == "-1")
            {
                var dbase = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

                DataTable dt = dbase.ExecSQLReader("select c_obl, n_obl from s_region where c_obl in " +
                 String.Format("(select c_obl from s_ra where kra in (select kra from i_isso where c_database={1} and (upr in ({0}) or -1 in ({0}))))",
                    cbUpr.Selected4SQL(), aisAppCoordinator.Instance.DatabaseId));
                cbRegion.Clear();
                foreach (DataRow row in dt.Rows)
                {
                    // Convert.ToInt32 accepts whatever numeric type the database returns for
                    // c_obl, unlike the direct int casts above.
                    cbRegion.AddFilterItem(Convert.ToInt32(row[0]), (string)row[1]);
                }

            };

            skipUpdate = false;
        }
        #endregion

        /// <summary>
        /// Remembers the selected id, replaces the combo box items with newList, then reselects the
        /// entry with the same id. If no entry has that id, the value stays null. item.Edit must be
        /// a RepositoryItemComboBox.
        /// </summary>
        protected void updateEditor(BarEditItem item, List<ais7IssoListFilterItem> newList)
        {
            int id = getEditorID(item);

            item.EditValue = null;
            (item.Edit as RepositoryItemComboBox).Items.Clear();
            (item.Edit as RepositoryItemComboBox).Items.AddRange(newList.ToArray());

            foreach(var i in newList)
                if (i.id == id) item.EditValue = i as ais7IssoListFilterItem;
       
        }
        public override int getDatabaseId()
        {
            return aisAppCoordinator.Instance.DatabaseId;
        }

        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public override string getFilterUPR()
        {
            return "";
        }

        /// <summary>
        /// Delegates to the two-argument makeSQL, passing null as the first argument.
        /// </summary>
        public override string makeSQL(IssoListType listType)
        {
            return makeSQL(null, listType);
        }

    }
}
