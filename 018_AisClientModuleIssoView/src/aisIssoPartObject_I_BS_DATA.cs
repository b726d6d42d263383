/*
 * Shows and saves one I_BS_DATA record for a structure and compares it with default values.
 * LoadData merges rows from V_BS_DATA_DEFAULT ahead of the stored I_BS_DATA rows. The handlers
 * wired in Init treat rootTable row 0 as the defaults and row 1 as the editable record. Focusing
 * row 0 makes the grid read-only, and cells of row 1 that differ from a non-null default are drawn
 * bold. BeforeSave copies row 1 into I_BS_DATA itself.
 */
using System;
using System.Linq;
using AisDatabaseCore;
using AisModuleCore;
using DevExpress.XtraBars.Ribbon;
using Ais7PortalIntegration;
using AisClientModules;
using AisIssoCore;
using System.Windows.Forms;
using Ais7UI;
using AisIssoManagementUI;
using Ais7Object3dView;
using AisIssoCore.IssoTree;
using AisClientModuleIssoView.ais7GridControl;
using System.Drawing;
using System.Data;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_BS_DATA : aisIssoPartObject
    {
        public aisIssoPartObject_I_BS_DATA(aisIssoViewForm form)
            : base(form)
        {
        }

        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
            // Grid rows are hidden by construction group: D_OTVTR stays visible only for the Truba
            // group, WIDTH is hidden for group 120, and C_RNNM is hidden for groups 72, 110, 120
            // and 150. A group can match more than one rule, so group 120 loses both WIDTH and
            // C_RNNM.
            int cGrConstr = new aisIssoManagement().GetCGrConstr(CIsso);
            if (cGrConstr != (int)Ais7IssoManagement.IssoCheck.aisGrConstr.Truba) (rootGrid as ais7VGridControl).GridColumns["D_OTVTR"].Visible = false;
            if (cGrConstr == 120) (rootGrid as ais7VGridControl).GridColumns["WIDTH"].Visible = false;
            if (new int[] { 72, 110, 120, 150 }.Contains(cGrConstr)) (rootGrid as ais7VGridControl).GridColumns["C_RNNM"].Visible = false;

            rootGrid.FocusedRecordChanged += new ais7RowHandler(RootGrid_FocusedRecordChanged);
            rootGrid.CustomDrawRowValueCell += new ais7CustomCellPaintHandler(RootGrid_CustomDrawRowValueCell);
            rootGrid.BeforeSave += new ais7BeforeSaveEventHandler(RootGrid_BeforeSave);
        }

        private void RootGrid_BeforeSave(object sender, ais7BeforeSaveEventArgs e)
        {
            // I_BS_DATA is reread for the structure, so the merged default row is never written.
            // An empty result means no record exists yet, so a new row is built here and added
            // only after it has been filled.
            DataTable i_bs_data = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("I_BS_DATA", CIsso);
            DataRow row;
            if (i_bs_data.Rows.Count == 0) row = i_bs_data.NewRow();
            else row = i_bs_data.Rows[0];
            // Columns are matched by name, so every I_BS_DATA column must also exist in rootTable
            // or the indexer throws.
            foreach (DataColumn c in i_bs_data.Columns) { row[c] = rootTable.Rows[1][c.ColumnName]; }
            if (i_bs_data.Rows.Count == 0) i_bs_data.Rows.Add(row);
            aisAppCoordinator.Instance.GetModule<IaisDatabase>().UpdateData(i_bs_data);
            e.Saved = true;
            e.Proceed = true;
        }

        private System.Drawing.Font regularFont;
        private System.Drawing.Font boldFont;

        void RootGrid_CustomDrawRowValueCell(object sender, ais7CustomCellPaintArgs e)
        {
            // Both fonts are derived once from the first painted cell's font and are reused for
            // all later cells.
            if (regularFont == null) regularFont = new System.Drawing.Font(e.Appearance.Font, System.Drawing.FontStyle.Regular);
            if (boldFont == null) boldFont = new System.Drawing.Font(e.Appearance.Font, System.Drawing.FontStyle.Bold);
            e.Appearance.Font = regularFont;
            // Only row 1 can turn bold. Example: a default of 3.5 and a stored 4.0 draw bold,
            // while a DBNull default leaves the cell regular whatever the stored value is.
            if(e.Row == rootTable.Rows[1])
                if (!e.Row[e.FieldName].Equals(rootTable.Rows[0][e.FieldName]) && rootTable.Rows[0][e.FieldName] != DBNull.Value)
                e.Appearance.Font = boldFont;

        }

        void RootGrid_FocusedRecordChanged(object sender, ais7RowArgs e)
        {
            // Row 0 holds the merged defaults, so focusing it blocks editing; focusing any other
            // record enables editing again.
            rootGrid.ReadOnly = rootGrid.FocusedRecord == rootTable.Rows[0];
        }

        protected override DataTable LoadData(string tableName, int cIsso)
        {
            IaisDatabase DB = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            DataTable myTable = DB.GetTable(tableName, cIsso);
            DataTable result = myTable.Clone();
            // The clone keeps the stored table's schema. Default rows are merged first and stored
            // rows second, which sets the row order the handlers rely on.
            result.Merge(DB.GetTable("V_BS_DATA_DEFAULT", cIsso));
            result.Merge(myTable);
            result.TableName = tableName;
            return result;
        }
  
    }


    /// <summary>
    /// Reuses the whole I_BS_DATA behaviour unchanged.
    /// </summary>
    public class aisIssoPartObject_V_BS_DATA : aisIssoPartObject_I_BS_DATA
    {
        public aisIssoPartObject_V_BS_DATA(aisIssoViewForm form)
            : base(form)
        {
        }
    }
}
