using Ais7IssoList;
using Ais7UI.ClientInterface;
using AisSysUtils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Ais7ClientModuleIssoList
{
    /// <summary>
    /// Base list whose filter inputs come from ribbon items; every field below is null until the
    /// host assigns it, and each getter has a fallback for that case.
    /// </summary>
    public class ais7IssoListQueryGenerator : Ais7IssoList.ais7IssoList
    {
        // признак необходимости обновлять список изделий
        public override bool SkipUpdate
        {
            get { return skipUpdate; }
            set { skipUpdate = value; }
        }

        /// <summary>
        /// Set for the whole of UpdateFilter, so SkipUpdate reports true while the filter lists are
        /// being cleared and refilled.
        /// </summary>
        protected bool skipUpdate = false;

        //переметры списка изделий
        public BarCheckItem bBridge = null;
        /// <summary>
        /// The type and material getters return true when their bar item is not assigned, so a
        /// missing check box never excludes anything.
        /// </summary>
        public BarCheckItem bTruba = null;
        public override bool getBBridgeValue() { return (bBridge != null) ? bBridge.Checked : true; }
        public BarCheckItem bHuman = null;
        public override bool getBTrubaValue() { return (bTruba != null) ? bTruba.Checked : true; }
        public BarCheckItem bWall = null;
        public override bool getBHumanValue() { return (bHuman != null) ? bHuman.Checked : true; }
        public BarCheckItem bOther = null;
        public override bool getBWallValue() { return (bWall != null) ? bWall.Checked : true; }
        public BarCheckItem bSteel = null;
        public override bool getBOtherValue() { return (bOther != null) ? bOther.Checked : true; }
        public BarCheckItem bbBeton = null;
        public override bool getBSteelValue() { return (bSteel != null) ? bSteel.Checked : true; }
        public BarCheckItem bStone = null;
        public override bool getBbBetonValue() { return (bbBeton != null) ? bbBeton.Checked : true; }
        public BarCheckItem bOtherMat = null;
        public override bool getBStoneValue() { return (bStone != null) ? bStone.Checked : true; }
        public override bool getBOtherMatValue() { return (bOtherMat != null) ? bOtherMat.Checked : true; }
        public ais7RibbonListFilter cbUpr = null;
        /// <summary>
        /// The list filters return null when unassigned; otherwise they pass on the text
        /// Selected4SQL builds from the current selection.
        /// </summary>
        public override string getCbUprValue() { return (cbUpr != null) ? cbUpr.Selected4SQL() : null; }
        public ais7RibbonListFilter cbRegion = null;
        public override string getCbRegionValue() { return (cbRegion != null) ? cbRegion.Selected4SQL() : null; }
        public ais7RibbonListFilter cbState = null;
        public override string getCbStateValue() { return (cbState != null) ? cbState.Selected4SQL() : null; }
        public ais7RibbonListFilter cbRa = null;
        public override string getCbRaValue() { return (cbRa != null) ? cbRa.Selected4SQL() : null; }
        public ais7RibbonListFilter cbDor = null;
        public override string getCbDorValue() { return (cbDor != null) ? cbDor.Selected4SQL() : null; }
        public ais7RibbonListFilter cbOrg = null;
        public override string getCbOrgValue() { return (cbOrg != null) ? cbOrg.Selected4SQL() : null; }
        public BarEditItem tbWIsso = null;
        /// <summary>
        /// Yields the search text only when the edit value is a non-empty string; a null item or
        /// null value gives an empty string instead.
        /// </summary>
        public override string getTbWIssoValue() { return (tbWIsso != null && tbWIsso.EditValue != null && ((string)tbWIsso.EditValue) != "") ? ((string)tbWIsso.EditValue) : ""; }
        public override void SetEditValueTbWIsso(string value) { tbWIsso.EditValue = value; }
        /// <summary>
        /// Only the exact string "Red" switches the colour; any other value restores the normal
        /// window text colour.
        /// </summary>
        public override void SetForeColorTbWIsso(string foreColor) { tbWIsso.Appearance.ForeColor = (foreColor == "Red") ? Color.Red : SystemColors.WindowText; }

        /// <summary>
        /// Sets a bool property by name through reflection: a name "X" looks for a public property
        /// "XChecked" on the runtime type, sets the first match and stops; an unknown name changes
        /// nothing.
        /// </summary>
        public override void UpdateCheckedState(string nameItem, bool valueItem)
        {
            var value = nameItem + "Checked";
            var props = GetType().GetProperties();
            foreach (var p in props)
            {
                if (p.Name == value)
                {
                    p.SetValue(this, valueItem, null);
                    break;
                }
            }
        }

        //инициализация начальных фильтров
        public void Init(ais7RibbonListFilter cbUpr)
        {
            // Fills the management body filter with the UPR codes used by structures of the
            // current database, named from S_SORG and ordered by its ord column; the (int) cast
            // expects the code column to come back as Int32.
            AisDatabaseCore.Iais7Database db = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.Iais7Database>();

            System.Data.DataTable dt = db.ExecSQLReader(String.Format("SELECT DISTINCT T1.UPR, T2.SNAM, ord FROM I_ISSO T1, S_SORG T2 WHERE t1.c_database={0} and T1.UPR=T2.KOR order by ord", AisModuleCore.aisAppCoordinator.Instance.DatabaseId));
            foreach (System.Data.DataRow row in dt.Rows)
                cbUpr.AddFilterItem((int)row[0], row[1].ToString());
        }

        /// <summary>
        /// Returns -1 when the item or its value is missing, so updateEditor can tell an empty
        /// selection apart from a real id.
        /// </summary>
        protected int getEditorID(BarEditItem editItem) { if (editItem == null || editItem.EditValue == null) return -1; else return (editItem.EditValue as ais7IssoListFilterItem).id; }

        public void PrepareGrid(GridControl grid, ais7QgFieldDescription.GridType gType, Ais7UserConfig.ais7UserSettings.IssoListType issoListType)
        {
            // Both column menu handlers below are attached to gw; the filter popup handlers go to
            // the first GridView in the collection.
            Ais7UI.ClientInterface.ais7ClientInterfaceControls.UpdateGridControlView(grid, true);

            // настройка параметров вида отображения
            GridView gw = grid.Views[0] as GridView;

            // отменить доступ к системному меню (оно не совсем корректно работает именно параметрами фильтра)
            gw.OptionsMenu.EnableColumnMenu = false;
            // The built-in column menu is turned off, so the context menu added below is the only
            // way to hide, show and reorder columns.
            gw.OptionsView.ColumnAutoWidth = false;

            // создадим список колонок
            int index = 1;
            // Clearing first lets the grid be prepared again without duplicating columns;
            // VisibleIndex is numbered from 1 in field-description order, and that order is the
            // default layout the menu later restores.
            gw.Columns.Clear();
            var flist = ais7QgFieldDescription.Fields(gType, issoListType);
            foreach (ais7QgFieldDescription f in flist)
            {
                GridColumn tbc = f.GridColumn;
                // Widths in the descriptions are scaled to the grid's display through its Graphics
                // before the column is added.
                using (Graphics g = grid.CreateGraphics())
                    tbc.Width = AisModuleCoreUI.aisWindowsUI.ConvertWithScale(tbc.Width, g);
                tbc.VisibleIndex = index++;
                gw.Columns.Add(tbc);
            }

            // настроки сортировки
            index = 0;
            // Sort columns missing from this layout are skipped, and index grows only for columns
            // that are found, so sort positions stay contiguous (0, 1, 2…).
            foreach (var col in ais7QgFieldDescription.SortColumns)
                if (gw.Columns[col] != null)
                {
                    gw.Columns[col].SortIndex = index++;
                    gw.Columns[col].SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
                    gw.Columns[col].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                }


            // создание контекстного меню, связанного с GridView
            gw.MouseDown +=
             new MouseEventHandler((sender, e) =>
             {
                 // A new menu is built on every right-click on a column header; clicks elsewhere
                 // in the grid are ignored.
                 GridHitInfo ghi = gw.CalcHitInfo(e.Location);
                 // проверим, что событие не в Меню
                 if ((e.Button == MouseButtons.Right) && (ghi != null) && (ghi.InColumn))
                 {
                     // создание списка команд
                     ContextMenuStrip cms = new ContextMenuStrip();
                     cms.Closed += (sc, ec) => grid.BeginInvoke(new Action(cms.Dispose));
                     // Items[0] hides the clicked column; ghi is captured, so the handler acts on
                     // the header under the cursor when the menu opened.
                     cms.Items.Add("Cкрыть колонку").Click += new EventHandler((ss, ee) => { ghi.Column.Visible = false; });
                     ToolStripMenuItem vshow = (ToolStripMenuItem)cms.Items.Add("Отобразить колонку");
                     foreach (GridColumn col in gw.Columns)
                     {
                         // The submenu lists only columns hidden at the moment the menu opens.
                         if (!col.Visible)
                             vshow.DropDownItems.Add(col.Caption).Click += new EventHandler((s2, e2) =>
                             {
                                 col.Visible = true;
                                 // After one column is shown again, all visible columns are
                                 // renumbered in field-description order, so the column returns to
                                 // its default place instead of going to the end.
                                 int v = 1;
                                 foreach (ais7QgFieldDescription f in ais7QgFieldDescription.Fields(gType, issoListType))
                                 {
                                     if (gw.Columns[f.ColumnName].Visible)
                                         gw.Columns[f.ColumnName].VisibleIndex = v++;
                                 }
                             });
                     }

                     cms.Items.Add("Отобразить все колонки").Click += new EventHandler((ss, ee) =>
                     {
                         // Gives every described column a VisibleIndex in field order from 1,
                         // which brings hidden columns back as well.
                         int v = 1;
                         foreach (ais7QgFieldDescription f in ais7QgFieldDescription.Fields(gType, issoListType))
                         {
                             gw.Columns[f.ColumnName].VisibleIndex = v++;
                         }
                     });

                     // Items[2] ("show all") is enabled only if at least one column is hidden, and
                     // Items[1] (the submenu) follows it; with all columns visible, both are
                     // greyed out.
                     cms.Items[2].Enabled = false;
                     foreach (GridColumn col in gw.Columns) cms.Items[2].Enabled |= !col.Visible;
                     cms.Items[1].Enabled = cms.Items[2].Enabled;
                     cms.Items.Add(new ToolStripSeparator());
                     cms.Items.Add("Восстановить порядок колонок").Click += new EventHandler((ss, ee) =>
                     {
                         // Restores only the order: hidden columns stay hidden, and visible ones
                         // are renumbered 1, 2, 3… in field-description order.
                         int v = 1;
                         foreach (ais7QgFieldDescription f in ais7QgFieldDescription.Fields(gType, issoListType))
                         {
                             if (gw.Columns[f.ColumnName].Visible)
                                 gw.Columns[f.ColumnName].VisibleIndex = v++;
                         }
                     });
                     cms.Items.Add("Восстановить сортировку").Click += new EventHandler((ss, ee) =>
                     {
                         foreach (GridColumn col in gw.Columns)
                         {
                             // SortIndex -1 removes every existing sort before the default
                             // ascending value sort is applied again.
                             col.SortIndex = -1;
                         }
                         // настроки сортировки
                         index = 0;
                         foreach (var col in ais7QgFieldDescription.SortColumns)
                         {
                             if (gw.Columns[col] == null) continue;
                             gw.Columns[col].SortIndex = index++;
                             gw.Columns[col].SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
                             gw.Columns[col].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                         }
                     });

                     cms.Show(grid, e.Location);
                 }
             });

            grid.Views.OfType<GridView>().First().ShowFilterPopupCheckedListBox += new FilterPopupCheckedListBoxEventHandler((object sender, FilterPopupCheckedListBoxEventArgs e) =>
            {
                // Descriptions are matched to grid columns by FieldName, ignoring case under the
                // current culture; flist is the list captured when the grid was prepared.
                ais7QgFieldDescription f = flist.FirstOrDefault(i => i.ColumnName.Equals(e.Column.FieldName, StringComparison.CurrentCultureIgnoreCase));
                if (f != null && f.HasColumnDriver)
                {
                    // For driven columns, each checked-list entry keeps its raw Value, and only
                    // its display Text is replaced with ConvertValue's result.
                    foreach (CheckedListBoxItem i in e.CheckedComboBox.Items.OfType<CheckedListBoxItem>())
                    {
                        (i.Value as FilterItem).Text = f.ConvertValue((i.Value as FilterItem).Value);
                    }
                }
            });

            grid.Views.OfType<GridView>().First().ShowFilterPopupListBox += new FilterPopupListBoxEventHandler((object sender, FilterPopupListBoxEventArgs e) =>
            {
                ais7QgFieldDescription f = flist.FirstOrDefault(i => i.ColumnName.Equals(e.Column.FieldName, StringComparison.CurrentCultureIgnoreCase));
                if (f != null && f.HasColumnDriver)
                {
                    // Drops the leading entries that are plain strings or carry a
                    // ColumnFilterInfo, so only value entries remain in the popup.
                    while (e.ComboBox.Items.Count > 0 && (e.ComboBox.Items[0] is string || (e.ComboBox.Items[0] as FilterItem).Value is ColumnFilterInfo))
                        e.ComboBox.Items.RemoveAt(0);
                    foreach (var item in e.ComboBox.Items.OfType<FilterItem>())
                    {
                        // Only int values are translated; entries with other value types keep
                        // their default text.
                        if (item.Value is int)
                            item.Text = f.ConvertValue(item.Value);
                    }
                }
            });
        }

        public override void UpdateFilter()
        {
            // Each list is rebuilt only when its selection is "-1"; a list with a specific choice
            // is left untouched, so the user's choice is kept.
            skipUpdate = true;
            // делать update необходимо только если выбрана ВСЯ организация
            if (cbDor.Selected4SQL() == "-1")
            {
                // Road, organisation and district lists take only values present among structures
                // of the current database, narrowed by whereClause when it is not empty, and
                // sorted by name (column 2).
                String sql = String.Format("SELECT DISTINCT i_isso.C_DOR, T2.N_DOR FROM I_ISSO, S_DOR T2 WHERE i_isso.c_database={0} and i_isso.C_DOR=T2.C_DOR ", AisModuleCore.aisAppCoordinator.Instance.DatabaseId);
                if (whereClause != "" && whereClause != null) sql = sql + " AND " + whereClause;
                sql = sql + " ORDER BY 2";
                // Clear runs just before refilling, so a query that returns no rows leaves the
                // list empty.
                cbDor.Clear();
                System.Data.DataTable dt = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.Iais7Database>().ExecSQLReader(sql);
                foreach (System.Data.DataRow row in dt.Rows)
                    cbDor.AddFilterItem((int)row[0], (String)row[1]);
            }

            if (cbOrg.Selected4SQL() == "-1")
            {
                // Only organisation links with c_typ_org 2 and an empty god_end are counted,
                // joined through i_sorg to the structures.
                String sql = String.Format("SELECT DISTINCT i_sorg.c_org, T2.SNAM FROM I_ISSO, S_SORG T2, i_sorg " +
                        " WHERE i_isso.c_database={0} and i_sorg.c_org=T2.KOR and i_isso.c_isso=i_sorg.c_isso and i_sorg.c_typ_org=2 and i_sorg.god_end is null ", AisModuleCore.aisAppCoordinator.Instance.DatabaseId);
                if (whereClause != "" && whereClause != null) sql = sql + " AND " + whereClause;
                sql = sql + " ORDER BY 2";
                cbOrg.Clear();
                System.Data.DataTable dt = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.Iais7Database>().ExecSQLReader(sql);
                foreach (System.Data.DataRow row in dt.Rows)
                    cbOrg.AddFilterItem((int)row[0], (String)row[1]);
            }

            if (cbRa.Selected4SQL() == "-1")
            {
                String sql = String.Format("SELECT DISTINCT i_isso.KRA, T2.NRA FROM I_ISSO, S_RA T2 WHERE i_isso.c_database={0} and i_isso.KRA=T2.KRA", AisModuleCore.aisAppCoordinator.Instance.DatabaseId);
                if (whereClause != "" && whereClause != null) sql = sql + " AND " + whereClause;
                sql = sql + " ORDER BY 2";
                cbRa.Clear();
                System.Data.DataTable dt = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.Iais7Database>().ExecSQLReader(sql);
                foreach (System.Data.DataRow row in dt.Rows)
                    cbRa.AddFilterItem((int)row[0], (String)row[1]);
            }

            if (cbRegion.Selected4SQL() == "-1")
            {
                // Regions come from the districts of the structures whose UPR is in the management
                // body selection; when that selection contains -1, the "-1 in (...)" term matches
                // every structure of the database. whereClause is not applied here.
                var tSql = String.Format("select c_obl, n_obl from s_region where c_obl in " +
                                         "(select c_obl from s_ra where kra in (select kra from i_isso where c_database={1} and (upr in ({0}) or -1 in ({0}))))",
                                         cbUpr.Selected4SQL(), AisModuleCore.aisAppCoordinator.Instance.DatabaseId);
                System.Data.DataTable dt = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.Iais7Database>().ExecSQLReader(tSql);

                cbRegion.Clear();
                foreach (System.Data.DataRow row in dt.Rows)
                    cbRegion.AddFilterItem(Convert.ToInt32(row[0]), (String)row[1]);
            }

            skipUpdate = false;
        }

        protected void updateEditor(BarEditItem item, List<ais7IssoListFilterItem> newList)
        {
            // The selected id is read before the items are replaced; the new item with that id is
            // selected again, and if none matches the value stays null.
            int itemID = getEditorID(item);
            item.EditValue = null;
            (item.Edit as RepositoryItemComboBox).Items.Clear();
            (item.Edit as RepositoryItemComboBox).Items.AddRange(newList.ToArray());
            foreach (ais7IssoListFilterItem f in newList)
                if (f.id == itemID) item.EditValue = f;
        }

        /// <summary>
        /// The same database id is used by every query in this class.
        /// </summary>
        public override int getDatabaseId()
        {
            return AisModuleCore.aisAppCoordinator.Instance.DatabaseId;
        }

        public override string getFilterUPR()
        {
            return "";
        }
    
        public override string makeSQL(Ais7UserConfig.ais7UserSettings.IssoListType listType)
        {
            // Passes null as the first argument to the two-argument base overload, together with
            // the requested list type.
            return base.makeSQL(null, listType);
        }
    }
}
