/*
 * Mirrors a core defect tree as a tree of UI wrappers that carry Parent and Children links,
 * building it breadth-first in the constructor. FillTree copies the wrappers into a DevExpress
 * TreeList and stores each core node object in column 0. FilterTree later reads that column back,
 * so it needs a tree filled this way. LocateNode searches the wrappers breadth-first by
 * group-construction code.
 */
using System.Collections.Generic;
using System.Collections;
using AisIssoCore.DefectsTree;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Data;

namespace AisIssoManagementUI.DefectTree
{
    public class aisIssoDefectsTreeUI
    {
        private aisIssoDefectsTree Tree;
        aisIssoDefectsTreeNodeUI root;

        public aisIssoDefectsTreeUI(aisIssoDefectsTree tree)
        {
            Tree = tree;
            // The root wrapper is built from tree.RootNode. The queue then wraps every child,
            // links it both ways to its parent and enqueues it, so the whole core tree is mirrored
            // level by level.
            root = new aisIssoDefectsTreeNodeUI(tree.RootNode);
            Queue<aisIssoDefectsTreeNodeUI> queue = new Queue<aisIssoDefectsTreeNodeUI>();
            queue.Enqueue(root);
            while (queue.Count>0)
            {
                var pNode = queue.Dequeue();
                foreach (var node in pNode.Node.ChildrenNodes)
                {
                    var uiNode = new aisIssoDefectsTreeNodeUI(node);
                    uiNode.Parent = pNode;
                    queue.Enqueue(uiNode);
                    pNode.Children.Add(uiNode);
                }
            }
        }

        /// <summary>
        /// With withRoot the root becomes the single top node; otherwise newNode stays null and the
        /// root's children are appended at the top level.
        /// </summary>
        public void FillTree(TreeList treeList, bool withRoot = false)
        {
            treeList.Nodes.Clear();
            TreeListNode newNode = null;
            if (withRoot)
                newNode = treeList.AppendNode(new object[] { root.Node }, null);
            foreach (var node in root.Children)
                node.FillTree(treeList, newNode);
        }

        /// <summary>
        /// Precondition: column 0 must hold an aisIssoDefectsTreeNode, as FillTree stores it.
        /// Children are visited only under a visible node, so nodes inside a hidden subtree keep
        /// whatever Visible value they had before.
        /// </summary>
        private void FilterTree(TreeListNode treeListNode, int cIsso, aisIssoDefectsTreeNode.VisibleMode mode)
        {
            treeListNode.Visible = (treeListNode.GetValue(0) as aisIssoDefectsTreeNode).Visible(cIsso, mode);
            if (treeListNode.Visible)
                foreach (TreeListNode childNode in treeListNode.Nodes)
                    this.FilterTree(childNode, cIsso, mode);
        }

        public void FilterTree(TreeList treeList, int cIsso, aisIssoDefectsTreeNode.VisibleMode mode)
        {
            foreach(TreeListNode node in treeList.Nodes)
                this.FilterTree(node, cIsso, mode);
        }

        /// <summary>
        /// Returns the first match in breadth-first order, or null if there is none. A match that
        /// is a Parameter resolves to its parent, because FillTree never puts parameters into the
        /// TreeList.
        /// </summary>
        public aisIssoDefectsTreeNodeUI LocateNode(int cGrConstr)
        {
            Queue<aisIssoDefectsTreeNodeUI> queue = new Queue<aisIssoDefectsTreeNodeUI>();
            queue.Enqueue(root);
            while(queue.Count>0)
            {
                var node = queue.Dequeue();
                if (cGrConstr == node.Node.CGrConstr)
                {
                    if (node.Node.ItemType == aisIssoDefectsTreeNodeType.Parameter)
                        return node.Parent;
                    return node;
                }
                foreach (var child in node.Children)
                    queue.Enqueue(child);
            }
            return null;
        }

    }

    public class aisIssoDefectsTreeNodeUI
    {
        public aisIssoDefectsTreeNode Node { get; protected set; }
        /// <summary>
        /// Stays null until FillTree runs and is overwritten on every fill; it is never set for
        /// Parameter nodes.
        /// </summary>
        public TreeListNode NodeInTree { get; protected set; }
        public aisIssoDefectsTreeNodeUI Parent { get; internal set; }
        public List<aisIssoDefectsTreeNodeUI> Children { get; internal set; } = new List<aisIssoDefectsTreeNodeUI>();

        public aisIssoDefectsTreeNodeUI(aisIssoDefectsTreeNode node)
        {
            Node = node;
        }

        public void FillTree(TreeList treeList)
        {
            FillTree(treeList, null);
        }

        public void FillTree(TreeList treeList, TreeListNode parentNode)
        {
            // Skipping here drops the Parameter node and its whole subtree from the TreeList.
            if (Node.ItemType == aisIssoDefectsTreeNodeType.Parameter) 
                return;
            NodeInTree = treeList.AppendNode(new object[] { Node }, parentNode);
            // -1 keeps the append position; any other value moves the node to that index among its
            // siblings, e.g. 0 makes it the first child.
            if (Node.OrderInTree != -1)
                treeList.SetNodeIndex(NodeInTree, Node.OrderInTree);
            foreach (aisIssoDefectsTreeNodeUI node in Children)
                node.FillTree(treeList, NodeInTree);
        }
    }
}
