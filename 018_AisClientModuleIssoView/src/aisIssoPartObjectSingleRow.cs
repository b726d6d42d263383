/*
 * Shows one object's fields as a single row in a vertical grid: it enables multi-select, turns off
 * flipping, refuses clipboard copy and paste, and adds save and undo buttons when editing is
 * allowed. Its main logic runs before a cell value changes: if a boolean column matches a
 * constraint group of the object's type, clearing it is refused while the matching table still
 * holds rows for this object. Otherwise the matching tree node's disabled state follows the new
 * value and the form's part list is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using AisClientModuleIssoView.ais7GridControl;
using DevExpress.XtraGrid;
using AisClientModuleIssoView.ais7GridControl.Editors;
using AisIssoCore.IssoTree;
using System.Windows.Forms;
using AisModuleCoreUI;
using AisModuleCore;
using AisDatabaseCore;
using DevExpress.XtraBars.Ribbon;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObjectSingleRow : aisIssoPartObject
    {
        public override string HelpAddress
        {
            get
            {
                // Returns the runtime type name from its last underscore onward, underscore
                // included; for "Ns.part_Road" this gives "_Road".
                String strFull = this.GetType().ToString();
                int i = strFull.LastIndexOf('_');
                return strFull.Substring(i, strFull.Length - i);
            }
        }

        public aisIssoPartObjectSingleRow(aisIssoViewForm form) : base(form) { }

        /// <summary>
        /// Keeps the form and grid in this class's fields and allows several rows to be selected.
        /// </summary>
        public aisIssoPartObjectSingleRow(aisIssoViewForm form, ais7VGridControlBase grid)
            : base(form, grid)
        {
            this.myModuleForm = form;

            this.rootGrid = grid;
            this.rootGrid.MultiSelect = true;
        }

        public override void Init(int CIsso, AisIssoCore.IssoTree.aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);

            (((rootGrid as ais7VGridControl)) as ais7VGridControl).FlipEnabled = false;

            // Init must run once per object, since each call adds one more subscription.
            rootGrid.BeforeEditValueChanged += new ais7EditValueChangeEventHandler(rootGrid_BeforeEditValueChanged);
        }

        protected virtual void rootGrid_BeforeEditValueChanged(object sender, ais7EditValueChangeEventArgs e)
        {
            // Replaces the column name's first character with "i", so "bRoads" becomes "iRoads";
            // that name serves as both the tree table name and the SQL table name.
            string strDisabledInTreeColumnName = "i" + e.column.Name.Substring(1, e.column.Name.Length - 1);

            // A non-null result means the column's name matches a constraint group linked to this
            // object's type group, so the column acts as a group flag.
            object groupConstr = dbClient.ExecSQLScalar(String.Format(
                  @"select C_GR_CONSTR 
                            from S_GR_CONSTR 
                            	inner join (select * from s_cnct where c_nmd1 = (select c_gr_constr from s_typisso where c_typisso = (select c_typisso from i_isso where c_isso = {0}))) s_cnct on s_cnct.C_NMD2 = S_GR_CONSTR.C_GR_CONSTR
                            where VtoI('{1}') = n_gr_constr limit 1", CIsso, strDisabledInTreeColumnName));

            if (groupConstr != DBNull.Value && groupConstr != null && e.newValue is Boolean)
            {
                aisIssoTreeTable topNode = Object;

                // Climbs to the root so the table lookup searches the whole tree rather than only
                // the current branch.
                while (topNode.Parent != null)
                    topNode = topNode.Parent;

                aisIssoTreeTable treeNode = aisIssoTree.GetTable(strDisabledInTreeColumnName, topNode);

                if (treeNode != null)
                {
                    // Only unchecking the flag checks for existing rows; any row for this object
                    // cancels the edit.
                    if (e.newValue == null || e.newValue == DBNull.Value || !((bool)e.newValue))
                    {
                        Int32 count = Convert.ToInt32(aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select count(*) from " + strDisabledInTreeColumnName + " where c_isso=" + CIsso.ToString()));

                        if (count > 0)
                        {
                            MessageBox.Show(String.Format("В группе параметров \"{1}\" имеются данные. Для снятия признака \"{0}\" необходимо удалить эти данные", e.column.Caption, treeNode.NodeTable.Caption), Object.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.cancelEdit = true;
                            return;
                        }
                    }

                    // The node is disabled only when the new value is false.
                    treeNode.DisabledInTree = (!(e.newValue == null || e.newValue == DBNull.Value)) && !(bool)e.newValue;

                    myModuleForm.UpdatePartList();
                }
            }
        }

        /// <summary>
        /// Clipboard copy and paste are not offered for this part.
        /// </summary>
        public override bool IsCanCopyClipboard()
        {
            return false;
        }

        public override bool IsCanPasteClipboard(Ais7ClientModuleClipboard.ais7ClientModuleClipboard clpb)
        {
            return false;
        }

        public override bool IsCanPasteNewClipboard(Ais7ClientModuleClipboard.ais7ClientModuleClipboard clpb)
        {
            return false;
        }

        public override void AlignButtons()
        {
            if ((AllowEdit))
            {
                myGroup.ItemLinks.AddRange(new DevExpress.XtraBars.BarItem[] { rootGrid.bSave, rootGrid.bUndo });
            }
        }
    }
}
