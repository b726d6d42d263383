/*
 * Shows the rows of one catalog query in a grid. A tree on the right has check boxes that pick
 * which grid columns are shown, and it lists the focused row's values. Image viewers under the
 * grid show that row's pictures, one viewer per image preset. The constructor that takes
 * ais7ExTypproCatalogSet builds the viewers, tree nodes, grid columns, data source, filter and
 * Apply behaviour. Focusing a row loads its images through per-preset queries and caches them by
 * source table in imageStore. Init(int, DataRow) depends on cSet, which only that constructor
 * assigns, so it must be called after that constructor.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using AisSysUtils;
using AisModuleCore;
using AisModuleCoreUI;
using AisCatalogCore;
using System.ServiceModel;
using Ais7UI.ClientInterface;
using DevExpress.XtraTreeList.Nodes;
using ZaldeVex;
using AisDatabaseCore;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using System.Reflection;
using System.Drawing.Drawing2D;
using DevExpress.XtraTab;
namespace AisDatabaseUI.Drivers.CatalogForms
{
    public class aisCatalogFormTypproEx : ais7ClientModuleForm, IaisCatalogForm
    {
        /// <summary>
        /// Default keeps an image viewer inside its panel or tab page; ImageView moves it onto the
        /// form itself, on top of every other control.
        /// </summary>
        private enum ViewMode { Default = 0, ImageView = 1 };
        /// <summary>
        /// Keyed by preset name; filled once in the constructor and looked up by PresetName when
        /// the focused row changes, so preset names must be unique or Dictionary.Add throws.
        /// </summary>
        Dictionary<string, ZaldeVex.zaldeVex> imageView = new Dictionary<string, zaldeVex>();
        DataTable sourceData;
        private List<string> updateSql = new List<string>();
        private List<img> updateImages = new List<img>();
        /// <summary>
        /// Cache of loaded images keyed by preset SourceTable, then by Id; an entry whose blob was
        /// DBNull is stored with a null Image, so that key is not queried again while the form
        /// lives.
        /// </summary>
        private Dictionary<string, List<imageItem>> imageStore = new Dictionary<string, List<imageItem>>();

        class img { public string key { get; set; } public byte[] data { get; set; } };
        /// <summary>
        /// Passed unchanged as the third argument to the action invoked from the apply menu.
        /// </summary>
        DataRow curRow = null;
        ViewMode viewMode = ViewMode.Default;
        /// <summary>
        /// Container a viewer was taken from when it entered ImageView; Default mode puts the
        /// viewer back here, so it only holds a meaningful value after a switch to ImageView.
        /// </summary>
        Control viewModeParentControl = null;

        ais7ExTypproCatalogSet cSet;

        ToolStripItem tsiCloseImage;
        public aisCatalogFormTypproEx() : base()
        {
            
            InitializeComponent();
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ais7ClientInterfaceControls.UpdateTreeListView(treeListParams);
            ais7ClientInterfaceControls.UpdateGridControlView(gridControlList, true);
            
        }
        /// <summary>
        /// The mode argument is ignored.
        /// </summary>
        public aisCatalogFormTypproEx(aisModule module, ais7CatalogFormMode mode) : this(module)
        {
        }// метод
        public aisCatalogFormTypproEx(aisModule module) : base(module)
        {
            InitializeComponent();
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ais7ClientInterfaceControls.UpdateTreeListView(treeListParams);
            ais7ClientInterfaceControls.UpdateGridControlView(gridControlList, true);

        } // метод

        /// <summary>
        /// cSet.Items must contain an item with PrimaryKey set, otherwise First throws; a filter
        /// change re-runs the focused-row handler so images, tree values and the count label follow
        /// the filtered view.
        /// </summary>
        public void Init(int curValue, DataRow curRow)
        {
            this.curRow = curRow;
            gridViewMain.ColumnFilterChanged += (sender, e) =>
            {
                gridViewMain_FocusedRowChanged(null, null);
            };
            // Focuses the row whose primary-key column equals curValue and scrolls it to the top;
            // changing the focus raises FocusedRowChanged, which loads that row's images and
            // parameter values.
            gridViewMain.FocusedRowHandle= gridViewMain.LocateByValue(cSet.Items.First(i=>i.PrimaryKey).FieldName, curValue);
            gridViewMain.TopRowIndex=gridViewMain.FocusedRowHandle;
        }

        /// <summary>
        /// Reparents one viewer and fits it to its new size. Going to ImageView saves the parent
        /// before removing the viewer; Default relies on that saved parent. The count label is
        /// hidden while a viewer covers the form.
        /// </summary>
        private void SetViewMode(ZaldeVex.zaldeVex sender,ViewMode viewMode)
        {
            this.viewMode = viewMode;
            if (viewMode == ViewMode.Default)
            {
                sender.Parent.Controls.Remove(sender);
                viewModeParentControl.Controls.Add(sender);
                sender.FitToScreen();
                tsiCloseImage.Text = "Развернуть изображение";
            }
            else if (viewMode == ViewMode.ImageView)
            {
                viewModeParentControl = sender.Parent;
                viewModeParentControl.Controls.Remove(sender);
                Controls.Add(sender);
                sender.BringToFront();
                sender.FitToScreen();
                tsiCloseImage.Text = "Свернуть изображение";
            }
            sender.Focus();

            labelCount.Visible = viewMode==ViewMode.Default;
        }
        

        public aisCatalogFormTypproEx(aisModule module, ais7ExTypproCatalogSet viewCatalogSet) : base(module)
        {
            InitializeComponent();
            ContextMenuStrip contextMenu = new ContextMenuStrip();
            
            // One menu is shared by every viewer; this item's caption toggles between expanding
            // and collapsing the image.
            tsiCloseImage = contextMenu.Items.Add("Развернуть изображение");
            tsiCloseImage.Click += (sender,e) =>
            {
                // Because the menu is shared, SourceControl tells which viewer was right-clicked.
                var dc = ((sender as ToolStripItem).Owner as ContextMenuStrip).SourceControl as ZaldeVex.zaldeVex;
                
                if (viewMode == aisCatalogFormTypproEx.ViewMode.ImageView)
                    this.SetViewMode(dc, ViewMode.Default);
                else
                    this.SetViewMode(dc, ViewMode.ImageView);
            };
            ZaldeVex.zaldeVex.AddZoomButtons(contextMenu);
          
            
            // A single preset puts its viewer straight into panelImage; two or more get one tab
            // page each, with the tab headers at the bottom.
            if (viewCatalogSet.ImagePresets.Length == 1)
            {
                imageView.Add(viewCatalogSet.ImagePresets[0].PresetName, new ZaldeVex.zaldeVex() { UserEnabled = true, Dock = DockStyle.Fill });
                panelImage.Controls.Add(imageView[viewCatalogSet.ImagePresets[0].PresetName]);
            }
            else
            {
                XtraTabControl tabControl = new XtraTabControl() { Dock = DockStyle.Fill, HeaderLocation = TabHeaderLocation.Bottom };
                foreach (ais7ExTypproCatalogSet.ImagePreset preset in viewCatalogSet.ImagePresets)
                {
                    tabControl.TabPages.Add(preset.PresetName);
                    imageView.Add(preset.PresetName, new ZaldeVex.zaldeVex() { UserEnabled = true, Dock = DockStyle.Fill });
                    // The page just added is the last one, so Last() returns the page for this
                    // preset.
                    tabControl.TabPages.Cast<XtraTabPage>().Last().Controls.Add(imageView[preset.PresetName]);
                }
                panelImage.Controls.Add(tabControl);
            }

            foreach(var v in imageView.Values)
            {
                v.ContextMenuStrip = contextMenu;
                v.MouseDoubleClick +=
                    (sender, e) =>
                    {
                        // A left double-click toggles the mode just like the context-menu item.
                        if (e.Button == MouseButtons.Left)
                            if (viewMode == aisCatalogFormTypproEx.ViewMode.ImageView)
                                this.SetViewMode(sender as ZaldeVex.zaldeVex, ViewMode.Default);
                            else
                                this.SetViewMode(sender as ZaldeVex.zaldeVex, ViewMode.ImageView);
                    };
            }


            cSet = viewCatalogSet;

            this.Text = viewCatalogSet.CatalogName;
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ais7ClientInterfaceControls.UpdateTreeListView(treeListParams);
            ais7ClientInterfaceControls.UpdateGridControlView(gridControlList, true);

            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // Loads every catalog row once, passing an empty string to GetSQL; the filter applied
            // below works on this loaded table in the grid.
            sourceData = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(viewCatalogSet.GetSQL(""));
            List<TreeListNode> groups = new List<TreeListNode>();
            int visibleIndex = 1;
            // One shared spin editor without buttons; mask F2 shows double and decimal columns
            // with two decimals.
            RepositoryItemSpinEdit repositoryItemSpinEdit = new RepositoryItemSpinEdit();
            repositoryItemSpinEdit.Buttons.Clear();
           
            repositoryItemSpinEdit.Mask.EditMask = "F2";
            repositoryItemSpinEdit.Mask.UseMaskAsDisplayFormat = true;
            // Only visible items get a tree node and a grid column; each item's FieldName must
            // exist in sourceData, or the DataType check below dereferences null.
            foreach (ais7ExTypproCatalogItem i in viewCatalogSet.Items)
                if (i.Visible)
                {
                    // A category such as "A\B" becomes nested nodes A then B; a null category goes
                    // under the "Без категории" node.
                    string group = (i.Category != null ? i.Category : "Без категории");
                    TreeListNode groupNode = locateCategoryNode(null,group);
                    TreeListNode node = treeListParams.AppendNode(new object[] { i }, groupNode);
                    // The initial check state comes from the catalog set and decides column
                    // visibility in RefreshColumns.
                    node.Checked = viewCatalogSet.DefaultChecked(i.FieldName);
                    var col = gridViewMain.Columns.Add();
                    col.Caption = i.Caption;
                    col.FieldName = i.FieldName;
                    col.Width = i.ColumnWidth;
                    if (sourceData.Columns[i.FieldName].DataType == typeof(double) ||
                        sourceData.Columns[i.FieldName].DataType == typeof(decimal))
                        col.ColumnEdit = repositoryItemSpinEdit;
                    col.VisibleIndex = visibleIndex;
                    groupNode.Expanded = true;
                    visibleIndex++;
                }
            // Reassigns every column's VisibleIndex from the check states, replacing the indexes
            // set in the loop.
            RefreshColumns();

            gridControlList.DataSource = sourceData;
            // Each filter's ColumnName is lowercased before the grid column lookup; afterwards the
            // focused-row handler runs so images and the count label match the filtered rows.
            if(cSet.FormFilter!=null)
            {
                foreach(var item in cSet.FormFilter)
                    gridViewMain.ActiveFilter.Add(gridViewMain.Columns[item.ColumnName.ToLower()], item.Info);
                gridViewMain.ActiveFilterEnabled = true;
                gridViewMain_FocusedRowChanged(null, null);
            }
           
                // Apply stays disabled when the query returned no rows.
                buttonApply.Enabled = sourceData.Rows.Count > 0;
           
               // The apply menu is built on the first click and disposed together with the form.
               ContextMenuStrip applyMenu = null;
               Disposed += (sender, e) =>
                {
                    if (applyMenu != null)
                        applyMenu.Dispose();
                };
               buttonApply.Click += (sender, e) =>
                {
                    if (cSet.ShowApplyMenu)
                    {
                        if (applyMenu == null)
                        {
                        applyMenu = new ContextMenuStrip();
                        foreach(var item in cSet.ApplyMenu)
                        {
                            applyMenu.Items.Add(item.text).Click += (ss, ee) =>
                            {
                                if (gridViewMain.GetFocusedDataRow() == null)
                                    return;
                                // item.action names a public method on the runtime type of cSet.
                                // It is called with itemId, the focused row as a dictionary and
                                // curRow, and must return bool. True sets DialogResult to OK,
                                // false to Cancel, and the form closes either way.
                                MethodInfo f = cSet.GetType().GetMethod(item.action);
                                this.DialogResult = (bool)f.Invoke(cSet, new object[] { item.itemId, SelectedItemEx, curRow }) ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
                                this.Close();
                            };
                        }
                        }
                        // Opens the menu just below the button's lower-left corner.
                        applyMenu.Show(buttonApply.PointToScreen(new Point(0, buttonApply.Height)));
                    }
                    else
                    {
                        // With no focused row (empty or fully filtered grid) the click does
                        // nothing.
                        if (gridViewMain.GetFocusedDataRow() == null)
                            return;
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;

                        this.Close();
                    }
                };
            // Viewers are fitted again once the form is shown, when their final sizes are known.
            Shown += (sender, e) =>
            {
                foreach (ZaldeVex.zaldeVex v in imageView.Values)
                {
                    v.FitToScreen();
                }
            };
        }

       
        /// <summary>
        /// Walks or builds a backslash path one level per call and returns the deepest node. For
        /// "A\B", A is found or appended among the root nodes, then the call recurses with "B"
        /// under A and returns B. Nodes are matched by the display text of column 0.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode locateCategoryNode(TreeListNode parentNode,string nodeName)
        {
            TreeListNodes pNodes = (parentNode == null ? treeListParams.Nodes : parentNode.Nodes);
            List<string> categories = nodeName.Split('\\').ToList();
            string fName = categories.First();
            var foundNode=pNodes.Cast<TreeListNode>().FirstOrDefault(i => i.GetDisplayText(0)==fName);
            if (foundNode == null)
                foundNode = treeListParams.AppendNode(new object[] { fName }, parentNode);
            categories.RemoveAt(0);
            return categories.Count() == 0 ? foundNode : locateCategoryNode(foundNode, string.Join("\\", categories.ToArray()));
        }
        /// <summary>
        /// Returns one item built from the focused row: C_TYPPRO cast to int as the value and
        /// I_TYPPRO as the text; it needs a focused row and a boxed Int32 in C_TYPPRO.
        /// </summary>
        public AisSysUtils.aisListItem<int>[] SelectedItems
        {
            get
            {
                DataRow row = gridViewMain.GetFocusedDataRow();
                return new aisListItem<int>[] {
                    new aisListItem<int>((int)row["C_TYPPRO"], row["I_TYPPRO"].ToString())
                    };
            }
        }
        /// <summary>
        /// Copies every column of the focused row into a dictionary whose keys ignore case; it
        /// needs a focused row.
        /// </summary>
        public Dictionary<string, object> SelectedItemEx
        {
            get
            {
                Dictionary<string, object> result = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                DataRow row = gridViewMain.GetFocusedDataRow();
                foreach (DataColumn column in row.Table.Columns)
                    result.Add(column.ColumnName, row[column.ColumnName]);
                return result;
            }
        }
        
        /// <summary>
        /// Nodes with children are category nodes. Their check box is replaced by tree lines: a
        /// horizontal line through the middle and, when expanded, a short vertical line down toward
        /// the children. Setting Handled stops the default box from being drawn, so only parameter
        /// nodes show check boxes.
        /// </summary>
        private void treeListParams_CustomDrawNodeCheckBox(object sender, DevExpress.XtraTreeList.CustomDrawNodeCheckBoxEventArgs e)
        {
            if (e.Node.HasChildren)
            {
                //Making the connection line from parent node to it's first child
                //work correct
                int yMiddle = e.Bounds.Left + treeListParams.ViewInfo.RC.LevelWidth / 2;
                int xMiddle = e.Bounds.Top + e.Bounds.Height / 2;
                int width = e.Bounds.Height / 2 + 1;
                Rectangle r1 = new Rectangle(e.Bounds.Left, xMiddle, e.Bounds.Width, 1);
                Rectangle r2 = new Rectangle(yMiddle, xMiddle, 1, width);
                if (treeListParams.ViewInfo.RC.TreeLineBrush != null)
                {
                    e.Graphics.FillRectangle(treeListParams.ViewInfo.RC.TreeLineBrush, r1);
                    if (e.Node.Expanded)
                        e.Graphics.FillRectangle(treeListParams.ViewInfo.RC.TreeLineBrush, r2);
                }
                e.Handled = true;
            }

        }

        private void treeListParams_AfterCheckNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {

            RefreshColumns();
        }

        /// <summary>
        /// Collects parameter nodes, those whose column 0 holds an ais7ExTypproCatalogItem, rather
        /// than category strings. For each level it adds that level's parameter nodes first, then
        /// recurses into every node on the level.
        /// </summary>
        private TreeListNode[] getParamNodes(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            List<TreeListNode> result=new List<TreeListNode>();
            List<TreeListNode> nodes = (node==null?treeListParams.Nodes:node.Nodes).Cast<TreeListNode>().ToList();
            result.AddRange(nodes.Where(i=>i.GetValue(0) is ais7ExTypproCatalogItem));
            foreach(var n in nodes)
                result.AddRange(getParamNodes(n));

                return result.ToArray();
        }

        /// <summary>
        /// Checked parameters get consecutive VisibleIndex values starting at 1, in the order
        /// getParamNodes returns them. Unchecked ones get -1 and are hidden. BeginUpdate/EndUpdate
        /// make the grid redraw once.
        /// </summary>
        private void RefreshColumns()
        {
            gridControlList.BeginUpdate();
            List<TreeListNode> checkedNodes = new List<TreeListNode>();

            int i = 1;
            foreach(TreeListNode n in getParamNodes(null))
                if (n.Checked)
                    gridViewMain.Columns[(n.GetValue(0) as ais7ExTypproCatalogItem).FieldName].VisibleIndex = i++;
                else
                    gridViewMain.Columns[(n.GetValue(0) as ais7ExTypproCatalogItem).FieldName].VisibleIndex = -1;
            
            gridControlList.EndUpdate();
        }

        /// <summary>
        /// Also called directly with null arguments after filter changes. When no row is focused,
        /// only the count label is updated and images and values keep their previous contents.
        /// </summary>
        private void gridViewMain_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            DataRow row = gridViewMain.GetDataRow(gridViewMain.FocusedRowHandle);
            if (row == null)
            {
                labelCount.Text = string.Format("Всего записей в каталоге {0}, показано {1}", sourceData.Rows.Count, VisibleRowsCount);
                return;
            }

            foreach (var preset in cSet.ImagePresets)
            {
                if (!imageStore.ContainsKey(preset.SourceTable))
                    imageStore.Add(preset.SourceTable, new List<imageItem>());
                // A DBNull key becomes -1 and clears the viewer; a stored key of -1 is treated the
                // same way.
                int id = row[preset.KeyColumn] == DBNull.Value ? -1 : Convert.ToInt32(row[preset.KeyColumn]);
                if(id!=-1)
                {
                    imageItem curImage = imageStore[preset.SourceTable].FirstOrDefault(i => i.Id == id);
                    if(curImage==null)
                    {
                        // Runs at most once per source table and key; a DBNull blob is cached as a
                        // null image, which clears the viewer.
                        string sql = preset.GetImageSQL(id);
                        var blobData = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(sql);
                        curImage = new imageItem() { Id = id, Image = blobData == DBNull.Value ? null : (byte[])blobData };
                        imageStore[preset.SourceTable].Add(curImage);
                    }
                    imageView[preset.PresetName].ImageData = curImage.Image != null ? curImage.Image : null;
                }
                else
                    imageView[preset.PresetName].ImageData = null;
            }

            // Column 1 of each parameter node shows that field's value in the focused row.
            foreach (TreeListNode n in getParamNodes(null))
                    n.SetValue(1, row[(n.GetValue(0) as ais7ExTypproCatalogItem).FieldName]);

            // First number is every loaded row, second is the rows left after grid filtering.
            labelCount.Text = string.Format("Всего записей в каталоге {0}, показано {1}", sourceData.Rows.Count, VisibleRowsCount);
                
        }
        public int VisibleRowsCount
        {
            get
            {
                // RowCount of the view counts only rows that pass the active filter.
                return gridViewMain.RowCount;
            }
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Does nothing; setup happens in the constructor and in Init(int, DataRow).
        /// </summary>
        public void Init(object[] paramList)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelCount = new System.Windows.Forms.Label();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonApply = new DevExpress.XtraEditors.SimpleButton();
            this.treeListParams = new DevExpress.XtraTreeList.TreeList();
            this.clName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.clValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
            this.panelClient = new System.Windows.Forms.Panel();
            this.gridControlList = new DevExpress.XtraGrid.GridControl();
            this.gridViewMain = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.splitterControl2 = new DevExpress.XtraEditors.SplitterControl();
            this.panelImage = new System.Windows.Forms.Panel();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListParams)).BeginInit();
            this.panelClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewMain)).BeginInit();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelCount);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonApply);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 447);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(935, 42);
            this.panelBottom.TabIndex = 0;
            // 
            // labelCount
            // 
            this.labelCount.AutoSize = true;
            this.labelCount.Location = new System.Drawing.Point(12, 7);
            this.labelCount.Name = "labelCount";
            this.labelCount.Size = new System.Drawing.Size(35, 13);
            this.labelCount.TabIndex = 11;
            this.labelCount.Text = "label1";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(848, 7);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApply.Location = new System.Drawing.Point(712, 7);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(130, 23);
            this.buttonApply.TabIndex = 9;
            this.buttonApply.Text = "Применить";
            // 
            // treeListParams
            // 
            this.treeListParams.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.clName,
            this.clValue});
            this.treeListParams.Dock = System.Windows.Forms.DockStyle.Right;
            this.treeListParams.Location = new System.Drawing.Point(601, 0);
            this.treeListParams.Name = "treeListParams";
            this.treeListParams.OptionsBehavior.Editable = false;
            this.treeListParams.OptionsView.ShowCheckBoxes = true;
            this.treeListParams.OptionsView.ShowIndicator = false;
            this.treeListParams.Size = new System.Drawing.Size(334, 447);
            this.treeListParams.TabIndex = 1;
            this.treeListParams.CustomDrawNodeCheckBox += new DevExpress.XtraTreeList.CustomDrawNodeCheckBoxEventHandler(this.treeListParams_CustomDrawNodeCheckBox);
            this.treeListParams.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeListParams_AfterCheckNode);
            // 
            // clName
            // 
            this.clName.Caption = "Параметр";
            this.clName.FieldName = "Параметр";
            this.clName.MinWidth = 32;
            this.clName.Name = "clName";
            this.clName.Visible = true;
            this.clName.VisibleIndex = 0;
            this.clName.Width = 91;
            // 
            // clValue
            // 
            this.clValue.Caption = "Значение";
            this.clValue.FieldName = "Значение";
            this.clValue.Name = "clValue";
            this.clValue.Visible = true;
            this.clValue.VisibleIndex = 1;
            // 
            // splitterControl1
            // 
            this.splitterControl1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterControl1.Location = new System.Drawing.Point(596, 0);
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.Size = new System.Drawing.Size(5, 447);
            this.splitterControl1.TabIndex = 3;
            this.splitterControl1.TabStop = false;
            // 
            // panelClient
            // 
            this.panelClient.Controls.Add(this.gridControlList);
            this.panelClient.Controls.Add(this.splitterControl2);
            this.panelClient.Controls.Add(this.panelImage);
            this.panelClient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelClient.Location = new System.Drawing.Point(0, 0);
            this.panelClient.Name = "panelClient";
            this.panelClient.Size = new System.Drawing.Size(596, 447);
            this.panelClient.TabIndex = 4;
            // 
            // gridControlList
            // 
            this.gridControlList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlList.Location = new System.Drawing.Point(0, 0);
            this.gridControlList.MainView = this.gridViewMain;
            this.gridControlList.Name = "gridControlList";
            this.gridControlList.Size = new System.Drawing.Size(596, 249);
            this.gridControlList.TabIndex = 2;
            this.gridControlList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewMain});
            // 
            // gridViewMain
            // 
            this.gridViewMain.GridControl = this.gridControlList;
            this.gridViewMain.Name = "gridViewMain";
            this.gridViewMain.OptionsView.ColumnAutoWidth = false;
            this.gridViewMain.OptionsView.ShowGroupPanel = false;
            this.gridViewMain.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewMain_FocusedRowChanged);
            // 
            // splitterControl2
            // 
            this.splitterControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterControl2.Location = new System.Drawing.Point(0, 249);
            this.splitterControl2.Name = "splitterControl2";
            this.splitterControl2.Size = new System.Drawing.Size(596, 5);
            this.splitterControl2.TabIndex = 1;
            this.splitterControl2.TabStop = false;
            // 
            // panelImage
            // 
            this.panelImage.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelImage.Location = new System.Drawing.Point(0, 254);
            this.panelImage.Name = "panelImage";
            this.panelImage.Size = new System.Drawing.Size(596, 193);
            this.panelImage.TabIndex = 0;
            // 
            // aisCatalogFormTypproEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(935, 489);
            this.Controls.Add(this.panelClient);
            this.Controls.Add(this.splitterControl1);
            this.Controls.Add(this.treeListParams);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "aisCatalogFormTypproEx";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "aisCatalogFormTypproEx";
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListParams)).EndInit();
            this.panelClient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewMain)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelBottom;
        private DevExpress.XtraTreeList.TreeList treeListParams;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonApply;
        private DevExpress.XtraTreeList.Columns.TreeListColumn clName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn clValue;
        private DevExpress.XtraEditors.SplitterControl splitterControl1;
        private System.Windows.Forms.Panel panelClient;
        private DevExpress.XtraGrid.GridControl gridControlList;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewMain;
        private DevExpress.XtraEditors.SplitterControl splitterControl2;
        private System.Windows.Forms.Panel panelImage;
        private System.Windows.Forms.Label labelCount;

        /// <summary>
        /// Image is null when the stored blob was DBNull.
        /// </summary>
        protected class imageItem
        {
            public int Id { get; set; }
            public byte[] Image { get; set; }
        }

        public class ApplyMenuItem
        {
            public int itemId { get; set; }
            public string text { get; set; }
            public ApplyMenuItemExec action { get; set; }
        }

        public delegate DialogResult ApplyMenuItemExec(int itemId, Dictionary<string, object> sleectedItems, DataRow curRow);
    }

}
