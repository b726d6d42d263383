/*
 * Sets up the grid for the I_PREP table and its V_PREP variant. The nameprep field gets its own
 * editor, and a column hider is attached to the grid. The second grid allows new rows only while
 * the focused record's C_TYPPREP is Ved. CheckStatus expands or collapses grid rows 1 to 4
 * according to which C_TYPPREP codes occur in the table. It runs after Init and again after every
 * save, along with refreshes of the form title and the list.
 */
using System;
using System.Linq;

using System.Collections.Generic;

using AisClientModuleIssoView.ColumnsHider;
using AisClientModuleIssoView.ais7GridControl;

using AisDatabaseCore;

using AisIssoCore.IssoTree;

using AisModuleCore;
using AisIssoEnum;

using Ais7UI.ClientInterface;

using DevExpress.XtraBars.Ribbon;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;

namespace AisClientModuleIssoView
{
    /// <summary>
    /// Adds nothing of its own and reuses all of the I_PREP behaviour.
    /// </summary>
    public class aisIssoPartObject_V_PREP : aisIssoPartObject_I_PREP
    {
        public aisIssoPartObject_V_PREP(aisIssoViewForm form) : base(form) { }
    }

    public class aisIssoPartObject_I_PREP : aisIssoPartObject
    {
        aisColumnsHider hider;

        public override string HelpAddress
        {
            get
            {
                return ".I_PREP";
            }
        }

        protected string[] fListAll = new string[] { "c_isso","n_prep","c_typprep","nameprep","stat_prep","prim" };

        public aisIssoPartObject_I_PREP(aisIssoViewForm form)
            : base(form)
        {
        }

        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
            
            hider = new aisColumnsHider(Object.NodeTable.Name, rootGrid as ais7VGridControl);

            rootGrid.CustomDrawRowValueCell += new ais7CustomCellPaintHandler(rootGrid_CustomDrawRowValueCell);
            rootGrid.CustomRecordCellEdit += new ais7CustomCellEditHandler(rootGrid_CustomRecordCellEdit);

            ais7VGridColumn column = (rootGrid as ais7VGridControl).GridColumns["nameprep"];
            // The vertical row and the horizontal column each get their own editor instance.
            column.VGridRow.Properties.RowEdit = new RepositoryItemNamePrepEdit(aisFieldName.Nameprep);
            column.HGridColumn.ColumnEdit = new RepositoryItemNamePrepEdit(aisFieldName.Nameprep);
            rootGrid.AfterSave += new EventHandler(rootGrid_AfterSave);

            GridList[1].CanAddNewRow += new ais7CanAddOrDeleteHandler(ais7IssoPartObject_V_PREP_CanAddNewRow);

            CheckStatus();
        }

        void ais7IssoPartObject_V_PREP_CanAddNewRow(object sender, ais7CanAddOrDeleteArgs e)
        {
            // A null C_TYPPREP blocks adding, because it is checked before the conversion.
            e.CanAddOrDelete = rootGrid.FocusedRecord != null && 
                rootGrid.FocusedRecord["C_TYPPREP"] != DBNull.Value && 
                Convert.ToInt16(rootGrid.FocusedRecord["C_TYPPREP"]) == (short)aisIssoPrepType.Ved;
        }

        /// <summary>
        /// Codes 10, 30, 50 and 60 map in that order to grid rows 1 to 4, and a row is expanded
        /// only when its code appears in the table. For example, rows typed 30 and 60 expand rows 2
        /// and 4 and collapse rows 1 and 3. Null and other codes are ignored.
        /// </summary>
        private void CheckStatus()
        {
            bool[] vExpanded = new bool[] { false, false, false, false };
            List<int> yPolaMappings = new List<int> { 10, 30, 50, 60 };

            foreach (System.Data.DataRow dr in rootTable.Rows)
            {
                if (dr["C_TYPPREP"] == DBNull.Value) continue;
                int visiblethrough = yPolaMappings.IndexOf(Convert.ToInt16(dr["C_TYPPREP"]));

                if (visiblethrough != -1)
                    vExpanded[visiblethrough] = true;
            }

            for (int i = 1; i < 5; i++)
                (rootGrid as ais7VGridControl).VerticalGrid.Rows[i].Expanded = vExpanded[i-1];
        }

        void rootGrid_AfterSave(object sender, EventArgs e)
        {
            myModuleForm.RefreshIssoTitle();
            myModuleForm.IssoModule.RefreshIssoList();

            CheckStatus();
        }

        private void rootGrid_DeleteRecord(object sender, ais7RowArgs e)
        {
            IaisDatabase database = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // Child tables are deleted before I_PREP, and the first statement that returns -1
            // stops the loop, leaving Proceed unset.
            string[] tables = new string[] { "I_PREP_AD", "I_PREP_GD",
                                             "I_PREP_PV", "I_PREP_VV", "I_PREP_WATER", "I_PREP" };

            string where = Object.NodeTable.GetKeysSQL(e.Row, aisDbValueString.ForString);

            foreach (string table in tables)
                if (database.ExecSQL(string.Format("delete from {0} where {1}", table, where)) == -1)
                    return;

            // After all deletes succeed, the V_PREP info is refreshed and the same refresh as
            // after a save runs.
            RefreshTableInfo("V_PREP");

            e.Proceed = true;

            rootGrid_AfterSave(null, null);
        }
        
        void rootGrid_CustomRecordCellEdit(object sender, ais7CustomCellEditArgs e)
        {
        }

        void rootGrid_CustomDrawRowValueCell(object sender, ais7CustomCellPaintArgs e)
        {
        }
    }
}
