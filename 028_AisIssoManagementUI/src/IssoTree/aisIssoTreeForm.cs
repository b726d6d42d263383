/*
 * Modal picker that builds a list of "table.column" strings. The left tree shows the table
 * hierarchy, and the right checklist shows the readable or writable columns of whichever table is
 * focused. Focusing a table refills the checklist and pre-checks columns already in
 * SelectedParams, and checking or unchecking an item then adds or removes its name in that same
 * list. The form starts with a Cancel result, and only the Apply button switches it to OK before
 * closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisIssoCore.IssoTree;
using AisModuleCore;
using AisModuleCoreUI;
using Ais7Sequrity;

namespace AisIssoManagementUI.IssoTree
{
    public class aisIssoTreeForm : ais7ClientModuleForm
    {
        private DevExpress.XtraTreeList.TreeList treeListConstr;
        private DevExpress.XtraEditors.CheckedListBoxControl cblParams;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.SimpleButton buttonApply;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;

        /// <summary>
        /// Holds the list passed to the constructor itself, not a copy, so checks edit the caller's
        /// list directly; a new empty list is used when none is given.
        /// </summary>
        public List<string> SelectedParams { get; protected set; }

        private System.ComponentModel.IContainer components = null;

        public aisIssoTreeForm(List<string> selectedParams = null)
        {
            SelectedParams = selectedParams != null ? selectedParams : new List<string>();
            InitializeComponent();
            DialogResult = DialogResult.Cancel;
            buttonCancel.Click += (sender, e) => Close();
            buttonApply.Click += (sender, e) => { DialogResult = DialogResult.OK; Close(); };

            // Each display node's first value is the aisIssoTreeNodeUI wrapper that selectedNode
            // reads back.
            aisIssoTreeUI.MakeTree(treeListConstr, aisIssoTree.MakeTree());
            treeListConstr.FocusedNodeChanged += TreeListConstr_FocusedNodeChanged;
            cblParams.ItemCheck += CblParams_ItemCheck;
        }

        private void CblParams_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            // Checking appends the name with no duplicate test. Unchecking removes every entry
            // equal to it ignoring case, and the indeterminate state changes nothing.
            var t = selectedNode.NodeTable.Name;
            var c = (cblParams.Items[e.Index].Value as aisDbColumn).Name;
            var fullName = t + "." + c;
            switch (e.State)
            {
                case CheckState.Checked:
                    SelectedParams.Add(fullName);
                    break;
                case CheckState.Unchecked:
                    SelectedParams.RemoveAll(i => i.ToLower() == fullName.ToLower());
                    break;
                default:
                    break;
            }
        }

        private aisIssoTreeNodeUI selectedNode
        {
            get
            {
                // Null when no node is focused or when the node's first value is not a tree
                // wrapper.
                return treeListConstr.FocusedNode?.GetValue(0) as aisIssoTreeNodeUI;
            }
        }

        private void TreeListConstr_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            cblParams.BeginUpdate();
            // The handler is detached while items are added and their check states set, so
            // restoring saved checks does not append them to SelectedParams a second time.
            cblParams.ItemCheck -= CblParams_ItemCheck;
            if (selectedNode != null)
            {
                cblParams.Items.Clear();
                var t = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(selectedNode.NodeTable.Name);
                // Only columns that the security module reports with Read or Write access are
                // offered.
                foreach (aisDbColumn p in t.Columns.Where(i => new aisAccess[] { aisAccess.Read, aisAccess.Write }.Contains(i.Access)))
                {
                    var ind = cblParams.Items.Add(p);
                    string fullName = t.Name.ToLower() + "." + p.Name.ToLower();
                    cblParams.Items[ind].CheckState = SelectedParams.Any(i => i.ToLower() == fullName.ToLower()) ? CheckState.Checked : CheckState.Unchecked;
                }
            }
            else cblParams.Items.Clear();
            cblParams.ItemCheck += CblParams_ItemCheck;
            cblParams.EndUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.treeListConstr = new DevExpress.XtraTreeList.TreeList();
            this.cblParams = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonApply = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.treeListConstr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cblParams)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeListConstr
            // 
            this.treeListConstr.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeListConstr.Location = new System.Drawing.Point(0, 0);
            this.treeListConstr.Name = "treeListConstr";
            this.treeListConstr.OptionsView.ShowColumns = false;
            this.treeListConstr.OptionsView.ShowRoot = false;
            this.treeListConstr.Size = new System.Drawing.Size(394, 355);
            this.treeListConstr.TabIndex = 0;
            // 
            // cblParams
            // 
            this.cblParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cblParams.Location = new System.Drawing.Point(394, 0);
            this.cblParams.Name = "cblParams";
            this.cblParams.Size = new System.Drawing.Size(349, 355);
            this.cblParams.TabIndex = 1;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(394, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 355);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonApply);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 355);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(743, 34);
            this.panel1.TabIndex = 3;
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApply.Location = new System.Drawing.Point(526, 6);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(133, 23);
            this.buttonApply.TabIndex = 4;
            this.buttonApply.Text = "Применить";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(665, 6);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Отмена";
            // 
            // aisIssoTreeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(743, 389);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.cblParams);
            this.Controls.Add(this.treeListConstr);
            this.Controls.Add(this.panel1);
            this.Name = "aisIssoTreeForm";
            this.Text = "Конструкции ИССО";
            ((System.ComponentModel.ISupportInitialize)(this.treeListConstr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cblParams)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
