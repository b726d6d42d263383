/*
 * Shows a steel-girder check point: its influence surface in the 3D and 2D views, a coordinates
 * grid, and a tree editor for the cross-section sourceStGb.CS with a toolbar to add, delete,
 * reorder and clear items and corners and to list warnings. ExtendedControl builds it all in
 * order: toolbar buttons first, then PrepareEditor fills the tree, then the coordinates page is
 * added. The focused tree node sets CS.FocusedObject, and the toolbar handlers act on it. Each
 * edit rebuilds or patches the tree, refits or repaints gl2Dpanel, calls FireOnDataChanged and
 * recomputes button states. PrepareViewControls switches the 2D view between the force-line
 * surface and the cross-section drawing.
 */
using TallaRel;
using TorvoTra.CheckPoint;
using TorvoTra.CheckPoint.StGbCrossSection;
using TorvoTra.SfData;
using AisPcUI.Sf3DControls;
using AisSysUtils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using Ais7UI.ClientInterface;
using Ais7Object3dView;
using System.Windows.Forms;
using System.Reflection;
using DevExpress.XtraTreeList.Columns;
using System.Drawing;

namespace AisPcUI.CheckPointControls
{
    [SourceDataType(typeof(ais7CheckPoint_StGb))]
    public class aisCheckPointControl_StGb : aisCheckPointControl
    {
        /// <summary>
        /// Typed view of the inherited source; the cast throws for any other check point type.
        /// </summary>
        protected ais7CheckPoint_StGb sourceStGb { get { return (ais7CheckPoint_StGb)source; } }
        /// <summary>
        /// Built once in the constructor from CS. It is the object handed to the 2D panel whenever
        /// the cross-section is shown.
        /// </summary>
        protected ais7StGbCrossSection3D object3D;
        private DevExpress.XtraGrid.GridControl sfGrid;

        /// <summary>
        /// The selection is stored on CS rather than on the control, so it travels with the
        /// cross-section data. It is null when no item node is focused.
        /// </summary>
        protected ais7stGbCSItemRect focusedObject
        {
            get { return sourceStGb.CS.FocusedObject; }
            set { sourceStGb.CS.FocusedObject = value; }
        }
        /// <summary>
        /// Created with the control but left without columns until PrepareEditor runs.
        /// </summary>
        private TreeList treeEditor = new TreeList() { Dock = DockStyle.Fill };
        public aisCheckPointControl_StGb(ais7CheckPoint source) : base(source)
        {
            object3D = new ais7StGbCrossSection3D(sourceStGb.CS);
        }
        public override void PrepareViewControls()
        {
            // Returns early while either inherited panel is still unset. The panel members used
            // here and in PrepareEditor are the inherited ones, not ExtendedControl's parameters.
            ais7SfUse surfaceUse = source.CurrentSurface;
            if (gl2Dpanel == null || glPanel == null)
                return;

            switch (surfaceUse)
            {
                // Force-line mode shows both views and draws IPs under the surface selected by
                // CurrentSurface.
                case ais7SfUse.forceLine:
                    (glPanel.Parent as XtraTabPage).PageVisible = true;
                    (gl2Dpanel.Parent as XtraTabPage).PageVisible = true;
                    gl2Dpanel.SetObject(IPs);
                    gl2Dpanel.AddObject(new ais7DrawableSurface(sourceStGb.SfData[sourceStGb.CurrentSurface] as ais7Surface));
                    break;
                // Cross-section mode hides the 3D page and draws object3D in the 2D view, or
                // empties the view when there is no CS.
                case ais7SfUse.crossSection:
                    (gl2Dpanel.Parent as XtraTabPage).PageVisible = true;
                    (glPanel.Parent as XtraTabPage).PageVisible = false;
                    if (sourceStGb.CS != null)
                        gl2Dpanel.SetObject(object3D);
                    else
                        gl2Dpanel.ClearObjects();
                    break;
            }
            // Runs for every surface use, including values the switch does not handle, whose page
            // visibility is left unchanged.
            gl2Dpanel.FitToScreen();
        }

