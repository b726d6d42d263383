/*
 * Base class for areas shown in a master-detail grid, with its own Init that replaces the
 * parent's. Init sets the object, the ribbon group and the lock state, loads the root table
 * followed by each child table into the shared dataset, and initialises the grid. It then wires
 * save, delete and add events to refresh warnings, and data changes to refresh button states.
 * AlignButtons adds the sub-row buttons only for admins with edit rights.
 */
using System;
using AisClientModuleIssoView;
using AisClientModuleIssoView.ais7GridControl;
using AisIssoCore.IssoTree;
using System.Collections.Generic;
using System.Windows.Forms;
using AisModuleCore;
using AisModuleCoreUI;
using AisClientModuleIssoView.ColumnsHider;
using DevExpress.XtraBars;
using Ais7Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraBars.Ribbon;
using Ais7Sequrity;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using AisDatabaseCore;
using AisClientModuleIssoView.Properties;
using AisLog;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_WSubItem : aisIssoPartObject
    {
        /// <summary>
        /// The master-detail grid given to the base constructor becomes rootGrid; the field keeps a
        /// typed reference to it for the sub-row buttons.
        /// </summary>
        public aisIssoPartObject_WSubItem(aisIssoViewForm form)
            : base(form, new ais7MasterDetialGridControl(form.IssoModule, null))
        {
            grid = rootGrid as ais7MasterDetialGridControl;
        }

        ais7MasterDetialGridControl grid;

        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            // base.Init is not called, so every setup step the area needs is repeated here.
            Object = myObject;
            this.CIsso = CIsso;
            this.ribbon = ribbon;

            //группа на ленте
            myGroups = new List<RibbonPageGroup>();
            myGroups.Add(new RibbonPageGroup(myObject.NodeTable.Caption) { ShowCaptionButton = false });

            // Access is checked for this isso and group. Admin access locks the group; any other
            // result shows the returned text on the form.
            lockGroupByAnotherUser = aisAppCoordinator.Instance.GetModule<Ais7Sequrity.IaisSequrity>().GetIssoAccess(CIsso,
                new Ais7Sequrity.aisSequrityServerModule.accessParams() { groupName = myObject.NodeTable.Name });
            if (lockGroupByAnotherUser.Item1 == aisAccess.Admin)
                lockIssoGroup();
            else
                myModuleForm.AccessString = lockGroupByAnotherUser.Item2;

            Dock = DockStyle.Fill;

            // The root table goes in first, then one table per child in view, each read for the
            // same CIsso.
            rootTable = LoadData(myObject.NodeTable.Name, CIsso);
            myDataSet.Tables.Add(rootTable);

            foreach (aisIssoTreeTable t in myObject.ChildrenInView)
                myDataSet.Tables.Add(aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable(t.NodeTable.Name, CIsso));

            // Subscribed before rootGrid.Init so that changes during initialisation are already
            // handled.
            rootGrid.DataChanged += grid_DataChanged;

            rootGrid.Init(myDataSet, myObject, CIsso);
            rootGrid.Name = ("g_" + myObject.NodeTable.Name);
            // Read-only unless the node grants Admin access and AllowEdit is true.
            rootGrid.ReadOnly = ((Object.NodeTable.Access != aisAccess.Admin) || (!AllowEdit));

            GridList.Add(rootGrid);

            rootGrid.Enter += rootGrid_Enter;

            rootGrid.AfterSave += (sender, e) =>
            {
                myModuleForm.RefreshWarnings();
            };
            rootGrid.AfterDeleteRecord += (sender, e) =>
            {
                myModuleForm.RefreshWarnings();
            };
            rootGrid.AfterAddNewRecord += (sender, e) =>
            {
                myModuleForm.RefreshWarnings();
            };
            rootGrid.FocusedRecordChanged += RootGrid_FocusedRecordChanged;
            Controls.Add(rootGrid);
            rootGrid.Dock = DockStyle.Fill;

            // These handlers are called directly once to apply the initial state, since their
            // events have not fired yet.
            rootGrid_Enter(rootGrid, null);
            grid_DataChanged(rootGrid, null);
            myModuleForm.RefreshWarnings();
            doEnableButtons(rootGrid);
            rootGrid.DataChanged += (sender, e) => { doEnableButtons(rootGrid); };
            // The filter button is hidden in this kind of area.
            bFilter.Visibility = BarItemVisibility.Never;
        }

        private void RootGrid_FocusedRecordChanged(object sender, ais7RowArgs e)
        {
            ExecFocusedRecordChanged(e);
        }

        public override void AlignButtons()
        {
            base.AlignButtons();
            if ((Object.NodeTable.Access == aisAccess.Admin) && (AllowEdit))
            {
                myGroup.ItemLinks.Add(grid.bNewSubRow, true);
                myGroup.ItemLinks.Add(grid.bDeleteSubRow);
            }
        }

        /// <summary>
        /// Lets subclasses recalculate button states after their own changes.
        /// </summary>
        protected void updateSubButtons()
        {
            doEnableButtons(rootGrid);
        }
    }
}
