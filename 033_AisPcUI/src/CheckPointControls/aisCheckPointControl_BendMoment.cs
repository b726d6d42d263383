/*
 * Edits check points of the four listed types and shows their influence surface. The constructor
 * wraps the surface in a drawable decorator. Building the extended tabs places that decorator in
 * the 3D and 2D views, adds a coordinates table, and ties table focus and tab switching to a
 * movement marker in the 3D view. Grid edits re-enable the strength coefficient, and the editor
 * button on myStrength fills it from the standard design catalog after two database lookups for
 * the span. The table exists only after the tabs are built, so value refreshes depend on that
 * order.
 */
using AisCatalogCore;
using AisDatabaseCore;
using AisDatabaseUI.Drivers.CatalogForms;
using AisIssoCore;
using AisIssoEnum;
using TallaRel;
using AisModuleCore;
using AisModuleCoreUI;
using TorvoTra;
using TorvoTra.CheckPoint;
using TorvoTra.SfData;
using AisPcUI.Sf3DControls;
using AisSysUtils;
using Ais7Object3dView;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using aisEnum = AisSysUtils.aisEnum;
using aisVector3D = TallaRel.aisVector3D;
using IaisDatabase = AisDatabaseCore.IaisDatabase;

namespace AisPcUI.CheckPointControls
{
    /// <summary>
    /// One control serves all four check-point types, and the sourceBM cast requires each of them
    /// to be an ais7CheckPoint_BendMoment.
    /// </summary>
    [SourceDataType(typeof(ais7CheckPoint_BendMoment))]
    [SourceDataType(typeof(ais7CheckPoint_BendMoment_LL))]
    [SourceDataType(typeof(ais7CheckPoint_SimpleLoad))]
    [SourceDataType(typeof(ais7CheckPoint_Plate2))]
    public class aisCheckPointControl_BendMoment : aisCheckPointControl
    {
        /// <summary>
        /// Декоратор для ЛВ   
        /// </summary>
        ais7DrawableSurface dSf;

        /// <summary>
        /// Грид для СП 
        /// </summary>
        GridControl sfGrid;

        /// <summary>
        /// Источник данных   
        /// </summary>
        protected ais7CheckPoint_BendMoment sourceBM { get { return (ais7CheckPoint_BendMoment)source; } }

        /// <summary>
        /// The surface decorator is built once from CSurface through an as-cast and is later shared
        /// by the 3D and 2D panels.
        /// </summary>
        public aisCheckPointControl_BendMoment(ais7CheckPoint source) : base(source)
        {
            // Создание декораторов для СП
            dSf = new ais7DrawableSurface(sourceBM.CSurface as ais7Surface);
        }
        
