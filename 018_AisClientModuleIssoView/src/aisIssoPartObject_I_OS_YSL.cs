/*
 * Adds one rule to the grid that edits a structure's I_OS_YSL parameters: the entry with code 10
 * cannot sit alongside other entries. Init attaches an add-permission check before base.Init and a
 * new-record check after it. Both checks read rootTable, which comes from the base class.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using AisModuleCore;
using AisDatabaseCore;
using AisDatabaseUI;
using AisIssoCore.IssoTree;
using DevExpress.XtraBars.Ribbon;
using System.Data;

namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_I_OS_YSL : aisIssoPartObject
    {
        public override string HelpAddress
        {
            get
            {
                return ".I_OS_YSL";
            }
        }

        public aisIssoPartObject_I_OS_YSL(aisIssoViewForm form)
            : base(form)
        {
        }
        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            rootGrid.CanAddNewRow+=new ais7GridControl.ais7CanAddOrDeleteHandler(rootGrid_CanAddNewRow);
            base.Init(CIsso, myObject, ribbon);
            rootGrid.AddNewRecord += new ais7GridControl.ais7RowHandler(rootGrid_AddNewRecord);
        }

        void rootGrid_CanAddNewRow(object sender, ais7GridControl.ais7CanAddOrDeleteArgs e)
        {
            bool CanAdd=false;
            // CanAdd turns true once any non-deleted row holds C_OS_YSL 10, because && binds
            // tighter than ||. e.CanAddOrDelete receives the negation, so one such row blocks
            // adding.
            foreach (DataRow r in rootTable.Rows)
                CanAdd = CanAdd || r.RowState!=DataRowState.Deleted && r["C_OS_YSL"]!=DBNull.Value && Convert.ToInt16(r["C_OS_YSL"])==10;
            e.CanAddOrDelete = !CanAdd;
        }

        void rootGrid_AddNewRecord(object sender, ais7GridControl.ais7RowArgs e)
        {
            // Triggers when the table already has rows and the new row's second column is 10; that
            // column must hold a boxed Int16 for the cast to succeed. The warning text names code
            // 10 as the "special conditions absent" entry, and Proceed is set to true.
            if (rootTable.Rows.Count>0 && (Int16)e.Row[1] == 10)
            {
                MessageBox.Show("Добвление параметра \"особые условия отсутствуют\" не разрешается в случае, когда уже имеются другие параметры на сооружении",
                    Object.NodeTable.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Proceed = true;
            }
        }
    }
}
