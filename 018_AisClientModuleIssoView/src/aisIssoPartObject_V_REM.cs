/*
 * Shows repair records for one structure in a grid that combines rows from two sources, I_REM and
 * I_REM2, both carried in the V_REM table and told apart by its SOURCE column. Init wires the grid
 * events, removes I_REM rows already covered by an I_REM2 row, and builds a bottom auto-hide panel
 * with a tree. Focusing an I_REM2 row fills that tree with its items from I_REM2_ITEMS. Only I_REM
 * rows can be added, deleted or edited. Each add or delete writes straight to I_REM, then reloads
 * V_REM and removes the duplicates again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;

using AisModuleCore;
using AisDatabaseCore;
using AisIssoCore;

using AisIssoEnum;

using AisDatabaseUI;

using AisModuleCoreUI;

using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using AisIssoCore.IssoTree;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Docking;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_V_REM : aisIssoPartObject_I_REM
    {
        /// <summary>
        /// Created in Init, so Close depends on Init having run first.
        /// </summary>
        private DevExpress.XtraBars.Docking.DockPanel resourcePanel;
        private DevExpress.XtraTreeList.TreeList resourceTree;

        /// <summary>
        /// Builds the detail tree and its four columns (N, DATE_BEGIN, DATE_END, DESCRIPTION),
        /// which match the columns selected from I_REM2_ITEMS.
        /// </summary>
        public aisIssoPartObject_V_REM(aisIssoViewForm form)
            : base(form)
        {
            resourceTree = new DevExpress.XtraTreeList.TreeList();
            // 
            // treeList1
            // 
            var treeListColumnN = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            var treeListColumnBegin = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            var treeListColumnEnd = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            var treeListColumnDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();

            resourceTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            treeListColumnN,
            treeListColumnBegin,
            treeListColumnEnd,
            treeListColumnDescription});

            resourceTree.Dock = System.Windows.Forms.DockStyle.Fill;
            resourceTree.Location = new System.Drawing.Point(0, 0);
            resourceTree.Name = "treeList1";
            resourceTree.Size = new System.Drawing.Size(520, 228);
            resourceTree.TabIndex = 0;


            treeListColumnN.Caption = "№";
            treeListColumnN.FieldName = "N";
            treeListColumnN.Name = "treeListColumnN";
            treeListColumnN.Visible = true;
            treeListColumnN.VisibleIndex = 0;
            treeListColumnN.Width = 25;

            // 
            // treeListColumnBegin
            // 
            treeListColumnBegin.Caption = "Дата начала";
            treeListColumnBegin.FieldName = "DATE_BEGIN";
            treeListColumnBegin.Name = "treeListColumnBegin";
            treeListColumnBegin.Visible = true;
            treeListColumnBegin.VisibleIndex = 1;
            // 
            // treeListColumnEnd
            // 
            treeListColumnEnd.Caption = "Дата окончания";
            treeListColumnEnd.FieldName = "DATE_END";
            treeListColumnEnd.Name = "treeListColumnEnd";
            treeListColumnEnd.Visible = true;
            treeListColumnEnd.VisibleIndex = 2;
            treeListColumnEnd.Width = 92;
            // 
            // treeListColumnDescription
            // 
            treeListColumnDescription.Caption = "Описание";
            treeListColumnDescription.FieldName = "DESCRIPTION";
            treeListColumnDescription.Name = "treeListColumnDescription";
            treeListColumnDescription.Visible = true;
            treeListColumnDescription.VisibleIndex = 3;
            treeListColumnDescription.Width = 310;
        }


        /// <summary>
        /// Closes the detail panel first, then leaves the rest of the closing and its result to the
        /// base class.
        /// </summary>
        public override bool Close()
        {
            resourcePanel.Close();
            return base.Close();
        }

        /// <summary>
        /// Runs the same I_REM2_ITEMS query as rootGrid_FocusedRecordChanged, but without checking
        /// the row's SOURCE.
        /// </summary>
        private void bDetails_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var table = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(string.Format(@"select N, DATE_BEGIN, DATE_END, DESCRIPTION from I_REM2_ITEMS where C_ISSO = {0} and ID = (select ID from I_REM2 where C_ISSO = {0} and N = {1})", CIsso, rootGrid.FocusedRecord["N"]));
            resourceTree.DataSource = table;
        }

        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            // The delete check is attached before base.Init. The other grid handlers are attached
            // after it.
            rootGrid.CanDeleteRow += new ais7GridControl.ais7CanAddOrDeleteHandler(rootGrid_CanDeleteRow);

            base.Init(CIsso, myObject, ribbon);
            rootGrid.DeleteRecord += new ais7GridControl.ais7RowHandler(rootGrid_DeleteRecord);

            rootGrid.BeforeAddNewRecord += new ais7GridControl.ais7BeforeEventHandler(rootGrid_BeforeAddNewRecord);
            rootGrid.FocusedRecordChanged += new ais7GridControl.ais7RowHandler(rootGrid_FocusedRecordChanged);

            // Both grid layouts cancel editing on I_REM2 rows, so only I_REM rows can be changed.
            GridList["V_REM"].HorizontalGrid.ShowingEditor += new System.ComponentModel.CancelEventHandler(HorizontalGrid_ShowingEditor);
            GridList["V_REM"].VerticalGrid.ShowingEditor += new System.ComponentModel.CancelEventHandler(VerticalGrid_ShowingEditor);
            GridList["V_REM"].CustomDrawRowValueCell += new ais7GridControl.ais7CustomCellPaintHandler(ais7IssoPartObject_V_REM_CustomDrawRowValueCell);



            // SOURCE stays in the data because every handler here reads it, but its column is
            // hidden.
            GridList["V_REM"].GridColumns["source"].Visible = false;

            HideDuplicates();

            // The panel starts hidden in auto-hide mode and is filled only when the focused row
            // changes.
            DockManager dockManager = new DockManager(myModuleForm);
            resourcePanel = dockManager.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Bottom);
            resourcePanel.Options.ShowCloseButton = false;
            resourcePanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
            resourcePanel.Text = "Подробное описание ремонтной работы";

            resourcePanel.Controls.Add(resourceTree);
            resourcePanel.HideImmediately();

            resourceTree.OptionsView.ShowIndicator = false;
            resourceTree.OptionsView.ShowRoot = false;
            // The items table is shown as flat rows: the root and indicator are turned off and
            // editing is disabled.
            resourceTree.ParentFieldName = "N";
            resourceTree.OptionsBehavior.Editable = false;
        }

        /// <summary>
        /// Rows with other sources clear the tree, so it never shows items from a row that is no
        /// longer focused.
        /// </summary>
        void rootGrid_FocusedRecordChanged(object sender, ais7GridControl.ais7RowArgs e)
        {
            if (e.Row != null)
                if (e.Row["SOURCE"].Equals("I_REM2"))
                {
                    // Reads N from rootGrid.FocusedRecord, not from e.Row. The subquery finds the
                    // I_REM2 entry with this C_ISSO and N, and the outer query returns its items.
                    var table = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(string.Format(@"select N, DATE_BEGIN, DATE_END, DESCRIPTION from I_REM2_ITEMS where C_ISSO = {0} and ID = (select ID from I_REM2 where C_ISSO = {0} and N = {1})", CIsso, rootGrid.FocusedRecord["N"]));
                    resourceTree.DataSource =table;
                }
                else
                    resourceTree.DataSource = null;
        }

        /// <summary>
        /// Rebuilds V_REM so that an I_REM row is shown only if no I_REM2 row has the same DATAR
        /// and C_TYPREM.
        /// </summary>
        void HideDuplicates()
        {
            DataRow[] rows;
            // Only rows for the current CIsso are collected. All other rows are lost when the
            // table is cleared below.
            rows = myDataSet.Tables["V_REM"].Select("SOURCE = 'I_REM' and C_ISSO = " + CIsso);

            DataTable i_rem;
            // CopyToDataTable throws on an empty sequence, so an empty table with the V_REM schema
            // is built instead. The I_REM2 copy below uses Clone for the same reason.
            if (rows.Count() == 0)
            {
                i_rem = myDataSet.Tables["V_REM"].Copy();
                i_rem.Rows.Clear();
            }
            else
                i_rem = rows.CopyToDataTable();

            rows = myDataSet.Tables["V_REM"].Select("SOURCE = 'I_REM2' and C_ISSO = " + CIsso);
            var i_rem2 = rows.Count() > 0 ? rows.CopyToDataTable() : i_rem.Clone();

            // Rows missing either key are skipped. For example, an I_REM2 row with C_TYPREM 5
            // removes every I_REM row that has the same DATAR and C_TYPREM 5.
            foreach (DataRow row in i_rem2.Select("DATAR is not null AND C_TYPREM is not null"))
            {
                var rows1 = i_rem.Select(string.Format("DATAR = {0} and C_TYPREM = {1}", row["DATAR"], row["C_TYPREM"]));
                foreach (var r in rows1)
                    i_rem.Rows.Remove(r);
            }

            // The remaining I_REM rows are added after the I_REM2 rows. V_REM is then cleared and
            // refilled, so rows whose SOURCE is neither value also disappear.
            i_rem2.Merge(i_rem);
            myDataSet.Tables["V_REM"].Rows.Clear();
            myDataSet.Tables["V_REM"].Merge(i_rem2);
        }

        /// <summary>
        /// Adds the row in the database instead of the grid. N is one more than the largest N for
        /// this structure: existing N of 1, 2 and 4 give 5, and no rows give 1.
        /// </summary>
        private void rootGrid_BeforeAddNewRecord(object sender, ais7GridControl.ais7BeforeEventArgs e)
        {
            e.Proceed = true;

            // The reload and the duplicate removal must run in this order, because
            // RefreshTableInfo brings the duplicates back.
            aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(string.Format(@"insert into I_REM(C_ISSO, N) select {0}, coalesce(max(N), 0)+1 from I_REM where C_ISSO = {0} ", CIsso));
            RefreshTableInfo("V_REM");
            HideDuplicates();
            rootGrid.Refresh();
        }

        /// <summary>
        /// Deletes only from I_REM. I_REM2 rows are already blocked by rootGrid_CanDeleteRow.
        /// </summary>
        private void rootGrid_DeleteRecord(object sender, ais7GridControl.ais7RowArgs e)
        {
            e.Proceed = true;

            if (rootGrid.FocusedRecord != null)
                aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(string.Format(@"delete from I_REM where C_ISSO = {0} and N = {1}", rootGrid.FocusedRecord["C_ISSO"], rootGrid.FocusedRecord["N"]));
            // The reload runs even when no record was focused and nothing was deleted.
            RefreshTableInfo("V_REM");
            HideDuplicates();
            rootGrid.Refresh();
        }

        /// <summary>
        /// With no focused record, e.CanAddOrDelete is left unchanged.
        /// </summary>
        private void rootGrid_CanDeleteRow(object sender, ais7GridControl.ais7CanAddOrDeleteArgs e)
        {
            if (rootGrid.FocusedRecord != null)
                e.CanAddOrDelete = rootGrid.FocusedRecord["SOURCE"].ToString() != "I_REM2";
        }

        void VerticalGrid_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DataRowView rowView = (DataRowView)GridList["V_REM"].VerticalGrid.GetRecordObject(GridList["V_REM"].VerticalGrid.FocusedRecord);
            if (rowView.Row["SOURCE"].ToString() == "I_REM2")
                e.Cancel = true;
        }

        void HorizontalGrid_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DataRow row = GridList["V_REM"].HorizontalGrid.GetFocusedDataRow();

            if (row["SOURCE"].ToString() == "I_REM2")
                e.Cancel = true;
        }

        /// <summary>
        /// Shades I_REM2 cells light gray to mark them as read-only.
        /// </summary>
        void ais7IssoPartObject_V_REM_CustomDrawRowValueCell(object sender, ais7GridControl.ais7CustomCellPaintArgs e)
        {
            if(e.Row["SOURCE"].ToString() == "I_REM2")
            {
                e.Appearance.BackColor = System.Drawing.Color.LightGray;
            }
        }
    }
}