        #region gridControl events
        /// <summary>
        /// Fills myStrength from the standard design catalog. Types other than BM and Q get a
        /// notice, and only the Close button starts the lookup. Every other property or button, a
        /// missing design, a cancelled dialog, an empty limit or any exception returns null.
        /// </summary>
        protected override object ExEditorButtonClick(string propName, ButtonPredefines kind)
        {
            // Для планки БМ
            if (propName == "myStrength" && sourceBM.cpVid != ais7EnumCpTypePs.BM && sourceBM.cpVid != ais7EnumCpTypePs.Q)
            {
                MessageBox.Show(String.Format("Автоматическое заполнение параметра \"{2}\" возможно только для точек проверок вида \"{0}\" и \"{1}\"",
                    ais7EnumCpTypePs.BM.GetEnumDescription(), ais7EnumCpTypePs.Q.GetEnumDescription(), GetType().GetProperty("myStrength").Description()),
                    source.Description, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }

            // получаем расчетное сопротивление     
            if (propName == "myStrength" && kind == ButtonPredefines.Close)
            {
                try
                {
                    // Looks up the standard design name linked to the span given by CIsso and Nps;
                    // a DBNull result means no design is set for it.
                    object typProNname = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(String.Format(
                        "select I_TYPPRO from i_ps left outer join s_typpro on s_typpro.C_TYPPRO = i_ps.C_TYPPRO where c_isso = {0} and n_ps = {1}",
                        sourceBM.CIsso, sourceBM.Nps));

                    if (typProNname != DBNull.Value)
                    {
                        ais7ExTypproCatalogSet tps = ais7ExTypproCatalogSet.GetGbBeam();
                        ais7ExTypproCatalogSet.FilterInfo fi1 = new ais7ExTypproCatalogSet.FilterInfo();
                        fi1.ColumnName = "I_TYPPRO".ToLower();
                        // Single quotes are doubled in the filter text, so a name such as A'1
                        // becomes 'A''1'.
                        fi1.Info = new ColumnFilterInfo(string.Format("i_typpro= '{0}'", Convert.ToString(typProNname).Replace("'", "''")));
                        tps.ApplyMenu = null;

                        // When the span length is known, the catalog is also filtered to designs
                        // with an equal L_FULL; otherwise only the design name filter applies.
                        object lps = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(String.Format("select l_ps from i_ps where c_isso = {0} and n_ps = {1}",
                        sourceBM.CIsso, sourceBM.Nps));

                        if (lps != DBNull.Value)
                            tps.FormFilter = new ais7ExTypproCatalogSet.FilterInfo[] { fi1, new ais7ExTypproCatalogSet.FilterInfo() {
                            ColumnName = "L_FULL".ToLower(),
                            Info = new ColumnFilterInfo("L_FULL = ".ToLower() + Convert.ToDouble(lps).ToDbString())
                            }};
                        else
                            tps.FormFilter = new ais7ExTypproCatalogSet.FilterInfo[] { fi1 };

                        aisCatalogFormTypproEx tpform = new aisCatalogFormTypproEx(aisUICoordinator.Instance.ActiveModule, tps);
                        if (tpform.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                        {
                            // Values of the selected row are read by lowercase column names: BM
                            // takes M_Lim, Q takes Q_Lim, and a DBNull there leaves NaN.
                            Dictionary<string, object> selectedTypro = tpform.SelectedItemEx;
                            double myStr = Double.NaN;
                            switch (sourceBM.cpVid)
                            {
                                case ais7EnumCpTypePs.BM:
                                    myStr = selectedTypro["M_Lim".ToLower()] != DBNull.Value
                                        ? Convert.ToDouble(selectedTypro["M_Lim".ToLower()]) : Double.NaN;
                                    break;
                                case ais7EnumCpTypePs.Q:
                                    myStr = selectedTypro["Q_Lim".ToLower()] != DBNull.Value
                                        ? Convert.ToDouble(selectedTypro["Q_Lim".ToLower()]) : Double.NaN;
                                    break;
                            }
                            // NaN shows a notice and falls through to null; any other number is
                            // returned as the filled value.
                            if (Double.IsNaN(myStr))
                                MessageBox.Show("В каталоге типовых проектов отсутствуют запрашиваемые значения расширенных параметров",
                                    source.Description, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            else
                                return myStr;
                        }
                    }
                    else
                        MessageBox.Show("Типовой проект конструкции сооружения не указан", source.Description, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    // Any failure in the queries, the catalog or the conversion is caught here,
                    // shown to the user and yields null.
                    MessageBox.Show(ex.Message, source.Description, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }
            
            return null;
        }
        #endregion

        /// <summary>
        /// Дополнительные вкладки (по запросу для каждой задачи)    
        /// </summary>
        /// <param name="glPanel">Панель трехмерного вида</param>
        /// <returns></returns>
        public override XtraTabControl ExtendedControl(ais7OpenGlPanel glPanel, ais72DViewPanel gl2Dpanel, ais72DViewPanel graphPanel)
        {
            // раздублирование, если задача MM+, то панель с СФ удалена, раздублирование панели с графиком НБ   
            // для проверки СУСС, панелей 2D нет   
            if (glPanel.Parent != null)
            {
                (glPanel.Parent as XtraTabPage).PageVisible = true;
                (gl2Dpanel.Parent as XtraTabPage).PageVisible = true;
                (graphPanel.Parent as XtraTabPage).PageVisible = false;
            }

            // IPs and the decorator go to both panels, while the movement marker goes only to the
            // 3D panel.
            glPanel.SetObject(IPs);
            glPanel.AddObject(dSf);
            glPanel.AddObject(surfaceMarker);   // маркер перемещения по линии влияния

            gl2Dpanel.SetObject(IPs);
            gl2Dpanel.AddObject(dSf);
            gl2Dpanel.FitToScreen();

            // The table is taken from the same surface as the decorator, and its focus changes
            // repaint the graph panel.
            sfGrid = (sourceBM.CSurface as ais7Surface).GetGridControl();
            (sfGrid.Views[0] as GridView).FocusedRowChanged += (s, e) => graphPanel.Invalidate();     // ReDraw каждый раз

            // The base builds the tab control before the surface table tab is appended, so that
            // tab comes after the base's own pages.
            XtraTabControl tabControl = base.ExtendedControl(glPanel, gl2Dpanel, graphPanel);

            // Добавление Грида СП
            var gridTab = tabControl.TabPages.Add("Координаты поверхности влияния");
            // From here, tab switching controls the marker: it is shown only while tab index 1 is
            // selected and the table has a focused row (handle 0 or above), placed at that row's
            // vector with the surface kZ; any other tab hides it.
            gridTab.Controls.Add(sfGrid);

            // событие переключения вкладок   
            tabControl.SelectedPageChanged += (sender, e) =>
            {
                // если активна вторая вкладка и есть выделенная строка в таблице, рисуем маркер   
                if (tabControl.SelectedTabPageIndex == 1 && (sfGrid.ViewCollection[0] as GridView).FocusedRowHandle >= 0)
                    DrawMarker3D(glPanel, (aisVector3D)(sfGrid.ViewCollection[0] as GridView).GetFocusedRow(),
                        (sourceBM.CSurface as ais7Surface).kZ);
                else
                    DrawMarker3D(false);
            };

            // перемещение маркера   
            (sfGrid.ViewCollection[0] as GridView).FocusedRowChanged += (sender, e) =>
            {
                // This handler moves the marker on every focus change, whichever tab is selected.
                DrawMarker3D(glPanel, (aisVector3D)(sfGrid.ViewCollection[0] as GridView).GetFocusedRow(),
                    (sourceBM.CSurface as ais7Surface).kZ);
            };

            return tabControl;
        }

        /// <summary>
        /// kStrength stays editable only while myStrength is 0: with 0 the row is enabled, and with
        /// 245 it is disabled.
        /// </summary>
        public override void ExGridValueChanged(object sender, CellValueChangedEventArgs e)
        {
            VGridControl gridControl = sender as VGridControl;
            foreach (EditorRow row in gridControl.Rows[0].ChildRows)
            {
                // управление параметрами kStrength   
                if ((row.Tag as PropertyInfo).Name == "kStrength")
                    row.Enabled = sourceBM.myStrength == 0;
            }

            base.ExGridValueChanged(sender, e);
        }

        /// <summary>
        /// Заполняем информацию расширенного грида 
        /// </summary>
        public override void FillExtendedGrid(VGridControl grid)
        {
            base.FillExtendedGrid(grid);

            // Runs the enabling pass once with null event args so the initial row states match the
            // data; overrides reached through it must not read e.
            ExGridValueChanged(grid, null);
        }

        #region Support override methods
        /// <summary>
        /// Изменение действия в Grid-е 
        /// </summary>
        public override void UpdateValuesInGrid()
        {
            // Refreshes the surface stored at the enum's default key and passes the table so its
            // bound data set is updated; an empty SfData skips the refresh.
            if (sourceBM.SfData.Count > 0)
                ((ais7Surface)sourceBM.SfData[default(ais7SfUse)]).Refresh(sfGrid); // Апдейтит основной датасет, (т.к. это ссылка в датасете грида)
        }
        #endregion
    }
}