        private void PrepareEditor()
        {
            ais7ClientInterfaceControls.UpdateTreeListView(treeEditor);
            treeEditor.OptionsView.ShowIndicator = false;
            // The first two columns get captions and visible positions. The next two are added
            // without them and carry data the handlers read by index: GetValue(0) gives a node's
            // item and GetValue(3) the PropertyInfo that a value edit writes through.
            TreeListColumn tlColCaption = treeEditor.Columns.Add();
            tlColCaption.Caption = "Параметр";
            tlColCaption.VisibleIndex = 1;
            TreeListColumn tlColValue = treeEditor.Columns.Add();
            tlColValue.Caption = "Значение";
            tlColValue.VisibleIndex = 2;
            tlColValue.OptionsColumn.FixedWidth = true;
            tlColValue.Width = 80;
            treeEditor.Columns.Add();
            treeEditor.Columns.Add();
            // Level-1 nodes hold an item, and level-2 nodes are that item's parameter rows. For
            // example, focusing a plate's parameter row selects the plate. Root-level group nodes
            // clear the selection.
            treeEditor.FocusedNodeChanged += (sender, e) =>
            {
                if (e.Node != null)
                    switch (e.Node.Level)
                    {
                        case 1:
                            focusedObject = (ais7stGbCSItemRect)e.Node.GetValue(0);
                            break;
                        case 2:
                            focusedObject = (ais7stGbCSItemRect)e.Node.ParentNode.GetValue(0);
                            break;
                        default:
                            focusedObject = null;
                            break;
                    }
                // Repaints so the 2D drawing follows the new selection, then re-evaluates which
                // toolbar buttons apply to it.
                gl2Dpanel.Invalidate();
                UpdateEditorButtons();
            };
            // The edited row's hidden column 3 holds a PropertyInfo. The new value goes through
            // aisExtensions.ParseDouble and is set by reflection on the item stored in the parent
            // node's column 0.
            treeEditor.CellValueChanged += (sende, e) =>
            {
                (e.Node.GetValue(3) as PropertyInfo).SetValue(e.Node.ParentNode.GetValue(0), aisExtensions.ParseDouble(e.Value), null);
                gl2Dpanel.Invalidate();
                FireOnDataChanged();
            };
            // Fills the tree from CS and then shows the cross-section drawing. This runs after the
            // buttons exist, because the focus handler calls UpdateEditorButtons.
            sourceStGb.CS.RefreshInTree(treeEditor);
            gl2Dpanel.SetObject(object3D);
            gl2Dpanel.FitToScreen();
        }
        /// <summary>
        /// Toolbar buttons are created in ExtendedControl. UpdateEditorButtons dereferences all of
        /// them, so it must not run before that.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem bNew;
        private DevExpress.XtraBars.BarButtonItem bAddNew;
        private DevExpress.XtraBars.BarButtonItem bDelete;
        private DevExpress.XtraBars.BarButtonItem bUp;
        private DevExpress.XtraBars.BarButtonItem bDown;
        private DevExpress.XtraBars.BarButtonItem bWarning;

        private void UpdateEditorButtons()
        {
            // Clear is enabled when there is at least one item or corner. Move and delete depend
            // on the focused item's CanMove and CanDelete flags. bAddNew is never disabled here.
            bNew.Enabled = sourceStGb.CS.Items.Count > 0 || sourceStGb.CS.Corners.Count > 0;
            bUp.Enabled = focusedObject != null && focusedObject.CanMove;
            bDown.Enabled = focusedObject != null && focusedObject.CanMove;
            bDelete.Enabled = focusedObject != null && focusedObject.CanDelete;
            bWarning.Enabled = sourceStGb.CS.Messages.Count > 0;
        }

