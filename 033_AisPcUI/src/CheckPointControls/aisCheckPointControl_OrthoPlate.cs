/*
 * Shows a check point's influence surface in the 3D and 2D views and adds a tab that lists the
 * surface coordinates in a grid. ExtendedControl has to run first, because it creates sfGrid from
 * CSurface and wires the tab and row-focus events. Through those events the focused grid row is
 * drawn as a 3D marker. UpdateValuesInGrid does nothing until sfGrid exists.
 */
using TallaRel;
using TorvoTra.CheckPoint;
using TorvoTra.SfData;
using AisPcUI.Sf3DControls;
using Ais7Object3dView;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTab;

namespace AisPcUI.CheckPointControls
{
    [SourceDataType(typeof(ais7CheckPoint_OrthoPlate))]
    public class aisCheckPointControl_OrthoPlate : aisCheckPointControl
    {
        private DevExpress.XtraGrid.GridControl sfGrid;

        /// <summary>
        /// Typed view of the inherited source; the cast throws if the control was built for a
        /// different check point type.
        /// </summary>
        protected ais7CheckPoint_OrthoPlate sourceOP { get { return (ais7CheckPoint_OrthoPlate)source; } }

        public aisCheckPointControl_OrthoPlate(ais7CheckPoint source) : base(source)
        {
        }

        override public XtraTabControl ExtendedControl(ais7OpenGlPanel glPanel, ais72DViewPanel gl2Dpanel, ais72DViewPanel graphPanel)
        {
            (glPanel.Parent as XtraTabPage).PageVisible = true;
            (gl2Dpanel.Parent as XtraTabPage).PageVisible = true;
            (graphPanel.Parent as XtraTabPage).PageVisible = false;
            // The 3D view takes the surface as its base object, with IPs and the marker layered on
            // top. The 2D view starts from IPs and adds the surface. FitToScreen runs only after
            // both are in.
            glPanel.SetObject(new ais7DrawableSurface(sourceOP.CSurface as ais7Surface));
            glPanel.AddObject(IPs);
            glPanel.AddObject(surfaceMarker);
            gl2Dpanel.SetObject(IPs);
            gl2Dpanel.AddObject(new ais7DrawableSurface(sourceOP.CSurface as ais7Surface));
            gl2Dpanel.FitToScreen();

            //grid
            sfGrid = (sourceOP.CSurface as ais7Surface).GetGridControl();
            (sfGrid.Views[0] as DevExpress.XtraGrid.Views.Grid.GridView).FocusedRowChanged += (s, e) => graphPanel.Invalidate();

            // The base tab control's pages come first, so the coordinates page gets whatever index
            // follows them; the handler below takes index 1 to be this page.
            XtraTabControl tabControl = base.ExtendedControl(glPanel, gl2Dpanel, graphPanel);
            XtraTabPage page = tabControl.TabPages.Add("Координаты поверхности влияния");
            page.Controls.Add(sfGrid);
            tabControl.SelectedPageChanged += (sender, e) =>
            {
                // The marker is drawn only while the coordinates tab is selected and a row is
                // focused; the focused row object is cast to aisVector3D and scaled with the
                // surface's kZ.
                if (tabControl.SelectedTabPageIndex == 1 &&
                    (sfGrid.ViewCollection[0] as DevExpress.XtraGrid.Views.Grid.GridView).GetFocusedRow() != null)
                    DrawMarker3D(glPanel, (aisVector3D)(sfGrid.ViewCollection[0] as DevExpress.XtraGrid.Views.Grid.GridView).GetFocusedRow(), (sourceOP.CSurface as ais7Surface).kZ);
                else
                    DrawMarker3D(false);
            };
            (sfGrid.ViewCollection[0] as DevExpress.XtraGrid.Views.Grid.GridView).FocusedRowChanged += (sender, e) =>
            {
                // Unlike the tab handler, this redraws the marker on any row change, whichever tab
                // is selected, and hides it when no row is focused.
                if ((sfGrid.ViewCollection[0] as DevExpress.XtraGrid.Views.Grid.GridView).GetFocusedRow() != null)
                    DrawMarker3D(glPanel, (aisVector3D)(sfGrid.ViewCollection[0] as DevExpress.XtraGrid.Views.Grid.GridView).GetFocusedRow(), (sourceOP.CSurface as ais7Surface).kZ);
                else
                    DrawMarker3D(false);
            };

            return tabControl;
        }

        public override void FillExtendedGrid(DevExpress.XtraVerticalGrid.VGridControl grid)
        {
            base.FillExtendedGrid(grid);
            // Passing null arguments runs the value-changed logic once after filling; here that
            // override has an empty body.
            ExGridValueChanged(grid, null);
        }

        public override void ExGridValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
        }

        private void Grid_CellValueChanging(object sender, DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs e)
        {
            DevExpress.XtraVerticalGrid.VGridControl grid = sender as DevExpress.XtraVerticalGrid.VGridControl;
            // PostEditor commits the value still in the active editor before the grid repaints.
            grid.PostEditor();
            grid.Invalidate();
        }

        public override void UpdateValuesInGrid()
        {
            // sfGrid is assigned only in ExtendedControl, so before that call this refresh is
            // skipped.
            if (sourceOP.CSurface != null && sfGrid != null)
                (sourceOP.CSurface as ais7Surface).Refresh(sfGrid);
        }
    }
}
