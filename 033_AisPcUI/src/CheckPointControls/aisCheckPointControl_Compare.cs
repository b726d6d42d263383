/*
 * Shows a comparison check point as an influence line. The constructor wraps the line's plot data
 * in a graph decorator. Building the tabs hides the 3D and 2D pages, shows the graph page with
 * that decorator, and adds a coordinates table whose focus changes repaint the graph. Values can
 * be refreshed only after the tabs exist, because the table is created there.
 */
using Ais7Object3dView;
using TorvoTra.CheckPoint;
using TorvoTra.SfData;
using AisPcUI.Sf3DControls;
using AisSysUtils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace AisPcUI.CheckPointControls
{
    [SourceDataType(typeof(ais7CheckPoint_Compare))]
    public class aisCheckPointControl_Compare : aisCheckPointControl
    {
        /// <summary>
        /// Декоратор графика ЛВ 
        /// </summary>
        protected aisPlotData3D pd3D;

        /// <summary>
        /// Панель 2D графика 
        /// </summary>
        ais72DViewPanel graphPanel;

        /// <summary>
        /// Грид для СП 
        /// </summary>
        GridControl sfGrid;

        protected ais7CheckPoint_Compare sourceC { get { return (ais7CheckPoint_Compare)source; } }

        /// <summary>
        /// Строка расчетного сопротивления 
        /// </summary>
        EditorRow strengthRow;

        public aisCheckPointControl_Compare(ais7CheckPoint source) : base(source)
        {
            // The plot data comes from the WFL_K entry through an as-cast, so an entry of another
            // type yields a decorator over null.
            pd3D = new aisPlotData3D(sourceC.SfData[ais7SfUse.WFL_K] as ais7PlotData);
        }

        /// <summary>
        /// Дополнительные вкладки (по запросу для каждой задачи)    
        /// </summary>
        /// <param name="glPanel">Панель трехмерного вида</param>
        /// <param name="gl2Dpanel">Панель 2D вида</param>
        /// <returns></returns>
        public override XtraTabControl ExtendedControl(ais7OpenGlPanel glPanel, ais72DViewPanel gl2Dpanel, ais72DViewPanel graphPanel)
        {
            // Each panel must sit directly on an XtraTabPage; otherwise the as-casts give null and
            // setting PageVisible throws.
            XtraTabPage glPage = glPanel.Parent as XtraTabPage;
            XtraTabPage gl2Page = gl2Dpanel.Parent as XtraTabPage;
            XtraTabPage graphPage = graphPanel.Parent as XtraTabPage;

            glPage.PageVisible = false;
            gl2Page.PageVisible = false;
            graphPage.PageVisible = true;

            this.graphPanel = graphPanel;

            // FitToScreen runs after the decorator is set, so the view is fitted to the line.
            graphPanel.SetObject(pd3D);
            graphPanel.FitToScreen();

            sfGrid = (sourceC.SfData[ais7SfUse.WFL_K] as ais7PlotData).GetGridControl();
            (sfGrid.Views[0] as GridView).FocusedRowChanged += (s, e) => graphPanel.Invalidate();     // ReDraw каждый раз

            XtraTabControl resCntr = base.ExtendedControl(glPanel, gl2Dpanel, graphPanel);

            // Добавление Грида СП
            var graphTab = resCntr.TabPages.Add("Координаты линии влияния");
            graphTab.Controls.Add(sfGrid);

            resCntr.SelectedPageChanged += (sender, e) =>
            {
            };

            return resCntr;
        }

        /// <summary>
        /// Заполняем информацию расширенного грида 
        /// </summary>
        public override void FillExtendedGrid(VGridControl grid)
        {
            // After the base fills the grid, its child rows are scanned for SuperStrength; with no
            // such row strengthRow stays null, and with several the last one wins.
            base.FillExtendedGrid(grid);

            // Находим строку SuperStrength
            foreach (EditorRow row in grid.Rows[0].ChildRows)
                if ((row.Tag as PropertyInfo).Name == "SuperStrength")
                    strengthRow = row;
        }

        #region Support override methods
        /// <summary>
        /// Изменение действия в Grid-е 
        /// </summary>
        public override void UpdateValuesInGrid()
        {
            // Rebinds the table to the current points list between BeginUpdate and EndUpdate so it
            // repaints once; sfGrid exists only after ExtendedControl has run.
            sfGrid.BeginUpdate();
            sfGrid.DataSource = sourceC.plotData.PointsList;
            sfGrid.EndUpdate();
        }
        #endregion
    }
}
