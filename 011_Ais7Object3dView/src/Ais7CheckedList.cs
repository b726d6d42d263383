/*
 * Builds a checkbox tree of drawable layers, with one class for the 2D panel and one for the 3D
 * panel. The two differ only in the panel type and in whether SubObject2D or SubObject3D children
 * are walked. Each constructor walks the panel's DrawingObjects recursively, tags each node with
 * the object's Type and takes its check state from the panel's LayerVisibility dictionary.
 * Checking or unchecking a node writes the new state back to that dictionary, saves the panel's
 * configuration and redraws the panel.
 */
using System;
using System.Drawing;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

using Ais7UI.ClientInterface;

namespace Ais7Object3dView
{
    /// <summary>
    ///  Контроллер показа слоев в ais7OpenGlPanel2D
    /// </summary>
    class ais7CheckedList2D : DevExpress.XtraTreeList.TreeList
    {
        private ais72DViewPanel glPanel;

        /// <summary>
        /// создаёт экземпляр объекта ais7CheckedList
        /// </summary>
        /// <param name="glPanel"></param>
        public ais7CheckedList2D(ais72DViewPanel glPanel)
        {
            // The reference is stored before the tree is filled, because AddNodes reads
            // LayerVisibility through it.
            this.glPanel = glPanel;
            var colum = this.Columns.Add();
            colum.VisibleIndex = 1;
            // A single unlabeled column holds the object name. Headers and the row indicator are
            // hidden and cells are read-only, so the checkboxes are the only interactive part.
            this.OptionsView.ShowColumns = false;
            this.OptionsView.ShowIndicator = false;
            this.OptionsView.ShowCheckBoxes = true;
            this.OptionsBehavior.Editable = false;

            ais7ClientInterfaceControls.UpdateTreeListView(this);

            // Top-level objects go under the root, which is passed as a null parent node.
            foreach (Iais7OpenGlObject obj in glPanel.DrawingObjects)
                AddNodes(obj, null);

            this.AfterCheckNode += (sender, e) =>
            {
                // AddNodes always sets Tag to a Type, so the cast holds. The key check keeps the
                // handler from adding new types to the dictionary through the indexer.
                Type tp = (Type)e.Node.Tag;
                if ((tp != null) && (glPanel.LayerVisibility.ContainsKey(tp)))
                {
                    glPanel.LayerVisibility[tp] = e.Node.Checked;
                    // The configuration is saved on every toggle, and then the panel is asked to
                    // repaint with the new visibility.
                    glPanel.SaveConfig();
                    glPanel.Invalidate();
                }
            };
        }

        /// <summary>
        /// добавлят в дерево объекты из IssoObjectList
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="pnNode"></param>
        void AddNodes(Iais7OpenGlObject obj, TreeListNode pnNode)
        {
            // An object without a name gets no node, and its sub-objects are not walked either.
            if (obj == null || obj.ObjectName() == null)
                return;

            // A type seen for the first time is visible by default, and an entry that is already
            // present keeps its value.
            if (!glPanel.LayerVisibility.ContainsKey(obj.GetType()))
                glPanel.LayerVisibility.Add(obj.GetType(), true);

            // Only the direct children of the parent are searched. A type therefore gets one node
            // per parent but can appear under different parents. A repeated object is skipped
            // together with its own sub-objects.
            if (locateType(obj.GetType(), pnNode))
                return;

            TreeListNode tn = base.AppendNode(new object[] { obj.ObjectName() }, pnNode);
            tn.Tag = obj.GetType();
            tn.Checked = glPanel.LayerVisibility[obj.GetType()];

            // A null result means the object has no children; SubObjects is called again to get
            // the sequence for the loop.
            if (obj.SubObjects(ais7SubObjectType.SubObject2D) != null)
            {
                foreach (Iais7OpenGlObject sobj in obj.SubObjects(ais7SubObjectType.SubObject2D))
                    AddNodes(sobj, tn);
            }

            tn.Expanded = true;
        }

        /// <summary>
        /// проверяет есть ли узел с таким типом
        /// </summary>
        /// <param name="tp"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool locateType(Type tp, TreeListNode node)
        {
            // A null node means the root level, so the top-level node collection is searched.
            foreach (TreeListNode n in node == null ? base.Nodes : node.Nodes)
                if (n.Tag != null && (Type)n.Tag == tp)
                    return true;
            return false;
        }

