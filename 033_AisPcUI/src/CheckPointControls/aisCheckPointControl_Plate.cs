/*
 * Adjusts the plate check-point editor, which is built on the bending-moment control. After every
 * edit it enables only the fields that apply to the chosen calculation type and lock flag, then
 * lets the base apply its own strength rule. Filling the grid ends with that same pass, so the
 * initial state matches the data. The tab set drops its first page unless the key is blocked.
 */
using Ais7Object3dView;
using AisCatalogCore;
using AisDatabaseCore;
using AisDatabaseUI.Drivers.CatalogForms;
using AisIssoEnum;
using TallaRel;
using AisModuleCore;
using AisModuleCoreUI;
using TorvoTra;
using TorvoTra.CheckPoint;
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
using System.Reflection;
using System.Windows.Forms;

namespace AisPcUI.CheckPointControls
{
    [SourceDataType(typeof(ais7CheckPoint_Plate))]
    public class aisCheckPointControl_Plate : aisCheckPointControl_BendMoment
    {
        protected ais7CheckPoint_Plate sourceP { get { return (ais7CheckPoint_Plate)source; } }

        public aisCheckPointControl_Plate(ais7CheckPoint source) : base(source) { }

        /// <summary>
        /// Walks only the children of the grid's first row, so each must be an EditorRow whose Tag
        /// is a PropertyInfo, or the cast or name lookup throws. For example, CalcType Ck enables C
        /// and Ck and disables Lb, any other positive type does the reverse, and zero or below
        /// disables all three.
        /// </summary>
        public override void ExGridValueChanged(object sender, CellValueChangedEventArgs e)
        {
            VGridControl gridControl = sender as VGridControl;
            foreach (EditorRow row in gridControl.Rows[0].ChildRows)
            {
                if ((row.Tag as PropertyInfo).Name == "C")
                    row.Enabled = sourceP.CalcType > 0 && sourceP.CalcType == ais7PlateCalcType.Ck;
                if ((row.Tag as PropertyInfo).Name == "Ck")
                    row.Enabled = sourceP.CalcType > 0 && sourceP.CalcType == ais7PlateCalcType.Ck;
                if ((row.Tag as PropertyInfo).Name == "Lb")
                    row.Enabled = sourceP.CalcType > 0 && sourceP.CalcType != ais7PlateCalcType.Ck;
                if ((row.Tag as PropertyInfo).Name == "AValue")
                    row.Enabled = sourceP.ALock;
            }

            base.ExGridValueChanged(sender, e);
        }

        /// <summary>
        /// Заполняем информацию расширенного грида 
        /// </summary>
        public override void FillExtendedGrid(VGridControl grid)
        {
            base.FillExtendedGrid(grid);

            ExGridValueChanged(grid, null);
        }

        /// <summary>
        /// Дополнительные вкладки (по запросу для каждой задачи)    
        /// </summary>
        /// <param name="glPanel">Панель трехмерного вида</param>
        /// <param name="gl2Dpanel">Панель 2D вида</param>
        /// <returns></returns>
        public override XtraTabControl ExtendedControl(ais7OpenGlPanel glPanel, ais72DViewPanel gl2Dpanel, ais72DViewPanel graphPanel)
        {
            XtraTabControl resCntr = base.ExtendedControl(glPanel, gl2Dpanel, graphPanel);

            // The first tab page comes from the base chain and is kept only for key-blocked
            // plates.
            if (!sourceP.IsKeyBlocked)
                resCntr.TabPages.RemoveAt(0);

            return resCntr;
        }
    }
}
