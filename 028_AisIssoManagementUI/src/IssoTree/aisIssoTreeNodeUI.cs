/*
 * Wraps one table node of the model tree for display. Each wrapper joins its parent's child list,
 * appends a TreeList node that carries the wrapper as its only value, and listens to the model's
 * row-count and disabled events to keep that node's state image and visibility current. Most
 * properties read straight through to the wrapped table node. With no TreeList, the wrapper
 * hierarchy is still built but has no display node, and the handlers do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisDatabaseCore.dbObjects;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.Utils;
using AisIssoCore.IssoTree;

namespace AisIssoManagementUI.IssoTree
{
    public class aisIssoTreeNodeUI
    {
        private List<aisIssoTreeNodeUI> childNodes = new List<aisIssoTreeNodeUI>();

        private aisIssoTreeTable tableNode;
        private aisIssoTreeNodeUI parentNode;
        public List<aisIssoTreeNodeUI> Nodes { get => childNodes; }
        public TreeListNode myNode { get; protected set; }

        public aisIssoTreeTable TreeNode
        {
            get
            {
                return tableNode;
            }
        }

        public bool DisabledInTree
        {
            get { return tableNode.DisabledInTree; }
            set { tableNode.DisabledInTree = value; }
        }

        public string Aliace
        {
            get
            {
                // Combines the table name with the display node's Id, so a table "T" on node 7
                // gives "T_7". It needs a wrapper created with a tree, because myNode is read
                // without a null check.
                return tableNode.NodeTable.Name + "_" + myNode.Id.ToString();
            }
        }

        public int MaxRowsCount
        {
            get
            {
                return tableNode.MaxRowsCount;
            }
            set
            {
                tableNode.MaxRowsCount = value;
            }
        }

        public int RowsCount
        {
            get
            {
                return tableNode.RowsCount;
            }
        }

        public aisDbTable NodeTable
        {
            get { return tableNode.NodeTable; }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="tree">Дерево, на котором отображается ячейка</param>
        /// <param name="node">Исходный узел</param>
        /// <param name="parent">Родительский узел</param>
        public aisIssoTreeNodeUI(TreeList tree, aisIssoTreeTable node, aisIssoTreeNodeUI parent)
        {
            tableNode = node;
            parentNode = parent;

            // A root wrapper (null parent) joins no list; every other wrapper is appended to its
            // parent's children in creation order.
            if (parent == null) { }
            else parent.childNodes.Add(this);

            node.MaxRowsCountChanged += Node_MaxRowsCountChanged;
            node.RowsCountChanged += Node_RowsCountChanged;
            node.DisabledChanged += Node_DisabledChanged;

            // Passing the parent's display node nests the new row under it. A null parent makes it
            // a top-level row, and a null tree creates no row at all.
            this.myNode = tree?.AppendNode(new object[] { this }, parent?.myNode);
            if (this.myNode != null) this.myNode.StateImageIndex = 2;
            // Runs the three handlers once so the new row shows the current counts and disabled
            // state without waiting for a change event.
            Node_MaxRowsCountChanged(null, null);
            Node_RowsCountChanged(null, null);
            Node_DisabledChanged(null, null);
        }

        private void Node_DisabledChanged(object sender, EventArgs e)
        {
            if (myNode != null)
                myNode.Visible = !tableNode.DisabledInTree;
        }

        /// <summary>
        /// State image 2 marks a table limited to one row. Otherwise the image is 1 when the table
        /// has rows and 0 when it is empty, so MaxRowsCount 5 with RowsCount 3 gives 1, and with
        /// RowsCount 0 gives 0.
        /// </summary>
        private void Node_RowsCountChanged(object sender, EventArgs e)
        {
            if (myNode != null && myNode.TreeList != null)
            {
                if (MaxRowsCount == 1)
                    myNode.StateImageIndex = 2;
                else
                    myNode.StateImageIndex = Convert.ToInt16(tableNode.RowsCount > 0);
                myNode.TreeList.Refresh();
            }
        }

        /// <summary>
        /// Applies the same rule as the row-count handler, since a new row limit can move a table
        /// into or out of the single-row case.
        /// </summary>
        private void Node_MaxRowsCountChanged(object sender, EventArgs e)
        {
            if (myNode != null && myNode.TreeList != null)
            {
                if (MaxRowsCount == 1)
                    myNode.StateImageIndex = 2;
                else
                    myNode.StateImageIndex = Convert.ToInt16(tableNode.RowsCount > 0);
                myNode.TreeList.Refresh();
            }
        }

        /// <summary>
        /// Replaces every row of the given tree with this table's visible columns. Each column
        /// object gets its View set before it is appended as a top-level row, with RowImageID
        /// passed as the last argument to choose its image.
        /// </summary>
        public void FillColumnList(TreeList tree, aisIssoTreeView view)
        {
            tree.BeginUpdate();
            tree.Nodes.Clear();
            foreach (var c in tableNode.Columns.Where(i => i.Column.Visible))
            {
                c.View = view;
                tree.AppendNode(new object[] { c }, -1, -1, -1, c.RowImageID);
            }
            tree.EndUpdate();
        }

        public override string ToString()
        {
            return tableNode.ToString();
        }
    }
}
