/*
 * Edits a beam scheme object in place. The first tab shows the whole scheme in a 2D view panel, a
 * property grid edits the object bound to it, and a preview panel below shows a picture. The
 * constructor runs one init overload, chosen by the scheme's exact runtime type. Each overload
 * adds tab-change handlers that rebind the grid to the Tag of the selected page's view panel, and
 * may build context menus whose actions change the scheme and then rebuild the extra tabs. Any
 * edit sets Modified, which enables the apply button. Applying, or confirming on close, writes the
 * serialized scheme into data["PS_DATA"] and sets DialogResult to OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;
using AisModuleCoreUI;
using TorvoTra.PsModels;
using TorvoTra.IaisPropGridItem;
using AisPcUI;
using Ais7Object3dView;
using AisClientModuleIssoView.Controls;
using ZaldeVex;
using TorvoTra.PsModels.BeamTypes;
using System.Reflection;
using Ais7UI.Forms;
using AisSysUtils;

namespace AisClientModuleIssoView.Forms
{
    public class ais7FormEditBeam : ais7ClientModuleForm
    {
        /// <summary>
        /// Receives the serialized scheme in column "PS_DATA" when changes are saved; it is never
        /// assigned in this class, so the caller sets it before the form can save.
        /// </summary>
        public System.Data.DataRow data;

        private DevExpress.XtraEditors.SplitterControl splitterControl2;
        private Panel panelRight;
        private Panel propDescription;
        private ais7ColoredTabControl xtcBeamSxema;
        private DevExpress.XtraTab.XtraTabPage xtpSxema;
        private ais72DViewPanel viewPanel;
        private Panel panel3;
        private DevExpress.XtraEditors.SimpleButton buttonCreate;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraVerticalGrid.PropertyGridControl propGrid;
        private DevExpress.XtraEditors.SplitterControl splitterControl3;

        /// <summary>
        /// Shown by right-clicking the first-tab panel; popupMenuType serves the extra type or
        /// plate tabs.
        /// </summary>
        private ContextMenuStrip popupMenu = new ContextMenuStrip();
        private ContextMenuStrip popupMenuType = new ContextMenuStrip();

        /// <summary>
        /// These menu items are created only by the ais7GbBeamSxema init when the form is editable,
        /// and stay null otherwise, which is why refreshBeamList reaches them through ?. or behind
        /// a readOnly check.
        /// </summary>
        private ToolStripMenuItem mSetType = null;
        private ToolStripMenuItem mSetBaseType = null;
        private ToolStripMenuItem mSetBaseType2 = null;
        private ToolStripMenuItem mDelBeam = null;
        private ToolStripMenuItem mAddBeamLeft = null;
        private ToolStripMenuItem mAddBeamRight = null;

        /// <summary>
        /// The edited object itself; grid and menu actions change it directly, and Cancel does not
        /// undo those changes here, it only leaves PS_DATA unwritten.
        /// </summary>
        private ais7BeamSxema beamSxemaToEdit = null;

        /// <summary>
        /// The setter keeps the apply button enabled exactly while unsaved changes exist; both
        /// buttons clear it before Close so that FormClosing does not prompt a second time.
        /// </summary>
        public bool Modified
        {
            get
            {
                return modified;
            }
            set
            {
                modified = value;
                buttonCreate.Enabled = modified;
            }
        }

        private bool modified = false;

        /// <summary>
        /// Created lazily by propGrid_CustomDrawRowValueCell from the grid's font and disposed in
        /// Dispose.
        /// </summary>
        private Font boldFont = null;
        private Font regularFont = null;

        /// <summary>
        /// Docked into propDescription by the constructor; the init overloads and tab handlers swap
        /// its ImageData to match the current selection.
        /// </summary>
        private zaldeVex preview = new zaldeVex() { UserEnabled = true, Dock = DockStyle.Fill };

        private bool readOnly = false;

        /// <summary>
        /// Beam type under the last click on the scheme panel, or null; set by the MouseClick
        /// handler and read later by the menu item handlers.
        /// </summary>
        private ais7GbBeam beamTypeAtPoint = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first because every later step uses the designer-created
        /// controls.
        /// </summary>
        public ais7FormEditBeam(ais7BeamSxema beamSxemaToEdit, bool readOnly)
        {
            this.readOnly = readOnly;
            this.InitializeComponent();
            this.preview.ContextMenuStrip = new ContextMenuStrip();
            zaldeVex.AddZoomButtons(this.preview.ContextMenuStrip);
            propDescription.Controls.Add(this.preview);

            propGrid.CustomDrawRowValueCell += propGrid_CustomDrawRowValueCell;
            buttonCreate.Enabled = false;

            // Default result, so closing without applying or saving reports Cancel.
            this.DialogResult = DialogResult.Cancel;

            this.beamSxemaToEdit = beamSxemaToEdit;

            // At first the grid shows the scheme itself; tab changes rebind it to the selected
            // page's object.
            aisPcUiUtils.PrepareGrid(this.propGrid, this.beamSxemaToEdit);
            propGrid.OptionsBehavior.Editable = !this.readOnly;

            // The Tag lets tab-change handlers treat page 0 like the other pages: they bind the
            // grid to whatever object the panel's Tag holds.
            this.viewPanel.Tag = this.beamSxemaToEdit;
            this.viewPanel.SetObject(ais7BeamSchemeMeshProvider.CreateSchemeMesh(this.beamSxemaToEdit));
            this.viewPanel.FitToScreen();
            // Any committed grid edit marks the form modified, refits the selected page's view if
            // that view is a 2D panel (otherwise repaints it), and redraws the grid so bold and
            // gray cell styles update.
            propGrid.CellValueChanged += (object sender, CellValueChangedEventArgs e) =>
            {
                Modified = true;
                if (xtcBeamSxema.SelectedTabPage.Controls[0] is ais72DViewPanel)
                    (xtcBeamSxema.SelectedTabPage.Controls[0] as ais72DViewPanel).FitToScreen();
                else
                    xtcBeamSxema.SelectedTabPage.Controls[0].Invalidate();

                propGrid.Refresh();
            };
            // Exact type equality, so at most one init runs; a subclass of these types matches
            // none of them and gets no extra handlers or menus.
            if ((beamSxemaToEdit).GetType() == typeof(ais7GeneralBeamSxema)) init(beamSxemaToEdit as ais7GeneralBeamSxema);
            if ((beamSxemaToEdit).GetType() == typeof(ais7GbBeamSxema)) init((beamSxemaToEdit) as ais7GbBeamSxema);
            if ((beamSxemaToEdit).GetType() == typeof(ais7GeneralPSDataOrthoplate)) init((beamSxemaToEdit) as ais7GeneralPSDataOrthoplate);
            if ((beamSxemaToEdit).GetType() == typeof(ais7StGbBeamSxemaPlate)) init((beamSxemaToEdit) as ais7StGbBeamSxemaPlate);

            buttonCreate.Visible = !this.readOnly;
        }

        /// <summary>
        /// Orthoplate scheme: page 0 shows the scheme, and each later page shows one plate with its
        /// own remove menu.
        /// </summary>
        protected void init(ais7GeneralPSDataOrthoplate op)
        {
            // The cast yields null unless the scheme is also an ais7GeneralBeamSxema, and in that
            // case the preview gets no image.
            this.preview.ImageData = (this.beamSxemaToEdit as ais7GeneralBeamSxema)?.PsImage;
            this.xtcBeamSxema.SelectedPageChanged += (object sender, DevExpress.XtraTab.TabPageChangedEventArgs e) =>
            {
                // The preview takes PsImage for a scheme page and OrthoImage for a plate page.
                aisPcUiUtils.PrepareGrid(this.propGrid, (e.Page.Controls[0] as ais72DViewPanel).Tag as Iais7PropGridObject);
                this.preview.ImageData = ((e.Page.Controls[0] as ais72DViewPanel).Tag as ais7GeneralBeamSxema)?.PsImage ?? ((e.Page.Controls[0] as ais72DViewPanel).Tag as ais7OrthoPlate)?.OrthoImage;
                (e.Page.Controls[0] as ais72DViewPanel).FitToScreen();
                // While ribShape or SteelMark is being edited, the grid is repainted on each
                // change, so Grid_CustomDrawRowValueCell re-evaluates the gray rows before the
                // value is committed.
                if (this.propGrid.GetRowByFieldName("ribShape") != null)
                    this.propGrid.GetRowByFieldName("ribShape").Properties.RowEdit.EditValueChanging += (object s, DevExpress.XtraEditors.Controls.ChangingEventArgs _) =>
                    {
                        propGrid.Invalidate();
                    };
                if (this.propGrid.GetRowByFieldName("SteelMark") != null)
                    this.propGrid.GetRowByFieldName("SteelMark").Properties.RowEdit.EditValueChanging += (object s, DevExpress.XtraEditors.Controls.ChangingEventArgs _) =>
                    {
                        propGrid.Invalidate();
                    };
            };
            // Builds one tab per plate after the handlers above are in place.
            refreshPlateList();

            this.propGrid.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.Grid_ShowingEditor);
            this.propGrid.CustomDrawRowValueCell += Grid_CustomDrawRowValueCell;
            // Adding a plate from the scheme menu or removing the shown one from a plate tab both
            // rebuild every plate tab, because tab indexes are tied to plate positions.
            this.popupMenu.Items.Add("Добавить участок ортотропной плиты").Click += (object sender, System.EventArgs e) =>
            {
                op.AddOrthoplate();
                refreshPlateList();
                Modified = true;
            };
            this.popupMenuType.Items.Add("Удалить участок ортотропной плиты").Click += (object sender, System.EventArgs e) =>
            {
                op.RemoveOrthoplate(this.xtcBeamSxema.SelectedTabPage.Controls[0].Tag as ais7OrthoPlate);
                refreshPlateList();
                Modified = true;
            };

            // A right click opens the scheme menu at the cursor; any click repaints the panel.
            this.viewPanel.MouseClick += (object sender, MouseEventArgs e) =>
            {
                Point p = new Point(e.X, e.Y);
                if (e.Button == MouseButtons.Right)
                {
                    popupMenu.Show(viewPanel, p.X, p.Y);
                }
                viewPanel.Invalidate();
            };
            // Zoom commands are appended after the custom items in both menus.
            ais72DViewPanel.AddZoomButtons(popupMenuType);
            ais72DViewPanel.AddZoomButtons(popupMenu);
        }

        /// <summary>
        /// Rebuilds all plate tabs from scratch: every tab except page 0 is removed, then tabs are
        /// added until Count equals plates.Count + 1. Tab k shows plates[k-1]; at the Tag line
        /// Count is already k+1, hence Count - 2. With 2 plates, the first pass gives Count 2,
        /// title "№1" and plates[0]; the second gives Count 3 and plates[1]; then 3 &gt; 2 ends the
        /// loop. With no plates, only page 0 remains.
        /// </summary>
        private void refreshPlateList()
        {
            ais7GeneralPSDataOrthoplate op = beamSxemaToEdit as ais7GeneralPSDataOrthoplate;
            while (xtcBeamSxema.TabPages.Count > 1)
                xtcBeamSxema.TabPages.RemoveAt(1);
            while (xtcBeamSxema.TabPages.Count <= op.plates.Count)
            {
                var mTabPageInfo = xtcBeamSxema.TabPages.Add();
                mTabPageInfo.Text = $"Ортотропная плита (участок №{xtcBeamSxema.TabPages.Count - 1})";
                mTabPageInfo.Padding = new Padding(3);
                var viewPanel1 = new ais72DViewPanel() { Dock = DockStyle.Fill };
                mTabPageInfo.Controls.Add(viewPanel1);
                viewPanel1.Tag = op.plates[xtcBeamSxema.TabPages.Count - 2];
                viewPanel1.SetObject(new ais7OrtoPlateMesh(op.plates[xtcBeamSxema.TabPages.Count - 2], op));
                // Each plate panel opens popupMenuType, whose remove item acts on the selected
                // tab's plate.
                viewPanel1.MouseClick += (object sender, MouseEventArgs e) =>
                {
                    Point p = new Point(e.X, e.Y);
                    if (e.Button == MouseButtons.Right)
                    {
                        popupMenuType.Show(viewPanel1, p.X, p.Y);
                    }
                    viewPanel1.Invalidate();
                };
            }
        }

        /// <summary>
        /// Grays bf_r and tf_r when the selected plate's rib shape is Стандартный, and grays a1
        /// unless the shape is Дополнительный1; the same conditions block editing in
        /// Grid_ShowingEditor. On page 0 the Tag is not a plate, so nothing is recolored.
        /// </summary>
        private void Grid_CustomDrawRowValueCell(object sender, CustomDrawRowValueCellEventArgs e)
        {
            ais7OrthoPlate op = (this.xtcBeamSxema.SelectedTabPage.Controls[0] as ais72DViewPanel).Tag as ais7OrthoPlate;
            if (op != null)
            {
                //назначение цвета задней фонового цвета
                if (e.Row.Properties.FieldName == "bf_r" || e.Row.Properties.FieldName == "tf_r")
                    if (op.ribShape == ais7OrthoLongRibShape.Стандартный)
                        e.Appearance.BackColor = Color.LightGray;
                    else e.Appearance.BackColor = SystemColors.Window;

                if (e.Row.Properties.FieldName == "a1")
                    if (op.ribShape != ais7OrthoLongRibShape.Дополнительный1)
                        e.Appearance.BackColor = Color.LightGray;
                    else e.Appearance.BackColor = SystemColors.Window;
            }
        }

        /// <summary>
        /// Cancels opening an editor on the rows that Grid_CustomDrawRowValueCell grays, so the
        /// colors and the editable state follow the same rib-shape rules.
        /// </summary>
        private void Grid_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DevExpress.XtraVerticalGrid.PropertyGridControl grid = sender as DevExpress.XtraVerticalGrid.PropertyGridControl;
            ais7OrthoPlate op = (this.xtcBeamSxema.SelectedTabPage.Controls[0] as ais72DViewPanel).Tag as ais7OrthoPlate;
            if (grid.FocusedRow.Properties.FieldName == "bf_r" || grid.FocusedRow.Properties.FieldName == "tf_r")
                if (op.ribShape == ais7OrthoLongRibShape.Стандартный)
                    e.Cancel = true;
            if (grid.FocusedRow.Properties.FieldName == "a1")
                if (op.ribShape != ais7OrthoLongRibShape.Дополнительный1)
                    e.Cancel = true;
        }

        /// <summary>
        /// Posts the active editor's value to the bound object before repainting, so drawing code
        /// reads the new value.
        /// </summary>
        private void Grid_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            DevExpress.XtraVerticalGrid.VGridControl grid = sender as DevExpress.XtraVerticalGrid.VGridControl;
            grid.PostEditor();
            grid.Invalidate();
        }

        /// <summary>
        /// General scheme: the only extra behaviour is rebinding the grid on tab change.
        /// </summary>
        protected void init(ais7GeneralBeamSxema beamSxemaToEdit)
        {
            this.xtcBeamSxema.SelectedPageChanged += (object sender, DevExpress.XtraTab.TabPageChangedEventArgs e) =>
                aisPcUiUtils.PrepareGrid(this.propGrid, (e.Page.Controls[0] as ais72DViewPanel).Tag as Iais7PropGridObject);

        }

        protected void init(ais7StGbBeamSxemaPlate beamSxemaToEdit)
        {
            this.xtcBeamSxema.SelectedPageChanged += (object sender, DevExpress.XtraTab.TabPageChangedEventArgs e) =>
                aisPcUiUtils.PrepareGrid(this.propGrid, (e.Page.Controls[0] as ais72DViewPanel).Tag as Iais7PropGridObject);
        }

        /// <summary>
        /// Offers a fresh instance of every type in ais7GbBeam's assembly that derives from it,
        /// directly or indirectly, not ais7GbBeam itself; Activator.CreateInstance needs a public
        /// parameterless constructor on each. Cancelling the dialog adds nothing.
        /// </summary>
        internal void addNewType()
        {
            ais7FormSelectFromList form = new ais7FormSelectFromList("Выберите тип балки", false);

            foreach (var t in Assembly.GetAssembly(typeof(ais7GbBeam)).GetTypes())
                if (t.IsSubclassOf(typeof(ais7GbBeam)))
                    form.Add(Activator.CreateInstance(t));
            if (form.ShowDialog() == DialogResult.OK)
                ((beamSxemaToEdit) as ais7GbBeamSxema).AddNewType(form.SelectedObject as ais7GbBeam);
        }

        /// <summary>
        /// Girder-beam scheme: page 0 shows the scheme, and page i shows beam type i-1. Editable
        /// forms get menus to select, add, delete and retype beams.
        /// </summary>
        protected void init(ais7GbBeamSxema beamSxemaToEdit)
        {
            this.preview.ImageData = ais7GbBeam.SxemaPicture;

            // Keeps the type tabs in step when the scheme changes its own type list.
            beamSxemaToEdit.TypesListChanged += (object sender, EventArgs e) => this.refreshBeamList();
            this.xtcBeamSxema.BeamSxema = beamSxemaToEdit;

            this.xtcBeamSxema.SelectedPageChanged += (object sender, DevExpress.XtraTab.TabPageChangedEventArgs e) =>
            {
                aisPcUiUtils.PrepareGrid(this.propGrid, (e.Page.Controls[0] as ais72DViewPanel).Tag as Iais7PropGridObject);
                // On a type page, the type-tab menu's "change base type" submenu is rebuilt from
                // that beam's subtypes, and the preview shows the beam picture; other pages show
                // the scheme picture.
                if (e.Page.Controls[0] is ais72DViewPanel    && (e.Page.Controls[0] as ais72DViewPanel).Tag is ais7GbBeam)
                {
                    ais7GbBeam beam = (ais7GbBeam)((ais72DViewPanel)e.Page.Controls[0]).Tag;
                    if (!this.readOnly)
                    {
                        mSetBaseType2.DropDownItems.Clear();

                        foreach (ais7BeamTypeInfo bti in beam.GetSubTypes())
                        {
                            var item = mSetBaseType2.DropDownItems.Add($"{bti.BeamInfo}");
                            item.Tag = bti;
                            item.Click += (s, e2) =>
                            {
                                // The clone replaces the old type at the same index, so beams that
                                // refer to that index keep it. The grid is rebound to the clone
                                // because the old object is no longer in Типы.
                                ais7GbBeam b = beam.Clone(bti.BeamType);
                                beamSxemaToEdit.Типы[beamSxemaToEdit.GetTypeId(beam)] = b;
                                this.refreshBeamList();
                                aisPcUiUtils.PrepareGrid(this.propGrid, b);
                                this.Modified = true;
                            };

                        }
                        // Disabled when the beam has no subtypes, so an empty submenu is never
                        // offered.
                        mSetBaseType2.Enabled = mSetBaseType2.DropDownItems.Count > 0;
                    }
                    this.preview.ImageData = ((ais72DViewPanel)e.Page.Controls[0]).Tag == null ? ais7GbBeam.SxemaPicture : (((ais72DViewPanel)e.Page.Controls[0]).Tag as ais7GbBeam).BeamPicture;
                }
                else this.preview.ImageData = ais7GbBeam.SxemaPicture;
            };

            // Menus are built only for editable forms; items get names so the MouseClick handler
            // can find them by key.
            if (!readOnly)
            {
                ToolStripItem item = this.popupMenu.Items.Add("Редактировать тип");
                item.Name = "mEditType";
                item.Click += (object sender, EventArgs e) =>
                {
                    // Type tabs start at page 1, so type id n is on page n + 1; the item is
                    // disabled when no type is under the click.
                    this.xtcBeamSxema.SelectedTabPageIndex = beamSxemaToEdit.GetTypeId(this.beamTypeAtPoint) + 1;
                };
                this.mSetType = (ToolStripMenuItem)this.popupMenu.Items.Add("Указать тип");
                this.mSetType.Name = "mSetType";
                this.mSetBaseType = (ToolStripMenuItem)this.popupMenu.Items.Add("Сменить базовый тип");
                this.mSetBaseType2 = (ToolStripMenuItem)this.popupMenuType.Items.Add("Сменить базовый тип");
                popupMenuType.Items.Add("Удалить текущий тип").Click += (object sender, System.EventArgs e) =>
                {
                    if (beamSxemaToEdit.DeleteBeamType(this.xtcBeamSxema.SelectedTabPage.Controls[0].Tag as ais7GbBeam))
                    {
                        Modified = true;
                        refreshBeamList();
                    }
                };
                ais72DViewPanel.AddZoomButtons(popupMenuType);
                this.popupMenu.Items.Add(new ToolStripSeparator());
                this.popupMenu.Items.Add("Новый тип балок").Click += (object sender, System.EventArgs e) =>
                {
                    this.addNewType();
                    this.refreshBeamList();
                    Modified = true;
                };
                this.popupMenu.Items.Add(new ToolStripSeparator());
                this.mAddBeamLeft = (ToolStripMenuItem)this.popupMenu.Items.Add("Добавить балку слева");
                // Once types exist, refreshBeamList fills a submenu and clicking the parent item
                // does nothing, so the user must pick a type; with no submenu the beam is added
                // with fixed arguments and MinC.
                this.mAddBeamLeft.Click += (_, __) => { if (this.mAddBeamLeft.DropDownItems.Count > 0) return; Modified = true; beamSxemaToEdit.AddBeam(0, 0, beamSxemaToEdit.MinC); this.viewPanel.FitToScreen(); this.propGrid.Refresh(); };
                this.mAddBeamRight = (ToolStripMenuItem)this.popupMenu.Items.Add("Добавить балку справа");
                this.mAddBeamRight.Click += (_, __) => { if (this.mAddBeamRight.DropDownItems.Count > 0) return; Modified = true; beamSxemaToEdit.AddBeam(0, beamSxemaToEdit.MinC); this.viewPanel.FitToScreen(); this.propGrid.Refresh(); };
                this.mDelBeam = (ToolStripMenuItem)this.popupMenu.Items.Add("Удалить выделенную балку");
                // Deletes the beam chosen by the last click, then refits the view and redraws the
                // grid.
                this.mDelBeam.Click += (_, __) => { Modified = true; beamSxemaToEdit.DeleteBeam(beamSxemaToEdit.SelectedBeamId); this.viewPanel.FitToScreen(); this.propGrid.Refresh(); };
            }
            // Every click hit-tests the scheme with the panel's last draw location and scale k,
            // updating both the selected beam and the type under the cursor; handlers treat a
            // SelectedBeamId below 0 as no selection.
            this.viewPanel.MouseClick += (object sender, MouseEventArgs e) =>
            {
                TallaRel.aisPoint p = new TallaRel.aisPoint(e.X, e.Y);
                beamSxemaToEdit.SelectedBeamId = beamSxemaToEdit.BeamAtPoint(p
                            , this.viewPanel.LastDrawLocation
                            , this.viewPanel.LastDrawSettings.k);

                this.xtcBeamSxema.SelectPage(beamSxemaToEdit.SelectedBeamId);

                beamTypeAtPoint = beamSxemaToEdit.BeamTypeAtPoint(p
                            , this.viewPanel.LastDrawLocation
                            , this.viewPanel.LastDrawSettings.k);

                if (e.Button == MouseButtons.Right)
                {
                    if (!readOnly)
                    {
                        // "Set type" needs a selected beam and at least two types to choose
                        // between; "delete" needs a selected beam.
                        popupMenu.Items["mEditType"].Enabled = beamTypeAtPoint != null;
                        popupMenu.Items["mSetType"].Enabled = beamSxemaToEdit.SelectedBeamId >= 0 && this.mSetType.DropDownItems.Count > 1;
                        this.mDelBeam.Enabled = beamSxemaToEdit.SelectedBeamId >= 0;

                        // Item Tags hold zero-based type ids, so the checked item is the type
                        // under the cursor.
                        foreach (ToolStripMenuItem t in this.mSetType.DropDownItems)
                        {
                            t.Checked = Convert.ToInt16(t.Tag) == beamSxemaToEdit.GetTypeId(beamTypeAtPoint);
                        }

                        // The base-type submenu is rebuilt for the type under the cursor and
                        // hidden when that type has no subtypes.
                        this.mSetBaseType.DropDownItems.Clear();
                        if (beamTypeAtPoint != null)
                        {
                            foreach (ais7BeamTypeInfo bti in beamTypeAtPoint.GetSubTypes())
                            {
                                var item = this.mSetBaseType.DropDownItems.Add($"{bti.BeamInfo}");
                                item.Tag = bti;
                                item.Click += (s, e2) =>
                                {
                                    beamSxemaToEdit.Типы[beamSxemaToEdit.GetTypeId(beamTypeAtPoint)] = beamTypeAtPoint.Clone(bti.BeamType);
                                    this.refreshBeamList();
                                    this.Modified = true;
                                };
                            }
                        }
                        this.mSetBaseType.Visible = this.mSetBaseType.DropDownItems.Count > 0;
                    }
                    popupMenu.Show(viewPanel, p.Xi, p.Yi);
                }
                viewPanel.Invalidate();
            };
            // Zoom commands are added after the custom items; the tabs are then built once for the
            // current types.
            ais72DViewPanel.AddZoomButtons(popupMenu);
            this.refreshBeamList();
        }

        /// <summary>
        /// Fits the preview once the form has its real size.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.preview.FitToScreen();
        }

        /// <summary>
        /// Shows a level-1 value in bold when it differs from the property's DefaultValueAttribute.
        /// Doubles differ when apart by more than 0.0001, enums by object.Equals, and double arrays
        /// by string form; other types and properties without the attribute stay regular. Example:
        /// with default 12, the value 12.00005 differs by 0.00005 and stays regular, while 12.5 is
        /// drawn bold. Both fonts are created once and reused.
        /// </summary>
        private void propGrid_CustomDrawRowValueCell(object sender, CustomDrawRowValueCellEventArgs e)
        {
            if (e.Row.Level == 1 && (e.Row as DevExpress.XtraVerticalGrid.Rows.EditorRow).Properties.FieldName != null)
            {
                object obj = (e.Row.Grid as DevExpress.XtraVerticalGrid.PropertyGridControl).SelectedObject;
                PropertyInfo p = obj.GetType().GetProperty((e.Row as DevExpress.XtraVerticalGrid.Rows.EditorRow).Properties.FieldName);
                System.ComponentModel.DefaultValueAttribute[] attributes = p.GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), false) as System.ComponentModel.DefaultValueAttribute[];

                if (attributes.Length > 0)
                {
                    if ((p.PropertyType == typeof(double) && Math.Abs(Convert.ToDouble(attributes[0].Value) - e.CellValue.ParseDouble()) > .0001) ||
                        (p.PropertyType.IsEnum && !object.Equals(attributes[0].Value, e.CellValue)) ||
                        (p.PropertyType == typeof(double[]) && e.CellValue != null && attributes[0].Value.ToString() != e.CellValue.ToString()))
                        e.Appearance.Font = boldFont ?? (boldFont = new Font(propGrid.Font, FontStyle.Bold));
                    else e.Appearance.Font = regularFont ?? (regularFont = new Font(propGrid.Font, FontStyle.Regular));
                }
                else e.Appearance.Font = regularFont ?? (regularFont = new Font(propGrid.Font, FontStyle.Regular));
            }
            else e.Appearance.Font = regularFont ?? (regularFont = new Font(propGrid.Font, FontStyle.Regular));
        }
        /// <summary>
        /// Keeps the tab count at Типы.Length + 1 and reuses the existing pages, with page i
        /// showing type i-1. Menu item Tags hold that zero-based id as a short, and the click
        /// handlers read it back with Convert.ToInt16. With two types, pages 0 to 2 exist and item
        /// "1: …" has Tag 0. Menus are filled only when editable, since they are null otherwise.
        /// </summary>
        private void refreshBeamList()
        {
            ais7GbBeamSxema scheme = beamSxemaToEdit as ais7GbBeamSxema;
            short i = 1;
            // Если рисунков больше, чем типов - удалишь рисунки.
            while (xtcBeamSxema.TabPages.Count > scheme.Типы.Length + 1)
                xtcBeamSxema.TabPages.RemoveAt(xtcBeamSxema.TabPages.Count - 1);
            // Если рисунков меньше, чем типов - добавляем рисунки.
            while (xtcBeamSxema.TabPages.Count <= scheme.Типы.Length)
            {
                var mTabPageInfo = xtcBeamSxema.TabPages.Add();
                mTabPageInfo.Padding = new Padding(3);
                var viewPanel = new ais72DViewPanel() { Dock = DockStyle.Fill };
                // Every type page shares popupMenuType, so its actions act on the selected tab's
                // type.
                viewPanel.ContextMenuStrip = popupMenuType;
                mTabPageInfo.Controls.Add(viewPanel);
            }
            // Обновление содержимого страниц.

            xtcBeamSxema.SelectPage(scheme.SelectedBeamId);
            mSetType?.DropDownItems.Clear();
            mAddBeamLeft?.DropDownItems.Clear();
            mAddBeamRight?.DropDownItems.Clear();

            foreach (ais7GbBeam t in scheme.Типы)
            {
                if (!readOnly)
                {
                    var item = (ToolStripMenuItem)this.mSetType.DropDownItems.Add($"{i}: {t.Описание}");
                    item.Tag = (short)(i - 1);
                    // Assigns the chosen type to the beam selected by the last click, then refits
                    // the selected page.
                    item.Click += (sender, e) => { Modified = true; scheme.SetBeamType(scheme.SelectedBeamId, Convert.ToInt16((sender as ToolStripItem).Tag)); (this.xtcBeamSxema.SelectedTabPage.Controls[0] as ais72DViewPanel).FitToScreen(); };
                    item = (ToolStripMenuItem)this.mAddBeamLeft.DropDownItems.Add($"{i}: {t.Описание}");
                    item.Tag = (short)(i - 1);
                    item.Click += (sender, e) => { Modified = true; scheme.AddBeam(0, Convert.ToInt16((sender as ToolStripMenuItem).Tag), scheme.MinC); this.viewPanel.FitToScreen(); this.propGrid.Refresh(); };
                    item = (ToolStripMenuItem)this.mAddBeamRight.DropDownItems.Add($"{i}: {t.Описание}");
                    item.Tag = (short)(i - 1);
                    item.Click += (sender, e) => { Modified = true; scheme.AddBeam(Convert.ToInt16((sender as ToolStripMenuItem).Tag), scheme.MinC); this.viewPanel.FitToScreen(); this.propGrid.Refresh(); };
                }
                xtcBeamSxema.TabPages[i].Text = $"{i}: {t.Описание}";
                // Controls[0] is the view panel added when the page was created; it is rebound to
                // the type's current object on every refresh.
                var v = (ais72DViewPanel)xtcBeamSxema.TabPages[i].Controls[0];
                v.SetObject(new ais7GbBeamGrid(t));
                v.Tag = t;
                v.FitToScreen();
                i++;
            }
        }

        /// <summary>
        /// Asks only when there are unsaved changes and the form is editable. Yes serializes and
        /// sets OK; No keeps the constructor's Cancel. The close is never stopped.
        /// </summary>
        private void ais7FormEditBeam_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Modified && !readOnly)
            {
                if (MessageBox.Show("Данные по компоновке поперечного сечения пролетного строения были изменены. Сохранить изменения?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    this.data["PS_DATA"] = beamSxemaToEdit.ToMemoryStream().ToArray();
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Clears Modified first so that FormClosing, raised by Close, does not ask again.
        /// </summary>
        private void buttonCreate_Click(object sender, EventArgs e)
        {
            Modified = false;
            this.data["PS_DATA"] = beamSxemaToEdit.ToMemoryStream().ToArray();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Clearing Modified skips the save prompt; edits already made to the in-memory scheme
        /// remain.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Modified = false;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }









        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The cached fonts are not in components, so they are disposed separately.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing)
            {
                boldFont?.Dispose();
                regularFont?.Dispose();
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitterControl2 = new DevExpress.XtraEditors.SplitterControl();
            this.panelRight = new System.Windows.Forms.Panel();
            this.propGrid = new DevExpress.XtraVerticalGrid.PropertyGridControl();
            this.splitterControl3 = new DevExpress.XtraEditors.SplitterControl();
            this.propDescription = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.buttonCreate = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.xtcBeamSxema = new AisClientModuleIssoView.Controls.ais7ColoredTabControl();
            this.xtpSxema = new DevExpress.XtraTab.XtraTabPage();
            this.viewPanel = new Ais7Object3dView.ais72DViewPanel();
            this.panelRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propGrid)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtcBeamSxema)).BeginInit();
            this.xtcBeamSxema.SuspendLayout();
            this.xtpSxema.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.viewPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // splitterControl2
            // 
            this.splitterControl2.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitterControl2.Location = new System.Drawing.Point(1302, 0);
            this.splitterControl2.Margin = new System.Windows.Forms.Padding(6);
            this.splitterControl2.Name = "splitterControl2";
            this.splitterControl2.Size = new System.Drawing.Size(10, 988);
            this.splitterControl2.TabIndex = 13;
            this.splitterControl2.TabStop = false;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.propGrid);
            this.panelRight.Controls.Add(this.splitterControl3);
            this.panelRight.Controls.Add(this.propDescription);
            this.panelRight.Controls.Add(this.panel3);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(1312, 0);
            this.panelRight.Margin = new System.Windows.Forms.Padding(6);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(650, 988);
            this.panelRight.TabIndex = 12;
            // 
            // propGrid
            // 
            this.propGrid.BandsInterval = 4;
            this.propGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propGrid.Location = new System.Drawing.Point(0, 0);
            this.propGrid.Margin = new System.Windows.Forms.Padding(6);
            this.propGrid.Name = "propGrid";
            this.propGrid.OptionsBehavior.PropertySort = DevExpress.XtraVerticalGrid.PropertySort.NoSort;
            this.propGrid.OptionsView.FixedLineWidth = 4;
            this.propGrid.OptionsView.MinRowAutoHeight = 19;
            this.propGrid.Size = new System.Drawing.Size(650, 534);
            this.propGrid.TabIndex = 15;
            // 
            // splitterControl3
            // 
            this.splitterControl3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterControl3.Location = new System.Drawing.Point(0, 534);
            this.splitterControl3.Margin = new System.Windows.Forms.Padding(6);
            this.splitterControl3.Name = "splitterControl3";
            this.splitterControl3.Size = new System.Drawing.Size(650, 10);
            this.splitterControl3.TabIndex = 14;
            this.splitterControl3.TabStop = false;
            // 
            // propDescription
            // 
            this.propDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.propDescription.Location = new System.Drawing.Point(0, 544);
            this.propDescription.Margin = new System.Windows.Forms.Padding(6);
            this.propDescription.Name = "propDescription";
            this.propDescription.Size = new System.Drawing.Size(650, 381);
            this.propDescription.TabIndex = 2;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.buttonCreate);
            this.panel3.Controls.Add(this.buttonCancel);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 925);
            this.panel3.Margin = new System.Windows.Forms.Padding(6);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(650, 63);
            this.panel3.TabIndex = 10;
            // 
            // buttonCreate
            // 
            this.buttonCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCreate.Location = new System.Drawing.Point(292, 10);
            this.buttonCreate.Margin = new System.Windows.Forms.Padding(6);
            this.buttonCreate.Name = "buttonCreate";
            this.buttonCreate.Size = new System.Drawing.Size(170, 44);
            this.buttonCreate.TabIndex = 11;
            this.buttonCreate.Text = "Применить";
            this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(474, 10);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(6);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(170, 44);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // xtcBeamSxema
            // 
            this.xtcBeamSxema.BeamSxema = null;
            this.xtcBeamSxema.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtcBeamSxema.Location = new System.Drawing.Point(0, 0);
            this.xtcBeamSxema.Margin = new System.Windows.Forms.Padding(6);
            this.xtcBeamSxema.Name = "xtcBeamSxema";
            this.xtcBeamSxema.SelectedTabPage = this.xtpSxema;
            this.xtcBeamSxema.Size = new System.Drawing.Size(1302, 988);
            this.xtcBeamSxema.TabIndex = 14;
            this.xtcBeamSxema.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtpSxema});
            // 
            // xtpSxema
            // 
            this.xtpSxema.Controls.Add(this.viewPanel);
            this.xtpSxema.Margin = new System.Windows.Forms.Padding(6);
            this.xtpSxema.Name = "xtpSxema";
            this.xtpSxema.Padding = new System.Windows.Forms.Padding(6);
            this.xtpSxema.Size = new System.Drawing.Size(1290, 933);
            this.xtpSxema.Text = "Компоновка пролетного строения";
            // 
            // viewPanel
            // 
            this.viewPanel.BackColor = System.Drawing.SystemColors.Window;
            this.viewPanel.Cursor = System.Windows.Forms.Cursors.Cross;
            this.viewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewPanel.Location = new System.Drawing.Point(6, 6);
            this.viewPanel.Margin = new System.Windows.Forms.Padding(6);
            this.viewPanel.Name = "viewPanel";
            this.viewPanel.Padding = new System.Windows.Forms.Padding(6);
            this.viewPanel.Size = new System.Drawing.Size(1278, 921);
            this.viewPanel.TabIndex = 7;
            // 
            // ais7FormEditBeam
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1962, 988);
            this.Controls.Add(this.xtcBeamSxema);
            this.Controls.Add(this.splitterControl2);
            this.Controls.Add(this.panelRight);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "ais7FormEditBeam";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Расширенные сведения о поперечной компоновке пролетного строения";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ais7FormEditBeam_FormClosing);
            this.panelRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propGrid)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtcBeamSxema)).EndInit();
            this.xtcBeamSxema.ResumeLayout(false);
            this.xtpSxema.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.viewPanel)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