        public override XtraTabControl ExtendedControl(ais7OpenGlPanel glPanel, ais72DViewPanel gl2Dpanel, ais72DViewPanel graphPanel)
        {
            (glPanel.Parent as XtraTabPage).PageVisible = true;
            (gl2Dpanel.Parent as XtraTabPage).PageVisible = true;
            (graphPanel.Parent as XtraTabPage).PageVisible = false;
            // Both views get IPs as their base object. The surface is added only when SfData holds
            // an entry for CurrentSurface.
            gl2Dpanel.SetObject(IPs);
            glPanel.SetObject(IPs);
            if (sourceStGb.SfData.ContainsKey(sourceStGb.CurrentSurface))
            {
                glPanel.AddObject(new ais7DrawableSurface(sourceStGb.SfData[sourceStGb.CurrentSurface] as ais7Surface));
                gl2Dpanel.AddObject(new ais7DrawableSurface(sourceStGb.SfData[sourceStGb.CurrentSurface] as ais7Surface));
            }
            glPanel.AddObject(surfaceMarker);
            gl2Dpanel.FitToScreen();
            // Pages are appended after the base control's pages: the editor page here and the
            // coordinates page later. The SelectedPageChanged handler's indexes 1 and 2 match them
            // only when the base contributes a single page.
            XtraTabControl tabControl = base.ExtendedControl(glPanel, gl2Dpanel, graphPanel);
            XtraTabPage pageEditor = tabControl.TabPages.Add("Редактор сечения");
            ais7BarManager crossSectionEditorManager = new ais7BarManager(pageEditor, ais7BarManagerItem.Python);
            bAddNew = crossSectionEditorManager.AddButtonItem(
                "Дабавить",
                "Добавить новый элемент сечения",
                Properties.Resources.addNew, (Image)null,
                ais7BarManagerItem.Python);
            bDelete = crossSectionEditorManager.AddButtonItem(
                "Удалить выбраный",
                "Удалить выбранный элемент сечения",
                Properties.Resources.deleteSmall, (Image)null,
                ais7BarManagerItem.Python);
            bNew = crossSectionEditorManager.AddButtonItem(
                "Очисить",
                "Очистить сечение",
                Properties.Resources.clear_small, (Image)null,
                ais7BarManagerItem.Python);
            bUp = crossSectionEditorManager.AddButtonItem(
                "Вверх",
                "Переместить элемент вверх",
                Properties.Resources.arrow_up, (Image)null,
                ais7BarManagerItem.Python, true);
            bDown = crossSectionEditorManager.AddButtonItem(
                "Вниз",
                "Переместить элемент вниз",
                Properties.Resources.arrow_down, (Image)null,
                ais7BarManagerItem.Python);
            bWarning = crossSectionEditorManager.AddButtonItem(
                "Предупреждения",
                "Предупреждения по составу сечения",
                Properties.Resources.Warning_small, (Image)null,
                ais7BarManagerItem.Python, true);
            // Sets the initial button states straight after creation, before any tree node is
            // focused.
            UpdateEditorButtons();

            bWarning.ItemClick += (sender, e) =>
            {
                // Builds a context menu holding one entry per CS message. The menu is placed just
                // below the clicked button: the link's top-left is offset down by the item height
                // and converted to screen coordinates.
                ContextMenuStrip builder = new ContextMenuStrip();
                builder.Closed += (cs, ce) => builder.BeginInvoke(new MethodInvoker(builder.Dispose));
                foreach (string s in sourceStGb.CS.Messages)
                {
                    builder.Items.Add(s);
                }
                builder.Show(e.Link.LinkPointToScreen(new Point(e.Link.Bounds.Location.X, e.Link.Bounds.Location.Y + e.Link.Item.Size.Height)));
            };
            bNew.ItemClick += (sender, e) =>
            {
                // After confirmation, empties both items and corners and rebuilds the whole tree
                // from CS.
                if (MessageBox.Show("Все элементы сечения будут удалены. Продолжить?", "Редактор сечения", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    sourceStGb.CS.Items.Clear();
                    sourceStGb.CS.Corners.Clear();
                    sourceStGb.CS.RefreshInTree(treeEditor);
                    gl2Dpanel.FitToScreen();
                    FireOnDataChanged();
                    UpdateEditorButtons();
                }
            };
            bDelete.ItemClick += (sender, e) =>
            {
                // Corners are deleted as a group: with any corner focused, every corner is
                // removed, and the prompt says so.
                string message = focusedObject is ais7stGbCSItemCorner ?
                    "Все уголки сечения будут удалены. Продолжить?" :
                    "Элемент базового сечения \"" + focusedObject.ToString() + "\" будет удален. Продолжить?";
                if (MessageBox.Show(message, "Редактор сечения", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (focusedObject is ais7stGbCSItemCorner)
                    {
                        // The selection is cleared first so it does not keep pointing at a removed
                        // corner. Clearing Nodes[1] relies on the corners group being the second
                        // root node.
                        focusedObject = null;
                        sourceStGb.CS.Corners.Clear();
                        treeEditor.Nodes[1].Nodes.Clear();
                    }
                    else
                    {
                        // A base item is removed from CS.Items, and only the focused item's node is
                        // detached from its parent inside BeginUpdate/EndUpdate, without a full
                        // RefreshInTree.
                        sourceStGb.CS.Items.Remove(focusedObject);
                        TreeListNode itemNode = treeEditor.FocusedNode.Level == 2 ? treeEditor.FocusedNode.ParentNode : treeEditor.FocusedNode;
                        focusedObject = null;
                        treeEditor.BeginUpdate();
                        itemNode.ParentNode.Nodes.Remove(itemNode);
                        treeEditor.EndUpdate();
                    }

                    gl2Dpanel.FitToScreen();
                    FireOnDataChanged();
                    UpdateEditorButtons();
                }
            };
            bUp.ItemClick += (sender, e) =>
            {
                // Up moves the item to a higher list index. With Items [A,B,C] and B focused
                // (index 1), removing B gives [A,C], and inserting at 2 gives [A,C,B].
                int index = sourceStGb.CS.Items.IndexOf(focusedObject);
                if (index == sourceStGb.CS.Items.Count - 1)
                    return;
                sourceStGb.CS.Items.Remove(focusedObject);
                sourceStGb.CS.Items.Insert(index + 1, focusedObject);
                gl2Dpanel.FitToScreen();
                sourceStGb.CS.RefreshInTree(treeEditor);
                FireOnDataChanged();
            };
            bDown.ItemClick += (sender, e) =>
            {
                // Down moves the item to a lower list index. With Items [A,B,C] and B focused,
                // removing B gives [A,C], and inserting at 0 gives [B,A,C].
                int index = sourceStGb.CS.Items.IndexOf(focusedObject);
                if (index <= 0)
                    return;
                sourceStGb.CS.Items.Remove(focusedObject);
                sourceStGb.CS.Items.Insert(index - 1, focusedObject);
                gl2Dpanel.FitToScreen();
                sourceStGb.CS.RefreshInTree(treeEditor);
                FireOnDataChanged();
            };
            bAddNew.ItemClick += (sender, e) =>
            {
                // The menu is rebuilt on every click, so each entry's Enabled state reflects CS at
                // that moment. A vertical plate or a plate can be added only when none exists. The
                // upper and lower horizontal plates need a vertical plate.
                System.Windows.Forms.ContextMenuStrip builder = new ContextMenuStrip();
                builder.Closed += (cs, ce) => builder.BeginInvoke(new MethodInvoker(builder.Dispose));
                ToolStripItem item;
                item = builder.Items.Add("Добавить вертикальный лист");
                item.Enabled = sourceStGb.CS.VerticalItem == null;
                item.Click += (ss, ee) =>
                {
                    sourceStGb.CS.Add(ais7StGbCrossSection.DefaultVL(sourceStGb.CS), 0);
                    gl2Dpanel.FitToScreen();
                    sourceStGb.CS.RefreshInTree(treeEditor);
                    FireOnDataChanged();
                    UpdateEditorButtons();
                };
                item = builder.Items.Add("Добавить плиту");
                item.Enabled = sourceStGb.CS.PlateItem == null;
                item.Click += (ss, ee) =>
                {
                    sourceStGb.CS.Add(ais7StGbCrossSection.DefaultPlate(sourceStGb.CS));
                    gl2Dpanel.FitToScreen();
                    sourceStGb.CS.RefreshInTree(treeEditor);
                    FireOnDataChanged();
                    UpdateEditorButtons();
                };
                item = builder.Items.Add("Добавить верхний горизонтальный лист (ВГЛ)");
                item.Enabled = sourceStGb.CS.VerticalItem != null;
                item.Click += (ss, ee) =>
                {
                    sourceStGb.CS.AddUpperItem();
                    gl2Dpanel.FitToScreen();
                    sourceStGb.CS.RefreshInTree(treeEditor);
                    FireOnDataChanged();
                    UpdateEditorButtons();
                };
                item = builder.Items.Add("Добавить нижний горизонтальный лист (НГЛ)");
                item.Enabled = sourceStGb.CS.VerticalItem != null;
                item.Click += (ss, ee) =>
                {
                    sourceStGb.CS.AddLowerItem();
                    gl2Dpanel.FitToScreen();
                    sourceStGb.CS.RefreshInTree(treeEditor);
                    FireOnDataChanged();
                    UpdateEditorButtons();
                };
                builder.Items.Add(new ToolStripSeparator());
                item = builder.Items.Add("Добавить уголки");
                // Corners can be added only when there are none. Two are added under the topLeft
                // and topRight keys, each with Width 100, Height 100 and H2 10. The view is
                // repainted rather than refitted.
                item.Enabled = sourceStGb.CS.Corners.Count == 0;
                item.Click += (ss, ee) =>
                {
                    sourceStGb.CS.Corners.Add(ais7stGbCSItemCorner.Location.topLeft,
                        new ais7stGbCSItemCorner(sourceStGb.CS) { Width = 100, Height = 100, H2 = 10 });
                    sourceStGb.CS.Corners.Add(ais7stGbCSItemCorner.Location.topRight,
                        new ais7stGbCSItemCorner(sourceStGb.CS) { Width = 100, Height = 100, H2 = 10 });
                    sourceStGb.CS.RefreshInTree(treeEditor);
                    FireOnDataChanged();
                    gl2Dpanel.Invalidate();
                    UpdateEditorButtons();
                };
                builder.Items.Add(new ToolStripSeparator());
                item = builder.Items.Add("Создать сечение \"по умолчанию\"");
                item.Click += (ss, ee) =>
                {
                    // Default rebuilds CS in place and is offered only while CS.Items is empty.
                    // object3D is then set on the 2D panel again before refitting.
                    ais7StGbCrossSection.Default(sourceStGb.CS);
                    sourceStGb.CS.RefreshInTree(treeEditor);
                    gl2Dpanel.SetObject(object3D);
                    gl2Dpanel.FitToScreen();
                    FireOnDataChanged();
                    UpdateEditorButtons();
                };
                item.Enabled = sourceStGb.CS.Items.Count == 0;
                builder.Show(e.Link.LinkPointToScreen(new Point(e.Link.Bounds.Location.X, e.Link.Bounds.Location.Y + e.Link.Item.Size.Height)));
            };
            // PrepareEditor can run only once the buttons above exist and the tree is on its page.
            pageEditor.Controls.Add(treeEditor);
            PrepareEditor();

            //grid
            sfGrid = (sourceStGb[ais7SfUse.forceLine] as ais7Surface).GetGridControl();
            (sfGrid.Views[0] as DevExpress.XtraGrid.Views.Grid.GridView).FocusedRowChanged += (s, e) => graphPanel.Invalidate();
            // The grid shows the force-line surface's coordinates whatever CurrentSurface is. Its
            // focused row drives the 3D marker.
            XtraTabPage page = tabControl.TabPages.Add("Координаты поверхности влияния");
            page.Controls.Add(sfGrid);
            tabControl.SelectedPageChanged += (sender, e) =>
            {
                DevExpress.XtraGrid.Views.Grid.GridView view = sfGrid.ViewCollection[0] as DevExpress.XtraGrid.Views.Grid.GridView;
                // The marker is shown only on the coordinates tab when a data row is focused; a
                // negative FocusedRowHandle means no data row. If the current surface is not an
                // ais7Surface, CurrentSurface is switched to forceLine so that kZ can be read.
                if (tabControl.SelectedTabPageIndex == 2 &&
                    sfGrid.ViewCollection[0] != null &&
                    view.FocusedRowHandle >= 0)
                {
                    if (!(sourceStGb.CSurface is ais7Surface))
                        sourceStGb.CurrentSurface = ais7SfUse.forceLine;

                    DrawMarker3D(glPanel, (aisVector3D)view.GetFocusedRow(),
                        (sourceStGb.CSurface as ais7Surface).kZ);
                }
                else
                    DrawMarker3D(false);
                // Opening the editor tab climbs from the 2D panel's page to the tab control around
                // the enclosing page and selects the page tagged crossSection. Each page in that
                // control must carry an ais7SfUse Tag, because the unboxing cast throws otherwise.
                if (tabControl.SelectedTabPageIndex == 1)
                {
                    XtraTabPage outPage = (gl2Dpanel.Parent as XtraTabPage).TabControl.Parent as XtraTabPage;
                    XtraTabControl toutTabPageControl = outPage.TabControl;
                    foreach (XtraTabPage innerPage in toutTabPageControl.TabPages)
                    {
                        if ((ais7SfUse)innerPage.Tag == ais7SfUse.crossSection)
                            toutTabPageControl.SelectedTabPage = innerPage;
                    }
                }
            };
            (sfGrid.ViewCollection[0] as DevExpress.XtraGrid.Views.Grid.GridView).FocusedRowChanged += (sender, e) =>
            {
                // Redraws the marker on every row change, whichever tab is selected. kZ falls back
                // to 1 when the current surface is not an ais7Surface.
                DrawMarker3D(glPanel, (aisVector3D)(sfGrid.ViewCollection[0] as DevExpress.XtraGrid.Views.Grid.GridView).GetFocusedRow(),
                    (sourceStGb.CSurface as ais7Surface) is ais7Surface ? (sourceStGb.CSurface as ais7Surface).kZ : 1);
            };
            return tabControl;
        }
    }
}