        /// <summary>
        /// Replaces the checkbox of a parent node with tree lines: a horizontal line through the
        /// middle of the row, plus a vertical line from there to the row's bottom at the centre of
        /// the indent when the node is expanded. Handled is set even when no brush is available, so
        /// such nodes then show no checkbox at all.
        /// </summary>
        private void treeListParams_CustomDrawNodeCheckBox(object sender, CustomDrawNodeCheckBoxEventArgs e)
        {
            if (e.Node.HasChildren)
            {
                int indentCentre = e.Bounds.Left + base.ViewInfo.RC.LevelWidth / 2;
                int rowCentre = e.Bounds.Top + e.Bounds.Height / 2;
                int bottomHalfHeight = e.Bounds.Height / 2 + 1;

                Rectangle rectH = new Rectangle(e.Bounds.Left, rowCentre, e.Bounds.Width, 1);
                Rectangle rectV = new Rectangle(indentCentre, rowCentre, 1, bottomHalfHeight);

                if (base.ViewInfo.RC.TreeLineBrush != null)
                {
                    e.Graphics.FillRectangle(base.ViewInfo.RC.TreeLineBrush, rectH);

                    if (e.Node.Expanded)
                        e.Graphics.FillRectangle(base.ViewInfo.RC.TreeLineBrush, rectV);
                }
                e.Handled = true;
            }
        }
    }

    /// <summary>
    ///  Контроллер показа слоев в ais7OpenGlPanel
    /// </summary>
    class ais7CheckedList : DevExpress.XtraTreeList.TreeList
    {
        /// <summary>
        /// This panel's LayerVisibility, SaveConfig and Invalidate are what the tree drives.
        /// </summary>
        private ais7OpenGlPanel glPanel;

        /// <summary>
        /// создаёт экземпляр объекта ais7CheckedList
        /// </summary>
        /// <param name="glPanel"></param>
        public ais7CheckedList(ais7OpenGlPanel glPanel)
        {
            this.glPanel = glPanel;
            var colum = this.Columns.Add();
            colum.VisibleIndex = 1;
            this.OptionsView.ShowColumns = false;
            this.OptionsView.ShowIndicator = false;
            this.OptionsView.ShowCheckBoxes = true;
            this.OptionsBehavior.Editable = false;

            ais7ClientInterfaceControls.UpdateTreeListView(this);

            foreach (Iais7OpenGlObject obj in glPanel.DrawingObjects)
                AddNodes(obj, null);

            this.AfterCheckNode += (sender, e) =>
            {
                Type tp = (Type)e.Node.Tag;
                if ((tp != null) && (glPanel.LayerVisibility.ContainsKey(tp)))
                {
                    glPanel.LayerVisibility[tp] = e.Node.Checked;
                    glPanel.SaveConfig();
                    glPanel.Invalidate();
                }
            };
        }

        /// <summary>
        /// добавлят в дерево объекты из IssoObjectList
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="pnNode"></param>
        void AddNodes(Iais7OpenGlObject obj, TreeListNode pnNode)
        {
            if (obj == null || obj.ObjectName() == null)
                return;

            if(!glPanel.LayerVisibility.ContainsKey(obj.GetType()))
                glPanel.LayerVisibility.Add(obj.GetType(), true);

            if (locateType(obj.GetType(), pnNode))
                return;

            TreeListNode tn = base.AppendNode(new object[] { obj.ObjectName() }, pnNode);
            tn.Tag = obj.GetType();
            tn.Checked = glPanel.LayerVisibility[obj.GetType()];

            // Unlike the 2D list, only SubObject3D children are walked here.
            if (obj.SubObjects(ais7SubObjectType.SubObject3D) != null)
            {
                foreach (Iais7OpenGlObject sobj in obj.SubObjects(ais7SubObjectType.SubObject3D))
                    AddNodes(sobj, tn);
            }

            tn.Expanded = true;
        }

        /// <summary>
        /// проверяет есть ли узел с таким типом
        /// </summary>
        /// <param name="tp"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool locateType(Type tp, TreeListNode node)
        {
            foreach(TreeListNode n in node == null ? base.Nodes : node.Nodes)
                if (n.Tag != null && (Type)n.Tag == tp)
                    return true;
            return false;
        }
        
        private void treeListParams_CustomDrawNodeCheckBox(object sender, CustomDrawNodeCheckBoxEventArgs e)
        {
            if (e.Node.HasChildren)
            {
                int indentCentre = e.Bounds.Left + base.ViewInfo.RC.LevelWidth / 2;
                int rowCentre = e.Bounds.Top + e.Bounds.Height / 2;
                int bottomHalfHeight = e.Bounds.Height / 2 + 1;

                Rectangle rectH = new Rectangle(e.Bounds.Left, rowCentre, e.Bounds.Width, 1);
                Rectangle rectV = new Rectangle(indentCentre, rowCentre, 1, bottomHalfHeight);

                if (base.ViewInfo.RC.TreeLineBrush != null)
                {
                    e.Graphics.FillRectangle(base.ViewInfo.RC.TreeLineBrush, rectH);

                    if (e.Node.Expanded)
                        e.Graphics.FillRectangle(base.ViewInfo.RC.TreeLineBrush, rectV);
                }
                e.Handled = true;
            }
        }
    }
}
