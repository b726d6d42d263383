/*
 * Builds and searches the on-screen table hierarchy of aisIssoTreeNodeUI wrappers. MakeTree
 * mirrors a model tree into a TreeList breadth-first. TableList, ExGetTable and GetTable then walk
 * the result, either through the wrapper stored as each display node's first value or through a
 * wrapper's own child list. Name lookups ignore case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisIssoCore;
using AisIssoCore.IssoTree;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace AisIssoManagementUI.IssoTree
{
    public class aisIssoTreeUI
    {
        public static void MakeTree(TreeList tree, aisIssoTreeTable rootNode)
        {
            if (tree != null)
            {
                // The wait cursor is set and pending messages are processed first, so the cursor
                // changes on screen before the build starts.
                tree.Cursor = Cursors.WaitCursor;
                Application.DoEvents();
                tree.BeginUpdate();
            }            

            aisIssoTreeNodeUI rootUI = new aisIssoTreeNodeUI(tree, rootNode, null);

            // Each queue entry pairs an already created wrapper with its model node, so children
            // are created level by level and attached under the correct display parent.
            Queue<KeyValuePair<aisIssoTreeNodeUI, aisIssoTreeTable>> paths = new Queue<KeyValuePair<aisIssoTreeNodeUI, aisIssoTreeTable>>();
            paths.Enqueue(new KeyValuePair<aisIssoTreeNodeUI, aisIssoTreeTable>(rootUI, rootNode));
            while (paths.Count > 0)
            {
                KeyValuePair<aisIssoTreeNodeUI, aisIssoTreeTable> pair = paths.Dequeue();

                foreach (var node in pair.Value.Nodes)
                {
                    aisIssoTreeNodeUI childUI = new aisIssoTreeNodeUI(tree, node, pair.Key);
                    // Disabled tables are hidden rather than skipped, so their wrappers and
                    // descendants are still built.
                    if (childUI.myNode != null)
                        childUI.myNode.Visible = !node.DisabledInTree;
                    paths.Enqueue(new KeyValuePair<aisIssoTreeNodeUI, aisIssoTreeTable>(childUI, node));
                }
            }

            if (rootUI.myNode != null) rootUI.myNode.ExpandAll();
            if (tree != null)
            {
                tree.EndUpdate();
                tree.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns the given wrapper followed by its descendants depth-first through the display
        /// child rows, so a tree A with children B (which has child C) and D yields A, B, C, D.
        /// Entries already present are not added twice, and the wrapper must have a display node.
        /// </summary>
        public static List<aisIssoTreeNodeUI> TableList(aisIssoTreeNodeUI rootNode)
        {
            List<aisIssoTreeNodeUI> res = new List<aisIssoTreeNodeUI>();
            res.Add(rootNode);
            foreach (TreeListNode c in rootNode.myNode.Nodes)
            {
                var subRes = TableList((aisIssoTreeNodeUI)c.GetValue(0));
                foreach (var i in subRes)
                    if (res.IndexOf(i) == -1)
                        res.Add(i);
            }
            return res;
        }

        public static aisIssoTreeNodeUI ExGetTable(string tableName, TreeListNodes treeNodes)
        {
            // For a path such as "a.b.c" the first segment is never compared. The walk starts at
            // the first top-level row of treeNodes, then goes to its child named "b", then to that
            // node's child "c", using the wrappers' own child lists.
            var ss = tableName.Split('.');

            aisIssoTreeNodeUI n = treeNodes.FirstNode.GetValue(0) as aisIssoTreeNodeUI;
            try
            {
                foreach (var s in ss.Skip(1))
                {
                    n = n.Nodes.First(i => i.NodeTable.Name.ToUpper() == s.ToUpper());
                }
            }
            catch (InvalidOperationException)
            {
                throw new InvalidOperationException("Таблица " + tableName + " в дереве не обнаружена");
            }
            return n;
        }

        /// <summary>
        /// Найти таблицу в дереве по имени.
        /// Если имя составное (table1.table2....), то искать начиная с корня пути
        /// Иначе, искать первое совпадение
        /// </summary>
        public static aisIssoTreeNodeUI GetTable(string tableName, TreeListNodes treeNodes)
        {
            if (tableName.Contains('.'))
                return ExGetTable(tableName, treeNodes);
            else
            {
                // Поиск первого совпадения
                foreach (TreeListNode nn in treeNodes)
                {
                    // The search runs depth-first in row order: a row's own name is checked before
                    // its subtree, and the first hit at any depth ends it.
                    aisIssoTreeNodeUI res = null;
                    object o = nn.GetValue(0);
                    if ((o is aisIssoTreeNodeUI) && ((aisIssoTreeNodeUI)o).NodeTable.Name.Equals(tableName, StringComparison.InvariantCultureIgnoreCase))
                        res = (aisIssoTreeNodeUI)nn.GetValue(0);
                    else
                        res = GetTable(tableName, nn.Nodes);
                    if (res != null)
                        return res;
                }
                // Returns null rather than throwing when no row matches, unlike the dotted-path
                // lookup.
                return null;
            }
        }
    }
}
